using System;
using System.Globalization;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Data;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Hides a channel option for some region values, only when the ERP-OFDM mode is 0 and the HT
    /// mode is 1. Every other combination shows all channels.
    /// </summary>
    public class regionToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            int erpOfdm = (int)value[0];
            int ht = (int)value[1];
            int region = (int)value[2];
            // The parameter is the channel number as a boxed int, for example 149.
            int channel = (int)parameter;
            // Inputs are the ERP-OFDM mode, the HT mode and the region in that binding order.
            // Missing or non-int values make the unboxing throw.
            if (erpOfdm == 0 && ht == 1)
                switch (channel)
                {
                    case 12:
                    case 13:
                        if (region == 1) return Visibility.Collapsed;
                        break;
                    // Channel 14 is hidden for two region values. Channels 12 and 13 are
                    // hidden for one.
                    case 14:
                        if (region == 1 || region == 2) return Visibility.Collapsed;
                        break;
                    case 120:
                    case 124:
                    case 128:
                        if (region == 1) return Visibility.Collapsed;
                        break;
                    case 149:
                    case 153:
                    case 157:
                    case 161:
                    case 165:
                        if (region == 2 || region == 3) return Visibility.Collapsed;
                        break;
                }

            // Channels not listed above, and unmatched region values, stay visible.
            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Side-effecting converter. It passes the value through unchanged but clears channel
    /// selections by writing zero into the shared parameters when the ERP-OFDM mode is 0 and the
    /// HT mode is 1. The value is the region.
    /// </summary>
    public class regionToCheckedChannels : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter list must hold at least 26 entries in this fixed index order: ERP-OFDM
            // mode, HT mode, band, the 14 channels CHANNEL_01_036 to CHANNEL_14_120, then
            // CHANNEL_NA_124, _128, _132, _140, _147, _151, _155, _159 and _163. A shorter list
            // throws.
            List<Parameter.ToolParameter> p = (List<Parameter.ToolParameter>)parameter;
            Parameter.ToolParameter ErpOfdm = p[0];
            Parameter.ToolParameter HT = p[1];
            Parameter.ToolParameter Band = p[2];
            Parameter.ToolParameter Channel_01_036 = p[3];
            Parameter.ToolParameter Channel_02_040 = p[4];
            Parameter.ToolParameter Channel_03_044 = p[5];
            Parameter.ToolParameter Channel_04_048 = p[6];
            Parameter.ToolParameter Channel_05_052 = p[7];
            Parameter.ToolParameter Channel_06_056 = p[8];
            Parameter.ToolParameter Channel_07_060 = p[9];
            Parameter.ToolParameter Channel_08_064 = p[10];
            Parameter.ToolParameter Channel_09_100 = p[11];
            Parameter.ToolParameter Channel_10_104 = p[12];
            Parameter.ToolParameter Channel_11_108 = p[13];
            Parameter.ToolParameter Channel_12_112 = p[14];
            Parameter.ToolParameter Channel_13_116 = p[15];
            Parameter.ToolParameter Channel_14_120 = p[16];
            Parameter.ToolParameter Channel_NA_124 = p[17];
            Parameter.ToolParameter Channel_NA_128 = p[18];
            Parameter.ToolParameter Channel_NA_132 = p[19];
            Parameter.ToolParameter Channel_NA_140 = p[20];
            Parameter.ToolParameter Channel_NA_147 = p[21];
            Parameter.ToolParameter Channel_NA_151 = p[22];
            Parameter.ToolParameter Channel_NA_155 = p[23];
            Parameter.ToolParameter Channel_NA_159 = p[24];
            Parameter.ToolParameter Channel_NA_163 = p[25];

            // Only some of the channel entries are written. The others are read into locals but
            // never changed.
            if (ErpOfdm.numberValue == 0 && HT.numberValue == 1)
            {
                // With band 0, value 1 clears channels 12 to 14, value 2 clears only 14, and
                // value 3 keeps all.
                if (Band.numberValue == 0)
                    switch ((int)value)
                    {
                        // Value 3 leaves every selection as it is.
                        case 3:
                            break;

                        case 1:
                            Channel_12_112.numberValue = 0;
                            Channel_13_116.numberValue = 0;
                            Channel_14_120.numberValue = 0;
                            break;

                        case 2:
                            Channel_14_120.numberValue = 0;
                            break;
                    }
                else
                    switch ((int)value)
                    {
                        case 1:
                            Channel_14_120.numberValue = 0;
                            Channel_NA_124.numberValue = 0;
                            Channel_NA_128.numberValue = 0;
                            break;

                        // Values 2 and 3 clear the channels shown as 149 to 165 (CHANNEL_NA_147
                        // to CHANNEL_NA_163). Channel 140 is left alone.
                        case 2:
                        case 3:
                            Channel_NA_147.numberValue = 0;
                            Channel_NA_151.numberValue = 0;
                            Channel_NA_155.numberValue = 0;
                            Channel_NA_159.numberValue = 0;
                            Channel_NA_163.numberValue = 0;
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
