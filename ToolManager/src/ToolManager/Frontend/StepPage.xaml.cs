/*
 * Holds the state of one page as a user control: the tool, a current step with its previous and
 * next steps, a set of tool number parameters and some flags. It also registers Boolean dependency
 * properties and exposes CLR wrappers that read and write them through GetValue and SetValue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    public partial class StepPage : UserControl
    {
        private Tool tool;
        private DataStruct step;
        private DataStruct previousStep;
        private DataStruct nextStep;
        private bool noTorqSource = false;
        private Boolean percentCallBackInvolved { get; set; }

        ToolNumberParameter forceMaxLimitPercentParameter, forceMinLimitPercentParameter,
                            controlThresholdAbsoluteParameter, controlThresholdAbsoluteParameter2, stopThresholdAbsoluteParameter,
                            angleMaxLimitPercentParameter, angleMinLimitPercentParameter,
                            currentMaxLimitPercentParameter, currentMinLimitPercentParameter;

        /// <summary>
        /// Being static, this flag is shared by every StepPage instance, so setting it on one page
        /// changes it for all of them.
        /// </summary>
        private static bool currentInsteadOfTorque { get; set; }
        #region properties

        /// <summary>
        /// These three have no change callback; the other properties and their callbacks stand in
        /// StepPage.DependencyProperties.cs and the other partial pieces.
        /// </summary>
        public static readonly DependencyProperty ratingWindowsProperty =
           DependencyProperty.Register("ratingWindows", typeof(Boolean), typeof(StepPage),
               new FrameworkPropertyMetadata());

        /// <summary>
        /// Metadata with no default value gives a Boolean property the default false until
        /// something sets it.
        /// </summary>
        public static readonly DependencyProperty showAngleAxisProperty =
            DependencyProperty.Register("showAngleAxis", typeof(Boolean), typeof(StepPage),
                new FrameworkPropertyMetadata());

        /// <summary>
        /// Bindings and styles call SetValue directly and skip this setter, so logic added here
        /// would not run on binding updates.
        /// </summary>
        public Boolean noTriggers
        {
            get
            {
                return (Boolean)GetValue(StepPage.noTriggersProperty);
            }
            set
            {
                SetValue(StepPage.noTriggersProperty, value);
            }
        }

        public int MSwitchTriggerState
        {
            get
            {
                // The unboxing cast needs the property to hold an int.
                return (int)GetValue(StepPage.MSwitchTriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.MSwitchTriggerStateProperty, value);
            }
        }

        /// <summary>
        /// Static initialisers run before any instance exists, so the wrapper above can use this
        /// field even though it is declared later.
        /// </summary>
        public static readonly DependencyProperty noTriggersProperty =
            DependencyProperty.Register("noTriggers", typeof(Boolean), typeof(StepPage),
                new FrameworkPropertyMetadata());
        #endregion
    }
}
