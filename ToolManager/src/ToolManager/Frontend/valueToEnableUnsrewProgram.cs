/*
 * WPF value converter that decides whether the program passed as the integer converter parameter
 * is enabled. It checks the bound value, the page's current program and that program's PROGFLOW
 * entry on the tool. Converting back logs and throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using toolmanager.Parameter;
using toolmanager.Threads;

namespace toolmanager.Frontend
{
    public class valueToEnableUnsrewProgram : IValueConverter
    {
        IProgramPage programPage = null;
        Tool tool = null;

        public valueToEnableUnsrewProgram(Tool tool, IProgramPage programPage)
        {
            this.programPage = programPage;
            this.tool = tool;
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A bound value of 0, or the page's own program, is never enabled.
            if ((int)value == 0 || (int)parameter == programPage.programNumber)
            {
                return false;
            }
            else
            {
                
                // The key comes from the parameter, so parameter 3 looks up "PROGFLOW:3". Only a
                // found entry whose UNSREW_PROGRAM is -1 yields true.
                DataStruct tmpDataStruct = (DataStruct)tool.dataStructsHash["PROGFLOW:" + ((int)parameter).ToString()];
                if (tmpDataStruct != null)
                {
                    if (tmpDataStruct.getGuiParameter("UNSREW_PROGRAM").numberValue == -1)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            new ThreadingHelper("ProgramPage:valueToEnableProgram", null, null).addLog("NotImplementedException ausgelöst");
            throw new NotImplementedException();
        }
    }
}
