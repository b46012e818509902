/*
 * Keeps a step's force, angle and current limits consistent. When a nominal value, a per-mille
 * percent or an absolute limit changes, the matching callback recomputes the other form and writes
 * it to the step's GUI parameters or to the page's percent parameters. The three limit callbacks
 * share the static echoPropertyChange counter, so a callback entered while another is still
 * running returns without doing any work. The other callbacks switch the Mis, Wis and Iis groups
 * between their value, percent and fixed panels. Two button handlers replace the last navigation
 * bar entry with a page for the previous or next step.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;

namespace toolmanager.Frontend.IXLELIN
{
        /// <summary>
        /// Interaktionslogik für StepPage.xaml
        /// </summary>
        public partial class StepPage : UserControl
        {
            /// <summary>
            /// Removes the last navigation bar entry, then builds a NavigationElement around a new
            /// StepPage for previousStep on the same tool, passing along the currently selected tab
            /// index.
            /// </summary>
            private void Button_Previous(object sender, RoutedEventArgs e)
            {
                // With an empty bar the index here is -1, which RemoveAt rejects.
                App.mainFrame.NavigationBar.Children.RemoveAt(App.mainFrame.NavigationBar.Children.Count - 1);
                NavigationElement nv = new NavigationElement(new StepPage(tool, previousStep, StepPageTab.SelectedIndex));

            }

            /// <summary>
            /// Same as Button_Previous, but for nextStep.
            /// </summary>
            private void Button_Next(object sender, RoutedEventArgs e)
            {
                App.mainFrame.NavigationBar.Children.RemoveAt(App.mainFrame.NavigationBar.Children.Count - 1);
                NavigationElement nv = new NavigationElement(new StepPage(tool, nextStep,StepPageTab.SelectedIndex));
            }



            /// <summary>
            /// Callback for the force properties. It tells the changed property apart by
            /// e.Property.Name and keeps the nominal force, both per-mille percents and the
            /// absolute min and max in agreement.
            /// </summary>
            private static void MLimitOnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                var page = (StepPage)obj;
                // The counter is static and shared by all three limit callbacks. Only the
                // outermost call (count 1) does any work, so a parameter write below that
                // re-enters any of these callbacks returns at once. Each path, the catch included,
                // decrements once to bring the count back to zero.
                echoPropertyChange++;
                if (echoPropertyChange == 1)
                {

                    string property = e.Property.Name;
                    // Every property routed here must carry a boxed int, or this unboxing cast
                    // throws InvalidCastException before the try block is reached.
                    int newValue = (int)e.NewValue;

                    try
                    {

                        // Values are read before any branch writes. nominalValueM is the stored
                        // nominal, which the percent, absolute and threshold-percent branches use;
                        // the forceSet branch uses the incoming newValue instead.
                        var nominalValueM = page.step.getGuiParameter("VALUE_MA_IXLELIN").numberValue;
                        var max = page.step.getGuiParameter("VALUE_M_MAX_IXLELIN").numberValue;
                        var percentMaxValueM = page.forceMaxLimitPercentParameter.numberValue;
                        var min = page.step.getGuiParameter("VALUE_M_MIN_IXLELIN").numberValue;
                        var percentMinValueM = page.forceMinLimitPercentParameter.numberValue;



                        // Percents are per mille. Nominal 2000 with a max percent of 30 gives 2000
                        // + 2000*30/1000 = 2060. The (int) cast truncates toward zero, so nominal
                        // 1234 with 30 gives a max of 1271 (from 1271.02) and a min of 1196 (from
                        // 1196.98).
                        if (property == "forceSet")
                        {
                            // On an increase max is raised before min, and on a decrease min is
                            // lowered before max. With non-negative percents this keeps the pair
                            // from crossing between the two writes. Example: going from 2000
                            // (1940..2060) to 3000 with 30/30 writes max 3090 first; writing min
                            // 2910 first would put it above the old max of 2060.
                            if ((int)e.NewValue > (int)e.OldValue)
                            {
                                page.step.getGuiParameter("VALUE_M_MAX_IXLELIN").numberValue = (int)((double)newValue + ((double)newValue * (double)percentMaxValueM / 1000));
                                page.step.getGuiParameter("VALUE_M_MIN_IXLELIN").numberValue = (int)(newValue - ((double)newValue * (double)percentMinValueM / 1000));
                            }
                            else
                            {
                                page.step.getGuiParameter("VALUE_M_MIN_IXLELIN").numberValue = (int)(newValue - ((double)newValue * (double)percentMinValueM / 1000));
                                page.step.getGuiParameter("VALUE_M_MAX_IXLELIN").numberValue = (int)((double)newValue + ((double)newValue * (double)percentMaxValueM / 1000));
                            }

                            // Thresholds use whole percents, divided by 100: a nominal of 2000
                            // with CONTROL_THRESHOLD 80 gives 1600.
                            page.controlThresholdAbsoluteParameter.numberValue = newValue * page.step.getGuiParameter("CONTROL_THRESHOLD").numberValue / 100;
                            page.stopThresholdAbsoluteParameter.numberValue = newValue * page.step.getGuiParameter("HALT_FORCE_PERCENT").numberValue / 100;
                        }


                        // This branch ignores newValue and reads CONTROL_THRESHOLD back from the
                        // step, so it relies on that parameter already holding the new percent.
                        // Because the percent is shared, it refreshes both the force threshold and
                        // the angle threshold in controlThresholdAbsoluteParameter2.
                        if (property == "controlThresHoldPercent")
                        {
                            page.controlThresholdAbsoluteParameter.numberValue = nominalValueM * page.step.getGuiParameter("CONTROL_THRESHOLD").numberValue / 100;
                            var nominalValueW = page.step.getGuiParameter("VALUE_WA_IXLELIN").numberValue;
                            page.controlThresholdAbsoluteParameter2.numberValue = nominalValueW * page.step.getGuiParameter("CONTROL_THRESHOLD").numberValue / 100;
                        }

                        // Same rule for the stop threshold, using HALT_FORCE_PERCENT and the
                        // stored nominal.
                        if (property == "stopThresHoldPercent")
                        {
                            page.stopThresholdAbsoluteParameter.numberValue = nominalValueM * page.step.getGuiParameter("HALT_FORCE_PERCENT").numberValue / 100;
                        }



                        // The min percent is subtracted: a nominal of 2000 with 30 gives 2000 - 60
                        // = 1940.
                        if (property == "forceLimitMinPercent")
                        {
                            page.step.getGuiParameter("VALUE_M_MIN_IXLELIN").numberValue = (int)(nominalValueM + (double)nominalValueM * (double)(-newValue) / 1000);
                        }

                        // Nominal 1234 with 25 gives 1234 + 30.85 = 1264.85, which is stored
                        // truncated as 1264.
                        if (property == "forceLimitMaxPercent")
                        {
                            page.step.getGuiParameter("VALUE_M_MAX_IXLELIN").numberValue = (int)(nominalValueM + (double)nominalValueM * (double)newValue / 1000);
                        }

                        if (property == "forceLimitMinAbsolute")
                        {
                            // This is the inverse of the percent rule. The minus sign turns a
                            // limit below nominal into a positive min percent. Example: nominal
                            // 2000 and min 1940 give -(-60000/2000) = 30. With a nominal of zero,
                            // the percent is left at its current value.
                            if (nominalValueM != 0)
                            {
                                page.forceMinLimitPercentParameter.numberValue = -(int)(Math.Round((newValue - nominalValueM) * 1000.0) / nominalValueM);
                            }


                        }
                        // Inverse of the max rule. The (int) cast truncates the quotient rather
                        // than rounding it: nominal 2000 with a max of 2075 gives 75000/2000 =
                        // 37.5, which is stored as 37. A zero nominal leaves the percent
                        // unchanged.
                        if (property == "forceLimitMaxAbsolute")
                        {
                            if (nominalValueM != 0)
                            {
                                page.forceMaxLimitPercentParameter.numberValue = (int)(Math.Round((newValue - nominalValueM) * 1000.0) / nominalValueM);
                            }
                        }


                    }
                    catch (Exception exc)
                    {
                        // Only the percent properties are restored to their old value; absolute
                        // limits written before the failure keep what was written. The restore
                        // runs before the decrement, so any callback it raises is still skipped by
                        // the guard.
                        if (property == "forceLimitMaxPercent")
                        {
                            page.forceMaxLimitPercentParameter.numberValue = (int)e.OldValue;
                        }
                        if (property == "forceLimitMinPercent")
                        {
                            page.forceMinLimitPercentParameter.numberValue = (int)e.OldValue;
                        }

                        // The rethrow skips the decrement at the end of the method, so the counter
                        // is released here instead.
                        echoPropertyChange--;
                        Trace.WriteLine(exc.ToString());
                        throw;
                    }


                }
                echoPropertyChange--;
            }


            /// <summary>
            /// Angle counterpart of the force callback, using the angle nominal and angle percent
            /// parameters. Unlike the force version, a new nominal updates only the angle control
            /// threshold, and there are no threshold-percent branches.
            /// </summary>
            private static void WLimitOnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                var page = (StepPage)obj;
                echoPropertyChange++;
                if (echoPropertyChange == 1)
                {

                    string property = e.Property.Name;
                    int newValue = (int)e.NewValue;

                    try
                    {
                        var nominalValueW = page.step.getGuiParameter("VALUE_WA_IXLELIN").numberValue;
                        var max = page.step.getGuiParameter("VALUE_W_MAX_IXLELIN").numberValue;
                        var percentMaxValueW = page.angleMaxLimitPercentParameter.numberValue;
                        var min = page.step.getGuiParameter("VALUE_W_MIN_IXLELIN").numberValue;
                        var percentMinValueW = page.angleMinLimitPercentParameter.numberValue;





                        // Same write ordering as forceSet. These limits are still truncated, while
                        // the percent branches below round.
                        if (property == "angleSet")
                        {
                            if ((int)e.NewValue > (int)e.OldValue)
                            {
                                page.step.getGuiParameter("VALUE_W_MAX_IXLELIN").numberValue = (int)((double)newValue + ((double)newValue * (double)percentMaxValueW / 1000));
                                page.step.getGuiParameter("VALUE_W_MIN_IXLELIN").numberValue = (int)(newValue - ((double)newValue * (double)percentMinValueW / 1000));
                            }
                            else
                            {
                                page.step.getGuiParameter("VALUE_W_MIN_IXLELIN").numberValue = (int)(newValue - ((double)newValue * (double)percentMinValueW / 1000));
                                page.step.getGuiParameter("VALUE_W_MAX_IXLELIN").numberValue = (int)((double)newValue + ((double)newValue * (double)percentMaxValueW / 1000));
                            }

                            page.controlThresholdAbsoluteParameter2.numberValue = newValue * page.step.getGuiParameter("CONTROL_THRESHOLD").numberValue / 100;
                        }



                        // Here the offset is rounded half to even before it is subtracted, rather
                        // than truncating the whole limit. Nominal 1234 with 30 gives an offset of
                        // 37.02, rounded to 37, so the min is 1197; the force rule gives 1196. At
                        // a midpoint, nominal 100 with 5 gives 0.5, which rounds to 0, and nominal
                        // 300 with 5 gives 1.5, which rounds to 2.
                        if (property == "angleLimitMinPercent")
                        {
                            page.step.getGuiParameter("VALUE_W_MIN_IXLELIN").numberValue = nominalValueW - (int)(Math.Round(nominalValueW * (double)newValue / 1000, MidpointRounding.ToEven));
                        }


                        if (property == "angleLimitMaxPercent")
                        {
                            page.step.getGuiParameter("VALUE_W_MAX_IXLELIN").numberValue = nominalValueW + (int)(Math.Round(nominalValueW * (double)newValue / 1000, MidpointRounding.ToEven));
                        }


                        if (property == "angleLimitMinAbsolute")
                        {
                            if (nominalValueW != 0)
                            {
                                // Nominal 1000 with a min of 962 gives -(-38000/1000) = 38. A zero
                                // nominal leaves the percent unchanged.
                                page.angleMinLimitPercentParameter.numberValue = -(int)(Math.Round((newValue - nominalValueW) * 1000.0, MidpointRounding.ToEven) / nominalValueW);
                            }
                        }



                        if (property == "angleLimitMaxAbsolute")
                        {
                            if (nominalValueW != 0)
                            {
                                // Nominal 1000 with a max of 1045 gives 45. A quotient such as
                                // 37.5 is truncated toward zero by the cast, not rounded.
                                page.angleMaxLimitPercentParameter.numberValue = (int)(Math.Round((newValue - nominalValueW) * 1000.0, MidpointRounding.ToEven) / nominalValueW);
                            }
                        }

                    }
                    catch (Exception exc)
                    {
                        if (property == "angleLimitMaxPercent")
                        {
                            page.angleMaxLimitPercentParameter.numberValue = (int)e.OldValue;
                        }
                        if (property == "angleLimitMinPercent")
                        {
                            page.angleMinLimitPercentParameter.numberValue = (int)e.OldValue;
                        }

                        echoPropertyChange--;
                        Trace.WriteLine(exc.ToString());
                        throw;
                    }


                }
                echoPropertyChange--;
            }


            /// <summary>
            /// Current counterpart of the force callback. It uses the same per-mille formulas and
            /// truncation against VALUE_IA, VALUE_I_MIN and VALUE_I_MAX, and it updates no
            /// thresholds.
            /// </summary>
            private static void ILimitOnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                var page = (StepPage)obj;
                echoPropertyChange++;
                if (echoPropertyChange == 1)
                {

                    string property = e.Property.Name;
                    int newValue = (int)e.NewValue;

                    try
                    {
                        var nominalValueI = page.step.getGuiParameter("VALUE_IA").numberValue;
                        var max = page.step.getGuiParameter("VALUE_I_MAX").numberValue;
                        var percentMaxValueI = page.currentMaxLimitPercentParameter.numberValue;
                        var min = page.step.getGuiParameter("VALUE_I_MIN").numberValue;
                        var percentMinValueI = page.currentMinLimitPercentParameter.numberValue;


                        // Same write ordering as forceSet, so min and max do not cross between the
                        // two writes.
                        if (property == "currentSet")
                        {
                            if ((int)e.NewValue > (int)e.OldValue)
                            {
                                page.step.getGuiParameter("VALUE_I_MAX").numberValue = (int)((double)newValue + ((double)newValue * (double)percentMaxValueI / 1000));
                                page.step.getGuiParameter("VALUE_I_MIN").numberValue = (int)(newValue - ((double)newValue * (double)percentMinValueI / 1000));
                            }
                            else
                            {
                                page.step.getGuiParameter("VALUE_I_MIN").numberValue = (int)(newValue - ((double)newValue * (double)percentMinValueI / 1000));
                                page.step.getGuiParameter("VALUE_I_MAX").numberValue = (int)((double)newValue + ((double)newValue * (double)percentMaxValueI / 1000));
                            }

                        }


                        if (property == "currentLimitMinPercent")
                        {
                            // Nominal 500 with 20 gives 500 - 10 = 490.
                            page.step.getGuiParameter("VALUE_I_MIN").numberValue = (int)(nominalValueI + (double)nominalValueI * (double)(-newValue) / 1000);
                        }

                        if (property == "currentLimitMaxPercent")
                        {
                            page.step.getGuiParameter("VALUE_I_MAX").numberValue = (int)(nominalValueI + (double)nominalValueI * (double)newValue / 1000);
                        }

                        if (property == "currentLimitMinAbsolute")
                        {
                            // With a nominal current of zero, the percent is left at its current
                            // value.
                            if (nominalValueI != 0)
                            {
                                // Nominal 500 with a min of 490 gives -(-10000/500) = 20.
                                page.currentMinLimitPercentParameter.numberValue = -(int)(Math.Round((newValue - nominalValueI) * 1000.0) / nominalValueI);
                            }


                        }
                        if (property == "currentLimitMaxAbsolute")
                        {
                            if (nominalValueI != 0)
                            {
                                // Nominal 500 with a max of 512 gives 12000/500 = 24.
                                page.currentMaxLimitPercentParameter.numberValue = (int)(Math.Round((newValue - nominalValueI) * 1000.0) / nominalValueI);
                            }
                        }


                    }
                    catch (Exception exc)
                    {
                        // As in the other limit callbacks, only the percent parameter is rolled
                        // back, and this happens before the counter is released and the exception
                        // is rethrown.
                        if (property == "currentLimitMaxPercent")
                        {
                            page.currentMaxLimitPercentParameter.numberValue = (int)e.OldValue;
                        }
                        if (property == "currentLimitMinPercent")
                        {
                            page.currentMinLimitPercentParameter.numberValue = (int)e.OldValue;
                        }

                        echoPropertyChange--;
                        Trace.WriteLine(exc.ToString());
                        throw;
                    }


                }
                echoPropertyChange--;
            }



            /// <summary>
            /// A true flag hides MisValuePanel and shows MisPanelPercent; false does the reverse.
            /// MisPanelFix keeps its current visibility.
            /// </summary>
            private static void PercentPropertyChanged(DependencyObject obj,
                DependencyPropertyChangedEventArgs e)
            {
                var page = (StepPage)obj;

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
            /// Same swap for MisValuePanel1 and MisPanelPercent1.
            /// </summary>
            private static void PercentProperty1Changed(DependencyObject obj,
                DependencyPropertyChangedEventArgs e)
            {
                var page = (StepPage)obj;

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
            /// Same swap for the Wis value and percent panels.
            /// </summary>
            private static void PercentAnglePropertyChanged(DependencyObject obj,
                DependencyPropertyChangedEventArgs e)
            {
                var page = (StepPage)obj;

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
            /// Reads the page's deltaRateState rather than e.NewValue. When it is on, each of the
            /// Wis, Iis, Mis and Mis...1 groups shows only its fixed panel. When it is off, each
            /// group shows its value panel, hides its percent panel, and has its percent toggle
            /// switched off, so the toggle state matches the panel now shown.
            /// </summary>
            private static void deltaRatePropertyChanged(DependencyObject obj,
               DependencyPropertyChangedEventArgs e)
            {
                var page = (StepPage)obj;

                if (page.deltaRateState)
                {
                    page.WisPanelFix.Visibility = Visibility.Visible;
                    page.WisValuePanel.Visibility = Visibility.Collapsed;
                    page.WisPanelPercent.Visibility = Visibility.Collapsed;

                    page.IisPanelFix.Visibility = Visibility.Visible;
                    page.IisValuePanel.Visibility = Visibility.Collapsed;
                    page.IisPanelPercent.Visibility = Visibility.Collapsed;

                    page.MisPanelFix.Visibility = Visibility.Visible;
                    page.MisValuePanel.Visibility = Visibility.Collapsed;
                    page.MisPanelPercent.Visibility = Visibility.Collapsed;

                    page.MisPanelFix1.Visibility = Visibility.Visible;
                    page.MisValuePanel1.Visibility = Visibility.Collapsed;
                    page.MisPanelPercent1.Visibility = Visibility.Collapsed;



                }
                else
                {
                    page.MisPanelFix.Visibility = Visibility.Collapsed;
                    page.MisPanelFix1.Visibility = Visibility.Collapsed;

                    page.IisPanelFix.Visibility = Visibility.Collapsed;
                    page.IisPanelFix.Visibility = Visibility.Collapsed;
                    page.IisValuePanel.Visibility = Visibility.Visible;
                    page.IisPanelPercent.Visibility = Visibility.Collapsed;
                    if (page.PercentCurrentButton.PowerIsOn)
                    {
                        page.PercentCurrentButton.PowerIsOn = false;

                    }

                    page.WisPanelFix.Visibility = Visibility.Collapsed;
                    page.WisValuePanel.Visibility = Visibility.Visible;
                    page.WisPanelPercent.Visibility = Visibility.Collapsed;
                    if (page.PercentAngleButton.PowerIsOn)
                    {
                        page.PercentAngleButton.PowerIsOn = false;

                    }

                    page.MisPanelFix.Visibility = Visibility.Collapsed;
                    page.MisValuePanel.Visibility = Visibility.Visible;
                    page.MisPanelPercent.Visibility = Visibility.Collapsed;
                    if (page.PercentButton.PowerIsOn)
                    {
                        page.PercentButton.PowerIsOn = false;

                    }

                    page.MisPanelFix1.Visibility = Visibility.Collapsed;
                    page.MisValuePanel1.Visibility = Visibility.Visible;
                    page.MisPanelPercent1.Visibility = Visibility.Collapsed;
                    if (page.PercentButton1.PowerIsOn)
                    {
                        page.PercentButton1.PowerIsOn = false;

                    }





                }
                // Runs after both branches, so the relayout sees the final visibility of every
                // panel.
                updateLayout(page);

            }

            /// <summary>
            /// Same swap for the Iis value and percent panels.
            /// </summary>
            private static void PercentCurrentPropertyChanged(DependencyObject obj,
                DependencyPropertyChangedEventArgs e)
            {
                var page = (StepPage)obj;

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


            private static void StopModeChangedCallback(DependencyObject obj,
                DependencyPropertyChangedEventArgs e)
            {
                var page = (StepPage)obj;



            }
        }
 
}
