namespace toolmanager.Frontend
{
    /// <summary>
    /// One tightening strategy of the screw method list: its abbreviation and the two config
    /// words a step takes over when the strategy is chosen (from the Tightening_Strategie
    /// resources).
    /// </summary>
    public class screwMethodItem
    {
        public string abbreviation { get; set; }
        public ushort configBits0 { get; set; }
        public ushort configBits1 { get; set; }
    }
}
