using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for LiveDataSetup.xaml
    /// </summary>
    public partial class LiveDataSetup : UserControl
    {
        public Tool tool { get; set; }

        public LiveDataSetup()
        {
            this.InitializeComponent();
        }

        public LiveDataSetup(Tool tool) : this()
        {
            try
            {
                this.tool = tool;
            }
            catch
            {
                // ignored
            }

            // The three parameter values arrive in this order as value[0], value[1], value[2]; the
            // converter indexes them by position, so reordering these adds changes the mapping.
            MultiBinding myMultiBinding = new MultiBinding();
            myMultiBinding.Converter = new liveDataToFormatConverter();
            myMultiBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "RESERVE_045_10").getBindingNumberValue()); //float/text/cw series
            myMultiBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "RESERVE_045_11").getBindingNumberValue()); //d/e float series
            myMultiBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "BIT10_RESERVE").getBindingNumberValue()); //DK series

            LiveDataFormat_ComboBox.SetBinding(Selector.SelectedIndexProperty, myMultiBinding);
        }
    }

    /// <summary>
    /// Maps two format flags plus a series flag to a combo box index 0 to 3, and back.
    /// </summary>
    public class liveDataToFormatConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // When value[2] is 1 the result is always 0, whatever the first two flags hold.
            if (((int)value[0] == 0 && (int)value[1] == 0) || ((int)value[2] == 1)) //float/text/cw series or DK series, no PC connector
                return 0;
            if (((int)value[0] == 1 && (int)value[1] == 0)) //trigger disk series
                return 1;
            if (((int)value[0] == 0 && (int)value[1] == 1)) //float (d/e) series
                return 2;
            if (((int)value[0] == 1 && (int)value[1] == 1)) //float disk (d/e) series
                return 3;

            // Reached only if a flag is neither 0 nor 1.
            return 0;
        }

        /// <summary>
        /// Writing back always sets the third flag to 0, so choosing any entry clears a series flag
        /// that was 1.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Index values outside 0 to 3, such as -1 when nothing is selected, fall to the
            // default and write all zeros.
            switch ((int)value)
            {
                case 0:
                    return new object[] { 0, 0, 0 }; //float/text/cw series and DK series, no PC connector
                case 1:
                    return new object[] { 1, 0, 0 }; //trigger disk series
                case 2:
                    return new object[] { 0, 1, 0 }; //float (d/e) series
                case 3:
                    return new object[] { 1, 1, 0 }; //float disk (d/e) series
                default:
                    return new object[] { 0, 0, 0 }; //float/text/cw series and DK series, no PC connector
            }
        }
    }
}
