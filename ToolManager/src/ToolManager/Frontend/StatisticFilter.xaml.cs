/*
 * Shows a modal filter panel over the main window for a collection of chart step values and
 * narrows the shared default collection view of that collection. The constructor saves the view's
 * sorting, fills each combo box with the distinct values found by sorting the view on one property
 * at a time, and installs Filter through SelectionChanged, which runs again on every selection or
 * text change and recounts the matches. Show blocks in a nested dispatcher frame until the OK or
 * Abort handler ends it. OK keeps the filter and hides surplus entries through their
 * additionFilter flag, Abort clears filter and flags, and both restore the saved sorting and set
 * result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using System.Collections.ObjectModel;



namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für StatisticFilter.xaml
    /// </summary>
    public partial class StatisticFilter : UserControl
    {
        /// <summary>
        /// Nested message loop started by Show; the button handlers set its Continue to false,
        /// which lets Show return.
        /// </summary>
        DispatcherFrame frame;
        /// <summary>
        /// Number of matching entries OK should keep; its text box is bound to it and
        /// SelectionChanged updates its max.
        /// </summary>
        public Parameter.ToolNumberParameter reducedCount;

        /// <summary>
        /// Read by the caller after Show returns: OK from the OK button, OK_ABBR from Abort or
        /// Escape.
        /// </summary>
        public DIALOGRESULT result { get; set; }

        /// <summary>
        /// Sorting the view had before the dialog opened; both button handlers put it back because
        /// the constructor and OK change the view's sort order.
        /// </summary>
        public List<SortDescription> sortDescriptionList { get; set; }

        // property if Data
        private ObservableCollection<ChartStepValuesWrapper> stepValueStructs{ get; set; }

        // property of Tool
        private Parameter.Tool tool { get; set; }
        

        public StatisticFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Works on the default view WPF keeps for the collection, so every control bound to
        /// stepValueStructs sees the filter and sorting changes made here.
        /// </summary>
        public StatisticFilter(Parameter.Tool tool,ObservableCollection<ChartStepValuesWrapper> stepValueStructs):this()
        {
            this.tool = tool;
            reducedCount = new Parameter.ToolNumberParameter("ReducedCount", "0", "1", "", "0", "1");
            this.stepValueStructs = stepValueStructs;
            CollectionView view = ((CollectionView)CollectionViewSource.GetDefaultView(stepValueStructs));

            // save sortDescriptions for return
            sortDescriptionList = new List<SortDescription>();
            foreach(SortDescription sorter in view.SortDescriptions)
            {
                sortDescriptionList.Add(sorter);
            }
            // remove sortDescriptions and filter
            view.SortDescriptions.Clear();
            // Cleared so the combo boxes are filled from every entry, not only those an earlier
            // filter let through.
            view.Filter = null;

            // combobox filling Program
            view.SortDescriptions.Add(new SortDescription("Program", ListSortDirection.Ascending));
            // Distinct values come from sorting and adding an item only when the text differs from
            // the previous one, e.g. programs 2, 1, 2 sort to 1, 2, 2 and give the items 1 and 2.
            string tempStr = "";
            foreach (ChartStepValuesWrapper stepValue in view)
            {
                // Reset on every entry so a reduction from an earlier OK no longer hides anything.
                stepValue.additionFilter = true;
                if (tempStr != stepValue.Program.ToString())
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = stepValue.Program.ToString();
                    this.ProgrammComboBox.Items.Add(item);
                    tempStr = stepValue.Program.ToString();
                }                
            }
            // combobox filling Result
            view.SortDescriptions.Clear();
            view.SortDescriptions.Add(new SortDescription("ResultText", ListSortDirection.Ascending));
            tempStr = "";
            foreach (ChartStepValuesWrapper stepValue in view)
            {
                if (tempStr!=stepValue.ResultText)
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = stepValue.ResultText;
                    this.ResultComboBox.Items.Add(item);
                    tempStr=stepValue.ResultText;
                }
            }

            // combobox filling ID
            view.SortDescriptions.Clear();
            view.SortDescriptions.Add(new SortDescription("VINText", ListSortDirection.Ascending));
            tempStr = "";
            foreach (ChartStepValuesWrapper stepValue in view)
            {
                if (tempStr != stepValue.VINText)
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = stepValue.VINText;
                    this.IDComboBox.Items.Add(item);
                    tempStr = stepValue.VINText;
                }
            }

            // combobox filling Zeit
            view.SortDescriptions.Clear();
            view.SortDescriptions.Add(new SortDescription("DateValue", ListSortDirection.Ascending));
            tempStr = "";
            foreach (ChartStepValuesWrapper stepValue in view)
            {
                // The same date and time text is built in Filter and parsed back to DateTime there
                // for comparison, so both must stay in this form.
                string myString = stepValue.Date.ToString("d") + "  " + stepValue.Date.ToString("T");
                if (tempStr != myString)
                {
                    // Both time boxes get the same list in DateValue order, so From and Till run
                    // from oldest to newest.
                    ComboBoxItem item1 = new ComboBoxItem();
                    item1.Content = myString;
                    this.TimeFromComboBox.Items.Add(item1);

                    ComboBoxItem item2 = new ComboBoxItem();
                    item2.Content = myString;
                    this.TimeTillcomboBox.Items.Add(item2);
                    
                    tempStr = stepValue.Date.ToString("d") + "  " + stepValue.Date.ToString("T");
                }
            }

            // Binds the text box to reducedCount so OK reads the typed number through numberValue.
            ReducedStrikeTextBox.SetBinding(TextBox.TextProperty, reducedCount.getBindigTextValue());
            
            // For this tool type only the time range panel is hidden; its combo boxes are still
            // filled.
            if(this.tool.toolType == Parameter.TOOL_TYPE.RENRILOR)
            {
                TimeStackPanel.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Installs Filter and fills the count boxes before the dialog is shown.
            SelectionChanged(null, null);
        }

        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            int countToKeep = reducedCount.numberValue;
            // reduce the stepValueStructs
            ICollectionView view = ((CollectionView)CollectionViewSource.GetDefaultView(stepValueStructs));
            // Counted by enumerating the view, which yields only the entries Filter passes.
            int filteredCount = 0;
            // count the filtered stepValues
            foreach (ChartStepValuesWrapper stepValue in view)
            {
                filteredCount++;
            }

            // Number of matching entries to hide so that only the requested count stays visible,
            // e.g. 50 matches and 20 requested gives 30 hidden. The loop below checks only for
            // zero or above, so a negative result hides nothing.
            int tooManyElementsInFiltered = (filteredCount - countToKeep);

            // sort by screw number and set additionFilter to false for the surplus first stepValues
            view.SortDescriptions.Add(new SortDescription("ScrewNumber", ListSortDirection.Ascending));
            foreach (ChartStepValuesWrapper stepValue in view)
            {
                if(tooManyElementsInFiltered>0)
                {
                    // Takes effect when view.Refresh below reapplies Filter, which rejects entries
                    // with this flag false.
                    stepValue.additionFilter = false;
                    tooManyElementsInFiltered--;
                }
                else
                {
                    // Entries that stay visible are written to the trace output by their screw
                    // number text.
                    System.Diagnostics.Trace.WriteLine(stepValue.ScrewNumberTextValue);
                }
                
            }
            // restore the sort descriptions
            view.SortDescriptions.Clear();
            foreach(SortDescription sorter in sortDescriptionList)
            {
                view.SortDescriptions.Add(sorter);
            }
            // Refresh reapplies Filter so the marked entries disappear; the filter itself stays
            // installed on the view after the dialog closes.
            view.Refresh();
            
            result = DIALOGRESULT.OK;
            frame.Continue = false;
        }

        private void Abort_Button_Click(object sender, RoutedEventArgs e)
        {
            // Undoes the dialog's effect on the shared view: flags back to true, no filter,
            // original sorting.
            ICollectionView view = ((CollectionView)CollectionViewSource.GetDefaultView(stepValueStructs));

            // Enumerated while Filter is still installed, so only entries it currently passes have
            // their flag reset here.
            foreach (ChartStepValuesWrapper stepValue in view)
            {
                stepValue.additionFilter = true;
            }
            view.Filter = null;
            view.Refresh();

            view.SortDescriptions.Clear();
            foreach (SortDescription sorter in sortDescriptionList)
            {
                view.SortDescriptions.Add(sorter);
            }
            view.Refresh();
            result = DIALOGRESULT.OK_ABBR;
            frame.Continue = false;
        }

        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape ends the dialog like Abbrechen, restoring the filter, the additionFilter
            // flags and the sorting.
            if (e.Key == Key.Escape)
            {
                // Abort_Button_Click does not read its event arguments, so null is passed.
                Abort_Button_Click(sender, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Blocks the caller until OK or Abort sets frame.Continue to false, while the nested frame
        /// keeps processing input for the panel.
        /// </summary>
        public void Show()
        {
            frame = new DispatcherFrame();
            App.mainWindow.MainGrid.Children.Add(this);
            // backGroundView is set while the panel is open and its previous value is put back
            // afterwards.
            bool lastBackgroundView = App.mainFrame.backGroundView;
            App.mainFrame.backGroundView = true;
            // Returns only after a button handler or Escape has ended the frame.
            Dispatcher.PushFrame(frame);
            this.Visibility = Visibility.Collapsed;
            App.mainFrame.backGroundView = lastBackgroundView;
            App.mainWindow.MainGrid.Children.Remove(this);
        }

        /// <summary>
        /// A combo box at index 0 adds no condition; any other selection must match, and the first
        /// failing condition returns false. additionFilter is checked last so entries hidden by OK
        /// stay out.
        /// </summary>
        private bool Filter(object item)
        {
            ChartStepValuesWrapper stepValue = item as ChartStepValuesWrapper;
            bool filterResult = true;
            if (ProgrammComboBox.SelectedIndex != 0)
            {
                if (stepValue.Program.ToString() == (string)((ComboBoxItem)ProgrammComboBox.SelectedItem).Content)
                {
                    filterResult = true;
                }
                else
                {
                    return false;
                }
            }
            if (ResultComboBox.SelectedIndex != 0)
            {
                if (stepValue.ResultText == (string)((ComboBoxItem)ResultComboBox.SelectedItem).Content)
                {
                    filterResult = true;
                }
                else
                {
                    return false;
                }
            }
            if (IDComboBox.SelectedIndex != 0)
            {
                // Unlike the other boxes, ID matches the box's current text as a substring of
                // VINText, so partial typed text also narrows the list.
                if (stepValue.VINText.Contains(IDComboBox.Text))
                {
                    filterResult = true;
                }
                else
                {
                    return false;
                }
            }
            if (TimeFromComboBox.SelectedIndex != 0)
            {
                // The time range is checked by DateTime comparison of the shown date text parsed
                // back.
                if (DateTime.Parse(stepValue.Date.ToString("d") + "  " + stepValue.Date.ToString("T")) >= DateTime.Parse((string)((ComboBoxItem)TimeFromComboBox.SelectedItem).Content))
                {
                    filterResult = true;
                }
                else
                {
                    return false;
                }
            }
            if (TimeTillcomboBox.SelectedIndex != 0)
            {
                // From and Till are both inclusive, so choosing the same time in both keeps the
                // entries of that second.
                if (DateTime.Parse(stepValue.Date.ToString("d") + "  " + stepValue.Date.ToString("T")) <= DateTime.Parse((string)((ComboBoxItem)TimeTillcomboBox.SelectedItem).Content))
                {
                    filterResult = true;
                }
                else
                {
                    return false;
                }
            }
            if (stepValue.additionFilter)
            {
                filterResult = true;
            }
            else
            {
                return false;
            }
            return filterResult;
        }

        void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (stepValueStructs != null)
            {
                // Assigning Filter makes the view reapply it; the loop then counts the entries
                // that pass.
                ICollectionView courseView = ((CollectionView)CollectionViewSource.GetDefaultView(stepValueStructs));
                courseView.Filter = Filter;
                int cntTest=0;
                foreach (ChartStepValuesWrapper stepValue in courseView)
                {
                    cntTest++;
                }
                reducedCount.max = cntTest+1;
                // Both show the new match count, so unless the user lowers the number, OK keeps
                // every match and hides nothing.
                StrikeCountTextBlock.Text = cntTest.ToString();
                ReducedStrikeTextBox.Text = cntTest.ToString();
            }
        }

        /// <summary>
        /// Lets typed text refilter at once, which matters for the ID box because Filter reads its
        /// Text.
        /// </summary>
        private void ComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            SelectionChanged(null,null);
        }
    }
}
