/*
 * Binds a tool's force measurement parameters to the text boxes and check boxes of a setup page
 * and computes calibration values from them. The constructor wires each control to a parameter
 * looked up by group and name. It adds two multi-bindings whose converters derive a displayed
 * calibration factor and the enabled state of the calculate button, and it hides some panels for
 * one tool type. Button_Click writes a derived offset and calibration factor back into the tool's
 * parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using toolmanager.Parameter;
using System.Security.Cryptography.X509Certificates;

using toolmanager.Frontend.CustomControls;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für DmsSetup.xaml
    /// </summary>
    public partial class DmsSetup : UserControl
    {
        public Tool tool { get; set; }

        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(String), typeof(DmsSetup), new UIPropertyMetadata("???"));

        public String pageLabel
        {
            get { return (String)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        private X509Certificate2 certificateCA { get; set; }
        private X509Certificate2 certificateCAIntermediate { get; set; }
        private X509Certificate2 certificateClient { get; set; }

        public DmsSetup()
        {
            InitializeComponent();
        }

        public DmsSetup(Tool tool)
            :this()
        {
            // All wiring sits in one try with an empty catch, so any exception silently ends the
            // remaining bindings and leaves the later controls unbound.
            try
            {
                this.tool = tool;
                ForceFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "ANGLE_FACTOR").getBindigTextValue());
                ForceOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "ANGLE_GROUP_FACTOR").getBindigTextValue());
                ForceIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "DATE_TIME").getBindigTextValue());

                ForceIs1TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("DIAGNOSIS", "ADC_VALUE_FORCE").getBindigTextValue());
                MDTestCheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("TOOLSETUP", "CYCLIC_FORCE_TEST").getBindingNumberValue());
                MDTestStartCheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "MD_TEST_START").getBindingNumberValue());

                ADValueIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "SPEAKER").getBindigTextValue());
                OffsetADActIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "OFFSET_CH").getBindigTextValue());
                OffsetActIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "FORCE_OFFSET").getBindigTextValue());
                ShuntCalibrationTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "SIGNAL_CTRL_RES2").getBindigTextValue());
                ShuntCalibrationFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "MD_CALIBRATE_FACTOR").getBindigTextValue());
                SensorSNTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLCONFIG", "FORCE_SENSOR_PSI").getBindigTextValue());
                SensorTypeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLCONFIG", "FORCE_SENSOR_ID").getBindigTextValue());

                // The three values reach ShutCalibrationCalculation in the order they are added:
                // SIGNAL_CTRL_RES2, FORCE_OFFSET, OFFSET_CH.
                MultiBinding calcFactorMB = new MultiBinding();
                calcFactorMB.Bindings.Add(tool.getParameter("DIAGNOSIS", "SIGNAL_CTRL_RES2").getBindingNumberValue());
                calcFactorMB.Bindings.Add(tool.getParameter("DIAGNOSIS", "FORCE_OFFSET").getBindingNumberValue());
                calcFactorMB.Bindings.Add(tool.getParameter("DIAGNOSIS", "OFFSET_CH").getBindingNumberValue());
                calcFactorMB.Converter = new ShutCalibrationCalculation();
                ShuntCalibrationCalcTextBox.SetBinding(TextBox.TextProperty, calcFactorMB);

                MultiBinding enableC1CalcMB = new MultiBinding();
                // The first input is the serialThreadChangesToApply property of App.ccurrentTool,
                // not of the tool passed in; the second input is MD_TEST_START.
                Binding enableC1CalcSub = new Binding("serialThreadChangesToApply");
                enableC1CalcSub.Source = (App.ccurrentTool);
                enableC1CalcMB.Bindings.Add(enableC1CalcSub);
                enableC1CalcMB.Bindings.Add(tool.getParameter("TOOLCONFIG", "MD_TEST_START").getBindingNumberValue());
                enableC1CalcMB.Converter = new CalcButtonEnableConverter();
                CalcOffsetButton.SetBinding(IsEnabledProperty, enableC1CalcMB);

                // For IXLELIN tools two panels are hidden, which keeps their layout space
                // reserved, and the unit label follows the kForce_Unit resource as a dynamic
                // reference.
                if (this.tool.toolType == TOOL_TYPE.IXLELIN)
                {
                    //Hide Reference Values in the IxleLin
                    ReferenzValueStackPanel.Visibility = Visibility.Hidden;
                    ForceIsUnitTextBlock.SetResourceReference(TextBlock.TextProperty, "kForce_Unit");
                    AuxiliaryParamsStackPanel.Visibility = Visibility.Hidden;

                }
            }
            catch {
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // ANGLE_GROUP_FACTOR is set first because the next statement reads it back; for
            // example, SPEAKER 1200 and OFFSET_CH 200 give 1000.
            tool.getParameter("TOOLCONFIG", "ANGLE_GROUP_FACTOR").numberValue
                = tool.getParameter("DIAGNOSIS", "SPEAKER").numberValue- tool.getParameter("DIAGNOSIS", "OFFSET_CH").numberValue; //Akt.-Offset= C1_M-C1_Offset

            // Continuing the example with SIGNAL_CTRL_RES2 4400: (4400 - 1000 - 200) / 1600 = 2.0,
            // and times 1000 stores 2000. The int cast truncates toward zero, so 2000.9 would be
            // stored as 2000. This stored value subtracts ANGLE_GROUP_FACTOR, whereas the
            // displayed factor subtracts FORCE_OFFSET.
            tool.getParameter("TOOLCONFIG", "MD_CALIBRATE_FACTOR").numberValue
                = (int)(((double)tool.getParameter("DIAGNOSIS", "SIGNAL_CTRL_RES2").numberValue - tool.getParameter("TOOLCONFIG", "ANGLE_GROUP_FACTOR").numberValue - tool.getParameter("DIAGNOSIS", "OFFSET_CH").numberValue) / 1600.0 * 1000.0); //(R2 hoch-R2 niedrig)/1600; R2 hoch=SHUNT_CALIBRATION; R2 niedrig= Akt.-Offset; R2 hoch = dms_r2_signal2; R2 niedrig = dms_offset_actual
        }
    }

    public class ShutCalibrationCalculation : IMultiValueConverter
    {
        /// <summary>
        /// Each input must be a boxed int, or the cast throws. For example, 4400, 1000 and 200 give
        /// 3200 / 1600 = 2, shown as "2.000". The format always shows three decimals and rounds any
        /// further digits.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (((double)((int)value[0]-(int)value[1]-(int)value[2])) / 1600.0).ToString("0.000"); //(R2 hoch-R2 niedrig)/1600; R2 hoch=SHUNT_CALIBRATION; R2 niedrig= Akt.-Offset; R2 hoch = dms_r2_signal2; R2 niedrig = dms_offset_actual
        }

        /// <summary>
        /// The binding is one-way only, so the computed text never flows back into the parameters.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class CalcButtonEnableConverter : IMultiValueConverter
    {
        /// <summary>
        /// Returns true only when no serial changes are pending (value[0] false) and MD_TEST_START
        /// equals 1. For example, false and 1 enable the button, while true and 1, or false and 0,
        /// disable it. value[0] must be a boxed bool and value[1] a boxed int.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (!(bool)value[0] && ((int)value[1] == 1) ? true : false);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
