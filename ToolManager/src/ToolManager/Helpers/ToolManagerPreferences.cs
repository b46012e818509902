using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;

namespace ToolManager.Helpers
{
    /// <summary>
    /// What the host hands the dialog when it opens it: the mode (milling, turning or both), the
    /// language, the unit system of new items, the window icon and its warnings.
    /// </summary>
    public class ToolManagerPreferences
    {
        public EMode Mode { get; set; } = EMode.Mixed;
        public string Culture { get; set; }
        public EUnitSystem ItemUnitSystem { get; set; } = EUnitSystem.Metric;
        public bool StartupFromSampleProject { get; set; }
        public System.Drawing.Icon Icon { get; set; }
        public bool DisableCoolant { get; set; }
        public bool DisableFeedsAndSpeeds { get; set; }
        public bool WarnOnDuplicateItemNumber { get; set; }
        public bool WarnOnDuplicateItemDescription { get; set; }
        public bool WarnOnDuplicateItemId { get; set; }
    }
}
