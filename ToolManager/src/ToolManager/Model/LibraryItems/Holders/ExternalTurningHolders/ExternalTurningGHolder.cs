/*
 * Serves as the shared base for G external turning holders. It registers functional width and left
 * orientation, sets default head length and functional width, and derives the bottom width from
 * FunctionalWidth and ShankWidth. Subclasses seed their own "Cutter" connection and add
 * insert-specific parameters.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    /// <summary>
    /// Base holder definition class for external turning holders G
    /// </summary>
    public abstract class ExternalTurningGHolder : ExternalTurningHolder
    {
        public override string Name => Resources.ExternalTurningGHolder;

        public ExternalTurningGHolder()
        {
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<Orientation>();

            // The defaults are a 35 head length and a 32 functional width. Subclasses that read
            // HeadLength or FunctionalWidth rely on these.
            Parameters.Create<HeadLength>(35);
            Parameters.Create<FunctionalWidth>(32);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);
        }
        /// <summary>
        /// For example, the default 32 with a ShankWidth of 20 gives 32 − 10 = 22.
        /// </summary>
        public override double GetBottomWidth()
        {
            return this.Parameters.Get<FunctionalWidth>() - this.Parameters.Get<ShankWidth>() / 2;
        }

        public override bool IsSupported => base.IsSupported;
    }
}
