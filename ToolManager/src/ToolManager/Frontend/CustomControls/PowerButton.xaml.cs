/*
 * A WPF toggle control in which a click flips PowerIsOn and both dependency properties share one
 * change callback that repaints the powerOnSymbol stroke. The color comes from both flags
 * together: on and OK gives powerIsOkColor, on and not OK gives powerIsNOkColor, and off gives a
 * fixed grey whatever PowerIsOK is.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace toolmanager.Frontend.CustomControls
{
    /// <summary>
    /// Interaction logic for PowerButton.xaml
    /// </summary>
    public partial class PowerButton : UserControl
    {

        public bool PowerIsOn
        {
            get { return (bool) this.GetValue(PowerIsOnProperty); }
            set { SetValue(PowerIsOnProperty, value); }
        }

        public bool PowerIsOK
        {
            get { return (bool) GetValue(PowerIsOKProperty); }
            set { SetValue(PowerIsOKProperty, value); }
        }

        public Color powerIsOkColor { get; set; }
        public Color powerIsNOkColor { get; set; }

        // Using a DependencyProperty as the backing store for PowerIsOn.
        public static readonly DependencyProperty PowerIsOnProperty =
            DependencyProperty.Register("PowerIsOn", typeof(bool), typeof(PowerButton),
                                        new PropertyMetadata(false, PropertyChangedCallback));

        // Using a DependencyProperty as the backing store for PowerIsOK.
        public static readonly DependencyProperty PowerIsOKProperty =
            DependencyProperty.Register("PowerIsOK", typeof(bool), typeof(PowerButton),
                                        new PropertyMetadata(false, PropertyChangedCallback));

        /// <summary>
        /// Runs for either property and reads both current values from the view rather than using
        /// e.NewValue, so the stroke depends only on the pair of flags as they are now.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            {
                PowerButton view = (PowerButton)obj;
                bool newValue = (bool)e.NewValue;

                // While off, PowerIsOK is ignored, so changing it then keeps the grey stroke.
                if (view.PowerIsOn)
                {
                    if (view.PowerIsOK)
                    {
                        view.powerOnSymbol.Stroke = new SolidColorBrush(view.powerIsOkColor);
                    }
                    else
                    {
                        view.powerOnSymbol.Stroke = new SolidColorBrush(view.powerIsNOkColor);
                    }
                }
                else
                {
                    view.powerOnSymbol.Stroke = new SolidColorBrush(Color.FromArgb(255, 159, 159, 159));
                }
            }
        }

        /// <summary>
        /// The two colors are plain properties, so assigning them later repaints nothing until one
        /// of the flags changes.
        /// </summary>
        public PowerButton()
        {
            InitializeComponent();
            powerIsOkColor = Color.FromArgb(255, 34, 139, 34);
            powerIsNOkColor = Color.FromArgb(255, 255, 0, 0);
        }

        /// <summary>
        /// Setting through the dependency property makes the shared callback run and recolor the
        /// symbol.
        /// </summary>
        private void powerOnButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.PowerIsOn)
            {
                this.PowerIsOn = false;
            }
            else
            {
                this.PowerIsOn = true;
            }
        }

    }
}
