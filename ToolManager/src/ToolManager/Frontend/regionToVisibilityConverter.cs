using System;
using System.Globalization;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Data;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Hides a channel option for some modulation values, only when region is 0 and bandwidth is 1.
    /// Every other combination shows all channels.
    /// </summary>
    public class regionToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            int region = (int)value[0];
            int bw = (int)value[1];
            int mcs = (int)value[2];
            // The parameter is the channel number as a boxed int, for example 149.
            int mhz = (int)parameter;
            // Inputs are region, bandwidth and modulation in that binding order. Missing or
            // non-int values make the unboxing throw.
            if (region == 0 && bw == 1)
                switch (mhz)
                {
                    case 12:
                    case 13:
                        if (mcs == 1) return Visibility.Collapsed;
                        break;
                    // Channel 14 is hidden for two modulation values. Channels 12 and 13 are
                    // hidden for one.
                    case 14:
                        if (mcs == 1 || mcs == 2) return Visibility.Collapsed;
                        break;
                    case 120:
                    case 124:
                    case 128:
                        if (mcs == 1) return Visibility.Collapsed;
                        break;
                    case 149:
                    case 153:
                    case 157:
                    case 161:
                    case 165:
                        if (mcs == 2 || mcs == 3) return Visibility.Collapsed;
                        break;
                }

            // Channels not listed above, and unmatched modulation values, stay visible.
            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Side-effecting converter. It passes the value through unchanged but clears channel
    /// selections by writing zero into the shared parameters when region is 0 and bandwidth is 1.
    /// </summary>
    public class regionToCheckedChannels : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter list must hold at least 26 entries in this fixed index order: region,
            // bandwidth, modulation, 11 entries named COM, 11 entries named GUI, then power mode.
            // A shorter list throws.
            List<Parameter.ToolParameter> p = (List<Parameter.ToolParameter>)parameter;
            Parameter.ToolParameter Region = p[0];
            Parameter.ToolParameter BW = p[1];
            Parameter.ToolParameter MCS = p[2];
            Parameter.ToolParameter COM12 = p[3];
            Parameter.ToolParameter COM13 = p[4];
            Parameter.ToolParameter COM14 = p[5];
            Parameter.ToolParameter COM120 = p[6];
            Parameter.ToolParameter COM124 = p[7];
            Parameter.ToolParameter COM128 = p[8];
            Parameter.ToolParameter COM149 = p[9];
            Parameter.ToolParameter COM153 = p[10];
            Parameter.ToolParameter COM157 = p[11];
            Parameter.ToolParameter COM161 = p[12];
            Parameter.ToolParameter COM165 = p[13];
            Parameter.ToolParameter GUI12 = p[14];
            Parameter.ToolParameter GUI13 = p[15];
            Parameter.ToolParameter GUI14 = p[16];
            Parameter.ToolParameter GUI120 = p[17];
            Parameter.ToolParameter GUI124 = p[18];
            Parameter.ToolParameter GUI128 = p[19];
            Parameter.ToolParameter GUI149 = p[20];
            Parameter.ToolParameter GUI153 = p[21];
            Parameter.ToolParameter GUI157 = p[22];
            Parameter.ToolParameter GUI161 = p[23];
            Parameter.ToolParameter GUI165 = p[24];
            Parameter.ToolParameter PowerMode = p[25];

            // Only the GUI entries and power mode are written. The COM entries are read into
            // locals but never changed.
            if (Region.numberValue == 0 && BW.numberValue == 1)
            {
                // With modulation 0, value 1 clears channels 12 to 14, value 2 clears only 14, and
                // value 3 keeps all.
                if (MCS.numberValue == 0)
                    switch ((int)value)
                    {
                        // Value 3 leaves every selection as it is.
                        case 3:
                            break;

                        case 1:
                            GUI12.numberValue = 0;
                            GUI13.numberValue = 0;
                            GUI14.numberValue = 0;
                            break;

                        case 2:
                            GUI14.numberValue = 0;
                            break;
                    }
                else
                    switch ((int)value)
                    {
                        case 1:
                            GUI14.numberValue = 0;
                            GUI120.numberValue = 0;
                            GUI124.numberValue = 0;
                            break;

                        // Values 2 and 3 clear channels 153 to 165 and reset power mode. Channel
                        // 149 is left alone.
                        case 2:
                        case 3:
                            GUI153.numberValue = 0;
                            GUI157.numberValue = 0;
                            GUI161.numberValue = 0;
                            GUI165.numberValue = 0;
                            PowerMode.numberValue = 0;
                            break;
                    }
            }
            return (int)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the value unchanged, with no clearing on the way back.
            return (int)value;
        }
    }

    /// <summary>
    /// Maps index 1 to flag 0x01. Index 0 and any other index give 0x00.
    /// </summary>
    public class ComboBoxIndexToBitConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((int)value[0] == 0)
                return 0x00;
            else if ((int)value[0] == 1)
                return 0x01;
            else
                return 0x00;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
