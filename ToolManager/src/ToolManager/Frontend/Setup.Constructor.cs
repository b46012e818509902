/*
 * Builds the setup page for one tool. The constructor registers the page for that tool and makes
 * sure the main parameter structures exist. It then fills the sub-page tabs and connects the
 * page's controls to tool parameters through WPF bindings. Most control bindings come from
 * tool.getParameter(structure, name) followed by getBindingNumberValue or getBindigTextValue,
 * often with a converter, so several controls can share one parameter. Visibility and enabled
 * state are decided either live by converters over parameter values or once, here, from the tool
 * type, compareFWVersion results and App.mainFrame.runlevel. The chained parameterless constructor
 * runs before this body.
 */
namespace toolmanager.Frontend
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Shapes;
    using toolmanager.Parameter;
    using toolmanager.Frontend.IXLELIN;
    using System.Windows.Media.Effects;


    /// <summary>
    /// Interaction logic for Setup.xaml
    /// </summary>
    public partial class Setup : UserControl
    {

        #region Constructor and Destructor

        /// <summary>
        /// Callers must pass a non-null tool. The null check guards only the registration and the
        /// structure setup, and every step after it calls tool directly. State shared with the rest
        /// of the program is latestPages, tool.dataStructsHash and the parameter objects that
        /// getParameter returns.
        /// </summary>
        public Setup(Tool tool) : this()
        {
            // From here on, this.tool and the tool argument are the same object. The body uses
            // both forms interchangeably, and the firmware checks and the final callback read the
            // field.
            this.tool = tool;
            if (this.tool != null)
            {
                // Remove before Add keeps one entry per tool. A second Setup page built for the
                // same tool replaces the earlier entry instead of adding a duplicate key. Remove
                // on a key that is absent does nothing.
                latestPages.Remove(this.tool);
                // The page is held through a WeakReference, so this registry does not by itself
                // keep a page alive after it is no longer used. Readers of latestPages must check
                // whether the reference still has a target.
                latestPages.Add(this.tool, new WeakReference(this));
                // The lock is taken on the table's SyncRoot. Each test for a key and the Add that
                // may follow happen as one step for any other code that locks the same object.
                lock (this.tool.dataStructsHash.SyncRoot)
                {
                    // Each structure is created, empty and with null as its second argument, only
                    // when the indexer returns null for its key, so a structure that was already
                    // loaded is left as it is. Nine keys are ensured this way. PROGRECORD,
                    // SCANRECORD, CHAINRECORD and VERSIONING, which are bound further down, are
                    // not among them.
                    if (this.tool.dataStructsHash["TOOLCONFIG"] == null) this.tool.dataStructsHash.Add("TOOLCONFIG", new DataStruct("TOOLCONFIG", null));
                    if (this.tool.dataStructsHash["TOOLSETUP"] == null) this.tool.dataStructsHash.Add("TOOLSETUP", new DataStruct("TOOLSETUP", null));
                    if (this.tool.dataStructsHash["WLANSETUP"] == null) this.tool.dataStructsHash.Add("WLANSETUP", new DataStruct("WLANSETUP", null));
                    if (this.tool.dataStructsHash["RF868SETUP"] == null) this.tool.dataStructsHash.Add("RF868SETUP", new DataStruct("RF868SETUP", null));
                    if (this.tool.dataStructsHash["DIAGNOSIS"] == null) this.tool.dataStructsHash.Add("DIAGNOSIS", new DataStruct("DIAGNOSIS", null));
                    if (this.tool.dataStructsHash["LEDSETUP"] == null) this.tool.dataStructsHash.Add("LEDSETUP", new DataStruct("LEDSETUP", null));
                    // DATE is ensured here because the time and date text blocks at the end of the
                    // constructor use this structure directly as their binding source.
                    if (this.tool.dataStructsHash["DATE"] == null) this.tool.dataStructsHash.Add("DATE", new DataStruct("DATE", null));
                    if (this.tool.dataStructsHash["TOOLSTORE"] == null) this.tool.dataStructsHash.Add("TOOLSTORE", new DataStruct("TOOLSTORE", null));
                    if (this.tool.dataStructsHash["USER_SIGNATURE"] == null) this.tool.dataStructsHash.Add("USER_SIGNATURE", new DataStruct("USER_SIGNATURE", null));
                }
            }

            // Each tab receives a freshly built sub-page that is given the same tool. Constructing
            // a new Setup therefore also constructs all twelve of these sub-pages again, whatever
            // the tool type or run level.
            UpdateTabItem.Content = new UpdatePage(tool);
            WKKTabItem.Content = new WKKPage(tool);
            ServiceTabItem.Content = new Service(tool);
            RF868TabItem.Content = new RF868Page(tool);
            MFUTabItem.Content = new MFU(tool);
            RadiusTabItem.Content = new Certificate(tool);
            RoamingTabItem.Content = new Roaming(tool);
            DMSTabItem.Content = new DmsSetup(tool);
            WlanTabItem.Content = new Wlan(tool);
            IPTabItem.Content = new Ip4(tool);
            StoreTabItem.Content = new Store(tool);
            WlanExperimentalTabItem.Content = new WlanExperimental(tool);

            //
            // Wlan- und IP- Tab only visible if wlan modul is present
            // Wlan- und IP- Tab only selected if one of this type is present 
            //
            MultiBinding multiWlanBindingVisible = new MultiBinding();
            // The two WLAN module flags feed one converter. A MultiBinding re-evaluates whenever
            // one of its child bindings reports a change, so the tabs follow edits to either flag.
            multiWlanBindingVisible.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
            multiWlanBindingVisible.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
            // wlanModulToVisibility receives the values in the order the child bindings were
            // added: HST_WLAN1 first, then HST_WLAN2.
            multiWlanBindingVisible.Converter = new wlanModulToVisibility();
            // Button.VisibilityProperty is the UIElement visibility property that Button inherits,
            // so it applies to a TabItem just as well. Setting the same MultiBinding on the WLAN
            // and IP tabs keeps the two tabs visible or hidden together.
            WlanTabItem.SetBinding(Button.VisibilityProperty, multiWlanBindingVisible);
            IPTabItem.SetBinding(Button.VisibilityProperty, multiWlanBindingVisible);
            // A separate MultiBinding over the same two flags drives selection, because selection
            // needs a different converter from visibility.
            MultiBinding multiWlanBindingSelected = new MultiBinding();
            multiWlanBindingSelected.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
            multiWlanBindingSelected.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
            multiWlanBindingSelected.Converter = new wlanModulToSelected();
            // OneWay stops a user's tab click from being pushed back through the converter into
            // the WLAN flags. The parameters select the tab, and selecting the tab never changes
            // the parameters.
            multiWlanBindingSelected.Mode = BindingMode.OneWay;
            // Only the WLAN tab is bound for selection; the IP tab's selection is left alone.
            WlanTabItem.SetBinding(TabItem.IsSelectedProperty, multiWlanBindingSelected);

            //
            // 868 Mhz Tab only visible if 868MHz modul is present
            // 868 Mhz Tab only selected if one of this type is present 
            //
            MultiBinding multiRF868BindingVisible = new MultiBinding();
            // The single 868MHZ flag is added twice, which gives the two-input WLAN converters the
            // pair of values they read. Both inputs always carry the same value.
            multiRF868BindingVisible.Bindings.Add(tool.getParameter("TOOLCONFIG", "868MHZ").getBindingNumberValue());
            multiRF868BindingVisible.Bindings.Add(tool.getParameter("TOOLCONFIG", "868MHZ").getBindingNumberValue());
            // The same converter classes as for the WLAN tabs decide visibility here, and
            // selection just below.
            multiRF868BindingVisible.Converter = new wlanModulToVisibility();
            RF868TabItem.SetBinding(Button.VisibilityProperty, multiRF868BindingVisible);
            MultiBinding multiRF868BindingSelected = new MultiBinding();
            multiRF868BindingSelected.Bindings.Add(tool.getParameter("TOOLCONFIG", "868MHZ").getBindingNumberValue());
            multiRF868BindingSelected.Bindings.Add(tool.getParameter("TOOLCONFIG", "868MHZ").getBindingNumberValue());
            multiRF868BindingSelected.Converter = new wlanModulToSelected();
            // OneWay for the same reason as the WLAN selection: clicking the tab must not rewrite
            // 868MHZ.
            multiRF868BindingSelected.Mode = BindingMode.OneWay;
            RF868TabItem.SetBinding(TabItem.IsSelectedProperty, multiRF868BindingSelected);

            //
            // Telegram Tab only visible selected if ZigBee Modul is present
            //
            MultiBinding multiTelegramBindingSelected = new MultiBinding();
            // RESERVE04 is fed twice into the selection converter, in the same one-flag-twice
            // pattern as above. For the Telegram tab only selection is bound; this constructor
            // does not set its visibility.
            multiTelegramBindingSelected.Bindings.Add(tool.getParameter("TOOLCONFIG", "RESERVE04").getBindingNumberValue());
            multiTelegramBindingSelected.Bindings.Add(tool.getParameter("TOOLCONFIG", "RESERVE04").getBindingNumberValue());
            multiTelegramBindingSelected.Converter = new wlanModulToSelected();
            // OneWay, so choosing the Telegram tab never writes back to RESERVE04.
            multiTelegramBindingSelected.Mode = BindingMode.OneWay;
            TelegramTabItem.SetBinding(TabItem.IsSelectedProperty, multiTelegramBindingSelected);

            /*****************************
            *  2. Block - Bindings
            **************************/
            //
            // Binding: Initialise current Type of Tool setup values
            // 
            SetBinding(toolTypeProperty, tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());

            //
            // Set Combos to minimal index to select first Item
            // 
            RadioComboBox.SelectedIndex = 5;

            //
            // Show or hide 
            //
            if (this.tool.toolType == TOOL_TYPE.ACCUTOOL)
            {
                // Accu tools get neither a date tab nor an update tab. Hidden still reserves the
                // tab's layout space, unlike Collapsed.
                DateTabItem.Visibility = Visibility.Hidden;
                // The update tab's page was still built above, even though the tab is hidden for
                // accu tools.
                UpdateTabItem.Visibility = Visibility.Hidden;
            }
            // The quit-last-screw count panel stays visible only on TORQUEFOX2 tools and is hidden
            // for every other type.
            if (this.tool.toolType != TOOL_TYPE.TORQUEFOX2)
            {
                QuitLastScrewCountStackPanel.Visibility = Visibility.Hidden;
            }

            //
            // Enable or Disable items based on FW-Version
            //
            if (this.tool.compareFWVersion(tool.programChains) < 0)
            {
                // A negative result from compareFWVersion against programChains disables both the
                // date tab and the WKK tab. The tabs stay visible and only turn inactive.
                DateTabItem.IsEnabled = false;
                WKKTabItem.IsEnabled = false;

            }
            // Exactly one of two things happens. On a negative comparison with serviceVersion the
            // service tab is disabled. Otherwise the service tab stays usable and the four PID
            // panels are disabled instead.
            if (tool.compareFWVersion(tool.serviceVersion) < 0)
            {
                ServiceTabItem.IsEnabled = false;
            }
            else // Disable PID settings
            {
                PID25StackPanel.IsEnabled = false;
                PID12StackPanel.IsEnabled = false;
                PID8StackPanel.IsEnabled = false;
                PID3StackPanel.IsEnabled = false;
            }
            // A negative comparison with startUpMenüVersion disables the panel that holds the
            // setup-on-startup options.
            if (this.tool.compareFWVersion(this.tool.startUpMenüVersion) < 0)
            {
                SetupOnStartUpStackPanel.IsEnabled = false;
            }


            /*****************************
            *  Software Version
            *************************/
            try
            {
                // Each data grid shows the parameterDemo property of one structure from
                // dataStructsHash. The try with an empty catch means an exception while wiring one
                // grid leaves only that grid without items, and construction goes on with the next
                // grid.
                Binding dataGridConfigBinding = new Binding("parameterDemo");
                dataGridConfigBinding.Source = (DataStruct)this.tool.dataStructsHash[("TOOLCONFIG")];
                dataGridConfig.SetBinding(DataGrid.ItemsSourceProperty, dataGridConfigBinding);
            }
            catch { };


            /*****************************
            *  Tool Setup
            *************************/
            try
            {
                // TOOLSETUP is one of the nine structures ensured at the top.
                Binding dataGridSetupBinding = new Binding("parameterDemo");
                dataGridSetupBinding.Source = (DataStruct)this.tool.dataStructsHash[("TOOLSETUP")];
                dataGridSetup.SetBinding(DataGrid.ItemsSourceProperty, dataGridSetupBinding);
            }
            catch { };

            // The same try-and-ignore pattern is used for RF868SETUP and for WLANSETUP below; both
            // are ensured at the top.
            try
            {
                Binding dataGridRF868Binding = new Binding("parameterDemo");
                dataGridRF868Binding.Source = (DataStruct)this.tool.dataStructsHash[("RF868SETUP")];
                dataGridRF868.SetBinding(DataGrid.ItemsSourceProperty, dataGridRF868Binding);
            }
            catch { };

            try
            {
                Binding dataGridWLANBinding = new Binding("parameterDemo");
                dataGridWLANBinding.Source = (DataStruct)this.tool.dataStructsHash[("WLANSETUP")];
                dataGridWLAN.SetBinding(DataGrid.ItemsSourceProperty, dataGridWLANBinding);
            }
            catch { };

            /*****************************************
            *  Programtable,Scan Record, Chain Counter
            ********************************************/
            try
            {
                // PROGRECORD is not created at the top. This grid relies on the structure already
                // being present in dataStructsHash.
                Binding dataGridProgRecordBinding = new Binding("parameterDemo");
                dataGridProgRecordBinding.Source = (DataStruct)this.tool.dataStructsHash[("PROGRECORD")];
                dataGridProgRecord.SetBinding(DataGrid.ItemsSourceProperty, dataGridProgRecordBinding);
            }
            catch { };
            // SCANRECORD is also not created at the top of the constructor.
            try
            {
                Binding dataGridScanRecordBinding = new Binding("parameterDemo");
                dataGridScanRecordBinding.Source = (DataStruct)this.tool.dataStructsHash[("SCANRECORD")];
                dataGridScanRecord.SetBinding(DataGrid.ItemsSourceProperty, dataGridScanRecordBinding);
            }
            catch { };
            // CHAINRECORD is likewise not created here; like the two grids above, only this grid
            // is affected if its setup throws.
            try
            {
                Binding dataGridChainRecordBinding = new Binding("parameterDemo");
                dataGridChainRecordBinding.Source = (DataStruct)this.tool.dataStructsHash[("CHAINRECORD")];
                dataGridChainRecord.SetBinding(DataGrid.ItemsSourceProperty, dataGridChainRecordBinding);
            }
            catch { };
            /*****************************
           *  LED Parameters
           *  ************************/
            try
            {
                // LEDSETUP is ensured at the top. The LED pattern rectangles further down read
                // their SLOT values from this same structure.
                Binding dataGridLEDBinding = new Binding("parameterDemo");
                dataGridLEDBinding.Source = (DataStruct)this.tool.dataStructsHash[("LEDSETUP")];
                dataGridLED.SetBinding(DataGrid.ItemsSourceProperty, dataGridLEDBinding);
            }
            catch { };

            /*****************************
            *  Tool Store
            *************************/
            try
            {
                // TOOLSTORE is ensured at the top. On firmware from storeVersion on, several
                // calibration text boxes below read their values from it.
                Binding dataGridStoreBinding = new Binding("parameterDemo");
                dataGridStoreBinding.Source = (DataStruct)this.tool.dataStructsHash[("TOOLSTORE")];
                dataGridStore.SetBinding(DataGrid.ItemsSourceProperty, dataGridStoreBinding);
            }
            catch { };

            /*****************************
            *  User Signature
            *************************/
            try
            {
                // USER_SIGNATURE is ensured at the top of the constructor.
                Binding dataGridUserSignaturBinding = new Binding("parameterDemo");
                dataGridUserSignaturBinding.Source = (DataStruct)this.tool.dataStructsHash[("USER_SIGNATURE")];
                dataGridUserSignatur.SetBinding(DataGrid.ItemsSourceProperty, dataGridUserSignaturBinding);
            }
            catch { };

            /*****************************
            *  Minimal Versions
            *************************/
            try
            {
                // VERSIONING is not ensured at the top. The three version text blocks near the end
                // read parameters from the same structure.
                Binding dataGridUserVersioningBinding = new Binding("parameterDemo");
                dataGridUserVersioningBinding.Source = (DataStruct)this.tool.dataStructsHash[("VERSIONING")];
                dataGridVersioning.SetBinding(DataGrid.ItemsSourceProperty, dataGridUserVersioningBinding);
            }
            catch { };

            //
            // Page Label
            //

            pageLabel = "Setup_Label_00"; // "Service Einstellungen";

            /*******************
             *  ToolPanel
             *****************/
            Binding numberToRadusTabBinding = tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue();
            // The Radius tab's visibility follows HST_WLAN2 alone, unlike the WLAN and IP tabs,
            // which combine both WLAN flags.
            numberToRadusTabBinding.Converter = new NumberToVisibility(false);
            // Again Button.VisibilityProperty, the inherited UIElement property, set here on a
            // TabItem.
            RadiusTabItem.SetBinding(Button.VisibilityProperty, numberToRadusTabBinding);
            // Text boxes bind to a parameter's text form, while check boxes and combo boxes bind
            // to its number form. This split holds for nearly every control below.
            FacilityMemoTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "FACILITY_MEMO").getBindigTextValue());
            InventoryNumberTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "SPINDLE_DESCRIPT").getBindigTextValue());
            // A combo bound straight to a number uses that number as SelectedIndex, so the combo's
            // item order must match the parameter's values. DISPLAY_LANGUAGE = 2 selects the third
            // item, and reordering the items changes which value is stored.
            LanguageComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "DISPLAY_LANGUAGE").getBindingNumberValue());
            // The waiting-time check box and its time panel read WAIT_TIME_ACTIVE through separate
            // Binding objects. Only the panel's binding carries NumberToVisibility, so ticking the
            // box shows or hides the time entry.
            WaitingTimeActiveCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "WAIT_TIME_ACTIVE").getBindingNumberValue());
            Binding numberToWaitingTimeStackPanelBinding = tool.getParameter("TOOLCONFIG", "WAIT_TIME_ACTIVE").getBindingNumberValue();
            numberToWaitingTimeStackPanelBinding.Converter = new NumberToVisibility(false);
            WaitingTimeStackPanel.SetBinding(CheckBox.VisibilityProperty, numberToWaitingTimeStackPanelBinding);
            // The waiting time is edited in PARAM_57 of TOOLSETUP, while the flag that shows its
            // panel lives in TOOLCONFIG. Value and switch therefore belong to different
            // structures.
            WaitingTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "PARAM_57").getBindigTextValue());
            // Abort uses the same flag-plus-panel pattern, with the flag ABORT and the time
            // ABORT_TIGHT_CYCLE_TIME both in TOOLSETUP.
            AbortActiveCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "ABORT").getBindingNumberValue());
            Binding numberToAbortTimeStackPanelBinding = tool.getParameter("TOOLSETUP", "ABORT").getBindingNumberValue();
            numberToAbortTimeStackPanelBinding.Converter = new NumberToVisibility(false);
            AbortTimeStackPanel.SetBinding(CheckBox.VisibilityProperty, numberToAbortTimeStackPanelBinding);
            AbortTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "ABORT_TIGHT_CYCLE_TIME").getBindigTextValue());

            // QuitLastScrewCheckBox edits RESERVE in TOOLSETUP, and the count box beside it edits
            // PARAM_44.
            QuitLastScrewCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "RESERVE").getBindingNumberValue());
            Binding quitLastScrewStackPanelBinding = tool.getParameter("TOOLSETUP", "RESERVE").getBindingNumberValue();
            quitLastScrewStackPanelBinding.Converter = new NumberToVisibility(false);
            QuitLastScrewCountTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "PARAM_44").getBindigTextValue());
            QuitMaxFailScreewCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "RESERVE_004_08").getBindingNumberValue());

            // PowerSwitchCheckBox is tied to CUR_TAB_PRESENT in TOOLCONFIG.
            PowerSwitchCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "CUR_TAB_PRESENT").getBindingNumberValue());
            DispDirectionCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "DISP_DIRECTION").getBindingNumberValue());
            DispPicFolderComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "DISP_PIC_FOLDER").getBindingNumberValue());
            // The four LED combos use the LED mode value as their index. Further down the same
            // four parameters also decide, through LedModeToEnabled, whether the matching time
            // panels are shown.
            SingleIoLEDComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "SINGLE_IO_LED").getBindingNumberValue());
            SingleNioLEDComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "SINGLE_NIO_LED").getBindingNumberValue());
            GroupIoLEDComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "GROUP_IO_LED").getBindingNumberValue());
            GroupNioLEDComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "GROUP_NIO_LED").getBindingNumberValue());

            // SEND_KEEP_ALIVE also drives the visibility of the keep-alive period panel further
            // down.
            SendKeepAliveCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "SEND_KEEP_ALIVE").getBindingNumberValue());
            // LAMP_ON also drives the after-glow panel's visibility below.
            LampOnCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "LAMP_ON").getBindingNumberValue());
            LampDelayOffTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "LAMP_DELAY_OFF_TIME").getBindigTextValue());
            // MANUAL_MODE_ON is read again below, for the operation-mode panel and for the
            // communication tab.
            ManualModeCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "MANUAL_MODE_ON").getBindingNumberValue());
            KeepAlivePeriodTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "KEEP_ALIVE_TIME").getBindigTextValue());
            SleepTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "SLEEP_TIME").getBindigTextValue());
            SwitchOffTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "SWITCH_OFF_TIME").getBindigTextValue());

            // DISPLAY_MODE and LOC_ACTIVE are combined into one combo index by
            // displayModeBitsConverter, which receives them in this order.
            MultiBinding displayModeBinding = new MultiBinding();
            displayModeBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "DISPLAY_MODE").getBindingNumberValue());
            displayModeBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "LOC_ACTIVE").getBindingNumberValue());
            displayModeBinding.Converter = new displayModeBitsConverter();

            // The same MultiBinding drives two combos, so DisplayModeComboBox and
            // DisplayModeCurrentComboBox show the same index.
            DisplayModeComboBox.SetBinding(ComboBox.SelectedIndexProperty, displayModeBinding);
            DisplayModeCurrentComboBox.SetBinding(ComboBox.SelectedIndexProperty, displayModeBinding);
            DisplayUnitsComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "DISPLAY_UNITS").getBindingNumberValue());
            EnableDisplayComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "ENABLE_DISPLAY").getBindingNumberValue());
            BeepStartCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "STARTUP_BEEP_ON").getBindingNumberValue());
            BeepScanCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "SCAN_BEEP_ON").getBindingNumberValue());

            // The three diagram values appear twice: here as raw text, and below as combo indexes
            // and a computed time frame. All of these read the same GRAPHIC_COLUMN and
            // GRAPHIC_RATE parameters.
            DiagramColumnsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "GRAPHIC_COLUMN").getBindigTextValue());
            DiagramDividerTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "GRAPHIC_DEVIDER").getBindigTextValue());
            DiagramSampleRateTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "GRAPHIC_RATE").getBindigTextValue());

            // TimeFrameTextBlock shows a value that ColumnSapleRateToTimeFrame derives from the
            // column count (first input) and the sample rate (second input). It refreshes when
            // either parameter changes.
            MultiBinding timeFrameMultBinding = new MultiBinding();
            timeFrameMultBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "GRAPHIC_COLUMN").getBindingNumberValue());
            timeFrameMultBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "GRAPHIC_RATE").getBindingNumberValue());
            timeFrameMultBinding.Converter = new ColumnSapleRateToTimeFrame();
            TimeFrameTextBlock.SetBinding(TextBlock.TextProperty, timeFrameMultBinding);

            // SampleRateToSelectedIndex maps the rate number to a combo position. Unlike the plain
            // index bindings, the item order here follows the converter's mapping and not the raw
            // value.
            Binding rateBinding = tool.getParameter("TOOLSETUP", "GRAPHIC_RATE").getBindingNumberValue();
            rateBinding.Converter = new SampleRateToSelectedIndex();
            SampleRateComboBox.SetBinding(ComboBox.SelectedIndexProperty, rateBinding);

            // GrafikParameterToIndex maps GRAPHIC_COLUMN to a position in the column combos.
            Binding columnBinding = tool.getParameter("TOOLSETUP", "GRAPHIC_COLUMN").getBindingNumberValue();
            columnBinding.Converter = new GrafikParameterToIndex();
            ColumnsComboBox.SetBinding(ComboBox.SelectedIndexProperty, columnBinding);
            ColumnsComboBoxSO.SetBinding(ComboBox.SelectedIndexProperty, columnBinding);

            // Both column combos share columnBinding, so both must hide and disable the same items
            // 4 to 9 for any run level other than MANUFACTURER.
            if (App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
            {
                ((ComboBoxItem)ColumnsComboBox.Items[4]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBox.Items[4]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBox.Items[5]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBox.Items[5]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBox.Items[6]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBox.Items[6]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBox.Items[7]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBox.Items[7]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBox.Items[8]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBox.Items[8]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBox.Items[9]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBox.Items[9]).IsEnabled = false;
                
                ((ComboBoxItem)ColumnsComboBoxSO.Items[4]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[4]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[5]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[5]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[6]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[6]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[7]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[7]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[8]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[8]).IsEnabled = false;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[9]).Visibility = Visibility.Hidden;
                ((ComboBoxItem)ColumnsComboBoxSO.Items[9]).IsEnabled = false;

                // Outside the MANUFACTURER run level the store tab and the experimental WLAN tab
                // are hidden. Their sub-pages were still built at the top.
                StoreTabItem.Visibility = Visibility.Hidden;
                WlanExperimentalTabItem.Visibility = Visibility.Hidden;
            }

            // From noExtendedPartBit onward, the piezo checkbox replaces the SD extension checkbox
            // and the old diagram panel.
            if (tool.compareFWVersion(Tool.noExtendedPartBit) >= 0)
            {
                // In this branch SdExtCheckBox is hidden, but it is still bound below to
                // SD_CARD_EXT_PART. PiezoCheckBox shows the inverse of that same flag.
                oldDiagrammPanel.Visibility = Visibility.Hidden;
                SdExtCheckBox.Visibility = Visibility.Hidden;
                PiezoCheckBox.Visibility = Visibility.Visible;
            }
            else
            {
                // On older firmware the old diagram panel is not fixed as hidden. It follows
                // SD_CARD_EXT_PART through NumberToVisibilityHidden with true as the converter
                // parameter.
                SdExtCheckBox.Visibility = Visibility.Visible;
                PiezoCheckBox.Visibility = Visibility.Hidden;
                Binding sdExtToUseEnhancedCheckBox = tool.getParameter("TOOLCONFIG", "SD_CARD_EXT_PART").getBindingNumberValue();
                sdExtToUseEnhancedCheckBox.Converter = new NumberToVisibilityHidden();
                sdExtToUseEnhancedCheckBox.ConverterParameter = true;
                oldDiagrammPanel.SetBinding(Canvas.VisibilityProperty, sdExtToUseEnhancedCheckBox);
            }

            // AUTOFREE_TIME is shown only while AUTOFREE_TIME_BIT makes its panel visible; that
            // binding follows further down.
            AutoFreeTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "AUTOFREE_TIME").getBindigTextValue());
            // The four LED time boxes edit IO_TIME, NIO_TIME, ALL_IO_TIME and ALL_NIO_TIME,
            // matching the four LED mode combos above.
            SingleIoTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "IO_TIME").getBindigTextValue());
            SingleNioTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "NIO_TIME").getBindigTextValue());
            GroupIoTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "ALL_IO_TIME").getBindigTextValue());
            GroupNioTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "ALL_NIO_TIME").getBindigTextValue());
            // POWER_SAVE_ON also controls the visibility of PowerSaveStackPanel below.
            PowerSaveOnCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "POWER_SAVE_ON").getBindingNumberValue());
            // The spool timeout and retry count sit in SpoolStackPanel, whose visibility follows
            // ENTER_INTO_SPOOL in TOOLCONFIG.
            SpoolTimeoutTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "SPOOL_TIMEOUT").getBindigTextValue());
            SpoolMaxRetries.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "SPOOL_MAX_RESEND").getBindigTextValue());
            SendIODiagramCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "SEND_IO_DIAGRAM").getBindingNumberValue());
            SendNIODiagramCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "SEND_NIO_DIAGRAM").getBindingNumberValue());
            SendUnscrewDiagramCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "SEND_UNSCREW_DIAG").getBindingNumberValue());
            SaveDiagramAlwaysCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "SAVE_DIAGRAM").getBindingNumberValue());
            AckOnDisplayCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "ACK_ON_DISPLAY").getBindingNumberValue());
            // AckOnScannerCheckBoxTorqBee stores its state in BIT14_RESERVE of TOOLCONFIG. Its
            // visibility is bound separately near the end, from SCANNER and NIO_ACK.
            AckOnScannerCheckBoxTorqBee.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "BIT14_RESERVE").getBindingNumberValue());
            // TG_VERSION is used directly as the combo index.
            TGVersionComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "TG_VERSION").getBindingNumberValue());
            // TGBlockPRCheckbox edits BIT10_RESERVE in TOOLCONFIG.
            TGBlockPRCheckbox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "BIT10_RESERVE").getBindingNumberValue());
            SendAllIONIOCheckbox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "RESERVE_055_08..15").getBindingNumberValue());

            // For TORQBEE and PANASONIC tools on firmware from V2_2_6_11, the MFU serial-mode
            // panel is enabled through RESERVE_028_04. In every other case the panel stays enabled
            // and the check box that would control it is hidden.
            if (this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC )
            {
                if (this.tool.compareFWVersion(Tool.V2_2_6_11) >= 0)
                {
                    // The check box and the panel read the same flag through separate Binding
                    // objects. Only the panel's binding has ValueToEnable with true as its
                    // parameter.
                    MFUSerComCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "RESERVE_028_04").getBindingNumberValue());
                    Binding mfuCheckboxBinding = tool.getParameter("TOOLSETUP", "RESERVE_028_04").getBindingNumberValue();
                    mfuCheckboxBinding.Converter = new ValueToEnable();
                    mfuCheckboxBinding.ConverterParameter = true;
                    // OneWay, so the panel's enabled state is never written back to
                    // RESERVE_028_04.
                    mfuCheckboxBinding.Mode = BindingMode.OneWay;
                    mfuSerModeStackPanel.SetBinding(StackPanel.IsEnabledProperty , mfuCheckboxBinding);

                }
                else
                {
                    // On older firmware the flag is not consulted: the panel is simply enabled and
                    // its check box hidden.
                    mfuSerModeStackPanel.IsEnabled = true;
                    MFUSerComCheckBox.Visibility = Visibility.Hidden;
                }                      
            }
            else
            {
                // Same outcome for all other tool types.
                mfuSerModeStackPanel.IsEnabled = true;  
                MFUSerComCheckBox.Visibility = Visibility.Hidden;
            }
            // The converter parameter is the ACK_ON_DISPLAY parameter object itself, not a
            // binding. WPF does not watch a converter parameter, so this check box is re-evaluated
            // only when NIO_ACK's bound value changes. A change to ACK_ON_DISPLAY alone does not
            // refresh it.
            Binding nioAckBinding = tool.getParameter("TOOLSETUP", "NIO_ACK").getBindingNumberValue();
            nioAckBinding.ConverterParameter = tool.getParameter("TOOLSETUP", "ACK_ON_DISPLAY");
            nioAckBinding.Converter = new NIOAckChecked();
            NoQiutCheckBox.SetBinding(ToggleButton.IsCheckedProperty, nioAckBinding);
            // QuitInHandmode is hidden unconditionally, yet it is still bound to LAMP_MODE and
            // disabled on firmware below V2_2_5_31. Nothing in this constructor makes it visible
            // again.
            QuitInHandmode.Visibility = Visibility.Hidden;
            QuitInHandmode.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "LAMP_MODE").getBindingNumberValue());
            if (this.tool.compareFWVersion(Tool.V2_2_5_31) < 0)
            {
                QuitInHandmode.IsEnabled = false;
            }

            // The source here is NIO_ACK. This is the only NumberToVisibility in this constructor
            // created with true; all the others pass false.
            Binding AckOndisplayBindingInverted = tool.getParameter("TOOLSETUP", "NIO_ACK").getBindingNumberValue();
            // OneWay, so the panel's visibility never writes back to NIO_ACK.
            AckOndisplayBindingInverted.Mode = BindingMode.OneWay;
            AckOndisplayBindingInverted.Converter = new NumberToVisibility(true);
            AckOndisplayPanel.SetBinding(Canvas.VisibilityProperty, AckOndisplayBindingInverted);

            // setupMenuOnStartUpChecked receives a list of the two selectable-mode parameter
            // objects as its converter parameter. As with the NIO check box, only a change of
            // SETUP_ON_STARTUP re-runs the converter; changes to the two listed parameters alone
            // do not.
            Binding setupOnStartupBinding = tool.getParameter("TOOLSETUP", "SETUP_ON_STARTUP").getBindingNumberValue();
            List<ToolParameter> setupOnStartupToollist = new List<ToolParameter>();
            setupOnStartupToollist.Add(tool.getParameter("TOOLCONFIG", "SCANNER_MODE_SELECTABLE"));
            setupOnStartupToollist.Add(tool.getParameter("TOOLCONFIG", "HAND_MODE_SELECTABLE"));
            setupOnStartupBinding.ConverterParameter = setupOnStartupToollist;
            setupOnStartupBinding.Converter = new setupMenuOnStartUpChecked();
            SetupOnStartupCheckBox.SetBinding(ToggleButton.IsCheckedProperty, setupOnStartupBinding);

            // These two check boxes edit the same SCANNER_MODE_SELECTABLE and HAND_MODE_SELECTABLE
            // parameters that were handed to the startup converter above.
            ScannerSelectableCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "SCANNER_MODE_SELECTABLE").getBindingNumberValue());
            HandmodeSelectableCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "HAND_MODE_SELECTABLE").getBindingNumberValue());
            SendAbortTGCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "SEND_ABORT_TG").getBindingNumberValue());
            // LIVE_TIMER comes from WLANSETUP, one of the structures ensured at the top.
            LiveBitTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "LIVE_TIMER").getBindigTextValue());
            IOSoundComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "SOUND_IO").getBindingNumberValue());
            NIOSoundComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "SOUND_NIO").getBindingNumberValue());
            // IOSoundTime and NIOSoundTime get a plain number binding here. Both are rebound
            // further down with ValueToTextDecPoint1, and SetBinding replaces the earlier binding,
            // so the converted form is the one that takes effect.
            IOSoundTime.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "TIME_IO").getBindingNumberValue());
            NIOSoundTime.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "TIME_NIO").getBindingNumberValue());
            // The four vibration times are text bindings in TOOLSETUP and sit on the vibration
            // tab, whose visibility is set just below.
            IoVibrationTime.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "VIB_TIME_IO").getBindigTextValue());
            NioVibrationTime.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "VIB_TIME_NIO").getBindigTextValue());
            AllIoVibrationTime.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "VIB_TIME_ALL_IO").getBindigTextValue());
            AllNioVibrationTime.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "VIB_TIME_ALL_NIO").getBindigTextValue());
            // The vibration tab is visible and enabled for five tool types: TORQBEE, PROG5,
            // TORQUEFOX2, OPTIBLIND and PANASONIC. Every other type hides and disables it.
            if ((this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PROG5 || this.tool.toolType == TOOL_TYPE.TORQUEFOX2 || this.tool.toolType == TOOL_TYPE.OPTIBLIND || this.tool.toolType == TOOL_TYPE.PANASONIC))
            {
                VibroTabItem.Visibility = Visibility.Visible;
                VibroTabItem.IsEnabled = true;
            }
            else
            {
                VibroTabItem.Visibility = Visibility.Hidden;
                VibroTabItem.IsEnabled = false;
            }

            // This replaces the binding set on IOSoundTime above. TextBox.Text binds two-way by
            // default, so edits in the box go through ValueToTextDecPoint1's ConvertBack before
            // they reach TIME_IO.
            Binding IOSoundTimeBinding = tool.getParameter("TOOLSETUP", "TIME_IO").getBindingNumberValue();
            IOSoundTimeBinding.Converter = new ValueToTextDecPoint1();
            IOSoundTime.SetBinding(TextBox.TextProperty, IOSoundTimeBinding);

            // The same replacement happens for NIOSoundTime and TIME_NIO.
            Binding NIOSoundTimeBinding = tool.getParameter("TOOLSETUP", "TIME_NIO").getBindingNumberValue();
            NIOSoundTimeBinding.Converter = new ValueToTextDecPoint1();
            NIOSoundTime.SetBinding(TextBox.TextProperty, NIOSoundTimeBinding);

            // The power-save panel follows POWER_SAVE_ON, the same flag as PowerSaveOnCheckBox.
            Binding powerSaveOnSP = tool.getParameter("TOOLSETUP", "POWER_SAVE_ON").getBindingNumberValue();
            powerSaveOnSP.Converter = new NumberToVisibility(false);
            PowerSaveStackPanel.SetBinding(StackPanel.VisibilityProperty, powerSaveOnSP);

            // The after-glow panel follows LAMP_ON, the same flag as LampOnCheckBox.
            Binding lampOnSP = tool.getParameter("TOOLSETUP", "LAMP_ON").getBindingNumberValue();
            lampOnSP.Converter = new NumberToVisibility(false);
            AfterGlowStackPanel.SetBinding(StackPanel.VisibilityProperty, lampOnSP);

            // OneWay, so the panel's visibility is never written back to SETUP_ON_STARTUP. The
            // check box for that flag uses its own converter above.
            Binding setupMenuSP = tool.getParameter("TOOLSETUP", "SETUP_ON_STARTUP").getBindingNumberValue();
            setupMenuSP.Mode = BindingMode.OneWay;
            setupMenuSP.Converter = new NumberToVisibility(false);
            SetupMenuStackPanel.SetBinding(StackPanel.VisibilityProperty, setupMenuSP);

            // The operation-mode panel's enabled state comes from MANUAL_MODE_ON through
            // NumberToBooleanInv. The same flag also feeds the communication-tab visibility
            // further down.
            Binding modeBindingSP = tool.getParameter("TOOLSETUP", "MANUAL_MODE_ON").getBindingNumberValue();
            modeBindingSP.Converter = new NumberToBooleanInv();
            operationModeStackPanel.SetBinding(StackPanel.IsEnabledProperty, modeBindingSP);


            // AUTOFREE_TIME_BIT shows or hides the auto-free time panel. It is also one of the
            // four inputs of the operating-mode combo below, so both read the same flag.
            Binding autofreeTimeSP = tool.getParameter("TOOLSETUP", "AUTOFREE_TIME_BIT").getBindingNumberValue();
            autofreeTimeSP.Converter = new NumberToVisibility(false);
            AutoFreeTimeStackPanel.SetBinding(StackPanel.VisibilityProperty, autofreeTimeSP);
            FreeCCWCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "AUTOFREE_UNSCREW").getBindingNumberValue());

            // Each LED time panel's visibility follows its LED mode parameter through
            // LedModeToEnabled. Picking a mode in one of the four LED combos above therefore shows
            // or hides the matching time entry.
            Binding singleIoTimeSP = tool.getParameter("TOOLSETUP", "SINGLE_IO_LED").getBindingNumberValue();
            singleIoTimeSP.Converter = new LedModeToEnabled();
            SingleIoTimeStackPanel.SetBinding(StackPanel.VisibilityProperty, singleIoTimeSP);

            Binding singleNioTimeSP = tool.getParameter("TOOLSETUP", "SINGLE_NIO_LED").getBindingNumberValue();
            singleNioTimeSP.Converter = new LedModeToEnabled();
            SingleNioTimeStackPanel.SetBinding(StackPanel.VisibilityProperty, singleNioTimeSP);

            Binding groupIoTimeSP = tool.getParameter("TOOLSETUP", "GROUP_IO_LED").getBindingNumberValue();
            groupIoTimeSP.Converter = new LedModeToEnabled();
            GroupIoTimeStackPanel.SetBinding(StackPanel.VisibilityProperty, groupIoTimeSP);

            Binding groupNioSP = tool.getParameter("TOOLSETUP", "GROUP_NIO_LED").getBindingNumberValue();
            groupNioSP.Converter = new LedModeToEnabled();
            GroupNioTimeStackPanel.SetBinding(StackPanel.VisibilityProperty, groupNioSP);

            /*******************
             *  keep Alive Period
             *******************/
            Binding aliveSP = tool.getParameter("TOOLSETUP", "SEND_KEEP_ALIVE").getBindingNumberValue();
            // The keep-alive period panel follows SEND_KEEP_ALIVE through NumberToVisibility.
            aliveSP.Converter = new NumberToVisibility(false);
            AlivePeriodStackPanel.SetBinding(StackPanel.VisibilityProperty, aliveSP);

            /*******************
            *  Spule
            *******************/
            Binding spoolSP = tool.getParameter("TOOLCONFIG", "ENTER_INTO_SPOOL").getBindingNumberValue();
            // The spool panel follows ENTER_INTO_SPOOL from TOOLCONFIG, the same flag as
            // SpoolPresentCheckBox further down.
            spoolSP.Converter = new NumberToVisibility(false);
            SpoolStackPanel.SetBinding(StackPanel.VisibilityProperty, spoolSP);

            /*****************************
            *  3. Block - Bindings
            *  
            *  General Data Textvalues
            *********************************/
            //
            // Binding: Tool Identification
            //

            Binding SNBinding = tool.getParameter("TOOLCONFIG", "SPINDLE_SN").getBindigTextValue();
            // SnTextToSnString converts between the stored serial text and the shown text. The
            // value goes back to SPINDLE_SN only when the box loses focus, so the converter sees
            // the finished entry and not each keystroke.
            SNBinding.Converter = new SnTextToSnString();
            SNBinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            ToolSNTextBox.SetBinding(TextBox.TextProperty, SNBinding);

            // The software version and date are plain text bindings to TOOLCONFIG.
            SoftwareVersionTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "SOFTWARE_VERSION").getBindigTextValue());

            SoftwareDateTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "SOFTWARE_DATE").getBindigTextValue());

            // Binding: Free Field
            CustomerFreeFieldTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "CUSTOMER_FREE_FIELD").getBindigTextValue());

            //
            // Binding: ToolName
            //
            ToolNameTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TOOL_NAME").getBindigTextValue());
            //
            // Binding: Accu Value
            //
            if (this.tool.compareFWVersion(Tool.storeVersion) >= 0)
            {
                // From storeVersion on, the accu values come from TOOLSTORE; older firmware keeps
                // them in TOOLCONFIG under the same names. The same split repeats for the current,
                // temperature and potentiometer values further down.
                AccuValueTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "ACCU_VALUE").getBindigTextValue());
                AccuOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "ACCU_OFFSET").getBindigTextValue());
            }
            else
            {
                AccuValueTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "ACCU_VALUE").getBindigTextValue());
                AccuOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "ACCU_OFFSET").getBindigTextValue());
            }

            // Binding: AccuVoltage
            Binding voltageBinding = tool.getParameter("TOOLCONFIG", "ACCU_VOLTAGE").getBindingNumberValue();
            // AccuVoltageToIndex maps ACCU_VOLTAGE to a combo position.
            voltageBinding.Converter = new AccuVoltageToIndex();
            // The item labels that follow are built with String.Format without a format provider,
            // so the current culture picks the decimal separator. 14.4 shows as "14.4" under an
            // English culture and as "14,4" under a German one.
            AccuVoltageComboBox.SetBinding(ComboBox.SelectedIndexProperty, voltageBinding);
            ((ComboBoxItem)AccuVoltageComboBox.Items[0]).Content = String.Format("{0:0.0}", 14.4);
            ((ComboBoxItem)AccuVoltageComboBox.Items[1]).Content = String.Format("{0:0.0}", 18.0);
            // SENSOR and SENSOR_ANGLE_RESOLUTION are used directly as combo indexes.
            SensorMethodComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLCONFIG", "SENSOR").getBindingNumberValue());
            SensorResolutonComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLCONFIG", "SENSOR_ANGLE_RESOLUTION").getBindingNumberValue());
            // The trigger threshold is stored in RESERVE03 of TOOLSETUP.
            TriggerThresholdTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "RESERVE03").getBindigTextValue());
            
            //
            // Binding: Setup Data
            //
            // Binding: Tool Shape
            Binding shapeBinding = tool.getParameter("TOOLCONFIG", "TOOL_SHAPE_BITS").getBindingNumberValue();
            // ToolShapeToBoolean reduces TOOL_SHAPE_BITS to a check state. The same Binding object
            // is set on two check boxes, so ToolShapeCheckBox and ClutchPresentCheckBox always
            // show the same state.
            shapeBinding.Converter = new ToolShapeToBoolean();
            ToolShapeCheckBox.SetBinding(ToggleButton.IsCheckedProperty, shapeBinding);
            ClutchPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, shapeBinding);
            DMSPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "DMS_PRESENT").getBindingNumberValue());
            SensorPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "SENSOR_PRESENT").getBindingNumberValue());
            PotiPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "POTENTIOMETER").getBindingNumberValue());
            GyroCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "GYRO_PRESENT").getBindingNumberValue());
            // TORQUE_SOURCE is used directly as the torque combo index.
            TorqueComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").getBindingNumberValue());
            RecoveryCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "TOOL_RESUME_PROC").getBindingNumberValue());
            // LAMP_TEST_TIME feeds three targets: the multiplier combo through
            // multiplticatorToIndexConverter, the factor text and the estimated-speed text.
            Binding lampTestBinding = tool.getParameter("TOOLSETUP", "LAMP_TEST_TIME").getBindingNumberValue();
            lampTestBinding.Converter = new multiplticatorToIndexConverter();
            MultiplicatorComboBox.SetBinding(ComboBox.SelectedIndexProperty, lampTestBinding);
            // The factor text combines LAMP_TEST_TIME (first input) with ANGULAR_GEAR_RATIO
            // (second input).
            MultiBinding factorBinding = new MultiBinding();
            factorBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "LAMP_TEST_TIME").getBindingNumberValue());
            factorBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "ANGULAR_GEAR_RATIO").getBindingNumberValue());
            factorBinding.Converter = new factorToFloatFactorConverter();
            FactorTextBlock.SetBinding(TextBlock.TextProperty, factorBinding);
            // The speed estimate adds GEAR_RATIO_FACTOR as a third input. The converter receives
            // the values in the order the child bindings are added, so reordering these Add calls
            // changes its input.
            MultiBinding speedBinding = new MultiBinding();
            speedBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "LAMP_TEST_TIME").getBindingNumberValue());
            speedBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "ANGULAR_GEAR_RATIO").getBindingNumberValue());
            speedBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "GEAR_RATIO_FACTOR").getBindingNumberValue());
            speedBinding.Converter = new estimatedSpeedConverter();
            EstimatedSpeedTextBlock.SetBinding(TextBlock.TextProperty, speedBinding);
            
            // The voltage, current and force limits below are plain text bindings to TOOLCONFIG,
            // each threshold paired with its time value.
            LogicVoltageTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "LOGIC_VOLTAGE").getBindigTextValue());
            AdcRefVoltageTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "ADC_REF_VOLTAGE").getBindigTextValue());
            OverVoltage1TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "OVER_VOLTAGE1").getBindigTextValue());
            UnderVoltage1TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE1").getBindigTextValue());
            DiffVoltageTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "DIFF_VOLTAGE").getBindigTextValue());
            UnderVoltage2TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE2").getBindigTextValue());
            UnderVoltage2TimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE2_TIME").getBindigTextValue());
            UnderVoltage3TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE3").getBindigTextValue());
            UnderVoltage3TimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE3_TIME").getBindigTextValue());
            UnderVoltage4TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE4").getBindigTextValue());
            UnderVoltage4TimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE4_TIME").getBindigTextValue());
            UnderVoltage5TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE5").getBindigTextValue());
            UnderVoltage5TimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE5_TIME").getBindigTextValue());
            OverCurrentTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "OVER_CURRENT").getBindigTextValue());
            OverCurrentTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "OVER_CURRENT_TIME").getBindigTextValue());
            OverForceTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "OVER_FORCE").getBindigTextValue());
            OverForceTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "OVER_FORCE_TIME").getBindigTextValue());
            ForceFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "FORCE_FACTOR").getBindigTextValue());
            // TorqSensorTolerance shows PROGRAMS_MAX_COUNT from TOOLCONFIG.
            TorqSensorTolerance.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "PROGRAMS_MAX_COUNT").getBindigTextValue());
            // FrictionCompensTextBox edits START_SUPPRESS from TOOLSETUP.
            FrictionCompensTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "START_SUPPRESS").getBindigTextValue());
            ForceOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "FORCE_OFFSET").getBindigTextValue());
            // The force-offset panel follows SMALL_TG_SENSOR through NumberToVisibilityHidden with
            // true as its parameter, the same setup used for the old diagram panel.
            // SmallTgSensorCheckBox further down edits that flag.
            Binding forceOffsetStackPanelBinding = tool.getParameter("TOOLCONFIG", "SMALL_TG_SENSOR").getBindingNumberValue(); ;
            forceOffsetStackPanelBinding.Converter = new NumberToVisibilityHidden();
            forceOffsetStackPanelBinding.ConverterParameter = true;
            ForceOffsetStackPanel.SetBinding(StackPanel.VisibilityProperty, forceOffsetStackPanelBinding);
            // The same storeVersion split as for the accu values chooses TOOLSTORE or TOOLCONFIG
            // as the source of the calibration pairs.
            if (this.tool.compareFWVersion(Tool.storeVersion) >= 0)
            {
                CurrentFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "CURRENT_FACTOR").getBindigTextValue());
                CurrentOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "CURRENT_OFFSET").getBindigTextValue());
                TempFetFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "TEMP_FET_FACTOR").getBindigTextValue());
                TempFetOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "TEMP_FET_OFFSET").getBindigTextValue());
                TempMotorFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "TEMP_MOTOR_FACTOR").getBindigTextValue());
                TempMotorOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "TEMP_MOTOR_OFFSET").getBindigTextValue());
                // In the TOOLSTORE branch the potentiometer boxes read POTI_MIN_VALUE and
                // POTI_MAX_VALUE.
                PotiFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "POTI_MIN_VALUE").getBindigTextValue());
                PotiOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "POTI_MAX_VALUE").getBindigTextValue());
            }
            else
            {
                CurrentFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "CURRENT_FACTOR").getBindigTextValue());
                CurrentOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "CURRENT_OFFSET").getBindigTextValue());
                TempFetFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_FET_FACTOR").getBindigTextValue());
                TempFetOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_FET_OFFSET").getBindigTextValue());
                TempMotorFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_MOTOR_FACTOR").getBindigTextValue());
                TempMotorOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_MOTOR_OFFSET").getBindigTextValue());
                // In the older branch the potentiometer boxes read KD_2 and K_SCAL_2. These are
                // also bound to Kd2TextBox and Kscal2TextBox below, so on such firmware two boxes
                // edit each of these values.
                PotiFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KD_2").getBindigTextValue());
                PotiOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "K_SCAL_2").getBindigTextValue());
            }
            // The FET, motor and internal temperature thresholds come from TOOLCONFIG whatever the
            // firmware.
            TempFetOffTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_FET_OFF").getBindigTextValue());
            TempFetOnTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_FET_ON").getBindigTextValue());
            TempMotorOffTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_MOTOR_OFF").getBindigTextValue());
            TempMotorOnTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_MOTOR_ON").getBindigTextValue());
            TempInternalOffTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_INTERNAL_OFF").getBindigTextValue());
            TempInternalOnTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_INTERNAL_ON").getBindigTextValue());
            TempInternalFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_INTERNAL_FACTOR").getBindigTextValue());
            TempInternalOffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TEMP_INTERNAL_OFFSET").getBindigTextValue());
            AfterMonitorTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "AFTER_MONITOR_TIME").getBindigTextValue());

            // Five groups of KP, KI, KD and K_SCAL, numbered 1 to 5, come from TOOLCONFIG. KD_5
            // and K_SCAL_5 also carry the calibration date below.
            Kp1TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KP_1").getBindigTextValue());
            Ki1TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KI_1").getBindigTextValue());
            Kd1TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KD_1").getBindigTextValue());
            Kscal1TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "K_SCAL_1").getBindigTextValue());
            Kp2TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KP_2").getBindigTextValue());
            Ki2TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KI_2").getBindigTextValue());
            Kd2TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KD_2").getBindigTextValue());
            Kscal2TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "K_SCAL_2").getBindigTextValue());
            Kp3TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KP_3").getBindigTextValue());
            Ki3TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KI_3").getBindigTextValue());
            Kd3TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KD_3").getBindigTextValue());
            Kscal3TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "K_SCAL_3").getBindigTextValue());
            Kp4TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KP_4").getBindigTextValue());
            Ki4TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KI_4").getBindigTextValue());
            Kd4TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KD_4").getBindigTextValue());
            Kscal4TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "K_SCAL_4").getBindigTextValue());
            Kp5TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KP_5").getBindigTextValue());
            Ki5TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KI_5").getBindigTextValue());
            Kd5TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KD_5").getBindigTextValue());
            Kscal5TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "K_SCAL_5").getBindigTextValue());
            UnderVoltageTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE").getBindigTextValue());
            OverVoltageTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "OVER_VOLTAGE").getBindigTextValue());
            UnderOverVoltageTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "UNDER_OVER_VOLTAGE_TIME").getBindigTextValue());
            TimeOffU2TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "TIME_OFF_U2").getBindigTextValue());
            // GRAPHIC_MAX_FILE is a plain text binding in TOOLCONFIG, separate from the diagram
            // values in TOOLSETUP.
            GraphicMaxFileTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "GRAPHIC_MAX_FILE").getBindigTextValue());
            KpForceTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KP_FORCE").getBindigTextValue());
            // The force KI and KD boxes bind to the parameters named KI_FORCE_BITS and
            // KD_FORCE_BITS.
            KiForceTextBox1.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KI_FORCE_BITS").getBindigTextValue());
            KdForceTextBox1.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "KD_FORCE_BITS").getBindigTextValue());
            ScalForceTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "K_SCAL_FORCE").getBindigTextValue());
            SensorSNTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "FORCE_SENSOR_SN").getBindigTextValue());
            SensorTypeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "FORCE_SENSOR_DESCRIPT").getBindigTextValue());
            MDFactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "CURRENT_MOMENT_FACTOR").getBindigTextValue());
            DisplayPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "DISPLAY").getBindingNumberValue());
            //
            // Binding: calibration Datum
            //
            MultiBinding dateBinding = new MultiBinding();

            // The calibration date is built from KD_5 and K_SCAL_5, the same parameters shown in
            // Kd5TextBox and Kscal5TextBox, through MFU.parameterToDateTime. The order of these
            // two Add calls is the order of the converter's input values.
            dateBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "KD_5").getBindingNumberValue());
            dateBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "K_SCAL_5").getBindingNumberValue());
            dateBinding.Converter = new MFU.parameterToDateTime();
            // The outer binding and both inner bindings are TwoWay, so a new date travels back
            // through the converter's ConvertBack into both parameters.
            dateBinding.Mode = BindingMode.TwoWay;
            ((Binding)dateBinding.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)dateBinding.Bindings[1]).Mode = BindingMode.TwoWay;
            // The result is set on this page's CalibrationDate dependency property and not
            // directly on the date picker.
            this.SetBinding(CalibrationDateProperty, dateBinding);

            // The date picker binds to CalibrationDate on this page with a PropertyChanged
            // trigger, so each picked date is pushed to the property at once. The binding set just
            // above then carries it into KD_5 and K_SCAL_5.
            Binding datumBinding = new Binding("CalibrationDate");
            datumBinding.Source = this;
            datumBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SensorCalibrDatumDatePicker.SetBinding(DatePicker.SelectedDateProperty, datumBinding);
            // SCANNER also feeds the operating-mode combo and the scanner-acknowledge visibility
            // further down.
            ScannerPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "SCANNER").getBindingNumberValue());
            // SD_CARD_EXT_PART drives SdExtCheckBox directly and PiezoCheckBox through
            // inverseBoolean. Ticking one of the two therefore means the opposite value for the
            // other, and only one of them is visible in each firmware branch above.
            SdExtCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "SD_CARD_EXT_PART").getBindingNumberValue());
            Binding usePiezoBinding = tool.getParameter("TOOLCONFIG", "SD_CARD_EXT_PART").getBindingNumberValue();
            usePiezoBinding.Converter = new inverseBoolean();
            PiezoCheckBox.SetBinding(ToggleButton.IsCheckedProperty, usePiezoBinding);
            SmallTgSensorCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "SMALL_TG_SENSOR").getBindingNumberValue());
            // DeadManTrigger edits BIT15_RESERVE in TOOLCONFIG.
            DeadManTrigger.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "BIT15_RESERVE").getBindingNumberValue());
            AngleFromSensorCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "TOOL_USE_SENSOR_ANGLE").getBindingNumberValue());
            MonitoreAngleCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "TOOL_CHECK_ANGLE").getBindingNumberValue());
            // Before V2_2_6_20 the no-scanner item of the scanner combo is hidden and disabled, so
            // it cannot be picked.
            if (this.tool.compareFWVersion(Tool.V2_2_6_20) < 0)
            {
                ScannerNoScannerComboBoxItem.Visibility = Visibility.Hidden;
                ScannerNoScannerComboBoxItem.IsEnabled = false;
            }

            //
            // Binding: Hardware Present Options
            //

            MultiBinding indexBindingScannerPresentName = new MultiBinding();
            // scannerBitsToIndex combines RESERVE_018_08 from TOOLSETUP (first input) and
            // HST_SCANNER from TOOLCONFIG (second input) into one index.
            indexBindingScannerPresentName.Bindings.Add(tool.getParameter("TOOLSETUP", "RESERVE_018_08").getBindingNumberValue());
            indexBindingScannerPresentName.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_SCANNER").getBindingNumberValue());
            indexBindingScannerPresentName.Converter = new scannerBitsToIndex();
            ScannerComboBox.SetBinding(ComboBox.SelectedIndexProperty, indexBindingScannerPresentName);

            // The hardware-present check boxes each edit one TOOLCONFIG flag. ENTER_INTO_SPOOL is
            // shared with the spool panel visibility above.
            LampePresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "LAMP").getBindingNumberValue());
            WasPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "WAS").getBindingNumberValue());
            SdCardPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "SD_CARD").getBindingNumberValue());
            SpoolPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "ENTER_INTO_SPOOL").getBindingNumberValue());
            BlockPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "LOCK_TILL_ANSWER").getBindingNumberValue());

            // WKKCheckBox edits ANGLE_GEAR_COMPENSATION in TOOLSETUP.
            WKKCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "ANGLE_GEAR_COMPENSATION").getBindingNumberValue());
            //
            // Binding: Tool Type
            //            

            if (tool.toolType == TOOL_TYPE.ACCUTOOL || tool.toolType == TOOL_TYPE.PROG3)
            {
                // ACCUTOOL and PROG3 use ToolTypeComboBox with TextToToolTypeIndex. Six other
                // types use the TorqBee combo with TextToToolTypeIndexTorqBee, and both converters
                // receive the tool. For any type in neither list, neither combo gets a binding and
                // their visibility is left unchanged.
                ToolTypeComboBox.Visibility = Visibility.Visible;
                ToolTypeTorqBeeComboBox.Visibility = Visibility.Hidden;
                Binding indexBinding = tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue();
                indexBinding.Converter = new TextToToolTypeIndex(tool);
                ToolTypeComboBox.SetBinding(ComboBox.SelectedIndexProperty, indexBinding);
            }
            else if (  tool.toolType == TOOL_TYPE.TORQBEE || tool.toolType == TOOL_TYPE.PROG5 || tool.toolType == TOOL_TYPE.IXLELIN || tool.toolType == TOOL_TYPE.TORQUEFOX2 || tool.toolType == TOOL_TYPE.OPTIBLIND || tool.toolType == TOOL_TYPE.PANASONIC)
            {
                // TORQBEE, PROG5, IXLELIN, TORQUEFOX2, OPTIBLIND and PANASONIC share the TorqBee
                // combo.
                ToolTypeComboBox.Visibility = Visibility.Hidden;
                ToolTypeTorqBeeComboBox.Visibility = Visibility.Visible;
                Binding indexBinding = tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue();
                indexBinding.Converter = new TextToToolTypeIndexTorqBee(tool);
                ToolTypeTorqBeeComboBox.SetBinding(ComboBox.SelectedIndexProperty, indexBinding);
            }

            /*******************************
            * Hardware Present Options
            * 
             * Communication Modul selected 
            *******************************/
            Binding comModulBinding = tool.getParameter("TOOLCONFIG", "COM_MODUL").getBindingNumberValue();
            // ComModulToIndex maps COM_MODUL to a communication-module combo position.
            comModulBinding.Converter = new ComModulToIndex();
            comModulComboBox.SetBinding(ComboBox.SelectedIndexProperty, comModulBinding);


            // For ADMINISTRATOR, MANUFACTURER and NET_ADMINISTRATOR, the communication tab follows
            // COM_MODUL and MANUAL_MODE_ON through ComModulToVisibility. Every other run level
            // hides the tab once, with no binding.
            if ((App.mainFrame.runlevel == RUNLEVEL.ADMINISTRATOR || App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER || App.mainFrame.runlevel == RUNLEVEL.NET_ADMINISTRATOR))
            {
                MultiBinding comModulCommunicationVisibilityBinding = new MultiBinding();
                comModulCommunicationVisibilityBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "COM_MODUL").getBindingNumberValue());
                comModulCommunicationVisibilityBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "MANUAL_MODE_ON").getBindingNumberValue());
                comModulCommunicationVisibilityBinding.Converter = new ComModulToVisibility();
                CommunicationTabItem.SetBinding(TabItem.VisibilityProperty, comModulCommunicationVisibilityBinding);
            }
            else
            {
                CommunicationTabItem.Visibility = Visibility.Hidden;
            }

            //
            // Ordering the Radio Combo Box
            // 5:ZB , 4: WiFi2, 3: WiFi1, 2: RF868, 1: Telegram, 0:none
            //
            MultiBinding indexRadioBinding = new MultiBinding();
            // radioPresentConverter gets five flags, and the MultiBinding hands them to it as an
            // array in this order: ZIG_BEE, 868MHZ, HST_WLAN1, HST_WLAN2, RESERVE04.
            indexRadioBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "ZIG_BEE").getBindingNumberValue());
            indexRadioBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "868MHZ").getBindingNumberValue());
            indexRadioBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
            indexRadioBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
            indexRadioBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "RESERVE04").getBindingNumberValue());
            indexRadioBinding.Converter = new radioPresentConverter();
            // This binding replaces the local SelectedIndex of 5 set earlier, so the converter's
            // result wins once the binding produces a value.
            RadioComboBox.SetBinding(ComboBox.SelectedIndexProperty, indexRadioBinding);

            // MODUL_PRESENT is also one of the operating-mode inputs below.
            RadioPresentCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLCONFIG", "MODUL_PRESENT").getBindingNumberValue());

            // The diagnosis boxes are text bindings to the DIAGNOSIS structure ensured at the top.
            VoltageTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "ADC_VALUE_BAT").getBindigTextValue());
            CurrentTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "ADC_VALUE_CURRENT").getBindigTextValue());
            ForceIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "ADC_VALUE_FORCE").getBindigTextValue());
            FetTempIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "ADC_VALUE_FET").getBindigTextValue());
            MotorTempIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "ADC_VALUE_MOTOR").getBindigTextValue());
            mCTempIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "ADC_VALUE_MC").getBindigTextValue());
            // MDFactorIsTextBox shows SIGNAL_CTRL_RES1 and PotiIsTextBox shows TEMPERATURE_MOTOR.
            MDFactorIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "SIGNAL_CTRL_RES1").getBindigTextValue());
            PotiIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAGNOSIS", "TEMPERATURE_MOTOR").getBindigTextValue());

            // ForceValueToPixel turns a force reading into a Canvas.Left offset, so the first
            // marker moves sideways as ADC_VALUE_FORCE changes.
            Binding ForceValueToPixelBinding = tool.getParameter("DIAGNOSIS", "ADC_VALUE_FORCE").getBindingNumberValue();
            ForceValueToPixelBinding.Converter = new ForceValueToPixel();
            Force1Canvas.SetBinding(Canvas.LeftProperty, ForceValueToPixelBinding);

            // The second marker does the same for SIGNAL_CTRL_RES1, the value also shown in
            // MDFactorIsTextBox.
            Binding ForceValueToPixelBinding1 = tool.getParameter("DIAGNOSIS", "SIGNAL_CTRL_RES1").getBindingNumberValue();
            ForceValueToPixelBinding1.Converter = new ForceValueToPixel();
            Force2Canvas.SetBinding(Canvas.LeftProperty, ForceValueToPixelBinding1);

            // operatingModeToIndex combines four flags from two structures. In TwoWay mode,
            // picking an entry sends the index through ConvertBack, and the returned values are
            // assigned to the four parameters in the order they are added here.
            MultiBinding operatingModeBinding = new MultiBinding();
            operatingModeBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "AUTOFREE_TRIGGER").getBindingNumberValue());
            operatingModeBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "AUTOFREE_TIME_BIT").getBindingNumberValue());
            operatingModeBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "SCANNER").getBindingNumberValue());
            operatingModeBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "MODUL_PRESENT").getBindingNumberValue());
            operatingModeBinding.Mode = BindingMode.TwoWay;

            operatingModeBinding.Converter = new operatingModeToIndex();
            operatingModeComboBox.SetBinding(ComboBox.SelectedIndexProperty, operatingModeBinding);

            //
            // Binding: Synchronize with PC-Clock
            //
            try
            {
                // Binds to toolReadActive on the tool object itself, not to a parameter, and
                // passes it through InverseBooleanConverter to set the sync button's IsEnabled. An
                // exception here is swallowed and leaves the button unbound.
                Binding syncBinding = new Binding("toolReadActive");
                syncBinding.Source = this.tool;
                syncBinding.Converter = new InverseBooleanConverter();
                SyncTimeButton.SetBinding(IsEnabledProperty, syncBinding);
            }
            catch { };


            // twoParameterToString builds one editable text from TOOL_TYPE and SERVO_TYPE. In
            // TwoWay mode with PropertyChanged, every keystroke goes through ConvertBack to both
            // parameters. With ValidatesOnExceptions, an exception while updating the sources
            // marks the box invalid instead of escaping.
            MultiBinding multiToolTypeTextBox = new MultiBinding();
            multiToolTypeTextBox.Bindings.Add(tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());
            multiToolTypeTextBox.Bindings.Add(tool.getParameter("TOOLCONFIG", "SERVO_TYPE").getBindigTextValue());
            multiToolTypeTextBox.Converter = new twoParameterToString();

            multiToolTypeTextBox.Mode = BindingMode.TwoWay;
            multiToolTypeTextBox.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            multiToolTypeTextBox.ValidatesOnExceptions = true;
            ToolTypTextBlock.SetBinding(TextBox.TextProperty, multiToolTypeTextBox);

            // A OneWay companion shows the result of twoParameterToToolType for the same two
            // parameters, so it refreshes when either text changes.
            MultiBinding multiToolTypeResult = new MultiBinding();
            multiToolTypeResult.Bindings.Add(tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());
            multiToolTypeResult.Bindings.Add(tool.getParameter("TOOLCONFIG", "SERVO_TYPE").getBindigTextValue());
            multiToolTypeResult.Converter = new twoParameterToToolType();
            multiToolTypeResult.Mode = BindingMode.OneWay;
            multiToolTypeResult.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            ToolTypeTextBlockResult.SetBinding(TextBlock.TextProperty, multiToolTypeResult);

            // displayNIOScanConverterTB sets the visibility of AckOnScannerCheckBoxTorqBee from
            // SCANNER and NIO_ACK. Canvas.VisibilityProperty is again the inherited UIElement
            // property.
            MultiBinding scannerNoAckStackpanelBinding = new MultiBinding();
            scannerNoAckStackpanelBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "SCANNER").getBindingNumberValue());
            scannerNoAckStackpanelBinding.Bindings.Add(tool.getParameter("TOOLSETUP", "NIO_ACK").getBindingNumberValue());
            scannerNoAckStackpanelBinding.Converter = new displayNIOScanConverterTB();
            AckOnScannerCheckBoxTorqBee.SetBinding(Canvas.VisibilityProperty, scannerNoAckStackpanelBinding);


            // The force range, RPM and gear values are plain text bindings to TOOLCONFIG.
            MinForceTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "MOMENT_FORCE_MIN").getBindigTextValue());
            MaxForceTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "MOMENT_FORCE_MAX").getBindigTextValue());
            RPMTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "RPM_SPINDLE").getBindigTextValue());
            AngularGearTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "ANGULAR_GEAR_RATIO").getBindigTextValue());
            // This second SetBinding on AngularGearTextBox.Text replaces the text binding set just
            // before, so the box shows ANGULAR_GEAR_RATIO through its number binding.
            AngularGearTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "ANGULAR_GEAR_RATIO").getBindingNumberValue());
            GearTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "GEAR_RATIO_FACTOR").getBindigTextValue());
            // OverCurrentTextBox1 and OverForceTextBox1 edit the same OVER_CURRENT and OVER_FORCE
            // parameters as the boxes bound earlier.
            OverCurrentTextBox1.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "OVER_CURRENT").getBindigTextValue());
            OverForceTextBox1.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLCONFIG", "OVER_FORCE").getBindigTextValue());
            // MaxStrikeTextBox is always bound to PARAM_51_OPTIBLIND, but its panel is shown only
            // for OPTIBLIND tools.
            MaxStrikeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "PARAM_51_OPTIBLIND").getBindigTextValue());
            if (tool.toolType == TOOL_TYPE.OPTIBLIND)
            {
                MaxStrikeStackPanel.Visibility = Visibility.Visible;
            }
            else
            {
                MaxStrikeStackPanel.Visibility = Visibility.Hidden;
            }


            // PROG3 tools use the Prog3 LED panel. All other types get the Prog4 panel, whose
            // pattern grid is wired up in this branch.
            if (tool.toolType == TOOL_TYPE.PROG3)
            {
                Prog3_LED_StackPanel.Visibility = Visibility.Visible;
                Prog4_LED_StackPanel.Visibility = Visibility.Hidden;
            }
            else
            {
                Prog3_LED_StackPanel.Visibility = Visibility.Hidden;
                Prog4_LED_StackPanel.Visibility = Visibility.Visible;

                // Three parallel lists hold the pattern rows and their duration and period boxes.
                // The list index j ties a row to its parameters.
                List<StackPanel> ledPanels = new List<StackPanel>();
                List<TextBox> ledDurationTextbox = new List<TextBox>();
                List<TextBox> ledPeriodTextbox = new List<TextBox>();

                // These lists have no pattern 3, so list position and name suffix diverge from
                // index 3 on. LedPattern_4 is at j = 3 and shows SLOT_3_0 to SLOT_3_9, PERIOD_3
                // and DURATION_3; LedPattern_9 is at j = 8 and uses the _8 parameters.
                ledPanels.Add(LedPattern_0);
                ledPanels.Add(LedPattern_1);
                ledPanels.Add(LedPattern_2);
                ledPanels.Add(LedPattern_4);
                ledPanels.Add(LedPattern_5);
                ledPanels.Add(LedPattern_6);
                ledPanels.Add(LedPattern_7);
                ledPanels.Add(LedPattern_8);
                ledPanels.Add(LedPattern_9);

                // The duration boxes follow the same order, so LEDDurationTextBox4 is bound to
                // DURATION_3.
                ledDurationTextbox.Add(LEDDurationTextBox0);
                ledDurationTextbox.Add(LEDDurationTextBox1);
                ledDurationTextbox.Add(LEDDurationTextBox2);
                ledDurationTextbox.Add(LEDDurationTextBox4);
                ledDurationTextbox.Add(LEDDurationTextBox5);
                ledDurationTextbox.Add(LEDDurationTextBox6);
                ledDurationTextbox.Add(LEDDurationTextBox7);
                ledDurationTextbox.Add(LEDDurationTextBox8);
                ledDurationTextbox.Add(LEDDurationTextBox9);

                // The period boxes follow it too, so LEDPeriodTextBox9 is bound to PERIOD_8.
                ledPeriodTextbox.Add(LEDPeriodTextBox0);
                ledPeriodTextbox.Add(LEDPeriodTextBox1);
                ledPeriodTextbox.Add(LEDPeriodTextBox2);
                ledPeriodTextbox.Add(LEDPeriodTextBox4);
                ledPeriodTextbox.Add(LEDPeriodTextBox5);
                ledPeriodTextbox.Add(LEDPeriodTextBox6);
                ledPeriodTextbox.Add(LEDPeriodTextBox7);
                ledPeriodTextbox.Add(LEDPeriodTextBox8);
                ledPeriodTextbox.Add(LEDPeriodTextBox9);

                // Nine rows of ten slots each give 90 fill bindings. The names are built as
                // SLOT_j_k, so LEDSETUP is read from SLOT_0_0 through SLOT_8_9.
                for (int j = 0; j < ledPanels.Count; j++)
                {
                    for (int k = 0; k < 10; k++)
                    {
                        // The cast requires the first ten children of each pattern panel to be
                        // Rectangles. Fewer children, or another element type, throws here and
                        // stops the constructor.
                        Rectangle check = (Rectangle)ledPanels[j].Children[k];
                        Binding numberLedFillBinding = tool.getParameter("LEDSETUP", "SLOT_" + j.ToString() + "_" + k.ToString()).getBindingNumberValue();
                        // NumberToFill turns each slot value into that rectangle's Fill.
                        numberLedFillBinding.Converter = new NumberToFill();
                        check.SetBinding(Rectangle.FillProperty, numberLedFillBinding);

                    }
                    ((ToolBitParameter)tool.getParameter("TOOLSETUP", "PERIOD_" + j.ToString())).updateTextBoxString();
                    // On the line above, PERIOD_j is cast to ToolBitParameter and its
                    // updateTextBoxString is called before the text binding is attached. The cast
                    // throws if the parameter is of another type.
                    ledPeriodTextbox[j].SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "PERIOD_" + j.ToString()).getBindigTextValue());


                    ((ToolBitParameter)tool.getParameter("TOOLSETUP", "DURATION_" + j.ToString())).updateTextBoxString();
                    // DURATION_j goes through the same cast and updateTextBoxString call before
                    // its binding is attached.
                    ledDurationTextbox[j].SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSETUP", "DURATION_" + j.ToString()).getBindigTextValue());


                }
            }

            // wlanTypeToVisibilityConverter gets the two WLAN flags plus the converter parameter 4
            // and decides from them whether the roaming tab is shown.
            MultiBinding roamingTabVisibilityBinding = new MultiBinding();
            roamingTabVisibilityBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
            roamingTabVisibilityBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
            roamingTabVisibilityBinding.Converter = new wlanTypeToVisibilityConverter();
            roamingTabVisibilityBinding.ConverterParameter = 4;
            RoamingTabItem.SetBinding(Button.VisibilityProperty, roamingTabVisibilityBinding);


            // The three version text blocks read VERSION_1 to VERSION_3 from VERSIONING, the
            // structure the versioning grid is also bound to.
            MinimalVersion.SetBinding(TextBlock.TextProperty, this.tool.getParameter("VERSIONING", "VERSION_1").getBindigTextValue());
            RequiredVersion.SetBinding(TextBlock.TextProperty, this.tool.getParameter("VERSIONING", "VERSION_2").getBindigTextValue());
            LastVersion.SetBinding(TextBlock.TextProperty, this.tool.getParameter("VERSIONING", "VERSION_3").getBindigTextValue());

            // Both bindings read timeStamp from the DATE structure and differ only in their
            // converter: one yields the time text and the other the date text.
            Binding timeBindingToFrontend = new Binding("timeStamp");
            timeBindingToFrontend.Converter = new dateTimeToTextTimeConverterFull();
            // OneWay, so the text blocks never write back to timeStamp.
            timeBindingToFrontend.Mode = BindingMode.OneWay;

            Binding dateBindingToFrontend = new Binding("timeStamp");
            dateBindingToFrontend.Converter = new dateTimeToTextDateConverterFull();
            dateBindingToFrontend.Mode = BindingMode.OneWay;

            // The sources are assigned before SetBinding because WPF does not allow a Binding to
            // be changed once it is in use.
            timeBindingToFrontend.Source = (DataStruct)this.tool.dataStructsHash["DATE"];
            dateBindingToFrontend.Source = (DataStruct)this.tool.dataStructsHash["DATE"];

            TimeTextBlock.SetBinding(TextBlock.TextProperty, timeBindingToFrontend);
            DateTextBlock.SetBinding(TextBlock.TextProperty, dateBindingToFrontend);

            // For TORQBEE and PANASONIC the callback is called directly, with the current toolType
            // as both old and new value. Its logic therefore runs once at construction without any
            // real property change.
            if (this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC)
            {
                // Setup visibility of RF Page based on CSE Type and User Level
                toolTypeChangedCallback(this, new DependencyPropertyChangedEventArgs(Setup.toolTypeProperty, toolType, toolType));
            }
        }
        #endregion

    }
}
