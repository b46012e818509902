/*
 * Groups up to twenty caller-supplied tool parameters with a twenty-first number parameter built
 * from an integer, exposing them as one object with numbered properties. The main constructor
 * stores the twenty parameters as given, creates parameter20, sets its numberValue, and then asks
 * each non-null parameter to refresh its text-box string. Slots passed as null stay null and are
 * skipped, so callers can fill only some of them. The parameterless constructor leaves every
 * property null.
 */
using System.Windows.Controls;
using System.Windows;
using toolmanager.Parameter;

using System.Printing;
using System.Windows.Xps;


namespace toolmanager.Frontend.MV3
{
    public class ValueWrapper20
    {
        /// <summary>
        /// parameter00 through parameter19 hold the constructor's arguments in the same order, and
        /// any of them may be null.
        /// </summary>
        public ToolParameter parameter00 { get; set; }

        public ToolParameter parameter01 { get; set; }

        public ToolParameter parameter02 { get; set; }

        public ToolParameter parameter03 { get; set; }
        public ToolParameter parameter04 { get; set; }
        public ToolParameter parameter05 { get; set; }
        public ToolParameter parameter06 { get; set; }
        public ToolParameter parameter07 { get; set; }
        public ToolParameter parameter08 { get; set; }
        public ToolParameter parameter09 { get; set; }
        public ToolParameter parameter10 { get; set; }
        public ToolParameter parameter11 { get; set; }
        public ToolParameter parameter12 { get; set; }
        public ToolParameter parameter13 { get; set; }
        public ToolParameter parameter14 { get; set; }
        public ToolParameter parameter15 { get; set; }
        public ToolParameter parameter16 { get; set; }
        public ToolParameter parameter17 { get; set; }
        public ToolParameter parameter18 { get; set; }
        public ToolParameter parameter19 { get; set; }

        /// <summary>
        /// Never passed in. The numbered constructor creates it, and its numberValue holds that
        /// constructor's number argument.
        /// </summary>
        public ToolParameter parameter20 { get; set; }

        /// <summary>
        /// Leaves all twenty-one properties null; they can be filled afterwards through the public
        /// setters.
        /// </summary>
        public ValueWrapper20()
        {

        }

        /// <summary>
        /// Each non-null argument must be a ToolNumberParameter, since every refresh below casts to
        /// that type. Any other ToolParameter type throws an InvalidCastException at its slot,
        /// after the earlier slots have already been refreshed.
        /// </summary>
        public ValueWrapper20(int number, ToolParameter parameter00, ToolParameter parameter01, ToolParameter parameter02, ToolParameter parameter03, ToolParameter parameter04, ToolParameter parameter05, ToolParameter parameter06, ToolParameter parameter07, ToolParameter parameter08, ToolParameter parameter09, ToolParameter parameter10, ToolParameter parameter11, ToolParameter parameter12, ToolParameter parameter13, ToolParameter parameter14, ToolParameter parameter15, ToolParameter parameter16, ToolParameter parameter17, ToolParameter parameter18, ToolParameter parameter19) : this()
        {
            // Argument n is stored in parameterNN unchanged, so a null argument leaves its slot
            // null.
            this.parameter00 = parameter00;
            this.parameter01 = parameter01;
            this.parameter02 = parameter02;
            this.parameter03 = parameter03;
            this.parameter04 = parameter04;
            this.parameter05 = parameter05;
            this.parameter06 = parameter06;
            this.parameter07 = parameter07;
            this.parameter08 = parameter08;
            this.parameter09 = parameter09;
            this.parameter10 = parameter10;
            this.parameter11 = parameter11;
            this.parameter12 = parameter12;
            this.parameter13 = parameter13;
            this.parameter14 = parameter14;
            this.parameter15 = parameter15;
            this.parameter16 = parameter16;
            this.parameter17 = parameter17;
            this.parameter18 = parameter18;
            this.parameter19 = parameter19;

            // A new ToolNumberParameter is made for each instance, built with the same six
            // constructor arguments as the third parameter of the two-slot wrapper.
            this.parameter20 = new ToolNumberParameter("", "0", "100", "", "0", "0");
            // This is assigned before the final refresh, so that refresh already sees numberValue
            // equal to number, e.g. 7 when the wrapper is built with 7.
            parameter20.numberValue = number;
            // Slots are refreshed in index order from 00 to 19. A null slot is skipped rather than
            // dereferenced, so partially filled wrappers are allowed.
            if (parameter00 != null)
            {
                ((ToolNumberParameter)parameter00).updateTextBoxString();
            }
            if (parameter01 != null)
            {
                ((ToolNumberParameter)parameter01).updateTextBoxString();
            }
            if (parameter02 != null)
            {
                ((ToolNumberParameter)parameter02).updateTextBoxString();
            }

            if (parameter03 != null)
            {
                ((ToolNumberParameter)parameter03).updateTextBoxString();
            }
            if (parameter04 != null)
            {
                ((ToolNumberParameter)parameter04).updateTextBoxString();
            }
            if (parameter05 != null)
            {
                ((ToolNumberParameter)parameter05).updateTextBoxString();
            }
            if (parameter06 != null)
            {
                ((ToolNumberParameter)parameter06).updateTextBoxString();
            }
            if (parameter07 != null)
            {
                ((ToolNumberParameter)parameter07).updateTextBoxString();
            }
            if (parameter08 != null)
            {
                ((ToolNumberParameter)parameter08).updateTextBoxString();
            }
            if (parameter09 != null)
            {
                ((ToolNumberParameter)parameter09).updateTextBoxString();
            }
            if (parameter10 != null)
            {
                ((ToolNumberParameter)parameter10).updateTextBoxString();
            }
            if (parameter11 != null)
            {
                ((ToolNumberParameter)parameter11).updateTextBoxString();
            }
            if (parameter12 != null)
            {
                ((ToolNumberParameter)parameter12).updateTextBoxString();
            }
            if (parameter13 != null)
            {
                ((ToolNumberParameter)parameter13).updateTextBoxString();
            }
            if (parameter14 != null)
            {
                ((ToolNumberParameter)parameter14).updateTextBoxString();
            }

            if (parameter15 != null)
            {
                ((ToolNumberParameter)parameter15).updateTextBoxString();
            }
            if (parameter16 != null)
            {
                ((ToolNumberParameter)parameter16).updateTextBoxString();
            }
            if (parameter17 != null)
            {
                ((ToolNumberParameter)parameter17).updateTextBoxString();
            }
            if (parameter18 != null)
            {
                ((ToolNumberParameter)parameter18).updateTextBoxString();
            }
            if (parameter19 != null)
            {
                ((ToolNumberParameter)parameter19).updateTextBoxString();
            }

            // parameter20 was assigned above, so this check passes and its refresh runs last.
            if (parameter20 != null)
            {
                ((ToolNumberParameter)parameter20).updateTextBoxString();
            }

        }
    }
}
