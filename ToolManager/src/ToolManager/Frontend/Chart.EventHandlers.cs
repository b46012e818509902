/*
 * Handles the chart view's events: switching overlay (superposition) mode, redrawing the diagram
 * when the list selection or checkboxes change, filtering, exporting to Excel or CSV, resetting
 * grid column layouts and toggling labels. Most paths end in ScrewsListBox_SelectionChanged. It
 * maps each list entry to its graph DataStruct through getDataStructFromScrewsListBoxItem, queues
 * background calculations for graphs that are not yet COMPLETE, then draws the checked overlays
 * first and the selected entry last. The overlay settings superPosMethod and superPosStep live on
 * the Chart and are copied into each GraphCalculatedData. Resetting that object's status to READY
 * makes the next redraw calculate it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Threading;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;
using toolmanager.Threads;

namespace toolmanager.Frontend
{
    public partial class Chart : UserControl
    {
        // notwendig, damit beim Wechsel von "showDiagram = false" -> "showDiagram = true" der geladene Chart angezeigt wird
        private static void chartModeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the affected Chart instance comes from the
            // DependencyObject argument. Only a superPosOn change runs the branches below, but the
            // redraw at the end runs for every property routed to this callback.
            Chart chart = (Chart)obj;
            if (e.Property.Name == "superPosOn")
            {
                // Turning overlay on: nutrunner tools first ask for the overlay method and step
                // through SuperposSelectionPage. Every tool type then shows and checks all list
                // checkboxes.
                if ((bool)e.NewValue)
                {
                    ICollectionView collectionView = CollectionViewSource.GetDefaultView(chart.chartsList);
                    // This tool list is the nutrunner set handled by calcDiagramNutrunner. The
                    // same list appears in getDataStructFromScrewsListBoxItem and in
                    // ScrewsListBox_SelectionChanged, so a new nutrunner type must be added in
                    // each place.
                    if (chart.tool.toolType == TOOL_TYPE.ACCUTOOL || chart.tool.toolType == TOOL_TYPE.PROG3 || chart.tool.toolType == TOOL_TYPE.TORQBEE ||
                        chart.tool.toolType == TOOL_TYPE.PROG5 || chart.tool.toolType == TOOL_TYPE.IXLELIN ||
                        chart.tool.toolType == TOOL_TYPE.TORQUEFOX2 || chart.tool.toolType == TOOL_TYPE.OPTIBLIND || chart.tool.toolType == TOOL_TYPE.PANASONIC) //Nutrunner
                    {
                        // The page gets the current view of chartsList, so it sees the same
                        // filtered entries that the list box shows. new_Chart(tool) tells it which
                        // chart format the tool uses.
                        SuperposSelectionPage superposSelect = new SuperposSelectionPage(collectionView, new_Chart(chart.tool));
                        superposSelect.Show();

                        // Cached graphs are invalidated only when the chosen method or step
                        // differs from the current one. Unchanged settings keep already COMPLETE
                        // graphs and avoid recalculating them.
                        if (chart.superPosMethod != superposSelect.superPosMethod || chart.superPosStep != superposSelect.superPosStep)
                        {
                            chart.superPosMethod = superposSelect.superPosMethod;
                            chart.superPosStep = superposSelect.superPosStep;

                            foreach (ChartStepValuesWrapper item in chart.chartsList)
                            {
                                // The lookup returns null when the key or parameter is missing,
                                // and entries that were never opened have no optionalDataGraph
                                // yet. The null checks skip both cases.
                                DataStruct element = getDataStructFromScrewsListBoxItem(chart, item);
                                if (element != null && (GraphCalculatedData)element.optionalDataGraph != null) // da nicht alle Element schon eingeklappt sein müessen 
                                {
                                    ((GraphCalculatedData)element.optionalDataGraph).status = THREAD_STATE.READY;
                                    ((GraphCalculatedData)element.optionalDataGraph).offsetMethod = chart.superPosMethod;
                                    ((GraphCalculatedData)element.optionalDataGraph).offsetStep = chart.superPosStep;
                                }
                            }
                        }

                        chart.superPosMethod = superposSelect.superPosMethod;
                        chart.superPosStep = superposSelect.superPosStep;

                        // An OK_ABBR result from the page turns overlay mode back off.
                        if (superposSelect.Result == DIALOGRESULT.OK_ABBR)
                        {
                            chart.superPosOn = false;

                        }
                    }

                    // Each entry gets a visible, checked checkbox, so all entries start out as
                    // part of the overlay.
                    foreach (ChartStepValuesWrapper item in chart.chartsList)
                    {
                        item.checkBoxVisibility = Visibility.Visible;
                        item.checkBoxIsChecked = true;
                    }

                    
                }
                else
                {
                    // Turning overlay off hides and clears every checkbox. Method NONE and step 0
                    // are then written into each nutrunner graph with status READY, so the next
                    // redraw calculates the curves again without an offset.
                    foreach (ChartStepValuesWrapper item in chart.chartsList)
                    {
                        item.checkBoxVisibility = Visibility.Collapsed;
                        item.checkBoxIsChecked = false;
                    }
                    chart.superPosMethod = SUPERPOS_METHOD.NONE;
                    chart.superPosStep = 0;
                    ICollectionView collectionView = CollectionViewSource.GetDefaultView(chart.chartsList);
                    if (chart.tool.toolType == TOOL_TYPE.ACCUTOOL || chart.tool.toolType == TOOL_TYPE.PROG3 || chart.tool.toolType == TOOL_TYPE.TORQBEE ||
                        chart.tool.toolType == TOOL_TYPE.PROG5 || chart.tool.toolType == TOOL_TYPE.IXLELIN ||
                        chart.tool.toolType == TOOL_TYPE.TORQUEFOX2 || chart.tool.toolType == TOOL_TYPE.OPTIBLIND || chart.tool.toolType == TOOL_TYPE.PANASONIC) //Nutrunner
                    {
                        foreach (ChartStepValuesWrapper item in chart.chartsList)
                        {
                            DataStruct element = getDataStructFromScrewsListBoxItem(chart, item);
                            if (element != null && (GraphCalculatedData)element.optionalDataGraph != null) // da nicht alle Element schon eingeklappt sein müessen 
                            {
                                ((GraphCalculatedData)element.optionalDataGraph).status = THREAD_STATE.READY;
                                ((GraphCalculatedData)element.optionalDataGraph).offsetMethod = chart.superPosMethod;
                                ((GraphCalculatedData)element.optionalDataGraph).offsetStep = chart.superPosStep;
                            }
                        }
                    }

                }
                
            }
            // The timestamp uses hours, minutes, seconds and milliseconds, e.g. "[14:03:07.512]",
            // so trace lines from the redraw steps can be timed against each other.
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "]  chartModeChangedCallback");
            // Redraws at once with the new mode. The event args are passed as null because the
            // handler never reads them, but the sender must be the ListBox, which the handler
            // casts.
            chart.ScrewsListBox_SelectionChanged(chart.ScrewsListBox, null);



        }

        /// <summary>
        /// Finds the graph data for one list entry. The key is a prefix chosen by tool type plus
        /// the entry's OPT_PROG_NUMBER, e.g. program 7 on a nutrunner gives "CHART:7" in the older
        /// chart format or "GRAPH:7" when new_Chart is true, and "GRAPH_PRIV:7" on a rivet tool.
        /// Any failure during the lookup is caught and logged, and null is returned.
        /// </summary>
        private static DataStruct getDataStructFromScrewsListBoxItem(Chart chart, ChartStepValuesWrapper listElement)
        {
            DataStruct data = null;

            switch (chart.tool.toolType)
            {
                case TOOL_TYPE.PROG3:
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.IXLELIN:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.PANASONIC:
                    // new_Chart(tool) selects between the two key formats that nutrunner graphs
                    // are stored under.
                    if (!new_Chart(chart.tool))
                    {
                        try
                        {
                            data = (DataStruct)chart.tool.dataStructsHash["CHART:" + listElement.dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString()];
                        }
                        catch
                        {
                            Trace.WriteLine("Upps!");
                        }
                    }
                    else
                    {
                        try
                        {
                            data = (DataStruct)chart.tool.dataStructsHash["GRAPH:" + listElement.dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString()];
                        }
                        catch
                        {
                            Trace.WriteLine("Upps!");
                        }
                    }
                    break;
                // NIET2 and RENRILOR entries have a single key format.
                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    try
                    {
                        data = (DataStruct)chart.tool.dataStructsHash["GRAPH_PRIV:" + listElement.dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString()];
                    }
                    catch
                    {
                        Trace.WriteLine("Upps!");
                    }
                    break;
                // Tool types not listed, such as TCB, MV3, SHORTY and TC_SMALL, throw instead of
                // returning null. Callers must therefore only reach this method for nutrunner or
                // rivet tools.
                default:
                    throw new Exception("Unbekanntes Werkzeug in Chart.ScrewsListBox_SelectionChanged(...)");
            }

            return data;

        }

        /// <summary>
        /// Rebuilds the whole diagram from the list state. In overlay mode every checked,
        /// synchronized entry is drawn first with an increasing index starting at 0. The selected
        /// entry is drawn last with the next index and the flag true, and its values are filled
        /// into the tables.
        /// </summary>
        private void ScrewsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "]  ScrewsListBox_SelectionChanged(...) beginnt");
            // im Falle eines SelectionChanged-Evenst immer die Diagrammdarstellung neu prüfen 
            ListBox listBox_local = (ListBox)sender;

            // Counts the curves already drawn. Index 0 marks the first, base curve, and higher
            // values mark the overlays drawn on top of it.
            int superPosCount_local = 0; // es wird hierdurch die 1. Diagrammstruktur von den nachfolgenden überlagerten unterschieden

            // Die Aufbereitung kann mehrere Millisekunde dauern, somit Auswirkungen auf den Thread, der Renriloret-Steps generiert
            // Daher Updates auf Charts-Element temporär ausschalten
            try
            {
                // Series updates are suspended and the PostPaint handler is detached while curves
                // are added. The end of the method resumes updates, reattaches the handler and
                // calls Update, outside the main try block, so this happens even when drawing
                // throws.
                this.ChartControl.mainChart.Series.SuspendUpdates();
                this.ChartControl.mainChart.PostPaint -= ChartControl.mainChart_PostPaint;
            }
            catch
            {
                Trace.WriteLine("Problem beim Ereignishändlerentfernung");
            }

            // The default layout shows the chart and value tables. The REAL_FAIL check further
            // down may swap this for the scan panel.
            this.ChartControl.Visibility = System.Windows.Visibility.Visible;
            this.NIO_ScanStackPanel.Visibility = System.Windows.Visibility.Hidden;
            this.ValuesScrollViewer.Visibility = System.Windows.Visibility.Visible;
            ValueSwitchStackPanel.Visibility = Visibility.Visible;
            try
            {
                // First pass: queue a background calculation for every synchronized entry whose
                // graph is not COMPLETE, checked or not. Entries without a graph object get a new
                // one in state READY first.
                if (this.superPosOn)
                {
                    for (int i = 0; i < this.ScrewsListBox.Items.Count; i++)
                    {
                        DataStruct element = getDataStructFromScrewsListBoxItem(this, (ChartStepValuesWrapper)listBox_local.Items[i]);

                        if (element != null && element.state == STATE.SYNCRONIZED)
                        {
                            if (element.optionalDataGraph == null)
                            {
                                element.optionalDataGraph = new GraphCalculatedData(tool);
                                ((GraphCalculatedData)element.optionalDataGraph).status = THREAD_STATE.READY;
                            }

                            if (((GraphCalculatedData)element.optionalDataGraph).status != THREAD_STATE.COMPLETE)
                            {
                                // Rivet and nutrunner tools use different calculation routines.
                                // Each runs on a thread pool thread and receives the DataStruct as
                                // its state argument.
                                if (this.tool.toolType == TOOL_TYPE.RENRILOR ||
                                this.tool.toolType == TOOL_TYPE.NIET2)
                                {
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(ChartMaths.calcDiagramRivet), element);
                                }
                                if (tool.toolType == TOOL_TYPE.ACCUTOOL || tool.toolType == TOOL_TYPE.PROG3 || tool.toolType == TOOL_TYPE.TORQBEE ||
                                tool.toolType == TOOL_TYPE.PROG5 || tool.toolType == TOOL_TYPE.IXLELIN ||
                                tool.toolType == TOOL_TYPE.TORQUEFOX2 || tool.toolType == TOOL_TYPE.OPTIBLIND || tool.toolType == TOOL_TYPE.PANASONIC)
                                {
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(ChartMaths.calcDiagramNutrunner), element);
                                }
                            }
                        }
                    }
                    Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "]  ScrewsListBox_SelectionChanged(...) Math-Treads initialisiert");
                    // Second pass: draw only the checked, synchronized entries. This happens right
                    // after queuing, and drawing does not wait here for the queued calculations.
                    for (int i = 0; i < this.ScrewsListBox.Items.Count; i++)
                    {
                        if (((ChartStepValuesWrapper)listBox_local.Items[i]).checkBoxIsChecked == true)
                        {
                            DataStruct element = getDataStructFromScrewsListBoxItem(this, (ChartStepValuesWrapper)listBox_local.Items[i]);

                            if (element != null && element.state == STATE.SYNCRONIZED)
                            {
                                drawDiagram(element, superPosCount_local, false);
                                superPosCount_local++;
                            }
                        }
                    }
                }


                Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "]  ScrewsListBox_SelectionChanged(...) Alle überlagerten darstellen ");

                // SelectedIndex is -1 when nothing is selected, e.g. after overlay changes while
                // the list is empty. In that case only the overlays drawn above remain.
                if (listBox_local.SelectedIndex != -1)
                {
                    DataStruct selectedData = getDataStructFromScrewsListBoxItem(this, (ChartStepValuesWrapper)listBox_local.SelectedItems[0]);
                    if (selectedData != null && selectedData.state == STATE.SYNCRONIZED)
                    {
                        // IXLELIN step data is adjusted before drawing. In the new chart format
                        // there is one more step entry than STEPS_COUNT: a STEPS_COUNT of 3
                        // updates CHARTSTEP:abs:0 to CHARTSTEP:abs:3 (four entries), while the
                        // older format updates 0 to 2.
                        if (tool.toolType == TOOL_TYPE.IXLELIN)
                        {
                            int steps;

                            if (new_Chart(tool))
                            {
                                steps = selectedData.getGuiParameter("STEPS_COUNT").numberValue + 1;
                            }
                            else
                            {
                                steps = selectedData.getGuiParameter("STEPS_COUNT").numberValue;
                            }

                            int absNumber = selectedData.getGuiParameter("SCREW_ABS_NUMBER").numberValue;
                            for (int i = 0; i < steps; i++)
                            {
                                ((DataStruct)this.tool.dataStructsHash["CHARTSTEP:" + absNumber.ToString() + ":" + i.ToString()]).modifyParamDefinitions(tool);
                            }
                        }

                        // && binds tighter than ||, so the selected entry is drawn when overlay is
                        // off, or when overlay is on and its checkbox is checked.
                        if (superPosOn && ((ChartStepValuesWrapper)listBox_local.SelectedItems[0]).checkBoxIsChecked == true || !superPosOn)
                        {

                            // The selected entry may not have been part of the first pass, e.g.
                            // when overlay is off, so it gets its own graph object and calculation
                            // here.
                            if (selectedData.optionalDataGraph == null)
                            {
                                selectedData.optionalDataGraph = new GraphCalculatedData(tool);
                                ((GraphCalculatedData)selectedData.optionalDataGraph).status = THREAD_STATE.READY;
                            }

                            if (((GraphCalculatedData)selectedData.optionalDataGraph).status != THREAD_STATE.COMPLETE)
                            {

                                if (this.tool.toolType == TOOL_TYPE.RENRILOR ||
                                this.tool.toolType == TOOL_TYPE.NIET2)
                                {
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(ChartMaths.calcDiagramRivet), selectedData);
                                }
                                if (tool.toolType == TOOL_TYPE.ACCUTOOL || tool.toolType == TOOL_TYPE.PROG3 || tool.toolType == TOOL_TYPE.TORQBEE ||
                                tool.toolType == TOOL_TYPE.PROG5 || tool.toolType == TOOL_TYPE.IXLELIN ||
                                tool.toolType == TOOL_TYPE.TORQUEFOX2 || tool.toolType == TOOL_TYPE.OPTIBLIND || tool.toolType == TOOL_TYPE.PANASONIC)
                                {
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(ChartMaths.calcDiagramNutrunner), selectedData);
                                }
                            }
                            Trace.WriteLine("drawDiagram(...)");
                            if (tool.toolType == TOOL_TYPE.ACCUTOOL || tool.toolType == TOOL_TYPE.PROG3 || tool.toolType == TOOL_TYPE.TORQBEE ||
                                tool.toolType == TOOL_TYPE.PROG5 || tool.toolType == TOOL_TYPE.IXLELIN ||
                                tool.toolType == TOOL_TYPE.TORQUEFOX2 || tool.toolType == TOOL_TYPE.OPTIBLIND || tool.toolType == TOOL_TYPE.PANASONIC)
                            {
                                int absNumber = selectedData.getGuiParameter("SCREW_ABS_NUMBER").numberValue;
                                // The scan check runs only when no overlay curves were drawn
                                // before the selection.
                                if (superPosCount_local == 0)
                                {
                                    // Masking with Int32.MinValue tests only the highest bit of
                                    // REAL_FAIL in step 0. For example, 0x80000001 gives a
                                    // non-zero result, which hides the chart and value tables and
                                    // shows the scan panel instead.
                                    if ((((toolmanager.Parameter.DataStruct)this.tool.dataStructsHash["CHARTSTEP:" + absNumber.ToString() + ":" + 0.ToString()]).getGuiParameter("REAL_FAIL").numberValue & Int32.MinValue) != 0)
                                    {
                                        this.ChartControl.Visibility = System.Windows.Visibility.Hidden;
                                        this.NIO_ScanStackPanel.Visibility = System.Windows.Visibility.Visible;
                                        this.ValuesScrollViewer.Visibility = System.Windows.Visibility.Hidden;
                                        ValueSwitchStackPanel.Visibility = Visibility.Hidden;
                                    }

                                }
                            }

                            // With overlays present, the selected curve takes the next free index
                            // after them. Otherwise it is drawn as the base curve with index 0.
                            // The flag true marks the selected curve, where overlays were drawn
                            // with false.
                            if (superPosCount_local != 0)
                            {

                                drawDiagram(selectedData, superPosCount_local, true); // abwärtskomp., aus alten tools tauchen auch SuperPosen auf

                            }
                            else
                            {
                                drawDiagram(selectedData, 0, true);
                            }
                        }
                        // The value tables are filled for the selected entry even when an
                        // unchecked selection in overlay mode was not drawn.
                        filldataDiagramm(selectedData);
                    }
                    else
                    {
                        // hier rein gehen, wenn ein verarbeiteter Schrauber einfach an- bzw ausgeklappt wird
                        // (z.B. mit dem Mausrad)
                        Trace.WriteLine("drawDiagram(...), Diagramm-Struktur" + chartsList[listBox_local.SelectedIndex].ScrewNumberTextValue + "fehlt"); // ende Anzeigen-Natrunner
                    }
                }
                Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "]  ScrewsListBox_SelectionChanged(...) obere darstellen ");
            }
            catch
            {
                // Any exception during preparation or drawing is only traced, so the chart update
                // calls below still run.
                Trace.WriteLine("hier");
            }

            this.ChartControl.mainChart.Series.ResumeUpdates();
            this.ChartControl.mainChart.PostPaint += ChartControl.mainChart_PostPaint;
            this.ChartControl.mainChart.Update();
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "]  ScrewsListBox_SelectionChanged(...) ende ");
            Trace.WriteLine("hier");
        }

        //EXCEL PROGRAMM-GENERIERUNG
        private void ExcelButtonClick(object sender, RoutedEventArgs e)
        {
            // Exports need a selected entry, even in overlay mode where the checked entries are
            // exported.
            if (this.ScrewsListBox.SelectedIndex != -1)
            {
                List<toolmanager.Parameter.DataStruct> datastructList = new List<toolmanager.Parameter.DataStruct>();
                switch (this.tool.toolType)
                {
                    // These tool types have no diagram export, so nothing happens for them.
                    case TOOL_TYPE.TCB:
                    case TOOL_TYPE.MV3:
                    case TOOL_TYPE.SHORTY:
                    case TOOL_TYPE.TC_SMALL:


                        break;
                    case TOOL_TYPE.PROG3:
                    case TOOL_TYPE.TORQBEE:
                    case TOOL_TYPE.ACCUTOOL:
                    case TOOL_TYPE.PROG5:
                    case TOOL_TYPE.IXLELIN:
                    case TOOL_TYPE.TORQUEFOX2:
                    case TOOL_TYPE.OPTIBLIND:
                    case TOOL_TYPE.PANASONIC:
                        // Without overlay, only the selected entry is exported. With overlay,
                        // every checked entry is exported in list order.
                        if (!this.superPosOn)
                        {
                            datastructList.Add(getDataStructFromScrewsListBoxItem(this, (ChartStepValuesWrapper)this.ScrewsListBox.SelectedItems[0]));
                        }
                        else
                        {
                            for(int i = 0; i < ScrewsListBox.Items.Count; i++)
                            {
                                if(((ChartStepValuesWrapper)this.ScrewsListBox.Items[i]).checkBoxIsChecked)
                                {
                                    datastructList.Add(getDataStructFromScrewsListBoxItem(this, (ChartStepValuesWrapper)this.ScrewsListBox.Items[i]));
                                }
                            }
                        }
                        // The export is skipped when no entry was checked.
                        if (datastructList.Count > 0)
                        {
                            ExcelFunctions.generateExcelFromDiagram(tool, datastructList);
                            
                        }
                        break;
                    case TOOL_TYPE.NIET2:
                    case TOOL_TYPE.RENRILOR:
                        if (!this.superPosOn)
                        {
                            // Rivet exports look up GRAPH_PRIV: by the displayed screw number text
                            // of the entry, not by program number. In overlay mode, every listed
                            // entry is exported, whether or not it is checked.
                            datastructList.Add((DataStruct)this.tool.dataStructsHash["GRAPH_PRIV:" + ((ChartStepValuesWrapper)this.ScrewsListBox.SelectedItems[0]).ScrewNumberTextValue]);
                        }
                        else
                        {

                            for (int i = 0; i < this.ScrewsListBox.Items.Count; i++)
                            {
                                datastructList.Add((DataStruct)this.tool.dataStructsHash["GRAPH_PRIV:" + ((ChartStepValuesWrapper)this.ScrewsListBox.Items[i]).ScrewNumberTextValue]);
                                
                            }
                        }
                        // The rivet export uses its own routine, separate from the nutrunner
                        // export.
                        ExcelFunctions.generateExcelFromDiagramPRIV(this.tool, datastructList);

                        break;
                }
            }

        }

        //Notwendig, damit beim Wechsel von "showLabels = false" -> "showLabels = true" die geladenen Label angezeigt werden
        private static void showLabelsChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Sets every annotation's visibility to the new bool value, so toggling the property
            // shows or hides all labels at once without redrawing the series.
            Chart chart = (Chart)obj;
            foreach (System.Windows.Forms.DataVisualization.Charting.Annotation annotation in chart.ChartControl.mainChart.Annotations)
            {
                annotation.Visible = (Boolean)e.NewValue;
            }
        }

        private void FilterButtonClick(object sender, RoutedEventArgs e)
        {
            
            // The filter page receives chartsList and the tool. The outcome is read from its
            // result field after Show returns.
            StatisticFilter statisticFilter = new StatisticFilter(tool, this.chartsList);
            statisticFilter.Show();

            // Result OK means the filter was applied. Overlay is allowed only when every visible
            // entry after filtering belongs to the same program. An empty view counts as
            // overlayable.
            if (statisticFilter.result == DIALOGRESULT.OK)
            {
                ICollectionView collectionView = CollectionViewSource.GetDefaultView(chartsList);
                bool unsuperposeable = true;
                int program = -1;
                foreach (ChartStepValuesWrapper item in collectionView)
                {
                    if (program == -1)
                    {
                        program = item.Program;
                    }
                    if (program != item.Program)
                    {
                        unsuperposeable = false;
                    }
                }
                // Entries visible after filtering get checkboxes shown and checked only when they
                // all share one program. Otherwise their checkboxes are hidden and cleared, and
                // the overlay button is disabled.
                foreach (ChartStepValuesWrapper item in collectionView)
                {

                    item.checkBoxVisibility = unsuperposeable == true ? Visibility.Visible : Visibility.Collapsed;
                    item.checkBoxIsChecked = unsuperposeable == true ? true : false;
                }
                SuperPosPowerButton.IsEnabled = unsuperposeable == true ? true : false;
                // Overlay mode is switched off when the filtered entries mix programs.
                if (this.superPosOn && !unsuperposeable)
                {
                    this.superPosOn = false;
                }

                // Selecting the last entry goes through the dispatcher at DataBind priority, so
                // pending work of higher priority, such as the render refresh for the filtered
                // view, is handled before the selection is set. The selection change then raises
                // ScrewsListBox_SelectionChanged.
                Dispatcher.Invoke(DispatcherPriority.DataBind,
                new Action(
                delegate()
                {
                    if (this.ScrewsListBox.Items.Count != 0 )
                    {
                        this.ScrewsListBox.SelectedIndex = this.ScrewsListBox.Items.Count-1;
                    }

                }));

            }
            else
            {
                // Any other result disables the overlay button, turns overlay off and clears and
                // hides every checkbox in the current view.
                SuperPosPowerButton.IsEnabled = false;
                superPosOn = false;
                ICollectionView collectionView = CollectionViewSource.GetDefaultView(chartsList);
                foreach (ChartStepValuesWrapper item in collectionView)
                {

                    item.checkBoxVisibility = Visibility.Collapsed;
                    item.checkBoxIsChecked = false;
                }
            }
        }

        private void dg_LoadingRow(object sender, DataGridRowEventArgs e)
{
    // Row headers are numbered from 1: the row at index 0 shows "1".
    e.Row.Header = (e.Row.GetIndex() + 1).ToString();

}


        private void ResetFormat_Click(object sender, RoutedEventArgs e)
        {
            // nachdem mehrere entities referenziert werden muessen, bitte genau diese abfolge einhalten
            App.configuration.resetProperty("ChartColumnOrder");
            // Both stored settings are reset first, then both step value grids are set up again.
            // They read and write the same configuration entries through these getter and setter
            // delegates, so they share one column order and one set of widths.
            App.configuration.resetProperty("ChartColumnWidth");
            dataGridProg3StepValues.initColumns(
                    () => App.configuration.chartColumnOrder,
                    value => App.configuration.chartColumnOrder = value,
                    () => App.configuration.chartColumnWidth,
                    value => App.configuration.chartColumnWidth = value
            );
            dataGridProg3CurrentStepValues.initColumns(
                    () => App.configuration.chartColumnOrder,
                    value => App.configuration.chartColumnOrder = value,
                    () => App.configuration.chartColumnWidth,
                    value => App.configuration.chartColumnWidth = value
            );

        }
        /// <summary>
        /// Performs exactly the same steps as ResetFormat_Click. Both buttons reset the shared
        /// layout of both step value grids.
        /// </summary>
        private void ResetFormat_Current_Click(object sender, RoutedEventArgs e)
        {
            // nachdem mehrere entities referenziert werden muessen, bitte genau diese abfolge einhalten
            App.configuration.resetProperty("ChartColumnOrder");
            App.configuration.resetProperty("ChartColumnWidth");
            dataGridProg3StepValues.initColumns(
                    () => App.configuration.chartColumnOrder,
                    value => App.configuration.chartColumnOrder = value,
                    () => App.configuration.chartColumnWidth,
                    value => App.configuration.chartColumnWidth = value
            );
            dataGridProg3CurrentStepValues.initColumns(
                    () => App.configuration.chartColumnOrder,
                    value => App.configuration.chartColumnOrder = value,
                    () => App.configuration.chartColumnWidth,
                    value => App.configuration.chartColumnWidth = value
            );
        }
        /// <summary>
        /// Resets the separate PRIV column settings used only by the rivet step values grid, then
        /// sets up that grid again with them.
        /// </summary>
        private void ResetFormatPriv_Click(object sender, RoutedEventArgs e)
        {
            // nachdem mehrere entities referenziert werden muessen, bitte genau diese abfolge einhalten
            App.configuration.resetProperty("ChartPRIVColumnOrder");
            App.configuration.resetProperty("ChartPRIVColumnWidth");
            dataGridRenriLorStepValues.initColumns(
                    () => App.configuration.chartPRIVColumnOrder,
                    value => App.configuration.chartPRIVColumnOrder = value,
                    () => App.configuration.chartPRIVColumnWidth,
                    value => App.configuration.chartPRIVColumnWidth = value
            );
        }

        private void AbortButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the shared state field is changed here. Nothing is stopped directly by this
            // handler.
            this.readThreadState = THREAD_STATE.SUSPENDED;
        }

        private void SetupCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // A setup checkbox change redraws through the selection handler. The ListBox is passed
            // as sender because the handler casts it.
            this.ScrewsListBox_SelectionChanged(ScrewsListBox, null);
        }


        private void dataGridConfigRenriLorSetup_CurrentCellChanged(object sender, EventArgs e)
        {
            // ----> Tatsächlich sind die Farben der Mahtefunktionen immer noch die alten, nachdem Setup geändert wurde. 
            // selbst ein neu geöffnete Chart zeigt die Parameter an, die im XAML-Konstruktor durch <lines:LinesControl ...> definiert wurden.
            // Nach Änderung der automatischen Skalierungs-Einstellung wird direkt das Koordinatensystem angepasst

            ChartControl.mainChart.Series.Add("Dummy"); // dirty hack die Achsen zu streicheln, damit der Graphen neu gezeichnet wird
            ChartControl.mainChart.Series.Remove(ChartControl.mainChart.Series["Dummy"]); // dirty hack die Achsen zu streicheln, damit der Graphen neu gezeichnet wird

            //hier geht mainChart.Update(); gar nicht!


            Trace.WriteLine("Fenster-Setup, Wert geändert");

        }
        /// <summary>
        /// Toggling an entry's checkbox changes which curves take part in the overlay, so the
        /// diagram is redrawn.
        /// </summary>
        private void CheckBox_Clicked(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("CheckBox clicked");
            this.ScrewsListBox_SelectionChanged(ScrewsListBox, null); 
        }

        private void allActivate(object sender, RoutedEventArgs e)
        {
            // Checks every entry in chartsList, including those hidden by a filter, then redraws.
            foreach (ChartStepValuesWrapper item in chartsList)
            {
                item.checkBoxIsChecked = true;
            }
            this.ScrewsListBox_SelectionChanged(ScrewsListBox, null);
        }

        private void allDeactivate(object sender, RoutedEventArgs e)
        {
            // Clears every entry and also makes each checkbox visible, so the entries can be
            // checked again one by one before redrawing.
            foreach (ChartStepValuesWrapper item in chartsList)
            {
                item.checkBoxVisibility = Visibility.Visible;
                item.checkBoxIsChecked = false;
            }
            this.ScrewsListBox_SelectionChanged(ScrewsListBox, null);
        }

        private void dataGridConfigRenriLorSetup_CurrentCellChanged_Click(object sender, RoutedEventArgs e)
        {
            // The arguments are null because the called handler does not read them.
            dataGridConfigRenriLorSetup_CurrentCellChanged(null, null); // ggf. mit Parametern den auslösenden Evenhändler anpassen 
        }

        private void CSVButtonClick(object sender, RoutedEventArgs e)
        {
            // Like the Excel export, CSV export needs a selected entry and chooses the entries by
            // tool type and overlay mode.
            if (this.ScrewsListBox.SelectedIndex != -1)
            {
                List<DataStruct> datastructList = new List<DataStruct>();
                switch (this.tool.toolType)
                {
                    case TOOL_TYPE.TCB:
                    case TOOL_TYPE.MV3:
                    case TOOL_TYPE.SHORTY:
                    case TOOL_TYPE.TC_SMALL:


                        break;
                    case TOOL_TYPE.PROG3:
                    case TOOL_TYPE.TORQBEE:
                    case TOOL_TYPE.ACCUTOOL:
                    case TOOL_TYPE.PROG5:
                    case TOOL_TYPE.IXLELIN:
                    case TOOL_TYPE.TORQUEFOX2:
                    case TOOL_TYPE.OPTIBLIND:
                    case TOOL_TYPE.PANASONIC:
                        // Without overlay, the selected entry is exported. With overlay, each
                        // checked entry is exported, and nothing is written when none is checked.
                        if (!this.superPosOn)
                        {
                            datastructList.Add(getDataStructFromScrewsListBoxItem(this, (ChartStepValuesWrapper)this.ScrewsListBox.SelectedItems[0]));
                        }
                        else
                        {
                            for (int i = 0; i < ScrewsListBox.Items.Count; i++)
                            {
                                if (((ChartStepValuesWrapper)this.ScrewsListBox.Items[i]).checkBoxIsChecked)
                                {
                                    datastructList.Add(getDataStructFromScrewsListBoxItem(this, (ChartStepValuesWrapper)this.ScrewsListBox.Items[i]));
                                }
                            }
                        }
                        if (datastructList.Count > 0)
                        {
                            CSVFunctions.generateCSVFromDiagram(tool, datastructList);

                        }
                        break;
                    case TOOL_TYPE.NIET2:
                    case TOOL_TYPE.RENRILOR:
                        // Rivet entries are looked up by their displayed screw number text. In
                        // overlay mode this handler returns without writing a CSV file.
                        if (!this.superPosOn)
                        {
                            datastructList.Add((DataStruct)this.tool.dataStructsHash["GRAPH_PRIV:" + ((ChartStepValuesWrapper)this.ScrewsListBox.SelectedItems[0]).ScrewNumberTextValue]);
                        }
                        else
                        {
                            return;
                        }
                        CSVFunctions.generateCSVFromDiagramPRIV(this.tool, datastructList);

                        break;
                }
            }
        }

        private void DataGridConfigIxleLinSetup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {


        }

        private void dataGridConfigTorqBeeSetup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
