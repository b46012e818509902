/*
 * Kinds of quantity a value can hold, plus None; DialogBindingContext.GetInterfaceUnit maps each
 * to an EUnit.
 */
namespace ToolManager.Model.Enums
{
    public enum EMeasurement
    {
        None,
        Length,
        Time,
        Angle,
        Count,
        RevolutionsPerMinute,
        CuttingSpeed,
        Feedrate,
        FeedPerTooth,
        FeedPerRevolution,
        ThreadPitch
    }

}
