namespace ToolManager.Model.Enums
{
    public enum EMode 
    {
        /// <summary>
        /// Mixed covers items used for both milling and turning.
        /// </summary>
        Mixed,
        Milling,
        Turning,

        // Other names the files use for the same modes.
        All = Mixed,
        Both = Mixed,
        Neutral = Mixed,
        MillingTurning = Mixed,
        MillTurn = Mixed,
        Lathe = Turning
    }
}
