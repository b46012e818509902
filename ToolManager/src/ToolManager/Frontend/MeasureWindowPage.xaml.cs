/*
 * Builds a configuration page for one tool that fills a data grid with four wrapper rows, each
 * tied to GUI parameters looked up by name in the given DataStruct. The tool's
 * TOOLCONFIG/TORQUE_SOURCE value drives two choices: which number parameters are switched to the
 * "Float" type, and whether the force or the current columns are shown. A sample-rate combo box is
 * bound to the FIND_CYCLES_COUNT parameter through a converter.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;

namespace toolmanager.Frontend {
    /// <summary>
    /// Interaktionslogik für MeasureWindowPage.xaml
    /// </summary>
    public partial class MeasureWindowPage : UserControl {
        /// <summary>
        /// The tool whose TOOLCONFIG/TORQUE_SOURCE parameter decides the column layout and the
        /// number types used by this page.
        /// </summary>
        public Tool tool { get; set; }

        /// <summary>
        /// Parameterless constructor that only loads the XAML, so the named controls exist.
        /// </summary>
        public MeasureWindowPage() {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so InitializeComponent runs before the named grid columns, data grid
        /// and combo box are used below.
        /// </summary>
        public MeasureWindowPage(Tool tool, DataStruct dataStruct) : this() {
            this.tool = tool;

            try {
                var ChartIxleLinSetupWrapperList = new ObservableCollection<ChartIxleLinSetupWrapper>();

                // With CURRENT_WRENCH, six parameters get the "Float" type. Each one then has
                // updateTextBoxString called, so its text box string is rebuilt after its type has
                // changed.
                if (this.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) {
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_WEBO_1")).type = "Float";
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_ME_MIN_1")).type = "Float";
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_WEBO_2")).type = "Float";
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_ME_MIN_2")).type = "Float";
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_WEBO_3")).type = "Float";
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_WEBU_3")).type = "Float";
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_WEBO_1")).updateTextBoxString();
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_ME_MIN_1")).updateTextBoxString();
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_WEBO_2")).updateTextBoxString();
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_ME_MIN_2")).updateTextBoxString();
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_WEBO_3")).updateTextBoxString();
                    ((ToolNumberParameter)dataStruct.getGuiParameter("VALUE_WEBU_3")).updateTextBoxString();
                }

                // All four wrappers get the same first argument, the OPT_STEP_NUMBER value plus
                // one (a stored 2 gives 3), and a second argument counting 1 to 4 in list order.
                var ChartIxleLinSetupWrapperW1 = new ChartIxleLinSetupWrapper(dataStruct.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 1, true) {
                    elementIsEnabledparam = dataStruct.getGuiParameter("ENABLE_W1"),
                    wayMinValueParam = dataStruct.getGuiParameter("VALUE_ME_MAX_1"),
                    wayMaxValueParam = dataStruct.getGuiParameter("VALUE_WEVO_1"),
                    forceMinValueParam = dataStruct.getGuiParameter("VALUE_WEBO_1"),
                    forceMaxValueParam = dataStruct.getGuiParameter("VALUE_ME_MIN_1"),
                    toleranceValueParam = dataStruct.getGuiParameter("VALUE_WEVU_1"),
                    orientationValueParam = dataStruct.getGuiParameter("ORIENTATION_W1"),
                    curveType = dataStruct.getGuiParameter("EVAL_TYPE_W1"),
                };
                // SetBinding is called here after the initializer has assigned all of this
                // wrapper's parameter properties.
                ChartIxleLinSetupWrapperW1.SetBinding();
                // Insertion order gives the grid's row order: W1, W2, W3 upper, W3 lower.
                ChartIxleLinSetupWrapperList.Add(ChartIxleLinSetupWrapperW1);
                var ChartIxleLinSetupWrapperW2 = new ChartIxleLinSetupWrapper(dataStruct.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 2, true) {
                    elementIsEnabledparam = dataStruct.getGuiParameter("ENABLE_W2"),
                    wayMinValueParam = dataStruct.getGuiParameter("VALUE_ME_MAX_2"),
                    wayMaxValueParam = dataStruct.getGuiParameter("VALUE_WEVO_2"),
                    forceMinValueParam = dataStruct.getGuiParameter("VALUE_WEBO_2"),
                    forceMaxValueParam = dataStruct.getGuiParameter("VALUE_ME_MIN_2"),
                    toleranceValueParam = dataStruct.getGuiParameter("VALUE_WEVU_2"),
                    orientationValueParam = dataStruct.getGuiParameter("ORIENTATION_W2"),
                    curveType = dataStruct.getGuiParameter("EVAL_TYPE_W2"),
                };
                ChartIxleLinSetupWrapperW2.SetBinding();
                ChartIxleLinSetupWrapperList.Add(ChartIxleLinSetupWrapperW2);

                // W3 is split into an upper and a lower row. The upper row uses ENABLE_UPPER_W3
                // with ME_MAX_3, WEVO_3 and WEBO_3, and sets no tolerance, orientation or curve
                // type parameters.
                var ChartIxleLinSetupWrapperW3U = new ChartIxleLinSetupWrapper(dataStruct.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 3, true) {
                    elementIsEnabledparam = dataStruct.getGuiParameter("ENABLE_UPPER_W3"),
                    wayMinValueParam = dataStruct.getGuiParameter("VALUE_ME_MAX_3"),
                    wayMaxValueParam = dataStruct.getGuiParameter("VALUE_WEVO_3"),
                    forceMinValueParam = dataStruct.getGuiParameter("VALUE_WEBO_3"),
                };
                ChartIxleLinSetupWrapperList.Add(ChartIxleLinSetupWrapperW3U);
                // The lower W3 row mirrors the upper one with ENABLE_LOWER_W3, ME_MIN_3, WEVU_3
                // and WEBU_3. WEBO_3 and WEBU_3 are the W3 parameters switched to "Float" above.
                var ChartIxleLinSetupWrapperW3L = new ChartIxleLinSetupWrapper(dataStruct.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 4, true) {
                    elementIsEnabledparam = dataStruct.getGuiParameter("ENABLE_LOWER_W3"),
                    wayMinValueParam = dataStruct.getGuiParameter("VALUE_ME_MIN_3"),
                    wayMaxValueParam = dataStruct.getGuiParameter("VALUE_WEVU_3"),
                    forceMinValueParam = dataStruct.getGuiParameter("VALUE_WEBU_3"),
                };
                ChartIxleLinSetupWrapperList.Add(ChartIxleLinSetupWrapperW3L);

                // Rechecks the same TORQUE_SOURCE condition, so exactly one pair of columns is
                // visible: current for CURRENT_WRENCH, force for every other value.
                if (this.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) {
                    Force1Column.Visibility = Visibility.Collapsed;
                    Force2Column.Visibility = Visibility.Collapsed;
                    Current1Column.Visibility = Visibility.Visible;
                    Current2Column.Visibility = Visibility.Visible;
                } else {
                    Force1Column.Visibility = Visibility.Visible;
                    Force2Column.Visibility = Visibility.Visible;
                    Current1Column.Visibility = Visibility.Collapsed;
                    Current2Column.Visibility = Visibility.Collapsed;
                }

                // The ObservableCollection notifies the grid of later adds or removes, so rows
                // added to this list after this point also appear in the grid.
                dataGridConfigRenriLorSetup.ItemsSource = ChartIxleLinSetupWrapperList;

                // Binds the combo box's SelectedIndex to the FIND_CYCLES_COUNT number value. The
                // mapping between the stored number and the list index happens in
                // SampleRateToSelectedIndex_1.
                Binding b = dataStruct.getGuiParameter("FIND_CYCLES_COUNT").getBindingNumberValue();
                b.Converter = new SampleRateToSelectedIndex_1();
                SampleRateComboBox.SetBinding(ComboBox.SelectedIndexProperty, b);
            } catch {
            }
        }
    }
}
