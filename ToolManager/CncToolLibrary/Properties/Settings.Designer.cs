//------------------------------------------------------------------------------
// User settings of the CNC tool-library dialog: the host's mode, language and unit system, and the
// preview's size and colours. Kept in the user's application settings.
//------------------------------------------------------------------------------

namespace ToolManager.Properties {

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Mixed")]
        public global::ToolManager.Model.Enums.EMode Mode {
            get {
                return ((global::ToolManager.Model.Enums.EMode)(this["Mode"]));
            }
            set {
                this["Mode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en-US")]
        public string Culture {
            get {
                return ((string)(this["Culture"]));
            }
            set {
                this["Culture"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Metric")]
        public global::ToolManager.Model.Enums.ParameterEnums.EUnitSystem ItemUnitSystem {
            get {
                return ((global::ToolManager.Model.Enums.ParameterEnums.EUnitSystem)(this["ItemUnitSystem"]));
            }
            set {
                this["ItemUnitSystem"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double PreviewSize {
            get {
                return ((double)(this["PreviewSize"]));
            }
            set {
                this["PreviewSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PreviewDarkMode {
            get {
                return ((bool)(this["PreviewDarkMode"]));
            }
            set {
                this["PreviewDarkMode"] = value;
            }
        }
    }
}
