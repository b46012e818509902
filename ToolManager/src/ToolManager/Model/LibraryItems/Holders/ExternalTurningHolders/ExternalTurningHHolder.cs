/*
 * Serves as the shared base for H external turning holders. It declares functional width, head
 * width, head length and orientation as valid parameters, but creates a default only for
 * orientation, leaving the other values to subclasses. It seeds a "Cutter" connection at the
 * origin with no rotation, pointing along −Y, and computes the bottom width from FunctionalWidth
 * and ShankWidth.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public abstract class ExternalTurningHHolder : ExternalTurningHolder
    {
        public override string Name => Resources.ExternalTurningHHolder;

        public ExternalTurningHHolder()
        {
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<HeadLength>();
            ValidParameters.Add<Orientation>();

            // Orientation is the only parameter given a default here. FunctionalWidth and
            // HeadWidth must be created by a subclass before GetBottomWidth can use them.
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);

            connections = new System.Collections.Generic.Dictionary<string, Connection>()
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

        /// <summary>
        /// Uses the same formula as the G base. For example, a FunctionalWidth of 30 with a
        /// ShankWidth of 20 gives 20.
        /// </summary>
        public override double GetBottomWidth()
        {
            return this.Parameters.Get<FunctionalWidth>() - this.Parameters.Get<ShankWidth>() / 2;
        }

        public override bool IsSupported => base.IsSupported;
    }
}
