using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using toolmanager.Parameter;

namespace toolmanager.Frontend.CustomControls
{
    public class AntecessorLenthToVisibility : IValueConverter
    {
        /// <summary>
        /// A barcode evaluation part is marked when the part before it (the bound length) has a
        /// length and the part itself has one; the parameter holds the part's start positions
        /// and its length.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<ToolParameter> part = (List<ToolParameter>)parameter;
            return ((int)value > 0 && part[2].numberValue > 0) ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class LengthToTextConverter : IValueConverter
    {
        // The wildcard length of the parameter as text.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((ToolParameter)parameter).numberValue.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ValueToCheckedConverter : IValueConverter
    {
        // The wildcard check box is checked while the group parameter holds the wildcard mark -2.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((ToolParameter)parameter).numberValue == -2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ScrewsTonoticeIdChecked : IValueConverter
    {
        // The check box form of ScrewsTonoticeIdCheckedNew: a negative screw count (-1) marks
        // "notice the ID"; unchecking restores a count, 0 for the mark.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value < 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
                return -1;
            int screws = ((ToolParameter)parameter).numberValue;
            return screws < 0 ? 0 : screws;
        }
    }

    public class valueToEnableProgram : IValueConverter
    {
        // A program can be chosen when its record is set and its PROGFLOW struct is active.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DataStruct progflow = (DataStruct)parameter;
            return (int)value != 0 && progflow != null && progflow.getGuiParameter("PROGRAM_ACTIVE").numberValue != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

namespace toolmanager.Frontend.IXLELIN
{
    public class NIOAckChecked : IValueConverter
    {
        // "No acknowledge" is checked when a NIO needs no acknowledge at all, neither by NIO_ACK
        // nor on the display (the parameter ACK_ON_DISPLAY).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value == 0 && ((ToolParameter)parameter).numberValue == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? 0 : 1;
        }
    }

    public class quitConverter : NIOAckChecked
    {
    }

    public class setupMenuOnStartUpChecked : IValueConverter
    {
        // The setup menu at start-up only offers something when scanner or hand mode (the
        // parameters, in that order) can be selected.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<ToolParameter> selectable = (List<ToolParameter>)parameter;
            return (int)value != 0 && (selectable[0].numberValue != 0 || selectable[1].numberValue != 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? 1 : 0;
        }
    }

    public class TextToToolTypeIndex : IValueConverter
    {
        public static readonly string[] kinds = { "A", "P", "S", "X", "N" };
        protected Tool tool;

        // The kind letter that leads TOOL_TYPE ("P-MCA1": "P") as list position.
        public TextToToolTypeIndex(Tool tool)
        {
            this.tool = tool;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Array.IndexOf(kinds, ((string)value ?? string.Empty).Split('-')[0]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = (int)value;
            if (index < 0 || index >= kinds.Length)
                return Binding.DoNothing;
            string[] parts = tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue.Split(new[] { '-' }, 2);
            return kinds[index] + "-" + (parts.Length > 1 ? parts[1] : string.Empty);
        }
    }

    public class TextToToolTypeIndexTorqBee : IValueConverter, IMultiValueConverter
    {
        public static readonly string[] series = { "MCA", "MTA", "CTA" };
        private Tool tool;

        // The series after the kind letter ("P-MCA1": "MCA") as list position; as a multi
        // converter TOOL_TYPE comes first, then SERVO_TYPE, which is kept.
        public TextToToolTypeIndexTorqBee(Tool tool)
        {
            this.tool = tool;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string[] parts = ((string)value ?? string.Empty).Split('-');
            return (parts.Length > 1 && parts[1].Length >= 3) ? Array.IndexOf(series, parts[1].Substring(0, 3)) : -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = (int)value;
            if (index < 0 || index >= series.Length)
                return Binding.DoNothing;
            string[] parts = tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue.Split(new[] { '-' }, 2);
            string rest = (parts.Length > 1 && parts[1].Length >= 3) ? parts[1].Substring(3) : string.Empty;
            return parts[0] + "-" + series[index] + rest;
        }

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value[0], targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { ConvertBack(value, targetTypes[0], parameter, culture), Binding.DoNothing };
        }
    }
}

namespace toolmanager.Frontend.RENRILOR
{
    /// <summary> CURRENT_SWITCH_F of a RENRILOR tool as text, with the labels of BngTypeToText. </summary>
    public class PrivTypeToText : BngTypeToText
    {
    }

    /// <summary> The tool type of a BNG tool, with the labels of ToolTypeIndexToText. </summary>
    public class ToolTypeBNGIndexToText : ToolTypeIndexToText
    {
    }
}
