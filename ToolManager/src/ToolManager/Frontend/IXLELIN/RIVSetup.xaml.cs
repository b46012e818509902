/*
 * Builds the whole visual tree of the Setup user control in code: one top-level TabControl whose
 * tabs hold nested TabControls or vertical StackPanels of input controls. Each control that other
 * code may read or change is a field, created with its Name in a field initializer. Field
 * initializers run before the constructor body, so every one of them exists by the time
 * InitializeComponent assembles them. InitializeComponent attaches event handlers and fills a few
 * ComboBoxes with fixed items. It then nests the fields with Stack, Tab and Tabs, which append to
 * the element passed in and return it, so each tab reads as one nested expression. LedPatternRects
 * adds the rows of clickable squares used by the LED pattern panels.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

using toolmanager.Properties;

namespace toolmanager.Frontend.IXLELIN
{
    /// <summary>
    /// Interaktionslogik für Setup.xaml
    /// </summary>
    public partial class Setup : UserControl
    {
        /// <summary>
        /// Root of the tree and the control's Content; it receives the sixteen top-level tabs last.
        /// Selector.SelectionChanged is a bubbling routed event. Its handler therefore also
        /// receives selection changes raised by the nested TabControls and by every ComboBox and
        /// DataGrid inside them, unless something below marks them handled. It has to look at the
        /// event's source to tell a top-level tab switch from those.
        /// </summary>
        internal TabControl SetupTabControl = new TabControl { Name = "SetupTabControl" };
        /// <summary>
        /// Its content is a TabControl created as a local variable in InitializeComponent, not a
        /// field, so that inner control is reachable only through this item's Content. That inner
        /// control's SelectionChanged goes to TabControl_SelectionChanged and holds the five tabs
        /// from ProcessControlTabItem to ManagmentTabItem, in that order.
        /// </summary>
        internal TabItem CommonTabItem = new TabItem { Name = "CommonTabItem" };
        internal TabItem ProcessControlTabItem = new TabItem { Name = "ProcessControlTabItem" };
        /// <summary>
        /// Many controls sit alone inside a named StackPanel like this one. Setting one property of
        /// the panel, such as Visibility or IsEnabled, then affects the wrapped control as a whole.
        /// </summary>
        internal StackPanel mfuSerModeStackPanel = new StackPanel { Name = "mfuSerModeStackPanel" };
        internal CheckBox ManualModeCheckBox = new CheckBox { Name = "ManualModeCheckBox" };
        internal StackPanel operationModeStackPanel = new StackPanel { Name = "operationModeStackPanel" };
        /// <summary>
        /// Filled with operatingModeOption1 to operatingModeOption6 in that order, so option n sits
        /// at index n − 1. For example, choosing operatingModeOption3 gives SelectedIndex 2. No
        /// Content is given to the six options here.
        /// </summary>
        internal ComboBox operatingModeComboBox = new ComboBox { Name = "operatingModeComboBox" };
        internal ComboBoxItem operatingModeOption1 = new ComboBoxItem { Name = "operatingModeOption1" };
        internal ComboBoxItem operatingModeOption2 = new ComboBoxItem { Name = "operatingModeOption2" };
        internal ComboBoxItem operatingModeOption3 = new ComboBoxItem { Name = "operatingModeOption3" };
        internal ComboBoxItem operatingModeOption4 = new ComboBoxItem { Name = "operatingModeOption4" };
        internal ComboBoxItem operatingModeOption5 = new ComboBoxItem { Name = "operatingModeOption5" };
        internal ComboBoxItem operatingModeOption6 = new ComboBoxItem { Name = "operatingModeOption6" };
        internal StackPanel AutoFreeTimeStackPanel = new StackPanel { Name = "AutoFreeTimeStackPanel" };
        internal TextBox AutoFreeTimeTextBox = new TextBox { Name = "AutoFreeTimeTextBox" };
        internal CheckBox FreeCCWCheckBox = new CheckBox { Name = "FreeCCWCheckBox" };
        /// <summary>
        /// Holds WaitingTimeActiveCheckBox, WaitingTimeStackPanel, AbortActiveCheckBox,
        /// AbortTimeStackPanel and MFUSerComCheckBox as siblings. Each time box's panel is separate
        /// from its checkbox, so hiding WaitingTimeStackPanel leaves WaitingTimeActiveCheckBox
        /// visible.
        /// </summary>
        internal StackPanel AdvancedProcessControl = new StackPanel { Name = "AdvancedProcessControl" };
        internal CheckBox WaitingTimeActiveCheckBox = new CheckBox { Name = "WaitingTimeActiveCheckBox" };
        internal StackPanel WaitingTimeStackPanel = new StackPanel { Name = "WaitingTimeStackPanel" };
        internal TextBox WaitingTimeTextBox = new TextBox { Name = "WaitingTimeTextBox" };
        internal CheckBox AbortActiveCheckBox = new CheckBox { Name = "AbortActiveCheckBox" };
        internal StackPanel AbortTimeStackPanel = new StackPanel { Name = "AbortTimeStackPanel" };
        internal TextBox AbortTimeTextBox = new TextBox { Name = "AbortTimeTextBox" };
        internal CheckBox MFUSerComCheckBox = new CheckBox { Name = "MFUSerComCheckBox" };
        internal TabItem EnergieTabItem = new TabItem { Name = "EnergieTabItem" };
        internal CheckBox PowerSaveOnCheckBox = new CheckBox { Name = "PowerSaveOnCheckBox" };
        /// <summary>
        /// Contains DisplayStandbyStackpanel, which wraps SleepTimeTextBox, followed by
        /// SwitchOffTimeTextBox. Hiding this outer panel hides both time boxes, while hiding the
        /// inner one hides only the sleep time.
        /// </summary>
        internal StackPanel PowerSaveStackPanel = new StackPanel { Name = "PowerSaveStackPanel" };
        internal StackPanel DisplayStandbyStackpanel = new StackPanel { Name = "DisplayStandbyStackpanel" };
        internal TextBox SleepTimeTextBox = new TextBox { Name = "SleepTimeTextBox" };
        internal TextBox SwitchOffTimeTextBox = new TextBox { Name = "SwitchOffTimeTextBox" };
        /// <summary>
        /// Sibling of AfterGlowStackPanel, not inside it, so the lamp delay box can be hidden while
        /// this checkbox stays visible.
        /// </summary>
        internal CheckBox LampOnCheckBox = new CheckBox { Name = "LampOnCheckBox" };
        internal StackPanel AfterGlowStackPanel = new StackPanel { Name = "AfterGlowStackPanel" };
        internal TextBox LampDelayOffTimeTextBox = new TextBox { Name = "LampDelayOffTimeTextBox" };
        internal TabItem FunctionsTabItem = new TabItem { Name = "FunctionsTabItem" };
        internal StackPanel AdvancedToolStackPanel = new StackPanel { Name = "AdvancedToolStackPanel" };
        internal StackPanel SetupOnStartUpStackPanel = new StackPanel { Name = "SetupOnStartUpStackPanel" };
        internal CheckBox SetupOnStartupCheckBox = new CheckBox { Name = "SetupOnStartupCheckBox" };
        /// <summary>
        /// Wraps ScannerSelectableCheckBox and HandmodeSelectableCheckBox. It is itself nested with
        /// SetupOnStartUpStackPanel inside AdvancedToolStackPanel, so hiding AdvancedToolStackPanel
        /// hides all three checkboxes.
        /// </summary>
        internal StackPanel SetupMenuStackPanel = new StackPanel { Name = "SetupMenuStackPanel" };
        internal CheckBox ScannerSelectableCheckBox = new CheckBox { Name = "ScannerSelectableCheckBox" };
        internal CheckBox HandmodeSelectableCheckBox = new CheckBox { Name = "HandmodeSelectableCheckBox" };
        internal CheckBox NoQiutCheckBox = new CheckBox { Name = "NoQiutCheckBox" };
        internal CheckBox QuitInHandmode = new CheckBox { Name = "QuitInHandmode" };
        /// <summary>
        /// Each acknowledge option and the power switch option has its own panel, so each can be
        /// shown or hidden on its own. NoQiutCheckBox and QuitInHandmode have no such wrapper.
        /// </summary>
        internal StackPanel AckOndisplayPanel = new StackPanel { Name = "AckOndisplayPanel" };
        internal CheckBox AckOnDisplayCheckBox = new CheckBox { Name = "AckOnDisplayCheckBox" };
        internal StackPanel AckOnScannerPanel = new StackPanel { Name = "AckOnScannerPanel" };
        internal CheckBox AckOnScannerCheckBox = new CheckBox { Name = "AckOnScannerCheckBox" };
        internal StackPanel PowerSwitchStackPanel = new StackPanel { Name = "PowerSwitchStackPanel" };
        internal CheckBox PowerSwitchCheckBox = new CheckBox { Name = "PowerSwitchCheckBox" };
        internal TabItem TMVersioningTabItem = new TabItem { Name = "TMVersioningTabItem" };
        /// <summary>
        /// The three version TextBlocks are the whole content of TMVersioningTabItem, stacked in
        /// the order minimal, required, last.
        /// </summary>
        internal TextBlock MinimalVersion = new TextBlock { Name = "MinimalVersion" };
        internal TextBlock RequiredVersion = new TextBlock { Name = "RequiredVersion" };
        internal TextBlock LastVersion = new TextBlock { Name = "LastVersion" };
        internal TabItem ManagmentTabItem = new TabItem { Name = "ManagmentTabItem" };
        internal TextBox FacilityMemoTextBox = new TextBox { Name = "FacilityMemoTextBox" };
        internal TextBox InventoryNumberTextBox = new TextBox { Name = "InventoryNumberTextBox" };
        internal TabItem IndicatingTabItem = new TabItem { Name = "IndicatingTabItem" };
        internal TabItem DisplayTabItem = new TabItem { Name = "DisplayTabItem" };
        /// <summary>
        /// Placed first on the display tab, outside any named panel. No items are added to it in
        /// InitializeComponent.
        /// </summary>
        internal ComboBox LanguageComboBox = new ComboBox { Name = "LanguageComboBox" };
        /// <summary>
        /// Groups DisplayModeComboBox with the two indicating TextBlocks, so all three are shown or
        /// hidden together.
        /// </summary>
        internal StackPanel DisplayResultStackPanel = new StackPanel { Name = "DisplayResultStackPanel" };
        internal ComboBox DisplayModeComboBox = new ComboBox { Name = "DisplayModeComboBox" };
        internal TextBlock IndicatingForceTextBlock = new TextBlock { Name = "IndicatingForceTextBlock" };
        internal TextBlock IndicatingCurrentTextBlock = new TextBlock { Name = "IndicatingCurrentTextBlock" };
        /// <summary>
        /// Holds both unit selectors, DisplayUnitsComboBox first and DisplayUnitsComboBoxLength
        /// second.
        /// </summary>
        internal StackPanel DisplayUnitsStackPanel = new StackPanel { Name = "DisplayUnitsStackPanel" };
        internal ComboBox DisplayUnitsComboBox = new ComboBox { Name = "DisplayUnitsComboBox" };
        internal ComboBox DisplayUnitsComboBoxLength = new ComboBox { Name = "DisplayUnitsComboBoxLength" };
        internal StackPanel EnableDisplayStackPanel = new StackPanel { Name = "EnableDisplayStackPanel" };
        internal ComboBox EnableDisplayComboBox = new ComboBox { Name = "EnableDisplayComboBox" };
        internal CheckBox DelayEmptyMessageCheckBox = new CheckBox { Name = "DelayEmptyMessageCheckBox" };
        internal CheckBox DispDirectionCheckBox = new CheckBox { Name = "DispDirectionCheckBox" };
        internal StackPanel DiplayAdvancedStackPanel = new StackPanel { Name = "DiplayAdvancedStackPanel" };
        internal ComboBox DispPicFolderComboBox = new ComboBox { Name = "DispPicFolderComboBox" };
        /// <summary>
        /// Its content is the LedPanel field itself rather than a new StackPanel, so code holding
        /// LedPanel changes the whole LED tab.
        /// </summary>
        internal TabItem LEDTabItem = new TabItem { Name = "LEDTabItem" };
        internal StackPanel LedPanel = new StackPanel { Name = "LedPanel" };
        /// <summary>
        /// Four selectors, each followed by its own time panel: single IO, single NIO, group IO,
        /// group NIO. Hiding one time panel leaves its selector in place.
        /// </summary>
        internal StackPanel Prog3_LED_StackPanel = new StackPanel { Name = "Prog3_LED_StackPanel" };
        internal ComboBox SingleIoLEDComboBox = new ComboBox { Name = "SingleIoLEDComboBox" };
        internal StackPanel SingleIoTimeStackPanel = new StackPanel { Name = "SingleIoTimeStackPanel" };
        internal TextBox SingleIoTimeTextBox = new TextBox { Name = "SingleIoTimeTextBox" };
        internal ComboBox SingleNioLEDComboBox = new ComboBox { Name = "SingleNioLEDComboBox" };
        internal StackPanel SingleNioTimeStackPanel = new StackPanel { Name = "SingleNioTimeStackPanel" };
        internal TextBox SingleNioTimeTextBox = new TextBox { Name = "SingleNioTimeTextBox" };
        internal ComboBox GroupIoLEDComboBox = new ComboBox { Name = "GroupIoLEDComboBox" };
        internal StackPanel GroupIoTimeStackPanel = new StackPanel { Name = "GroupIoTimeStackPanel" };
        internal TextBox GroupIoTimeTextBox = new TextBox { Name = "GroupIoTimeTextBox" };
        internal ComboBox GroupNioLEDComboBox = new ComboBox { Name = "GroupNioLEDComboBox" };
        internal StackPanel GroupNioTimeStackPanel = new StackPanel { Name = "GroupNioTimeStackPanel" };
        internal TextBox GroupNioTimeTextBox = new TextBox { Name = "GroupNioTimeTextBox" };
        /// <summary>
        /// Holds the pattern rows in the order 0, 1, 7, 8, 2, 4, 5, 6. Each row is a duration box,
        /// a period box and a ten-square pattern panel. Rows 0 and 1 also carry a Lo and a Hi
        /// pattern box placed before their squares.
        /// </summary>
        internal StackPanel Prog4_LED_StackPanel = new StackPanel { Name = "Prog4_LED_StackPanel" };
        internal TextBox LEDDurationTextBox0 = new TextBox { Name = "LEDDurationTextBox0" };
        internal TextBox LEDPeriodTextBox0 = new TextBox { Name = "LEDPeriodTextBox0" };
        internal TextBox LEDPatternTextBoxLo0 = new TextBox { Name = "LEDPatternTextBoxLo0" };
        internal TextBox LEDPatternTextBoxHi0 = new TextBox { Name = "LEDPatternTextBoxHi0" };
        /// <summary>
        /// Created empty. LedPatternRects turns it into a horizontal row of ten squares while the
        /// tree is built, and the same happens to every LedPattern_ panel.
        /// </summary>
        internal StackPanel LedPattern_0 = new StackPanel { Name = "LedPattern_0" };
        internal TextBox LEDDurationTextBox1 = new TextBox { Name = "LEDDurationTextBox1" };
        internal TextBox LEDPeriodTextBox1 = new TextBox { Name = "LEDPeriodTextBox1" };
        internal TextBox LEDPatternTextBoxLo1 = new TextBox { Name = "LEDPatternTextBoxLo1" };
        internal TextBox LEDPatternTextBoxHi1 = new TextBox { Name = "LEDPatternTextBoxHi1" };
        internal StackPanel LedPattern_1 = new StackPanel { Name = "LedPattern_1" };
        internal TextBox LEDDurationTextBox7 = new TextBox { Name = "LEDDurationTextBox7" };
        internal TextBox LEDPeriodTextBox7 = new TextBox { Name = "LEDPeriodTextBox7" };
        internal StackPanel LedPattern_7 = new StackPanel { Name = "LedPattern_7" };
        internal TextBox LEDDurationTextBox8 = new TextBox { Name = "LEDDurationTextBox8" };
        internal TextBox LEDPeriodTextBox8 = new TextBox { Name = "LEDPeriodTextBox8" };
        internal StackPanel LedPattern_8 = new StackPanel { Name = "LedPattern_8" };
        internal TextBox LEDDurationTextBox2 = new TextBox { Name = "LEDDurationTextBox2" };
        internal TextBox LEDPeriodTextBox2 = new TextBox { Name = "LEDPeriodTextBox2" };
        internal StackPanel LedPattern_2 = new StackPanel { Name = "LedPattern_2" };
        internal TextBox LEDDurationTextBox4 = new TextBox { Name = "LEDDurationTextBox4" };
        internal TextBox LEDPeriodTextBox4 = new TextBox { Name = "LEDPeriodTextBox4" };
        internal StackPanel LedPattern_4 = new StackPanel { Name = "LedPattern_4" };
        internal TextBox LEDDurationTextBox5 = new TextBox { Name = "LEDDurationTextBox5" };
        internal TextBox LEDPeriodTextBox5 = new TextBox { Name = "LEDPeriodTextBox5" };
        internal StackPanel LedPattern_5 = new StackPanel { Name = "LedPattern_5" };
        internal TextBox LEDDurationTextBox6 = new TextBox { Name = "LEDDurationTextBox6" };
        internal TextBox LEDPeriodTextBox6 = new TextBox { Name = "LEDPeriodTextBox6" };
        internal StackPanel LedPattern_6 = new StackPanel { Name = "LedPattern_6" };
        /// <summary>
        /// Separate group for pattern 9, so it can be shown or hidden apart from
        /// Prog4_LED_StackPanel.
        /// </summary>
        internal StackPanel StartupLEDStackPanel = new StackPanel { Name = "StartupLEDStackPanel" };
        internal TextBox LEDDurationTextBox9 = new TextBox { Name = "LEDDurationTextBox9" };
        internal TextBox LEDPeriodTextBox9 = new TextBox { Name = "LEDPeriodTextBox9" };
        internal StackPanel LedPattern_9 = new StackPanel { Name = "LedPattern_9" };
        internal TabItem SoundTabItem = new TabItem { Name = "SoundTabItem" };
        internal StackPanel OKSignalStackPanel = new StackPanel { Name = "OKSignalStackPanel" };
        internal ComboBox IOSoundComboBox = new ComboBox { Name = "IOSoundComboBox" };
        /// <summary>
        /// IOSoundTime and NIOSoundTime share the LostFocus handler TextBoxLostFocusBitParam with
        /// the four vibration time boxes. That one handler tells the six boxes apart by its sender.
        /// </summary>
        internal TextBox IOSoundTime = new TextBox { Name = "IOSoundTime" };
        internal StackPanel NOKSignalStackPanel = new StackPanel { Name = "NOKSignalStackPanel" };
        internal ComboBox NIOSoundComboBox = new ComboBox { Name = "NIOSoundComboBox" };
        internal TextBox NIOSoundTime = new TextBox { Name = "NIOSoundTime" };
        internal CheckBox BeepStartCheckBox = new CheckBox { Name = "BeepStartCheckBox" };
        internal CheckBox BeepScanCheckBox = new CheckBox { Name = "BeepScanCheckBox" };
        internal CheckBox BeepContainerCheckBox = new CheckBox { Name = "BeepContainerCheckBox" };
        /// <summary>
        /// Content is the four vibration time boxes stacked in the order IO, NIO, all IO, all NIO,
        /// each wired to TextBoxLostFocusBitParam.
        /// </summary>
        internal TabItem VibroTabItem = new TabItem { Name = "VibroTabItem" };
        internal TextBox IoVibrationTime = new TextBox { Name = "IoVibrationTime" };
        internal TextBox NioVibrationTime = new TextBox { Name = "NioVibrationTime" };
        internal TextBox AllIoVibrationTime = new TextBox { Name = "AllIoVibrationTime" };
        internal TextBox AllNioVibrationTime = new TextBox { Name = "AllNioVibrationTime" };
        internal TabItem CommunicationTabItem = new TabItem { Name = "CommunicationTabItem" };
        /// <summary>
        /// The only inner TabControl kept as a field. It holds seven tabs, WlanTabItem at index 0
        /// through WlanExperimentalTabItem at index 6, with TelegramTabItem at index 5. It has no
        /// SelectionChanged handler of its own, so its tab switches reach only the root handler by
        /// bubbling.
        /// </summary>
        internal TabControl CommunikationTabControl = new TabControl { Name = "CommunikationTabControl" };
        internal TabItem WlanTabItem = new TabItem { Name = "WlanTabItem" };
        internal TabItem IPTabItem = new TabItem { Name = "IPTabItem" };
        internal TabItem RadiusTabItem = new TabItem { Name = "RadiusTabItem" };
        internal TabItem RoamingTabItem = new TabItem { Name = "RoamingTabItem" };
        internal TabItem RF868TabItem = new TabItem { Name = "RF868TabItem" };
        internal TabItem TelegramTabItem = new TabItem { Name = "TelegramTabItem" };
        internal ComboBox TGVersionComboBox = new ComboBox { Name = "TGVersionComboBox" };
        internal CheckBox TGBlockPRCheckbox = new CheckBox { Name = "TGBlockPRCheckbox" };
        internal CheckBox SendAllIONIOCheckbox = new CheckBox { Name = "SendAllIONIOCheckbox" };
        internal CheckBox SendKeepAliveCheckBox = new CheckBox { Name = "SendKeepAliveCheckBox" };
        /// <summary>
        /// Wraps only KeepAlivePeriodTextBox, keeping it apart from SendKeepAliveCheckBox so the
        /// period can be hidden on its own.
        /// </summary>
        internal StackPanel AlivePeriodStackPanel = new StackPanel { Name = "AlivePeriodStackPanel" };
        internal TextBox KeepAlivePeriodTextBox = new TextBox { Name = "KeepAlivePeriodTextBox" };
        internal CheckBox SendIODiagramCheckBox = new CheckBox { Name = "SendIODiagramCheckBox" };
        internal CheckBox SendNIODiagramCheckBox = new CheckBox { Name = "SendNIODiagramCheckBox" };
        internal CheckBox SendUnscrewDiagramCheckBox = new CheckBox { Name = "SendUnscrewDiagramCheckBox" };
        internal TextBox DiagramDividerTextBox = new TextBox { Name = "DiagramDividerTextBox" };
        internal CheckBox SpoolPresentCheckBox = new CheckBox { Name = "SpoolPresentCheckBox" };
        /// <summary>
        /// Groups the retry count and the timeout so both can be hidden together while
        /// SpoolPresentCheckBox stays visible.
        /// </summary>
        internal StackPanel SpoolStackPanel = new StackPanel { Name = "SpoolStackPanel" };
        internal TextBox SpoolMaxRetries = new TextBox { Name = "SpoolMaxRetries" };
        internal TextBox SpoolTimeoutTextBox = new TextBox { Name = "SpoolTimeoutTextBox" };
        internal CheckBox BlockPresentCheckBox = new CheckBox { Name = "BlockPresentCheckBox" };
        internal CheckBox SendAbortTGCheckBox = new CheckBox { Name = "SendAbortTGCheckBox" };
        internal TextBox LiveBitTimeTextBox = new TextBox { Name = "LiveBitTimeTextBox" };
        internal CheckBox CheckBoxMotorStateTG = new CheckBox { Name = "CheckBoxMotorStateTG" };
        internal TabItem WlanExperimentalTabItem = new TabItem { Name = "WlanExperimentalTabItem" };
        internal TabItem DiagramTabItem = new TabItem { Name = "DiagramTabItem" };
        /// <summary>
        /// Groups SaveDiagramAlwaysCheckBox with three text boxes. ColumnsComboBox,
        /// ColumnsComboBoxSO, SampleRateComboBox, AfterMonitorTimeTextBox and TimeFrameTextBlock
        /// follow outside it on the diagram tab.
        /// </summary>
        internal StackPanel oldDiagrammPanel = new StackPanel { Name = "oldDiagrammPanel" };
        internal CheckBox SaveDiagramAlwaysCheckBox = new CheckBox { Name = "SaveDiagramAlwaysCheckBox" };
        /// <summary>
        /// Its TextChanged handler is attached in InitializeComponent. WPF raises TextChanged for
        /// every edit and also when code assigns Text, so loading a value into this box runs the
        /// handler too.
        /// </summary>
        internal TextBox GraphicMaxFileTextBox = new TextBox { Name = "GraphicMaxFileTextBox" };
        internal TextBox DiagramSampleRateTextBox = new TextBox { Name = "DiagramSampleRateTextBox" };
        internal TextBox DiagramColumnsTextBox = new TextBox { Name = "DiagramColumnsTextBox" };
        /// <summary>
        /// Filled together with ColumnsComboBoxSO in one loop. For example, i = 0 adds "100" and i
        /// = 10 adds "1100". Each list gets its own new ComboBoxItem objects, because an item that
        /// already belongs to one ItemsControl cannot be added to another.
        /// </summary>
        internal ComboBox ColumnsComboBox = new ComboBox { Name = "ColumnsComboBox" };
        internal ComboBox ColumnsComboBoxSO = new ComboBox { Name = "ColumnsComboBoxSO" };
        internal ComboBox SampleRateComboBox = new ComboBox { Name = "SampleRateComboBox" };
        internal TextBox AfterMonitorTimeTextBox = new TextBox { Name = "AfterMonitorTimeTextBox" };
        internal TextBlock TimeFrameTextBlock = new TextBlock { Name = "TimeFrameTextBlock" };
        internal TabItem DateTabItem = new TabItem { Name = "DateTabItem" };
        internal TextBlock DateTextBlock = new TextBlock { Name = "DateTextBlock" };
        internal TextBlock TimeTextBlock = new TextBlock { Name = "TimeTextBlock" };
        /// <summary>
        /// Its Click goes to Button_Click_1. It sits below DateTextBlock and TimeTextBlock on the
        /// date tab.
        /// </summary>
        internal Button SyncTimeButton = new Button { Name = "SyncTimeButton" };
        internal TabItem BasisTabItem = new TabItem { Name = "BasisTabItem" };
        /// <summary>
        /// Holds fifteen controls in display order, from CustomerFreeFieldTextBox to
        /// TriggerThresholdTextBox. SensorCalibrDatum and SensorCalibrDatumDatePicker sit next to
        /// each other.
        /// </summary>
        internal StackPanel BasicSettingsAdvancesStackPanel = new StackPanel { Name = "BasicSettingsAdvancesStackPanel" };
        internal TextBox CustomerFreeFieldTextBox = new TextBox { Name = "CustomerFreeFieldTextBox" };
        internal TextBox ToolNameTextBox = new TextBox { Name = "ToolNameTextBox" };
        internal TextBox SoftwareVersionTextBox = new TextBox { Name = "SoftwareVersionTextBox" };
        internal ComboBox ToolTypeComboBox = new ComboBox { Name = "ToolTypeComboBox" };
        internal TextBox SoftwareDateTextBox = new TextBox { Name = "SoftwareDateTextBox" };
        internal TextBox ToolSNTextBox = new TextBox { Name = "ToolSNTextBox" };
        internal TextBox SensorTypeTextBox = new TextBox { Name = "SensorTypeTextBox" };
        internal ComboBox SensorResolutonComboBox = new ComboBox { Name = "SensorResolutonComboBox" };
        internal ComboBox RivetTypeComboBox = new ComboBox { Name = "RivetTypeComboBox" };
        internal TextBox SensorSNTextBox = new TextBox { Name = "SensorSNTextBox" };
        internal ComboBox SensorMethodComboBox = new ComboBox { Name = "SensorMethodComboBox" };
        internal TextBox SensorCalibrDatum = new TextBox { Name = "SensorCalibrDatum" };
        internal DatePicker SensorCalibrDatumDatePicker = new DatePicker { Name = "SensorCalibrDatumDatePicker" };
        internal CheckBox ToolShapeCheckBox = new CheckBox { Name = "ToolShapeCheckBox" };
        internal TextBox TriggerThresholdTextBox = new TextBox { Name = "TriggerThresholdTextBox" };
        internal StackPanel BasicVoltageStackPanel = new StackPanel { Name = "BasicVoltageStackPanel" };
        /// <summary>
        /// Receives two ComboBoxItems without Content after its SelectionChanged handler is
        /// attached, so its only indices are 0 and 1. It is wrapped in BasicVoltageStackPanel.
        /// </summary>
        internal ComboBox AccuVoltageComboBox = new ComboBox { Name = "AccuVoltageComboBox" };
        internal StackPanel AccuFullEmptyStackPanel = new StackPanel { Name = "AccuFullEmptyStackPanel" };
        internal TextBox DiffVoltageTextBox = new TextBox { Name = "DiffVoltageTextBox" };
        internal StackPanel VoltageStackPanel1 = new StackPanel { Name = "VoltageStackPanel1" };
        internal TextBox LogicVoltageTextBox = new TextBox { Name = "LogicVoltageTextBox" };
        internal StackPanel VoltageStackPanel = new StackPanel { Name = "VoltageStackPanel" };
        internal TextBox AdcRefVoltageTextBox = new TextBox { Name = "AdcRefVoltageTextBox" };
        internal ComboBox comModulComboBox = new ComboBox { Name = "comModulComboBox" };
        /// <summary>
        /// Holds DisplayPresentCheckBox, the scanner and WiFi groups, and RecoveryCheckBox. Inside
        /// each group the type selector has a panel of its own. Hiding ScannerTypStackPanel or
        /// RadioTypStackPanel therefore removes only the selector and keeps the matching present
        /// checkbox.
        /// </summary>
        internal StackPanel hardwareConfigStackPanel = new StackPanel { Name = "hardwareConfigStackPanel" };
        internal CheckBox DisplayPresentCheckBox = new CheckBox { Name = "DisplayPresentCheckBox" };
        internal StackPanel ScannerStackPanel = new StackPanel { Name = "ScannerStackPanel" };
        internal CheckBox ScannerPresentCheckBox = new CheckBox { Name = "ScannerPresentCheckBox" };
        internal StackPanel ScannerTypStackPanel = new StackPanel { Name = "ScannerTypStackPanel" };
        /// <summary>
        /// Its one item here is ScannerNoScannerComboBoxItem, which therefore sits at index 0.
        /// </summary>
        internal ComboBox ScannerComboBox = new ComboBox { Name = "ScannerComboBox" };
        internal ComboBoxItem ScannerNoScannerComboBoxItem = new ComboBoxItem { Name = "ScannerNoScannerComboBoxItem" };
        internal StackPanel WiFiStackPanel = new StackPanel { Name = "WiFiStackPanel" };
        internal CheckBox RadioPresentCheckBox = new CheckBox { Name = "RadioPresentCheckBox" };
        internal StackPanel RadioTypStackPanel = new StackPanel { Name = "RadioTypStackPanel" };
        /// <summary>
        /// Its SelectionChanged handler is attached in InitializeComponent. No items are added to
        /// it there, and the same holds for TorqueComboBox.
        /// </summary>
        internal ComboBox RadioComboBox = new ComboBox { Name = "RadioComboBox" };
        internal CheckBox RecoveryCheckBox = new CheckBox { Name = "RecoveryCheckBox" };
        internal StackPanel BasicSetAdvancedStackPanel = new StackPanel { Name = "BasicSetAdvancedStackPanel" };
        internal CheckBox LampePresentCheckBox = new CheckBox { Name = "LampePresentCheckBox" };
        internal CheckBox ContainerCheckBox = new CheckBox { Name = "ContainerCheckBox" };
        internal CheckBox DMSPresentCheckBox = new CheckBox { Name = "DMSPresentCheckBox" };
        internal CheckBox TareForceSensorCheckBox = new CheckBox { Name = "TareForceSensorCheckBox" };
        internal StackPanel BasicSetAdvancedStackPanel2 = new StackPanel { Name = "BasicSetAdvancedStackPanel2" };
        internal ComboBox TorqueComboBox = new ComboBox { Name = "TorqueComboBox" };
        internal TabItem SpindleTabItem = new TabItem { Name = "SpindleTabItem" };
        internal TextBox ToolTypTextBlock = new TextBox { Name = "ToolTypTextBlock" };
        internal TextBlock ToolTypTextBlockResult = new TextBlock { Name = "ToolTypTextBlockResult" };
        internal TextBox AngularGearTextBox = new TextBox { Name = "AngularGearTextBox" };
        internal TextBox GearTextBox = new TextBox { Name = "GearTextBox" };
        internal TextBox MaxStrikeTextBox = new TextBox { Name = "MaxStrikeTextBox" };
        internal TextBox StartPositionTextBox = new TextBox { Name = "StartPositionTextBox" };
        internal TextBox AbbortPositionTextBox = new TextBox { Name = "AbbortPositionTextBox" };
        internal TextBox SlowCcwTextBox = new TextBox { Name = "SlowCcwTextBox" };
        internal TextBox SlowCwTextBox = new TextBox { Name = "SlowCwTextBox" };
        internal TextBox MaxNegForceTextBox = new TextBox { Name = "MaxNegForceTextBox" };
        internal TextBox MaxNegCurrentTextBox = new TextBox { Name = "MaxNegCurrentTextBox" };
        internal CheckBox FastStopFrontCheckBox = new CheckBox { Name = "FastStopFrontCheckBox" };
        internal CheckBox FastStopRearCheckBox = new CheckBox { Name = "FastStopRearCheckBox" };
        /// <summary>
        /// Content is twenty-four text boxes stacked flat with no wrapping panels. The order runs
        /// from the over-current pair through the five under-voltage groups to the temperature on
        /// and off pairs, so each box can only be shown or hidden by itself.
        /// </summary>
        internal TabItem MonitoringTabItem = new TabItem { Name = "MonitoringTabItem" };
        internal TextBox OverCurrentTextBox = new TextBox { Name = "OverCurrentTextBox" };
        internal TextBox OverCurrentTimeTextBox = new TextBox { Name = "OverCurrentTimeTextBox" };
        internal TextBox OverForceTextBox = new TextBox { Name = "OverForceTextBox" };
        internal TextBox OverForceTimeTextBox = new TextBox { Name = "OverForceTimeTextBox" };
        internal TextBox UnderVoltage1TextBox = new TextBox { Name = "UnderVoltage1TextBox" };
        internal TextBox OverVoltage1TextBox = new TextBox { Name = "OverVoltage1TextBox" };
        internal TextBox UnderVoltage2TextBox = new TextBox { Name = "UnderVoltage2TextBox" };
        internal TextBox UnderVoltage2TimeTextBox = new TextBox { Name = "UnderVoltage2TimeTextBox" };
        internal TextBox TimeOffU2TextBox = new TextBox { Name = "TimeOffU2TextBox" };
        internal TextBox UnderVoltage3TextBox = new TextBox { Name = "UnderVoltage3TextBox" };
        internal TextBox UnderVoltage3TimeTextBox = new TextBox { Name = "UnderVoltage3TimeTextBox" };
        internal TextBox UnderVoltage4TextBox = new TextBox { Name = "UnderVoltage4TextBox" };
        internal TextBox UnderVoltage4TimeTextBox = new TextBox { Name = "UnderVoltage4TimeTextBox" };
        internal TextBox UnderVoltage5TextBox = new TextBox { Name = "UnderVoltage5TextBox" };
        internal TextBox UnderVoltage5TimeTextBox = new TextBox { Name = "UnderVoltage5TimeTextBox" };
        internal TextBox UnderVoltageTextBox = new TextBox { Name = "UnderVoltageTextBox" };
        internal TextBox OverVoltageTextBox = new TextBox { Name = "OverVoltageTextBox" };
        internal TextBox UnderOverVoltageTimeTextBox = new TextBox { Name = "UnderOverVoltageTimeTextBox" };
        internal TextBox TempInternalOnTextBox = new TextBox { Name = "TempInternalOnTextBox" };
        internal TextBox TempInternalOffTextBox = new TextBox { Name = "TempInternalOffTextBox" };
        internal TextBox TempFetOnTextBox = new TextBox { Name = "TempFetOnTextBox" };
        internal TextBox TempFetOffTextBox = new TextBox { Name = "TempFetOffTextBox" };
        internal TextBox TempMotorOnTextBox = new TextBox { Name = "TempMotorOnTextBox" };
        internal TextBox TempMotorOffTextBox = new TextBox { Name = "TempMotorOffTextBox" };
        internal TabItem AdjustmentTabItem = new TabItem { Name = "AdjustmentTabItem" };
        /// <summary>
        /// Holds the five force adjustment boxes, from ForceFactorTextBox to ForceIsTextBox, kept
        /// apart from AdvancedAdjustionStackPanel.
        /// </summary>
        internal StackPanel ForceFactorStackPanel = new StackPanel { Name = "ForceFactorStackPanel" };
        internal TextBox ForceFactorTextBox = new TextBox { Name = "ForceFactorTextBox" };
        internal TextBox FrictionCompensTextBox = new TextBox { Name = "FrictionCompensTextBox" };
        internal TextBox ResultFactorTextBox = new TextBox { Name = "ResultFactorTextBox" };
        internal TextBox ForceOffsetTextBox = new TextBox { Name = "ForceOffsetTextBox" };
        internal TextBox ForceIsTextBox = new TextBox { Name = "ForceIsTextBox" };
        /// <summary>
        /// Holds Force1Canvas and Force2Canvas followed by twenty text boxes in groups. The groups
        /// are MD factor, accu, current, FET temperature, motor temperature, poti and internal
        /// temperature, each ending with its measured-value box.
        /// </summary>
        internal StackPanel AdvancedAdjustionStackPanel = new StackPanel { Name = "AdvancedAdjustionStackPanel" };
        internal Canvas Force1Canvas = new Canvas { Name = "Force1Canvas" };
        internal Canvas Force2Canvas = new Canvas { Name = "Force2Canvas" };
        internal TextBox MDFactorTextBox = new TextBox { Name = "MDFactorTextBox" };
        internal TextBox MDFactorIsTextBox = new TextBox { Name = "MDFactorIsTextBox" };
        internal TextBox AccuValueTextBox = new TextBox { Name = "AccuValueTextBox" };
        internal TextBox AccuOffsetTextBox = new TextBox { Name = "AccuOffsetTextBox" };
        internal TextBox VoltageTextBox = new TextBox { Name = "VoltageTextBox" };
        internal TextBox CurrentFactorTextBox = new TextBox { Name = "CurrentFactorTextBox" };
        internal TextBox CurrentOffsetTextBox = new TextBox { Name = "CurrentOffsetTextBox" };
        internal TextBox CurrentTextBox = new TextBox { Name = "CurrentTextBox" };
        internal TextBox TempFetFactorTextBox = new TextBox { Name = "TempFetFactorTextBox" };
        internal TextBox TempFetOffsetTextBox = new TextBox { Name = "TempFetOffsetTextBox" };
        internal TextBox FetTempIsTextBox = new TextBox { Name = "FetTempIsTextBox" };
        internal TextBox TempMotorFactorTextBox = new TextBox { Name = "TempMotorFactorTextBox" };
        internal TextBox TempMotorOffsetTextBox = new TextBox { Name = "TempMotorOffsetTextBox" };
        internal TextBox MotorTempIsTextBox = new TextBox { Name = "MotorTempIsTextBox" };
        internal TextBox PotiFactorTextBox = new TextBox { Name = "PotiFactorTextBox" };
        internal TextBox PotiOffsetTextBox = new TextBox { Name = "PotiOffsetTextBox" };
        internal TextBox PotiIsTextBox = new TextBox { Name = "PotiIsTextBox" };
        internal TextBox TempInternalFactorTextBox = new TextBox { Name = "TempInternalFactorTextBox" };
        internal TextBox TempInternalOffsetTextBox = new TextBox { Name = "TempInternalOffsetTextBox" };
        internal TextBox mCTempIsTextBox = new TextBox { Name = "mCTempIsTextBox" };
        internal TabItem StoreTabItem = new TabItem { Name = "StoreTabItem" };
        internal TabItem DMSTabItem = new TabItem { Name = "DMSTabItem" };
        internal TabItem RegulationTabItem = new TabItem { Name = "RegulationTabItem" };
        /// <summary>
        /// First of five PID panels, each holding Kp, Ki, Kd and Kscal boxes numbered 1 to 5 in
        /// panel order. The four force gain boxes follow them outside any panel, so hiding the PID
        /// panels leaves the force gains visible.
        /// </summary>
        internal StackPanel PID50StackPanel = new StackPanel { Name = "PID50StackPanel" };
        internal TextBox Kp1TextBox = new TextBox { Name = "Kp1TextBox" };
        internal TextBox Ki1TextBox = new TextBox { Name = "Ki1TextBox" };
        internal TextBox Kd1TextBox = new TextBox { Name = "Kd1TextBox" };
        internal TextBox Kscal1TextBox = new TextBox { Name = "Kscal1TextBox" };
        internal StackPanel PID25StackPanel = new StackPanel { Name = "PID25StackPanel" };
        internal TextBox Kp2TextBox = new TextBox { Name = "Kp2TextBox" };
        internal TextBox Ki2TextBox = new TextBox { Name = "Ki2TextBox" };
        internal TextBox Kd2TextBox = new TextBox { Name = "Kd2TextBox" };
        internal TextBox Kscal2TextBox = new TextBox { Name = "Kscal2TextBox" };
        internal StackPanel PID12StackPanel = new StackPanel { Name = "PID12StackPanel" };
        internal TextBox Kp3TextBox = new TextBox { Name = "Kp3TextBox" };
        internal TextBox Ki3TextBox = new TextBox { Name = "Ki3TextBox" };
        internal TextBox Kd3TextBox = new TextBox { Name = "Kd3TextBox" };
        internal TextBox Kscal3TextBox = new TextBox { Name = "Kscal3TextBox" };
        internal StackPanel PID8StackPanel = new StackPanel { Name = "PID8StackPanel" };
        internal TextBox Kp4TextBox = new TextBox { Name = "Kp4TextBox" };
        internal TextBox Ki4TextBox = new TextBox { Name = "Ki4TextBox" };
        internal TextBox Kd4TextBox = new TextBox { Name = "Kd4TextBox" };
        internal TextBox Kscal4TextBox = new TextBox { Name = "Kscal4TextBox" };
        internal StackPanel PID3StackPanel = new StackPanel { Name = "PID3StackPanel" };
        internal TextBox Kp5TextBox = new TextBox { Name = "Kp5TextBox" };
        internal TextBox Ki5TextBox = new TextBox { Name = "Ki5TextBox" };
        internal TextBox Kd5TextBox = new TextBox { Name = "Kd5TextBox" };
        internal TextBox Kscal5TextBox = new TextBox { Name = "Kscal5TextBox" };
        internal TextBox KpForceTextBox = new TextBox { Name = "KpForceTextBox" };
        internal TextBox KiForceTextBox1 = new TextBox { Name = "KiForceTextBox1" };
        internal TextBox KdForceTextBox1 = new TextBox { Name = "KdForceTextBox1" };
        internal TextBox ScalForceTextBox = new TextBox { Name = "ScalForceTextBox" };
        internal TabItem UpdateTabItem = new TabItem { Name = "UpdateTabItem" };
        internal TabItem ServiceTabItem = new TabItem { Name = "ServiceTabItem" };
        internal TabItem MFUTabItem = new TabItem { Name = "MFUTabItem" };
        internal TabItem ParameterTab = new TabItem { Name = "ParameterTab" };
        internal TabItem DeveloperSetupTabItem = new TabItem { Name = "DeveloperSetupTabItem" };
        /// <summary>
        /// Each developer DataGrid is the whole content of its own TabItem inside ParameterTab. The
        /// order is setup, config, WLAN, RF868, prog record, scan record, chain record, LED, store,
        /// lamp, user signature.
        /// </summary>
        internal DataGrid dataGridSetup = new DataGrid { Name = "dataGridSetup" };
        internal TabItem DeveloperConfigTabItem = new TabItem { Name = "DeveloperConfigTabItem" };
        internal DataGrid dataGridConfig = new DataGrid { Name = "dataGridConfig" };
        internal TabItem DeveloperWlanTabItem = new TabItem { Name = "DeveloperWlanTabItem" };
        internal DataGrid dataGridWLAN = new DataGrid { Name = "dataGridWLAN" };
        internal TabItem DeveloperRF868TabItem = new TabItem { Name = "DeveloperRF868TabItem" };
        internal DataGrid dataGridRF868 = new DataGrid { Name = "dataGridRF868" };
        internal TabItem DeveloperProgRecordTabItem = new TabItem { Name = "DeveloperProgRecordTabItem" };
        internal DataGrid dataGridProgRecord = new DataGrid { Name = "dataGridProgRecord" };
        internal TabItem DeveloperScanRecordTabItem = new TabItem { Name = "DeveloperScanRecordTabItem" };
        internal DataGrid dataGridScanRecord = new DataGrid { Name = "dataGridScanRecord" };
        internal TabItem DeveloperChainRecordTabItem = new TabItem { Name = "DeveloperChainRecordTabItem" };
        internal DataGrid dataGridChainRecord = new DataGrid { Name = "dataGridChainRecord" };
        internal TabItem DeveloperLEDTabItem = new TabItem { Name = "DeveloperLEDTabItem" };
        internal DataGrid dataGridLED = new DataGrid { Name = "dataGridLED" };
        internal TabItem DeveloperStoreTabItem = new TabItem { Name = "DeveloperStoreTabItem" };
        internal DataGrid dataGridStore = new DataGrid { Name = "dataGridStore" };
        /// <summary>
        /// This grid and dataGridUserSignatur sit in TabItems created inline with no field. Code
        /// reaches those two tabs only through each grid's Parent or by position, 9 and 10, in the
        /// parameter TabControl's Items.
        /// </summary>
        internal DataGrid dataGridLamp = new DataGrid { Name = "dataGridLamp" };
        internal DataGrid dataGridUserSignatur = new DataGrid { Name = "dataGridUserSignatur" };

        /// <summary>
        /// Only runs InitializeComponent. The field initializers have already created every
        /// control, so none of the elements it nests is null.
        /// </summary>
        public Setup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assembles the tree bottom-up: each inner tab's content is built before the Tabs call
        /// that adds that tab to its parent, and SetupTabControl gets its tabs last. Handlers are
        /// attached before the controls are filled, so any event raised during filling already
        /// reaches them. Each element can have only one parent: WPF throws
        /// InvalidOperationException when a control that already has one is added again. So a field
        /// may appear in only one Stack, Tab or Tabs call, and running this method a second time on
        /// the same instance would throw.
        /// </summary>
        private void InitializeComponent()
        {
            SetupTabControl.SelectionChanged += SetupTabControl_SelectionChanged;
            Content = SetupTabControl;

            TabControl commonTabControl = new TabControl();
            commonTabControl.SelectionChanged += TabControl_SelectionChanged;

            operatingModeComboBox.Items.Add(operatingModeOption1);
            operatingModeComboBox.Items.Add(operatingModeOption2);
            operatingModeComboBox.Items.Add(operatingModeOption3);
            operatingModeComboBox.Items.Add(operatingModeOption4);
            operatingModeComboBox.Items.Add(operatingModeOption5);
            operatingModeComboBox.Items.Add(operatingModeOption6);

            Tab(ProcessControlTabItem, Stack(new StackPanel(),
                Stack(mfuSerModeStackPanel, ManualModeCheckBox),
                Stack(operationModeStackPanel, operatingModeComboBox),
                Stack(AutoFreeTimeStackPanel, AutoFreeTimeTextBox),
                FreeCCWCheckBox,
                Stack(AdvancedProcessControl,
                    WaitingTimeActiveCheckBox,
                    Stack(WaitingTimeStackPanel, WaitingTimeTextBox),
                    AbortActiveCheckBox,
                    Stack(AbortTimeStackPanel, AbortTimeTextBox),
                    MFUSerComCheckBox)));

            Tab(EnergieTabItem, Stack(new StackPanel(),
                PowerSaveOnCheckBox,
                Stack(PowerSaveStackPanel,
                    Stack(DisplayStandbyStackpanel, SleepTimeTextBox),
                    SwitchOffTimeTextBox),
                LampOnCheckBox,
                Stack(AfterGlowStackPanel, LampDelayOffTimeTextBox)));

            Tab(FunctionsTabItem, Stack(new StackPanel(),
                Stack(AdvancedToolStackPanel,
                    Stack(SetupOnStartUpStackPanel, SetupOnStartupCheckBox),
                    Stack(SetupMenuStackPanel, ScannerSelectableCheckBox, HandmodeSelectableCheckBox)),
                NoQiutCheckBox,
                QuitInHandmode,
                Stack(AckOndisplayPanel, AckOnDisplayCheckBox),
                Stack(AckOnScannerPanel, AckOnScannerCheckBox),
                Stack(PowerSwitchStackPanel, PowerSwitchCheckBox)));

            Tab(TMVersioningTabItem, Stack(new StackPanel(), MinimalVersion, RequiredVersion, LastVersion));

            Tab(ManagmentTabItem, Stack(new StackPanel(), FacilityMemoTextBox, InventoryNumberTextBox));

            Tab(CommonTabItem, Tabs(commonTabControl,
                ProcessControlTabItem, EnergieTabItem, FunctionsTabItem, TMVersioningTabItem, ManagmentTabItem));

            Tab(DisplayTabItem, Stack(new StackPanel(),
                LanguageComboBox,
                Stack(DisplayResultStackPanel, DisplayModeComboBox, IndicatingForceTextBlock, IndicatingCurrentTextBlock),
                Stack(DisplayUnitsStackPanel, DisplayUnitsComboBox, DisplayUnitsComboBoxLength),
                Stack(EnableDisplayStackPanel, EnableDisplayComboBox),
                DelayEmptyMessageCheckBox,
                DispDirectionCheckBox,
                Stack(DiplayAdvancedStackPanel, DispPicFolderComboBox)));

            Tab(LEDTabItem, Stack(LedPanel,
                Stack(Prog3_LED_StackPanel,
                    SingleIoLEDComboBox, Stack(SingleIoTimeStackPanel, SingleIoTimeTextBox),
                    SingleNioLEDComboBox, Stack(SingleNioTimeStackPanel, SingleNioTimeTextBox),
                    GroupIoLEDComboBox, Stack(GroupIoTimeStackPanel, GroupIoTimeTextBox),
                    GroupNioLEDComboBox, Stack(GroupNioTimeStackPanel, GroupNioTimeTextBox)),
                Stack(Prog4_LED_StackPanel,
                    LEDDurationTextBox0, LEDPeriodTextBox0, LEDPatternTextBoxLo0, LEDPatternTextBoxHi0, LedPatternRects(LedPattern_0),
                    LEDDurationTextBox1, LEDPeriodTextBox1, LEDPatternTextBoxLo1, LEDPatternTextBoxHi1, LedPatternRects(LedPattern_1),
                    LEDDurationTextBox7, LEDPeriodTextBox7, LedPatternRects(LedPattern_7),
                    LEDDurationTextBox8, LEDPeriodTextBox8, LedPatternRects(LedPattern_8),
                    LEDDurationTextBox2, LEDPeriodTextBox2, LedPatternRects(LedPattern_2),
                    LEDDurationTextBox4, LEDPeriodTextBox4, LedPatternRects(LedPattern_4),
                    LEDDurationTextBox5, LEDPeriodTextBox5, LedPatternRects(LedPattern_5),
                    LEDDurationTextBox6, LEDPeriodTextBox6, LedPatternRects(LedPattern_6)),
                Stack(StartupLEDStackPanel,
                    LEDDurationTextBox9, LEDPeriodTextBox9, LedPatternRects(LedPattern_9))));

            IOSoundTime.LostFocus += TextBoxLostFocusBitParam;
            NIOSoundTime.LostFocus += TextBoxLostFocusBitParam;
            Tab(SoundTabItem, Stack(new StackPanel(),
                Stack(OKSignalStackPanel, IOSoundComboBox, IOSoundTime),
                Stack(NOKSignalStackPanel, NIOSoundComboBox, NIOSoundTime),
                BeepStartCheckBox,
                BeepScanCheckBox,
                BeepContainerCheckBox));

            IoVibrationTime.LostFocus += TextBoxLostFocusBitParam;
            NioVibrationTime.LostFocus += TextBoxLostFocusBitParam;
            AllIoVibrationTime.LostFocus += TextBoxLostFocusBitParam;
            AllNioVibrationTime.LostFocus += TextBoxLostFocusBitParam;
            Tab(VibroTabItem, Stack(new StackPanel(),
                IoVibrationTime, NioVibrationTime, AllIoVibrationTime, AllNioVibrationTime));

            Tab(IndicatingTabItem, Tabs(new TabControl(),
                DisplayTabItem, LEDTabItem, SoundTabItem, VibroTabItem));

            Tab(TelegramTabItem, Stack(new StackPanel(),
                TGVersionComboBox,
                TGBlockPRCheckbox,
                SendAllIONIOCheckbox,
                SendKeepAliveCheckBox,
                Stack(AlivePeriodStackPanel, KeepAlivePeriodTextBox),
                SendIODiagramCheckBox,
                SendNIODiagramCheckBox,
                SendUnscrewDiagramCheckBox,
                DiagramDividerTextBox,
                SpoolPresentCheckBox,
                Stack(SpoolStackPanel, SpoolMaxRetries, SpoolTimeoutTextBox),
                BlockPresentCheckBox,
                SendAbortTGCheckBox,
                LiveBitTimeTextBox,
                CheckBoxMotorStateTG));

            Tab(CommunicationTabItem, Tabs(CommunikationTabControl,
                WlanTabItem, IPTabItem, RadiusTabItem, RoamingTabItem, RF868TabItem, TelegramTabItem, WlanExperimentalTabItem));

            GraphicMaxFileTextBox.TextChanged += GraphicMaxFileTextBox_TextChanged;
            Tab(DiagramTabItem, Stack(new StackPanel(),
                Stack(oldDiagrammPanel,
                    SaveDiagramAlwaysCheckBox, GraphicMaxFileTextBox, DiagramSampleRateTextBox, DiagramColumnsTextBox),
                ColumnsComboBox,
                ColumnsComboBoxSO,
                SampleRateComboBox,
                AfterMonitorTimeTextBox,
                TimeFrameTextBlock));

            SyncTimeButton.Click += Button_Click_1;
            Tab(DateTabItem, Stack(new StackPanel(), DateTextBlock, TimeTextBlock, SyncTimeButton));

            AccuVoltageComboBox.SelectionChanged += AccuVoltageComboBox_SelectionChanged;
            ScannerComboBox.Items.Add(ScannerNoScannerComboBoxItem);
            // Setup.Constructor.cs addresses the column entries 4 to 10 of both column lists and the two accu
            // voltages by index (GrafikParameterToIndex: entry k is (k + 1) * 100 columns).
            for (int i = 0; i < 11; i++)
            {
                ColumnsComboBox.Items.Add(new ComboBoxItem { Content = ((i + 1) * 100).ToString() });
                ColumnsComboBoxSO.Items.Add(new ComboBoxItem { Content = ((i + 1) * 100).ToString() });
            }
            AccuVoltageComboBox.Items.Add(new ComboBoxItem());
            AccuVoltageComboBox.Items.Add(new ComboBoxItem());
            RadioComboBox.SelectionChanged += RadioComboBox_SelectionChanged;
            TorqueComboBox.SelectionChanged += TorqueComboBox_SelectionChanged;
            Tab(BasisTabItem, Stack(new StackPanel(),
                Stack(BasicSettingsAdvancesStackPanel,
                    CustomerFreeFieldTextBox, ToolNameTextBox, SoftwareVersionTextBox, ToolTypeComboBox,
                    SoftwareDateTextBox, ToolSNTextBox, SensorTypeTextBox, SensorResolutonComboBox,
                    RivetTypeComboBox, SensorSNTextBox, SensorMethodComboBox, SensorCalibrDatum,
                    SensorCalibrDatumDatePicker, ToolShapeCheckBox, TriggerThresholdTextBox),
                Stack(BasicVoltageStackPanel, AccuVoltageComboBox),
                Stack(AccuFullEmptyStackPanel, DiffVoltageTextBox),
                Stack(VoltageStackPanel1, LogicVoltageTextBox),
                Stack(VoltageStackPanel, AdcRefVoltageTextBox),
                comModulComboBox,
                Stack(hardwareConfigStackPanel,
                    DisplayPresentCheckBox,
                    Stack(ScannerStackPanel, ScannerPresentCheckBox, Stack(ScannerTypStackPanel, ScannerComboBox)),
                    Stack(WiFiStackPanel, RadioPresentCheckBox, Stack(RadioTypStackPanel, RadioComboBox)),
                    RecoveryCheckBox),
                Stack(BasicSetAdvancedStackPanel,
                    LampePresentCheckBox, ContainerCheckBox, DMSPresentCheckBox, TareForceSensorCheckBox),
                Stack(BasicSetAdvancedStackPanel2, TorqueComboBox)));

            Tab(SpindleTabItem, Stack(new StackPanel(),
                ToolTypTextBlock, ToolTypTextBlockResult, AngularGearTextBox, GearTextBox, MaxStrikeTextBox,
                StartPositionTextBox, AbbortPositionTextBox, SlowCcwTextBox, SlowCwTextBox,
                MaxNegForceTextBox, MaxNegCurrentTextBox, FastStopFrontCheckBox, FastStopRearCheckBox));

            Tab(MonitoringTabItem, Stack(new StackPanel(),
                OverCurrentTextBox, OverCurrentTimeTextBox, OverForceTextBox, OverForceTimeTextBox,
                UnderVoltage1TextBox, OverVoltage1TextBox, UnderVoltage2TextBox, UnderVoltage2TimeTextBox,
                TimeOffU2TextBox, UnderVoltage3TextBox, UnderVoltage3TimeTextBox, UnderVoltage4TextBox,
                UnderVoltage4TimeTextBox, UnderVoltage5TextBox, UnderVoltage5TimeTextBox, UnderVoltageTextBox,
                OverVoltageTextBox, UnderOverVoltageTimeTextBox, TempInternalOnTextBox, TempInternalOffTextBox,
                TempFetOnTextBox, TempFetOffTextBox, TempMotorOnTextBox, TempMotorOffTextBox));

            Tab(AdjustmentTabItem, Stack(new StackPanel(),
                Stack(ForceFactorStackPanel,
                    ForceFactorTextBox, FrictionCompensTextBox, ResultFactorTextBox, ForceOffsetTextBox, ForceIsTextBox),
                Stack(AdvancedAdjustionStackPanel,
                    Force1Canvas, Force2Canvas, MDFactorTextBox, MDFactorIsTextBox,
                    AccuValueTextBox, AccuOffsetTextBox, VoltageTextBox,
                    CurrentFactorTextBox, CurrentOffsetTextBox, CurrentTextBox,
                    TempFetFactorTextBox, TempFetOffsetTextBox, FetTempIsTextBox,
                    TempMotorFactorTextBox, TempMotorOffsetTextBox, MotorTempIsTextBox,
                    PotiFactorTextBox, PotiOffsetTextBox, PotiIsTextBox,
                    TempInternalFactorTextBox, TempInternalOffsetTextBox, mCTempIsTextBox)));

            Tab(RegulationTabItem, Stack(new StackPanel(),
                Stack(PID50StackPanel, Kp1TextBox, Ki1TextBox, Kd1TextBox, Kscal1TextBox),
                Stack(PID25StackPanel, Kp2TextBox, Ki2TextBox, Kd2TextBox, Kscal2TextBox),
                Stack(PID12StackPanel, Kp3TextBox, Ki3TextBox, Kd3TextBox, Kscal3TextBox),
                Stack(PID8StackPanel, Kp4TextBox, Ki4TextBox, Kd4TextBox, Kscal4TextBox),
                Stack(PID3StackPanel, Kp5TextBox, Ki5TextBox, Kd5TextBox, Kscal5TextBox),
                KpForceTextBox, KiForceTextBox1, KdForceTextBox1, ScalForceTextBox));

            Tab(ParameterTab, Tabs(new TabControl(),
                Tab(DeveloperSetupTabItem, dataGridSetup),
                Tab(DeveloperConfigTabItem, dataGridConfig),
                Tab(DeveloperWlanTabItem, dataGridWLAN),
                Tab(DeveloperRF868TabItem, dataGridRF868),
                Tab(DeveloperProgRecordTabItem, dataGridProgRecord),
                Tab(DeveloperScanRecordTabItem, dataGridScanRecord),
                Tab(DeveloperChainRecordTabItem, dataGridChainRecord),
                Tab(DeveloperLEDTabItem, dataGridLED),
                Tab(DeveloperStoreTabItem, dataGridStore),
                Tab(new TabItem(), dataGridLamp),
                Tab(new TabItem(), dataGridUserSignatur)));

            Tabs(SetupTabControl,
                CommonTabItem, IndicatingTabItem, CommunicationTabItem, DiagramTabItem, DateTabItem,
                BasisTabItem, SpindleTabItem, MonitoringTabItem, AdjustmentTabItem, StoreTabItem,
                DMSTabItem, RegulationTabItem, UpdateTabItem, ServiceTabItem, MFUTabItem, ParameterTab);
        }

        /// <summary>
        /// Appends children to panel in argument order, after any children it already has, and
        /// returns the same panel so calls nest. For example, Stack(outer, a, Stack(inner, b))
        /// gives outer the children a and inner, and inner the child b. The panel keeps its own
        /// Orientation, so panels created with new StackPanel() stay vertical, the StackPanel
        /// default. With no children the panel comes back unchanged.
        /// </summary>
        private static StackPanel Stack(StackPanel panel, params UIElement[] children)
        {
            // Panel.Children.Add rejects a child that already has a parent, so passing the same
            // element twice here, or in two calls, throws.
            foreach (UIElement child in children)
                panel.Children.Add(child);
            // Returns the argument itself rather than a copy, so the field and the element in the
            // tree are one object. Code that sets WaitingTimeStackPanel.Visibility, for example,
            // changes what is shown.
            return panel;
        }

        /// <summary>
        /// Sets item's Content and returns the item, so a Tab call can sit directly inside a Tabs
        /// argument list, as the ParameterTab section does. Content may be a StackPanel, a
        /// TabControl or a DataGrid, and a second call on the same item replaces the earlier
        /// content.
        /// </summary>
        private static TabItem Tab(TabItem item, object content)
        {
            item.Content = content;
            return item;
        }

        /// <summary>
        /// Appends items in argument order, which becomes their index: in SetupTabControl,
        /// CommonTabItem is index 0 and ParameterTab is index 15. It returns the control so a Tabs
        /// call can be passed straight to Tab as content.
        /// </summary>
        private static TabControl Tabs(TabControl control, params TabItem[] items)
        {
            // A TabItem that already belongs to another ItemsControl is rejected, so each tab may
            // be listed in only one Tabs call.
            foreach (TabItem item in items)
                control.Items.Add(item);
            return control;
        }

        /// <summary>
        /// Makes pattern a horizontal row of ten 16 by 16 squares with a black outline and white
        /// fill, each wired to LedPatternRect_MouseLeftButtonDown, and returns the same panel.
        /// Unlike the static helpers it is an instance method, because the handler it subscribes
        /// belongs to this control. Each call appends ten more squares. On a panel that starts
        /// empty, as every LedPattern_ field does, square i ends up as pattern.Children[i].
        /// </summary>
        private StackPanel LedPatternRects(StackPanel pattern)
        {
            // Replaces the StackPanel default of vertical so the squares sit side by side in one
            // row.
            pattern.Orientation = Orientation.Horizontal;
            // Ten squares per row; at 16 device-independent pixels each, the row is 160 wide.
            for (int i = 0; i < 10; i++)
            {
                // Brushes.Black and Brushes.White are shared, frozen brushes. Changing one
                // square's colour means assigning a new brush to its Fill; changing the Color of
                // this brush would throw.
                Rectangle rect = new Rectangle { Width = 16, Height = 16, Stroke = Brushes.Black, Fill = Brushes.White };
                // All squares share one handler, which receives the clicked Rectangle as sender.
                // Its position in pattern.Children shows which of the ten was clicked.
                rect.MouseLeftButtonDown += LedPatternRect_MouseLeftButtonDown;
                pattern.Children.Add(rect);
            }
            return pattern;
        }
    }
}
