#pragma warning disable 1591
#pragma warning disable 1591

namespace toolmanager.Frontend {
    
    
    /// <summary>
    /// StepPage
    /// </summary>
    public partial class StepPage : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
     
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.StepPageTab = ((System.Windows.Controls.TabControl)(target));
            return;
            case 2:
            this.StepNameTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 3:
            this.StepNumberTextBox = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 4:
            this.ApplyCurTabValueStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 5:
            this.ApplyCurTabValueCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 6:
            this.ScrewMethodTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 7:
            this.StartAbortComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 8:
            this.EvaluteAtBreak = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 9:
            this.IOBehaviorComboBox = ((System.Windows.Controls.ComboBox)(target));
            
            #line 48 "..\..\..\Offline_Editor\StepPage.xaml"
            this.IOBehaviorComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.NIOBehaviorComboBox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 10:
            this.NIOBehaviorComboBox = ((System.Windows.Controls.ComboBox)(target));
            
            #line 51 "..\..\..\Offline_Editor\StepPage.xaml"
            this.NIOBehaviorComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.NIOBehaviorComboBox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 11:
            this.Behaviour2StackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 12:
            this.stopAtBeginCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 13:
            this.stopAtEndCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 14:
            this.ignoreStepCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 15:
            this.WaitTimeStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 16:
            this.WaitingTimeTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 17:
            this.TurnDirectionComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 18:
            this.RampenStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 19:
            this.StartRamp = ((System.Windows.Controls.TextBox)(target));
            return;
            case 20:
            this.ControlMethodComboBox = ((System.Windows.Controls.ComboBox)(target));
            
