/*
 * A power toggle control with two lines whose strokes show two bool dependency properties: grey
 * when off, green and dark red when on and OK, both red when on but not OK. Both properties share
 * one callback that recomputes the colours from both values, and a click flips PowerIsOn.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;



namespace toolmanager.Frontend.CustomControls
{
    /// <summary>
    /// Interaction logic for SuperPosButton.xaml
    /// </summary>
    public partial class SuperPosButton : UserControl
    {
        /// <summary>
        /// Defaults are false; the callback runs only on a change, so the initial strokes come from
        /// XAML.
        /// </summary>
        public static readonly DependencyProperty PowerIsOnProperty =
                    DependencyProperty.Register("PowerIsOn", typeof(bool), typeof(SuperPosButton), new PropertyMetadata(false, PropertyChangedCallback));
        public static readonly DependencyProperty PowerIsOKProperty =
                    DependencyProperty.Register("PowerIsOK", typeof(bool), typeof(SuperPosButton), new PropertyMetadata(false, PropertyChangedCallback));

        public SuperPosButton()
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
        /// The callback reads both current property values, so changing either one gives the same
        /// result regardless of order.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SuperPosButton superposButton = (SuperPosButton)obj;
            bool newButtonState = (bool)e.NewValue;

            if (superposButton.PowerIsOn == true)
            {
                if (superposButton.PowerIsOK == true)
                {
                    superposButton.GreenLine.Stroke = new SolidColorBrush(Colors.Green);
                    superposButton.RedLine.Stroke = new SolidColorBrush(Colors.DarkRed);
                }
                else
                {
                    superposButton.GreenLine.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                    superposButton.RedLine.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                }
            }
            else
            {
                superposButton.GreenLine.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0x9f, 0x9f, 0x9f));
                superposButton.RedLine.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0x9f, 0x9f, 0x9f));
            }
        }
        //**************************
        // EVENT HANDLER
        //**************************
        private void powerOnButton_Click(object sender, RoutedEventArgs e)
        {
            // The toggle goes through SetValue, which fires the callback that repaints the lines.
            if (this.PowerIsOn == true)
                this.PowerIsOn = false;
            else
                this.PowerIsOn = true;
        }
    }
}
