/*
 * Shared setup for the concrete A-type external turning holders. Its constructor registers
 * Orientation as a valid parameter, creates HeadLength 50 and a Left orientation, and seeds the
 * connections field before any subclass constructor body runs.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public abstract class ExternalTurningAHolder : ExternalTurningHolder
    {
        public override string Name => Resources.ExternalTurningAHolder;

        public ExternalTurningAHolder()
        {
            ValidParameters.Add<Orientation>();

            this.Parameters.Create<HeadLength>(50);
            this.Parameters.Create<Orientation>(EOrientation.Left);

            // The Connections getters of ExternalTurningAHolderStandard and
            // ExternalTurningAHolderW read connections["Cutter"] to carry child transforms
            // forward, so this seed entry must exist or their first read throws
            // KeyNotFoundException.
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

        public override bool IsSupported => base.IsSupported;
    }
}
