/*
 * Keeps a step's GUI parameters and controls consistent when the step page's trigger, rate,
 * unscrew-mode, limit, window and tool-type properties change, and handles two combo-box selection
 * events. Each static callback casts the dependency object to StepPage and changes related
 * parameters through step.getGuiParameter. It then calls checkMs and updateLayout; the rate,
 * unscrew-mode and window callbacks also call UpdateRateElements between them to refresh the
 * overlap graphics. Callbacks that use the static echoPropertyChange counter raise it on entry and
 * lower it on every exit path, and they clear the other triggers only when it is 1. A callback
 * re-entered by a parameter write from another callback therefore leaves the remaining triggers
 * alone.
 */
namespace toolmanager.Frontend.IXLELIN
{
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using toolmanager.Frontend.CustomControls;
    using toolmanager.Parameter;

    /// <summary>
    /// class for step page.
    /// </summary>
    public partial class StepPage
    {
        /************************* ixlelin ******************************/
        private static void multipleTriggersChangedCallback(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Reads the current multipleTriggers value, not e.NewValue, and acts only when it is
            // false, reducing the step to a single trigger. When the switch trigger is Triggered,
            // all five of MA, WA, IA, GA and TA are cleared. Otherwise only MA is set, so MA=0,
            // WA=1 becomes MA=1, WA=0.
            StepPage stepPage = (StepPage)obj;

            // if the step dont have multiple triggers
            if (!stepPage.multipleTriggers)
            {
                if (stepPage.MSwitchTriggerState == Triggered)  // when torque only start is selected
                {
                    stepPage.step.getGuiParameter("MA").numberValue = 0;
                    stepPage.step.getGuiParameter("WA").numberValue = 0;
                    stepPage.step.getGuiParameter("IA").numberValue = 0;
                    stepPage.step.getGuiParameter("GA").numberValue = 0;
                    stepPage.step.getGuiParameter("TA").numberValue = 0;
                }
                else     // when MA was selected
                {
                    stepPage.step.getGuiParameter("MA").numberValue = 1;
                    stepPage.step.getGuiParameter("WA").numberValue = 0;
                    stepPage.step.getGuiParameter("IA").numberValue = 0;
                    stepPage.step.getGuiParameter("GA").numberValue = 0;
                    stepPage.step.getGuiParameter("TA").numberValue = 0;
                }

                // Leaving multiple triggers returns CONTROL_MODE to 0; the check skips the write
                // when it already holds 0.
                if (stepPage.step.getGuiParameter("CONTROL_MODE").numberValue != 0)
                {
                    stepPage.step.getGuiParameter("CONTROL_MODE").numberValue = 0;
                }
            }
        }

        /// <summary>
        /// Changes no parameters and leaves the echo counter untouched; it only refreshes the
        /// dependent state and the layout.
        /// </summary>
        private static void MSwitchTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;
            checkMs(stepPage);

            updateLayout(stepPage);
        }

        /// <summary>
        /// Turning MA on is vetoed by writing 0 back when the switch trigger is Triggered on a
        /// single-trigger step. Otherwise MO is cleared outside unscrew mode, and on a
        /// single-trigger step the other active triggers and a CONTROL_MODE of 3 are cleared.
        /// Turning MA off switches off the percent button and may set MO to 1.
        /// </summary>
        private static void MATriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Wird nach Aufruf dieser Methode ereignisgesteuert über die angebundene Eigenschaft "MA" wiederholt aufgerufen würde.
            echoPropertyChange++;

            StepPage stepPage = (StepPage)obj;

