/*
 * Shows a modal selection panel that asks for a superposition method and a step number, then
 * returns the choice through its properties. The constructor adapts the two method labels to the
 * current tool and limits the step list to the largest step count found in the given charts. Show
 * places the panel over the top child of the main grid and blocks in a nested dispatcher frame.
 * The OK, Abort and Escape handlers set Result and end that frame, so Show returns and removes the
 * panel. Callers read Result, superPosMethod and superPosStep after Show returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for SuperposSelectionPage.xaml
    /// </summary>
    public partial class SuperposSelectionPage : UserControl
    {
        /// <summary>
        /// Created by Show; the handlers stop it by clearing Continue, so they rely on Show having
        /// been called first.
        /// </summary>
        DispatcherFrame frame;
        public DIALOGRESULT Result { get; set; }
        public SUPERPOS_METHOD superPosMethod { get; set; }
        public int superPosStep { get; set; }

        public SuperposSelectionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// new_Chart adds one to every chart's step count, which leaves room for one more step than
        /// the charts currently hold.
        /// </summary>
        public SuperposSelectionPage(ICollectionView list, Boolean new_Chart)
            : this()
        {
            int oldStepCount = 0;
            int stepCount = 0;
            try
            {
                // Any exception while reading the tool configuration is swallowed, and the labels
                // from the XAML stay in place.
                if (App.ccurrentTool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)Parameter.TORQUE_SOURCE.CURRENT_WRENCH)
                {
                    SuperPosMethodComboBoxItem1.SetResourceReference(ContentControl.ContentProperty, "SuperPos_Label_Current_0a");
                    SuperPosMethodComboBoxItem2.SetResourceReference(ContentControl.ContentProperty, "SuperPos_Label_Current_0b");
                }
                else if (App.ccurrentTool.toolType == Parameter.TOOL_TYPE.IXLELIN)
                {
                    SuperPosMethodComboBoxItem1.SetResourceReference(ContentControl.ContentProperty, "SuperPos_Label_IXLELIN_0a");
                    SuperPosMethodComboBoxItem2.SetResourceReference(ContentControl.ContentProperty, "SuperPos_Label_IXLELIN_0b");
                }
            }
            catch { }
            // Keeps the largest step count across all charts; an empty list leaves it at 0.
            foreach (ChartStepValuesWrapper item in list)
            {
                if (!new_Chart)
                {
                    stepCount = item.dataStruct.getGuiParameter("STEPS_COUNT").numberValue;
                }
                else
                {
                    stepCount = item.dataStruct.getGuiParameter("STEPS_COUNT").numberValue + 1;
                }
                if (stepCount > oldStepCount)
                    oldStepCount = stepCount;
            }
            // Hides and disables the items past the count and selects the last allowed one, e.g. a
            // count of 3 hides items 3–5 and selects index 2; a count of 0 or 6 and above changes
            // nothing.
            switch (oldStepCount)
            {
                case 1:
                    ((ComboBoxItem)StepNumber.Items[1]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[1]).IsEnabled = false;
                    ((ComboBoxItem)StepNumber.Items[2]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[2]).IsEnabled = false;
                    ((ComboBoxItem)StepNumber.Items[3]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[3]).IsEnabled = false;
                    ((ComboBoxItem)StepNumber.Items[4]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[4]).IsEnabled = false;
                    ((ComboBoxItem)StepNumber.Items[5]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[5]).IsEnabled = false;
                    StepNumber.SelectedIndex = 0;
                    break;
                case 2:
                    ((ComboBoxItem)StepNumber.Items[2]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[2]).IsEnabled = false;
                    ((ComboBoxItem)StepNumber.Items[3]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[3]).IsEnabled = false;
                    ((ComboBoxItem)StepNumber.Items[4]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[4]).IsEnabled = false;
                    ((ComboBoxItem)StepNumber.Items[5]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[5]).IsEnabled = false;
                    StepNumber.SelectedIndex = 1;
                    break;
                case 3:
                    ((ComboBoxItem)StepNumber.Items[3]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[3]).IsEnabled = false;
                    ((ComboBoxItem)StepNumber.Items[4]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[4]).IsEnabled = false;
                    ((ComboBoxItem)StepNumber.Items[5]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[5]).IsEnabled = false;
                    StepNumber.SelectedIndex = 2;
                    break;
                case 4:
                    ((ComboBoxItem)StepNumber.Items[4]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[4]).IsEnabled = false;
                    ((ComboBoxItem)StepNumber.Items[5]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[5]).IsEnabled = false;
                    StepNumber.SelectedIndex = 3;
                    break;
                case 5:
                    ((ComboBoxItem)StepNumber.Items[5]).Visibility = Visibility.Hidden;
                    ((ComboBoxItem)StepNumber.Items[5]).IsEnabled = false;
                    StepNumber.SelectedIndex = 4;
                    break;
            }
        }

        /// <summary>
        /// Blocks until a handler clears frame.Continue, running the UI message loop in a nested
        /// frame so the rest of the window keeps drawing while input goes to this panel.
        /// </summary>
        public void Show()
        {
            frame = new DispatcherFrame();

            UIElement par = null;
            // Only the current top child of the grid is dimmed and disabled; it is restored after
            // the frame ends.
            if (App.mainWindow.MainGrid.Children.Count != 0)
            {
                par = App.mainWindow.MainGrid.Children[App.mainWindow.MainGrid.Children.Count - 1];
                par.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                par.IsEnabled = false;
            }
            App.mainWindow.MainGrid.Children.Add(this);
            // The previous backGroundView value is saved and put back after the panel closes, so
            // nested dialogs restore each other's state.
            Boolean back = App.mainFrame.backGroundView;
            App.mainFrame.backGroundView = true;
            
            // In cmdMode no frame is pushed and the result is OK_ABBR straight away, so
            // superPosMethod and superPosStep stay at their defaults.
            if (!App.mainFrame.cmdMode)
                Dispatcher.PushFrame(frame);
            else
                Result = DIALOGRESULT.OK_ABBR;
            this.Visibility = Visibility.Hidden;
            App.mainFrame.backGroundView = back;
            App.mainWindow.MainGrid.Children.Remove(this);
            if (par != null)
            {
                par.IsEnabled = true;
                par.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }
        }

        /// <summary>
        /// Index 0 of the method combo maps to enum value 1; superPosStep stays zero-based.
        /// </summary>
        private void LogOnButton_Click(object sender, RoutedEventArgs e)
        {
            Result = DIALOGRESULT.OK;
            superPosMethod = (SUPERPOS_METHOD)(SuperPosMethodComboBox.SelectedIndex + 1);
            superPosStep = this.StepNumber.SelectedIndex;
            frame.Continue = false;
        }

        /// <summary>
        /// Marking the event handled keeps the Escape key from reaching other controls.
        /// </summary>
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //Cancel with "ESC"
            if (e.Key == Key.Escape)
            {
                Result = DIALOGRESULT.OK_ABBR;
                frame.Continue = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Putting keyboard focus inside the panel means PreviewKeyDown events, including Escape,
        /// pass through this control.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(LogonButton);
        }

        /// <summary>
        /// Same result as Escape: Result becomes OK_ABBR and the method and step are left
        /// unchanged.
        /// </summary>
        private void AbortButton_Click(object sender, RoutedEventArgs e)
        {
            Result = DIALOGRESULT.OK_ABBR;
            frame.Continue = false;
        }
    }
}
