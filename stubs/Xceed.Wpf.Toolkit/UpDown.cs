// Stand-in for Xceed.Wpf.Toolkit's DoubleUpDown and IntegerUpDown (Extended WPF Toolkit): a text
// box holding a number; Up/Down keys and the mouse wheel step it by Increment, typed text is parsed in the current culture when it is valid, and ValueChanged
// reports each change.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>What both inputs share, on a double (an integer input rounds).</summary>
    public abstract class NumericUpDown : TextBox
    {
        private double? number;
        private bool updatingText;

        protected NumericUpDown()
        {
            TextChanged += OnTextChanged;
            LostFocus += OnLostFocus;
            PreviewKeyDown += OnKey;
            MouseWheel += OnWheel;
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        public string FormatString { get; set; } = "";

        protected double Increment_ { get; set; } = 1;
        protected abstract bool IsInteger { get; }

        protected double? Number
        {
            get => number;
            set => SetNumber(value, true);
        }

        private void SetNumber(double? value, bool updateText)
        {
            if (value.HasValue && IsInteger)
                value = Math.Round(value.Value);
            var old = number;
            number = value;
            if (updateText)
                UpdateText();
            if (old != value)
                ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(old, value));
        }

        private void UpdateText()
        {
            updatingText = true;
            Text = number.HasValue ? number.Value.ToString(FormatString, CultureInfo.CurrentCulture) : "";
            updatingText = false;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!updatingText && double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var parsed))
                SetNumber(parsed, false);
        }

        private void OnLostFocus(object sender, RoutedEventArgs e) => UpdateText();

        private void OnKey(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up) { Number = (number ?? 0) + Increment_; e.Handled = true; }
            else if (e.Key == Key.Down) { Number = (number ?? 0) - Increment_; e.Handled = true; }
        }

        private void OnWheel(object sender, MouseWheelEventArgs e)
        {
            if (!IsKeyboardFocusWithin)
                return;
            Number = (number ?? 0) + (e.Delta > 0 ? Increment_ : -Increment_);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Unlike the toolkit's DoubleUpDown, this stub is a bare text box with no spinner buttons and
    /// no Minimum or Maximum, so stepping and typing never clamp the value.
    /// </summary>
    public class DoubleUpDown : NumericUpDown
    {
        protected override bool IsInteger => false;
        public double? Value { get => Number; set => Number = value; }
        public double Increment { get => Increment_; set => Increment_ = value; }
    }

    /// <summary>
    /// Unlike the toolkit's IntegerUpDown, this stub has no public Increment, so the Up and Down
    /// keys and the wheel always step by 1.
    /// </summary>
    public class IntegerUpDown : NumericUpDown
    {
        protected override bool IsInteger => true;
        public int? Value { get => (int?)Number; set => Number = value; }
    }
}