            // The (int) cast unboxes the new value, so the bound property must hold an int; 1
            // means switched on, and any other value takes the off branch.
            if ((int)e.NewValue == 1)
            {
                // When torque only start is selected -> MA deselect
                if ((stepPage.MSwitchTriggerState == Triggered) && (!stepPage.multipleTriggers))
                {
                    // The decrement must run before this early return, or the counter would stay
                    // raised and every later "== 1" check in any callback would fail.
                    stepPage.step.getGuiParameter("MA").numberValue = 0;
                    echoPropertyChange--;
                    return;
                }

                // if MO is selected and unscrew mode is off -> MO deselect
                if ((stepPage.step.getGuiParameter("MO").numberValue == 1) && (!stepPage.UnscrewModeState))
                {
                    // Outside unscrew mode MA and MO cannot both be set; in unscrew mode MO may
                    // stay set alongside MA.
                    stepPage.step.getGuiParameter("MO").numberValue = 0;
                }

                // if the step have no MT, TB, TF, TM, TR trigger
                if (!stepPage.multipleTriggers)
                {
                    // The "== 1" test lets only the outermost callback clear other triggers.
                    // Example: switching MA on with WA=1 raises the counter from 0 to 1, so WA is
                    // cleared. If that write re-enters WATriggerChangedCallback, the counter there
                    // is 2, so the nested call clears nothing and drops the counter back to 1
                    // before IA is checked here.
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

                    // Only this callback resets CONTROL_MODE 3; WA, GA and TA reset mode 2
                    // instead. This reset does not depend on the counter.
                    if (stepPage.step.getGuiParameter("CONTROL_MODE").numberValue == 3)
                    {
                        stepPage.step.getGuiParameter("CONTROL_MODE").numberValue = 0;
                    }
                }
            }

            // When MTrigger is deselect
            else
            {
                // Turning MA off forces the percent button off; the check avoids writing PowerIsOn
                // when it is already false.
                if (stepPage.PercentButton.PowerIsOn)
                {
                    stepPage.PercentButton.PowerIsOn = false;
                }

                // MO is set back to 1 only while the switch trigger is Disable and MO is still 0.
                if ((stepPage.step.getGuiParameter("MO").numberValue == 0)   && (stepPage.MSwitchTriggerState == Disable))
                {
                    stepPage.step.getGuiParameter("MO").numberValue = 1;
                }
            }

            // Every path that was not vetoed ends with this refresh, done before the counter is
            // released.
            checkMs(stepPage);
            updateLayout(stepPage);

