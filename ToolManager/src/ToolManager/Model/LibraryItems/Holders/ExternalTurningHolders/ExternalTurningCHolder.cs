/*
 * Abstract base for the C-type external turning holders. It registers Orientation, defaults it to
 * Left, seeds a zero "Cutter" connection for subclass getters to read, and gives a bottom width of
 * half the shank width.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public abstract class ExternalTurningCHolder : ExternalTurningHolder
    {
        public override string Name => Resources.ExternalTurningCHolder;

        public ExternalTurningCHolder()
        {
            ValidParameters.Add<Orientation>();
            this.Parameters.Create<Orientation>(EOrientation.Left);

            connections = new Dictionary<string, Connection>()
            {
                ["Cutter"] = new Connection(this)
                {
                    Direction = new Geometry.Vector(0.0, -1.0, 0.0),
                    Transform = (
                    new Geometry.Point(0, 0, 0),
                    0
                    )
                }
            };
        }
        /// <summary>
        /// ExternalTurningCHolderR overrides this to use HeadWidth instead; here, a ShankWidth of
        /// 16 gives 8.
        /// </summary>
        public override double GetBottomWidth() => Parameters.Get<ShankWidth>()/2.0;

        public override bool IsSupported => base.IsSupported;
    }
}
