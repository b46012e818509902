/*
 * Shows the per-screw step values of one tool in one of five data grids, picked by tool type and
 * torque source, and lets the user read, sort, filter, copy and export them. The tool constructor
 * counts the synchronized chart structures, sets which grid and columns are visible and, when
 * there is something to read and no read is running, starts a read right away.
 * ReadDiagrammButton_Click fills stepValueStructs with one placeholder row per screw, binds the
 * active grid to that collection's default view and queues Chart.ReadChart on the thread pool,
 * passing this control as its state. The sorting, copy and CSV handlers act on whichever grid is
 * active for the tool, and column order and width are read from and written to App.configuration
 * through delegates.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Threading;
using Microsoft.Office.Interop.Excel;      // references="Microsoft.Office.Interop.Excel"
using Microsoft.Win32;
using System.ComponentModel;
using toolmanager.Threads;
using toolmanager.Parameter;
using toolmanager.Frontend.CustomControls;
using System.Collections.ObjectModel;
using System.Windows.Markup;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.Windows.Input;

namespace toolmanager.Frontend
{
    public partial class Statistic : System.Windows.Controls.UserControl {
        /// <summary>
        /// The tool whose data this page shows. The constructor, the read handler and every copy
        /// handler switch on its toolType and read its parameters, so it must be set before any of
        /// them runs.
        /// </summary>
        public Tool tool { get; set; }
        /// <summary>
        /// The row collection that all the grids share. The read handler clears and refills it, the
        /// grids show its default view, and the same instance is handed to the filter window and,
        /// through this control, to Chart.ReadChart.
        /// </summary>
        public ObservableCollection<ChartStepValuesWrapper> stepValueStructs { get; set; }
        /// <summary>
        /// First screw number for a read. The constructor sets it to 0, and a read started by hand
        /// takes it from the count dialog.
        /// </summary>
        public int startScrew { get; set; }
        /// <summary>
        /// Number of rows the read handler creates. The constructor sets it to the number of
        /// synchronized chart structures, and a read started by hand can replace it with end minus
        /// start plus one.
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// Holds the ALL_SCREWS parameter, read from DIAGNOSIS or, for NIET2 and RENRILOR, from
        /// GRAPH_PRIV:0. It stays 0 when the GRAPH_PRIV:0 lookup yields null.
        /// </summary>
        public int absNumber { get; set; }
        /// <summary>
        /// The abort button sets this to SUSPENDED, and the constructor leaves it at the enum's
        /// default. Because it is a public property of the control passed to Chart.ReadChart, it is
        /// the value through which the worker can see that request.
        /// </summary>
        public THREAD_STATE readThreadState { get; set; }
        /// <summary>
        /// Registered as a dependency property so that pageLabel can be a binding target. It shows
        /// "???" until a value is set.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(Statistic), new UIPropertyMetadata("???"));

        public string pageLabel {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        /// <summary>
        /// Only loads the XAML. The tool constructor chains to this one, so the named grids and
        /// buttons exist before it touches them.
        /// </summary>
        public Statistic() {
            InitializeComponent();
        }


        /// <summary>
        /// Sets up the page for one tool. The buttons that start a read, filter or export Excel are
        /// disabled while tool.toolReadActive is true, through an inverted binding. CSV export
        /// replaces Excel export for every tool type except RENRILOR.
        /// </summary>
        public Statistic(Tool tool) : this() {
            this.tool = tool;

            this.pageLabel = "Statistic_Label_0";

            // The collection has to exist before the automatic read further down, because that
            // read clears it and adds to it.
            stepValueStructs = new ObservableCollection<ChartStepValuesWrapper>();

            // The binding source is the tool itself, so whenever toolReadActive changes, the three
            // buttons follow without any code here. The converter turns true into IsEnabled false.
            Binding binding = new Binding("toolReadActive");
            binding.Source = tool;
            binding.Converter = new InverseBooleanConverter();
            ReadDiagrammButton.SetBinding(UIElement.IsEnabledProperty, binding);
            FilterButton.SetBinding(UIElement.IsEnabledProperty, binding);
            ExcelButton.SetBinding(UIElement.IsEnabledProperty, binding);

            // The abort button starts collapsed.
            AbortReadDiagrammButton.Visibility = Visibility.Collapsed;
            if (tool.toolType != TOOL_TYPE.RENRILOR) {
                CSVButton.Visibility = Visibility.Visible;
                ExcelButton.Visibility = Visibility.Collapsed;
            }
           

            // The lock on SyncRoot keeps other code that locks the same object from changing the
            // structures while they are enumerated.
            lock (tool.dataStructsHash.SyncRoot) {
                foreach (DictionaryEntry entry in tool.dataStructsHash) {
                    DataStruct data = (DataStruct)entry.Value;

                    // Example: a synchronized CHART, an unsynchronized GRAPH and a synchronized
                    // GRAPH_PRIV whose OPT_PROG_NUMBER is 3 give count 2. A GRAPH_PRIV whose
                    // OPT_PROG_NUMBER is 0 is never counted, whatever its state.
                    if (data.dataStructName == "CHART" || data.dataStructName == "GRAPH" || 
                        (data.dataStructName == "GRAPH_PRIV" && data.getGuiParameter("OPT_PROG_NUMBER").numberValue != 0))
                        if (data.state == STATE.SYNCRONIZED) count++;
                }
            }//lock(dataStructsHash.SyncRoot) {

            startScrew = 0;

            // Shows exactly one configuration grid for the tool type. The same grouping of tool
            // types returns in the read and copy handlers and has to be kept in step with them.
            switch (tool.toolType) {
                case TOOL_TYPE.PROG3:
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.PANASONIC:
                    absNumber = tool.getParameter("DIAGNOSIS", "ALL_SCREWS").numberValue;
                    // For these tool types, the current grid is used only when TORQUE_SOURCE
                    // equals CURRENT_WRENCH, and the plain grid for any other value.
                    if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) {
                        dataGridConfig.Visibility = Visibility.Collapsed;
                        dataGridConfigCurrent.Visibility = Visibility.Visible;
                    }
                    else {
                        dataGridConfig.Visibility = Visibility.Visible;
                        dataGridConfigCurrent.Visibility = Visibility.Collapsed;
                    }
                    dataGridRenriLorConfig.Visibility = Visibility.Collapsed;
                    dataGridIxleLinStepValues.Visibility = Visibility.Collapsed;
                    break;

                case TOOL_TYPE.IXLELIN:
                    absNumber = tool.getParameter("DIAGNOSIS", "ALL_SCREWS").numberValue;
                    dataGridConfig.Visibility = Visibility.Collapsed;
                    dataGridConfigCurrent.Visibility = Visibility.Collapsed;
                    dataGridRenriLorConfig.Visibility = Visibility.Collapsed;
                    dataGridIxleLinStepValues.Visibility = Visibility.Visible;
                    break;

                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    // If the lookup gives null, getParameter is not called and absNumber keeps 0.
                    if (tool.dataStructsHash["GRAPH_PRIV:0"] != null)
                        absNumber = tool.getParameter("GRAPH_PRIV:0", "ALL_SCREWS").numberValue;
                    dataGridConfig.Visibility = Visibility.Collapsed;
                    dataGridConfigCurrent.Visibility = Visibility.Collapsed;
                    dataGridRenriLorConfig.Visibility = Visibility.Visible;
                    dataGridIxleLinStepValues.Visibility = Visibility.Collapsed;

                    // A DMS value of exactly 1 shows the force column. Any other value, 0
                    // included, shows the current column instead.
                    if (tool.getParameter("TOOLDATAB_PRIV", "DMS").numberValue == 1) {
                        ForceValueColumn.Visibility = Visibility.Visible;
                        CurrentValueColumn.Visibility = Visibility.Collapsed;
                    }
                    else {
                        ForceValueColumn.Visibility = Visibility.Collapsed;
                        CurrentValueColumn.Visibility = Visibility.Visible;
                    }

                    break;

                default:
                    dataGridConfig.Visibility = Visibility.Collapsed;
                    dataGridConfigCurrent.Visibility = Visibility.Collapsed;
                    dataGridRenriLorConfig.Visibility = Visibility.Collapsed;
                    dataGridIxleLinStepValues.Visibility = Visibility.Collapsed;
                    // For an unknown tool type all grids are hidden and construction fails. The
                    // exception leaves the constructor, and the column setup below never runs.
                    throw new Exception("Unbekanntes Werkzeug in Chart(...)");
            }

            // Passing a null sender makes the read handler skip the count dialog and use the count
            // and startScrew set above. Nothing is read when count is 0 or a read is already
            // running.
            if (count > 0 && !tool.toolReadActive)
                ReadDiagrammButton_Click(null, new RoutedEventArgs());


            // initColumns gets getter and setter delegates for column order and width.
            // dataGridConfig and dataGridConfigCurrent are given the same two settings, so both
            // grids share one stored layout.
            dataGridConfig.initColumns(delegate() { return App.configuration.statisticColumnOrder; },
                delegate(int[] value) { App.configuration.statisticColumnOrder = value; },
                delegate() { return App.configuration.statisticColumnWidth; },
                delegate(int[] value) { App.configuration.statisticColumnWidth = value; });

            dataGridConfigCurrent.initColumns(delegate() { return App.configuration.statisticColumnOrder; },
                delegate(int[] value) { App.configuration.statisticColumnOrder = value; },
                delegate() { return App.configuration.statisticColumnWidth; },
                delegate(int[] value) { App.configuration.statisticColumnWidth = value; });

            // The PRIV grid, and each IxleLin grid below, keeps its own order and width settings.
            dataGridRenriLorConfig.initColumns(delegate() { return App.configuration.statisticPRIVColumnOrder; },
                delegate(int[] value) { App.configuration.statisticPRIVColumnOrder = value; },
                delegate() { return App.configuration.statisticPRIVColumnWidth; },
                delegate(int[] value) { App.configuration.statisticPRIVColumnWidth = value; });

            dataGridIxleLinStepValues.initColumns(delegate() { return App.configuration.statisticIxleLinColumnOrder; },
                delegate(int[] value) { App.configuration.statisticIxleLinColumnOrder = value; },
                delegate() { return App.configuration.statisticIxleLinColumnWidth; },
                delegate(int[] value) { App.configuration.statisticIxleLinColumnWidth = value; });

            dataGridIxleLinStepValuesCurrent.initColumns(delegate() { return App.configuration.statisticIxleLinCurrentColumnOrder; },
                delegate(int[] value) { App.configuration.statisticIxleLinCurrentColumnOrder = value; },
                delegate() { return App.configuration.statisticIxleLinCurrentColumnWidth; },
                delegate(int[] value) { App.configuration.statisticIxleLinCurrentColumnWidth = value; });
        }

        /// <summary>
        /// Only records an abort request by changing readThreadState. It does not stop any thread
        /// itself.
        /// </summary>
        private void AbortReadDiagrammButton_Click(object sender, RoutedEventArgs e) {
            this.readThreadState = THREAD_STATE.SUSPENDED;
        }

        /// <summary>
        /// A null sender marks the automatic call from the constructor. Any other sender is a
        /// button click, which may first ask the user for a screw range.
        /// </summary>
        private void ReadDiagrammButton_Click(object sender, RoutedEventArgs e) {
            if (sender != null) { 
                // The dialog is offered only when comThreadActive is FINISHED or RUN. Otherwise
                // count and startScrew keep the values they already had.
                if (tool.comThreadActive == THREAD_STATE.FINISHED || tool.comThreadActive == THREAD_STATE.RUN) {
                    DiagramCountDialog countDialog = new DiagramCountDialog();
                    countDialog.Show();
                    if (countDialog.result == DIALOGRESULT.OK) {
                        // Example: start 5 and end 9 give count 5 and startScrew 5. The values
                        // change only when the dialog result is OK.
                        count = countDialog.EndScrewNumber.numberValue - countDialog.StartScrewNumber.numberValue + 1;
                        startScrew = countDialog.StartScrewNumber.numberValue;
                    }
                }//if(tool.comThreadActive == THREAD_STATE.FINISHED || tool.comThreadActive == THREAD_STATE.RUN) {
            }

            // Any exception while the rows are built or the worker is queued is caught and dropped
            // without a message.
            try {
                if (tool != null) {
                    // GetDefaultView returns the same view each time for the same collection. So
                    // clearing SortDescriptions and Filter here also removes any sorting or filter
                    // in the grids that show this view.
                    stepValueStructs.Clear();
                    ICollectionView view = CollectionViewSource.GetDefaultView(stepValueStructs);
                    view.SortDescriptions.Clear();
                    view.Filter = null;

                    switch (tool.toolType) {
                        case TOOL_TYPE.PROG3:
                        case TOOL_TYPE.TORQBEE:
                        case TOOL_TYPE.ACCUTOOL:
                        case TOOL_TYPE.PROG5:
                        case TOOL_TYPE.TORQUEFOX2:
                        case TOOL_TYPE.OPTIBLIND:
                        case TOOL_TYPE.PANASONIC:
                            // Adds one placeholder wrapper per screw, numbered 1 to count. When
                            // count is 0 the grid stays empty, but the worker is still queued.
                            for (int i = 0; i < count; ++i) {
                                DataStruct chartData = new DataStruct("CHARTSTEP:" + 0.ToString() + ":" + 0.ToString(), null);
                                stepValueStructs.Add(new ChartStepValuesWrapper(i + 1, chartData));//add ChartStepValueStruct
                                chartData.modifyParamDefinitions(tool);
                            }//for(int i = 0; i < count; ++i) {

                            // Both grids get the same view, so a sort made in one also orders the
                            // rows of the other.
                            dataGridConfig.ItemsSource = CollectionViewSource.GetDefaultView(stepValueStructs);
                            dataGridConfigCurrent.ItemsSource = CollectionViewSource.GetDefaultView(stepValueStructs);
                            if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) {
                                dataGridConfig.Visibility = Visibility.Collapsed;
                                dataGridConfigCurrent.Visibility = Visibility.Visible;
                            }
                            else {
                                dataGridConfig.Visibility = Visibility.Visible;
                                dataGridConfigCurrent.Visibility = Visibility.Collapsed;
                            }
                            break;

                        case TOOL_TYPE.IXLELIN:
                            for (int i = 0; i < count; ++i) {
                                DataStruct chartData = new DataStruct("CHARTSTEP:" + 0.ToString() + ":" + 0.ToString(), null);
                                // For IXLELIN the tool-specific parameter definitions are applied
                                // before the row is added. In the branch above they are applied
                                // after the row is added.
                                chartData.modifyParamDefinitions(tool);
                                stepValueStructs.Add(new ChartStepValuesWrapper(i + 1, chartData));//add ChartStepValueStruct
                            }//for(int i = 0; i < count; ++i) {

                            dataGridIxleLinStepValues.ItemsSource = CollectionViewSource.GetDefaultView(stepValueStructs);
                            dataGridIxleLinStepValuesCurrent.ItemsSource = CollectionViewSource.GetDefaultView(stepValueStructs);
                            // For IXLELIN the current grid is used whenever TORQUE_SOURCE is not 1.
                            // This is a different rule from the other tool types, which switch
                            // only on 2.
                            if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue != 1) {
                                dataGridIxleLinStepValues.Visibility = Visibility.Collapsed;
                                dataGridIxleLinStepValuesCurrent.Visibility = Visibility.Visible;
                            }
                            else {
                                dataGridIxleLinStepValues.Visibility = Visibility.Visible;
                                dataGridIxleLinStepValuesCurrent.Visibility = Visibility.Collapsed;
                            }

                            break;

                        // NIET2 and RENRILOR build their rows the same way: GRAPH_PRIV structures
                        // with DMS.LOCAL distribution and no modifyParamDefinitions call. Both
                        // fill the PRIV grid.
                        case TOOL_TYPE.NIET2:
                            for (int i = 0; i < count; ++i) {
                                DataStruct graphData = new DataStruct("GRAPH_PRIV:" + 0.ToString(), null);
                                graphData.dmsDistribution = DMS.LOCAL;
                                stepValueStructs.Add(new ChartStepValuesWrapper(i + 1, graphData));//add ChartStepValueStruct
                            }//for(int i = 0; i < count; ++i) {
                            dataGridRenriLorConfig.ItemsSource = CollectionViewSource.GetDefaultView(stepValueStructs);
                            break;
                        case TOOL_TYPE.RENRILOR:
                            for (int i = 0; i < count; ++i) {
                                DataStruct graphData = new DataStruct("GRAPH_PRIV:" + 0.ToString(), null);
                                graphData.dmsDistribution = DMS.LOCAL;
                                stepValueStructs.Add(new ChartStepValuesWrapper(i + 1, graphData));//add ChartStepValueStruct
                            }//for(int i = 0; i < count; ++i) {
                            dataGridRenriLorConfig.ItemsSource = CollectionViewSource.GetDefaultView(stepValueStructs);
                            break;
                    }
                    // The progress bar is bound to the tool before the worker is queued. The
                    // worker runs off the UI thread and gets this control as its state object,
                    // which gives it stepValueStructs, count, startScrew and readThreadState.
                    App.mainFrame.setBindingToProgressBar(this.tool);
                    ThreadPool.QueueUserWorkItem(new WaitCallback(Chart.ReadChart), this);
                }
            }
            catch (System.Exception ex) {
            }

        }

        /// <summary>
        /// Returns the index of the first sort description on the given property in
        /// dataGridConfig's view, or -1 if there is none. The cast works because the read handler
        /// sets ItemsSource to a default view, and the sorting handler calls this only after
        /// checking that ItemsSource is not null.
        /// </summary>
        private int getSortDescriptorsIndex(string sortPropertyName) {
            for (int i = 0; i < ((CollectionView)this.dataGridConfig.ItemsSource).SortDescriptions.Count; i++) {
                if (((CollectionView)this.dataGridConfig.ItemsSource).SortDescriptions[i].PropertyName == sortPropertyName)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The same search as getSortDescriptorsIndex, but in dataGridConfigCurrent's view. Since
        /// both grids share one view, the two methods see the same list.
        /// </summary>
        private int getSortDescriptorsIndexCurrent(string sortPropertyName) {
            for (int i = 0; i < ((CollectionView)this.dataGridConfigCurrent.ItemsSource).SortDescriptions.Count; i++) {
                if (((CollectionView)this.dataGridConfigCurrent.ItemsSource).SortDescriptions[i].PropertyName == sortPropertyName)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Replaces the DataGrid's own sorting. A click without SHIFT sorts by that column alone. A
        /// click with SHIFT adds the column to the existing order. In both cases the screw number
        /// is kept as the final tie-breaker.
        /// </summary>
        private void dataGridConfig_Sorting(object sender, DataGridSortingEventArgs e) {
            if (this.dataGridConfig.ItemsSource != null) {
                string propertyName = e.Column.SortMemberPath;
                if (!string.IsNullOrEmpty(propertyName)) {
                    // The direction cycles: no direction gives Ascending, Ascending gives
                    // Descending, and Descending gives Ascending.
                    if (e.Column.SortDirection != null)
                        e.Column.SortDirection = (e.Column.SortDirection == System.ComponentModel.ListSortDirection.Descending) ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending;
                    else
                        e.Column.SortDirection = System.ComponentModel.ListSortDirection.Ascending;

                    // Holding SHIFT adds the column to the existing sort order
                    if ((Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift) {
                        ((CollectionView)this.dataGridConfig.ItemsSource).SortDescriptions.Clear();
                    }
                    ((CollectionView)this.dataGridConfig.ItemsSource).SortDescriptions.Add(new SortDescription(propertyName, e.Column.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending));
                }
                // Example: clicking a torque column without SHIFT gives [torque Ascending,
                // ScrewNumberTextValue Ascending]. A SHIFT-click on a second column appends it
                // after those two, and the screw number is not added again because it is already
                // there. A column with an empty SortMemberPath still gets the screw-number sort
                // added if it is missing.
                if (getSortDescriptorsIndex("ScrewNumberTextValue") == -1 && propertyName != "ScrewNumberTextValue") {
                    ((CollectionView)this.dataGridConfig.ItemsSource).SortDescriptions.Add(new SortDescription("ScrewNumberTextValue", ListSortDirection.Ascending));
                }
                ((CollectionView)this.dataGridConfig.ItemsSource).Refresh();
            }
            // Marking the event handled stops the DataGrid from applying its default sort over
            // these descriptions. It is set even when there is no ItemsSource.
            e.Handled = true;
        }

        /// <summary>
        /// Mirrors dataGridConfig_Sorting for dataGridConfigCurrent. Both change the one shared
        /// view.
        /// </summary>
        private void dataGridConfigCurrent_Sorting(object sender, DataGridSortingEventArgs e) {
            if (this.dataGridConfigCurrent.ItemsSource != null) {
                string propertyName = e.Column.SortMemberPath;
                if (!string.IsNullOrEmpty(propertyName)) {
                    if (e.Column.SortDirection != null)
                        e.Column.SortDirection = (e.Column.SortDirection == System.ComponentModel.ListSortDirection.Descending) ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending;
                    else
                        e.Column.SortDirection = System.ComponentModel.ListSortDirection.Ascending;

                    // Holding SHIFT adds the column to the existing sort order
                    if ((Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift) {
                        ((CollectionView)this.dataGridConfigCurrent.ItemsSource).SortDescriptions.Clear();
                    }
                    ((CollectionView)this.dataGridConfigCurrent.ItemsSource).SortDescriptions.Add(new SortDescription(propertyName, e.Column.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending));
                }
                if (getSortDescriptorsIndexCurrent("ScrewNumberTextValue") == -1 && propertyName != "ScrewNumberTextValue") {
                    ((CollectionView)this.dataGridConfigCurrent.ItemsSource).SortDescriptions.Add(new SortDescription("ScrewNumberTextValue", ListSortDirection.Ascending));
                }
                ((CollectionView)this.dataGridConfigCurrent.ItemsSource).Refresh();
            }
            e.Handled = true;
        }


        /// <summary>
        /// The header shows the row's 1-based position in the current display order, not the screw
        /// number. After a sort, row 1 is simply the first row shown.
        /// </summary>
        void dg_LoadingRow(object sender, DataGridRowEventArgs e) {
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        /// <summary>
        /// Resets the two settings that both standard grids share, but re-applies them only to
        /// dataGridConfig. dataGridConfigCurrent keeps its current layout until it is initialized
        /// again.
        /// </summary>
        private void ResetFormat_Click(object sender, RoutedEventArgs e) {
            App.configuration.resetProperty("StatisticColumnOrder");
            App.configuration.resetProperty("StatisticColumnWidth");

            dataGridConfig.initColumns(delegate() { return App.configuration.statisticColumnOrder; },
                delegate(int[] value) { App.configuration.statisticColumnOrder = value; },
                delegate() { return App.configuration.statisticColumnWidth; },
                delegate(int[] value) { App.configuration.statisticColumnWidth = value; });
        }

        /// <summary>
        /// Resets the same shared keys as ResetFormat_Click, but re-applies them only to
        /// dataGridConfigCurrent.
        /// </summary>
        private void ResetFormatCurrent_Click(object sender, RoutedEventArgs e) {
            App.configuration.resetProperty("StatisticColumnOrder");
            App.configuration.resetProperty("StatisticColumnWidth");

            dataGridConfigCurrent.initColumns(delegate() { return App.configuration.statisticColumnOrder; },
                delegate(int[] value) { App.configuration.statisticColumnOrder = value; },
                delegate() { return App.configuration.statisticColumnWidth; },
                delegate(int[] value) { App.configuration.statisticColumnWidth = value; });
        }

        /// <summary>
        /// Resets and re-applies only the PRIV grid's own settings.
        /// </summary>
        private void ResetFormatPriv_Click(object sender, RoutedEventArgs e) {
            App.configuration.resetProperty("StatisticPRIVColumnOrder");
            App.configuration.resetProperty("StatisticPRIVColumnWidth");

            dataGridRenriLorConfig.initColumns(delegate() { return App.configuration.statisticPRIVColumnOrder; },
                delegate(int[] value) { App.configuration.statisticPRIVColumnOrder = value; },
                delegate() { return App.configuration.statisticPRIVColumnWidth; },
                delegate(int[] value) { App.configuration.statisticPRIVColumnWidth = value; });
        }

        /// <summary>
        /// Resets and re-applies only the IxleLin grid's settings. The current variant below has
        /// separate keys.
        /// </summary>
        private void ResetFormatIxleLin_Click(object sender, RoutedEventArgs e) {
            App.configuration.resetProperty("StatisticIxleLinColumnOrder");
            App.configuration.resetProperty("StatisticIxleLinColumnWidth");

            dataGridIxleLinStepValues.initColumns(delegate() { return App.configuration.statisticIxleLinColumnOrder; },
                delegate(int[] value) { App.configuration.statisticIxleLinColumnOrder = value; },
                delegate() { return App.configuration.statisticIxleLinColumnWidth; },
                delegate(int[] value) { App.configuration.statisticIxleLinColumnWidth = value; });
        }

        /// <summary>
        /// Resets and re-applies only the settings of the IxleLin current grid.
        /// </summary>
        private void ResetFormatIxleLinCurrent_Click(object sender, RoutedEventArgs e) {
            App.configuration.resetProperty("StatisticIxleLinCurrentColumnOrder");
            App.configuration.resetProperty("StatisticIxleLinCurrentColumnWidth");

            dataGridIxleLinStepValuesCurrent.initColumns(delegate() { return App.configuration.statisticIxleLinCurrentColumnOrder; },
                delegate(int[] value) { App.configuration.statisticIxleLinCurrentColumnOrder = value; },
                delegate() { return App.configuration.statisticIxleLinCurrentColumnWidth; },
                delegate(int[] value) { App.configuration.statisticIxleLinCurrentColumnWidth = value; });
        }

        /// <summary>
        /// Picks the grid by the same tool-type and torque-source rules that decide which grid is
        /// visible, then copies the current selection with the header row. In effect it does the
        /// same as CopySelectedElementsHeader_Click.
        /// </summary>
        private void CopyElements_Click(object sender, RoutedEventArgs e) {
            DataGrid grid = null;
            switch (tool.toolType) {
                case TOOL_TYPE.PROG3:
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.PANASONIC:
                    if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) {
                        grid = dataGridConfigCurrent;
                    }
                    else {
                        grid = dataGridConfig;
                    }
                    break;

                case TOOL_TYPE.IXLELIN:
                    if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue != 1) {
                        grid = dataGridIxleLinStepValuesCurrent;
                    }
                    else {
                        grid = dataGridIxleLinStepValues;
                    }
                    break;

                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    grid = dataGridRenriLorConfig;
                    break;

                default:
                    throw new System.Exception("Unbekanntes Werkzeug in Chart(...)");
            }
            if (grid != null) {
                grid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                // Running Copy with the grid as target copies its selected cells in the
                // ClipboardCopyMode set just before.
                ApplicationCommands.Copy.Execute(null, grid);
            }
        }

        /// <summary>
        /// Alle Zellen ohne Header
        /// </summary>
        private void CopyAllElements_Click(object sender, RoutedEventArgs e) {

            DataGrid grid = null;
            switch (tool.toolType) {
                case TOOL_TYPE.PROG3:
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.PANASONIC:
                    if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) {
                        grid = dataGridConfigCurrent;
                    }
                    else {
                        grid = dataGridConfig;
                    }
                    break;

                case TOOL_TYPE.IXLELIN:
                    if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue != 1) {
                        grid = dataGridIxleLinStepValuesCurrent;
                    }
                    else {
                        grid = dataGridIxleLinStepValues;
                    }
                    break;

                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    grid = dataGridRenriLorConfig;
                    break;

                default:
                    throw new System.Exception("Unbekanntes Werkzeug in Chart(...)");
            }
            if (grid != null) {
                // Selects every cell, copies without the header row and then clears the selection.
                // Any selection the user made beforehand is lost.
                grid.SelectAll();
                grid.ClipboardCopyMode = DataGridClipboardCopyMode.ExcludeHeader;
                ApplicationCommands.Copy.Execute(null, grid);
                grid.UnselectAll();
            }
        }

        /// <summary>
        /// Ausgewählte Zellen ohne Header
        /// </summary>
        private void CopySelectedElements_Click(object sender, RoutedEventArgs e) {

            DataGrid grid = null;
            switch (tool.toolType) {
                case TOOL_TYPE.PROG3:
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.PANASONIC:
                    if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) {
                        grid = dataGridConfigCurrent;
                    }
                    else {
                        grid = dataGridConfig;
                    }
                    break;

                case TOOL_TYPE.IXLELIN:
                    if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue != 1) {
                        grid = dataGridIxleLinStepValuesCurrent;
                    }
                    else {
                        grid = dataGridIxleLinStepValues;
                    }
                    break;

                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    grid = dataGridRenriLorConfig;
                    break;

                default:
                    // An unknown tool type throws out of the click handler, as in the other copy
                    // handlers.
                    throw new System.Exception("Unbekanntes Werkzeug in Chart(...)");
            }

            if (grid != null) {
                // Copies only what the user has selected, without the header row, and leaves the
                // selection as it is.
                grid.ClipboardCopyMode = DataGridClipboardCopyMode.ExcludeHeader;
                ApplicationCommands.Copy.Execute(null, grid);
            }
        }


        /// <summary>
        /// Alle Zellen inkl. Header
        /// </summary>
        private void CopyAllElementsHeader_Click(object sender, RoutedEventArgs e) {

            DataGrid grid = null;
            switch (tool.toolType) {
                case TOOL_TYPE.PROG3:
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.PANASONIC:
                    if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) {
                        grid = dataGridConfigCurrent;
                    }
                    else {
                        grid = dataGridConfig;
                    }
                    break;

                case TOOL_TYPE.IXLELIN:
                    if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue != 1) {
                        grid = dataGridIxleLinStepValuesCurrent;
                    }
                    else {
                        grid = dataGridIxleLinStepValues;
                    }
                    break;

                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    grid = dataGridRenriLorConfig;
                    break;

                default:
                    throw new System.Exception("Unbekanntes Werkzeug in Chart(...)");
            }
            if (grid != null) {
                // Selects every cell, copies with the header row and then clears the selection.
                // Any selection the user made beforehand is lost.
                grid.SelectAll();
                grid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, grid);
                grid.UnselectAll();
            }
        }

        /// <summary>
        /// Ausgewählte Zellen inkl. Header
        /// </summary>
        private void CopySelectedElementsHeader_Click(object sender, RoutedEventArgs e) {

            DataGrid grid = null;
            switch (tool.toolType) {
                case TOOL_TYPE.PROG3:
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.PANASONIC:
                    if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) {
                        grid = dataGridConfigCurrent;
                    }
                    else {
                        grid = dataGridConfig;
                    }
                    break;

                case TOOL_TYPE.IXLELIN:
                    if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue != 1) {
                        grid = dataGridIxleLinStepValuesCurrent;
                    }
                    else {
                        grid = dataGridIxleLinStepValues;
                    }
                    break;

                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    grid = dataGridRenriLorConfig;
                    break;

                default:
                    throw new System.Exception("Unbekanntes Werkzeug in Chart(...)");
            }
            if (grid != null) {
                // Copies only what the user has selected, with the header row, and leaves the
                // selection as it is.
                grid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, grid);
            }
        }

        /// <summary>
        /// Starts Excel, adds a workbook with only its first sheet left and
        /// offers to save it as .xls. Any error is swallowed. Excel is quit in all cases, including
        /// after the early return.
        /// </summary>
        private void ExcelButtonClick(object sender, System.Windows.RoutedEventArgs e) {
            // Declared outside the try block so that the finally block can quit Excel whatever
            // happened.
            Microsoft.Office.Interop.Excel.Application excelApp = null;

            try {
                // Create a new excelApp instance
                excelApp = new Microsoft.Office.Interop.Excel.Application();

                // Make the application visible to the user
                excelApp.Visible = true;
                excelApp.ScreenUpdating = true;
                // Add a new workbook

                int count = excelApp.Workbooks.Count;

                Workbook workbook = excelApp.Workbooks.Add(System.Reflection.Missing.Value);
                // Sheets is 1-based. Deleting index 2 twice removes the second sheet and then the
                // sheet that moved into its place.
                Worksheet sheet = (Worksheet)workbook.Sheets[1];
                ((Worksheet)workbook.Sheets[2]).Delete();
                ((Worksheet)workbook.Sheets[2]).Delete();

                SaveFileDialog dialog = new SaveFileDialog();
                dialog.FileName = "Liste.xls";
                dialog.Filter = "*.xls|*.xls";
                // The workbook is saved only when the user confirms the dialog. Close with true
                // saves it under the chosen name. If the dialog is cancelled, nothing is written.
                if (dialog.ShowDialog() == true)
                    workbook.Close(true, dialog.FileName, Type.Missing);

                // Returning inside the try block still runs the finally block, so Excel is quit on
                // this path too.
                return;
            }
            catch (Exception ex) {
                // The exception message is captured but never shown or logged.
                string message = ex.Message;
            }
            finally {
                // excelApp is null only when creating the Excel application failed. In every other
                // case Quit runs on success, on cancel and on error.
                if (excelApp != null) {
                    ((Microsoft.Office.Interop.Excel._Application)excelApp).Quit();
                }
            }
        }

        /// <summary>
        /// The filter window gets the very collection the grids show, not a copy. Show does not
        /// block, so this page stays usable while the window is open.
        /// </summary>
        private void FilterButtonClick(object sender, System.Windows.RoutedEventArgs e) {
            StatisticFilter filter = new StatisticFilter(tool, stepValueStructs);
            filter.Show();
        }

        private void CSVButtonClick(object sender, RoutedEventArgs e) {
            try {
                // Export happens only when rows exist. A null or empty collection makes the click
                // do nothing.
                if (this.stepValueStructs != null && this.stepValueStructs.Count > 0) {
                    DataGrid grid = null;
                    // Exports the first visible grid in this fixed order.
                    if (dataGridConfig.Visibility == Visibility.Visible)
                        grid = dataGridConfig;
                    else if (dataGridConfigCurrent.Visibility == Visibility.Visible)
                        grid = dataGridConfigCurrent;
                    else if (dataGridRenriLorConfig.Visibility == Visibility.Visible)
                        grid = dataGridRenriLorConfig;
                    else if (dataGridIxleLinStepValues.Visibility == Visibility.Visible)
                        grid = dataGridIxleLinStepValues;
                    else if (dataGridIxleLinStepValuesCurrent.Visibility == Visibility.Visible)
                        grid = dataGridIxleLinStepValuesCurrent;

                    // Exceptions from the CSV generation, or from choosing the grid, are caught by
                    // the empty catch below and not reported.
                    if (grid != null)
                        CSVFunctions.generateCSVFromStatistic(grid);
                }
            }
            catch {
            }
        }

    }
}
