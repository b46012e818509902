/*
 * A power toggle control whose three symbol strokes show two bool dependency properties: grey when
 * off, black when on and OK, red when on but not OK. Both properties share one change callback
 * that recomputes the colour from both current values, so the order in which they are set does not
 * matter. Clicking the button flips PowerIsOn.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;



namespace toolmanager.Frontend.CustomControls
{
    /// <summary>
    /// Interaction logic for DeltaButton.xaml
    /// </summary>
    public partial class DeltaButton : UserControl
    {
        /// <summary>
        /// Both properties default to false and use the same callback. WPF calls it only on a real
        /// value change, so until then the strokes keep their XAML colours.
        /// </summary>
        public static readonly DependencyProperty PowerIsOnProperty =
                    DependencyProperty.Register("PowerIsOn", typeof(bool), typeof(DeltaButton), new PropertyMetadata(false, PropertyChangedCallback));
        public static readonly DependencyProperty PowerIsOKProperty =
                    DependencyProperty.Register("PowerIsOK", typeof(bool), typeof(DeltaButton), new PropertyMetadata(false, PropertyChangedCallback));

        public DeltaButton()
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

        /// <summary>
        /// The colour depends on both properties, so the callback reads both current values instead
        /// of relying on e.NewValue alone.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DeltaButton deltaButton = (DeltaButton)obj;
            bool newButtonState = (bool)e.NewValue;

            if (deltaButton.PowerIsOn == true)
            {
                if (deltaButton.PowerIsOK == true)
                {
                    deltaButton.PowerOnSymbol_0.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0x0, 0x0, 0x0));
                    deltaButton.PowerOnSymbol_1.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0x0, 0x0, 0x0));
                    deltaButton.PowerOnSymbol_2.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0x0, 0x0, 0x0));
                }
                else
                {
                    deltaButton.PowerOnSymbol_0.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                    deltaButton.PowerOnSymbol_1.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                    deltaButton.PowerOnSymbol_2.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                }
            }
            else
            {
                deltaButton.PowerOnSymbol_0.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0x9f, 0x9f, 0x9f));
                deltaButton.PowerOnSymbol_1.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0x9f, 0x9f, 0x9f));
                deltaButton.PowerOnSymbol_2.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0x9f, 0x9f, 0x9f));
            }
        }
        //**************************
        // EVENT HANDLER
        //**************************
        private void powerOnButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting the property through SetValue triggers the callback, which repaints the
            // symbol.
            if(this.PowerIsOn == true)
                this.PowerIsOn = false;
            else
                this.PowerIsOn= true;
        }
    }
}
