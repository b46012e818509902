namespace toolmanager.Frontend.IXLELIN
{
    /// <summary>
    /// What a rivetting step does next (NextStepNumberToIndex shows them in this order).
    /// </summary>
    public enum NextStepEnum
    {
        Abort = 0,
        Ok = 1,
        Start = 2,
        Stop = 3,
        Clamped = 4,
        Nio = 5,
        Loop = 6
    }
}
