namespace toolmanager.Parameter
{
    /// <summary>
    /// Where a tool takes its torque from (TOOLCONFIG TORQUE_SOURCE): 2 is the motor current
    /// (the step and window pages then show current in place of force).
    /// </summary>
    public enum TORQUE_SOURCE : uint
    {
        GAS_SPRING = 1,
        CURRENT_WRENCH = 2
    }
}
