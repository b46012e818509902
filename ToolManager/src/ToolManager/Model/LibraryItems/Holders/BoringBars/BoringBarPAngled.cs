/*
 * Models the angled P-type boring bar. The base BoringBarP constructor runs first, registering its
 * parameters, setting Orientation to Left and adding a "Cutter" seed. This constructor then adds
 * OverallLength, sets its own defaults and replaces that seed. GetBottomWidth and GetMaxWidth
 * override the base results with the shank radius plus the radial cutting depth or the functional
 * width. The Connections getter rebuilds the cutter connection from the current parameters, with
 * an angle derived from HeadTopAngle, and stores it back while keeping child transforms.
 */
namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    /// <summary>
    /// Class representing BoringBarPAngled, tool holder of general type "BoringBarP". <br />
    /// <br />
    /// Wikipedia: https://en.wikipedia.org/wiki/Boring_(manufacturing)
    /// </summary>
    public class BoringBarPAngled : BoringBarP, ICloneable<BoringBarPAngled>
    {
        /// <summary>Displayed name of class.</summary>
        public override string Name => Resources.BoringBarPAngled;
        /// <summary>Keyword representing holder name.</summary>
        public override string Keyword => "BORING BAR P ANGLED";
        /// <summary>ISO 16610-46:2004 shape code value.</summary>
        public override string ShapeCode => "P1";

        /// <summary>Default cutter class type.</summary>
        public override System.Type DefaultCutter => typeof(Cutters.TurningInsert.TurningInsertD);

        /// <summary>Initializes an instance of type BoringBarPAngled.</summary>
        public BoringBarPAngled()
        {
            // OverallLength is added only here; the other parameters read below are registered by
            // BoringBarP.
            ValidParameters.Add<Parameters.OverallLength>();

            // With these defaults the cutter connection is at x = 20, y = 196, z = 12, angle -7.5
            // - 55 = -62.5.
            this.Parameters.Create<Parameters.ShankLength>(165d);
            this.Parameters.Create<Parameters.ShankDiameter>(24d);
            this.Parameters.Create<Parameters.HeadLength>(31d);
            this.Parameters.Create<Parameters.UpperHeadWidth>(9d);
            this.Parameters.Create<Parameters.FunctionalWidth>(20d);
            this.Parameters.Create<Parameters.CuttingDepthRadialMaximum>(10d);
            this.Parameters.Create<Parameters.OverallLength>(202.9d);
            this.Parameters.Create<Parameters.HeadTopAngle>(55d);

            // Replaces the seed the BoringBarP constructor already set. The getter needs a
            // "Cutter" key to exist before its first read, since the Dictionary indexer throws
            // KeyNotFoundException for a missing key.
            this.connections = new System.Collections.Generic.Dictionary<string, Connection>
            {
                ["Cutter"] = new Connection(this)
                {
                    Direction = new Geometry.Vector(0d, -1d, 0d),
                    Transform = (new Geometry.Point(0d, 0d, 0d), 0d)
                }
            };
        }

        #region IParameterizable

        /// <summary>Provider for this element's constraints.</summary>
        public override ConstraintProviderBase ConstraintProvider => new Validation.Holder.ConstraintProviderBoringBarPAngled(this);

        /// <summary>Provider for this element's validation behavior.</summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        #endregion // IParameterizable

        #region ICloneable<LibraryItem>

        public override void AbsorbAsBase(LibraryItem other)
        {
            // A null argument also fails this test and throws ArgumentException.
            if (!(other is BoringBarPAngled))
            {
                throw new System.ArgumentException("Argument must be BoringBarPAngled");
            }

            Absorb(other as BoringBarPAngled);
        }

        public override LibraryItem CloneAsBase()
        {
            // Returns the strongly typed Clone result widened to LibraryItem.
            return Clone();
        }

        #endregion

        #region ICloneable<BoringBarPAngled>

        /// <summary>Clone method.</summary>
        public BoringBarPAngled Clone()
        {
            // Construction runs both the BoringBarP and BoringBarPAngled constructors before
            // Absorb is called with this instance.
            BoringBarPAngled result = new BoringBarPAngled();
            result.Absorb(this);
            return result;
        }

        #endregion

        /// <summary>Get bottom width.</summary>
        public override double GetBottomWidth()
        {
            // Overrides BoringBarP's constant 0: 24/2 + 10 = 22 with defaults.
            return this.Parameters.Get<Parameters.ShankDiameter>() / 2d + this.Parameters.Get<Parameters.CuttingDepthRadialMaximum>();
        }

        /// <summary>Get maximum width.</summary>
        public override double GetMaxWidth()
        {
            // Overrides BoringBarP, which returns FunctionalWidth alone: 24/2 + 20 = 32 with
            // defaults.
            return this.Parameters.Get<Parameters.ShankDiameter>() / 2d + this.Parameters.Get<Parameters.FunctionalWidth>();
        }

        /**********************/
        #region Connections
        /**********************/

        /// <summary>Connection collection of this element.</summary>
        public override System.Collections.Generic.IDictionary<string, Connection> Connections
        {
            // Each read recomputes the cutter connection and replaces connections, so the property
            // has a side effect.
            get
            {
                double functional_width = this.Parameters.Get<Parameters.FunctionalWidth>();
                double overall_length = this.Parameters.Get<Parameters.OverallLength>();
                double shank_length = this.Parameters.Get<Parameters.ShankLength>();
                double head_length = this.Parameters.Get<Parameters.HeadLength>();

                // With defaults 202.9 - 165 - 31 = 6.9.
                double front_part_length = overall_length - shank_length - head_length;

                // The y value overall_length - front_part_length works out algebraically to
                // ShankLength + HeadLength: 202.9 - 6.9 = 196 with defaults. The angle -7.5 -
                // HeadTopAngle gives -62.5 for the default 55. ChildConnectionTransforms comes
                // from the previous entry.
                var result = new System.Collections.Generic.Dictionary<string, Connection>
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0d, -1d, 0d),
                        Transform = (new Geometry.Point(functional_width, overall_length - front_part_length, this.Parameters.Get<Parameters.ShankDiameter>() / 2d), -7.5d - this.Parameters.Get<Parameters.HeadTopAngle>()),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                // Stored so the next read takes child transforms from this entry.
                connections = result;

                return result;
            }
        }

        /**********************/
        #endregion // Connections

        /// <summary>Indicates if necessary base functionalities are supported for continued use of this instance of type BoringBarPAngled.</summary>
        /// <remarks>
        /// Not fully supported.
        /// </remarks>
        public override bool IsSupported => base.IsSupported;
    }

}  // namespace
