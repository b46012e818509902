/*
 * Registers the WPF dependency properties of the StepPage user control and exposes CLR properties
 * with the same names. Most of the registered properties are int or bool values that have a change
 * callback. Groups of related properties share one callback, such as the force limits or the four
 * Enable_* values, so the same handler runs for any member of the group and gets the changed
 * property in its event arguments. Only the Enable_*, deltaRateState and MmaxMisRate CLR
 * properties read and write through GetValue and SetValue. The other CLR properties are
 * auto-properties with their own backing fields, so assigning them in code leaves the registered
 * value and its callback untouched. The constructor loads the markup content and resets a static
 * counter shared by every instance.
 */
namespace toolmanager.Frontend.IXLELIN
{
    using System;
    using System.Windows;
    using System.Windows.Controls;


    /// <summary>
    /// Interaction logic for StepPage.xaml
    /// </summary>
    public partial class StepPage : UserControl
    {




        /// <summary>
        /// Static, so one value is shared by all StepPage instances, and each constructor call sets
        /// it back to 0 for every page, not only the new one.
        /// </summary>
        private static int echoPropertyChange { get; set; }
        #region DEPENDENCY PROPERTIES

        /// <summary>
        /// The metadata holds only a callback, so the default is the type's default: false here, 0
        /// for the int properties below and null for toolType. WPF calls the callback only when the
        /// effective value changes, so setting false on a fresh page does not call it.
        /// </summary>
        public static readonly DependencyProperty multipleTriggersProperty = DependencyProperty.Register("multipleTriggers", typeof(bool), typeof(StepPage),
            new PropertyMetadata(multipleTriggersChangedCallback));

        /// <summary>
        /// Registered under the name "MSwitchTrigger", which differs from the field name. It shares
        /// MSwitchTriggerChangedCallback with MSwitchEdgeState below, so that handler runs for a
        /// change to either value.
        /// </summary>
        public static readonly DependencyProperty MSwitchTriggerStateProperty = DependencyProperty.Register("MSwitchTrigger", typeof(int), typeof(StepPage),
            new PropertyMetadata(MSwitchTriggerChangedCallback));

        public static readonly DependencyProperty MSwitchEdgeStateProperty = DependencyProperty.Register("MSwitchEdgeState", typeof(int), typeof(StepPage),
            new PropertyMetadata(MSwitchTriggerChangedCallback));

        /// <summary>
        /// From here to ContactSwitchTriggerState, each trigger-state property has a callback of
        /// its own, one per prefix, so a change to one of them runs only its own handler.
        /// </summary>
        public static readonly DependencyProperty MATriggerStateProperty = DependencyProperty.Register("MATriggerState", typeof(int), typeof(StepPage),
            new PropertyMetadata(MATriggerChangedCallback));

        public static readonly DependencyProperty MSTriggerStateProperty = DependencyProperty.Register("MSTriggerState", typeof(int), typeof(StepPage),
            new PropertyMetadata(MSTriggerChangedCallback));

        public static readonly DependencyProperty MOTriggerStateProperty = DependencyProperty.Register("MOTriggerState", typeof(int), typeof(StepPage),
            new PropertyMetadata(MOTriggerChangedCallback));

        public static readonly DependencyProperty MUTriggerStateProperty = DependencyProperty.Register("MUTriggerState", typeof(int), typeof(StepPage),
            new PropertyMetadata(MUTriggerChangedCallback));


        public static readonly DependencyProperty TOTriggerStateProperty = DependencyProperty.Register("TOTriggerState", typeof(int), typeof(StepPage),
            new PropertyMetadata(TOTriggerChangedCallback));

        public static readonly DependencyProperty TATriggerStateProperty = DependencyProperty.Register("TATriggerState", typeof(int), typeof(StepPage),
            new PropertyMetadata(TATriggerChangedCallback));


        public static readonly DependencyProperty WATriggerStateProperty = DependencyProperty.Register("WATriggerState", typeof(int), typeof(StepPage),
            new PropertyMetadata(WATriggerChangedCallback));

        public static readonly DependencyProperty WOTriggerStateProperty = DependencyProperty.Register("WOTriggerState", typeof(int), typeof(StepPage),
             new PropertyMetadata(WOTriggerChangedCallback));


        public static readonly DependencyProperty GATriggerStateProperty = DependencyProperty.Register("GATriggerState", typeof(int), typeof(StepPage),
            new PropertyMetadata(GATriggerChangedCallback));


