/*
 * Declares the state of a WPF user control for a single step. It holds that step's DataStruct with
 * the steps before and after it, the tool, and number parameters for force, angle and current
 * limits and for control and stop thresholds. It also registers dependency properties that
 * bindings can read and write.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Markup;
using toolmanager.Parameter;
using toolmanager.Frontend.CustomControls;

namespace toolmanager.Frontend.IXLELIN
{
	/// <summary>
    /// Interaction logic for StepPage
	/// </summary>
    public partial class StepPage : UserControl
	{
        #region variables
        #region parameter, steps
        // Allgemeine Schrauberdaten
        DataStruct step;
        /// <summary>
        /// The steps next to step, kept beside it.
        /// </summary>
        DataStruct previousStep;
        DataStruct nextStep;

        #region Limit
        /// <summary>
        /// Every limit and threshold parameter starts as null until a value is assigned.
        /// </summary>
        ToolNumberParameter forceMaxLimitPercentParameter = null;
        ToolNumberParameter forceMinLimitPercentParameter = null;

        ToolNumberParameter controlThresholdAbsoluteParameter = null;
        ToolNumberParameter controlThresholdAbsoluteParameter2 = null;
        ToolNumberParameter stopThresholdAbsoluteParameter = null;

        ToolNumberParameter angleMaxLimitPercentParameter = null;
        ToolNumberParameter angleMinLimitPercentParameter = null;

        ToolNumberParameter currentMaxLimitPercentParameter = null;
        ToolNumberParameter currentMinLimitPercentParameter = null;
        #endregion
        #endregion
        #region general
        Tool tool;
        private bool percentCallBackInvolved { get; set; }
        /// <summary>
        /// Static, so every StepPage instance shares one value; it starts as false.
        /// </summary>
        private static bool currentInsteadOfTorque { get; set; } = false;

        /// <summary>
        /// The two states of a trigger or rating flag (MATriggerState, MisRateState, ...): the
        /// parameter behind it holds 1 when the condition is chosen and 0 when not.
        /// </summary>
        private const int Triggered = 1;
        private const int Disable = 0;
        
        #endregion
        #endregion

        #region dependenyProperties
        #region DP

        /// <summary>
        /// Registered as a bool that reads false until set.
        /// </summary>
        public static readonly DependencyProperty ratingWindowsProperty = DependencyProperty.Register("ratingWindows", typeof(bool), typeof(StepPage), new PropertyMetadata(false));
        /// <summary>
        /// Despite its name, this property holds a DataStruct and defaults to null.
        /// </summary>
        public static readonly DependencyProperty showAngleAxisProperty = DependencyProperty.Register("showAngleAxis", typeof(DataStruct), typeof(StepPage), new PropertyMetadata(null));

        public bool noTriggers
        {
            // GetValue returns the registered default, false, until a value is set, so the cast
            // never sees null.
            get { return (bool)GetValue(noTriggersProperty); }
            set { SetValue(noTriggersProperty, value); }
        }
        public static readonly DependencyProperty noTriggersProperty = DependencyProperty.Register("noTriggers", typeof(bool), typeof(StepPage), new PropertyMetadata(false));

        public int MSwitchTriggerState
        {
            // Reads the value back as an int, which lines up with the Triggered and Disable flag
            // values.
            get { return (int)GetValue(MSwitchTriggerStateProperty); }
            set { SetValue(MSwitchTriggerStateProperty, value); }
        }
        #region ControlThremhold

        #endregion
        #region StopThremhold

        #endregion

        #endregion
        #endregion
    }
}