            echoPropertyChange--;
        }

        /// <summary>
        /// Follows the MA callback for WA, with three differences. WO is cleared whenever WA turns
        /// on, whatever the unscrew mode. The CONTROL_MODE value reset is 2, not 3. Turning WA off
        /// acts on the percent-angle button and on WO.
        /// </summary>
        private static void WATriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Wird nach Aufruf dieser Methode ereignisgesteuert über die angebundene Eigenschaft "WA" wiederholt aufgerufen würde.
            echoPropertyChange++;

            StepPage stepPage = (StepPage)obj;

            if ((int)e.NewValue == 1)
            {
                // when torque only start is selected -> WA deselect
                if ((stepPage.MSwitchTriggerState == Triggered) && (!stepPage.multipleTriggers))
                {
                    // Same veto as in the MA callback, with the counter lowered before returning
                    // so it stays balanced.
                    stepPage.step.getGuiParameter("WA").numberValue = 0;
                    echoPropertyChange--;
                    return;
                }

                // wenn Wo selected -> Wo deselect
                if (stepPage.step.getGuiParameter("WO").numberValue == 1)
                {
                    // WO is cleared regardless of unscrew mode, unlike MO in the MA callback.
                    stepPage.step.getGuiParameter("WO").numberValue = 0;
                }

                // if the step dont have MTrigger  and TF, TM, TB Trigger
                if (!stepPage.multipleTriggers)
                {
                    // Only the outermost call, with the counter at 1, clears the other triggers of
                    // a single-trigger step.
                    if ((stepPage.step.getGuiParameter("MA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("MA").numberValue = 0;
                    }

                    if ((stepPage.step.getGuiParameter("IA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("IA").numberValue = 0;
                    }

                    if ((stepPage.step.getGuiParameter("GA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("GA").numberValue = 0;
                    }

                    if ((stepPage.step.getGuiParameter("TA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("TA").numberValue = 0;
                    }

                    if (stepPage.step.getGuiParameter("CONTROL_MODE").numberValue == 2)
                    {
                        stepPage.step.getGuiParameter("CONTROL_MODE").numberValue = 0;
                    }
                }
            }

            // when WA is deselected
            else
            {
                // Turning WA off forces the percent-angle button off and, while the switch trigger
                // is Disable, sets WO to 1 if it was 0.
                if (stepPage.PercentAngleButton.PowerIsOn)
                {
                    stepPage.PercentAngleButton.PowerIsOn = false;
                }

                if ((stepPage.step.getGuiParameter("WO").numberValue == 0) && (stepPage.MSwitchTriggerState == Disable))
                {
                    stepPage.step.getGuiParameter("WO").numberValue = 1;
                }
            }

            checkMs(stepPage);
            updateLayout(stepPage);

            echoPropertyChange--;
        }

        /// <summary>
        /// Follows the MA pattern for IA, but never touches CONTROL_MODE, and turning IA on leaves
        /// IO alone. Only turning it off acts on IO and on the percent-current button.
        /// </summary>
        private static void IATriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Wird nach Aufruf dieser Methode ereignisgesteuert über die angebundene Eigenschaft "IA" wiederholt aufgerufen würde.
            echoPropertyChange++;

            StepPage stepPage = (StepPage)obj;

            if ((int)e.NewValue == 1)
            {
                // wenn MSwitchTrigger selected -> IA deselect
                if ((stepPage.MSwitchTriggerState == Triggered) && (!stepPage.multipleTriggers))
                {
                    // Veto with the counter lowered before returning, as in the MA callback.
                    stepPage.step.getGuiParameter("IA").numberValue = 0;
                    echoPropertyChange--;
                    return;
                }

                // wenn der Step keine multipleTrigger hat
                if (!stepPage.multipleTriggers)
                {
                    // wenn MA selected -> MA deaktivieren
                    if ((stepPage.step.getGuiParameter("MA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("MA").numberValue = 0;
                    }

                    // wenn WA selected -> WA deaktivieren
                    if ((stepPage.step.getGuiParameter("WA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("WA").numberValue = 0;
                    }

                    // wenn GA selected -> deaktivieren -> ixlelin
                    if ((stepPage.step.getGuiParameter("GA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("GA").numberValue = 0;
                    }

                    // wenn TA selected -> TA deaktivieren -> ixlelin
                    if ((stepPage.step.getGuiParameter("TA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("TA").numberValue = 0;
                    }
                }
            }

            // wenn IAbschaltung deselected
            else
            {
                // Turning IA off forces the percent-current button off and, while the switch
                // trigger is Disable, sets IO to 1 if it was 0.
                if (stepPage.PercentCurrentButton.PowerIsOn)
                {
                    stepPage.PercentCurrentButton.PowerIsOn = false;
                }

                if ((stepPage.step.getGuiParameter("IO").numberValue == 0) && (stepPage.MSwitchTriggerState == Disable))
                {
                    stepPage.step.getGuiParameter("IO").numberValue = 1;
                }
            }

            checkMs(stepPage);
            updateLayout(stepPage);

            echoPropertyChange--;
        }

        /// <summary>
        /// Only refreshes state and layout. The counter is still raised around the refresh, so any
        /// trigger callback re-entered from it sees a count above 1 and clears no other triggers.
        /// </summary>
        private static void ContactSwitchTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            echoPropertyChange++;

            StepPage stepPage = (StepPage)obj;

            checkMs(stepPage);
            updateLayout(stepPage);

            echoPropertyChange--;
        }

        /// <summary>
        /// Follows the MA pattern for GA, with a CONTROL_MODE 2 reset. It has no GO parameter and
        /// no off branch, so turning GA off only refreshes state and layout.
        /// </summary>
        private static void GATriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Wird nach Aufruf dieser Methode ereignisgesteuert über die angebundene Eigenschaft "GA" wiederholt aufgerufen würde.
            echoPropertyChange++;

            StepPage stepPage = (StepPage)obj;

            if ((int)e.NewValue == 1)
            {
                // wenn MSwitchTrigger selected -> GA deselect
                if ((stepPage.MSwitchTriggerState == Triggered) && (!stepPage.multipleTriggers))
                {
                    // Veto with a balanced counter, as in the MA callback.
                    stepPage.step.getGuiParameter("GA").numberValue = 0;
                    echoPropertyChange--;
                    return;
                }

                // wenn der Step keine multipleTrigger hat
                if (!stepPage.multipleTriggers)
                {
                    // wenn MA selected -> MA deaktivieren
                    if ((stepPage.step.getGuiParameter("MA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("MA").numberValue = 0;
                    }

                    // wenn WA selected -> WA deaktivieren
                    if ((stepPage.step.getGuiParameter("WA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("WA").numberValue = 0;
                    }

                    // wenn IA selected -> deaktivieren -> ixlelin
                    if ((stepPage.step.getGuiParameter("IA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("IA").numberValue = 0;
                    }

                    // wenn TA selected -> TA deaktivieren -> ixlelin
                    if ((stepPage.step.getGuiParameter("TA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("TA").numberValue = 0;
                    }

                    if (stepPage.step.getGuiParameter("CONTROL_MODE").numberValue == 2)
                    {
                        stepPage.step.getGuiParameter("CONTROL_MODE").numberValue = 0;
                    }
                }
            }

            checkMs(stepPage);
            updateLayout(stepPage);

            echoPropertyChange--;
        }

        /// <summary>
        /// Follows the WA pattern for TA: TO is cleared when TA turns on, and CONTROL_MODE 2 is
        /// reset on a single-trigger step. When TA turns off, TO is set to 1 while the switch
        /// trigger is Disable. Unlike MA, WA and IA, there is no percent button to switch off.
        /// </summary>
        private static void TATriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Wird nach Aufruf dieser Methode ereignisgesteuert über die angebundene Eigenschaft "TA" wiederholt aufgerufen würde.
            echoPropertyChange++;

            StepPage stepPage = (StepPage)obj;

            if ((int)e.NewValue == 1)
            {
                // when MSwitchTrigger is selected -> TA deselekt
                if ((stepPage.MSwitchTriggerState == Triggered) && (!stepPage.multipleTriggers))
                {
                    // Veto with a balanced counter, as in the MA callback.
                    stepPage.step.getGuiParameter("TA").numberValue = 0;
                    echoPropertyChange--;
                    return;
                }

                // when TO selected -> TO deselect
                if (stepPage.step.getGuiParameter("TO").numberValue == 1)
                {
                    // TO is cleared whatever the unscrew mode, like WO in the WA callback.
                    stepPage.step.getGuiParameter("TO").numberValue = 0;
                }

                // when the step dont have multiple triggers
                if (!stepPage.multipleTriggers)
                {
                    // deselect MA trigger
                    if ((stepPage.step.getGuiParameter("MA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("MA").numberValue = 0;
                    }

                    if ((stepPage.step.getGuiParameter("WA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("WA").numberValue = 0;
                    }

                    if ((stepPage.step.getGuiParameter("IA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("IA").numberValue = 0;
                    }

                    if ((stepPage.step.getGuiParameter("GA").numberValue == 1) && echoPropertyChange == 1)
                    {
                        stepPage.step.getGuiParameter("GA").numberValue = 0;
                    }

                    if (stepPage.step.getGuiParameter("CONTROL_MODE").numberValue == 2)
                    {
                        stepPage.step.getGuiParameter("CONTROL_MODE").numberValue = 0;
                    }
                }
            }

            // when TA not selected
            else
            {
                if ((stepPage.step.getGuiParameter("TO").numberValue == 0) && (stepPage.MSwitchTriggerState == Disable))
                {
                    stepPage.step.getGuiParameter("TO").numberValue = 1;
                }
            }

            checkMs(stepPage);
            updateLayout(stepPage);

            echoPropertyChange--;
        }

        /// <summary>
        /// Couples MS to MU: MS going to 0 clears MU, but only in the outermost call. When MU's own
        /// callback writes MS, the nested call here therefore changes nothing.
        /// </summary>
        private static void MSTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Wird nach Aufruf dieser Methode ereignisgesteuert über die angebundene Eigenschaft "MS" wiederholt aufgerufen würde.
            echoPropertyChange++;

            StepPage stepPage = (StepPage)obj;

            //next 2 lines for ixlelin
            if ((int)e.NewValue == 0 && stepPage.step.getGuiParameter("MU").numberValue == 1 && echoPropertyChange == 1)
            {
                // Example: with MU=1 and MS switched to 0, the counter is 1, so MU is cleared.
                // MUTriggerChangedCallback then runs with the counter at 2, and its off branch can
                // at most write 0 to MS, which it already holds.
                stepPage.step.getGuiParameter("MU").numberValue = 0;
            }

            checkMs(stepPage);
            updateLayout(stepPage);

            echoPropertyChange--;
        }

        /// <summary>
        /// Refreshes state and layout without using the echo counter; the WO, IO and TO callbacks
        /// below do the same.
        /// </summary>
        private static void MOTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            checkMs(stepPage);
            updateLayout(stepPage);
        }

        /// <summary>
        /// Turning MU on forces MS to 1, but only in the outermost call. Turning MU off clears MS
        /// only when the WA, WO, W rate, MU and MA states are all Disable, so MS stays set while
        /// any of them is not. The off branch is not gated by the counter.
        /// </summary>
        private static void MUTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Wird nach Aufruf dieser Methode ereignisgesteuert über die angebundene Eigenschaft "MU" wiederholt aufgerufen würde.
            echoPropertyChange++;

            StepPage stepPage = (StepPage)obj;

            //next 8 lines for ixlelin
            if ((int)e.NewValue == 1)
            {
                // When MS is already 1, nothing is written, so the MS callback is not re-entered
                // from here.
                if ((stepPage.step.getGuiParameter("MS").numberValue == 0) && echoPropertyChange == 1)
                {
                    stepPage.step.getGuiParameter("MS").numberValue = 1;
                }
            }
            else
            {
                if (stepPage.WATriggerState == Disable && stepPage.WOTriggerState == Disable && stepPage.WisRateState == Disable && stepPage.MUTriggerState == Disable && stepPage.MATriggerState == Disable)
                {
                    stepPage.step.getGuiParameter("MS").numberValue = 0;
                }
            }

            checkMs(stepPage);
            updateLayout(stepPage);

            echoPropertyChange--;
        }

        private static void WOTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            checkMs(stepPage);
            updateLayout(stepPage);
        }

        private static void IOTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            checkMs(stepPage);
            updateLayout(stepPage);
        }

        private static void TOTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            checkMs(stepPage);
            updateLayout(stepPage);
        }

        /*******************************************************ixlelin*/

        private static void MisRateChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Handles the M rate switch. On: M_MIN becomes 1, MO is set to 1 unless MA is active,
            // and outside unscrew mode with RESERVE_085_12 at 1 the MO value is preset from
            // VALUE_M_MAX_IXLELIN. Off: M_MIN returns to 0 and MO is cleared while MA is active.
            // Unlike the trigger callbacks, it uses no echo counter.
            StepPage stepPage = (StepPage)obj;

            // Writes the power state of the M rate button to the trace listeners.
            Trace.Write("M Rate AN / AUS: ");
            Trace.WriteLine(stepPage.MisPowerButton.PowerIsOn);

            if ((int)e.NewValue == 1)
            {
                // The != test avoids rewriting M_MIN when it already holds the target value.
                if (stepPage.step.getGuiParameter("M_MIN").numberValue != 1)
                {
                    stepPage.step.getGuiParameter("M_MIN").numberValue = 1;
                }

                // MO follows the rate only while MA is off; with MA=1, turning the rate off clears
                // MO, and the other combinations leave MO as it is.
                if (stepPage.step.getGuiParameter("MA").numberValue == 0)
                {
                    stepPage.step.getGuiParameter("MO").numberValue = 1;
                }

                // set MO default when use M as rate
                if (!stepPage.UnscrewModeState && stepPage.step.getGuiParameter("RESERVE_085_12").numberValue == 1)
                {
                    // Example: VALUE_M_MAX_IXLELIN of 50 makes VALUE_MO_IXLELIN 50.
                    // MLimitChangedCallback later overwrites this value whenever the M limit
                    // changes while the M rate is triggered.
                    stepPage.step.getGuiParameter("VALUE_MO_IXLELIN").numberValue = stepPage.step.getGuiParameter("VALUE_M_MAX_IXLELIN").numberValue;
                }
            }

            else
            {
                if (stepPage.step.getGuiParameter("M_MIN").numberValue != 0)
                {
                    stepPage.step.getGuiParameter("M_MIN").numberValue = 0;
                }

                if (stepPage.step.getGuiParameter("MA").numberValue == 1)
                {
                    stepPage.step.getGuiParameter("MO").numberValue = 0;
                }
            }

            // The overlap graphics are set through UpdateRateElements before updateLayout runs.
            checkMs(stepPage);
            UpdateRateElements(stepPage);
            updateLayout(stepPage);
        }

        private static void WisRateChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Same scheme as the M rate, applied to W with W_MIN and WO, but without tracing or a
            // preset of the WO value.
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

        private static void GisRateChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Only mirrors the switch into G_MIN. There is no GO parameter to set, and
            // UpdateRateElements does not read the G rate state, so the overlap refresh here finds
            // nothing new from G.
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

        private static void TisRateChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Same scheme as the W rate, applied to T with T_MIN and TO.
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

        /************************************************/
        private static void UnscrewModeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Entering unscrew mode clears MU, and leaving it clears MO while MA is active. This
            // matches the MA callback, which lets MO stay set with an active MA only in unscrew
            // mode.
            StepPage stepPage = (StepPage)obj;

            // The (bool) cast unboxes the new value, so this property must hold a bool.
            if ((bool)e.NewValue)
            {
                // when MU selected -> deselect MU
                if (stepPage.step.getGuiParameter("MU").numberValue == 1)
                {
                    stepPage.step.getGuiParameter("MU").numberValue = 0;
                }
            }
            else
            {
                // when MO selected if the MA trigger selected -> deselect MO
                if (stepPage.step.getGuiParameter("MO").numberValue == 1 && stepPage.step.getGuiParameter("MA").numberValue == 1)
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

        private static void UpdateRateElements(StepPage stepPage)
        {
            if (stepPage.TisRateState == Triggered)
            {
                if (stepPage.MisRateState == Triggered || stepPage.IisRateState == Triggered)
                {
                    if (stepPage.WisRateState == Triggered)
                    {
                        stepPage.T_overlap.Visibility = Visibility.Collapsed;
                        stepPage.M_overlap.Visibility = Visibility.Collapsed;
                        stepPage.W_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MWT_overlap.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        stepPage.T_overlap.Visibility = Visibility.Collapsed;
                        stepPage.M_overlap.Visibility = Visibility.Collapsed;
                        stepPage.W_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MT_overlap.Visibility = Visibility.Visible;
                        stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MWT_overlap.Visibility = Visibility.Collapsed;
                    }
                }
                else if (stepPage.WisRateState == Triggered)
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
                    // T is the only triggered rate, so its overlap alone is shown.
                    stepPage.T_overlap.Visibility = Visibility.Visible;
                    stepPage.M_overlap.Visibility = Visibility.Collapsed;
                    stepPage.W_overlap.Visibility = Visibility.Collapsed;
                    stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                    stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                    stepPage.MWT_overlap.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                if (stepPage.MisRateState == Triggered || stepPage.IisRateState == Triggered)
                {
                    if (stepPage.WisRateState == Triggered)
                    {
                        stepPage.T_overlap.Visibility = Visibility.Collapsed;
                        stepPage.M_overlap.Visibility = Visibility.Collapsed;
                        stepPage.W_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                        stepPage.MWT_overlap.Visibility = Visibility.Visible;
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
                else if (stepPage.WisRateState == Triggered)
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
                    // No rate is triggered, so every overlap is collapsed.
                    stepPage.T_overlap.Visibility = Visibility.Collapsed;
                    stepPage.M_overlap.Visibility = Visibility.Collapsed;
                    stepPage.W_overlap.Visibility = Visibility.Collapsed;
                    stepPage.MT_overlap.Visibility = Visibility.Collapsed;
                    stepPage.WT_overlap.Visibility = Visibility.Collapsed;
                    stepPage.MWT_overlap.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Stores the new M limit in VALUE_MO_IXLELIN only while the M rate is triggered; with the
        /// rate off, the change is not copied there. The property must hold an int for the unboxing
        /// cast.
        /// </summary>
        private static void MLimitChangedCallback(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            if (stepPage.MisRateState == Triggered)
            {
                stepPage.step.getGuiParameter("VALUE_MO_IXLELIN").numberValue = (int)e.NewValue;
            }
        }

        /// <summary>
        /// Stores the new W limit in VALUE_WO_IXLELIN, only while the W rate is triggered.
        /// </summary>
        private static void WLimitChangedCallback(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            if (stepPage.WisRateState == Triggered)
            {
                stepPage.step.getGuiParameter("VALUE_WO_IXLELIN").numberValue = (int)e.NewValue;
            }
        }

        /// <summary>
        /// Stores the new T limit in VALUE_TO, only while the T rate is triggered.
        /// </summary>
        private static void TLimitChangedCallback(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            if (stepPage.TisRateState == Triggered)
            {
                stepPage.step.getGuiParameter("VALUE_TO").numberValue = (int)e.NewValue;
            }
        }

        private static void ILimitChangedCallback(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            if (stepPage.IisRateState == Triggered)
            {
                stepPage.step.getGuiParameter("VALUE_IO").numberValue = (int)e.NewValue;
            }
        }

        /// <summary>
        /// Called when the windows value changes; refreshes the rate elements and the layout.
        /// </summary>
        private static void WindowsChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            int windows = (int)e.NewValue;

            // Uses the same refresh order as the rate callbacks: dependent state, then overlap
            // graphics, then layout.
            checkMs(stepPage);
            UpdateRateElements(stepPage);
            updateLayout(stepPage);
        }

        /// <summary>
        /// Handles the SelectionChanged event of the NIOBehaviorComboBox control.
        /// </summary>
        private void NIOBehaviorComboBox_SelectionChanged(
            object sender,
            SelectionChangedEventArgs e)
        {
            // Passes the tool and the step's OPT_PROG_NUMBER, narrowed to a byte, to
            // UIStep.checkAbsentSteps on every selection change; only values from 0 to 255 pass
            // through the cast unchanged.
            UIStep.checkAbsentSteps(
                this.tool,
                (byte)this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue);
        }

        /// <summary>
        /// Handles the SelectionChanged event of the ControlMethodComboBox control.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ControlMethodComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // when selected RA control to 2
            if (this.step.getGuiParameter("CONTROL_MODE").numberValue == 2 || this.step.getGuiParameter("CONTROL_MODE").numberValue == 3)
            {
                // CONTROL_MODE 2 or 3 switches potentiometer control off and hides its panel.
                // These are the same modes that the MA, WA, GA and TA trigger callbacks reset to 0
                // on single-trigger steps.
                this.step.getGuiParameter("POTI_CTRL").numberValue = 0;
                this.PotentiometerStackPanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Otherwise the panel is shown only when the tool configuration enables the
                // potentiometer and this is element 1; in any other case its visibility is left as
                // it was.
                if (this.tool.getParameter("TOOLCONFIG", "POTENTIOMETER").numberValue == 1 && this.elementNumber == 1)
                {
                    this.PotentiometerStackPanel.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Collapses settings that do not apply to certain tool types for the lower runlevels. It
        /// only collapses elements and never makes them visible again.
        /// </summary>
        private static void toolTypeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage stepPage = (StepPage)obj;

            // At the MANUFACTURER runlevel the callback returns before any element is hidden.
            if (
                (App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
                )
            {
                return;
            }

            string toolType = "";

            // calcType may throw for a type string it cannot interpret. The exception is dropped
            // and toolType stays an empty string, which matches none of the listed types, so
            // nothing is hidden.
            try
            {
                toolType = ToolInfo.calcType((string)e.NewValue);
            }
            catch { }      // for ABO the current toofType is not interpretable, this is not a problem!

            if (toolType != null)
            {
                // For all six listed types DeltaRateCheckBox is collapsed. For L alone, the
                // ignore-step check box, the window 0 tab, the sampling-rate panel and the rating
                // group box are collapsed as well.
                if (toolType == "L" || toolType == "P" || toolType == "PF" ||
                    toolType == "PS" || toolType == "LF" || toolType == "LS")
                {
                    try
                    {
                        switch (App.mainFrame.runlevel)
                        {
                            case RUNLEVEL.EVALUATOR:
                            case RUNLEVEL.PROGRAMMER:
                            case RUNLEVEL.ADMINISTRATOR:
                            case RUNLEVEL.GAUGING:
                                if (toolType == "L")
                                {
                                    stepPage.ignoreStepCheckBox.Visibility = Visibility.Collapsed;
                                    stepPage.Window0TabItem.Visibility = Visibility.Collapsed;
                                    stepPage.SamplingRateStackPanel.Visibility = Visibility.Collapsed;
                                    stepPage.groupBoxRating.Visibility = Visibility.Collapsed;
                                }

                                stepPage.DeltaRateCheckBox.Visibility = Visibility.Collapsed;

                                break;
                            // SERVICE hides nothing here.
                            case RUNLEVEL.SERVICE:
                                break;
                            case RUNLEVEL.MANUFACTURER:
                                break;
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Display the graphic of M0 rate.
        /// </summary>
        private static void MmaxMisRateChangedCallback(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Ignores e.NewValue and follows MethodButton3.PowerIsOn: when it is on, the base
            // graphic, the limit picture panel and its label are shown together, otherwise all
            // three are collapsed.
            StepPage stepPage = (StepPage)obj;

            if (stepPage.MethodButton3.PowerIsOn)
            {
                stepPage.MGr_Base.Visibility = Visibility.Visible;
                stepPage.MlimitPicStackPanel.Visibility = Visibility.Visible;
                stepPage.MlimitPicLabel.Visibility = Visibility.Visible;
            }
            else
            {
                stepPage.MGr_Base.Visibility = Visibility.Collapsed;
                stepPage.MlimitPicStackPanel.Visibility = Visibility.Collapsed;
                stepPage.MlimitPicLabel.Visibility = Visibility.Collapsed;
            }
        }
    }
}
