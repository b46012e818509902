using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace toolmanager.Frontend.CustomControls
{
    /// <summary>
    /// The switch between the trigger conditions of a step: on, all chosen conditions must be
    /// met together (the step page binds multipleTriggers to PowerIsOn); off, any one ends the
    /// step. Drawn and toggled like PowerButton.
    /// </summary>
    public partial class AndButton : UserControl
    {
        public bool PowerIsOn
        {
            get { return (bool)GetValue(PowerIsOnProperty); }
            set { SetValue(PowerIsOnProperty, value); }
        }

        public static readonly DependencyProperty PowerIsOnProperty =
            DependencyProperty.Register("PowerIsOn", typeof(bool), typeof(AndButton),
                                        new PropertyMetadata(false, PropertyChangedCallback));

        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            AndButton view = (AndButton)obj;
            // On in the green of PowerButton, off in its grey.
            view.andSymbol.Foreground = (bool)e.NewValue
                ? new SolidColorBrush(Color.FromArgb(255, 34, 139, 34))
                : new SolidColorBrush(Color.FromArgb(255, 159, 159, 159));
        }

        public AndButton()
        {
            InitializeComponent();
        }

        private void andButton_Click(object sender, RoutedEventArgs e)
        {
            this.PowerIsOn = !this.PowerIsOn;
        }
    }
}
