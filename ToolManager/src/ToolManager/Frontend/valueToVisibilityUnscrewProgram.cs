/*
 * WPF value converter that shows or hides the element for the program passed as the integer
 * converter parameter. It uses the same test as the enabling converter: the bound value, the
 * page's current program and the tool's PROGFLOW entry for that program. Converting back logs and
 * throws.
 */
using System;
using System.Windows.Data;
using System.Windows;
using toolmanager.Threads;
using System.Globalization;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    public class valueToVisibilityUnscrewProgram : IValueConverter
    {
        IProgramPage programPage = null;
        Tool tool = null;


        public valueToVisibilityUnscrewProgram(Tool tool, IProgramPage programPage)
        {
            this.programPage = programPage;
            this.tool = tool;
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A bound value of 0, or the program already open on the page, always collapses the
            // element.
            if ((int)value == 0 || (int)parameter == programPage.programNumber)
            {
                return Visibility.Collapsed;
            }
            else
            {
                
                // Parameter 4 looks up "PROGFLOW:4". The element is visible only if that entry
                // exists and its UNSREW_PROGRAM numberValue is exactly -1.
                DataStruct tmpDataStruct = (DataStruct)tool.dataStructsHash["PROGFLOW:" + ((int)parameter).ToString()];
                if (tmpDataStruct != null)
                {
                    if (tmpDataStruct.getGuiParameter("UNSREW_PROGRAM").numberValue == -1)
                    {
                        return Visibility.Visible;
                    }
                }
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            new ThreadingHelper("ProgramPage:valueToVisibilityProgram", null, null).addLog("NotImplementedException ausgelöst");
            throw new NotImplementedException();
        }
    }
}
