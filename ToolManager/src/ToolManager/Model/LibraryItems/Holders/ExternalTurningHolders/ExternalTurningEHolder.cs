/*
 * Serves as the shared base for external turning E holders. It adds left orientation as a valid,
 * defaulted parameter and seeds a "Cutter" connection at the origin with no rotation, pointing
 * along −Y. Subclasses whose Connections getters read that entry's child transforms depend on this
 * seed existing before their first read.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public abstract class ExternalTurningEHolder : ExternalTurningHolder
    {
        public override string Name => Resources.ExternalTurningEHolder;

        public ExternalTurningEHolder()
        {
            ValidParameters.Add<Orientation>();
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);

            // This seed gives derived getters an existing "Cutter" key to copy
            // ChildConnectionTransforms from.
            connections = new Dictionary<string, Connection>()
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        Transform = (new Point(0, 0, 0), 0)
                    }
                }
            };
        }

        public override bool IsSupported => base.IsSupported;
    }
}
