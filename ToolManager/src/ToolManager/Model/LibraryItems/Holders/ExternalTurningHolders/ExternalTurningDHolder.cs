/*
 * Abstract base for the D-type external turning holders. It registers Orientation and HeadLength
 * as valid, defaults Orientation to Left, and seeds a zero-rotation "Cutter" connection at the
 * origin.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public abstract class ExternalTurningDHolder : ExternalTurningHolder
    {
        public override string Name => Resources.ExternalTurningDHolder;

        public ExternalTurningDHolder()
        {
            ValidParameters.Add<Orientation>();
            ValidParameters.Add<HeadLength>();

            this.Parameters.Create<Orientation>(EOrientation.Left);

            // Subclass Connections getters read connections["Cutter"] for child transforms, so
            // this entry must exist before the first read; ExternalTurningDHolderStandard
            // overwrites it with a rotation of 45.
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
