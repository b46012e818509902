/*
 * Abstract L-type boring bar that adds head top angle, functional width and upper head width to
 * the valid parameters, seeds a placeholder "Cutter" connection and fixes the bottom width at 0.
 * BoringBarLAngled builds on it.
 */
using System.Collections.Generic;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    public abstract class BoringBarL : BoringBar
    {
        public override string Name => Resources.BoringBarL;

        public BoringBarL()
        {
            ValidParameters.Add<HeadTopAngle>();
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<UpperHeadWidth>();
            connections = new System.Collections.Generic.Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this) {Direction = new Vector(0, -1, 0), Transform = (new Point(0, 0, 0), 0)}}
            };
        }

        public override double GetBottomWidth()
        {
            return 0;
        }

        public override bool IsSupported
        {
            get => base.IsSupported;
        }
    }
}
