/*
 * Shows the setup rows of one program in a grid, with force or current columns chosen by the
 * tool's DMS parameter. The tool and program number come from the second constructor; the
 * parameterless one only loads the XAML.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using toolmanager.Frontend;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;

namespace toolmanager.Frontend.RENRILOR
{
    /// <summary>
    /// Interaktionslogik für WindowPage1.xaml
    /// </summary>
    public partial class WindowPage1 : UserControl
    {
        public Tool tool
        {
            get;
            set;
        }
        public WindowPage1()
        {
            this.InitializeComponent();


        }

        public WindowPage1(Tool tool, int progNumber) : this()
        {
            this.tool = tool;
            // Any exception while building the rows is caught and ignored, and ItemsSource is then
            // not assigned.
            try
            {
                ObservableCollection<ChartRenriLorSetupWrapper> chartRenriLorSetups = new ObservableCollection<ChartRenriLorSetupWrapper>();

                if (this.tool.getParameter("TOOLDATAB_PRIV", "DMS").numberValue == (int)DMS.ON)
                {
                    Force1Column.Visibility = Visibility.Visible;
                    Force2Column.Visibility = Visibility.Visible;
                    Current1Column.Visibility = Visibility.Hidden;
                    Current2Column.Visibility = Visibility.Hidden;
                }
                else
                {
                    Force1Column.Visibility = Visibility.Hidden;
                    Force2Column.Visibility = Visibility.Hidden;
                    Current1Column.Visibility = Visibility.Visible;
                    Current2Column.Visibility = Visibility.Visible;
                }

                for (int i = 0; i < 8; i++)
                {
                    // The key uses index i / 2, so two consecutive rows share one struct, e.g. i =
                    // 6 and 7 both read index 3.
                    DataStruct setup = (DataStruct)this.tool.dataStructsHash["WINDOWA_PRIV:" + progNumber.ToString() + ":" + (i / 2).ToString()];

                    // Rows whose struct is missing are skipped, so the grid holds at most eight
                    // rows.
                    if (setup != null)
                    {
                        chartRenriLorSetups.Add(new ChartRenriLorSetupWrapper(i, setup, true));
                    }
                }
                this.dataGridConfigRenriLorSetup.ItemsSource = chartRenriLorSetups;
            }
            catch
            {
            }
        }
    }
}
