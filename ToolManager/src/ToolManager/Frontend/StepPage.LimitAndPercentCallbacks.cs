/*
 * Keeps the force, angle and current limits of a StepPage consistent with each other.
 * Dependency-property callbacks turn a set value and ratios in thousandths into absolute minimum
 * and maximum limits, turn an absolute limit back into a ratio, and turn threshold percentages
 * into absolute thresholds. They read and write the step's GUI parameters by key. The three limit
 * callbacks share the static counter echoPropertyChange, so only the outermost change in a chain
 * does any work. Other callbacks switch each group between its absolute and percent panels, and
 * the button handlers open a StepPage for the previous or next step on the same tab.
 */
#pragma warning disable CS0067 // Ereignis wird nie verwendet

namespace toolmanager.Frontend
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using toolmanager.Frontend.CustomControls;
    using toolmanager.Parameter;

    /// <summary>
    /// Interaktionslogik für StepPage.xaml
    /// </summary>
    public partial class StepPage : UserControl
    {
        /// <summary>
        /// This method is executed whenever the previous step button is pressed. It uses the previous step parameters.
        /// </summary>
        /// <param name="sender">Command button.</param>
        /// <param name="e">Command button event.</param>
        private void Button_Previous(object sender, RoutedEventArgs e)
        {
            // This line removes the last element, in this case the current StepPage
            App.mainFrame.NavigationBar.Children.RemoveAt(App.mainFrame.NavigationBar.Children.Count - 1);

            // This line creates a new breadcrumb element linking to a new page
            NavigationElement element = new NavigationElement(new StepPage(this.tool, this.previousStep, this.StepPageTab.SelectedIndex));
      
        }

        /// <summary>
        /// This method is executed whenever the next step button is pressed. It uses the next step parameters.
        /// </summary>
        /// <param name="sender">Command button.</param>
        /// <param name="e">Command button event.</param>
        private void Button_Next(object sender, RoutedEventArgs e)
        {
            // This line removes the last element, in this case the current StepPage
            App.mainFrame.NavigationBar.Children.RemoveAt(App.mainFrame.NavigationBar.Children.Count - 1);

            // This line creates a new breadcrumb element linking to a new page
            NavigationElement element = new NavigationElement(new StepPage(this.tool, this.nextStep, this.StepPageTab.SelectedIndex));
        }

        /// <summary>
        /// Recalculates the force limits and thresholds when a force related value changes.
        /// </summary>
        /// <param name="obj">any object</param>
        /// <param name="e">event triggering the function.</param>
        private static void MLimitOnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws InvalidCastException if this callback is attached to anything other
            // than a StepPage.
            StepPage page = (StepPage)obj;

            // echoPropertyChange is static, so one count is shared by every StepPage and by the
            // angle and current callbacks too. Each entry raises it and every exit path lowers it
            // again.
            echoPropertyChange++;
            // Only the outermost call does work. A write below that re-enters one of these
            // callbacks sees a count of two or more and falls straight through to the decrement.
            if (echoPropertyChange == 1)
            {
                // The dependency property's name picks the branch below; a name that matches none
                // of them changes nothing.
                string paraName = e.Property.Name;
                // All properties routed here must hold int values; any other type fails this cast
                // before the try block is entered.
                int XValue = (int)e.NewValue;
                // Every GUI parameter read and write sits inside the try, so a failure can still
                // restore ratio fields and release the counter.
                try
                {
                    // g is the stored set value and is the base for the percent and absolute
                    // branches. maxRatio and minRatio are read once here, before any branch writes
                    // them.
                    int g = page.step.getGuiParameter("VALUE_MA").numberValue;
                    int xmax = page.step.getGuiParameter("VALUE_M_MAX").numberValue;
                    int maxRatio = page.forceMaxLimitPercentParameter.numberValue;
                    int xmin = page.step.getGuiParameter("VALUE_M_MIN").numberValue;
                    int minRatio = page.forceMinLimitPercentParameter.numberValue;

                    // A new set value rebuilds both limits from the stored ratios in thousandths.
                    // XValue 2000 with maxRatio 50 gives MAX 2000 + 2000*50/1000 = 2100, and
                    // minRatio 30 gives MIN 2000 - 60 = 1940. The int cast truncates toward zero.
                    if (paraName == "forceSet")
                    {
                        // Write fresh limits
                        if ((int)e.NewValue > (int)e.OldValue)
                        {
                            // Both branches use the same two formulas; only their order differs. A
                            // rising value raises MAX first and a falling one lowers MIN first.
                            // With non-negative ratios, a stored minimum that did not exceed the
                            // maximum still does not exceed it between the two writes.
                            page.step.getGuiParameter("VALUE_M_MAX").numberValue = (int)(XValue + (((double)XValue * (double)(maxRatio)) / 1000));
                            page.step.getGuiParameter("VALUE_M_MIN").numberValue = (int)(XValue - (((double)XValue * (double)(minRatio)) / 1000));
                        }
                        else
                        {
                            page.step.getGuiParameter("VALUE_M_MIN").numberValue = (int)(XValue - (((double)XValue * (double)(minRatio)) / 1000));
                            page.step.getGuiParameter("VALUE_M_MAX").numberValue = (int)(XValue + (((double)XValue * (double)(maxRatio)) / 1000));
                        }

                        // Write control and stop parameter
                        page.controlThresholdAbsoluteParameter.numberValue = (XValue * page.step.getGuiParameter("CONTROL_THRESHOLD").numberValue / 100);
                        // The control threshold written just above and the stop threshold here
                        // both follow the new set value in whole percent, using integer division:
                        // 2000 * 15 / 100 = 300.
                        page.stopThresholdAbsoluteParameter.numberValue = (XValue * page.step.getGuiParameter("HALT_FORCE_PERCENT").numberValue / 100);

                    }

                    // Both absolute control thresholds come from the same CONTROL_THRESHOLD entry.
                    // A change therefore rescales the force threshold from VALUE_MA and the angle
                    // threshold from VALUE_WA.
                    if (paraName == "controlThresHoldPercent")
                    {
                        page.controlThresholdAbsoluteParameter.numberValue = (g * page.step.getGuiParameter("CONTROL_THRESHOLD").numberValue / 100);
                        int g2 = page.step.getGuiParameter("VALUE_WA").numberValue;
                        page.controlThresholdAbsoluteParameter2.numberValue = (g2 * page.step.getGuiParameter("CONTROL_THRESHOLD").numberValue / 100);
                    }

                    // Uses the stored HALT_FORCE_PERCENT rather than XValue, in the same integer
                    // form as the set-value branch.
                    if (paraName == "stopThresHoldPercent")
                    {
                        page.stopThresholdAbsoluteParameter.numberValue = (g * page.step.getGuiParameter("HALT_FORCE_PERCENT").numberValue / 100);

                    }

                    // A min ratio is subtracted from g: g 2000 and XValue 30 give (int)(2000 - 60)
                    // = 1940. A fractional result is truncated toward zero.
                    if (paraName == "forceLimitMinPercent")
                    {
                        page.step.getGuiParameter("VALUE_M_MIN").numberValue = (int)(g + ((double)g * (double)(-XValue)) / (1000));
                    }

                    // A max ratio is added to g the same way: g 2000 and XValue 50 give 2100.
                    if (paraName == "forceLimitMaxPercent")
                    {
                        page.step.getGuiParameter("VALUE_M_MAX").numberValue = (int)(g + (((double)g * (double)(XValue)) / 1000));
                    }

                    // An absolute limit is turned back into a ratio relative to g. XValue 1940
                    // gives round(-60 * 1000) / 2000 = -30, which is negated to 30. Rounding acts
                    // on the product before the division, and the int cast then truncates the
                    // quotient.
                    if (paraName == "forceLimitMinAbsolute")
                    {
                        page.forceMinLimitPercentParameter.numberValue = -(int)(Math.Round(((double)XValue - (double)g) * 1000) / g);
                    }

                    if (paraName == "forceLimitMaxAbsolute")
                    {
                        // XValue 2100 gives 100000 / 2000 = 50. Math.Round returns a double, so
                        // this division is floating-point and a g of zero raises no
                        // DivideByZeroException.
                        page.forceMaxLimitPercentParameter.numberValue = (int)(Math.Round(((double)XValue - (double)g) * 1000) / g);
                    }
                }
                catch (Exception ex)
                {
                    // On failure, a ratio field that triggered the call is set back to its
                    // previous value. Absolute and set-value changes are not undone, and writes
                    // made before the failure stay in place.
                    if (paraName == "forceLimitMaxPercent")
                    {
                        page.forceMaxLimitPercentParameter.numberValue = (int)e.OldValue;
                    }

                    if (paraName == "forceLimitMinPercent")
                    {
                        page.forceMinLimitPercentParameter.numberValue = (int)e.OldValue;
                    }

                    // The counter must be lowered here because the rethrow skips the decrement
                    // after the if block. Otherwise every later limit change on any page would be
                    // skipped.
                    echoPropertyChange--;
                    // The full exception text goes to the trace listeners, then throw rethrows the
                    // original exception with its stack trace.
                    Trace.WriteLine(ex.ToString());
                    throw;
                }
            }

            // Runs on both the working path and the skipped path, pairing the increment at the
            // top.
            echoPropertyChange--;
        }

        /// <summary>
        /// Recalculates the angle limits and threshold when an angle related value changes.
        /// </summary>
        /// <param name="obj">any object</param>
        /// <param name="e">event triggering the function.</param>
        private static void WLimitOnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Follows the same flow as the force callback, using the VALUE_WA, VALUE_W_MIN and
            // VALUE_W_MAX keys and the angle ratio fields, and it shares the same static counter.
            StepPage page = (StepPage)obj;

            echoPropertyChange++;
            if (echoPropertyChange == 1)
            {
                string paraName = e.Property.Name;
                int XValue = (int)e.NewValue;
                try
                {
                    int g = page.step.getGuiParameter("VALUE_WA").numberValue;
                    int xmax = page.step.getGuiParameter("VALUE_W_MAX").numberValue;
                    int maxRatio = page.angleMaxLimitPercentParameter.numberValue;
                    int xmin = page.step.getGuiParameter("VALUE_W_MIN").numberValue;
                    int minRatio = page.angleMinLimitPercentParameter.numberValue;

                    if (paraName == "angleSet")
                    {
                        // Write fresh limits
                        if ((int)e.NewValue > (int)e.OldValue)
                        {
                            page.step.getGuiParameter("VALUE_W_MAX").numberValue = (int)(XValue + (((double)XValue * (double)(maxRatio)) / 1000));
                            page.step.getGuiParameter("VALUE_W_MIN").numberValue = (int)(XValue - (((double)XValue * (double)(minRatio)) / 1000));
                        }
                        else
                        {
                            page.step.getGuiParameter("VALUE_W_MIN").numberValue = (int)(XValue - (((double)XValue * (double)(minRatio)) / 1000));
                            page.step.getGuiParameter("VALUE_W_MAX").numberValue = (int)(XValue + (((double)XValue * (double)(maxRatio)) / 1000));
                        }

                        // An angle set value updates only the angle control threshold; no stop
                        // threshold is derived from angle.
                        page.controlThresholdAbsoluteParameter2.numberValue = (XValue * page.step.getGuiParameter("CONTROL_THRESHOLD").numberValue / 100);
                    }

                    if (paraName == "angleLimitMinPercent")
                    {
                        // Unlike the force and current versions, the offset is rounded half to
                        // even before it is applied. g 900 and XValue 5 give an offset of 4.5,
                        // rounded to 4, so MIN is 896. The force formula would instead truncate
                        // 895.5 to 895.
                        page.step.getGuiParameter("VALUE_W_MIN").numberValue = g - (int)Math.Round(((double)g * (double)(XValue)) / 1000, MidpointRounding.ToEven);
                    }

                    if (paraName == "angleLimitMaxPercent")
                    {
                        page.step.getGuiParameter("VALUE_W_MAX").numberValue = g + (int)Math.Round(((double)g * (double)(XValue)) / 1000, MidpointRounding.ToEven);
                    }

                    if (paraName == "angleLimitMinAbsolute")
                    {
                        // Same inverse as for force, but the product is rounded half to even.
                        // XValue 896 and g 900 give -4000 / 900 = -4.44, truncated to -4 and
                        // negated to 4.
                        page.angleMinLimitPercentParameter.numberValue = -(int)(Math.Round(((double)XValue - (double)g) * 1000, MidpointRounding.ToEven) / g);
                    }

                    if (paraName == "angleLimitMaxAbsolute")
                    {
                        page.angleMaxLimitPercentParameter.numberValue = (int)(Math.Round(((double)XValue - (double)g) * 1000, MidpointRounding.ToEven) / g);
                    }
                }
                catch (Exception ex)
                {
                    if (paraName == "angleLimitMaxPercent")
                    {
                        page.angleMaxLimitPercentParameter.numberValue = (int)e.OldValue;
                    }

                    if (paraName == "angleLimitMinPercent")
                    {
                        page.angleMinLimitPercentParameter.numberValue = (int)e.OldValue;
                    }

                    // Lowered before the rethrow for the same reason as in the force callback.
                    echoPropertyChange--;
                    Trace.WriteLine(ex.ToString());
                    throw;
                }
            }

            echoPropertyChange--;
        }

        /// <summary>
        /// Recalculates the current limits when a current related value changes.
        /// </summary>
        /// <param name="obj">any object</param>
        /// <param name="e">event triggering the function.</param>
        private static void ILimitOnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Follows the same flow again for current, using the VALUE_IA, VALUE_I_MIN and
            // VALUE_I_MAX keys. A current set value rewrites only the two limits and no threshold.
            StepPage page = (StepPage)obj;
            echoPropertyChange++;
            if (echoPropertyChange == 1)
            {
                string paraName = e.Property.Name;
                int XValue = (int)e.NewValue;
                try
                {
                    int g = page.step.getGuiParameter("VALUE_IA").numberValue;
                    int xmax = page.step.getGuiParameter("VALUE_I_MAX").numberValue;
                    int maxRatio = page.currentMaxLimitPercentParameter.numberValue;
                    int xmin = page.step.getGuiParameter("VALUE_I_MIN").numberValue;
                    int minRatio = page.currentMinLimitPercentParameter.numberValue;

                    if (paraName == "currentSet")
                    {
                        // Write fresh limits
                        if ((int)e.NewValue > (int)e.OldValue)
                        {
                            page.step.getGuiParameter("VALUE_I_MAX").numberValue = (int)(XValue + (((double)XValue * (double)(maxRatio)) / 1000));
                            page.step.getGuiParameter("VALUE_I_MIN").numberValue = (int)(XValue - (((double)XValue * (double)(minRatio)) / 1000));

                        }
                        else
                        {
                            page.step.getGuiParameter("VALUE_I_MIN").numberValue = (int)(XValue - (((double)XValue * (double)(minRatio)) / 1000));
                            page.step.getGuiParameter("VALUE_I_MAX").numberValue = (int)(XValue + (((double)XValue * (double)(maxRatio)) / 1000));
                        }


                    }

                    if (paraName == "currentLimitMinPercent")
                    {
                        // Truncates like the force version rather than rounding like the angle
                        // version.
                        page.step.getGuiParameter("VALUE_I_MIN").numberValue = (int)(g + ((double)g * (double)(-XValue)) / (1000));
                    }

                    if (paraName == "currentLimitMaxPercent")
                    {
                        page.step.getGuiParameter("VALUE_I_MAX").numberValue = (int)(g + (((double)g * (double)(XValue)) / 1000));
                    }

                    if (paraName == "currentLimitMinAbsolute")
                    {
                        page.currentMinLimitPercentParameter.numberValue = -(int)(Math.Round(((double)XValue - (double)g) * 1000) / g);
                    }

                    if (paraName == "currentLimitMaxAbsolute")
                    {
                        page.currentMaxLimitPercentParameter.numberValue = (int)(Math.Round(((double)XValue - (double)g) * 1000) / g);
                    }
                }
                catch (Exception ex)
                {
                    if (paraName == "currentLimitMaxPercent")
                    {
                        page.currentMaxLimitPercentParameter.numberValue = (int)e.OldValue;
                    }

                    if (paraName == "currentLimitMinPercent")
                    {
                        page.currentMinLimitPercentParameter.numberValue = (int)e.OldValue;
                    }

                    // Released before the rethrow so later current, force and angle changes are
                    // not skipped.
                    echoPropertyChange--;
                    Trace.WriteLine(ex.ToString());
                    throw;
                }
            }

            echoPropertyChange--;
        }

        /// <summary>
        /// This method controls the visiblity of UI elements.
        /// </summary>
        /// <param name="obj">any object</param>
        /// <param name="e">event triggering the function.</param>
        private static void PercentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // e.NewValue is a bool flag. True shows the percent panel of the first force group and
            // hides its absolute panel, and false does the reverse, so exactly one of the two is
            // visible.
            StepPage page = (StepPage)obj;
            if ((bool)e.NewValue)
            {
                page.MisValuePanel.Visibility = Visibility.Collapsed;
                page.MisPanelPercent.Visibility = Visibility.Visible;
            }
            else
            {
                page.MisValuePanel.Visibility = Visibility.Visible;
                page.MisPanelPercent.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// This method controls the visiblity of UI elements.
        /// </summary>
        /// <param name="obj">any object</param>
        /// <param name="e">event triggering the function.</param>
        private static void PercentProperty1Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Same toggle for the second pair of force panels, whose names end in 1.
            StepPage page = (StepPage)obj;
            if ((bool)e.NewValue)
            {
                page.MisValuePanel1.Visibility = Visibility.Collapsed;
                page.MisPanelPercent1.Visibility = Visibility.Visible;
            }
            else
            {
                page.MisValuePanel1.Visibility = Visibility.Visible;
                page.MisPanelPercent1.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// This method controls the visiblity of UI elements.
        /// </summary>
        /// <param name="obj">any object</param>
        /// <param name="e">event triggering the function.</param>
        private static void PercentAnglePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Same toggle for the angle group's absolute and percent panels.
            StepPage page = (StepPage)obj;
            if ((bool)e.NewValue)
            {
                page.WisValuePanel.Visibility = Visibility.Collapsed;
                page.WisPanelPercent.Visibility = Visibility.Visible;
            }
            else
            {
                page.WisValuePanel.Visibility = Visibility.Visible;
                page.WisPanelPercent.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// This method controls the visiblity of UI elements.
        /// </summary>
        /// <param name="obj">any object</param>
        /// <param name="e">event triggering the function.</param>
        private static void PercentCurrentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Same toggle for the current group's absolute and percent panels.
            StepPage page = (StepPage)obj;
            if ((bool)e.NewValue)
            {
                page.IisValuePanel.Visibility = Visibility.Collapsed;
                page.IisPanelPercent.Visibility = Visibility.Visible;
            }
            else
            {
                page.IisValuePanel.Visibility = Visibility.Visible;
                page.IisPanelPercent.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Callback for stop mode changes; it performs no action.
        /// </summary>
        /// <param name="obj">any object</param>
        /// <param name="e">event triggering the function.</param>
        private static void StopModeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The cast is the only statement, so apart from failing for a non-StepPage object the
            // callback has no effect.
            StepPage page = (StepPage)obj;
        }
    }
}
