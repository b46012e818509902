namespace ToolManager.Model.Shapes.Enums
{
    public enum ETextPosition 
    {
        /// <summary>
        /// Where a label sits relative to what it annotates.
        /// </summary>
        Top,
        Bottom,
        Left,
        Right,
        Center,

        // Other names the ruler code uses for the same positions.
        CenterTop = Top,
        CenterBottom = Bottom,
        LeftCenter = Left,
        RightCenter = Right
    }
}