            #line 126 "..\..\..\Offline_Editor\StepPage.xaml"
            this.ControlMethodComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ControlMethodComboBox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 21:
            this.ControlModeItemSpeed = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 22:
            this.ControlModeItemOpenLoop = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 23:
            this.ControlModeItemForceSpeed = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 24:
            this.ControlModeItemAngleSpeed = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 25:
            this.TurnSpeed = ((System.Windows.Controls.TextBox)(target));
            return;
            case 26:
            this.MinRpmPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 27:
            this.TurnSpeedMin = ((System.Windows.Controls.TextBox)(target));
            return;
            case 28:
            this.ControlThrasholdPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 29:
            this.ControlThrasholdValue = ((System.Windows.Controls.TextBox)(target));
            return;
            case 30:
            this.ControlThrasholdAbsoluteValueStackPanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 31:
            this.ControlThrasholdAbsoluteValueTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 32:
            this.ControlThrasholdAbsoluteUnitsTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 33:
            this.ControlThrasholdAbsoluteValueStackPanel2 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 34:
            this.ControlThrasholdAbsoluteValueTextBlock2 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 35:
            this.ControlThrasholdAbsoluteUnitsTextBlock2 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 36:
            this.PotentiometerStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 37:
            this.PotentiometerCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 38:
            this.StopMethodComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 39:
            this.StopForceFit = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 40:
            this.StopRampStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 41:
            this.StopRamp = ((System.Windows.Controls.TextBox)(target));
            return;
            case 42:
            this.StopRampForceStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 43:
            this.StoppMomentTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 44:
            this.StopRampForce = ((System.Windows.Controls.TextBox)(target));
            return;
            case 45:
            this.StopThresHoldStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 46:
            this.StopThresholdAbsoluteValueTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 47:
            this.StopThresholdAbsoluteUnitsTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 48:
            this.ScrewMethodTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 49:
            this.TigtheningStrategieStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 50:
            this.ScrewingMethodComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 51:
            this.TrateCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 52:
            this.T_base = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 53:
            this.TminTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 54:
            this.TmaxTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 55:
            this.MrateCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 56:
            this.Mgrey = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 57:
            this.WrateCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 58:
            this.Wgrey = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 59:
            this.WminTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 60:
            this.WmaxTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 61:
            this.T_overlap = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 62:
            this.M_overlap = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 63:
            this.M_unscrew_overlap = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 64:
            this.MT_overlap = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 65:
            this.W_overlap = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 66:
            this.W_unscrew_overlap = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 67:
            this.WT_overlap = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 68:
            this.MWT_overlap = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 69:
            this.MGr_Base = ((System.Windows.Controls.Canvas)(target));
            return;
            case 70:
            this.MlimitPicStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 71:
            this.MlimitPicLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 72:
            this.MzTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 73:
            this.IlimitPicStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 74:
            this.IzTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 75:
            this.MUGr_Base = ((System.Windows.Controls.Canvas)(target));
            return;
            case 76:
            this.MuzPicLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 77:
            this.MuzTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 78:
            this.TGr_Base = ((System.Windows.Controls.Canvas)(target));
            return;
            case 79:
            this.TzTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 80:
            this.WGr_Base = ((System.Windows.Controls.Canvas)(target));
            return;
            case 81:
            this.WzTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 82:
            this.WGr_Base1 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 83:
            this.WAxisCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 84:
            this.MstartRestAxis = ((System.Windows.Shapes.Polygon)(target));
            return;
            case 85:
            this.Curve0 = ((System.Windows.Shapes.Path)(target));
            return;
            case 86:
            this.Curve1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 87:
            this.Curve2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 88:
            this.UnscrewMaxPointEllipse = ((System.Windows.Shapes.Ellipse)(target));
            return;
            case 89:
            this.UnscrewTargetPointEllipse = ((System.Windows.Shapes.Ellipse)(target));
            return;
            case 90:
            this.MrateCanvasValues = ((System.Windows.Controls.Canvas)(target));
            return;
            case 91:
            this.MmaxPicStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 92:
            this.MmaxPicLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 93:
            this.MmaxTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 94:
            this.ImaxPicStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 95:
            this.ImaxTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 96:
            this.MminPicStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 97:
            this.MminPicLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 98:
            this.MminTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 99:
            this.IminPicStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 100:
            this.IminTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 101:
            this.MsetCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 102:
            this.MpPicStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 103:
            this.MpPicLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 104:
            this.MpTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 105:
            this.IpPicStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 106:
            this.IpTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 107:
            this.WsetCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 108:
            this.WsetLongLine = ((System.Windows.Shapes.Line)(target));
            return;
            case 109:
            this.WsetUnscrewLine = ((System.Windows.Shapes.Line)(target));
            return;
            case 110:
            this.WpTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 111:
            this.TsetCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 112:
            this.TsetLongLine = ((System.Windows.Shapes.Line)(target));
            return;
            case 113:
            this.TsetUnscrewLine = ((System.Windows.Shapes.Line)(target));
            return;
            case 114:
            this.TpTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 115:
            this.TargetEllipse = ((System.Windows.Shapes.Ellipse)(target));
            return;
            case 116:
            this.Edge = ((System.Windows.Controls.Canvas)(target));
            return;
            case 117:
            this.WstartAxis = ((System.Windows.Controls.Canvas)(target));
            return;
            case 118:
            this.MsPicLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 119:
            this.MsTextBoxPic = ((System.Windows.Controls.TextBox)(target));
            return;
            case 120:
            this.WstartAxis1Rest = ((System.Windows.Controls.Canvas)(target));
            return;
            case 121:
            this.WstartAxis2Rest = ((System.Windows.Controls.Canvas)(target));
            return;
            case 122:
            this.groupBoxTrigger = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 123:
            this.MExpander = ((System.Windows.Controls.Expander)(target));
            return;
            case 124:
            this.MSwitchPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 125:
            this.MSwitchPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 126:
            this.MSwitchValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 127:
            this.ClutchTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 128:
            this.MSwitchComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 129:
            this.SupressClutchCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 130:
            this.AllTorqueSwitchesStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 131:
            this.MpPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 132:
            this.MpPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 133:
            this.MpValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 134:
            this.MpLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 135:
            this.MpTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 136:
            this.MpUnit = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 137:
            this.MsPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 138:
            this.MsPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 139:
            this.MsValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 140:
            this.MsLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 141:
            this.MsTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 142:
            this.MsUnit = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 143:
            this.MzPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 144:
            this.MzPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 145:
            this.MzValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 146:
            this.MzLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 147:
            this.MzTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 148:
            this.MzUnit = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 149:
            this.MuzPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 150:
            this.MuzPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 151:
            this.MuzValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 152:
            this.MuzLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 153:
            this.MuzTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 154:
            this.MuzUnit = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 155:
            this.WExpander = ((System.Windows.Controls.Expander)(target));
            return;
            case 156:
            this.WpPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 157:
            this.WpPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 158:
            this.WpValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 159:
            this.WpTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 160:
            this.WzPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 161:
            this.WzPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 162:
            this.WzValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 163:
            this.WzTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 164:
            this.IExpander = ((System.Windows.Controls.Expander)(target));
            return;
            case 165:
            this.ICommonStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 166:
            this.IpPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 167:
            this.IpPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 168:
            this.IpValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 169:
            this.IpTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 170:
            this.IzPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 171:
            this.IzPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 172:
            this.IzValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 173:
            this.IzTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 174:
            this.MWholePanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 175:
            this.MpPanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 176:
            this.MpPowerButton1 = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 177:
            this.MpValuePanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 178:
            this.MpLabel1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 179:
            this.MpTextBox1 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 180:
            this.MpUnit1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 181:
            this.MsPanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 182:
            this.MsPowerButton1 = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 183:
            this.MsValuePanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 184:
            this.MsLabel1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 185:
            this.MsTextBox1 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 186:
            this.MsUnit1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 187:
            this.MzPanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 188:
            this.MzPowerButton1 = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 189:
            this.MzValuePanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 190:
            this.MzLabel1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 191:
            this.MzTextBox1 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 192:
            this.MzUnit1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 193:
            this.MuzPanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 194:
            this.MuzPowerButton1 = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 195:
            this.MuzValuePanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 196:
            this.MuzLabel1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 197:
            this.MuzTextBox1 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 198:
            this.GExpander = ((System.Windows.Controls.Expander)(target));
            return;
            case 199:
            this.GpPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 200:
            this.GpPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 201:
            this.GpValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 202:
            this.GpTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 203:
            this.TExpander = ((System.Windows.Controls.Expander)(target));
            return;
            case 204:
            this.TpPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 205:
            this.TpPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 206:
            this.TpValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 207:
            this.TpTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 208:
            this.TzPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 209:
            this.TzPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 210:
            this.TzValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 211:
            this.TzTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 212:
            this.AndButton = ((toolmanager.Frontend.CustomControls.AndButton)(target));
            return;
            case 213:
            this.groupBoxRating = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 214:
            this.MrateExpander = ((System.Windows.Controls.Expander)(target));
            return;
            case 215:
            this.MisPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 216:
            this.MisPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 217:
            this.MisValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 218:
            this.MminTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 219:
            this.MmaxLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 220:
            this.MmaxTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 221:
            this.MmaxUnit = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 222:
            this.MisPanelPercent = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 223:
            this.MminPercentTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 224:
            this.MmaxPercentTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 225:
            this.MethodButton = ((toolmanager.Frontend.CustomControls.MethodButton)(target));
            return;
            case 226:
            this.PercentButton = ((toolmanager.Frontend.CustomControls.PercentButton)(target));
            return;
            case 227:
            this.WrateExpander = ((System.Windows.Controls.Expander)(target));
            return;
            case 228:
            this.WisPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 229:
            this.WisPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 230:
            this.WisValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 231:
            this.WminTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 232:
            this.Wmax = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 233:
            this.WmaxTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 234:
            this.WisPanelPercent = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 235:
            this.WminPercentTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 236:
            this.WmaxPercentTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 237:
            this.MethodButton1 = ((toolmanager.Frontend.CustomControls.MethodButton)(target));
            return;
            case 238:
            this.PercentAngleButton = ((toolmanager.Frontend.CustomControls.PercentButton)(target));
            return;
            case 239:
            this.IrateExpander = ((System.Windows.Controls.Expander)(target));
            return;
            case 240:
            this.IisWholePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 241:
            this.IisPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 242:
            this.IisPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 243:
            this.IisValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 244:
            this.IminTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 245:
            this.Imax = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 246:
            this.ImaxTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 247:
            this.IisPanelPercent = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 248:
            this.IminPercentTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 249:
            this.ImaxPercentTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 250:
            this.MethodButton2 = ((toolmanager.Frontend.CustomControls.MethodButton)(target));
            return;
            case 251:
            this.PercentCurrentButton = ((toolmanager.Frontend.CustomControls.PercentButton)(target));
            return;
            case 252:
            this.MisWholePanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 253:
            this.MisPanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 254:
            this.MisPowerButton1 = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 255:
            this.MisValuePanel1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 256:
            this.MminTextBox1 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 257:
            this.MmaxLabel1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 258:
            this.MmaxTextBox1 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 259:
            this.MmaxUnit1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 260:
            this.MisPanelPercent1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 261:
            this.MminPercentTextBox1 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 262:
            this.MmaxPercentTextBox1 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 263:
            this.MethodButton3 = ((toolmanager.Frontend.CustomControls.MethodButton)(target));
            return;
            case 264:
            this.PercentButton1 = ((toolmanager.Frontend.CustomControls.PercentButton)(target));
            return;
            case 265:
            this.GrateExpander = ((System.Windows.Controls.Expander)(target));
            return;
            case 266:
            this.GisPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 267:
            this.GisPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 268:
            this.GisPanelPercent = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 269:
            this.GminTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 270:
            this.GmaxTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 271:
            this.TrateExpander = ((System.Windows.Controls.Expander)(target));
            return;
            case 272:
            this.TisPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 273:
            this.TisPowerButton = ((toolmanager.Frontend.CustomControls.PowerButton)(target));
            return;
            case 274:
            this.TisValuePanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 275:
            this.TminTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 276:
            this.Tmax = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 277:
            this.TmaxTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 278:
            this.OptionalTabItem = ((System.Windows.Controls.TabItem)(target));
            return;
            case 279:
            this.AngleCorrectFactorTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 280:
            this.AngleCorrectStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 281:
            this.AngleCorrectTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 282:
            this.GyroStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 283:
            this.GyroActiveCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 284:
            this.CurrentIgnoreTimeStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 285:
            this.CurrentIgnoreTimeTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 286:
            this.MDIStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 287:
            this.MDI_CheckboxMDI = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 288:
            this.MDI_Checkbox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 289:
            this.MTPParameterStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 290:
            this.MTPForceMDI = ((System.Windows.Controls.TextBox)(target));
            return;
            case 291:
            this.MTPForce = ((System.Windows.Controls.TextBox)(target));
            return;
            case 292:
            this.MDPForceMDI = ((System.Windows.Controls.TextBox)(target));
            return;
            case 293:
            this.MDPForce = ((System.Windows.Controls.TextBox)(target));
            return;
            case 294:
            this.FrictionStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 295:
            this.FrictionValueCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 296:
            this.FrictionSelectionStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 297:
            this.FrictionSelectionComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 298:
            this.AddFrictionValueCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 299:
            this.FrictionViewModeSelectionStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 300:
            this.FrictionViewModeSelectionComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 301:
            this.FrictionViewModeComboBoxItem1 = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 302:
            this.FrictionViewModeComboBoxItem2 = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 303:
            this.GradientOptionsStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 304:
            this.GradientAverageTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 305:
            this.ChordAngleTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 306:
            this.TorqueAverageTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 307:
            this.Optional2TabItem = ((System.Windows.Controls.TabItem)(target));
            return;
            case 308:
            this.SensorSelectionComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 309:
            this.QuickRivCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 310:
            this.OptiBlindPointsComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 311:
            this.Window0TabItem = ((System.Windows.Controls.TabItem)(target));
            return;
            case 312:
            this.DeveloperTabItem = ((System.Windows.Controls.TabItem)(target));
            return;
            case 313:
            this.dataGridStep = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 314:
            this.previousButton = ((System.Windows.Controls.Button)(target));
            
            #line 1711 "..\..\..\Offline_Editor\StepPage.xaml"
            this.previousButton.Click += new System.Windows.RoutedEventHandler(this.Button_Previous);
            
            #line default
            #line hidden
            return;
            case 315:
            this.nextButton = ((System.Windows.Controls.Button)(target));
            
            #line 1712 "..\..\..\Offline_Editor\StepPage.xaml"
            this.nextButton.Click += new System.Windows.RoutedEventHandler(this.Button_Next);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
