// Stand-in for Xceed.Wpf.Toolkit's DoubleUpDown and IntegerUpDown (Extended WPF Toolkit): a text
// box holding a number between Minimum and Maximum; Up/Down keys and the mouse wheel step it by
// Increment, typed text is parsed in the current culture when it is valid, and ValueChanged
// reports each change.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    public abstract class UpDownBase<T> : TextBox where T : struct, IComparable<T>
    {
        private T? value;
        private bool updatingText;

        protected UpDownBase()
        {
            TextChanged += (s, e) =>
            {
                if (updatingText)
                    return;
                if (TryParse(Text, out var parsed))
                    SetValue(parsed, false);
            };
            LostFocus += (s, e) => UpdateText();
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        public T? Minimum { get; set; }
        public T? Maximum { get; set; }
        public T Increment { get; set; }
        public string FormatString { get; set; } = "";

        public T? Value
        {
            get => value;
            set => SetValue(value, true);
        }

        protected abstract bool TryParse(string text, out T result);
        protected abstract T Add(T a, T b, int sign);

        private void SetValue(T? newValue, bool updateText)
        {
            if (newValue.HasValue)
            {
                if (Minimum.HasValue && newValue.Value.CompareTo(Minimum.Value) < 0) newValue = Minimum;
                if (Maximum.HasValue && newValue.Value.CompareTo(Maximum.Value) > 0) newValue = Maximum;
            }
            var old = value;
            value = newValue;
            if (updateText)
                UpdateText();
            if (!Equals(old, newValue))
                ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(old, newValue));
        }

        private void UpdateText()
        {
            updatingText = true;
            Text = value.HasValue ? string.Format(CultureInfo.CurrentCulture, "{0:" + FormatString + "}", value.Value) : "";
            updatingText = false;
        }

        private void Step(int sign) => Value = Add(value ?? default, Increment, sign);

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up) { Step(1); e.Handled = true; }
            else if (e.Key == Key.Down) { Step(-1); e.Handled = true; }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsKeyboardFocusWithin)
            {
                Step(e.Delta > 0 ? 1 : -1);
                e.Handled = true;
            }
            base.OnMouseWheel(e);
        }
    }

    public class DoubleUpDown : UpDownBase<double>
    {
        public DoubleUpDown() { Increment = 1; }

        protected override bool TryParse(string text, out double result) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out result);

        protected override double Add(double a, double b, int sign) => a + sign * b;
    }

    public class IntegerUpDown : UpDownBase<int>
    {
        public IntegerUpDown() { Increment = 1; }

        protected override bool TryParse(string text, out int result) =>
            int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out result);

        protected override int Add(int a, int b, int sign) => a + sign * b;
    }
}
