/*
 * Supplies the display text of a tool's RPM_SPINDLE parameter to a WPF multi-binding, taking the
 * tool from the converter parameter. For firmware from V2_2_5_27 on, it first syncs the
 * parameter's decimal point position with StepPage.CalcDecPointPosition.
 */
using System.Windows.Data;
using System;
using System.Diagnostics;
using System.Globalization;
using toolmanager.Parameter;
using System.Windows;
using System.Windows.Controls;

namespace toolmanager.Frontend
{
    public class RMPdecPointConverter : IMultiValueConverter
    {
        /// <summary>
        /// The bound values are never read; they only decide when WPF runs Convert again.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            Tool tool = (Tool)parameter;
            if (tool.compareFWVersion(Tool.V2_2_5_27) >= 0)
            {
                // Position and text are rewritten only when the stored position differs from the
                // computed one, so repeated conversions leave an unchanged parameter alone.
                if (((ToolNumberParameter)tool.getParameter("TOOLCONFIG", "RPM_SPINDLE")).tempdecPointPosition != (short)StepPage.CalcDecPointPosition(tool))
                {
                    ((ToolNumberParameter)tool.getParameter("TOOLCONFIG", "RPM_SPINDLE")).tempdecPointPosition = (short)StepPage.CalcDecPointPosition(tool);
                    ((ToolNumberParameter)tool.getParameter("TOOLCONFIG", "RPM_SPINDLE")).updateTextBoxString();
                }
                return ((ToolNumberParameter)tool.getParameter("TOOLCONFIG", "RPM_SPINDLE")).textValue;
            }
            else
            {
                // Older firmware gets a trace line with its version and the stored text returned
                // unchanged.
                Trace.WriteLine("hier" + tool.firmwareVersion.ToString());
                return ((ToolNumberParameter)tool.getParameter("TOOLCONFIG", "RPM_SPINDLE")).textValue;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
