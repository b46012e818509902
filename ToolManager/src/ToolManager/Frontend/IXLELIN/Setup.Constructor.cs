/*
 * Builds a Setup page around one tool parameter set and connects nearly every control on it to
 * that tool's parameters through WPF data binding. The chained parameterless constructor runs
 * first, so the named controls exist before anything here touches them. The page then registers
 * itself for its tool, makes sure the needed data structures are present, and hands the same tool
 * object to each sub-page placed in a tab. Runlevel, tool type and firmware comparisons decide
 * which tabs and panels are shown or enabled. A final direct call to toolTypeChangedCallback runs
 * once every binding is in place.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using toolmanager.Parameter;

namespace toolmanager.Frontend.IXLELIN
{
    public partial class Setup : UserControl
    {
        #region public

        /// <summary>
        /// Initialisierung mit der eines übergebenen Schrauberparametersatz
        /// </summary>
        /// <param name="tool">Schrauberparameter</param>
        public Setup(toolmanager.Parameter.Tool tool)
            : this()
        {
            // The tool is stored before anything else because most later steps read it through
            // this field. A few read the constructor parameter instead, which holds the same
            // reference.
            this.tool = tool;
            
            // Registration and creation of the data structures happen only for a non-null tool.
            if (this.tool != null)
            {
                // latestPages is keyed by tool. Removing the old entry first means Add meets no
                // existing key for this tool, so the map ends up holding only this newest page for
                // it. Wrapping the page in a WeakReference lets the entry point at the page
                // without keeping it alive for the garbage collector, so whoever reads the entry
                // has to check IsAlive or Target before using the page.
                latestPages.Remove(this.tool);
                latestPages.Add(this.tool, new WeakReference(this));
                // The checks and additions run under the collection's SyncRoot. Another thread
                // that locks the same root therefore cannot add or remove an entry between a null
                // check and the Add that follows it, which would otherwise risk adding the same
                // key twice.
                lock (this.tool.dataStructsHash.SyncRoot)
                {
                    // A null lookup is treated as a missing entry, and each missing title gets a
                    // fresh DataStruct built from its title and null. Later code that indexes
                    // these titles then finds an object. Entries already present are left as they
                    // are, keeping whatever data they hold. Only these eight titles are ensured.
                    // PROGRECORD, SCANRECORD, CHAINRECORD and TOOLSTORE, which are bound to grids
                    // further down, are not created here.
                    if (this.tool.dataStructsHash[DATASTRUCT_TITLES.TOOLCONFIG] == null)
                    {
                        this.tool.dataStructsHash.Add(DATASTRUCT_TITLES.TOOLCONFIG, new toolmanager.Parameter.DataStruct(DATASTRUCT_TITLES.TOOLCONFIG, null));
                    }
                    if (this.tool.dataStructsHash[DATASTRUCT_TITLES.TOOLSETUP] == null)
                    {
                        this.tool.dataStructsHash.Add(DATASTRUCT_TITLES.TOOLSETUP, new toolmanager.Parameter.DataStruct(DATASTRUCT_TITLES.TOOLSETUP, null));
                    }
                    if (this.tool.dataStructsHash[DATASTRUCT_TITLES.WLANSETUP] == null)
                    {
                        this.tool.dataStructsHash.Add(DATASTRUCT_TITLES.WLANSETUP, new toolmanager.Parameter.DataStruct(DATASTRUCT_TITLES.WLANSETUP, null));
                    }
                    if (this.tool.dataStructsHash[DATASTRUCT_TITLES.RF868SETUP] == null)
                    {
                        // WLANSETUP and RF868SETUP are ensured here. Their grids are bound below,
                        // and LIVE_TIMER is read from the WLANSETUP group later on.
                        this.tool.dataStructsHash.Add(DATASTRUCT_TITLES.RF868SETUP, new toolmanager.Parameter.DataStruct(DATASTRUCT_TITLES.RF868SETUP, null));
                    }
                    if (this.tool.dataStructsHash[DATASTRUCT_TITLES.DIAGNOSIS] == null)
                    {
                        this.tool.dataStructsHash.Add(DATASTRUCT_TITLES.DIAGNOSIS, new toolmanager.Parameter.DataStruct(DATASTRUCT_TITLES.DIAGNOSIS, null));
                    }
                    if (this.tool.dataStructsHash[DATASTRUCT_TITLES.LEDSETUP] == null)
                    {
                        this.tool.dataStructsHash.Add(DATASTRUCT_TITLES.LEDSETUP, new toolmanager.Parameter.DataStruct(DATASTRUCT_TITLES.LEDSETUP, null));
                    }
                    // The DATE entry matters beyond the grids: the time and date text blocks near
                    // the end take this object directly as their binding source.
                    if (this.tool.dataStructsHash[DATASTRUCT_TITLES.DATE] == null)
                    {
                        this.tool.dataStructsHash.Add(DATASTRUCT_TITLES.DATE, new toolmanager.Parameter.DataStruct(DATASTRUCT_TITLES.DATE, null));
                    }
                    if (this.tool.dataStructsHash[DATASTRUCT_TITLES.USER_SIGNATURE] == null)
                    {
                        this.tool.dataStructsHash.Add(DATASTRUCT_TITLES.USER_SIGNATURE, new toolmanager.Parameter.DataStruct(DATASTRUCT_TITLES.USER_SIGNATURE, null));
                    }
                }
            }
            
            // All sub-pages are constructed with the same tool reference, so they work on the same
            // parameter set this page binds to. The tab contents are created before any visibility
            // rules are applied, so a tab that is collapsed later still owns a built page.
            UpdateTabItem.Content = new UpdatePage(this.tool);
            ServiceTabItem.Content = new Service(this.tool);
            RF868TabItem.Content = new RF868Page(this.tool);
            MFUTabItem.Content = new MFU(this.tool);
            RadiusTabItem.Content = new Certificate(this.tool);
            RoamingTabItem.Content = new Roaming(this.tool);
            DMSTabItem.Content = new DmsSetup(this.tool);
            WlanTabItem.Content = new Wlan(this.tool);
            IPTabItem.Content = new Ip4(this.tool);
            StoreTabItem.Content = new Store(this.tool);
            WlanExperimentalTabItem.Content = new WlanExperimental(this.tool);

            // ---------------- Sichtbarkeit / Aktivierung / Selektion
            if ((App.mainFrame.runlevel != toolmanager.Frontend.RUNLEVEL.NET_ADMINISTRATOR))
            {
                // The WLAN tabs' visibility and selection are tied to the module flags only for
                // runlevels other than NET_ADMINISTRATOR. At NET_ADMINISTRATOR these tabs keep
                // whatever visibility and selection they already have. Both WLAN flags feed one
                // MultiBinding, so the converter receives both values in the order they are added,
                // and it runs again whenever either parameter changes.
                MultiBinding tmVisibility = new MultiBinding();
                tmVisibility.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, WLAN_MODUL.HST_WLAN1).getBindingNumberValue());
                tmVisibility.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, WLAN_MODUL.HST_WLAN2).getBindingNumberValue());
                tmVisibility.Converter = new Frontend.IXLELIN.wlanModulToVisibility();
                // One MultiBinding instance is applied to both WlanTabItem and IPTabItem. WPF lets
                // a binding object serve several targets as long as it is not modified after its
                // first use, and here it keeps the two tabs showing or hiding together.
                WlanTabItem.SetBinding(UIElement.VisibilityProperty, tmVisibility);
                IPTabItem.SetBinding(UIElement.VisibilityProperty, tmVisibility);

                // A separate MultiBinding is needed because this one targets IsSelected with a
                // different converter, and a binding may not be changed once it has been attached.
                MultiBinding tmSelected = new MultiBinding();
                tmSelected.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, WLAN_MODUL.HST_WLAN1).getBindingNumberValue());
                tmSelected.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, WLAN_MODUL.HST_WLAN2).getBindingNumberValue());
                tmSelected.Converter = new Frontend.IXLELIN.wlanModulToSelected();
                // TabItem.IsSelected binds two-way by default. OneWay stops the user's tab clicks
                // from being pushed back through wlanModulToSelected into the WLAN parameters, so
                // selection only follows the flags.
                tmSelected.Mode = BindingMode.OneWay;
                WlanTabItem.SetBinding(TabItem.IsSelectedProperty, tmSelected);

                MultiBinding rf868Visibility = new MultiBinding();
                // The RF868 tab reuses the WLAN converters. Its MultiBinding receives the 868MHZ
                // parameter twice, so the converter always gets two equal values, for example (1,
                // 1) or (0, 0).
                rf868Visibility.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, "868MHZ").getBindingNumberValue());
                rf868Visibility.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, "868MHZ").getBindingNumberValue());
                rf868Visibility.Converter = new Frontend.IXLELIN.wlanModulToVisibility();
                RF868TabItem.SetBinding(UIElement.VisibilityProperty, rf868Visibility);

                // This follows the same OneWay rule as the WLAN tab: selecting or leaving the
                // RF868 tab does not write the 868MHZ value.
                MultiBinding rf868Selected = new MultiBinding();
                rf868Selected.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, "868MHZ").getBindingNumberValue());
                rf868Selected.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, "868MHZ").getBindingNumberValue());
                rf868Selected.Converter = new Frontend.IXLELIN.wlanModulToSelected();
                rf868Selected.Mode = BindingMode.OneWay;
                RF868TabItem.SetBinding(TabItem.IsSelectedProperty, rf868Selected);

                // TelegramTabItem only gets a selection binding here, driven by RESERVE04 passed
                // twice. Its visibility is not bound in this block.
                MultiBinding tmTelegramSelected = new MultiBinding();
                tmTelegramSelected.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, TOOLCONFIG.RESERVE04).getBindingNumberValue());
                tmTelegramSelected.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, TOOLCONFIG.RESERVE04).getBindingNumberValue());
                tmTelegramSelected.Converter = new Frontend.IXLELIN.wlanModulToSelected();
                tmTelegramSelected.Mode = BindingMode.OneWay;
                TelegramTabItem.SetBinding(TabItem.IsSelectedProperty, tmTelegramSelected);
                
            }

            // toolTypeProperty is a dependency property of this control fed from the TOOL_TYPE
            // text. Later changes to that parameter therefore reach its change callback, which the
            // constructor also calls directly at its very end.
            SetBinding(toolTypeProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, TOOLCONFIG.TOOL_TYPE).getBindigTextValue());
            RadioComboBox.SelectedIndex = 5;
            // Accu tools get neither the Date tab nor the Update tab. Collapsed, unlike Hidden,
            // also frees the space of the tab headers.
            if (this.tool.toolType == toolmanager.Parameter.TOOL_TYPE.ACCUTOOL)
            {
                DateTabItem.Visibility = Visibility.Collapsed;
                UpdateTabItem.Visibility = Visibility.Collapsed;
            }
            // compareFWVersion gives a negative result when the tool's firmware ranks below the
            // given threshold, and zero or more at or above it, as the firmware check commented
            // further down also relies on. Below programChains the Date tab is disabled, not
            // hidden.
            if (this.tool.compareFWVersion(tool.programChains) < 0)
            {
                DateTabItem.IsEnabled = false;
            }

            // The two outcomes exclude each other. Firmware below serviceVersion disables the
            // whole Service tab. Firmware at or above it keeps the tab usable and disables the
            // four PID stack panels instead.
            if (tool.compareFWVersion(tool.serviceVersion) < 0)
            {
                ServiceTabItem.IsEnabled = false;
            }
            else
            {
                PID25StackPanel.IsEnabled = false;
                PID12StackPanel.IsEnabled = false;
                PID8StackPanel.IsEnabled = false;
                PID3StackPanel.IsEnabled = false;
            }

            // Startup menu settings are greyed out on firmware older than startUpMenüVersion. The
            // SetupOnStartup binding below is still attached, so the stored value keeps being
            // shown.
            if (this.tool.compareFWVersion(this.tool.startUpMenüVersion) < 0)
            {
                SetupOnStartUpStackPanel.IsEnabled = false;
            }

            // -------------- Datastructs ----------------
            try
            {
                // Each DataStruct grid is bound inside its own try with an empty catch. A failure
                // for one title, such as an entry that fails the DataStruct cast, is discarded,
                // and the remaining grids are still bound. The path parameterDemo is resolved on
                // the source at run time. A missing property there shows up as a WPF binding
                // error, not an exception, so these catch blocks never see it.
                Binding binding = new Binding("parameterDemo");
                binding.Source = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash[DATASTRUCT_TITLES.TOOLCONFIG];
                dataGridConfig.SetBinding(DataGrid.ItemsSourceProperty, binding);
            }
            catch { }
            try
            {
                Binding bindingSetup = new Binding("parameterDemo");
                // TOOLSETUP is one of the titles ensured at the top, so when tool is non-null this
                // lookup finds at least the empty DataStruct created there.
                bindingSetup.Source = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash[DATASTRUCT_TITLES.TOOLSETUP];
                dataGridSetup.SetBinding(DataGrid.ItemsSourceProperty, bindingSetup);
            }
            catch { }
            try
            {
                Binding bindingRF868Setup = new Binding("parameterDemo");
                bindingRF868Setup.Source = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash[DATASTRUCT_TITLES.RF868SETUP];
                dataGridRF868.SetBinding(DataGrid.ItemsSourceProperty, bindingRF868Setup);
            }
            catch { }
            try
            {
                Binding bindingWlanSetup = new Binding("parameterDemo");
                bindingWlanSetup.Source = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash[DATASTRUCT_TITLES.WLANSETUP];
                dataGridWLAN.SetBinding(DataGrid.ItemsSourceProperty, bindingWlanSetup);
            }
            catch { }
            try
            {
                // PROGRECORD, SCANRECORD and CHAINRECORD are not among the ensured titles, so
                // these lookups can return null when the tool has no such structure yet. The
                // surrounding try keeps any resulting exception from ending the constructor.
                Binding bindingProgRecord = new Binding("parameterDemo");
                bindingProgRecord.Source = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash[DATASTRUCT_TITLES.PROGRECORD];
                dataGridProgRecord.SetBinding(DataGrid.ItemsSourceProperty, bindingProgRecord);
            }
            catch { }
            try
            {
                Binding bindingScanRecord = new Binding("parameterDemo");
                bindingScanRecord.Source = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash[DATASTRUCT_TITLES.SCANRECORD];
                dataGridScanRecord.SetBinding(DataGrid.ItemsSourceProperty, bindingScanRecord);
            }
            catch { }
            try
            {
                Binding bindingChainRecord = new Binding("parameterDemo");
                bindingChainRecord.Source = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash[DATASTRUCT_TITLES.CHAINRECORD];
                dataGridChainRecord.SetBinding(DataGrid.ItemsSourceProperty, bindingChainRecord);
            }
            catch { }
            try
            {
                // LEDSETUP is ensured at the top. The same group also supplies the SLOT parameters
                // that colour the LED pattern rectangles near the end.
                Binding bindingLEDSetup = new Binding("parameterDemo");
                bindingLEDSetup.Source = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash[DATASTRUCT_TITLES.LEDSETUP];
                dataGridLED.SetBinding(DataGrid.ItemsSourceProperty, bindingLEDSetup);
            }
            catch { }
            try
            {
                // TOOLSTORE is likewise looked up without having been ensured. Its parameters are
                // only bound to text boxes when the firmware reaches storeVersion.
                Binding bindingToolStore = new Binding("parameterDemo");
                bindingToolStore.Source = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash[DATASTRUCT_TITLES.TOOLSTORE];
                dataGridStore.SetBinding(DataGrid.ItemsSourceProperty, bindingToolStore);
            }
            catch { }
            try
            {
                // USER_SIGNATURE is ensured at the top, so with a non-null tool this lookup finds
                // at least an empty DataStruct.
                Binding bindingUserSignatur = new Binding("parameterDemo");
                bindingUserSignatur.Source = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash[DATASTRUCT_TITLES.USER_SIGNATURE];
                dataGridUserSignatur.SetBinding(DataGrid.ItemsSourceProperty, bindingUserSignatur);
            }
            catch { }
            //---------- Etikett -------------
            pageLabel = "Setup_Label_00";

            // ------------- Radius ----------------
            Binding WlanRadius = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.WLAN_MODUL.HST_WLAN2).getBindingNumberValue();
            // The Radius tab's visibility follows the HST_WLAN2 number alone, through
            // NumberToVisibility(false). Window.VisibilityProperty is the VisibilityProperty
            // inherited from UIElement, so this is the same property the other tabs bind to.
            WlanRadius.Converter = new NumberToVisibility(false);
            RadiusTabItem.SetBinding(Window.VisibilityProperty, WlanRadius);
            
            // From here on, text boxes receive a parameter's text binding, while check boxes and
            // combo boxes receive its number binding. TextBox.Text binds two-way by default and
            // writes back when the box loses focus. A typed value therefore reaches the parameter
            // only after the user leaves the field.
            FacilityMemoTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.FACILITY_MEMO).getBindigTextValue());
            
            InventoryNumberTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SPINDLE_DESCRIPT).getBindigTextValue());
            // Selector.SelectedIndex also binds two-way by default, so the combo box position is
            // the stored number. Choosing the third entry writes 2, and a stored 0 selects the
            // first entry.
            LanguageComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.DISPLAY_LANGUAGE).getBindingNumberValue());
            // ToggleButton.IsChecked binds two-way by default too, so ticking a box writes the
            // parameter through its number binding.
            WaitingTimeActiveCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.WAIT_TIME_ACTIVE).getBindingNumberValue());

            // Here getParameter is called with the group and name as plain strings. It reaches the
            // same WAIT_TIME_ACTIVE parameter the check box above writes, so ticking that box
            // shows or hides WaitingTimeStackPanel. A WPF Binding cannot be changed once attached,
            // which is why every binding that carries a converter comes from its own
            // getBindingNumberValue call.
            Binding waitTimeVisibility = this.tool.getParameter("TOOLCONFIG", "WAIT_TIME_ACTIVE").getBindingNumberValue();
            waitTimeVisibility.Converter = new NumberToVisibility(false);
            WaitingTimeStackPanel.SetBinding(UIElement.VisibilityProperty, waitTimeVisibility);

            // PARAM_57 is addressed by its string name within the TOOLSETUP group.
            WaitingTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, "PARAM_57").getBindigTextValue());

            // The power-switch check box writes CUR_TAB_PRESENT in the TOOLCONFIG group, not a
            // TOOLSETUP parameter.
            PowerSwitchCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.CUR_TAB_PRESENT).getBindingNumberValue());
            
            AbortActiveCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.ABORT).getBindingNumberValue());

            // ABORT drives both AbortActiveCheckBox and, through this separate converter binding,
            // the visibility of AbortTimeStackPanel. The abort time field therefore appears and
            // disappears with the tick.
            Binding AbortTimeVisibility = this.tool.getParameter("TOOLSETUP", "ABORT").getBindingNumberValue();
            AbortTimeVisibility.Converter = new NumberToVisibility(false);
            AbortTimeStackPanel.SetBinding(UIElement.VisibilityProperty, AbortTimeVisibility);
            // The abort cycle time is entered as text. Its panel's visibility was just bound to
            // ABORT, so the field is reachable only according to that flag.
            AbortTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.ABORT_TIGHT_CYCLE_TIME).getBindigTextValue());
            DispDirectionCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.DISP_DIRECTION).getBindingNumberValue());
            // The combo box index is the stored picture folder number. The four LED combo boxes
            // that follow store mode numbers the same way, and their parameters also steer the
            // matching time panels further down.
            DispPicFolderComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.DISP_PIC_FOLDER).getBindingNumberValue());
            SingleIoLEDComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SINGLE_IO_LED).getBindingNumberValue());
            SingleNioLEDComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SINGLE_NIO_LED).getBindingNumberValue());
            GroupIoLEDComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.GROUP_IO_LED).getBindingNumberValue());
            GroupNioLEDComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.GROUP_NIO_LED).getBindingNumberValue());

            // SEND_KEEP_ALIVE and LAMP_ON are each used twice: here for their check boxes, and
            // later for the visibility of AlivePeriodStackPanel and AfterGlowStackPanel.
            SendKeepAliveCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SEND_KEEP_ALIVE).getBindingNumberValue());
            
            LampOnCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.LAMP_ON).getBindingNumberValue());
            LampDelayOffTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.LAMP_DELAY_OFF_TIME).getBindigTextValue());
            ManualModeCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.MANUAL_MODE_ON).getBindingNumberValue());
            KeepAlivePeriodTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.KEEP_ALIVE_TIME).getBindigTextValue());

            // Sleep and switch-off times are plain text bindings with no converter or visibility
            // rule attached.
            SleepTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SLEEP_TIME).getBindigTextValue());
            SwitchOffTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SWITCH_OFF_TIME).getBindigTextValue());

            // jetzt wieder zusammen gezimmert werden
            MultiBinding displayMode_Binding = new MultiBinding();
            // The display mode combo box index is computed from two TOOLSETUP parameters together,
            // DISPLAY_MODE and LOC_ACTIVE. displayModeBitsConverter decides the index, and a
            // change to either parameter makes WPF run it again.
            displayMode_Binding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.DISPLAY_MODE).getBindingNumberValue());
            displayMode_Binding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.LOC_ACTIVE).getBindingNumberValue());
            displayMode_Binding.Converter = new displayModeBitsConverter();
            DisplayModeComboBox.SetBinding(Selector.SelectedIndexProperty, displayMode_Binding);

            // Two combo boxes share DISPLAY_UNITS, so a selection in one moves the other. Which of
            // them is visible is decided by the TORQUE_SOURCE bindings below.
            DisplayUnitsComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.DISPLAY_UNITS).getBindingNumberValue());
            DisplayUnitsComboBoxLength.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.DISPLAY_UNITS).getBindingNumberValue());
            
            EnableDisplayComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.ENABLE_DISPLAY).getBindingNumberValue());
            BeepStartCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.STARTUP_BEEP_ON).getBindingNumberValue());
            BeepScanCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SCAN_BEEP_ON).getBindingNumberValue());
            // BeepContainer and DelayEmptyMessage are stored in the TOOLCONFIG bits named
            // BIT12_RESERVE and BIT11_RESERVE, given as strings. Their visibility is bound to
            // TOOL_SHAPE further down.
            BeepContainerCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, "BIT12_RESERVE").getBindingNumberValue());
            DelayEmptyMessageCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, "BIT11_RESERVE").getBindingNumberValue());

            // Graphic column count, divider and rate are editable as text here. GRAPHIC_COLUMN and
            // GRAPHIC_RATE also feed the time-frame text and the two index-based combo boxes
            // below, so an edit in one form updates the others.
            DiagramColumnsTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.GRAPHIC_COLUMN).getBindigTextValue());
            DiagramDividerTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.GRAPHIC_DEVIDER).getBindigTextValue());
            DiagramSampleRateTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.GRAPHIC_RATE).getBindigTextValue());

            MultiBinding timeFrameBinding = new MultiBinding();
            // TimeFrameTextBlock shows a value derived from the column count and the sample rate
            // via ColumnSapleRateToTimeFrame. TextBlock.Text binds one-way by default, so the
            // result is display only and is recalculated whenever either parameter changes.
            timeFrameBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.GRAPHIC_COLUMN).getBindingNumberValue());
            timeFrameBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.GRAPHIC_RATE).getBindingNumberValue());
            timeFrameBinding.Converter = new ColumnSapleRateToTimeFrame();
            TimeFrameTextBlock.SetBinding(TextBlock.TextProperty, timeFrameBinding);

            Binding sampleRateBiding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.GRAPHIC_RATE).getBindingNumberValue();
            // SampleRateToSelectedIndex turns the stored rate into a combo box index. Because
            // SelectedIndex is two-way, a new selection passes back through the same converter
            // before it reaches GRAPHIC_RATE.
            sampleRateBiding.Converter = new SampleRateToSelectedIndex();
            SampleRateComboBox.SetBinding(Selector.SelectedIndexProperty, sampleRateBiding);
            
            Binding columnsBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.GRAPHIC_COLUMN).getBindingNumberValue();
            // One columnsBinding object serves both ColumnsComboBox and ColumnsComboBoxSO. This is
            // allowed because the binding is not altered after it is first attached, and it keeps
            // both boxes on the same GRAPHIC_COLUMN value.
            columnsBinding.Converter = new GrafikParameterToIndex();
            ColumnsComboBox.SetBinding(ComboBox.SelectedIndexProperty, columnsBinding);
            ColumnsComboBoxSO.SetBinding(ComboBox.SelectedIndexProperty, columnsBinding);

            // visibleC and invisibleC read the same TORQUE_SOURCE number through
            // currentToVisibility and differ only in ConverterParameter, true here and false
            // below. ColumnsComboBox, IndicatingForceTextBlock and DisplayUnitsComboBox use the
            // true variant. ColumnsComboBoxSO, IndicatingCurrentTextBlock and
            // DisplayUnitsComboBoxLength use the false variant, so each pair of alternative
            // controls is switched by the one parameter.
            Binding visibleC = this.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").getBindingNumberValue();
            visibleC.Converter = new currentToVisibility();
            visibleC.ConverterParameter = true;
            ColumnsComboBox.SetBinding(UIElement.VisibilityProperty, visibleC);
            IndicatingForceTextBlock.SetBinding(UIElement.VisibilityProperty, visibleC);
            DisplayUnitsComboBox.SetBinding(UIElement.VisibilityProperty, visibleC);
            
            Binding invisibleC = this.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").getBindingNumberValue();
            invisibleC.Converter = new currentToVisibility();
            invisibleC.ConverterParameter = false;
            // This is the false variant of the TORQUE_SOURCE visibility binding. Like visibleC, it
            // is shared by three targets and never modified after the first SetBinding.
            ColumnsComboBoxSO.SetBinding(UIElement.VisibilityProperty, invisibleC);
            IndicatingCurrentTextBlock.SetBinding(UIElement.VisibilityProperty, invisibleC);
            DisplayUnitsComboBoxLength.SetBinding(UIElement.VisibilityProperty, invisibleC);

            if (App.mainFrame.runlevel != toolmanager.Frontend.RUNLEVEL.MANUFACTURER)
            {
                ((ComboBoxItem)ColumnsComboBox.Items[4]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBox.Items[4]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBox.Items[5]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBox.Items[5]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBox.Items[6]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBox.Items[6]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBox.Items[7]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBox.Items[7]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBox.Items[8]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBox.Items[8]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBox.Items[9]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBox.Items[9]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBox.Items[10]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBox.Items[10]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[4]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[4]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[5]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[5]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[6]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[6]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[7]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[7]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[8]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[8]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[9]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[9]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[10]).Visibility = Visibility.Collapsed;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[10]).IsEnabled = false;
                // This is still the branch for every runlevel except MANUFACTURER. Along with
                // these two tabs, both column combo boxes have their items at indexes 4 to 10
                // collapsed and disabled, leaving only entries 0 to 3 for the user. The index
                // casts assume each combo box holds at least eleven ComboBoxItem entries; with
                // fewer, they throw outside any try.
                StoreTabItem.Visibility = Visibility.Collapsed;
                WlanExperimentalTabItem.Visibility = Visibility.Collapsed;
            }

            // From the firmware version noExtendedPartBit on, the old diagram panel is always
            // hidden. Hidden, rather than Collapsed, keeps its layout space.
            if (tool.compareFWVersion(toolmanager.Parameter.Tool.noExtendedPartBit) >= 0)
            {
                oldDiagrammPanel.Visibility = Visibility.Hidden;
            }
            else
            {
                // Below noExtendedPartBit the panel is not fixed but follows the TOOLCONFIG
                // SD_CARD_EXT_PART number, passed through NumberToVisibilityHidden with parameter
                // true.
                Binding oldDiagrammMode = this.tool.getParameter("TOOLCONFIG", "SD_CARD_EXT_PART").getBindingNumberValue();
                oldDiagrammMode.Converter = new NumberToVisibilityHidden();
                oldDiagrammMode.ConverterParameter = true;
                oldDiagrammPanel.SetBinding(Window.VisibilityProperty, oldDiagrammMode);
            }

            // AUTOFREE_TIME is edited here. Whether its panel is shown depends on
            // AUTOFREE_TIME_BIT further down, which also takes part in the operating mode index.
            AutoFreeTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.AUTOFREE_TIME).getBindigTextValue());
            SingleIoTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.IO_TIME).getBindigTextValue());
            SingleNioTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.NIO_TIME).getBindigTextValue());
            GroupIoTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.ALL_IO_TIME).getBindigTextValue());
            GroupNioTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.ALL_NIO_TIME).getBindigTextValue());
            // POWER_SAVE_ON is used again below to show or hide PowerSaveStackPanel.
            PowerSaveOnCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.POWER_SAVE_ON).getBindingNumberValue());

            // Spool timeout and retry count are TOOLSETUP values. The SpoolStackPanel holding them
            // is shown according to the TOOLCONFIG flag ENTER_INTO_SPOOL, which
            // SpoolPresentCheckBox also edits.
            SpoolTimeoutTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SPOOL_TIMEOUT).getBindigTextValue());
            SpoolMaxRetries.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SPOOL_MAX_RESEND).getBindigTextValue());

            SendIODiagramCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SEND_IO_DIAGRAM).getBindingNumberValue());
            SendNIODiagramCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SEND_NIO_DIAGRAM).getBindingNumberValue());
            SendUnscrewDiagramCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SEND_UNSCREW_DIAG).getBindingNumberValue());
            
            SaveDiagramAlwaysCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SAVE_DIAGRAM).getBindingNumberValue());
            TGVersionComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.TG_VERSION).getBindingNumberValue());
           
            // TGBlockPRCheckbox writes the TOOLCONFIG bit BIT10_RESERVE.
            TGBlockPRCheckbox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.BIT10_RESERVE).getBindingNumberValue());

            // The key RESERVE_055_08..15 is passed literally, dots included, and has to match the
            // parameter's name character for character.
            SendAllIONIOCheckbox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, "RESERVE_055_08..15").getBindingNumberValue());
            // MFU serial communication gets a binding only for IXLELIN tools at or above
            // V2_2_6_11. There the check box and the enablement of mfuSerModeStackPanel both
            // follow RESERVE_028_04. The panel gets its own binding of that parameter through
            // ValueToEnable with parameter true. OneWay matches the IsEnabled default and states
            // that no value flows back.
            if (this.tool.toolType == toolmanager.Parameter.TOOL_TYPE.IXLELIN && this.tool.compareFWVersion(toolmanager.Parameter.Tool.V2_2_6_11) >= 0)
            {
                MFUSerComCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.RESERVE_028_04).getBindingNumberValue());
                Binding mfuSerModeEnabled = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.RESERVE_028_04).getBindingNumberValue();
                mfuSerModeEnabled.Converter = new ValueToEnable();
                mfuSerModeEnabled.ConverterParameter = true;
                mfuSerModeEnabled.Mode = BindingMode.OneWay;
                mfuSerModeStackPanel.SetBinding(UIElement.IsEnabledProperty, mfuSerModeEnabled);
            }
            else
            {
                // ist immer editierbar, aber es gibt keine entsprechende FW-Funktion
                mfuSerModeStackPanel.IsEnabled = true;
                // On other tools or older firmware the check box is collapsed. The panel's
                // enablement is set directly, with no binding, so it no longer depends on any
                // parameter.
                MFUSerComCheckBox.Visibility = Visibility.Collapsed;
            }

            // ACK_ON_DISPLAY is bound here, but its panel is collapsed for every tool and
            // runlevel, so the choice cannot be changed on this page. The parameter object is
            // still handed to quitConverter below.
            AckOnDisplayCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.ACK_ON_DISPLAY).getBindingNumberValue());
            AckOnScannerCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.BIT14_RESERVE).getBindingNumberValue());
            AckOndisplayPanel.Visibility = Visibility.Collapsed;

            // AckOnScannerPanel visibility combines the TOOLCONFIG SCANNER flag with the TOOLSETUP
            // NIO_ACK value through displayNIOScannConverter, so it is re-evaluated when either
            // one changes.
            MultiBinding AckScannVisibility = new MultiBinding();
            AckScannVisibility.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SCANNER).getBindingNumberValue());
            AckScannVisibility.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.NIO_ACK).getBindingNumberValue());
            AckScannVisibility.Converter = new displayNIOScannConverter();
            AckOnScannerPanel.SetBinding(UIElement.VisibilityProperty, AckScannVisibility);
            
            // TOOL_SHAPE passes through NumberToVisibility with the argument true, unlike the
            // false variant used elsewhere. One shared binding drives the visibility of both
            // BeepContainerCheckBox and DelayEmptyMessageCheckBox.
            Binding toolShapeVisibility = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.TOOL_SHAPE).getBindingNumberValue();
            toolShapeVisibility.Converter = new NumberToVisibility(true);
            BeepContainerCheckBox.SetBinding(UIElement.VisibilityProperty, toolShapeVisibility);
            DelayEmptyMessageCheckBox.SetBinding(UIElement.VisibilityProperty, toolShapeVisibility);

            // NoQiutCheckBox is checked from NIO_ACK through quitConverter. ConverterParameter
            // holds the ACK_ON_DISPLAY ToolParameter object itself, not a binding, so the
            // converter can read it during each conversion. A change to ACK_ON_DISPLAY alone does
            // not re-run this binding; only a change to NIO_ACK does.
            Binding noQuit = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.NIO_ACK).getBindingNumberValue();
            noQuit.Converter = new quitConverter();
            noQuit.ConverterParameter = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.ACK_ON_DISPLAY);
            NoQiutCheckBox.SetBinding(ToggleButton.IsCheckedProperty, noQuit);
            // Firmware below V2_2_6_20 gets the no-scanner entry of the scanner combo box
            // collapsed and disabled, so the user cannot choose it.
            if (this.tool.compareFWVersion(toolmanager.Parameter.Tool.V2_2_6_20) < 0)
            {
                ScannerNoScannerComboBoxItem.Visibility = Visibility.Collapsed;
                ScannerNoScannerComboBoxItem.IsEnabled = false;
            }

            // QuitInHandmode stores into LAMP_MODE. Below V2_2_5_31 it stays bound and shows the
            // value, but it is disabled.
            QuitInHandmode.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.LAMP_MODE).getBindingNumberValue());
            if (this.tool.compareFWVersion(toolmanager.Parameter.Tool.V2_2_5_31) < 0)
            {
                QuitInHandmode.IsEnabled = false;
            }

            // SETUP_ON_STARTUP is the only source of this binding. The SCANNER_MODE_SELECTABLE and
            // HAND_MODE_SELECTABLE parameter objects go into a list passed as ConverterParameter,
            // so setupMenuOnStartUpChecked can consult them. Ticking the two selectable check
            // boxes below does not by itself re-run this converter. Setting ConverterParameter
            // before Converter is harmless, because neither is used until SetBinding.
            Binding setupOnStartUp = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SETUP_ON_STARTUP).getBindingNumberValue();
            List<toolmanager.Parameter.ToolParameter> setupOnStartUpPar = new List<toolmanager.Parameter.ToolParameter>();
            setupOnStartUpPar.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SCANNER_MODE_SELECTABLE));
            setupOnStartUpPar.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.HAND_MODE_SELECTABLE));
            setupOnStartUp.ConverterParameter = setupOnStartUpPar;
            setupOnStartUp.Converter = new setupMenuOnStartUpChecked();
            SetupOnStartupCheckBox.SetBinding(ToggleButton.IsCheckedProperty, setupOnStartUp);

            // These two check boxes edit the same selectable flags that setupMenuOnStartUpChecked
            // receives in its parameter list.
            ScannerSelectableCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SCANNER_MODE_SELECTABLE).getBindingNumberValue());
            HandmodeSelectableCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.HAND_MODE_SELECTABLE).getBindingNumberValue());

            SendAbortTGCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SEND_ABORT_TG).getBindingNumberValue());

            // LIVE_TIMER comes from the WLANSETUP group, one of the structures ensured at the top.
            LiveBitTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.WLANSETUP, toolmanager.Frontend.IXLELIN.WLANSETUP.LIVE_TIMER).getBindigTextValue());
            // IO and NIO sounds are chosen by combo box index. The vibration times below are plain
            // text bindings.
            IOSoundComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SOUND_IO).getBindingNumberValue());
            NIOSoundComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SOUND_NIO).getBindingNumberValue());
            IOSoundTime.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.TIME_IO).getBindingNumberValue());
            NIOSoundTime.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.TIME_NIO).getBindingNumberValue());
            IoVibrationTime.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.VIB_TIME_IO).getBindigTextValue());
            NioVibrationTime.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.VIB_TIME_NIO).getBindigTextValue());
            AllIoVibrationTime.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.VIB_TIME_ALL_IO).getBindigTextValue());
            AllNioVibrationTime.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.VIB_TIME_ALL_NIO).getBindigTextValue());

            // A second binding is set on IOSoundTime.TextProperty here. When SetBinding is called
            // again for the same property, the newer binding takes the place of the older one, so
            // TIME_IO is shown and written back through ValueToTextDecPoint1.
            Binding timeIoBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.TIME_IO).getBindingNumberValue();
            timeIoBinding.Converter = new ValueToTextDecPoint1();
            IOSoundTime.SetBinding(TextBox.TextProperty, timeIoBinding);

            // The same applies to NIOSoundTime: its last binding routes TIME_NIO through
            // ValueToTextDecPoint1.
            Binding timeNioBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.TIME_NIO).getBindingNumberValue();
            timeNioBinding.Converter = new ValueToTextDecPoint1();
            NIOSoundTime.SetBinding(TextBox.TextProperty, timeNioBinding);

            // PowerSaveStackPanel follows POWER_SAVE_ON and AfterGlowStackPanel follows LAMP_ON,
            // each through NumberToVisibility(false). The dependent fields are therefore shown
            // according to the matching check box set earlier.
            Binding powerSaveVisibility = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.POWER_SAVE_ON).getBindingNumberValue();
            powerSaveVisibility.Converter = new NumberToVisibility(false);
            PowerSaveStackPanel.SetBinding(UIElement.VisibilityProperty, powerSaveVisibility);

            Binding lampOnVisibility = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.LAMP_ON).getBindingNumberValue();
            lampOnVisibility.Converter = new NumberToVisibility(false);
            AfterGlowStackPanel.SetBinding(UIElement.VisibilityProperty, lampOnVisibility);

            // SetupMenuStackPanel visibility also reads SETUP_ON_STARTUP. The explicit OneWay
            // means nothing is written back from the panel.
            Binding setupMenuOnStartUpBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SETUP_ON_STARTUP).getBindingNumberValue();
            setupMenuOnStartUpBinding.Mode = BindingMode.OneWay;
            setupMenuOnStartUpBinding.Converter = new NumberToVisibility(false);
            SetupMenuStackPanel.SetBinding(UIElement.VisibilityProperty, setupMenuOnStartUpBinding);


            // operationModeStackPanel enablement is the MANUAL_MODE_ON number passed through
            // NumberToBooleanInv, so it reacts to ManualModeCheckBox above.
            Binding OperationModeBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.MANUAL_MODE_ON).getBindingNumberValue();
            OperationModeBinding.Converter = new NumberToBooleanInv();
            operationModeStackPanel.SetBinding(UIElement.IsEnabledProperty, OperationModeBinding);

            // AutoFreeTimeStackPanel visibility follows AUTOFREE_TIME_BIT, which is also one of
            // the four inputs of the operating mode index.
            Binding AutoFreeTimeBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.AUTOFREE_TIME_BIT).getBindingNumberValue();
            AutoFreeTimeBinding.Converter = new NumberToVisibility(false);
            AutoFreeTimeStackPanel.SetBinding(UIElement.VisibilityProperty, AutoFreeTimeBinding);

            // Each LED mode parameter feeds LedModeToEnabled. The result is applied to the
            // matching time panel's Visibility property, not IsEnabled, so it must be a value that
            // Visibility accepts.
            Binding SingleIoLedBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SINGLE_IO_LED).getBindingNumberValue();
            SingleIoLedBinding.Converter = new LedModeToEnabled();
            SingleIoTimeStackPanel.SetBinding(UIElement.VisibilityProperty, SingleIoLedBinding);
            
            Binding SinggleNioLedBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SINGLE_NIO_LED).getBindingNumberValue();
            SinggleNioLedBinding.Converter = new LedModeToEnabled();
            SingleNioTimeStackPanel.SetBinding(UIElement.VisibilityProperty, SinggleNioLedBinding);

            Binding GroupIoLedBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.GROUP_IO_LED).getBindingNumberValue();
            GroupIoLedBinding.Converter = new LedModeToEnabled();
            GroupIoTimeStackPanel.SetBinding(UIElement.VisibilityProperty, GroupIoLedBinding);
            
            Binding GroupNioLedBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.GROUP_NIO_LED).getBindingNumberValue();
            GroupNioLedBinding.Converter = new LedModeToEnabled();
            GroupNioTimeStackPanel.SetBinding(UIElement.VisibilityProperty, GroupNioLedBinding);

            // The keep-alive period panel follows SEND_KEEP_ALIVE, the flag edited by
            // SendKeepAliveCheckBox.
            Binding keepAliveBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.SEND_KEEP_ALIVE).getBindingNumberValue();
            keepAliveBinding.Converter = new NumberToVisibility(false);
            AlivePeriodStackPanel.SetBinding(UIElement.VisibilityProperty, keepAliveBinding);

            // SpoolStackPanel visibility reads the TOOLCONFIG flag ENTER_INTO_SPOOL, the same flag
            // SpoolPresentCheckBox edits further down.
            Binding spoolVisibility = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.ENTER_INTO_SPOOL).getBindingNumberValue();
            spoolVisibility.Converter = new NumberToVisibility(false);
            SpoolStackPanel.SetBinding(UIElement.VisibilityProperty, spoolVisibility);

            // accu
            Binding serialTester = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SPINDLE_SN).getBindigTextValue();
            // The tool serial number passes through SnTextToSnString in both directions. LostFocus
            // means a typed serial is converted back and stored only when the text box loses
            // focus, not on each keystroke.
            serialTester.Converter = new SnTextToSnString();
            serialTester.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            ToolSNTextBox.SetBinding(TextBox.TextProperty, serialTester);

            // Software version and date, the customer free field and the tool name are TOOLCONFIG
            // text bindings without converters.
            SoftwareVersionTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SOFTWARE_VERSION).getBindigTextValue());
            SoftwareDateTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SOFTWARE_DATE).getBindigTextValue());
            CustomerFreeFieldTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.CUSTOMER_FREE_FIELD).getBindigTextValue());
            ToolNameTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TOOL_NAME).getBindigTextValue());
            // Firmware at or above storeVersion keeps accu value and offset in the TOOLSTORE
            // group, while older firmware keeps them in TOOLCONFIG. The same split is made below
            // for the current, temperature and poti calibration values, so the two threshold
            // checks have to agree.
            if (this.tool.compareFWVersion(toolmanager.Parameter.Tool.storeVersion) >= 0)
            {
                AccuValueTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSTORE, toolmanager.Frontend.IXLELIN.TOOLSTORE.ACCU_VALUE).getBindigTextValue());
                AccuOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSTORE, toolmanager.Frontend.IXLELIN.TOOLSTORE.ACCU_OFFSET).getBindigTextValue());
            }
            else
            {
                AccuValueTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.ACCU_VALUE).getBindigTextValue());
                AccuOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.ACCU_OFFSET).getBindigTextValue());
            }
            // AccuVoltageToIndex maps the stored voltage to a combo box index. Right after, the
            // labels of items 0 and 1 are written from AccuVoltage.V_14_4 and V_18 with the format
            // {0:0.0}, which always shows one decimal; a value of 18, for example, becomes "18.0".
            // Both items must exist and be ComboBoxItem instances, or the casts throw.
            Binding AccuVoltageBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.ACCU_VOLTAGE).getBindingNumberValue();
            AccuVoltageBinding.Converter = new AccuVoltageToIndex();
            AccuVoltageComboBox.SetBinding(Selector.SelectedIndexProperty, AccuVoltageBinding);
            ((ComboBoxItem)AccuVoltageComboBox.Items[0]).Content = string.Format("{0:0.0}", toolmanager.Parameter.AccuVoltage.V_14_4);
            ((ComboBoxItem)AccuVoltageComboBox.Items[1]).Content = string.Format("{0:0.0}", toolmanager.Parameter.AccuVoltage.V_18);

            // Sensorparameter
            SensorMethodComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SENSOR).getBindingNumberValue());
            // SensorResolutonComboBox takes its index from SENSOR_ANGLE_RESOLUTION, just as the
            // sensor method combo box before it takes its index from SENSOR.
            SensorResolutonComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SENSOR_ANGLE_RESOLUTION).getBindingNumberValue());
            // The trigger threshold is stored in TOOLSETUP RESERVE03.
            TriggerThresholdTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.RESERVE03).getBindigTextValue());

            // ToolShapeCheckBox reads TOOL_SHAPE_BITS in TOOLCONFIG through ToolShapeToBoolean.
            // This is a different parameter from TOOLSETUP TOOL_SHAPE, which is used for
            // visibility and for the rivet type.
            Binding toolShapeBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TOOL_SHAPE_BITS).getBindingNumberValue();
            toolShapeBinding.Converter = new ToolShapeToBoolean();
            ToolShapeCheckBox.SetBinding(ToggleButton.IsCheckedProperty, toolShapeBinding);
            
            DMSPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, TOOLCONFIG.DMS_PRESENT).getBindingNumberValue());
            // TorqueComboBox writes TORQUE_SOURCE. A selection here re-runs the visibleC and
            // invisibleC bindings set up earlier and switches the column and unit controls.
            TorqueComboBox.SetBinding(Selector.SelectedIndexProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TORQUE_SOURCE).getBindingNumberValue());
            RecoveryCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TOOL_RESUME_PROC).getBindingNumberValue());

            
            // ServoOverUnderCurrrentAcSetup
            LogicVoltageTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.LOGIC_VOLTAGE).getBindigTextValue());
            // The supervision limits for voltage, current and force follow. Each is a TOOLCONFIG
            // text binding with no converter.
            AdcRefVoltageTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.ADC_REF_VOLTAGE).getBindigTextValue());
            OverVoltage1TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.OVER_VOLTAGE1).getBindigTextValue());
            UnderVoltage1TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.UNDER_VOLTAGE1).getBindigTextValue());
            DiffVoltageTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.DIFF_VOLTAGE).getBindigTextValue());
            UnderVoltage2TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.UNDER_VOLTAGE2).getBindigTextValue());
            UnderVoltage2TimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.UNDER_VOLTAGE2_TIME).getBindigTextValue());
            UnderVoltage3TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.UNDER_VOLTAGE3).getBindigTextValue());
            UnderVoltage3TimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.UNDER_VOLTAGE3_TIME).getBindigTextValue());
            UnderVoltage4TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.UNDER_VOLTAGE4).getBindigTextValue());
            UnderVoltage4TimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.UNDER_VOLTAGE4_TIME).getBindigTextValue());
            UnderVoltage5TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.UNDER_VOLTAGE5).getBindigTextValue());
            UnderVoltage5TimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.UNDER_VOLTAGE5_TIME).getBindigTextValue());
            OverCurrentTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.OVER_CURRENT).getBindigTextValue());
            OverCurrentTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.OVER_CURRENT_TIME).getBindigTextValue());
            OverForceTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.OVER_FORCE).getBindigTextValue());
            OverForceTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.OVER_FORCE_TIME).getBindigTextValue());
            ForceFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.FORCE_FACTOR).getBindigTextValue());
            // FrictionCompensTextBox edits ANGLE_FACTOR and ForceOffsetTextBox edits
            // ANGLE_GROUP_FACTOR. The box names and parameter names differ, and the parameter name
            // decides what is stored.
            FrictionCompensTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.ANGLE_FACTOR).getBindigTextValue());
            ForceOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.ANGLE_GROUP_FACTOR).getBindigTextValue());

            if (this.tool.compareFWVersion(toolmanager.Parameter.Tool.storeVersion) >= 0)
            {
                // From storeVersion on, the current, temperature and poti calibration values live
                // in the TOOLSTORE group. Here the poti boxes use POTI_MIN_VALUE and
                // POTI_MAX_VALUE.
                CurrentFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSTORE, toolmanager.Frontend.IXLELIN.TOOLSTORE.CURRENT_FACTOR).getBindigTextValue());
                CurrentOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSTORE, toolmanager.Frontend.IXLELIN.TOOLSTORE.CURRENT_OFFSET).getBindigTextValue());
                TempFetFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSTORE, toolmanager.Frontend.IXLELIN.TOOLSTORE.TEMP_FET_FACTOR).getBindigTextValue());
                TempFetOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSTORE, toolmanager.Frontend.IXLELIN.TOOLSTORE.TEMP_FET_OFFSET).getBindigTextValue());
                TempMotorFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSTORE, toolmanager.Frontend.IXLELIN.TOOLSTORE.TEMP_MOTOR_FACTOR).getBindigTextValue());
                TempMotorOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSTORE, toolmanager.Frontend.IXLELIN.TOOLSTORE.TEMP_MOTOR_OFFSET).getBindigTextValue());
                PotiFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSTORE, toolmanager.Frontend.IXLELIN.TOOLSTORE.POTI_MIN_VALUE).getBindigTextValue());
                PotiOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSTORE, toolmanager.Frontend.IXLELIN.TOOLSTORE.POTI_MAX_VALUE).getBindigTextValue());
            }
            else
            {
                CurrentFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.CURRENT_FACTOR).getBindigTextValue());
                CurrentOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.CURRENT_OFFSET).getBindigTextValue());
                TempFetFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_FET_FACTOR).getBindigTextValue());
                TempFetOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_FET_OFFSET).getBindigTextValue());
                TempMotorFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_MOTOR_FACTOR).getBindigTextValue());
                TempMotorOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_MOTOR_OFFSET).getBindigTextValue());
                // On firmware before storeVersion, PotiFactorTextBox and PotiOffsetTextBox are
                // bound to KD_2 and K_SCAL_2, the same parameters Kd2TextBox and Kscal2TextBox
                // show below. On that firmware an edit in either pair changes the other pair's
                // text.
                PotiFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KD_2).getBindigTextValue());
                PotiOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.K_SCAL_2).getBindigTextValue());
            }

            // FET, motor and internal temperature switch-off and switch-on values are TOOLCONFIG
            // text bindings. The internal sensor's factor and offset stay in TOOLCONFIG whatever
            // the firmware version.
            TempFetOffTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_FET_OFF).getBindigTextValue());
            TempFetOnTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_FET_ON).getBindigTextValue());
            TempMotorOffTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_MOTOR_OFF).getBindigTextValue());
            TempMotorOnTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_MOTOR_ON).getBindigTextValue());
            TempInternalOffTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_INTERNAL_OFF).getBindigTextValue());
            TempInternalOnTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_INTERNAL_ON).getBindigTextValue());
            TempInternalFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_INTERNAL_FACTOR).getBindigTextValue());
            TempInternalOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TEMP_INTERNAL_OFFSET).getBindigTextValue());

            AfterMonitorTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.AFTER_MONITOR_TIME).getBindigTextValue());

            // Five control parameter sets follow, each made of KP, KI, KD and K_SCAL, numbered 1
            // to 5.
            Kp1TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KP_1).getBindigTextValue());
            Ki1TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KI_1).getBindigTextValue());
            Kd1TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KD_1).getBindigTextValue());
            Kscal1TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.K_SCAL_1).getBindigTextValue());
            Kp2TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KP_2).getBindigTextValue());
            Ki2TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KI_2).getBindigTextValue());
            Kd2TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KD_2).getBindigTextValue());
            Kscal2TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.K_SCAL_2).getBindigTextValue());
            Kp3TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KP_3).getBindigTextValue());
            Ki3TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KI_3).getBindigTextValue());
            Kd3TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KD_3).getBindigTextValue());
            Kscal3TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.K_SCAL_3).getBindigTextValue());
            Kp4TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KP_4).getBindigTextValue());
            Ki4TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KI_4).getBindigTextValue());
            Kd4TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KD_4).getBindigTextValue());
            Kscal4TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.K_SCAL_4).getBindigTextValue());
            Kp5TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KP_5).getBindigTextValue());
            Ki5TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KI_5).getBindigTextValue());
            // KD_5 and K_SCAL_5 are also the two sources of the calibration date below. Editing
            // these text boxes changes the date in SensorCalibrDatumDatePicker, and picking a date
            // rewrites these two values.
            Kd5TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KD_5).getBindigTextValue());
            Kscal5TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.K_SCAL_5).getBindigTextValue());
            UnderVoltageTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.UNDER_VOLTAGE).getBindigTextValue());
            OverVoltageTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.OVER_VOLTAGE).getBindigTextValue());
            UnderOverVoltageTimeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.UNDER_OVER_VOLTAGE_TIME).getBindigTextValue());
            TimeOffU2TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TIME_OFF_U2).getBindigTextValue());
            GraphicMaxFileTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.GRAPHIC_MAX_FILE).getBindigTextValue());
            KpForceTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KP_FORCE).getBindigTextValue());
            // The force loop uses KI_FORCE_BITS and KD_FORCE_BITS, bound as text to the text boxes
            // whose names end in 1.
            KiForceTextBox1.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KI_FORCE_BITS).getBindigTextValue());
            KdForceTextBox1.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KD_FORCE_BITS).getBindigTextValue());
            ScalForceTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.K_SCAL_FORCE).getBindigTextValue());
            SensorSNTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.FORCE_SENSOR_SN).getBindigTextValue());
            SensorTypeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.FORCE_SENSOR_DESCRIPT).getBindigTextValue());
            // MDFactorTextBox edits CURRENT_MOMENT_FACTOR. The diagnosis box MDFactorIsTextBox
            // further down shows a separate DIAGNOSIS value.
            MDFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.CURRENT_MOMENT_FACTOR).getBindigTextValue());
            
            DisplayPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.DISPLAY).getBindingNumberValue());

            // The calibration date is split across KD_5 and K_SCAL_5. MFU.parameterToDateTime
            // combines them into one value for this control's CalibrationDate dependency property.
            // TwoWay on the MultiBinding and on both child bindings lets a new date be split back
            // by the converter and written to both parameters, in the order the bindings were
            // added.
            MultiBinding calibrDatum = new MultiBinding();
            calibrDatum.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.KD_5).getBindingNumberValue());
            calibrDatum.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.K_SCAL_5).getBindingNumberValue());
            calibrDatum.Converter = new MFU.parameterToDateTime();
            calibrDatum.Mode = BindingMode.TwoWay;
            ((Binding)calibrDatum.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)calibrDatum.Bindings[1]).Mode = BindingMode.TwoWay;
            SetBinding(CalibrationDateProperty, calibrDatum);
            // The date picker binds to this control's CalibrationDate, found by path name, not to
            // the parameters. A picked date therefore travels from the picker to CalibrationDate,
            // then through the converter to KD_5 and K_SCAL_5. PropertyChanged passes it on as
            // soon as the picker's date changes.
            Binding calibDatumBorder = new Binding("CalibrationDate");
            calibDatumBorder.Source = this;
            calibDatumBorder.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SensorCalibrDatumDatePicker.SetBinding(DatePicker.SelectedDateProperty, calibDatumBorder);
            
            ScannerPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SCANNER).getBindingNumberValue());
            // ContainerCheckBox writes RIVET_BOX, which is also an input of the rivet type index
            // just below.
            ContainerCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.RIVET_BOX).getBindingNumberValue());
            TareForceSensorCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.AUTO_TARE).getBindingNumberValue());
             
            // RivetTypeComboBox takes its index from TOOL_SHAPE and RIVET_BOX via
            // rivetTypeToIndex, so ticking ContainerCheckBox can move the selection.
            MultiBinding rivetTypeBinding = new MultiBinding();
            rivetTypeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.TOOL_SHAPE).getBindingNumberValue());
            rivetTypeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.RIVET_BOX).getBindingNumberValue());
            rivetTypeBinding.Converter = new rivetTypeToIndex();
            RivetTypeComboBox.SetBinding(Selector.SelectedIndexProperty, rivetTypeBinding);

            // ScannerComboBox combines the TOOLSETUP bit RESERVE_018_08 with the TOOLCONFIG
            // HST_SCANNER value through scannerBitsToIndex.
            MultiBinding scannerBinding = new MultiBinding();
            scannerBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.RESERVE_018_08).getBindingNumberValue());
            scannerBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.HST_SCANNER).getBindingNumberValue());
            scannerBinding.Converter = new scannerBitsToIndex();
            ScannerComboBox.SetBinding(Selector.SelectedIndexProperty, scannerBinding);

            LampePresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.LAMP).getBindingNumberValue());
            // SpoolPresentCheckBox edits ENTER_INTO_SPOOL, so ticking it also shows or hides
            // SpoolStackPanel through the binding set up earlier.
            SpoolPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.ENTER_INTO_SPOOL).getBindingNumberValue());
            BlockPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.LOCK_TILL_ANSWER).getBindingNumberValue());

            // TextToToolTypeIndexTorqBee receives the tool in its constructor in addition to the
            // TOOL_TYPE and SERVO_TYPE texts, so its mapping can also consult the tool object. A
            // change to either text re-runs it.
            MultiBinding toolTypBinding = new MultiBinding();
            toolTypBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TOOL_TYPE).getBindigTextValue());
            toolTypBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SERVO_TYPE).getBindigTextValue());
            toolTypBinding.Converter = new TextToToolTypeIndexTorqBee(this.tool);
            ToolTypeComboBox.SetBinding(Selector.SelectedIndexProperty, toolTypBinding);

            // The communication module combo box index comes from COM_MODUL through
            // ComModulToIndex. The same parameter also drives the communication tab's visibility
            // for the runlevels handled next.
            Binding modelToIndex = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.COM_MODUL).getBindingNumberValue();
            modelToIndex.Converter = new ComModulToIndex();
            comModulComboBox.SetBinding(Selector.SelectedIndexProperty, modelToIndex);


            // The Administrator, manufacturer and net administrator runlevels see the
            // communication tab according to COM_MODUL and MANUAL_MODE_ON. Every other runlevel
            // gets it collapsed with no binding, so later parameter changes do not bring it back
            // here.
            if (App.mainFrame.runlevel == toolmanager.Frontend.RUNLEVEL.ADMINISTRATOR || App.mainFrame.runlevel == toolmanager.Frontend.RUNLEVEL.MANUFACTURER || App.mainFrame.runlevel == toolmanager.Frontend.RUNLEVEL.NET_ADMINISTRATOR)
            {

                MultiBinding comModulVisibility = new MultiBinding();
                comModulVisibility.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.COM_MODUL).getBindingNumberValue());
                comModulVisibility.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.MANUAL_MODE_ON).getBindingNumberValue());
                comModulVisibility.Converter = new ComModulToVisibility();
                CommunicationTabItem.SetBinding(TabItem.VisibilityProperty, comModulVisibility);

            }
            else
            {
                CommunicationTabItem.Visibility = Visibility.Collapsed;
            }

            // The radio combo box index is computed from five module flags: ZIG_BEE, 868MHZ,
            // HST_WLAN1, HST_WLAN2 and RESERVE04. radioPresentConverter receives them in that
            // order, so the order of the Add calls matters.
            MultiBinding radioModeBinding = new MultiBinding();
            radioModeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.ZIG_BEE).getBindingNumberValue());
            radioModeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, "868MHZ").getBindingNumberValue());
            radioModeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.HST_WLAN1).getBindingNumberValue());
            radioModeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.HST_WLAN2).getBindingNumberValue());
            radioModeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.RESERVE04).getBindingNumberValue());
            radioModeBinding.Converter = new radioPresentConverter();
            RadioComboBox.SetBinding(Selector.SelectedIndexProperty, radioModeBinding);
            
            RadioPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.MODUL_PRESENT).getBindingNumberValue());
            // The diagnosis values come from the DIAGNOSIS structure ensured at the top. They are
            // text bindings like the rest, so each box shows the text the parameter holds.
            VoltageTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.DIAGNOSIS, toolmanager.Frontend.IXLELIN.DIAGNOSIS.ADC_VALUE_BAT).getBindigTextValue());
            CurrentTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.DIAGNOSIS, toolmanager.Frontend.IXLELIN.DIAGNOSIS.ADC_VALUE_CURRENT).getBindigTextValue());

            ForceIsTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.DIAGNOSIS, toolmanager.Frontend.IXLELIN.DIAGNOSIS.DATE_TIME).getBindigTextValue());
            FetTempIsTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.DIAGNOSIS, toolmanager.Frontend.IXLELIN.DIAGNOSIS.ADC_VALUE_FET).getBindigTextValue());
            MotorTempIsTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.DIAGNOSIS, toolmanager.Frontend.IXLELIN.DIAGNOSIS.ADC_VALUE_MOTOR).getBindigTextValue());
            mCTempIsTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.DIAGNOSIS, toolmanager.Frontend.IXLELIN.DIAGNOSIS.ADC_VALUE_MC).getBindigTextValue());
            MDFactorIsTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.DIAGNOSIS, toolmanager.Frontend.IXLELIN.DIAGNOSIS.SIGNAL_CTRL_RES1).getBindigTextValue());
            PotiIsTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.DIAGNOSIS, "TEMPERATURE_MOTOR").getBindigTextValue());

            // Canvas.Left is an attached property, so this binding only moves Force1Canvas if its
            // parent is a Canvas. ForceValueToPixel turns the ADC force number into that left
            // offset.
            Binding canvasBindingLeft1 = this.tool.getParameter(toolmanager.Parameter.GROUP.DIAGNOSIS, toolmanager.Frontend.IXLELIN.DIAGNOSIS.ADC_VALUE_FORCE).getBindingNumberValue();
            canvasBindingLeft1.Converter = new ForceValueToPixel();
            Force1Canvas.SetBinding(Canvas.LeftProperty, canvasBindingLeft1);


            // Force2Canvas is positioned the same way from SIGNAL_CTRL_RES1, the value that also
            // fills MDFactorIsTextBox.
            Binding canvasBindingLeft2 = this.tool.getParameter(toolmanager.Parameter.GROUP.DIAGNOSIS, toolmanager.Frontend.IXLELIN.DIAGNOSIS.SIGNAL_CTRL_RES1).getBindingNumberValue();
            canvasBindingLeft2.Converter = new ForceValueToPixel();
            Force2Canvas.SetBinding(Canvas.LeftProperty, canvasBindingLeft2);
            
            // The operating mode index is built from AUTOFREE_TRIGGER, AUTOFREE_TIME_BIT, SCANNER
            // and MODUL_PRESENT. TwoWay makes WPF send a new selection back through the
            // ConvertBack of operatingModeToIndex. That method has to return one value per child
            // binding, in the same order as they were added.
            MultiBinding OpModeBinding = new MultiBinding();
            OpModeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.AUTOFREE_TRIGGER).getBindingNumberValue());
            OpModeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.AUTOFREE_TIME_BIT).getBindingNumberValue());
            OpModeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SCANNER).getBindingNumberValue());
            OpModeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.MODUL_PRESENT).getBindingNumberValue());
            OpModeBinding.Mode = BindingMode.TwoWay;
            OpModeBinding.Converter = new operatingModeToIndex();
            operatingModeComboBox.SetBinding(Selector.SelectedIndexProperty, OpModeBinding);

            try
            {
                // The button's enablement follows the tool's toolReadActive property through
                // InverseBooleanConverter. The path is looked up by name at run time, and a wrong
                // name shows up as a WPF binding error rather than an exception. The try block
                // therefore only guards creating the binding.
                Binding BindingTimeSync = new Binding("toolReadActive");
                BindingTimeSync.Source = tool;
                BindingTimeSync.Converter = new InverseBooleanConverter();
                SyncTimeButton.SetBinding(Button.IsEnabledProperty, BindingTimeSync);
            }
            catch { }

            // twoParameterToString joins TOOL_TYPE and SERVO_TYPE into the text of
            // ToolTypTextBlock. TwoWay with PropertyChanged sends each edit straight back through
            // the converter. ValidatesOnExceptions turns an exception during that update into a
            // validation error on the control instead of letting it propagate.
            MultiBinding toolTypeBinding = new MultiBinding();
            toolTypeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TOOL_TYPE).getBindigTextValue());
            toolTypeBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SERVO_TYPE).getBindigTextValue());
            toolTypeBinding.Converter = new twoParameterToString();
            toolTypeBinding.Mode = BindingMode.TwoWay;
            toolTypeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            toolTypeBinding.ValidatesOnExceptions = true;
            ToolTypTextBlock.SetBinding(TextBox.TextProperty, toolTypeBinding);
            // This is a second view of the same two parameters, via toolTypeConverter, shown
            // OneWay in a TextBlock. Its UpdateSourceTrigger has no effect, because nothing is
            // written back in OneWay mode.
            MultiBinding toolTypeTorqueBinding = new MultiBinding();
            toolTypeTorqueBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.TOOL_TYPE).getBindigTextValue());
            toolTypeTorqueBinding.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.SERVO_TYPE).getBindigTextValue());
            toolTypeTorqueBinding.Converter = new toolTypeConverter();
            toolTypeTorqueBinding.Mode = BindingMode.OneWay;
            toolTypeTorqueBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ToolTypTextBlockResult.SetBinding(TextBlock.TextProperty, toolTypeTorqueBinding);
            
            
            
            // The angular gear ratio and gear ratio factor are TOOLCONFIG text bindings.
            AngularGearTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.ANGULAR_GEAR_RATIO).getBindigTextValue());
            GearTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.GEAR_RATIO_FACTOR).getBindigTextValue());

            // The motion values are PARAM entries in TOOLSETUP. Start position uses
            // PARAM_44_IXLELIN, abort position PARAM_46, maximum strike PARAM_51, slow CW and CCW
            // PARAM_52 and PARAM_53, maximum negative force PARAM_54 and maximum negative current
            // PARAM_50.
            StartPositionTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.PARAM_44_IXLELIN).getBindigTextValue());
            AbbortPositionTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.PARAM_46).getBindigTextValue());
            FastStopFrontCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.FAST_STOP_FRONT).getBindingNumberValue());
            FastStopRearCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.FAST_STOP_REAR).getBindingNumberValue());
            MaxStrikeTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.PARAM_51).getBindigTextValue());
            SlowCwTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.PARAM_52).getBindigTextValue());
            SlowCcwTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.PARAM_53).getBindigTextValue());
            MaxNegForceTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.PARAM_54).getBindigTextValue());
            MaxNegCurrentTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.PARAM_50).getBindigTextValue());

            // PROG3 tools show only Prog3_LED_StackPanel. Every other tool type shows
            // Prog4_LED_StackPanel and has its LED pattern grid bound cell by cell below.
            if (tool.toolType == toolmanager.Parameter.TOOL_TYPE.PROG3)
            {
                Prog3_LED_StackPanel.Visibility = Visibility.Visible;
                Prog4_LED_StackPanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                Prog3_LED_StackPanel.Visibility = Visibility.Collapsed;
                Prog4_LED_StackPanel.Visibility = Visibility.Visible;

                // These are three parallel lists of nine entries each, where position i in every
                // list belongs to the same pattern row. LedPattern_3 and its text boxes are not in
                // the lists, so position 3 holds the controls ending in 4, position 4 those ending
                // in 5, and so on up to position 8 for those ending in 9.
                List<StackPanel> stackPanels = new List<StackPanel>();
                List<TextBox> textBoxesDuration = new List<TextBox>();
                List<TextBox> textBoxesPeriod = new List<TextBox>();
                stackPanels.Add(LedPattern_0);
                stackPanels.Add(LedPattern_1);
                stackPanels.Add(LedPattern_2);
                stackPanels.Add(LedPattern_4);
                stackPanels.Add(LedPattern_5);
                stackPanels.Add(LedPattern_6);
                stackPanels.Add(LedPattern_7);
                stackPanels.Add(LedPattern_8);
                stackPanels.Add(LedPattern_9);
                textBoxesDuration.Add(LEDDurationTextBox0);
                textBoxesDuration.Add(LEDDurationTextBox1);
                textBoxesDuration.Add(LEDDurationTextBox2);
                textBoxesDuration.Add(LEDDurationTextBox4);
                textBoxesDuration.Add(LEDDurationTextBox5);
                textBoxesDuration.Add(LEDDurationTextBox6);
                textBoxesDuration.Add(LEDDurationTextBox7);
                textBoxesDuration.Add(LEDDurationTextBox8);
                textBoxesDuration.Add(LEDDurationTextBox9);
                textBoxesPeriod.Add(LEDPeriodTextBox0);
                textBoxesPeriod.Add(LEDPeriodTextBox1);
                textBoxesPeriod.Add(LEDPeriodTextBox2);
                textBoxesPeriod.Add(LEDPeriodTextBox4);
                textBoxesPeriod.Add(LEDPeriodTextBox5);
                textBoxesPeriod.Add(LEDPeriodTextBox6);
                textBoxesPeriod.Add(LEDPeriodTextBox7);
                textBoxesPeriod.Add(LEDPeriodTextBox8);
                textBoxesPeriod.Add(LEDPeriodTextBox9);

                // The loop index, not the control's suffix, builds the parameter names. For
                // example, at lines = 3 the controls are LedPattern_4, LEDPeriodTextBox4 and
                // LEDDurationTextBox4, and they are bound to SLOT_3_0 through SLOT_3_9, PERIOD_3
                // and DURATION_3.
                for (int lines = 0; lines < stackPanels.Count; lines++)
                {
                    for (int steps = 0; steps < 10; steps++)
                    {
                        // Each row panel must have at least ten children, and the first ten must
                        // be Rectangles. Otherwise the indexer or the cast throws, and nothing
                        // here catches it. Step s of row r binds to SLOT_r_s.
                        System.Windows.Shapes.Rectangle rectangle = (System.Windows.Shapes.Rectangle)stackPanels[lines].Children[steps];
                        Binding LedPatternBinding = this.tool.getParameter(toolmanager.Parameter.GROUP.LEDSETUP, "SLOT_" + lines.ToString() + "_" + steps.ToString()).getBindingNumberValue();
                        // NumberToFill turns the slot's number into the rectangle's Fill, so the
                        // pattern redraws whenever a slot value changes.
                        LedPatternBinding.Converter = new NumberToFill();
                        rectangle.SetBinding(System.Windows.Shapes.Rectangle.FillProperty, LedPatternBinding);
                    }

                    ((ToolBitParameter)this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, "PERIOD_" + lines.ToString())).updateTextBoxString();
                    // The PERIOD_ and DURATION_ parameters must be ToolBitParameter instances, as
                    // the casts require. updateTextBoxString is called on each one right before
                    // its text binding is attached.
                    textBoxesPeriod[lines].SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, "PERIOD_" + lines.ToString()).getBindigTextValue());
                    ((ToolBitParameter)this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, "DURATION_" + lines.ToString())).updateTextBoxString();
                    textBoxesDuration[lines].SetBinding(TextBox.TextProperty, this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, "DURATION_" + lines.ToString()).getBindigTextValue());
                }
            }

            // Roaming tab visibility reads both WLAN module flags, with ConverterParameter 4
            // passed as a boxed int. wlanTypeToVisibilityConverter receives that value on every
            // conversion.
            MultiBinding RoamingActive = new MultiBinding();
            RoamingActive.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.HST_WLAN1).getBindingNumberValue());
            RoamingActive.Bindings.Add(this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLCONFIG, toolmanager.Frontend.IXLELIN.TOOLCONFIG.HST_WLAN2).getBindingNumberValue());
            RoamingActive.Converter = new wlanTypeToVisibilityConverter();
            RoamingActive.ConverterParameter = 4;
            RoamingTabItem.SetBinding(UIElement.VisibilityProperty, RoamingActive);

            // The three version texts come from the VERSIONING group. They bind to TextBlocks, so
            // they are display only.
            MinimalVersion.SetBinding(TextBlock.TextProperty, this.tool.getParameter(GROUP.VERSIONING, VERSIONING.VERSION_1).getBindigTextValue());
            RequiredVersion.SetBinding(TextBlock.TextProperty, this.tool.getParameter(GROUP.VERSIONING, VERSIONING.VERSION_2).getBindigTextValue());
            LastVersion.SetBinding(TextBlock.TextProperty, this.tool.getParameter(GROUP.VERSIONING, VERSIONING.VERSION_3).getBindigTextValue());
            // Time and date both bind to the timeStamp property of the DATE DataStruct, through a
            // converter for the time part and one for the date part, OneWay for display. The
            // Source is the object found in dataStructsHash at this moment. Replacing that entry
            // later would leave these bindings on the old object.
            Binding TimeTextBlockBinding = new Binding("timeStamp");
            TimeTextBlockBinding.Converter = new dateTimeToTextTimeConverterFull();
            TimeTextBlockBinding.Mode = BindingMode.OneWay;
            Binding DateTextBlockBinding = new Binding("timeStamp");
            DateTextBlockBinding.Converter = new dateTimeToTextDateConverterFull();
            DateTextBlockBinding.Mode = BindingMode.OneWay;
            TimeTextBlockBinding.Source = this.tool.dataStructsHash[toolmanager.Parameter.DATASTRUCT_TITLES.DATE];
            DateTextBlockBinding.Source = this.tool.dataStructsHash[toolmanager.Parameter.DATASTRUCT_TITLES.DATE];
            TimeTextBlock.SetBinding(TextBlock.TextProperty, TimeTextBlockBinding);
            DateTextBlock.SetBinding(TextBlock.TextProperty, DateTextBlockBinding);

            Binding binding_ = this.tool.getParameter(toolmanager.Parameter.GROUP.TOOLSETUP, toolmanager.Frontend.IXLELIN.TOOLSETUP.RESERVE_045_09).getBindingNumberValue();
            // CheckBoxMotorStateTG writes TOOLSETUP RESERVE_045_09 through the default two-way
            // IsChecked binding.
            CheckBoxMotorStateTG.SetBinding(CheckBox.IsCheckedProperty, binding_);

            // Dependency property callbacks run only when the value changes. The callback is
            // therefore called once here by hand, with the current toolType as both old and new
            // value, so whatever it sets up runs for the initial value after every binding above
            // exists.
            toolTypeChangedCallback(this, new DependencyPropertyChangedEventArgs(toolTypeProperty, toolType, toolType));
        }
        #endregion
    }
}
