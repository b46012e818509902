/*
 * Event handlers and a helper for StepPage that keep step and tool parameters in line with the
 * screw-method, window, NIO-behaviour and control-method selections. The screw-mode callback
 * stores the chosen index in the step's SCREW_METHOD parameter. When that index exists in
 * screwMethodItems, it also copies that item's config bits and abbreviation into three more step
 * parameters and shows or hides a fixed group of power buttons. The window callback runs three
 * page-update helpers in order. CalcDecPointPosition turns three tool parameters into a count of
 * decimal places from 0 to 5.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using toolmanager.Parameter;
using System.Timers;
using System.Windows.Threading;
using toolmanager.Properties;

namespace toolmanager.Frontend
{
    /// <summary>
    /// StepPage.xaml 的交互逻辑
    /// </summary>
    public partial class StepPage : UserControl
    {
        /// <summary>
        /// Static with a PropertyChangedCallback signature; the unboxing of e.NewValue to int
        /// throws InvalidCastException if the property holds any other type.
        /// </summary>
        private static void ScrewModeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            int newValue = (int)e.NewValue;

            // Written before the range check, so SCREW_METHOD takes the new index even when
            // screwMethodItems has no entry for it.
            stepPage.step.getGuiParameter("SCREW_METHOD").numberValue = newValue;

            // With, for example, three items, an index of 3 skips the block, so RATE_CONFIG,
            // SHIFT_CONFIG, DIA_NAME and the button visibilities keep their previous values.
            if (stepPage.screwMethodItems.Count > newValue)
            {
                // configBits1 goes to RATE_CONFIG and configBits0 to SHIFT_CONFIG; the two are not
                // interchangeable.
                stepPage.step.getGuiParameter("RATE_CONFIG").numberValue = stepPage.screwMethodItems[(int)e.NewValue].configBits1;
                stepPage.step.getGuiParameter("SHIFT_CONFIG").numberValue = stepPage.screwMethodItems[(int)e.NewValue].configBits0;
                stepPage.step.getGuiParameter("DIA_NAME").textValue = stepPage.screwMethodItems[(int)e.NewValue].abbreviation;
                // Only index 0 shows the 23 power and And buttons; every other index in range
                // hides the same 23.
                if (newValue == 0)
                {
                    stepPage.MSwitchPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MpPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MsPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MzPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MuzPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.WpPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.WzPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.IpPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.IzPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MpPowerButton1.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MsPowerButton1.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MzPowerButton1.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MuzPowerButton1.Visibility = System.Windows.Visibility.Visible;
                    stepPage.GpPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.TpPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.TzPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MisPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.WisPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.IisPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MisPowerButton1.Visibility = System.Windows.Visibility.Visible;
                    stepPage.GisPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.TisPowerButton.Visibility = System.Windows.Visibility.Visible;
                    stepPage.AndButton.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    // Hidden, not Collapsed, so the buttons keep their space in the layout and the
                    // surrounding controls do not shift.
                    stepPage.MSwitchPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.MpPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.MsPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.MzPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.MuzPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.WpPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.WzPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.IpPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.IzPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.MpPowerButton1.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.MsPowerButton1.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.MzPowerButton1.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.MuzPowerButton1.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.GpPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.TpPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.TzPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.MisPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.WisPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.IisPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.MisPowerButton1.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.GisPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.TisPowerButton.Visibility = System.Windows.Visibility.Hidden;
                    stepPage.AndButton.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Runs checkMs, then UpdateRateElements, then updateLayout on the page whose property
        /// changed.
        /// </summary>
        private static void WindowsChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            int newValue = (int)e.NewValue;
            checkMs(stepPage);
          
            UpdateRateElements(stepPage);
            updateLayout(stepPage);
        }

        private void NIOBehaviorComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // OPT_PROG_NUMBER is cast to byte, so in an unchecked context a value of 257 arrives
            // as 1.
            CustomControls.UIStep.checkAbsentSteps(tool, (byte)step.getGuiParameter("OPT_PROG_NUMBER").numberValue);
        }
       
        private void ControlMethodComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Control modes 2 and 3 both clear POTI_CTRL and collapse the potentiometer panel. Any
            // other mode shows the panel only when the tool's POTENTIOMETER is 1 and elementNumber
            // is 1. Otherwise the panel keeps its current visibility.
            if ((step.getGuiParameter("CONTROL_MODE").numberValue == 2) || (step.getGuiParameter("CONTROL_MODE").numberValue == 3))
            {
                step.getGuiParameter("POTI_CTRL").numberValue = 0;
                PotentiometerStackPanel.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if ((tool.getParameter("TOOLCONFIG", "POTENTIOMETER").numberValue == 1) && (elementNumber == 1))
            {
                PotentiometerStackPanel.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Starts from a fixed base of 60*1000*125000/48000/8 = 19531.25 and rescales it by the
        /// gear factors and a power of ten. It then maps the magnitude to a count of decimal
        /// places. Example: both gear values 0 and LAMP_TEST_TIME 3 give 19531.25/1000 = 19.53,
        /// which maps to -1, so the method returns 1.
        /// </summary>
        public static int CalcDecPointPosition(Tool tool)
        {
            int Ggear = tool.getParameter("TOOLCONFIG", "GEAR_RATIO_FACTOR").numberValue;
            int Angulargear = tool.getParameter("TOOLCONFIG", "ANGULAR_GEAR_RATIO").numberValue;
            int waittime = tool.getParameter("TOOLSETUP", "LAMP_TEST_TIME").numberValue;
            int dec_points = 0;
            float resolut = 60f;      // one minute
            resolut *= 1000;        // in ms
            resolut *= 125000.00f;    // increments are with 125kHz, yeah...
            resolut /= 48000;       //Controller speed
            resolut /= 8f;          // Raender!
            // A zero factor skips this step and avoids dividing by zero. A factor of 100 cancels
            // itself, because the value is divided by 100 and then multiplied by 100.
            if (Ggear != 0)
            {
                resolut /= Ggear;
                resolut *= 100;
            }
            // Same pattern with 1000 as the multiplier, so an ANGULAR_GEAR_RATIO of 1000 leaves
            // the value unchanged.
            if (Angulargear != 0)
            {
                resolut /= Angulargear;
                resolut *= 1000;
            }
            if (waittime != 0)
            {
                // LAMP_TEST_TIME is used as a power-of-ten exponent; 2 divides 19531.25 by 100 to
                // give 195.3, which needs no decimal places.
                resolut /= (float)Math.Pow(10d, waittime);
                if (resolut >= 100)
                {
                    dec_points = 0;      // 18534 e.g.
                }
                else if (resolut >= 10)
                {
                    dec_points = -1;      // 18.534 e.g.
                }
                else if (resolut >= 1)
                {
                    dec_points = -2;      // 1.853 e.g.
                }
                else if (resolut >= 0.1)
                {
                    dec_points = -3;      // 0.1853 ...
                }
                else if (resolut >= 0.01)
                {
                    dec_points = -4;      // 0.01853 ...
                }
                else if (resolut >= 0.001)
                {
                    dec_points = -5;      // 0.001853 ...
                }
                else
                {
                    // Values below 0.001 fall back to zero decimal places rather than to six or
                    // more.
                    dec_points = 0;      // Wert liegt zu niedrig
                }
            }
            else
            {
                // A zero exponent skips the magnitude test entirely, however large or small the
                // gear-scaled value is.
                dec_points = 0;
            }
            // The sign is flipped so callers receive a non-negative count, for example 2 for a
            // value like 1.853.
            return -dec_points;
        }
    }
}
