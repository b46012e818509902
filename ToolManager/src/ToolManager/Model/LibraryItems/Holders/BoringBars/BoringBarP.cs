namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    /// <summary>
    /// Class representing BoringBarP, tool holder of general type "BoringBar". <br />
    /// Used as base class for all boring bars of type P. <br />
    /// <br />
    /// Wikipedia: https://en.wikipedia.org/wiki/Boring_(manufacturing)
    /// </summary>
    public abstract class BoringBarP : BoringBar
    {
        /// <summary>Displayed name of class.</summary>
        public override string Name => Resources.BoringBarP;

        /// <summary>Initializes an instance of type BoringBarP.</summary>
        public BoringBarP()
        {
            // Setup valid parameters.
            ValidParameters.Add<Parameters.Orientation>();
            // These valid parameters apply to every P subclass. Only Orientation gets a default
            // here, so each subclass must create its own dimensions.
            ValidParameters.Add<Parameters.FunctionalWidth>();
            ValidParameters.Add<Parameters.CuttingDepthRadialMaximum>();
            ValidParameters.Add<Parameters.UpperHeadWidth>();
            ValidParameters.Add<Parameters.HeadTopAngle>();

            this.Parameters.Create<Parameters.Orientation>(Enums.ParameterEnums.EOrientation.Left);

            // This placeholder runs before the subclass constructor, which assigns its own Cutter
            // entry.
            this.connections = new System.Collections.Generic.Dictionary<string, Connection>
            {
                ["Cutter"] = new Connection(this)
                {
                    Direction = new Geometry.Vector(0d, -1d, 0d), 
                    Transform = (new Geometry.Point(0d, 0d, 0d), 0d)
                }
            };
        }
        /// <summary>Get bottom width.</summary>
        public override double GetBottomWidth()
        {
            // The value is zero unless a subclass overrides it, as BoringBarPAngled and
            // BoringBarPSlanted do.
            return 0d;
        }

        /// <summary>Get maximum width.</summary>
        public override double GetMaxWidth()
        {
            return this.Parameters.Get<Parameters.FunctionalWidth>();
        }

        /// <summary>Indicates if necessary base functionalities are supported for continued use of this instance of type BoringBarP.</summary>
        /// <remarks>
        /// Not fully supported.
        /// </remarks>
        public override bool IsSupported => base.IsSupported;
    }

}  // namespace