        public static readonly DependencyProperty IATriggerStateProperty = DependencyProperty.Register("IATriggerState", typeof(int), typeof(StepPage),
            new PropertyMetadata(IATriggerChangedCallback));

        public static readonly DependencyProperty IOTriggerStateProperty = DependencyProperty.Register("IOTriggerState", typeof(int), typeof(StepPage),
            new PropertyMetadata(IOTriggerChangedCallback));


        public static readonly DependencyProperty ContactSwitchTriggerStateProperty = DependencyProperty.Register("ContactSwitchTriggerState", typeof(int), typeof(StepPage),
            new PropertyMetadata(ContactSwitchTriggerChangedCallback));

        /// <summary>
        /// Typed as System.Boolean, the same as bool, so it defaults to false, and only a switch
        /// between false and true calls UnscrewModeChangedCallback.
        /// </summary>
        public static readonly DependencyProperty UnscrewModeStateProperty = DependencyProperty.Register("UnscrewModeState", typeof(Boolean), typeof(StepPage),
            new PropertyMetadata(UnscrewModeChangedCallback));

        /// <summary>
        /// The five rate-state ints each have their own callback, and each starts at 0.
        /// </summary>
        public static readonly DependencyProperty MisRateStateProperty = DependencyProperty.Register("MisRateState", typeof(int), typeof(StepPage),
            new PropertyMetadata(MisRateChangedCallback));

        public static readonly DependencyProperty WisRateStateProperty = DependencyProperty.Register("WisRateState", typeof(int), typeof(StepPage),
            new PropertyMetadata(WisRateChangedCallback));

        public static readonly DependencyProperty IisRateStateProperty = DependencyProperty.Register("IisRateState", typeof(int), typeof(StepPage),
            new PropertyMetadata(IisRateChangedCallback));

        public static readonly DependencyProperty TisRateStateProperty = DependencyProperty.Register("TisRateState", typeof(int), typeof(StepPage),
            new PropertyMetadata(TisRateChangedCallback));

        public static readonly DependencyProperty GisRateStateProperty = DependencyProperty.Register("GisRateState", typeof(int), typeof(StepPage),
            new PropertyMetadata(GisRateChangedCallback));


        /// <summary>
        /// Uses UIPropertyMetadata with a default value and no callback. The registered value reads
        /// "???" until something sets it, and no handler in this class runs when it changes.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(StepPage),
            new UIPropertyMetadata("???"));

        /// <summary>
        /// Registered as "stopMode" with a lower-case first letter, while the field is
        /// StopModeProperty. Lookups by registered name must use that spelling.
        /// </summary>
        public static readonly DependencyProperty StopModeProperty = DependencyProperty.Register("stopMode", typeof(int), typeof(StepPage),
            new PropertyMetadata(StopModeChangedCallback));

        /// <summary>
        /// The default of 0 is a boxed int, which matches the registered type, and there is no
        /// change callback.
        /// </summary>
        public static readonly DependencyProperty elementNumberProperty =
            DependencyProperty.Register("elementNumber", typeof(int), typeof(StepPage),
            new UIPropertyMetadata(0));

        /// <summary>
        /// percentActive and percentActive1 are separate bool properties with separate callbacks.
        /// Their field names differ only by the trailing 1.
        /// </summary>
        public static readonly DependencyProperty percentActiveProperty =
            DependencyProperty.Register("percentActive", typeof(bool), typeof(StepPage),
                new PropertyMetadata(PercentPropertyChanged));

        public static readonly DependencyProperty percentActiveProperty1 =
            DependencyProperty.Register("percentActive1", typeof(bool), typeof(StepPage),
                new PropertyMetadata(PercentProperty1Changed));

        public static readonly DependencyProperty percentAngleActiveProperty =
            DependencyProperty.Register("percentAngleActive", typeof(bool), typeof(StepPage),
                new PropertyMetadata(PercentAnglePropertyChanged));


        public static readonly DependencyProperty percentCurrentActiveProperty =
           DependencyProperty.Register("percentCurrentActive", typeof(bool), typeof(StepPage),
               new PropertyMetadata(PercentCurrentPropertyChanged));

