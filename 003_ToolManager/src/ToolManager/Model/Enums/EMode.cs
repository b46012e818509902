namespace ToolManager.Model.Enums
{
    public enum EMode 
    {
        /// <summary>
        /// Mixed covers items used for both milling and turning.
        /// </summary>
        Mixed,
        Milling,
        Turning
    }
}
