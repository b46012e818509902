/*
 * Draws a power symbol whose three stroked parts change color with two boolean dependency
 * properties, PowerIsOn and PowerIsOK. Clicking the power button flips PowerIsOn through its
 * setter. A single change callback then reads both properties and recolors the symbol.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace toolmanager.Frontend.CustomControls
{
    /// <summary>
    /// Interaction logic for PercentButton.xaml
    /// </summary>
    public partial class PercentButton : UserControl
    {
        public static readonly DependencyProperty PowerIsOnProperty;
        public static readonly DependencyProperty PowerIsOKProperty;

        public PercentButton()
        {
            InitializeComponent();
        }

        public bool PowerIsOn
        {
            get { return (bool)GetValue(PowerIsOnProperty); }
            set { SetValue(PowerIsOnProperty, value); }
        }
        public bool PowerIsOK
        {
            get { return (bool)GetValue(PowerIsOKProperty); }
            set { SetValue(PowerIsOKProperty, value); }
        }

        static PercentButton()
        {
            // Both properties share one callback that recomputes the color from the current values
            // of both, so the order in which they change does not matter.
            PowerIsOnProperty = DependencyProperty.Register("PowerIsOn", typeof(bool), typeof(PercentButton),
                                                                 new PropertyMetadata(false, PropertyChangedCallback));
            PowerIsOKProperty = DependencyProperty.Register("PowerIsOK", typeof(bool), typeof(PercentButton),
                                                                 new PropertyMetadata(false, PropertyChangedCallback));
        }

        /// <summary>
        /// WPF does not invoke this callback for the default false values, so these colors apply
        /// only after either property first changes.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PercentButton control = (PercentButton)obj;
            bool newValue = (bool)e.NewValue;

            // Off always gives grey (159,159,159), whatever PowerIsOK holds. On and not OK gives
            // red (255,0,0). On and OK gives black. For example, PowerIsOK changing to false while
            // PowerIsOn is true turns the strokes red.
            if (control.PowerIsOn == true)
            {
                if (control.PowerIsOK == false)
                {
                    control.PowerOnSymbol_0.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    control.PowerOnSymbol_1.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    control.PowerOnSymbol_2.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                }
                else
                {
                    control.PowerOnSymbol_0.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    control.PowerOnSymbol_1.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    control.PowerOnSymbol_2.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));                    
                }
            }

            else
            {
                control.PowerOnSymbol_0.Stroke = new SolidColorBrush(Color.FromArgb(255, 159, 159, 159));
                control.PowerOnSymbol_1.Stroke = new SolidColorBrush(Color.FromArgb(255, 159, 159, 159));
                control.PowerOnSymbol_2.Stroke = new SolidColorBrush(Color.FromArgb(255, 159, 159, 159));
            }
        }

        private void powerOnButton_Click(object sender, RoutedEventArgs e)
        {
            // Assigning through the property goes through SetValue, so the change callback
            // recolors the symbol right after the toggle.
            if( PowerIsOn == true )
                PowerIsOn = false;
            else
                PowerIsOn = true;
        }
    }
}
