/*
 * Shows a tool's service settings in a WPF control by binding text boxes to the tool's parameters,
 * which are looked up by section and key through getParameter. The constructor that takes a tool
 * picks one of two parameter layouts by tool type. It binds the three service intervals, the
 * empty-container limit, the time-to-empty box and the three service counters. A single flag
 * switches between the thread-pin and the jaws/empty-bag controls. The three click handlers later
 * write into the same SERVA_PRIV counters the constructor bound, so they act on whichever layout
 * was chosen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using toolmanager.Parameter;

namespace toolmanager.Frontend.RENRILOR
{
    /// <summary>
    /// Interaction logic for Service.xaml
    /// </summary>
    public partial class Service : UserControl
    {
        /// <summary>
        /// Set by the tool constructor, which creates the bindings only once, so assigning a
        /// different tool afterwards does not rebind the text boxes.
        /// </summary>
        public Parameter.Tool tool { get; set; }
        /// <summary>
        /// Leaves tool unset and creates no bindings; the other constructor chains here so that
        /// InitializeComponent creates the named controls before they are bound.
        /// </summary>
        public Service()
        {
            InitializeComponent();
        }

        public Service(Parameter.Tool tool) : this()
        {
            this.tool = tool;
            // IXLELIN tools keep their intervals and empty-container settings in TOOLSETUP under
            // PARAM_n keys. All other tool types use the TOOLDATAD_PRIV and TOOLDATAB_PRIV keys.
            // Both branches read the service counters from SERVA_PRIV.
            if (this.tool.toolType != TOOL_TYPE.IXLELIN)
            {
                // Warning limits 1 to 3 go to interval boxes 1 to 3, and COUNT_MAX_BOX goes to the
                // empty-container box, all as number bindings.
                ServiceIntervalTextBox1.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLDATAD_PRIV", "COUNT_MAX_WARNING_1").getBindingNumberValue());
                ServiceIntervalTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLDATAD_PRIV", "COUNT_MAX_WARNING_2").getBindingNumberValue());
                ServiceIntervalTextBox3.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLDATAD_PRIV", "COUNT_MAX_WARNING_3").getBindingNumberValue());
                EmptyContainterCounterTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLDATAD_PRIV", "COUNT_MAX_BOX").getBindingNumberValue());

                // A flag of 1 hides the empty-bag panel and the jaws hint and shows the thread-pin
                // hint; any other value only hides the thread pin, leaving the other two as the
                // XAML declares them.
                if (this.tool.getParameter("TOOLDATAB_PRIV", "RIVET_OR_NUT_DEVICE").numberValue == 1)
                {
                    EmptyBagStackPanel.Visibility = Visibility.Collapsed;
                    changeJawsTextBlock.Visibility = Visibility.Collapsed;
                    changeThreadPin.Visibility = Visibility.Visible;
                }
                else
                {
                    changeThreadPin.Visibility = Visibility.Collapsed;
                }

                // Only this branch passes the counters through valueToMinusOneValue. The IXLELIN
                // branch binds the same SERVA_PRIV counters without a converter, so the two
                // branches must not be merged.
                Binding CounterBinding1 = this.tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_0").getBindingNumberValue();
                CounterBinding1.Converter = new valueToMinusOneValue();
                ServiceCounterTextBox1.SetBinding(TextBox.TextProperty, CounterBinding1);

                Binding CounterBinding2 = this.tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_1").getBindingNumberValue();
                CounterBinding2.Converter = new valueToMinusOneValue();
                ServiceCounterTextBox2.SetBinding(TextBox.TextProperty, CounterBinding2);

                Binding CounterBinding3 = this.tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_2").getBindingNumberValue();
                CounterBinding3.Converter = new valueToMinusOneValue();
                ServiceCounterTextBox3.SetBinding(TextBox.TextProperty, CounterBinding3);

                // Unlike the boxes above, this one uses the text binding of its parameter.
                TimetoEmptyMinTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLDATAB_PRIV", "RADIO_CANNEL").getBindigTextValue());
            }
            else
            {
                ServiceIntervalTextBox1.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSETUP", "PARAM_48").getBindingNumberValue()); 
                ServiceIntervalTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSETUP", "PARAM_49").getBindingNumberValue());
                ServiceIntervalTextBox3.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSETUP", "PARAM_50").getBindingNumberValue());
                EmptyContainterCounterTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSETUP", "PARAM_47").getBindingNumberValue());
                // Bound through the text binding, like RADIO_CANNEL in the other branch.
                TimetoEmptyMinTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSETUP", "PARAM_58").getBindigTextValue());

                // IXLELIN takes this decision from TOOLSETUP TOOL_SHAPE instead of
                // RIVET_OR_NUT_DEVICE. The visibility rule is the same as in the other branch.
                if (this.tool.getParameter("TOOLSETUP", "TOOL_SHAPE").numberValue == 1)
                {
                    EmptyBagStackPanel.Visibility = Visibility.Collapsed;
                    changeJawsTextBlock.Visibility = Visibility.Collapsed;
                    changeThreadPin.Visibility = Visibility.Visible;
                }
                else
                {
                    changeThreadPin.Visibility = Visibility.Collapsed;
                }

                //Set Counter
                Binding SSE5Binding0 = this.tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_0").getBindingNumberValue(); 
                ServiceCounterTextBox1.SetBinding(TextBox.TextProperty, SSE5Binding0); 

                Binding SSE5Binding1 = this.tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_1").getBindingNumberValue(); 
                ServiceCounterTextBox2.SetBinding(TextBox.TextProperty, SSE5Binding1);

                Binding SSE5Binding2 = this.tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_2").getBindingNumberValue(); 
                ServiceCounterTextBox3.SetBinding(TextBox.TextProperty, SSE5Binding2);
            }
        }

        /// <summary>
        /// Writes 1 into SERVICE_COUNTER_0, the counter shown in ServiceCounterTextBox1; both
        /// constructor branches bind that key, so the handler fits either layout. It needs tool to
        /// be set, which only the tool constructor does.
        /// </summary>
        private void ButtonCounter0_Click(object sender, RoutedEventArgs e)
        {
            tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_0").numberValue = 1;
        }

        /// <summary>
        /// Same as the handler above, for SERVICE_COUNTER_1, which is shown in
        /// ServiceCounterTextBox2.
        /// </summary>
        private void ButtonCounter1_Click(object sender, RoutedEventArgs e)
        {
            tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_1").numberValue = 1;   
        }

        /// <summary>
        /// Same again, for SERVICE_COUNTER_2, which is shown in ServiceCounterTextBox3.
        /// </summary>
        private void ButtonCounter2_Click(object sender, RoutedEventArgs e)
        {
            tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_2").numberValue = 1;
        }
    }
}