        /// <summary>
        /// One of the few properties whose CLR wrapper below goes through the property system, so
        /// assigning it from code does run deltaRatePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty deltaRateStateProperty = DependencyProperty.Register("deltaRateState", typeof(bool), typeof(StepPage),
           new PropertyMetadata(deltaRatePropertyChanged));



        /// <summary>
        /// The force properties, controlThresHoldPercent, both stopThresHold properties and
        /// controlThresHoldAbsolute all share MLimitOnChanged. That handler sees changes to set
        /// point, limits and thresholds alike and can tell them apart only through the property in
        /// its event arguments.
        /// </summary>
        public static readonly DependencyProperty forceSetProperty =
           DependencyProperty.Register("forceSet", typeof(int), typeof(StepPage),
               new PropertyMetadata(MLimitOnChanged));

        public static readonly DependencyProperty forceLimitMaxAbsoluteProperty =
         DependencyProperty.Register("forceLimitMaxAbsolute", typeof(int), typeof(StepPage),
             new PropertyMetadata(MLimitOnChanged));

        public static readonly DependencyProperty forceLimitMaxPercentProperty =
         DependencyProperty.Register("forceLimitMaxPercent", typeof(int), typeof(StepPage),
             new PropertyMetadata(MLimitOnChanged));

        public static readonly DependencyProperty forceLimitMinAbsoluteProperty =
          DependencyProperty.Register("forceLimitMinAbsolute", typeof(int), typeof(StepPage),
              new PropertyMetadata(MLimitOnChanged));

        public static readonly DependencyProperty forceLimitMinPercentProperty =
           DependencyProperty.Register("forceLimitMinPercent", typeof(int), typeof(StepPage),
               new PropertyMetadata(MLimitOnChanged));

        public static readonly DependencyProperty controlThresHoldPercentProperty =
            DependencyProperty.Register("controlThresHoldPercent", typeof(int), typeof(StepPage),
                new PropertyMetadata(MLimitOnChanged));

        /// <summary>
        /// Registered with WLimitOnChanged, the callback of the angle group below, not
        /// MLimitOnChanged, which controlThresHoldAbsolute uses.
        /// </summary>
        public static readonly DependencyProperty controlThresHoldAbsoluteProperty2 =
         DependencyProperty.Register("controlThresHoldAbsolute2", typeof(int), typeof(StepPage),
             new PropertyMetadata(WLimitOnChanged));


        public static readonly DependencyProperty stopThresHoldPercentProperty =
           DependencyProperty.Register("stopThresHoldPercent", typeof(int), typeof(StepPage),
               new PropertyMetadata(MLimitOnChanged));

        public static readonly DependencyProperty controlThresHoldAbsoluteProperty =
          DependencyProperty.Register("controlThresHoldAbsolute", typeof(int), typeof(StepPage),
              new PropertyMetadata(MLimitOnChanged));

        public static readonly DependencyProperty stopThresHoldAbsoluteProperty =
         DependencyProperty.Register("stopThresHoldAbsolute", typeof(int), typeof(StepPage),
             new PropertyMetadata(MLimitOnChanged));



        /// <summary>
        /// angleSet and the four angleLimit properties all call WLimitOnChanged. A change to any of
        /// them, or to controlThresHoldAbsolute2, runs the same handler.
        /// </summary>
        public static readonly DependencyProperty angleSetProperty =
          DependencyProperty.Register("angleSet", typeof(int), typeof(StepPage),
              new PropertyMetadata(WLimitOnChanged));


        public static readonly DependencyProperty angleLimitMaxAbsoluteProperty =
         DependencyProperty.Register("angleLimitMaxAbsolute", typeof(int), typeof(StepPage),
             new PropertyMetadata(WLimitOnChanged));

        public static readonly DependencyProperty angleLimitMaxPercentProperty =
         DependencyProperty.Register("angleLimitMaxPercent", typeof(int), typeof(StepPage),
             new PropertyMetadata(WLimitOnChanged));

        public static readonly DependencyProperty angleLimitMinAbsoluteProperty =
          DependencyProperty.Register("angleLimitMinAbsolute", typeof(int), typeof(StepPage),
              new PropertyMetadata(WLimitOnChanged));

        public static readonly DependencyProperty angleLimitMinPercentProperty =
           DependencyProperty.Register("angleLimitMinPercent", typeof(int), typeof(StepPage),
               new PropertyMetadata(WLimitOnChanged));





        /// <summary>
        /// currentSet and the four currentLimit properties all call ILimitOnChanged.
        /// </summary>
        public static readonly DependencyProperty currentSetProperty =
         DependencyProperty.Register("currentSet", typeof(int), typeof(StepPage),
             new PropertyMetadata(ILimitOnChanged));


        public static readonly DependencyProperty currentLimitMaxAbsoluteProperty =
         DependencyProperty.Register("currentLimitMaxAbsolute", typeof(int), typeof(StepPage),
             new PropertyMetadata(ILimitOnChanged));

        public static readonly DependencyProperty currentLimitMaxPercentProperty =
         DependencyProperty.Register("currentLimitMaxPercent", typeof(int), typeof(StepPage),
             new PropertyMetadata(ILimitOnChanged));
        public static readonly DependencyProperty currentLimitMinAbsoluteProperty =
                  DependencyProperty.Register("currentLimitMinAbsolute", typeof(int), typeof(StepPage),
                      new PropertyMetadata(ILimitOnChanged));

        public static readonly DependencyProperty currentLimitMinPercentProperty =
           DependencyProperty.Register("currentLimitMinPercent", typeof(int), typeof(StepPage),
               new PropertyMetadata(ILimitOnChanged));




        /// <summary>
        /// The four helper ints each have their own callback: MLimitChangedCallback,
        /// WLimitChangedCallback, TLimitChangedCallback and ILimitChangedCallback.
        /// </summary>
        public static readonly DependencyProperty MLimitHelperProperty = DependencyProperty.Register("MLimitHelper", typeof(int), typeof(StepPage),
            new PropertyMetadata(MLimitChangedCallback));

        public static readonly DependencyProperty WLimitHelperProperty = DependencyProperty.Register("WLimitHelper", typeof(int), typeof(StepPage),
            new PropertyMetadata(WLimitChangedCallback));

        public static readonly DependencyProperty TLimitHelperProperty = DependencyProperty.Register("TLimitHelper", typeof(int), typeof(StepPage),
            new PropertyMetadata(TLimitChangedCallback));

        public static readonly DependencyProperty ILimitHelperProperty = DependencyProperty.Register("ILimitHelper", typeof(int), typeof(StepPage),
            new PropertyMetadata(ILimitChangedCallback));



        /// <summary>
        /// Enable_W1, Enable_W2, Enable_Upper_W3 and Enable_Lower_W3 all call
        /// WindowsChangedCallback, so that handler runs whichever of the four changes.
        /// </summary>
        public static readonly DependencyProperty Enable_W1_Property = DependencyProperty.Register("Enable_W1", typeof(int), typeof(StepPage),
            new PropertyMetadata(WindowsChangedCallback));
        /// <summary>
        /// Unlike most CLR properties in the region below, this one wraps the registered value.
        /// Bindings, styles and code assignments therefore all read and write the same stored
        /// value.
        /// </summary>
        public int Enable_W1
        {
            get
            {
                // GetValue returns object. SetValue rejects values of other types, and the default
                // is 0, so the stored value is always a boxed int and the cast holds.
                return (int)GetValue(Enable_W1_Property);
            }
            set
            {
                // Goes through the property system, so WindowsChangedCallback runs only when the
                // value differs. For example, setting 1 twice in a row calls it once, and setting
                // 0 on a fresh page does not call it.
                SetValue(Enable_W1_Property, value);
            }
        }

        public static readonly DependencyProperty Enable_W2_Property = DependencyProperty.Register("Enable_W2", typeof(int), typeof(StepPage),
            new PropertyMetadata(WindowsChangedCallback));
        public int Enable_W2
        {
            get
            {
                return (int)GetValue(Enable_W2_Property);
            }
            set
            {
                SetValue(Enable_W2_Property, value);
            }
        }

        public static readonly DependencyProperty Enable_Upper_W3_Property = DependencyProperty.Register("Enable_Upper_W3", typeof(int), typeof(StepPage),
            new PropertyMetadata(WindowsChangedCallback));
        public int Enable_Upper_W3
        {
            get
            {
                return (int)GetValue(Enable_Upper_W3_Property);
            }
            set
            {
                SetValue(Enable_Upper_W3_Property, value);
            }
        }

        public static readonly DependencyProperty Enable_Lower_W3_Property = DependencyProperty.Register("Enable_Lower_W3", typeof(int), typeof(StepPage),
            new PropertyMetadata(WindowsChangedCallback));
        public int Enable_Lower_W3
        {
            get
            {
                return (int)GetValue(Enable_Lower_W3_Property);
            }
            set
            {
                SetValue(Enable_Lower_W3_Property, value);
            }
        }


        /// <summary>
        /// A string property whose default is null, so the first assignment of any non-null string
        /// calls toolTypeChangedCallback.
        /// </summary>
        public static readonly DependencyProperty toolTypeProperty = DependencyProperty.Register("toolType", typeof(string), typeof(StepPage),
            new PropertyMetadata(toolTypeChangedCallback));

        /// <summary>
        /// A bool with a default of false. Its CLR wrapper further down reads and writes this
        /// registered value.
        /// </summary>
        public static readonly DependencyProperty MmaxMisRateProperty =
           DependencyProperty.Register("MmaxMisRate", typeof(bool), typeof(StepPage),
               new PropertyMetadata(MmaxMisRateChangedCallback));

        #endregion

        #region SYNCRONIZED PROPERTIES
        /// <summary>
        /// An auto-property whose own field starts as null, independent of pageLabelProperty, whose
        /// default is "???". Assigning it here neither changes the registered value nor raises any
        /// change notification.
        /// </summary>
        public string pageLabel
        {
            get;
            set;
        }



        /// <summary>
        /// Assigning this auto-property does not run multipleTriggersChangedCallback, and
        /// GetValue(multipleTriggersProperty) does not see the value.
        /// </summary>
        public bool multipleTriggers
        {
            get;
            set;
        }

        public int elementNumber
        {
            get;
            set;
        }



        /// <summary>
        /// Like the other auto-properties in this region, a value assigned here is not seen by
        /// GetValue(MATriggerStateProperty), and a value set through the registered property is not
        /// seen here.
        /// </summary>
        public int MATriggerState
        {
            get;
            set;
        }

        public int MSwitchEdgeState
        {
            get;
            set;
        }

        public int MSTriggerState
        {
            get;
            set;
        }

        /// <summary>
        /// One of two properties in this region that read and write the registered value rather
        /// than a backing field.
        /// </summary>
        public bool deltaRateState
        {
            get { return (bool)GetValue(deltaRateStateProperty); }
            // Setting true on a fresh page calls deltaRatePropertyChanged, but setting true again
            // does not, because the value is unchanged.
            set { SetValue(deltaRateStateProperty, value); }
        }



        /// <summary>
        /// Holds its own bool, separate from UnscrewModeStateProperty, so
        /// UnscrewModeChangedCallback does not run when this is assigned.
        /// </summary>
        public bool UnscrewModeState
        {
            get;
            set;
        }



        public int MOTriggerState
        {
            get;
            set;
        }

        public int MUTriggerState
        {
            get;
            set;
        }

        public int IATriggerState
        {
            get;
            set;
        }

        public int IOTriggerState
        {
            get;
            set;
        }



        public int TOTriggerState
        {
            get;
            set;
        }

        public int TATriggerState
        {
            get;
            set;
        }

        public int WATriggerState
        {
            get;
            set;
        }

        public int WOTriggerState
        {
            get;
            set;
        }

        public int GATriggerState
        {
            get;
            set;
        }



        /// <summary>
        /// The rate-state auto-properties start at 0 in their own fields and never pass through the
        /// rate callbacks.
        /// </summary>
        public int MisRateState
        {
            get;
            set;
        }

        public int WisRateState
        {
            get;
            set;
        }

        public int IisRateState
        {
            get;
            set;
        }

        public int GisRateState
        {
            get;
            set;
        }

        public int TisRateState
        {
            get;
            set;
        }



        /// <summary>
        /// Wraps MmaxMisRateProperty, so a change from false to true here calls
        /// MmaxMisRateChangedCallback.
        /// </summary>
        public bool MmaxMisRate
        {
            get { return (bool)GetValue(MmaxMisRateProperty); }
            set { SetValue(MmaxMisRateProperty, value); }
        }

        /// <summary>
        /// The helper auto-properties are separate from MLimitHelperProperty and its siblings.
        /// Assigning them from code does not run the limit-helper callbacks.
        /// </summary>
        public int MLimitHelper
        {
            get;
            set;
        }

        public int WLimitHelper
        {
            get;
            set;
        }

        public int TLimitHelper
        {
            get;
            set;
        }

        public int ILimitHelper
        {
            get;
            set;
        }


        /// <summary>
        /// ContactSwitchTriggerState also keeps its own field, apart from
        /// ContactSwitchTriggerStateProperty and its callback.
        /// </summary>
        public int ContactSwitchTriggerState
        {
            get;
            set;
        }


        #endregion

        public StepPage()
        {
            // Loads the markup-defined content of the control. Named elements exist only after
            // this call returns.
            InitializeComponent();
            // Runs after InitializeComponent, so the counter reads 0 once construction ends,
            // whatever it held before. Because the member is static, the reset also applies to
            // pages already open.
            echoPropertyChange = 0;
        }



    }
}
