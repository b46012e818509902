/*
 * Keeps a step's trigger and rate parameters consistent with one another and redraws the page when
 * one of the StepPage control's dependency properties changes. Each static callback casts the
 * sender to StepPage, reads the page's current trigger and rate states, and writes related values
 * through step.getGuiParameter(name).numberValue. It then calls checkMs and updateLayout, and the
 * rate and unscrew callbacks also call UpdateRateElements. The static echoPropertyChange counter
 * is shared by all pages: a callback raises it on entry and lowers it before every later return.
 * Sibling triggers are cleared only when the counter equals 1, that is, in the outermost callback
 * of a chain.
 */
using System.Windows;
using System.Windows.Controls;

using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    public partial class StepPage : UserControl
    {
        #region Angle Parameters

        /// <summary>
        /// Runs whenever multipleTriggers changes, but acts only when it ends up false. It then
        /// drops the step back to a single-trigger configuration.
        /// </summary>
        private static void multipleTriggersChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            // This reads the property's current value rather than e.NewValue. Switching
            // multipleTriggers on therefore leaves every parameter as it was.
            if (!stepPage.multipleTriggers)
            {
                // With MSwitch on, all five MA/WA/IA/GA/TA triggers are cleared. Otherwise MA is
                // set to 1 and the other four are cleared, so exactly one trigger stays set.
                if (stepPage.MSwitchTriggerState == 1)
                {
                    stepPage.step.getGuiParameter("MA").numberValue = 0;
                    stepPage.step.getGuiParameter("WA").numberValue = 0;
                    stepPage.step.getGuiParameter("IA").numberValue = 0;
                    stepPage.step.getGuiParameter("GA").numberValue = 0;
                    stepPage.step.getGuiParameter("TA").numberValue = 0;
                }
                else
                {
                    stepPage.step.getGuiParameter("MA").numberValue = 1;
                    stepPage.step.getGuiParameter("WA").numberValue = 0;
                    stepPage.step.getGuiParameter("IA").numberValue = 0;
                    stepPage.step.getGuiParameter("GA").numberValue = 0;
                    stepPage.step.getGuiParameter("TA").numberValue = 0;
                }
                // Any non-zero CONTROL_MODE is forced back to 0 on leaving multi-trigger mode. The
                // inner check avoids rewriting a value that is already 0.
                if (stepPage.step.getGuiParameter("CONTROL_MODE").numberValue != 0)
                {
                    stepPage.step.getGuiParameter("CONTROL_MODE").numberValue = 0;
                }
            }
        }

        /// <summary>
        /// Changes no parameters itself. The A-trigger callbacks read MSwitchTriggerState on their
        /// next run, and this callback only refreshes the page.
        /// </summary>
        private static void MSwitchTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            checkMs(stepPage);
            updateLayout(stepPage);
        }

        /// <summary>
        /// Handles the MA trigger flag. Switching it on clears the MO flag and, in single-trigger
        /// mode, the other A triggers. Switching it off turns off the percent button and restores
        /// MO.
        /// </summary>
        private static void MATriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            // This is the last-trigger guard. If MA, MSwitch, WA, IA, GA and TA are all 0 after
            // this change, MA is written back to 1 and nothing else runs. The user therefore
            // cannot deselect the only remaining trigger. This return happens before the counter
            // is raised, so there is nothing to undo.
            if (stepPage.MATriggerState == 0
                && (stepPage.MSwitchTriggerState == 0 && stepPage.WATriggerState == 0 && stepPage.IATriggerState == 0 && stepPage.GATriggerState == 0 && stepPage.TATriggerState == 0)
            )
            {
                stepPage.step.getGuiParameter("MA").numberValue = 1;
                return;
            }
            // Raising the counter marks one more level of callback nesting. A callback entered
            // from here sees a value of 2 or more and skips the sibling-clearing block below.
            echoPropertyChange++;
            // The property holds an int. The else branch runs for any value other than 1, not only
            // for 0.
            if ((int)e.NewValue == 1)
            {
                // MSwitch on plus single-trigger mode rejects the new selection. MA is written
                // back to 0, and the counter is lowered before this early return to keep it
                // balanced.
                if (stepPage.MSwitchTriggerState == 1 && !stepPage.multipleTriggers)
                {
                    stepPage.step.getGuiParameter("MA").numberValue = 0;
                    --echoPropertyChange;
                    return;
                }
                // MO is cleared only outside unscrew mode. In unscrew mode MA and MO may both stay
                // at 1.
                if (stepPage.step.getGuiParameter("MO").numberValue == 1 && !stepPage.UnscrewModeState)
                {
                    stepPage.step.getGuiParameter("MO").numberValue = 0;
                }
                if (!stepPage.multipleTriggers)
                {
                    // Each of the four sibling clears requires echoPropertyChange == 1. Example:
                    // the user sets MA while WA is 1, and the counter becomes 1, so WA is set to
                    // 0. If that write re-enters WATriggerChangedCallback, the counter there stays
                    // above 1 and MA is not cleared in return.
                    if (stepPage.step.getGuiParameter("WA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("WA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("IA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("IA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("GA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("GA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("TA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("TA").numberValue = 0;
                    }
                    // MA resets CONTROL_MODE only from 3, whereas the WA, GA and TA callbacks
                    // reset it from 2.
                    if (stepPage.step.getGuiParameter("CONTROL_MODE").numberValue == 3)
                    {
                        stepPage.step.getGuiParameter("CONTROL_MODE").numberValue = 0;
                    }
                }
            }
            else
            {
                // Once MA is off, its percent toggle button is switched off as well.
                if (stepPage.PercentButton.PowerIsOn)
                {
                    stepPage.PercentButton.PowerIsOn = false;
                }
                // When MA is turned off, MO is set back to 1, unless MSwitch is on. This keeps an
                // M-related option selected.
                if (stepPage.step.getGuiParameter("MO").numberValue == 0 && stepPage.MSwitchTriggerState == 0)
                {
                    stepPage.step.getGuiParameter("MO").numberValue = 1;
                }
            }
            // The refresh runs after all parameter writes, and the counter is lowered last. This
            // balances the increment made above.
            checkMs(stepPage);
            updateLayout(stepPage);
            --echoPropertyChange;
        }

        /// <summary>
        /// Works like the MA callback but for WA. It pairs with WO and PercentAngleButton and
        /// resets CONTROL_MODE from 2. Unlike MA, it clears WO without checking unscrew mode.
        /// </summary>
        private static void WATriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            if (stepPage.MATriggerState == 0
                && (stepPage.MSwitchTriggerState == 0 && stepPage.WATriggerState == 0 && stepPage.IATriggerState == 0 && stepPage.GATriggerState == 0 && stepPage.TATriggerState == 0)
            )
            {
                stepPage.step.getGuiParameter("WA").numberValue = 1;
                return;
            }
            echoPropertyChange++;
            if ((int)e.NewValue == 1)
            {

                if (stepPage.MSwitchTriggerState == 1 && !stepPage.multipleTriggers)
                {
                    stepPage.step.getGuiParameter("WA").numberValue = 0;
                    --echoPropertyChange;
                    return;
                }
                // WO is cleared whenever WA is switched on, so WA and WO are never both left at 1
                // by this path.
                if (stepPage.step.getGuiParameter("WO").numberValue == 1)
                {
                    stepPage.step.getGuiParameter("WO").numberValue = 0;
                }
                if (!stepPage.multipleTriggers)
                {
                    if (stepPage.step.getGuiParameter("MA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("MA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("IA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("IA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("GA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("GA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("TA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("TA").numberValue = 0;
                    }
                    // CONTROL_MODE value 2 is tied to the WA, GA and TA triggers in these
                    // callbacks. Selecting WA alone resets it to 0.
                    if (stepPage.step.getGuiParameter("CONTROL_MODE").numberValue == 2)
                    {
                        stepPage.step.getGuiParameter("CONTROL_MODE").numberValue = 0;
                    }
                }
            }
            else
            {
                // Turning WA off also turns off PercentAngleButton.
                if (stepPage.PercentAngleButton.PowerIsOn)
                {
                    stepPage.PercentAngleButton.PowerIsOn = false;
                }
                if (stepPage.step.getGuiParameter("WO").numberValue == 0 && stepPage.MSwitchTriggerState == 0)
                {
                    stepPage.step.getGuiParameter("WO").numberValue = 1;
                }
            }
            checkMs(stepPage);
            updateLayout(stepPage);
            --echoPropertyChange;
        }

        /// <summary>
        /// Works like the MA callback but for IA. It does not clear IO when IA comes on, and it
        /// leaves CONTROL_MODE untouched.
        /// </summary>
        private static void IATriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            if (stepPage.MATriggerState == 0
                && (stepPage.MSwitchTriggerState == 0 && stepPage.WATriggerState == 0 && stepPage.IATriggerState == 0 && stepPage.GATriggerState == 0 && stepPage.TATriggerState == 0)
            )
            {
                stepPage.step.getGuiParameter("IA").numberValue = 1;
                return;
            }
            echoPropertyChange++;
            if ((int)e.NewValue == 1)
            {
                if (stepPage.MSwitchTriggerState == 1 && !stepPage.multipleTriggers)
                {
                    stepPage.step.getGuiParameter("IA").numberValue = 0;
                    --echoPropertyChange;
                    return;
                }
                // The single-trigger clearing covers MA, WA, GA and TA. As elsewhere, it applies
                // only in the outermost callback.
                if (!stepPage.multipleTriggers)
                {
                    if (stepPage.step.getGuiParameter("MA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("MA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("WA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("WA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("GA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("GA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("TA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("TA").numberValue = 0;
                    }
                }
            }

            else
            {
                // Turning IA off switches off PercentCurrentButton and restores IO if MSwitch is
                // off.
                if (stepPage.PercentCurrentButton.PowerIsOn)
                {
                    stepPage.PercentCurrentButton.PowerIsOn = false;
                }
                if (stepPage.step.getGuiParameter("IO").numberValue == 0 && stepPage.MSwitchTriggerState == 0)
                {
                    stepPage.step.getGuiParameter("IO").numberValue = 1;
                }
            }
            checkMs(stepPage);
            updateLayout(stepPage);
            --echoPropertyChange;
        }

        /// <summary>
        /// Works like the MA callback but for GA. It has no paired O flag and no percent button, so
        /// there is no branch for the off case. Switching GA off only runs the guard and the
        /// refresh.
        /// </summary>
        private static void GATriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            if (stepPage.MATriggerState == 0
                && (stepPage.MSwitchTriggerState == 0 && stepPage.WATriggerState == 0 && stepPage.IATriggerState == 0 && stepPage.GATriggerState == 0 && stepPage.TATriggerState == 0)
            )
            {
                stepPage.step.getGuiParameter("GA").numberValue = 1;
                return;
            }
            echoPropertyChange++;
            if ((int)e.NewValue == 1)
            {
                if (stepPage.MSwitchTriggerState == 1 && !stepPage.multipleTriggers)
                {
                    stepPage.step.getGuiParameter("GA").numberValue = 0;
                    --echoPropertyChange;
                    return;
                }
                if (!stepPage.multipleTriggers)
                {
                    if (stepPage.step.getGuiParameter("MA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("MA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("WA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("WA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("IA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("IA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("TA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("TA").numberValue = 0;
                    }
                    // This is the same reset from 2 that the WA and TA callbacks perform.
                    if (stepPage.step.getGuiParameter("CONTROL_MODE").numberValue == 2)
                    {
                        stepPage.step.getGuiParameter("CONTROL_MODE").numberValue = 0;
                    }
                }
            }
            checkMs(stepPage);
            updateLayout(stepPage);
            --echoPropertyChange;
        }

        //Threshold Control
        private static void TATriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Works like the MA callback but for TA. Switching it on clears TO, and switching it
            // off restores TO. It resets CONTROL_MODE from 2 and has no percent button to turn
            // off.
            StepPage stepPage = (StepPage)obj;
            if (stepPage.MATriggerState == 0
                && (stepPage.MSwitchTriggerState == 0 && stepPage.WATriggerState == 0 && stepPage.IATriggerState == 0 && stepPage.GATriggerState == 0 && stepPage.TATriggerState == 0)
            )
            {
                stepPage.step.getGuiParameter("TA").numberValue = 1;
                return;
            }
            echoPropertyChange++;
            if ((int)e.NewValue == 1)
            {
                if (stepPage.MSwitchTriggerState == 1 && !stepPage.multipleTriggers)
                {
                    stepPage.step.getGuiParameter("TA").numberValue = 0;
                    --echoPropertyChange;
                    return;
                }
                // TO is cleared unconditionally, the same way WO is in the WA callback.
                if (stepPage.step.getGuiParameter("TO").numberValue == 1)
                {
                    stepPage.step.getGuiParameter("TO").numberValue = 0;
                }
                if (!stepPage.multipleTriggers)
                {
                    if (stepPage.step.getGuiParameter("MA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("MA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("WA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("WA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("IA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("IA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("GA").numberValue == 1 && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("GA").numberValue = 0;
                    }
                    if (stepPage.step.getGuiParameter("CONTROL_MODE").numberValue == 2)
                    {
                        stepPage.step.getGuiParameter("CONTROL_MODE").numberValue = 0;
                    }
                }

            }
            else
            {
                // TO returns to 1 only when MSwitch is off, matching the MA, WA and IA callbacks.
                if (stepPage.step.getGuiParameter("TO").numberValue == 0 && stepPage.MSwitchTriggerState == 0)
                {
                    stepPage.step.getGuiParameter("TO").numberValue = 1;
                }
            }
            checkMs(stepPage);
            updateLayout(stepPage);
            --echoPropertyChange;
        }
        #endregion
        #region Angle Parameters

        /// <summary>
        /// Handles the MS flag, which MU depends on. Switching MS off clears MU. Switching it on
        /// changes nothing and only refreshes the page.
        /// </summary>
        private static void MSTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            echoPropertyChange++;

            // The echoPropertyChange == 1 test stops this clear when MS was itself changed from
            // inside the MU callback. In that case MU is already 0.
            if ((int)e.NewValue == 0)
            {
                if (stepPage.step.getGuiParameter("MU").numberValue == 1 && echoPropertyChange == 1)
                {
                    stepPage.step.getGuiParameter("MU").numberValue = 0;
                }
            }

            checkMs(stepPage);
            updateLayout(stepPage);

            --echoPropertyChange;
        }

        /// <summary>
        /// Its guard is wider than the A-trigger guard: it checks eleven states, including MO, MU,
        /// WO, IO and TO. MO is restored only when every one of them is 0. It does not use the
        /// counter because it writes no other parameter.
        /// </summary>
        private static void MOTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            if (stepPage.MATriggerState == 0
                && stepPage.MOTriggerState == 0
                && stepPage.MUTriggerState == 0
                && stepPage.MSwitchTriggerState == 0
                && stepPage.WATriggerState == 0
                && stepPage.WOTriggerState == 0
                && stepPage.IATriggerState == 0
                && stepPage.IOTriggerState == 0
                && stepPage.GATriggerState == 0
                && stepPage.TOTriggerState == 0
                && stepPage.TATriggerState == 0
            )
            {
                stepPage.step.getGuiParameter("MO").numberValue = 1;
                return;
            }
            checkMs(stepPage);
            updateLayout(stepPage);
        }

        /// <summary>
        /// Handles MU and keeps it consistent with MS. MU on forces MS on, and MU off clears MS
        /// once no W-related state remains.
        /// </summary>
        private static void MUTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            if (stepPage.MATriggerState == 0
                && stepPage.MOTriggerState == 0
                && stepPage.MUTriggerState == 0
                && stepPage.MSwitchTriggerState == 0
                && stepPage.WATriggerState == 0
                && stepPage.WOTriggerState == 0
                && stepPage.IATriggerState == 0
                && stepPage.IOTriggerState == 0
                && stepPage.GATriggerState == 0
                && stepPage.TOTriggerState == 0
                && stepPage.TATriggerState == 0
            )
            {
                stepPage.step.getGuiParameter("MU").numberValue = 1;
                return;
            }
            // The counter is raised only after the guard, because the guard's return skips the
            // decrement at the end.
            echoPropertyChange++;

            if ((int)e.NewValue == 1)
            {
                // Setting MU requires MS, so MS is switched on when needed, but only in the
                // outermost callback.
                if (stepPage.step.getGuiParameter("MS").numberValue == 0 && echoPropertyChange == 1)
                {
                    stepPage.step.getGuiParameter("MS").numberValue = 1;
                }
            }
            else
            {
                // MS is cleared only if WA, WO, W rate mode and MU are all 0. Example: with WO =
                // 1, turning MU off leaves MS at 1.
                if (stepPage.WATriggerState == 0
                    && stepPage.WOTriggerState == 0
                    && stepPage.WisRateState == 0
                    && stepPage.MUTriggerState == 0
                )
                {
                    stepPage.step.getGuiParameter("MS").numberValue = 0;
                }

            }
            checkMs(stepPage);
            updateLayout(stepPage);
            --echoPropertyChange;
        }

        /// <summary>
        /// Uses the same eleven-state guard as the MO callback, applied to WO. Otherwise it only
        /// refreshes the page.
        /// </summary>
        private static void WOTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            if (stepPage.MATriggerState == 0
                && stepPage.MOTriggerState == 0
                && stepPage.MUTriggerState == 0
                && stepPage.MSwitchTriggerState == 0
                && stepPage.WATriggerState == 0
                && stepPage.WOTriggerState == 0
                && stepPage.IATriggerState == 0
                && stepPage.IOTriggerState == 0
                && stepPage.GATriggerState == 0
                && stepPage.TOTriggerState == 0
                && stepPage.TATriggerState == 0
            )
            {
                stepPage.step.getGuiParameter("WO").numberValue = 1;
                return;
            }
            checkMs(stepPage);
            updateLayout(stepPage);
        }

        /// <summary>
        /// Uses the same eleven-state guard, applied to IO, then refreshes the page.
        /// </summary>
        private static void IOTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            if (stepPage.MATriggerState == 0
                && stepPage.MOTriggerState == 0
                && stepPage.MUTriggerState == 0
                && stepPage.MSwitchTriggerState == 0
                && stepPage.WATriggerState == 0
                && stepPage.WOTriggerState == 0
                && stepPage.IATriggerState == 0
                && stepPage.IOTriggerState == 0
                && stepPage.GATriggerState == 0
                && stepPage.TOTriggerState == 0
                && stepPage.TATriggerState == 0
            )
            {
                stepPage.step.getGuiParameter("IO").numberValue = 1;
                return;
            }
            checkMs(stepPage);
            updateLayout(stepPage);
        }

        //Threshold Control
        private static void TOTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Uses the same eleven-state guard, applied to TO, then refreshes the page.
            StepPage stepPage = (StepPage)obj;

            if (stepPage.MATriggerState == 0
                && stepPage.MOTriggerState == 0
                && stepPage.MUTriggerState == 0
                && stepPage.MSwitchTriggerState == 0
                && stepPage.WATriggerState == 0
                && stepPage.WOTriggerState == 0
                && stepPage.IATriggerState == 0
                && stepPage.IOTriggerState == 0
                && stepPage.GATriggerState == 0
                && stepPage.TOTriggerState == 0
                && stepPage.TATriggerState == 0
            )
            {
                stepPage.step.getGuiParameter("TO").numberValue = 1;
                return;
            }
            checkMs(stepPage);
            updateLayout(stepPage);
        }

        #endregion

        #region RateModeParameters

        /// <summary>
        /// Handles M rate mode. It mirrors the mode into M_MIN. When rate mode comes on it makes MO
        /// the active option unless MA is set, and seeds the MO target from the maximum.
        /// </summary>
        private static void MisRateChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            if ((int)e.NewValue == 1)
            {
                // M_MIN is written only when it differs from the mode, so an unchanged value is
                // never rewritten.
                if (stepPage.step.getGuiParameter("M_MIN").numberValue != 1)
                {
                    stepPage.step.getGuiParameter("M_MIN").numberValue = 1;
                }
                // If MA is off, MO is forced to 1, because rate mode needs one of the two M
                // options set.
                if (stepPage.step.getGuiParameter("MA").numberValue == 0)
                {
                    stepPage.step.getGuiParameter("MO").numberValue = 1;
                }
                // Outside unscrew mode, VALUE_MO starts at VALUE_M_MAX. In unscrew mode the
                // existing VALUE_MO is kept.
                if (!stepPage.UnscrewModeState)
                {
                    stepPage.step.getGuiParameter("VALUE_MO").numberValue =
                        stepPage.step.getGuiParameter("VALUE_M_MAX").numberValue;
                }
            }
            else
            {
                if (stepPage.step.getGuiParameter("M_MIN").numberValue != 0)
                {
                    stepPage.step.getGuiParameter("M_MIN").numberValue = 0;
                }
                // Leaving rate mode with MA set clears MO. If MA is 0, MO keeps its value.
                if (stepPage.step.getGuiParameter("MA").numberValue == 1)
                {
                    stepPage.step.getGuiParameter("MO").numberValue = 0;
                }
            }
            // UpdateRateElements runs before updateLayout, so the layout pass sees the updated
            // overlay visibility.
            checkMs(stepPage);
            UpdateRateElements(stepPage);
            updateLayout(stepPage);
        }

        /// <summary>
        /// Works like the M callback for W. It copies VALUE_W_MAX into VALUE_WO every time, with no
        /// unscrew-mode check.
        /// </summary>
        private static void WisRateChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            if ((int)e.NewValue == 1)
            {
                if (stepPage.step.getGuiParameter("W_MIN").numberValue != 1)
                {
                    stepPage.step.getGuiParameter("W_MIN").numberValue = 1;
                }
                if (stepPage.step.getGuiParameter("WA").numberValue == 0)
                {
                    stepPage.step.getGuiParameter("WO").numberValue = 1;
                }
                stepPage.step.getGuiParameter("VALUE_WO").numberValue =
                    stepPage.step.getGuiParameter("VALUE_W_MAX").numberValue;
            }
            else
            {
                if (stepPage.step.getGuiParameter("W_MIN").numberValue != 0)
                {
                    stepPage.step.getGuiParameter("W_MIN").numberValue = 0;
                }
                if (stepPage.step.getGuiParameter("WA").numberValue == 1)
                {
                    stepPage.step.getGuiParameter("WO").numberValue = 0;
                }
            }
            checkMs(stepPage);
            UpdateRateElements(stepPage);
            updateLayout(stepPage);
        }

        /// <summary>
        /// Works like the W callback for I, using I_MIN, IA/IO and VALUE_I_MAX into VALUE_IO.
        /// </summary>
        private static void IisRateChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            if ((int)e.NewValue == 1)
            {
                if (stepPage.step.getGuiParameter("I_MIN").numberValue != 1)
                {
                    stepPage.step.getGuiParameter("I_MIN").numberValue = 1;
                }
                if (stepPage.step.getGuiParameter("IA").numberValue == 0)
                {
                    stepPage.step.getGuiParameter("IO").numberValue = 1;
                }
                stepPage.step.getGuiParameter("VALUE_IO").numberValue =
                    stepPage.step.getGuiParameter("VALUE_I_MAX").numberValue;
            }
            else
            {
                if (stepPage.step.getGuiParameter("I_MIN").numberValue != 0)
                {
                    stepPage.step.getGuiParameter("I_MIN").numberValue = 0;
                }
                if (stepPage.step.getGuiParameter("IA").numberValue == 1)
                {
                    stepPage.step.getGuiParameter("IO").numberValue = 0;
                }
            }
            checkMs(stepPage);
            UpdateRateElements(stepPage);
            updateLayout(stepPage);
        }

        /// <summary>
        /// G rate mode only mirrors itself into G_MIN. No G option flag or target value is touched.
        /// </summary>
        private static void GisRateChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            if ((int)e.NewValue == 1)
            {
                if (stepPage.step.getGuiParameter("G_MIN").numberValue != 1)
                {
                    stepPage.step.getGuiParameter("G_MIN").numberValue = 1;
                }
            }
            else
            {
                if (stepPage.step.getGuiParameter("G_MIN").numberValue != 0)
                {
                    stepPage.step.getGuiParameter("G_MIN").numberValue = 0;
                }
            }
            checkMs(stepPage);
            UpdateRateElements(stepPage);
            updateLayout(stepPage);
        }

        /// <summary>
        /// Works like the W callback for T, using T_MIN, TA/TO and VALUE_T_MAX into VALUE_TO.
        /// </summary>
        private static void TisRateChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            if ((int)e.NewValue == 1)
            {
                if (stepPage.step.getGuiParameter("T_MIN").numberValue != 1)
                {
                    stepPage.step.getGuiParameter("T_MIN").numberValue = 1;
                }
                if (stepPage.step.getGuiParameter("TA").numberValue == 0)
                {
                    stepPage.step.getGuiParameter("TO").numberValue = 1;
                }
                stepPage.step.getGuiParameter("VALUE_TO").numberValue =
                    stepPage.step.getGuiParameter("VALUE_T_MAX").numberValue;
            }
            else
            {
                if (stepPage.step.getGuiParameter("T_MIN").numberValue != 0)
                {
                    stepPage.step.getGuiParameter("T_MIN").numberValue = 0;
                }
                if (stepPage.step.getGuiParameter("TA").numberValue == 1)
                {
                    stepPage.step.getGuiParameter("TO").numberValue = 0;
                }
            }
            checkMs(stepPage);
            UpdateRateElements(stepPage);
            updateLayout(stepPage);
        }

        /// <summary>
        /// Handles unscrew mode, which is a bool property. Entering it clears MU. Leaving it clears
        /// MO when MA is also set, which restores the rule from the MA callback outside unscrew
        /// mode.
        /// </summary>
        private static void UnscrewModeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            // While unscrew mode is on, MU is forced to 0.
            if ((bool)e.NewValue)
            {
                if (stepPage.step.getGuiParameter("MU").numberValue == 1)
                {
                    stepPage.step.getGuiParameter("MU").numberValue = 0;
                }
            }
            else
            {
                // Example: MA = 1 and MO = 1, left from unscrew mode. Switching unscrew mode off
                // sets MO to 0, while MA keeps its value.
                if (stepPage.step.getGuiParameter("MO").numberValue == 1
                    && stepPage.step.getGuiParameter("MA").numberValue == 1)
                {
                    stepPage.step.getGuiParameter("MO").numberValue = 0;
                }
            }
            checkMs(stepPage);
            UpdateRateElements(stepPage);
            updateLayout(stepPage);
        }

        private static void checkMs(StepPage stepPage)
        {
        }

        /// <summary>
        /// Chooses which rate-mode overlay to show from the T, M/I and W rate states and unscrew
        /// mode. It first applies defaults, then shows at most one of the six combined overlays, or
        /// the pair of unscrew overlays. G rate mode is not consulted.
        /// </summary>
        private static void UpdateRateElements(StepPage stepPage)
        {
            // Defaults: both grey layers are visible and both unscrew overlays are hidden. Only
            // the unscrew cases below change these.
            stepPage.Mgrey.Visibility = Visibility.Visible;
            stepPage.Wgrey.Visibility = Visibility.Visible;

            stepPage.M_unscrew_overlap.Visibility = Visibility.Collapsed;
            stepPage.W_unscrew_overlap.Visibility = Visibility.Collapsed;

            if (stepPage.TisRateState == 1)
            {
                if(stepPage.MisRateState == 1 || stepPage.IisRateState == 1)
                {
                    if (stepPage.WisRateState == 1)
                    {
                        // With M or I, W, and unscrew mode all on, every combined overlay is
                        // hidden. The two unscrew overlays are shown and both grey layers are
                        // removed. The T-off branch below does the same, so T has no effect in
                        // this case.
                        if (stepPage.UnscrewModeState)
                        {
                            stepPage.T_overlap.Visibility = Visibility.Collapsed;
                            stepPage.M_overlap.Visibility = Visibility.Collapsed;
                            stepPage.W_overlap.Visibility = Visibility.Collapsed;
                            stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                            stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                            stepPage.MWT_overlap.Visibility = Visibility.Collapsed;

                            stepPage.M_unscrew_overlap.Visibility = Visibility.Visible;
                            stepPage.W_unscrew_overlap.Visibility = Visibility.Visible;
                            stepPage.Mgrey.Visibility = Visibility.Collapsed;
                            stepPage.Wgrey.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            stepPage.T_overlap.Visibility = Visibility.Collapsed;
                            stepPage.M_overlap.Visibility = Visibility.Collapsed;
                            stepPage.W_overlap.Visibility = Visibility.Collapsed;
                            stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                            stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                            stepPage.MWT_overlap.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        stepPage.T_overlap.Visibility = Visibility.Collapsed;
                        stepPage.W_overlap.Visibility = Visibility.Collapsed;

                        // T with M or I, but without W: unscrew mode shows the M overlay alone
                        // instead of MT.
                        if (stepPage.UnscrewModeState)
                        {
                            stepPage.M_overlap.Visibility = Visibility.Visible;
                            stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            stepPage.M_overlap.Visibility = Visibility.Collapsed;
                            stepPage.MT_overlap.Visibility = Visibility.Visible;
                        }

                        stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MWT_overlap.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // T without M or I: the result is WT if W is on, otherwise T alone.
                    if (stepPage.WisRateState == 1)
                    {
                        stepPage.T_overlap.Visibility = Visibility.Collapsed;
                        stepPage.M_overlap.Visibility = Visibility.Collapsed;
                        stepPage.W_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.WT_overlap.Visibility = Visibility.Visible;
                        stepPage.MWT_overlap.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        stepPage.T_overlap.Visibility = Visibility.Visible;
                        stepPage.M_overlap.Visibility = Visibility.Collapsed;
                        stepPage.W_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MWT_overlap.Visibility = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                if (stepPage.MisRateState == 1 || stepPage.IisRateState == 1)
                {
                    if (stepPage.WisRateState == 1)
                    {
                        if (stepPage.UnscrewModeState)
                        {
                            stepPage.T_overlap.Visibility = Visibility.Collapsed;
                            stepPage.M_overlap.Visibility = Visibility.Collapsed;
                            stepPage.W_overlap.Visibility = Visibility.Collapsed;
                            stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                            stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                            stepPage.MWT_overlap.Visibility = Visibility.Collapsed;

                            stepPage.M_unscrew_overlap.Visibility = Visibility.Visible;
                            stepPage.W_unscrew_overlap.Visibility = Visibility.Visible;
                            stepPage.Mgrey.Visibility = Visibility.Collapsed;
                            stepPage.Wgrey.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            stepPage.T_overlap.Visibility = Visibility.Collapsed;
                            stepPage.M_overlap.Visibility = Visibility.Collapsed;
                            stepPage.W_overlap.Visibility = Visibility.Collapsed;
                            stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                            stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                            stepPage.MWT_overlap.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        stepPage.T_overlap.Visibility = Visibility.Collapsed;
                        stepPage.M_overlap.Visibility = Visibility.Visible;
                        stepPage.W_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MWT_overlap.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    if (stepPage.WisRateState == 1)
                    {
                        stepPage.T_overlap.Visibility = Visibility.Collapsed;
                        stepPage.M_overlap.Visibility = Visibility.Collapsed;
                        stepPage.W_overlap.Visibility = Visibility.Visible;
                        stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MWT_overlap.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // No rate mode is active, so all six combined overlays are hidden and the
                        // defaults above still apply.
                        stepPage.T_overlap.Visibility = Visibility.Collapsed;
                        stepPage.M_overlap.Visibility = Visibility.Collapsed;
                        stepPage.W_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MWT_overlap.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        //Targetvalues for RateMode
        private static void MLimitChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The four limit callbacks copy a new limit into the matching target value only while
            // that quantity's rate mode is on. Otherwise the change is ignored.
            StepPage stepPage = (StepPage)obj;
            if (stepPage.MisRateState == 1)
            {
                // Example: with MisRateState = 1, changing the M limit to 40 sets VALUE_MO to 40.
                // With MisRateState = 0, VALUE_MO keeps its value.
                stepPage.step.getGuiParameter("VALUE_MO").numberValue = (int)e.NewValue;
            }
        }
        /// <summary>
        /// Same pattern: the W limit goes to VALUE_WO only in W rate mode.
        /// </summary>
        private static void WLimitChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            if (stepPage.WisRateState == 1)
            {
                stepPage.step.getGuiParameter("VALUE_WO").numberValue = (int)e.NewValue;
            }
        }
        /// <summary>
        /// Same pattern: the T limit goes to VALUE_TO only in T rate mode.
        /// </summary>
        private static void TLimitChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            if (stepPage.TisRateState == 1)
            {
                stepPage.step.getGuiParameter("VALUE_TO").numberValue = (int)e.NewValue;
            }
        }
        private static void ILimitChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            if (stepPage.IisRateState == 1)
            {
                stepPage.step.getGuiParameter("VALUE_IO").numberValue = (int)e.NewValue;
            }
        }
        #endregion
    }
}
