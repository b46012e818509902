using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace toolmanager.Frontend.CustomControls
{
    public class valueToVisibility : IValueConverter
    {
        /// <summary>
        /// Non-zero shows, zero collapses. A bool parameter false turns this round; no parameter
        /// or true keeps it.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool shown = (int)value != 0;
            if (parameter is bool && !(bool)parameter)
                shown = !shown;
            return shown ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class VisibilityToNumber : IValueConverter
    {
        // A set value (e.g. PROGRAM_ACTIVE, IO_CONFIRM) shows the element it belongs to.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((Visibility)value == Visibility.Visible) ? 1 : 0;
        }
    }

    public class ProgramNumberToVisibility : IValueConverter
    {
        /// <summary>
        /// The single-value form of ProgramNumberToVisibility2: parameter true shows the element
        /// for a real program (1 to 999), false only for program 0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int pn = (int)value;
            if ((bool)parameter)
                return (pn == 0 || pn >= 1000) ? Visibility.Collapsed : Visibility.Visible;
            return (pn == 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class GroupVisibiltyConverter : IMultiValueConverter
    {
        // Program, screws, group: the group settings apply to entries without a program and
        // not in wildcard mode (group -2).
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            int pn = (int)value[0];
            int groupe = (int)value[2];
            return (pn == 0 && groupe != -2) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class checkedToVisibilityConverter : IValueConverter
    {
        // GROUPE -2 marks wildcard mode: the wildcard length controls are shown then.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value == -2) ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class checkedToVisibilityConverterInv : IValueConverter
    {
        // The evaluation markers are hidden in wildcard mode (GROUPE -2).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value == -2) ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ValueToEnabledConverter : IValueConverter
    {
        // The barcode text can't be typed in wildcard mode (GROUPE -2).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value != -2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class valueToVisibilityScann : IValueConverter
    {
        // The scan entry is offered while its group is set; see valueToEnableScann.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class valueToVisibilityProgram : IValueConverter
    {
        // A program is offered while its record is set (the record is 0 for a free slot).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class NextStepIOValueToVisibility : IMultiValueConverter
    {
        /// <summary>
        /// Last step flag and next IO step (-2 = carry on, 0..5 = jump to that step). Parameter
        /// true: the jump mark, shown for a jump. False: the end mark, shown for a last step that
        /// does not jump.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            int lastStep = (int)value[0];
            int nextStep = (int)value[1];
            bool shown = (bool)parameter ? nextStep >= 0 : (lastStep != 0 && nextStep < 0);
            return shown ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class NextStepNIOValueToVisibility : IMultiValueConverter
    {
        /// <summary>
        /// Last step flag, next NIO step and NIO_STATE (0 = a NIO ends the program). Parameter
        /// true: the jump mark, shown when a NIO jumps. False: the end mark, shown otherwise.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            int nextStep = (int)value[1];
            int nioState = (int)value[2];
            bool jumps = nioState != 0 && nextStep >= 0;
            return (jumps == (bool)parameter) ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ControlModeToVisibility : IValueConverter
    {
        // Control mode 0 is plain speed; every other mode has a threshold and a minimal speed.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ControlModeToVisibility2 : IMultiValueConverter
    {
        // Apply-table flag, control mode; shown for the control mode given as parameter while
        // the value is not taken from the table.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            int applyTable = (int)value[0];
            int controlMode = (int)value[1];
            return (applyTable == 0 && controlMode == (int)parameter) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class StopModeToStopRampVisibility : IValueConverter
    {
        // Only stop mode 2 stops with a ramp (its ramp value is the second StopModeToIndex input).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value == 2) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class StopModeToVisibility : IValueConverter
    {
        // Stop mode 4 (the first list entry) does not stop, so it has no stop settings.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value == 4) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class OptiBlindCalcPointBitsToIndex : IMultiValueConverter
    {
        // Two bits to a list position: bit 14 is the low bit, bit 15 the high bit.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value[0] != 0 ? 1 : 0) + ((int)value[1] != 0 ? 2 : 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            int index = (int)value;
            return new object[] { index & 1, (index >> 1) & 1 };
        }
    }

    public class StringToVisibility : IValueConverter
    {
        // A screw method without a text in the loaded language is not offered.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class StringToEnable : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class applyCurTabToVisibility : IMultiValueConverter
    {
        /// <summary>
        /// CUR_TAB_PRESENT, then the unscrew program of the step's program, then (on a step tile)
        /// the step's apply-table flag: shown when the tool has the table and the program is not
        /// an unscrew program; with a third value only while that flag is set.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            bool shown = (int)value[0] != 0 && (int)value[1] <= 0;
            if (value.Length > 2)
                shown = shown && (int)value[2] != 0;
            return shown ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ScrewMaxFailToIndex : IValueConverter
    {
        // 1 to n tolerated failures are list positions 0 to n-1; 0 (no limit) is the last entry.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value > 0) ? (int)value - 1 : 9;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value == 9) ? 0 : (int)value + 1;
        }
    }

    public class UnscrewProgramToChecked : IValueConverter
    {
        // UNSREW_PROGRAM -1 means no unscrew program is linked.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value >= 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? 0 : -1;
        }
    }

    public class UnscrewProgramToVisibility : IValueConverter
    {
        // The screw-in settings of a program are shown while no unscrew program (-1) is set.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value < 0) ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class UnscrewProgramToVisibilityCollapsed : IValueConverter
    {
        // As UnscrewProgramToVisibility, but frees the space (a tab header).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value < 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class UnsrewProgramToVisibility : IValueConverter
    {
        // The unscrew symbol of a program tile: shown when an unscrew program is linked.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value >= 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class customFactorToVisibility : IValueConverter
    {
        // A force correction other than 0 marks the program tile.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class chainedProgrammsToCount : IMultiValueConverter
    {
        // The number of chain positions holding a program (a free position is 0 or below).
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            int count = 0;
            foreach (object v in value)
            {
                if (v is int && (int)v > 0)
                    count++;
            }
            return count.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
