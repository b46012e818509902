/*
 * Holds the parameters of one chart setup element and connects them to the control through
 * dependency properties. The constructor labels the element from window resources according to its
 * number. The ToolParameter properties must be assigned afterwards, before SetBinding,
 * SetBindingSmall or updateTextStrings is called. SetBinding merges the orientation and curve-type
 * parameters into one evaluation variant through evalTypeMultiConverter, and writing a variant
 * back splits it into the two parameters again. SetBindingSmall ties an enable flag to the control
 * so that each change is copied into a second parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;
using toolmanager;
using toolmanager.Frontend;

namespace toolmanager.Frontend
{
    public class ChartIxleLinSetupWrapper : UserControl
    {
        #region New Variables
        /// <summary>
        /// Defaults to an empty string, and only the constructor's numbers 1 to 4 give it a label.
        /// </summary>
        public static readonly DependencyProperty ElementNameProperty =
                DependencyProperty.Register("ElementName", typeof(string), typeof(ChartIxleLinSetupWrapper),
                    new UIPropertyMetadata(""));
        public static readonly DependencyProperty StepNumberProperty =
                 DependencyProperty.Register("StepNumber", typeof(int), typeof(ChartIxleLinSetupWrapper),
                     new UIPropertyMetadata(0));
        /// <summary>
        /// Stays at -1 until SetBinding attaches the converter, which only yields the variants 0 to
        /// 3.
        /// </summary>
        public static readonly DependencyProperty EvalVariantProperty =
                DependencyProperty.Register("EvalVariant", typeof(int), typeof(ChartIxleLinSetupWrapper),
                    new UIPropertyMetadata(-1));
        #endregion
        #region Get/Set

        #region New Get/Sets
        public DataStruct dataStruct { get; set; }
        public ToolParameter elementIsEnabledparam { get; set; }
        public ToolParameter elementIsEnabledparam2 { get; set; }
        public ToolParameter wayMinValueParam { get; set; }
        public ToolParameter wayMaxValueParam { get; set; }
        public ToolParameter forceMinValueParam { get; set; }
        public ToolParameter forceMaxValueParam { get; set; }
        public ToolParameter toleranceValueParam { get; set; }
        public ToolParameter orientationValueParam { get; set; }
        public ToolParameter curveType { get; set; }
        /// <summary>
        /// Unlike the dependency properties, these are plain properties, so assigning them raises
        /// no change notification.
        /// </summary>
        public Visibility orientationCheckBoxVisible { get; set; }
        public bool isEnabled { get; set; }

        public int evalVariantProperty
        {
            get { return (int)GetValue(EvalVariantProperty); }
            set
            {
                SetValue(EvalVariantProperty, value);
            }
        }
        public string elementName
        {
            get { return (string)GetValue(ElementNameProperty); }
            set
            {
                SetValue(ElementNameProperty, value);
            }
        }
        public int stepNumber
        {
            get { return (int)GetValue(StepNumberProperty); }
            set
            {
                SetValue(StepNumberProperty, value);
            }
        }
        #endregion

        #endregion
        #region constructor
        public ChartIxleLinSetupWrapper()
        {
        }
        /// <summary>
        /// The number picks the label: 1 and 2 share one resource text with the number appended, so
        /// number 2 gives that text plus " 2". Numbers 3 and 4 each have their own resource, and
        /// any other number leaves the name at its empty default.
        /// </summary>
        public ChartIxleLinSetupWrapper(int stepNumber, int number, bool isEnabled)
            : this()
        {

            if (dataStruct != null)
                dataStruct = this.dataStruct;
            this.isEnabled = isEnabled;

            switch (number)
            {
                case 1:
                case 2:
                    this.elementName = (string)App.mainWindow.FindResource("Chart_Label_PRIV_9") + " " + number;
                    break;
                case 3:
                    this.elementName = (string)App.mainWindow.FindResource("Chart_Label_PRIV_9a");
                    break;
                case 4:
                    this.elementName = (string)App.mainWindow.FindResource("Chart_Label_PRIV_9b");
                    break;
                default: break;
            }
            // Elements built through this constructor always show the orientation checkbox.
            this.orientationCheckBoxVisible = Visibility.Visible;
            this.stepNumber = stepNumber;
        }
        #endregion
        #region Bindings
        /// <summary>
        /// Requires orientationValueParam, curveType and wayMaxValueParam to be set. A failure
        /// while building or attaching the binding is swallowed, which leaves EvalVariant unbound
        /// at -1. The orientation binding is added first and the curve type second, because the
        /// converter reads them by those indices.
        /// </summary>
        public void SetBinding()
        {
            try
            {
                MultiBinding binding = new MultiBinding();
                binding.Bindings.Add(this.orientationValueParam.getBindingNumberValue());
                binding.Bindings.Add(this.curveType.getBindingNumberValue());
                ((Binding)binding.Bindings[0]).Mode = BindingMode.TwoWay;
                ((Binding)binding.Bindings[1]).Mode = BindingMode.TwoWay;
                binding.Converter = new evalTypeMultiConverter();
                // Passing this parameter lets ConvertBack for variant 2 zero the maximum way value
                // as a side effect.
                binding.ConverterParameter = this.wayMaxValueParam;
                binding.Mode = BindingMode.TwoWay;
                // Writes the sources back as soon as EvalVariant changes, rather than waiting for
                // focus loss.
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                
                this.SetBinding(ChartIxleLinSetupWrapper.EvalVariantProperty, binding);
            }
            catch { }
        }
        /// <summary>
        /// Binds only when the enable parameter exists. Otherwise elementIsEnabled keeps its
        /// default, and the change callback never fires from a source update.
        /// </summary>
        public void SetBindingSmall()
        {
            if (this.elementIsEnabledparam != null)
                this.SetBinding(ChartIxleLinSetupWrapper.elementIsEnabledProperty, this.elementIsEnabledparam.getBindingNumberValue());
        }
        public static readonly DependencyProperty elementIsEnabledProperty = DependencyProperty.Register(
                    "elementIsEnabled",
                    typeof(int),
                    typeof(ChartIxleLinSetupWrapper),
                    new PropertyMetadata(elementEnabledChanged)
                    );
        /// <summary>
        /// Ignores the new value in e and copies numberValue from elementIsEnabledparam, the
        /// binding's source, so the second enable parameter mirrors the first.
        /// </summary>
        static void elementEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ChartIxleLinSetupWrapper ixleLin = (ChartIxleLinSetupWrapper)obj;
            if (ixleLin.elementIsEnabledparam2 != null)
                ixleLin.elementIsEnabledparam2.numberValue = ixleLin.elementIsEnabledparam.numberValue;
        }

        /// <summary>
        /// Refreshes the displayed text of every limit and tolerance parameter that is set. Each
        /// cast assumes the parameter is a ToolNumberParameter.
        /// </summary>
        public void updateTextStrings()
        {
            if (this.wayMinValueParam != null)
                ((ToolNumberParameter)this.wayMinValueParam).updateTextBoxString();
            if (this.wayMaxValueParam != null)
                ((ToolNumberParameter)this.wayMaxValueParam).updateTextBoxString();

            if(this.forceMinValueParam != null)
                ((ToolNumberParameter)this.forceMinValueParam).updateTextBoxString();
            if (this.forceMaxValueParam != null)
                ((ToolNumberParameter)this.forceMaxValueParam).updateTextBoxString();
            if (this.toleranceValueParam != null)
             ((ToolNumberParameter)this.toleranceValueParam).updateTextBoxString();

        }
        #endregion
    }

    /// <summary>
    /// Maps orientation and curve type to a variant. With curve type 0, orientation 0 gives 0 and
    /// any other orientation gives 1. With a nonzero curve type, orientation 0 gives 3 and any
    /// other orientation gives 2. For example, orientation 5 with curve type 1 yields 2.
    /// </summary>
    public class evalTypeMultiConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both values are unboxed as int, so any non-int value throws InvalidCastException.
            if (((int)value[1]) == 0)
            {
                if ((int)value[0] == 0)
                    return 0;
                else
                    return 1;
            }
            else
            {
                if ((int)value[0] == 0)
                    return 3;
                else
                    return 2;
            }
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each result lists the orientation first and the curve type second, matching the
            // inner bindings. Variants 0 and 1 keep curve type 0, and any value other than 0, 1, 2
            // or 3 writes back 0 for both.
            switch ((int)value)
            {
                case 0: return new object[] { 0, 0 };
                case 1: return new object[] { 1, 0 };
                // Besides restoring orientation 1 and curve type 1, this variant sets the
                // parameter passed as ConverterParameter to 0 before returning.
                case 2: ((ToolNumberParameter)parameter).numberValue = 0;
                    return new object[] { 1, 1 };
                case 3: return new object[] { 0, 1 };
                default: return new object[] { 0, 0 };
            }
        }
    }
}
