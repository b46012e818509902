using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using toolmanager.Parameter;

#if MONO_COMPILER
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Controls.DataVisualization.Charting.Primitives;
#else
using System.Windows.Forms.DataVisualization.Charting;
#endif


namespace toolmanager.Frontend.MV3
{
    public class ChartWrapperMV3 : UserControl 
    {

        #region public meth

        #region DependencyProperties

        public static readonly DependencyProperty param0_Property = DependencyProperty.Register("param0",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));

        public static readonly DependencyProperty param1_Property = DependencyProperty.Register("param1",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));

        public static readonly DependencyProperty param2_Property = DependencyProperty.Register("param2",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));

        public static readonly DependencyProperty param3_Property = DependencyProperty.Register("param3",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));

        public static readonly DependencyProperty param4_Property = DependencyProperty.Register("param4",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));

        public static readonly DependencyProperty param5_Property = DependencyProperty.Register("param5",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param6_Property = DependencyProperty.Register("param6",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param7_Property = DependencyProperty.Register("param7",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param8_Property = DependencyProperty.Register("param8",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param9_Property = DependencyProperty.Register("param9",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param10_Property = DependencyProperty.Register("param10",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param11_Property = DependencyProperty.Register("param11",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param12_Property = DependencyProperty.Register("param12",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param13_Property = DependencyProperty.Register("param13",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param14_Property = DependencyProperty.Register("param14",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param15_Property = DependencyProperty.Register("param15",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param16_Property = DependencyProperty.Register("param16",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param17_Property = DependencyProperty.Register("param17",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param18_Property = DependencyProperty.Register("param18",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));
        
        public static readonly DependencyProperty param19_Property = DependencyProperty.Register("param19",
        typeof(string), typeof(ChartWrapperMV3), new UIPropertyMetadata("???"));

        #endregion

        #region Properties

        public DataStruct dataStruct { get; set; }
        public int number { get; set; }
        public bool additionFilter { get; set; }

        #endregion

        #endregion

        #region constructors/destructors

        public ChartWrapperMV3()
        {
        }

        public ChartWrapperMV3(int number, DataStruct dataStruct)
            : this()
        {

            this.number = number;
            if (dataStruct != null)
                this.dataStruct = dataStruct;

            // GUI-Params
            Binding guiBinding;


            this.SetBinding(param0_Property, dataStruct.getGuiParameter("PARAM_00").getBindingNumberValue());

            guiBinding = dataStruct.getGuiParameter("PARAM_01").getBindingNumberValue();
            guiBinding.Converter = new numberToDateConterver();
            this.SetBinding(param1_Property, guiBinding);

            guiBinding = dataStruct.getGuiParameter("PARAM_02").getBindingNumberValue();
            guiBinding.Converter = new numberToDateConterver();
            this.SetBinding(param2_Property, guiBinding);


            this.SetBinding(param3_Property, dataStruct.getGuiParameter("PARAM_03").getBindigTextValue());
            this.SetBinding(param4_Property, dataStruct.getGuiParameter("PARAM_04").getBindigTextValue());
            this.SetBinding(param5_Property, dataStruct.getGuiParameter("PARAM_05").getBindigTextValue());
            this.SetBinding(param6_Property, dataStruct.getGuiParameter("PARAM_06").getBindigTextValue());
            this.SetBinding(param7_Property, dataStruct.getGuiParameter("PARAM_07").getBindigTextValue());
            this.SetBinding(param8_Property, dataStruct.getGuiParameter("PARAM_08").getBindigTextValue());

            guiBinding = dataStruct.getGuiParameter("PARAM_09").getBindingNumberValue();
            guiBinding.Converter = new AccuHolderNumberToText();
            this.SetBinding(param9_Property, guiBinding);

            guiBinding = dataStruct.getGuiParameter("PARAM_10").getBindingNumberValue();
            guiBinding.Converter = new AccuTypeNumberToText();
            this.SetBinding(param10_Property, guiBinding);
        
            guiBinding = dataStruct.getGuiParameter("PARAM_11").getBindingNumberValue();
            guiBinding.Converter = new switchOffReasonToText();
            this.SetBinding(param11_Property, guiBinding);

            guiBinding = dataStruct.getGuiParameter("PARAM_12").getBindingNumberValue();
            guiBinding.Converter = new failBitsToText();
            this.SetBinding(param12_Property, guiBinding);

            this.SetBinding(param13_Property, dataStruct.getGuiParameter("PARAM_13").getBindigTextValue());
            this.SetBinding(param14_Property, dataStruct.getGuiParameter("PARAM_14").getBindigTextValue());
            this.SetBinding(param15_Property, dataStruct.getGuiParameter("PARAM_15").getBindigTextValue());
            this.SetBinding(param16_Property, dataStruct.getGuiParameter("PARAM_16").getBindigTextValue());
            this.SetBinding(param17_Property, dataStruct.getGuiParameter("PARAM_17").getBindigTextValue());
            this.SetBinding(param18_Property, dataStruct.getGuiParameter("PARAM_18").getBindigTextValue());
            this.SetBinding(param19_Property, dataStruct.getGuiParameter("PARAM_19").getBindigTextValue());
        }

        #endregion
    }
    #region value converters
    public class numberToDateConterver : IValueConverter
    {

        #region IValueConverter Members

        public object  Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            long offset = new DateTime(2013, 1, 1, 0, 0, 0).Ticks;
            offset += (int)value * 10000000L;
            DateTime date = new DateTime(offset);


            return date.ToString("dd.MM.yyyy HH:mm:ss");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    public class failBitsToText : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string ret = "";
            int fail_value = (int)value;

            if ((fail_value & (1 << 0)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_TEMP_CHARGE";}
            if ((fail_value & (1 << 1)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_TEMP_DISCHARGE"; }
            if ((fail_value & (1 << 2)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_REVERSE_VOLT"; }
            if ((fail_value & (1 << 3)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_USER_FLASH"; }
            if ((fail_value & (1 << 4)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_ONE_WIRE"; }
            if ((fail_value & (1 << 5)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_HALTER"; }
            if ((fail_value & (1 << 6)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_TEMP_MIN"; }
            if ((fail_value & (1 << 7)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_TEMP_MAX"; }
            if ((fail_value & (1 << 8)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_TEMP_NTC_MIN"; }
            if ((fail_value & (1 << 9)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_TEMP_NTC_MAX"; }
            if ((fail_value & (1 << 10)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_TEMP_DELTA_T_1"; }
            if ((fail_value & (1 << 11)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_TEMP_DELTA_T_5"; }
            if ((fail_value & (1 << 12)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_TEMP_DELTA_T_90"; }
            if ((fail_value & (1 << 13)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_DELTA_U"; }
            if ((fail_value & (1 << 14)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_NO_NTC"; }
            if ((fail_value & (1 << 15)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_NO_SENSE"; }
            if ((fail_value & (1 << 16)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_SERIAL"; }
            if ((fail_value & (1 << 17)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_VOLT"; }
            if ((fail_value & (1 << 18)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_BAT_VOLT_HIGH"; }
            if ((fail_value & (1 << 19)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_VOLT_KEEP_ALL"; }
            if ((fail_value & (1 << 20)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_TEMP_KEEP_ALL"; }
            if ((fail_value & (1 << 21)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_SPI_ADC"; }
            if ((fail_value & (1 << 22)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_REVERSE_CNT"; }
            if ((fail_value & (1 << 23)) != 0) { ret += ret != "" ? ", " : ""; ret += "FAIL_CUR"; }

            if ((fail_value & (1 << 24)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 24)); }
            if ((fail_value & (1 << 25)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 25)); }
            if ((fail_value & (1 << 26)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 26)); }
            if ((fail_value & (1 << 27)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 27)); }
            if ((fail_value & (1 << 28)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 28)); }
            if ((fail_value & (1 << 29)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 29)); }
            if ((fail_value & (1 << 30)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 30)); }
            if ((fail_value & (1 << 31)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 31)); }


            return ret != "" ? ret : "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }


    public class switchOffReasonToText : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string ret = "";
            int fail_value = (int)value;

            if ((fail_value & (1 << 0)) != 0) { ret += ret != "" ? ", " : ""; ret += "Fail NTC"; }
            if ((fail_value & (1 << 1)) != 0) { ret += ret != "" ? ", " : ""; ret += "Fail No Sense"; }
            if ((fail_value & (1 << 2)) != 0) { ret += ret != "" ? ", " : ""; ret += "Fail Volt"; }
            if ((fail_value & (1 << 3)) != 0) { ret += ret != "" ? ", " : ""; ret += "Fail Temperature"; }
            if ((fail_value & (1 << 4)) != 0) { ret += ret != "" ? ", " : ""; ret += "Akku Full"; }
            if ((fail_value & (1 << 5)) != 0) { ret += ret != "" ? ", " : ""; ret += "Bat removed"; }

            if ((fail_value & (1 << 6)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 6)); }
            if ((fail_value & (1 << 7)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 7)); }
            if ((fail_value & (1 << 8)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 8)); }
            if ((fail_value & (1 << 9)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 9)); }

            if ((fail_value & (1 << 10)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 10)); }
            if ((fail_value & (1 << 11)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 11)); }
            if ((fail_value & (1 << 12)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 12)); }
            if ((fail_value & (1 << 13)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 13)); }
            if ((fail_value & (1 << 14)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 14)); }
            if ((fail_value & (1 << 15)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 15)); }

            if ((fail_value & (1 << 16)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 16)); }
            if ((fail_value & (1 << 17)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 17)); }
            if ((fail_value & (1 << 18)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 18)); }
            if ((fail_value & (1 << 19)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 19)); }
            if ((fail_value & (1 << 20)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 20)); }
            if ((fail_value & (1 << 21)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 21)); }

            if ((fail_value & (1 << 22)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 22)); }
            if ((fail_value & (1 << 23)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 23)); }
            if ((fail_value & (1 << 24)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 24)); }
            if ((fail_value & (1 << 25)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 25)); }
            if ((fail_value & (1 << 26)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 26)); }
            if ((fail_value & (1 << 27)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 27)); }


            if ((fail_value & (1 << 28)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 28)); }
            if ((fail_value & (1 << 29)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 29)); }
            if ((fail_value & (1 << 30)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 30)); }
            if ((fail_value & (1 << 31)) != 0) { ret += ret != "" ? ", " : ""; ret += string.Format("0x{0:x}", (1 << 31)); }


            return ret != "" ? ret : "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    public class AccuHolderNumberToText : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((int)value)
            {
                case 1: return "MAKITA_LI_NI";
                case 3: return "PANASONIC_LI";
                case 4: return "DESOUTER_LI";
                case 5: return "FEIN_LI_NI";
                case 7: return "CLECO_LI";
                case 8: return "BOSCH/PR_LI";
                case 9: return "BOSCH_MAKITA_LI";
                case 10: return "UNI_PLUG_LI_NI";
                case 12: return "PANASONIC_NI";
                case 13: return "GESIPA_LI_NI";
                case 15: return "NO_PLUG_LI";
                case 16: return "INGERSOLL_RAND";
                case 17: return "ATLAS_LI";
                case 18: return "3.6V_LI";
                case 19: return "7.2V_LI";
                case 20: return "14.4V_LI";
                case 21: return "18.0V_LI";
                case 22: return "REXROTH_LI";
                case 28: return "MY_BLEI";
                case 29: return "MY_LIION";
                case 30: return "MY_NIMH";
                default: return "N/A";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    public class AccuTypeNumberToText : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((int)value)
            {
                case 0: return "Li-Ion";
                case 1: return "Ni-Mh";
                default: return "N/A";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    #endregion
}
