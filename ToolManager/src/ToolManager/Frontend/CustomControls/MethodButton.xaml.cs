/*
 * A user control that swaps two canvases according to a boolean power state. Clicking its button
 * flips PowerIsOn. A change callback, shared by PowerIsOn and PowerIsOK, then shows MaxValCanvas
 * and hides EndValCanvas while power is on, and does the reverse while it is off.
 */
using System.Windows;
using System.Windows.Controls;

namespace toolmanager.Frontend.CustomControls
{
    /// <summary>
    /// MethodButton.xaml 的交互逻辑
    /// </summary>
    public partial class MethodButton : UserControl
    {
        public MethodButton()
        {
            InitializeComponent();
            // WPF does not raise the change callback for a default value, so these lines set the
            // off-state layout to match the default of false.
            EndValCanvas.Visibility = Visibility.Visible;
            MaxValCanvas.Visibility = Visibility.Hidden;
        }

        public bool PowerIsOn
        {
            get => (bool)GetValue(PowerIsOnProperty);
            set => SetValue(PowerIsOnProperty, value);
        }

        public static readonly DependencyProperty PowerIsOnProperty =
            DependencyProperty.Register(
                nameof(PowerIsOn),
                typeof(bool),
                typeof(MethodButton),
                new PropertyMetadata(false, PropertyChangedCallback));

        public bool PowerIsOK
        {
            get => (bool)GetValue(PowerIsOKProperty);
            set => SetValue(PowerIsOKProperty, value);
        }

        public static readonly DependencyProperty PowerIsOKProperty =
            DependencyProperty.Register(
                nameof(PowerIsOK),
                typeof(bool),
                typeof(MethodButton),
                new PropertyMetadata(false, PropertyChangedCallback));

        /// <summary>
        /// Only PowerIsOn decides the layout, so a change to PowerIsOK just reapplies the current
        /// state.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var methodButton = (MethodButton)obj;
            _ = (bool)e.NewValue;
            if (methodButton.PowerIsOn)
            {
                methodButton.EndValCanvas.Visibility = Visibility.Hidden;
                methodButton.MaxValCanvas.Visibility = Visibility.Visible;
            }
            else
            {
                methodButton.EndValCanvas.Visibility = Visibility.Visible;
                methodButton.MaxValCanvas.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Setting the property goes through SetValue, which raises the callback that switches the
        /// canvases.
        /// </summary>
        private void powerOnButton_Click(object sender, RoutedEventArgs e)
        {
            if (PowerIsOn)
                PowerIsOn = false;
            else
                PowerIsOn = true;
        }
    }
}
