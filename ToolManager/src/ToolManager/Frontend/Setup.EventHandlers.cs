/*
 * Reacts to a change of the tool type by deciding which tabs, panels and options of the Setup page
 * are shown, enabled or read-only. The static callback first hides a group of controls. It then
 * chooses the column and display-mode combo boxes from the tool class, which ToolInfo.calcType
 * derives from the new value, and from the TORQUE_SOURCE parameter. Next it hides almost
 * everything and shows a subset again based on the current runlevel of App.mainFrame, the tool
 * class, tool parameters and the firmware version. Besides the UI, it can write MANUAL_MODE_ON on
 * the tool and bind the acknowledge panel's visibility to NIO_ACK.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
/// <summary>
/// Setup page is a Consolidation of all settings which are based on the parameters.
/// </summary>
namespace toolmanager.Frontend
{
    public partial class Setup : UserControl
    {
        #region Private Methodes

        /// <summary>
        /// Callback function for changed tooltype. It hides and shows different setup options depending on the defined tool.
        /// </summary>
        /// <param name="obj">Object</param>
        /// <param name="e">Event arguments</param>
        private static void toolTypeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the page instance is recovered from the dependency object
            // whose property changed; the cast throws if the callback is ever attached to another
            // type.
            Setup control = (Setup)obj;
            // Start from a known state: these tabs and panels are hidden before any tool-class or
            // runlevel rule shows some of them again. AdvancedAdjustionStackPanel is set to
            // Hidden, which keeps its layout space, unlike the Collapsed items around it.
            control.MonitoringTabItem.Visibility = Visibility.Collapsed;
            control.AdvancedAdjustionStackPanel.Visibility = Visibility.Hidden;
            control.WKKTabItem.Visibility = Visibility.Collapsed;
            control.DMSTabItem.Visibility = Visibility.Collapsed;
            control.RegulationTabItem.Visibility = Visibility.Collapsed;
            control.ParameterTab.Visibility = Visibility.Collapsed;
            control.StoreTabItem.Visibility = Visibility.Collapsed;

            ((ComboBoxItem)control.ColumnsComboBox.Items[4]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)control.ColumnsComboBox.Items[5]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)control.ColumnsComboBox.Items[6]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)control.ColumnsComboBox.Items[7]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)control.ColumnsComboBox.Items[8]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)control.ColumnsComboBox.Items[9]).Visibility = Visibility.Collapsed;

            ((ComboBoxItem)control.ColumnsComboBox.Items[4]).IsEnabled = false;
            ((ComboBoxItem)control.ColumnsComboBox.Items[5]).IsEnabled = false;
            ((ComboBoxItem)control.ColumnsComboBox.Items[6]).IsEnabled = false;
            ((ComboBoxItem)control.ColumnsComboBox.Items[7]).IsEnabled = false;
            ((ComboBoxItem)control.ColumnsComboBox.Items[8]).IsEnabled = false;
            ((ComboBoxItem)control.ColumnsComboBox.Items[9]).IsEnabled = false;

            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[4]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[5]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[6]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[7]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[8]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[9]).Visibility = Visibility.Collapsed;

            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[4]).IsEnabled = false;
            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[5]).IsEnabled = false;
            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[6]).IsEnabled = false;
            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[7]).IsEnabled = false;
            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[8]).IsEnabled = false;
            ((ComboBoxItem)control.ColumnsComboBoxSO.Items[9]).IsEnabled = false;

            // These panels are also hidden by default. Only the runlevel branches further down
            // make some of them visible again.
            control.AccuFullEmptyStackPanel.Visibility = Visibility.Collapsed;
            control.BasicSettingsAdvancesStackPanel.Visibility = Visibility.Collapsed;
            control.BasicSetAdvancedStackPanel.Visibility = Visibility.Collapsed;
            control.BasicSetAdvancedStackPanel2.Visibility = Visibility.Collapsed;
            control.StartupLEDStackPanel.Visibility = Visibility.Collapsed;

            // toolClass may be null, and the final branch handles that case by hiding the
            // communication tab. Until then it is only compared against string literals, so null
            // simply fails every comparison.
            string toolClass = ToolInfo.calcType((string)e.NewValue);

            // Compares the raw TORQUE_SOURCE number with 2 (0b10). A true result sends the tool
            // down the same display path as the L and SO classes, whatever its class.
            Boolean torqueOverRotation = control.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == 0b10 ? true : false;

            // Chooses between the two column combo boxes and the two display-mode combo boxes.
            // None of these four controls is in the later reset list, so the choice made here
            // survives all runlevel handling.
            if (toolClass == "L" || toolClass == "SO" || torqueOverRotation)
            {
                // Example: a class "EC" tool with TORQUE_SOURCE equal to 2 still gets
                // ColumnsComboBoxSO and DisplayModeCurrentComboBox in this branch.
                control.ColumnsComboBox.Visibility = Visibility.Collapsed;
                control.ColumnsComboBoxSO.Visibility = Visibility.Visible;

                control.DisplayModeComboBox.Visibility = Visibility.Collapsed;
                control.DisplayModeCurrentComboBox.Visibility = Visibility.Visible;

                // The units panel is shown only in the other branch. No runlevel rule below
                // changes it.
                control.DisplayUnitsStackPanel.Visibility = Visibility.Collapsed;

                // The two diagram labels are relabelled only when TORQUE_SOURCE is 2 and
                // TOOL_SHAPE_BITS is 3 (0b11). In every other case the labels keep whatever
                // content they already had, because nothing here sets them back.
                if (torqueOverRotation && control.tool.getParameter("TOOLCONFIG", "TOOL_SHAPE_BITS").numberValue == 0b11)
                {
                    // SetResourceReference looks up the text by resource key the way a dynamic
                    // resource does, so the label follows later changes to the resource
                    // dictionaries.
                    control.DiagramComboBoxItem2.SetResourceReference(ContentControl.ContentProperty, "Diagram_Label_SOP_Clutch_5c");
                    control.DiagramComboBoxItem3.SetResourceReference(ContentControl.ContentProperty, "Diagram_Label_SOP_Clutch_5d");
                }

                if (toolClass == "L")
                {
                    // Class L tools get manual mode forced on. The checkbox is disabled so the
                    // user cannot clear it.
                    control.ManualModeCheckBox.IsEnabled = false;
                    // Changing the tool type writes to the tool's TOOLSETUP parameters as well as
                    // the UI: MANUAL_MODE_ON becomes 1 for every L tool.
                    control.tool.getParameter("TOOLSETUP", "MANUAL_MODE_ON").numberValue = 1;

                    // Assigning Visibility directly replaces any binding an earlier call of this
                    // callback placed on this panel. After that, the panel stays collapsed
                    // regardless of NIO_ACK until one of the branches that rebind it runs again.
                    control.AckOndisplayPanel.Visibility = Visibility.Collapsed;
                    control.AbortOnDisplayStackPanel.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Non-L tools on this path enable the manual-mode checkbox again, undoing the
                    // lock an earlier L selection may have applied.
                    control.ManualModeCheckBox.IsEnabled = true;

                    // Builds a fresh binding on the NIO_ACK number. The panel's visibility then
                    // follows that parameter through NumberToVisibility, and OneWay keeps the
                    // panel from writing back into the parameter.
                    Binding temp = control.tool.getParameter("TOOLSETUP", "NIO_ACK").getBindingNumberValue();
                    temp.Mode = BindingMode.OneWay;
                    temp.Converter = new NumberToVisibility(true);

                    // SetBinding replaces any binding or local value the panel had before.
                    // Repeated tool-type changes therefore leave only the latest binding active.
                    control.AckOndisplayPanel.SetBinding(StackPanel.VisibilityProperty, temp);
                }
            }
            else
            {
                // The standard column and display-mode combo boxes apply to every tool that is
                // neither L nor SO and whose TORQUE_SOURCE is not 2.
                control.ColumnsComboBox.Visibility = Visibility.Visible;
                control.ColumnsComboBoxSO.Visibility = Visibility.Collapsed;

                control.DisplayModeComboBox.Visibility = Visibility.Visible;
                control.DisplayModeCurrentComboBox.Visibility = Visibility.Collapsed;

                control.DisplayUnitsStackPanel.Visibility = Visibility.Visible;

                // Manual mode is editable here, and the acknowledge panel gets the same NIO_ACK
                // binding as the SO branch. This means a switch from an L tool restores both.
                control.ManualModeCheckBox.IsEnabled = true;

                Binding temp = control.tool.getParameter("TOOLSETUP", "NIO_ACK").getBindingNumberValue();
                temp.Mode = BindingMode.OneWay;
                temp.Converter = new NumberToVisibility(true);
                control.AckOndisplayPanel.SetBinding(StackPanel.VisibilityProperty, temp);
            }

            // Panasonic tools get the telegram tab selected and shown. However, for every runlevel
            // except manufacturer, the reset further down collapses TelegramTabItem again, and
            // only some runlevel branches show it afterwards.
            if (control.tool.toolType == Parameter.TOOL_TYPE.PANASONIC)
            {
                control.RadioTypStackPanel.Visibility = Visibility.Hidden;
                control.TelegramTabItem.IsSelected = true;
                control.CommunicationTabItem.Visibility = Visibility.Visible;
                control.TelegramTabItem.Visibility = Visibility.Visible;
                control.WlanExperimentalTabItem.Visibility = Visibility.Collapsed;
            }

            //Manufacturer shows all --> DONT recognise visibility for manufacturer
            if (App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
            {
                // Returning here skips the runlevel hiding, the reset list and the switch below.
                // The tabs keep exactly the state set by the lines above.
                return;
            }

            // The manufacturer case has already returned, so in effect only the administrator
            // runlevel keeps the communication, WLAN, IP and RF868 tabs as they were. The
            // NET_ADMINISTRATOR branch below shows some of them again.
            if (App.mainFrame.runlevel != RUNLEVEL.ADMINISTRATOR &&
                App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
            {
                control.CommunicationTabItem.Visibility = Visibility.Collapsed;
                control.WlanTabItem.Visibility = Visibility.Collapsed;
                control.IPTabItem.Visibility = Visibility.Collapsed;
                control.RF868TabItem.Visibility = Visibility.Collapsed;
            }

            // The gauging runlevel always gets the special-type tab, and selects it.
            // SpecialtypeTabItem is not in the reset list below, so this choice persists unless a
            // runlevel case changes it.
            if (App.mainFrame.runlevel == RUNLEVEL.GAUGING)
            {
                control.SpecialtypeTabItem.Visibility = Visibility.Visible;
                control.SpecialtypeTabItem.IsSelected = true;
            }
            else
            {
                control.SpecialtypeTabItem.Visibility = Visibility.Collapsed;
            }

            // Broad reset: every control in this list is hidden, disabled for input or made
            // read-only. The runlevel switch then shows only what that runlevel may see. Anything
            // the class-based section above showed that also appears in this list is hidden again
            // at this point.
            control.TelegramTabItem.Visibility = Visibility.Collapsed;
            control.DiagramTabItem.Visibility = Visibility.Collapsed;
            control.CommonTabItem.Visibility = Visibility.Collapsed;
            control.ManagmentTabItem.Visibility = Visibility.Collapsed;
            control.IndicatingTabItem.Visibility = Visibility.Collapsed;
            control.StartupLEDStackPanel.Visibility = Visibility.Collapsed;
            control.BasisTabItem.Visibility = Visibility.Collapsed;
            control.AdjustmentTabItem.Visibility = Visibility.Collapsed;
            control.RegulationTabItem.Visibility = Visibility.Collapsed;
            control.MonitoringTabItem.Visibility = Visibility.Collapsed;
            control.AdvancedAdjustionStackPanel.Visibility = Visibility.Collapsed;
            control.ParameterTab.Visibility = Visibility.Collapsed;
            control.LedPanel.Visibility = Visibility.Collapsed;
            control.UpdateTabItem.Visibility = Visibility.Collapsed;
            control.BasicSettingsAdvancesStackPanel.Visibility = Visibility.Collapsed;
            control.ScannerTypStackPanel.Visibility = Visibility.Collapsed;
            control.RadioTypStackPanel.Visibility = Visibility.Collapsed;
            control.WKKTabItem.Visibility = Visibility.Collapsed;
            control.DateTabItem.Visibility = Visibility.Collapsed;
            control.BasicSetAdvancedStackPanel.Visibility = Visibility.Collapsed;
            control.BasicSetAdvancedStackPanel2.Visibility = Visibility.Collapsed;
            control.MFUTabItem.Visibility = Visibility.Collapsed;
            control.ServiceTabItem.Visibility = Visibility.Collapsed;
            control.DeadManTrigger.Visibility = Visibility.Collapsed;
            control.DMSTabItem.Visibility = Visibility.Collapsed;
            // DispDirectionCheckBox, DiplayAdvancedStackPanel and TGBlockPRCheckbox use Hidden
            // rather than Collapsed, so they still take up layout space and the surrounding layout
            // does not shift.
            control.DispDirectionCheckBox.Visibility = Visibility.Hidden;
            control.DiplayAdvancedStackPanel.Visibility = Visibility.Hidden;
            control.PowerSwitchStackPanel.Visibility = Visibility.Collapsed;
            control.TGBlockPRCheckbox.Visibility = Visibility.Hidden;
            // The force factor field stays visible but read-only. The manufacturer case in the
            // switch is the only place that makes it editable.
            control.ForceFactorTextBox.IsReadOnly = true;

            // A null class leaves only the communication tab change in the else branch. All the
            // runlevel-specific tabs then stay hidden by the reset above.
            if (toolClass != null)
            {
                // Only these six classes get runlevel-specific tabs. Any other non-null class ends
                // up with the communication tab collapsed.
                if (toolClass == "L" || toolClass == "SO" || toolClass == "SOP" || toolClass == "EC" || toolClass == "EC2" || toolClass == "X")
                {

                    // Any exception thrown inside the switch or the PROG3 check is caught and
                    // discarded. In that case the remaining steps of the block are skipped and the
                    // page keeps whatever state had been reached.
                    try
                    {
                        switch (App.mainFrame.runlevel)
                        {
                            // Programmers get the common, management and indicating tabs plus the
                            // LED panel, while the communication tab stays hidden.
                            case RUNLEVEL.PROGRAMMER:
                                {
                                    control.CommonTabItem.Visibility = Visibility.Visible;
                                    control.ManagmentTabItem.Visibility = Visibility.Visible;
                                    control.IndicatingTabItem.Visibility = Visibility.Visible;
                                    control.LedPanel.Visibility = Visibility.Visible;
                                    control.ManagmentTabItem.Visibility = Visibility.Visible;
                                    control.CommunicationTabItem.Visibility = Visibility.Collapsed;

                                    // For class L the display-related controls are hidden and the
                                    // LED tab is selected instead. The 40-unit top margin moves
                                    // the power-save checkbox down within its container.
                                    if (toolClass == "L")
                                    {
                                        control.PowerSaveOnCheckBox.Margin = new Thickness(0, 40, 0, 0);
                                        control.DisplayStandbyStackpanel.Visibility = Visibility.Collapsed;
                                        control.AdvancedToolStackPanel.Visibility = Visibility.Collapsed;
                                        control.operationModeStackPanel.Visibility = Visibility.Collapsed;
                                        control.DisplayTabItem.Visibility = Visibility.Collapsed;
                                        control.LEDTabItem.IsSelected = true;
                                        control.BeepScanCheckBox.Visibility = Visibility.Hidden;
                                    }
                                    break;
                                }

                            // Administrators get the update, common, indicating, basis and
                            // management tabs. The network tabs (WLAN, IP, RF868, roaming, radius)
                            // are collapsed, and the telegram tab is selected.
                            case RUNLEVEL.ADMINISTRATOR:
                                {
                                    control.UpdateTabItem.Visibility = Visibility.Visible;
                                    control.CommonTabItem.Visibility = Visibility.Visible;
                                    control.IndicatingTabItem.Visibility = Visibility.Visible;
                                    control.LedPanel.Visibility = Visibility.Visible;
                                    control.ManagmentTabItem.Visibility = Visibility.Visible;
                                    control.WlanTabItem.Visibility = Visibility.Collapsed;
                                    control.IPTabItem.Visibility = Visibility.Collapsed;
                                    control.RF868TabItem.Visibility = Visibility.Collapsed;
                                    control.TelegramTabItem.IsSelected = true;
                                    control.BasisTabItem.Visibility = Visibility.Visible;
                                    control.AccuFullEmptyStackPanel.Visibility = Visibility.Collapsed;
                                    control.IPTabItem.Visibility = Visibility.Collapsed;
                                    control.RoamingTabItem.Visibility = Visibility.Collapsed;
                                    control.RadiusTabItem.Visibility = Visibility.Collapsed;

                                    // The order matters for class L: BasisTabItem was shown a few
                                    // lines above and is collapsed again here together with the
                                    // hardware configuration panel.
                                    if (toolClass == "L")
                                    {
                                        control.PowerSaveOnCheckBox.Margin = new Thickness(0, 40, 0, 0);
                                        control.DisplayStandbyStackpanel.Visibility = Visibility.Collapsed;
                                        control.AdvancedToolStackPanel.Visibility = Visibility.Collapsed;
                                        control.operationModeStackPanel.Visibility = Visibility.Collapsed;
                                        control.DisplayTabItem.Visibility = Visibility.Collapsed;
                                        control.LEDTabItem.IsSelected = true;
                                        control.BeepScanCheckBox.Visibility = Visibility.Hidden;
                                        control.hardwareConfigStackPanel.Visibility = Visibility.Collapsed;
                                        control.BasisTabItem.Visibility = Visibility.Collapsed;
                                    }
                                    // Every class in the outer list except L gets the telegram,
                                    // diagram and date tabs back, with the display-present
                                    // checkbox hidden.
                                    if (toolClass == "SO" || toolClass == "SOP" || toolClass == "EC" || toolClass == "EC2" || toolClass == "X")
                                    {
                                        control.TelegramTabItem.Visibility = Visibility.Visible;
                                        control.DiagramTabItem.Visibility = Visibility.Visible;
                                        control.DateTabItem.Visibility = Visibility.Visible;
                                        control.DisplayPresentCheckBox.Visibility = Visibility.Collapsed;
                                    }
                                    // EC2 tools make items 4 and 9 of the standard column combo
                                    // box selectable again. Items 5 to 8 stay hidden and disabled.
                                    if (toolClass == "EC2")
                                    {
                                        ((ComboBoxItem)control.ColumnsComboBox.Items[4]).Visibility = Visibility.Visible;
                                        ((ComboBoxItem)control.ColumnsComboBox.Items[4]).IsEnabled = true;
                                        ((ComboBoxItem)control.ColumnsComboBox.Items[9]).Visibility = Visibility.Visible;
                                        ((ComboBoxItem)control.ColumnsComboBox.Items[9]).IsEnabled = true;
                                    }

                                    // Second detection path for the special-type tab, based on the
                                    // shape of the tool type string rather than on the class.
                                    Boolean SOP = false;
                                    try
                                    {
                                        // Example: a value "TB12-X3" splits into "TB12" and "X3".
                                        // The first part starts with "TB" and the second with 'X',
                                        // so SOP becomes true.
                                        string[] serialnumber = ((string)e.NewValue).Split('-');

                                        // A value without '-', a first part shorter than two
                                        // characters, an empty second part or a null value each
                                        // throws here. The empty catch then leaves SOP false.
                                        if (serialnumber[0].Substring(0, 2) == "TB" && serialnumber[1][0] == 'X')
                                        {
                                            SOP = true;
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // Class X, or a value matching the pattern above, shows the
                                    // special-type tab and makes the tool type text read-only so
                                    // it cannot be edited here.
                                    if (toolClass == "X" || SOP == true)
                                    {
                                        control.SpecialtypeTabItem.Visibility = Visibility.Visible;
                                        control.ToolTypTextBlock.IsReadOnly = true;
                                    }
                                    break;
                                }
                            // Network administrators only get network settings, and only for the
                            // classes listed. For class L and any other class, every tab stays
                            // hidden by the reset above.
                            case RUNLEVEL.NET_ADMINISTRATOR:
                                {
                                    if (toolClass == "SO" || toolClass == "SOP" || toolClass == "EC" || toolClass == "EC2" || toolClass == "X")
                                    {
                                        control.CommunicationTabItem.IsSelected = true;
                                        control.CommunicationTabItem.Visibility = Visibility.Visible;
                                        control.TelegramTabItem.Visibility = Visibility.Visible;

                                        // The 868 MHz radio takes priority. If 868MHZ is 1, the
                                        // RF868 tab is shown even when HST_WLAN1 or HST_WLAN2 is
                                        // also 1, and the WLAN, IP, roaming and radius tabs are
                                        // collapsed.
                                        if (control.tool.getParameter("TOOLCONFIG", "868MHZ").numberValue == 1)
                                        {
                                            control.RF868TabItem.IsSelected = true;
                                            control.RF868TabItem.Visibility = Visibility.Visible;
                                            control.WlanTabItem.Visibility = Visibility.Collapsed;
                                            control.IPTabItem.Visibility = Visibility.Collapsed;
                                            control.RoamingTabItem.Visibility = Visibility.Collapsed;
                                            control.RadiusTabItem.Visibility = Visibility.Collapsed;
                                        }
                                        else if (control.tool.getParameter("TOOLCONFIG", "HST_WLAN1").numberValue == 1 || control.tool.getParameter("TOOLCONFIG", "HST_WLAN2").numberValue == 1)
                                        {
                                            control.WlanTabItem.IsSelected = true;
                                            control.WlanTabItem.Visibility = Visibility.Visible;
                                            control.RF868TabItem.Visibility = Visibility.Collapsed;
                                            control.IPTabItem.Visibility = Visibility.Visible;
                                            control.RoamingTabItem.Visibility = Visibility.Visible;
                                            control.RadiusTabItem.Visibility = Visibility.Visible;
                                        }
                                        else
                                        {
                                            // With neither radio nor WLAN enabled, the whole
                                            // SetupTabControl is collapsed. All network tabs are
                                            // hidden as well, and the communication tab is
                                            // deselected.
                                            control.SetupTabControl.Visibility = Visibility.Collapsed; //No WLAN or Radio
                                            control.CommunicationTabItem.IsSelected = false;
                                            control.CommunicationTabItem.Visibility = Visibility.Collapsed;
                                            control.WlanTabItem.Visibility = Visibility.Collapsed;
                                            control.RF868TabItem.Visibility = Visibility.Collapsed;
                                            control.IPTabItem.Visibility = Visibility.Collapsed;
                                            control.RoamingTabItem.Visibility = Visibility.Collapsed;
                                            control.RadiusTabItem.Visibility = Visibility.Collapsed;
                                        }
                                    }
                                    break;
                                }

                            // In gauging mode the adjustment and MFU tabs are shown. The
                            // special-type tab, already shown above for this runlevel, is
                            // selected.
                            case RUNLEVEL.GAUGING:
                                {
                                    if (toolClass == "SOP" || toolClass == "EC" || toolClass == "EC2" || toolClass == "X")
                                    {
                                        control.SpecialtypeTabItem.IsSelected = true;
                                        control.AdjustmentTabItem.Visibility = Visibility.Visible;
                                        control.AdvancedAdjustionStackPanel.Visibility = Visibility.Hidden;
                                        control.MFUTabItem.Visibility = Visibility.Visible;

                                        // The tool type field is locked in four ways: grey
                                        // styling, no keyboard focus, no mouse hits, and
                                        // read-only. The same pattern is applied to the force,
                                        // gear and over-current fields that follow.
                                        control.ToolTypTextBlock.Background = Brushes.LightGray;
                                        control.ToolTypTextBlock.BorderBrush = Brushes.LightGray;
                                        control.ToolTypTextBlock.Focusable = false;
                                        control.ToolTypTextBlock.IsHitTestVisible = false;
                                        control.ToolTypTextBlock.IsReadOnly = true;

                                        control.MinForceTextBox.Background = Brushes.LightGray;
                                        control.MinForceTextBox.BorderBrush = Brushes.LightGray;
                                        control.MinForceTextBox.Focusable = false;
                                        control.MinForceTextBox.IsHitTestVisible = false;
                                        control.MinForceTextBox.IsReadOnly = true;

                                        control.MaxForceTextBox.Background = Brushes.LightGray;
                                        control.MaxForceTextBox.BorderBrush = Brushes.LightGray;
                                        control.MaxForceTextBox.Focusable = false;
                                        control.MaxForceTextBox.IsHitTestVisible = false;
                                        control.MaxForceTextBox.IsReadOnly = true;

                                        control.GearTextBox.Background = Brushes.LightGray;
                                        control.GearTextBox.BorderBrush = Brushes.LightGray;
                                        control.GearTextBox.Focusable = false;
                                        control.GearTextBox.IsHitTestVisible = false;
                                        control.GearTextBox.IsReadOnly = true;

                                        control.OverCurrentTextBox1.Background = Brushes.LightGray;
                                        control.OverCurrentTextBox1.BorderBrush = Brushes.LightGray;
                                        control.OverCurrentTextBox1.Focusable = false;
                                        control.OverCurrentTextBox1.IsHitTestVisible = false;
                                        control.OverCurrentTextBox1.IsReadOnly = true;
                                    }
                                    // Class SO gets only the MFU tab, selected. Its calibration
                                    // fields are not locked the way the other classes' are.
                                    if (toolClass == "SO")
                                    {
                                        control.MFUTabItem.IsSelected = true;
                                        control.MFUTabItem.Visibility = Visibility.Visible;
                                    }
                                    break;
                                }
                            // Service users see the service tab, selected, for every listed class
                            // except L.
                            case RUNLEVEL.SERVICE:
                                {
                                    if (toolClass == "SO" || toolClass == "SOP" || toolClass == "EC" || toolClass == "EC2" || toolClass == "X")
                                    {
                                        control.ServiceTabItem.IsSelected = true;
                                        control.ServiceTabItem.Visibility = Visibility.Visible;
                                    }
                                    break;
                                }

                            case RUNLEVEL.MANUFACTURER:
                                {
                                    // Shows the full set of tabs and panels, but leaves
                                    // RegulationTabItem collapsed.
                                    control.TelegramTabItem.Visibility = Visibility.Visible;
                                    control.DiagramTabItem.Visibility = Visibility.Visible;
                                    control.CommonTabItem.Visibility = Visibility.Visible;
                                    control.ManagmentTabItem.Visibility = Visibility.Visible;
                                    control.IndicatingTabItem.Visibility = Visibility.Visible;
                                    control.BasisTabItem.Visibility = Visibility.Visible;
                                    control.AdjustmentTabItem.Visibility = Visibility.Visible;
                                    control.RegulationTabItem.Visibility = Visibility.Collapsed;
                                    control.MonitoringTabItem.Visibility = Visibility.Visible;
                                    control.AdvancedAdjustionStackPanel.Visibility = Visibility.Visible;
                                    control.ParameterTab.Visibility = Visibility.Visible;
                                    control.LedPanel.Visibility = Visibility.Visible;
                                    control.UpdateTabItem.Visibility = Visibility.Visible;
                                    control.BasicSettingsAdvancesStackPanel.Visibility = Visibility.Visible;
                                    control.ScannerTypStackPanel.Visibility = Visibility.Visible;

                                    // Mirrors the Panasonic handling above, and shows the radio
                                    // type panel for all other tool types.
                                    if (control.tool.toolType == Parameter.TOOL_TYPE.PANASONIC)
                                    {
                                        control.CommunicationTabItem.Visibility = Visibility.Visible;
                                        control.TelegramTabItem.IsSelected = true;
                                        control.TelegramTabItem.Visibility = Visibility.Visible;
                                        control.RadioTypStackPanel.Visibility = Visibility.Hidden;
                                        control.WlanExperimentalTabItem.Visibility = Visibility.Collapsed;
                                    }
                                    else
                                    {
                                        control.RadioTypStackPanel.Visibility = Visibility.Visible;
                                    }
                                    control.UpdateTabItem.Visibility = Visibility.Visible;
                                    control.WKKTabItem.Visibility = Visibility.Visible;
                                    control.DateTabItem.Visibility = Visibility.Visible;
                                    control.BasicSetAdvancedStackPanel.Visibility = Visibility.Visible;
                                    control.BasicSetAdvancedStackPanel2.Visibility = Visibility.Visible;
                                    control.ServiceTabItem.Visibility = Visibility.Visible;
                                    control.SpecialtypeTabItem.Visibility = Visibility.Visible;
                                    control.DiplayAdvancedStackPanel.Visibility = Visibility.Visible;
                                    control.DispDirectionCheckBox.Visibility = Visibility.Visible;
                                    control.ForceFactorTextBox.IsReadOnly = false;
                                    control.PowerSwitchStackPanel.Visibility = Visibility.Visible;
                                    control.AbortOnDisplayStackPanel.Visibility = Visibility.Visible;

                                    // The dead-man trigger option is shown only when
                                    // compareFWVersion against V2_2_6_6 returns zero or more.
                                    // Otherwise it is collapsed.
                                    if (control.tool.compareFWVersion(Parameter.Tool.V2_2_6_6) >= 0)
                                    {
                                        control.DeadManTrigger.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        control.DeadManTrigger.Visibility = Visibility.Collapsed;
                                    }
                                    break;
                                }
                            // Evaluators get nothing beyond what the reset left visible.
                            case RUNLEVEL.EVALUATOR:
                                break;
                        }
                        // Applies after every runlevel case. For PROG3 tools whose
                        // compareFWVersion against storeVersion returns less than zero, these
                        // controls stay visible but are disabled.
                        if (control.tool.toolType == Parameter.TOOL_TYPE.PROG3 && control.tool.compareFWVersion(Parameter.Tool.storeVersion) < 0)
                        {
                            //PROG3 tools: display setup is not supported by firmware older than the store version
                            control.EnableDisplayStackPanel.IsEnabled = false;
                            // The waiting-time, abort and quit panels and the recovery checkbox
                            // are disabled for the same firmware condition as the display panel.
                            control.WaitingTimeStackPanelAll.IsEnabled = false;
                            control.AbortOnDisplayStackPanel.IsEnabled = false;
                            control.QuitStackPanel.IsEnabled = false;
                            control.RecoveryCheckBox.IsEnabled = false;
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    // The tool class is not one of the six handled classes, so the communication
                    // tab is hidden and no runlevel tab is shown again.
                    control.CommunicationTabItem.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // Same result when ToolInfo.calcType yields no class for the new value.
                control.CommunicationTabItem.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The body is empty, so a change of radio selection runs no code here.
        /// </summary>
        private void RadioComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// The body is empty, so a display mode change runs no code here.
        /// </summary>
        private void DisplayModeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        #endregion
    }
}
