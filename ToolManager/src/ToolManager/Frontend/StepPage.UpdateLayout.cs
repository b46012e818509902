/*
 * Recomputes which StepPage controls are shown, enabled, dimmed or expanded from the page's
 * integer trigger and rate states (1 means on), UnscrewModeState, noTorqSource, the class-wide
 * currentInsteadOfTorque flag, two step parameters and the tool's firmware comparison. The single
 * static method runs a fixed sequence of if/else blocks, one per state, and each block writes
 * Visibility, IsEnabled, OpacityMask, Expander.IsExpanded or Canvas offsets on named elements.
 * Several elements are written by more than one block (MsetCanvas, MGr_Base, MrateCanvas, the
 * curves, IExpander, IrateExpander), so the last block to touch an element decides its final state
 * and the order of the blocks matters. Most properties are assigned on both sides of each test, so
 * a call rebuilds the layout from the current states rather than applying a change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for StepPage.xaml
    /// </summary>
    public partial class StepPage : UserControl
    {
        /// <summary>
        /// Static, and takes the page to update as its argument; it reads stepPage fields and the
        /// class-wide currentInsteadOfTorque, and returns nothing. Because it writes WPF dependency
        /// properties and creates brushes and transforms, it has to run on the thread that owns the
        /// page's controls. Trigger states are compared with == 1, so any other value, 0 or not,
        /// counts as off in those tests.
        /// </summary>
        private static void updateLayout(StepPage stepPage)
        {
            //Aktualisierung bedingter Parameter
            if (stepPage.MSwitchTriggerState == 1)
            {
                // The Edge marker is only considered when MSwitchTriggerState is 1; a RESERVE
                // numberValue of exactly 1 then hides it, and any other value shows it.
                if (stepPage.step.getGuiParameter("RESERVE").numberValue == 1)
                {
                    stepPage.Edge.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    stepPage.Edge.Visibility = System.Windows.Visibility.Visible;
                    // A new ScaleTransform replaces whatever RenderTransform Edge had, so the
                    // casts on the following lines cannot fail and repeated calls do not compound
                    // the scale; ScaleX 2 draws the marker at twice its width.
                    stepPage.Edge.RenderTransform = new ScaleTransform();
                    ((ScaleTransform)stepPage.Edge.RenderTransform).ScaleX = 2;
                    // FIRST_OR_SECOND_EDGE 0 gives ScaleY 2, and any other value gives -2, which
                    // doubles the height and mirrors the marker vertically.
                    if (stepPage.step.getGuiParameter("FIRST_OR_SECOND_EDGE").numberValue == 0)
                    {
                        ((ScaleTransform)stepPage.Edge.RenderTransform).ScaleY = 2;
                    }
                    else
                    {
                        ((ScaleTransform)stepPage.Edge.RenderTransform).ScaleY = -2;
                    }
                }
            }
            else
            {
                stepPage.Edge.Visibility = System.Windows.Visibility.Collapsed;
            }
            // OpacityMask brushes use alpha 255 for active groups and alpha 95 for inactive ones;
            // 95/255 is about 0.37, so an inactive group is drawn at roughly a third of its
            // opacity while its value panel is also disabled.
            if (stepPage.MATriggerState == 1)
            {
                stepPage.MpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.MpPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.MpValuePanel.IsEnabled = true;
                stepPage.MpValuePanel1.IsEnabled = true;
                stepPage.MsetCanvas.Visibility = System.Windows.Visibility.Visible;
                stepPage.MpPicStackPanel.Visibility = System.Windows.Visibility.Visible;
                // With MATriggerState on, the Mz panels are shown only in unscrew mode; the MO
                // block further down then sets their opacity and enabled state.
                if (stepPage.UnscrewModeState)
                {
                    stepPage.MzPanel.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MzPanel1.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    stepPage.MzPanel.Visibility = System.Windows.Visibility.Collapsed;
                    stepPage.MzPanel1.Visibility = System.Windows.Visibility.Collapsed;
                }
                stepPage.PercentButton.Visibility = Visibility.Visible;
                stepPage.PercentButton1.Visibility = Visibility.Visible;
            }
            else
            {
                stepPage.MpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.MpPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.MpValuePanel.IsEnabled = false;
                stepPage.MpValuePanel1.IsEnabled = false;
                // MsetCanvas visibility set here is provisional: the IA block further down assigns
                // it again, and the combined result is visible when MATriggerState or
                // IATriggerState is 1.
                if (stepPage.IATriggerState == 1)
                {
                    stepPage.MsetCanvas.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    stepPage.MsetCanvas.Visibility = System.Windows.Visibility.Collapsed;
                }
                stepPage.MpPicStackPanel.Visibility = System.Windows.Visibility.Collapsed;
                // If MisRateState is not 1 and noTorqSource is true, neither assignment runs and
                // the Mz panels keep the visibility they already had.
                if (stepPage.MisRateState == 1)
                {
                    stepPage.MzPanel.Visibility = System.Windows.Visibility.Collapsed;
                    stepPage.MzPanel1.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (!stepPage.noTorqSource)
                {
                    stepPage.MzPanel.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MzPanel1.Visibility = System.Windows.Visibility.Visible;
                }
                stepPage.PercentButton.Visibility = Visibility.Collapsed;
                stepPage.PercentButton1.Visibility = Visibility.Collapsed;
            }
            // MSTriggerState switches between the WstartAxis element and MstartRestAxis; exactly
            // one of the two is visible after this block.
            if (stepPage.MSTriggerState == 1)
            {
                stepPage.MsPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.MsPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.MsValuePanel.IsEnabled = true;
                stepPage.MsValuePanel1.IsEnabled = true;
                stepPage.MstartRestAxis.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.WstartAxis.Visibility = System.Windows.Visibility.Visible;
                // The Canvas bottom offset of WstartAxis depends on which state wins:
                // MUTriggerState 1 takes precedence over UnscrewModeState, and with neither the
                // axis sits at offset 0.
                if (stepPage.MUTriggerState == 1)
                {
                    Canvas.SetBottom(stepPage.WstartAxis, 71.5);
                    // WstartAxis1Rest is shown when any of the listed angle, gradient or MU states
                    // is on; WstartAxis2Rest is not assigned in this branch and keeps its previous
                    // visibility.
                    if ((stepPage.WATriggerState == 1) || (stepPage.WOTriggerState == 1) || (stepPage.WisRateState == 1) || (stepPage.MUTriggerState == 1) || stepPage.GATriggerState == 1 || stepPage.GisRateState == 1)
                    {
                        stepPage.WstartAxis1Rest.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        stepPage.WstartAxis1Rest.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                else if (stepPage.UnscrewModeState)
                {
                    // In unscrew mode WstartAxis is raised to 54.5 and MsetCanvas is moved to
                    // -105, and only the second rest axis is shown; the default branch below puts
                    // both offsets back to 0.
                    Canvas.SetBottom(stepPage.WstartAxis, 54.5);
                    Canvas.SetBottom(stepPage.MsetCanvas, -105d);
                    stepPage.WstartAxis1Rest.Visibility = System.Windows.Visibility.Collapsed;
                    stepPage.WstartAxis2Rest.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    Canvas.SetBottom(stepPage.WstartAxis, 0);
                    Canvas.SetBottom(stepPage.MsetCanvas, 0);
                    stepPage.WstartAxis1Rest.Visibility = System.Windows.Visibility.Collapsed;
                    stepPage.WstartAxis2Rest.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                // With MSTriggerState off, both WstartAxis rest segments are collapsed and
                // MstartRestAxis is shown instead of WstartAxis.
                stepPage.MsPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.MsPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.MsValuePanel.IsEnabled = false;
                stepPage.MsValuePanel1.IsEnabled = false;
                stepPage.MstartRestAxis.Visibility = System.Windows.Visibility.Visible;
                stepPage.WstartAxis.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.WstartAxis1Rest.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.WstartAxis2Rest.Visibility = System.Windows.Visibility.Collapsed;
            }
            // The Mz limit group is active only when MOTriggerState is 1 and either MA and MisRate
            // are both 0, or MA is 1 in unscrew mode; for example MO 1, MA 1 and no unscrew mode
            // dims it. The same expression is repeated in the IO block and the two must stay
            // identical.
            if (stepPage.MOTriggerState == 1 && (stepPage.MATriggerState == 0 && stepPage.MisRateState == 0 || stepPage.MATriggerState == 1 && stepPage.UnscrewModeState))
            {
                stepPage.MzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.MzPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.MzValuePanel.IsEnabled = true;
                stepPage.MzValuePanel1.IsEnabled = true;
                stepPage.MlimitPicStackPanel.Visibility = System.Windows.Visibility.Visible;
                stepPage.MGr_Base.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stepPage.MzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.MzPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.MzValuePanel.IsEnabled = false;
                stepPage.MzValuePanel1.IsEnabled = false;
                // MGr_Base visibility chosen here is provisional, because the IO block further
                // down assigns it again from the IO and MO conditions.
                if (stepPage.IOTriggerState == 1)
                {
                    stepPage.MGr_Base.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    stepPage.MGr_Base.Visibility = System.Windows.Visibility.Collapsed;
                }
                stepPage.MlimitPicStackPanel.Visibility = System.Windows.Visibility.Collapsed;
            }
            // MUTriggerState toggles the Muz group and MUGr_Base; the curve and ellipse
            // assignments in the else branch are made again by the UnscrewModeState block near the
            // end, whose values are the ones that remain.
            if (stepPage.MUTriggerState == 1)
            {
                stepPage.MuzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.MuzValuePanel.IsEnabled = true;
                stepPage.MuzPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.MuzValuePanel1.IsEnabled = true;
                stepPage.MUGr_Base.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stepPage.MuzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.MuzValuePanel.IsEnabled = false;
                stepPage.MuzPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.MuzValuePanel1.IsEnabled = false;
                stepPage.MUGr_Base.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.Curve0.Visibility = Visibility.Visible;
                stepPage.TargetEllipse.Visibility = Visibility.Visible;
                stepPage.Curve1.Visibility = Visibility.Collapsed;
                stepPage.Curve2.Visibility = Visibility.Collapsed;
                stepPage.UnscrewMaxPointEllipse.Visibility = Visibility.Collapsed;
                stepPage.UnscrewTargetPointEllipse.Visibility = Visibility.Collapsed;

            }
            // With TATriggerState on, TsetCanvas replaces TzPanel, and unscrew mode selects
            // TsetUnscrewLine instead of TsetLongLine.
            if (stepPage.TATriggerState == 1)
            {
                stepPage.TpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.TpValuePanel.IsEnabled = true;
                stepPage.TsetCanvas.Visibility = System.Windows.Visibility.Visible;
                stepPage.TzPanel.Visibility = System.Windows.Visibility.Collapsed;
                if (stepPage.UnscrewModeState)
                {
                    stepPage.TsetUnscrewLine.Visibility = System.Windows.Visibility.Visible;
                    stepPage.TsetLongLine.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    stepPage.TsetUnscrewLine.Visibility = System.Windows.Visibility.Collapsed;
                    stepPage.TsetLongLine.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                stepPage.TpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.TpValuePanel.IsEnabled = false;
                stepPage.TsetCanvas.Visibility = System.Windows.Visibility.Collapsed;
                // With TA off, TzPanel returns only when TisRateState is not 1, so the rate
                // setting hides it.
                if (stepPage.TisRateState != 1)
                {
                    stepPage.TzPanel.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    stepPage.TzPanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            // TzPanel opacity and enabled state are set here even when the previous block
            // collapsed the panel, so its appearance is already correct when it becomes visible
            // again.
            if (stepPage.TOTriggerState == 1 && stepPage.TisRateState != 1)
            {
                stepPage.TzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.TzValuePanel.IsEnabled = true;
                stepPage.TGr_Base.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stepPage.TzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.TzValuePanel.IsEnabled = false;
                stepPage.TGr_Base.Visibility = System.Windows.Visibility.Collapsed;
            }
            // This block gives MsetCanvas its final visibility: visible when IATriggerState is 1,
            // otherwise it falls back to MATriggerState.
            if (stepPage.IATriggerState == 1)
            {
                stepPage.IpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.IpValuePanel.IsEnabled = true;
                stepPage.IzPanel.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.PercentCurrentButton.Visibility = Visibility.Visible;
                stepPage.MsetCanvas.Visibility = Visibility.Visible;
                stepPage.IpPicStackPanel.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stepPage.IpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.IpValuePanel.IsEnabled = false;
                if (stepPage.MATriggerState == 1)
                    stepPage.MsetCanvas.Visibility = Visibility.Visible;
                else
                    stepPage.MsetCanvas.Visibility = Visibility.Collapsed;
                stepPage.IpPicStackPanel.Visibility = System.Windows.Visibility.Collapsed;
                if (stepPage.IisRateState != 1)
                {
                    stepPage.IzPanel.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    stepPage.IzPanel.Visibility = System.Windows.Visibility.Collapsed;
                }
                stepPage.PercentCurrentButton.Visibility = Visibility.Collapsed;
            }
            // MGr_Base ends up visible when IO is on with IisRateState not 1, or when the MO
            // condition holds. Trace: IO 1, IisRate 1, MO 0 makes the MO block show it, then this
            // test fails and the MO recheck below collapses it.
            if (stepPage.IOTriggerState == 1 && stepPage.IisRateState != 1)
            {
                stepPage.IzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.IzValuePanel.IsEnabled = true;
                stepPage.MGr_Base.Visibility = System.Windows.Visibility.Visible;
                stepPage.IlimitPicStackPanel.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stepPage.IzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.IzValuePanel.IsEnabled = false;
                // Copy of the MO block's condition; it restores the MGr_Base choice that the MO
                // block would make when the IO group is inactive.
                if (stepPage.MOTriggerState == 1 && (stepPage.MATriggerState == 0 && stepPage.MisRateState == 0 || stepPage.MATriggerState == 1 && stepPage.UnscrewModeState))
                    stepPage.MGr_Base.Visibility = System.Windows.Visibility.Visible;
                else
                    stepPage.MGr_Base.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.IlimitPicStackPanel.Visibility = System.Windows.Visibility.Collapsed;
            }
            // WATriggerState controls the visibility of PercentAngleButton here, while its
            // IsEnabled is decided by the WisRateState block further down.
            if (stepPage.WATriggerState == 1)
            {
                stepPage.WpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.WpValuePanel.IsEnabled = true;
                stepPage.WsetCanvas.Visibility = System.Windows.Visibility.Visible;
                stepPage.WzPanel.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.PercentAngleButton.Visibility = Visibility.Visible;
                if (stepPage.UnscrewModeState)
                {
                    stepPage.WsetUnscrewLine.Visibility = System.Windows.Visibility.Visible;
                    stepPage.WsetLongLine.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    stepPage.WsetUnscrewLine.Visibility = System.Windows.Visibility.Collapsed;
                    stepPage.WsetLongLine.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                stepPage.WpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.WpValuePanel.IsEnabled = false;
                stepPage.WsetCanvas.Visibility = System.Windows.Visibility.Collapsed;
                // With WA off, WzPanel comes back only when WisRateState is not 1.
                if (stepPage.WisRateState != 1)
                {
                    stepPage.WzPanel.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    stepPage.WzPanel.Visibility = System.Windows.Visibility.Collapsed;
                }
                stepPage.PercentAngleButton.Visibility = Visibility.Collapsed;
            }
            // WzPanel opacity and enabled state depend on WO being on without the W rate setting,
            // independently of whether WzPanel is currently visible.
            if (stepPage.WOTriggerState == 1 && stepPage.WisRateState != 1)
            {
                stepPage.WzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.WzValuePanel.IsEnabled = true;
                stepPage.WGr_Base.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stepPage.WzPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.WzValuePanel.IsEnabled = false;
                stepPage.WGr_Base.Visibility = System.Windows.Visibility.Collapsed;
            }
            // The G group has no canvas or limit panel here; GATriggerState only changes its
            // opacity and enabled state.
            if (stepPage.GATriggerState == 1)
            {
                stepPage.GpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.GpValuePanel.IsEnabled = true;
            }
            else
            {
                stepPage.GpPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.GpValuePanel.IsEnabled = false;
            }
            // MisRateState enables the M rate controls on both panel sets and enables
            // PercentButton and PercentButton1, whose visibility the MA block chose.
            // currentInsteadOfTorque decides whether IrateExpander or MrateExpander follows this
            // state.
            if (stepPage.MisRateState == 1)
            {
                stepPage.MrateCanvas.Visibility = System.Windows.Visibility.Visible;
                stepPage.MrateCanvasValues.Visibility = System.Windows.Visibility.Visible;
                stepPage.MmaxPicStackPanel.Visibility = System.Windows.Visibility.Visible;
                stepPage.MminPicStackPanel.Visibility = System.Windows.Visibility.Visible;
                if (currentInsteadOfTorque)
                    stepPage.IrateExpander.IsExpanded = true;
                else
                    stepPage.MrateExpander.IsExpanded = true;
                stepPage.MisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.MisValuePanel.IsEnabled = true;
                stepPage.MisPanelPercent.IsEnabled = true;
                stepPage.PercentButton.IsEnabled = true;
                stepPage.MethodButton.IsEnabled = true;

                stepPage.MisPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.MisValuePanel1.IsEnabled = true;
                stepPage.MisPanelPercent1.IsEnabled = true;
                stepPage.MethodButton3.IsEnabled = true;
                stepPage.PercentButton1.IsEnabled = true;
            }
            else
            {
                // MrateCanvas is shown here when IisRateState is 1; the IisRate block further down
                // assigns MrateCanvas and MrateCanvasValues again, leaving both visible when
                // MisRateState or IisRateState is 1.
                if (stepPage.IisRateState == 1)
                {
                    stepPage.MrateCanvas.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MrateCanvasValues.Visibility = System.Windows.Visibility.Visible;
                    
                }
                else
                {
                    stepPage.MrateCanvas.Visibility = System.Windows.Visibility.Collapsed;
                    stepPage.MrateCanvasValues.Visibility = System.Windows.Visibility.Collapsed;
                }
                stepPage.MmaxPicStackPanel.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.MminPicStackPanel.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.MrateCanvasValues.Visibility = System.Windows.Visibility.Collapsed;
                if (currentInsteadOfTorque)
                    stepPage.IrateExpander.IsExpanded = false;
                else
                    stepPage.MrateExpander.IsExpanded = false;
                stepPage.MisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.MisValuePanel.IsEnabled = false;
                stepPage.MisPanelPercent.IsEnabled = false;
                stepPage.PercentButton.IsEnabled = false;
                stepPage.MethodButton.IsEnabled = false;

                stepPage.MisPanel1.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.MisValuePanel1.IsEnabled = false;
                stepPage.MisPanelPercent1.IsEnabled = false;
                stepPage.MethodButton3.IsEnabled = false;
                stepPage.PercentButton1.IsEnabled = false;
            }
            // WisRateState drives the W rate canvas, expander and controls, including
            // MethodButton1 and PercentAngleButton.
            if (stepPage.WisRateState == 1)
            {
                stepPage.WrateCanvas.Visibility = System.Windows.Visibility.Visible;
                stepPage.WrateExpander.IsExpanded = true;
                stepPage.WisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.WisValuePanel.IsEnabled = true;
                stepPage.WisPanelPercent.IsEnabled = true;
                stepPage.MethodButton1.IsEnabled = true;
                stepPage.PercentAngleButton.IsEnabled = true;
            }
            else
            {
                stepPage.WrateCanvas.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.WrateExpander.IsExpanded = false;
                stepPage.WisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.WisValuePanel.IsEnabled = false;
                stepPage.WisPanelPercent.IsEnabled = false;
                stepPage.MethodButton1.IsEnabled = false;
                stepPage.PercentAngleButton.IsEnabled = false;
            }
            // The G rate state only expands GrateExpander and toggles GisPanel opacity and
            // GisPanelPercent; no G value panel or canvas is changed.
            if (stepPage.GisRateState == 1)
            {
                stepPage.GrateExpander.IsExpanded = true;
                stepPage.GisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.GisPanelPercent.IsEnabled = true;
            }
            else
            {
                stepPage.GrateExpander.IsExpanded = false;
                stepPage.GisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.GisPanelPercent.IsEnabled = false;
            }
            // IrateExpander follows IisRateState only when currentInsteadOfTorque is false. When
            // it is true, the MisRate block already set IrateExpander from MisRateState and this
            // block leaves it alone: MisRate 0 with IisRate 1 keeps it closed.
            if (stepPage.IisRateState == 1)
            {
                stepPage.MrateCanvas.Visibility = System.Windows.Visibility.Visible;
                stepPage.MrateCanvasValues.Visibility = System.Windows.Visibility.Visible;
                stepPage.ImaxPicStackPanel.Visibility = System.Windows.Visibility.Visible;
                stepPage.IminPicStackPanel.Visibility = System.Windows.Visibility.Visible;
                if (!currentInsteadOfTorque)
                    stepPage.IrateExpander.IsExpanded = true;
                stepPage.IisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.IisValuePanel.IsEnabled = true;
                stepPage.IisPanelPercent.IsEnabled = true;
                stepPage.MethodButton2.IsEnabled = true;
                stepPage.PercentCurrentButton.IsEnabled = true;
            }
            else
            {
                if (stepPage.MisRateState == 1)
                {
                    stepPage.MrateCanvas.Visibility = System.Windows.Visibility.Visible;
                    stepPage.MrateCanvasValues.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    stepPage.MrateCanvas.Visibility = System.Windows.Visibility.Collapsed;
                    stepPage.MrateCanvasValues.Visibility = System.Windows.Visibility.Collapsed;
                }
                stepPage.ImaxPicStackPanel.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.IminPicStackPanel.Visibility = System.Windows.Visibility.Collapsed;
                if (!currentInsteadOfTorque)
                    stepPage.IrateExpander.IsExpanded = false;
                stepPage.IisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.IisValuePanel.IsEnabled = false;
                // MethodButton2 is enabled or disabled here, but the UnscrewModeState block below
                // sets its Visibility to Hidden in each of its branches.
                stepPage.MethodButton2.IsEnabled = false;
                stepPage.IisPanelPercent.IsEnabled = false;
                stepPage.PercentCurrentButton.IsEnabled = false;
            }
            // TisRateState drives the T rate canvas, expander and value panel; it also hid TzPanel
            // in the TA block above.
            if (stepPage.TisRateState == 1)
            {
                stepPage.TrateCanvas.Visibility = System.Windows.Visibility.Visible;
                stepPage.TrateExpander.IsExpanded = true;
                stepPage.TisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                stepPage.TisValuePanel.IsEnabled = true;
            }
            else
            {
                stepPage.TrateCanvas.Visibility = System.Windows.Visibility.Collapsed;
                stepPage.TrateExpander.IsExpanded = false;
                stepPage.TisPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                stepPage.TisValuePanel.IsEnabled = false;
            }
            // The curve set is chosen last and overrides the MU block: unscrew mode shows Curve2
            // with both unscrew ellipses, MUTriggerState 1 shows Curve1, otherwise Curve0. In each
            // case TargetEllipse is visible unless unscrew mode is on.
            if(stepPage.UnscrewModeState)
            {
                stepPage.Curve0.Visibility = Visibility.Collapsed;
                stepPage.Curve1.Visibility = Visibility.Collapsed;
                stepPage.TargetEllipse.Visibility = Visibility.Collapsed;
                stepPage.Curve2.Visibility = Visibility.Visible;
                stepPage.UnscrewMaxPointEllipse.Visibility = Visibility.Visible;
                stepPage.UnscrewTargetPointEllipse.Visibility = Visibility.Visible;
                stepPage.MuzPanel.Visibility = Visibility.Collapsed;
                // Hidden rather than Collapsed keeps the method buttons' layout space, so the
                // surrounding panels do not shift when they disappear.
                stepPage.MethodButton.Visibility = Visibility.Hidden;
                stepPage.MethodButton1.Visibility = Visibility.Hidden;
                stepPage.MethodButton2.Visibility = Visibility.Hidden;
                stepPage.MethodButton3.Visibility = Visibility.Hidden;
            }
            else
            {
                // Outside unscrew mode MuzPanel is shown unless noTorqSource is true; in that case
                // it keeps its previous visibility.
                if(!stepPage.noTorqSource)
                    stepPage.MuzPanel.Visibility = Visibility.Visible;
                if(stepPage.MUTriggerState == 1)
                {
                    stepPage.Curve0.Visibility = Visibility.Collapsed;
                    stepPage.Curve1.Visibility = Visibility.Visible;
                    stepPage.TargetEllipse.Visibility = Visibility.Visible;
                    stepPage.Curve2.Visibility = Visibility.Collapsed;
                    stepPage.UnscrewMaxPointEllipse.Visibility = Visibility.Collapsed;
                    stepPage.UnscrewTargetPointEllipse.Visibility = Visibility.Collapsed;
                }
                else
                {
                    stepPage.Curve0.Visibility = Visibility.Visible;
                    stepPage.Curve1.Visibility = Visibility.Collapsed;
                    stepPage.TargetEllipse.Visibility = Visibility.Visible;
                    stepPage.Curve2.Visibility = Visibility.Collapsed;
                    stepPage.UnscrewMaxPointEllipse.Visibility = Visibility.Collapsed;
                    stepPage.UnscrewTargetPointEllipse.Visibility = Visibility.Collapsed;
                }
                // The method buttons are shown only when compareFWVersion against Tool.V2_2_6_11
                // returns zero or more; otherwise all four stay Hidden.
                if (stepPage.tool.compareFWVersion(Tool.V2_2_6_11) >= 0)
                {
                    stepPage.MethodButton.Visibility = Visibility.Visible;
                    stepPage.MethodButton1.Visibility = Visibility.Visible;
                    stepPage.MethodButton2.Visibility = Visibility.Hidden;
                    stepPage.MethodButton3.Visibility = Visibility.Visible;
                }
                else
                {
                    stepPage.MethodButton.Visibility = Visibility.Hidden;
                    stepPage.MethodButton1.Visibility = Visibility.Hidden;
                    stepPage.MethodButton2.Visibility = Visibility.Hidden;
                    stepPage.MethodButton3.Visibility = Visibility.Hidden;
                }
                    
                
            }                                            
            // The M expander opens when any M trigger is on. MOTriggerState counts only when
            // MisRateState is exactly 0, so a MisRateState of 1 or any other value keeps MO from
            // opening it.
            if (stepPage.MATriggerState == 1 || stepPage.MSTriggerState == 1 || (stepPage.MOTriggerState == 1 && stepPage.MisRateState == 0) || stepPage.MUTriggerState == 1 || stepPage.MSwitchTriggerState == 1)
            {
                stepPage.MExpander.IsExpanded = true;
            }
            else
            {
                stepPage.MExpander.IsExpanded = false;
            }
            // WExpander opens for WA, or for WO when WisRateState is exactly 0.
            if ((stepPage.WATriggerState == 1) || (stepPage.WOTriggerState == 1 && stepPage.WisRateState == 0))
            {
                stepPage.WExpander.IsExpanded = true;
            }
            else
            {
                stepPage.WExpander.IsExpanded = false;
            }
            if (stepPage.IATriggerState == 1 || (stepPage.IOTriggerState == 1 && stepPage.IisRateState == 0))
            {
                stepPage.IExpander.IsExpanded = true;
            }
            else
            {
                stepPage.IExpander.IsExpanded = false;
            }
            // With currentInsteadOfTorque set, IExpander uses the same condition as MExpander and
            // replaces the I-based value computed just above.
            if (currentInsteadOfTorque)
            {
                if (stepPage.MATriggerState == 1 || stepPage.MSTriggerState == 1 || (stepPage.MOTriggerState == 1 && stepPage.MisRateState == 0) || stepPage.MUTriggerState == 1 || stepPage.MSwitchTriggerState == 1)
                {
                    stepPage.IExpander.IsExpanded = true;
                }
                else
                {
                    stepPage.IExpander.IsExpanded = false;
                }
            }
            // GExpander depends only on GATriggerState; the G rate state expands its own
            // GrateExpander instead.
            if (stepPage.GATriggerState == 1)
            {
                stepPage.GExpander.IsExpanded = true;
            }
            else
            {
                stepPage.GExpander.IsExpanded = false;
            }
            if (stepPage.TATriggerState == 1 || (stepPage.TOTriggerState == 1 && stepPage.TisRateState == 0))
            {
                stepPage.TExpander.IsExpanded = true;
            }
            else
            {
                stepPage.TExpander.IsExpanded = false;
            }
        }
    }
}
