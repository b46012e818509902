/*
 * Groups two caller-supplied tool parameters with a third number parameter built from an integer,
 * and refreshes the text-box string of all three when constructed.
 */
using System.Windows.Controls;
using System.Windows;
using toolmanager.Parameter;

using System.Printing;
using System.Windows.Xps;


namespace toolmanager.Frontend.MV3
{
    public class MakitaAccuWrapper
    {
        public ToolParameter parameter0 { get; set; }

        public ToolParameter parameter1 { get; set; }

        public ToolParameter parameter2 { get; set; }

        public MakitaAccuWrapper()
        {
        }

        public MakitaAccuWrapper(int number, ToolParameter parameter0, ToolParameter parameter1) : this()
        {
            this.parameter0 = parameter0;
            this.parameter1 = parameter1;
            this.parameter2 = new ToolNumberParameter("", "0", "100", "", "0", "0");
            // This is set before the refresh calls below, so the third parameter's text reflects
            // number. Both passed-in parameters must be non-null ToolNumberParameter instances, or
            // the casts fail.
            parameter2.numberValue = number;
            ((ToolNumberParameter)parameter0).updateTextBoxString();
            ((ToolNumberParameter)parameter1).updateTextBoxString();
            ((ToolNumberParameter)parameter2).updateTextBoxString();
        }
    }
}
