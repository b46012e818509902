using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;

namespace toolmanager.Frontend.MV3
{
    /// <summary>
    /// MV3 tab with the runs stored in the tool: the chosen range of GRAPH_MV3 records is read
    /// and listed, one ChartWrapperMV3 row per run.
    /// </summary>
    public partial class ChartMV3 : UserControl
    {
        public Tool tool { get; set; }
        public ObservableCollection<ChartWrapperMV3> chartsList { get; set; }

        public ChartMV3(Tool tool)
        {
            InitializeComponent();
            this.tool = tool;
            chartsList = new ObservableCollection<ChartWrapperMV3>();
            dataGridMV3.ItemsSource = chartsList;

            // No read while the tool is being read.
            Binding binding = new Binding("toolReadActive");
            binding.Source = tool;
            binding.Converter = new InverseBooleanConverter();
            ReadButton.SetBinding(Button.IsEnabledProperty, binding);
        }

        /// <summary>
        /// The range dialog reads the tool's number of runs (GRAPH_NUMBER_MV3); each run of the
        /// range is requested as "GRAPH_MV3:n", as the setup page's chart button does.
        /// </summary>
        private void ReadButton_Click(object sender, RoutedEventArgs e)
        {
            DiagramCountDialog dcd = new DiagramCountDialog();
            dcd.Show();
            if (dcd.result != DIALOGRESULT.OK)
                return;

            List<int> numbers = new List<int>();
            lock (tool.dataStructsHash.SyncRoot)
            {
                for (int n = dcd.StartScrewNumber.numberValue; n <= dcd.EndScrewNumber.numberValue; n++)
                {
                    String key = "GRAPH_MV3:" + n.ToString();
                    if (tool.dataStructsHash[key] != null)
                        tool.dataStructsHash.Remove(key);
                    tool.dataStructsHash.Add(key, new DataStruct(key));
                    tool.environment.estimateStructs++;
                    numbers.Add(n);
                }
            }
            StateTextBlock.Text = "...";
            ThreadPool.QueueUserWorkItem(ReadChart, numbers);
        }

        /// <summary>
        /// Waits until none of the requested records is still waiting to be read (UNKNOWN), then lists them.
        /// </summary>
        private void ReadChart(Object param)
        {
            List<int> numbers = (List<int>)param;
            bool dataExistent = false;
            while (!dataExistent)
            {
                Thread.Sleep(100);
                lock (tool.dataStructsHash.SyncRoot)
                {
                    dataExistent = true;
                    foreach (int n in numbers)
                    {
                        DataStruct ds = (DataStruct)tool.dataStructsHash["GRAPH_MV3:" + n.ToString()];
                        if (ds != null && ds.state == STATE.UNKNOWN)
                            dataExistent = false;
                    }
                }
            }

            Dispatcher.Invoke(new Action(delegate
            {
                chartsList.Clear();
                foreach (int n in numbers)
                {
                    DataStruct ds = (DataStruct)tool.dataStructsHash["GRAPH_MV3:" + n.ToString()];
                    try
                    {
                        if (ds != null && ds.state == STATE.SYNCRONIZED)
                            chartsList.Add(new ChartWrapperMV3(n, ds));
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine("ChartMV3: " + ex.Message);
                    }
                }
                StateTextBlock.Text = chartsList.Count.ToString() + "/" + numbers.Count.ToString();
            }));
        }
    }
}
