/*
 * Models the L-shaped standard boring bar holder. The constructor registers the Orientation
 * parameter, sets default dimensions and adds a placeholder "Cutter" connection. The Connections
 * getter later rebuilds that connection from the current parameters. The cutter point is placed at
 * x = FunctionalWidth - ShankDiameter/2 (the same value GetBottomWidth returns), y = HeadLength +
 * ShankLength and z = ShankDiameter/2, with an angle of -5. Each read of Connections replaces the
 * stored connections field and carries over the previous child connection transforms, so the
 * constructor's entry must exist before the first read.
 */
namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    /// <summary>
    /// Class representing BoringBarLStandard, tool holder of general type "BoringBarL". <br />
    /// <br />
    /// Wikipedia: https://en.wikipedia.org/wiki/Boring_(manufacturing)
    /// </summary>
    public class BoringBarLStandard : BoringBarL, ICloneable<BoringBarLStandard>
    {
        /// <summary>Displayed name of class.</summary>
        public override string Name => Resources.BoringBarLStandard;
        /// <summary>Keyword representing holder name.</summary>
        public override string Keyword => "BORING BAR L STANDARD";
        /// <summary>ISO 16610-46:2004 shape code value.</summary>
        public override string ShapeCode => "L";

        /// <summary>Default cutter class type.</summary>
        public override System.Type DefaultCutter => typeof(Cutters.TurningInsert.TurningInsertC);

        /// <summary>Initializes an instance of type BoringBarLStandard.</summary>
        public BoringBarLStandard()
        {
            // Setup valid parameters.
            ValidParameters.Add<Parameters.Orientation>();

            // Setup valid parameters default values.
            this.Parameters.Create<Parameters.ShankLength>(168d);
            // With these defaults the cutter connection lands at x = 22 - 19/2 = 12.5, y = 32 +
            // 168 = 200 and z = 9.5. Orientation, UpperHeadWidth and HeadTopAngle are set here but
            // no member in this file reads them.
            this.Parameters.Create<Parameters.ShankDiameter>(19d);
            this.Parameters.Create<Parameters.HeadLength>(32d);
            this.Parameters.Create<Parameters.FunctionalWidth>(22d);
            this.Parameters.Create<Parameters.Orientation>(Enums.ParameterEnums.EOrientation.Left);
            this.Parameters.Create<Parameters.UpperHeadWidth>(8.66d);
            this.Parameters.Create<Parameters.HeadTopAngle>(80d);

            // Seed entry: the Connections getter reads connections["Cutter"] to carry its
            // ChildConnectionTransforms forward, and the Dictionary indexer throws
            // KeyNotFoundException for an absent key. Its origin point and -10 angle are replaced
            // on the first read.
            this.connections = new System.Collections.Generic.Dictionary<string, Connection>
            {
                ["Cutter"] = new Connection(this)
                {
                    Direction = new Geometry.Vector(0d, -1d, 0d),
                    Transform = (new Geometry.Point(0d, 0d, 0d), -10d)
                }
            };
        }

        #region Methods

        /// <summary>Get bottom width.</summary>
        public override double GetBottomWidth()
        {
            // Half the shank diameter is taken off the functional width, so with defaults the
            // result is 22 - 19/2 = 12.5. The Connections getter computes the same value for the
            // cutter's x.
            return this.Parameters.Get<Parameters.FunctionalWidth>() - this.Parameters.Get<Parameters.ShankDiameter>() / 2d;
        }

        #endregion //Methods

        #region IParameterizable

        /// <summary>Provider for this element's constraints.</summary>
        public override ConstraintProviderBase ConstraintProvider => new Validation.Holder.ConstraintProviderBoringBarLStandard(this);

        /// <summary>Provider for this element's validation behavior.</summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        #endregion // IParameterizable

        #region ICloneable<LibraryItem>

        public override void AbsorbAsBase(LibraryItem other)
        {
            // A null argument also fails the is test, so null and any other holder type both end
            // in ArgumentException rather than a null passed to Absorb.
            if (!(other is BoringBarLStandard))
            {
                throw new System.ArgumentException("Argument must be BoringBarLStandard");
            }

            Absorb(other as BoringBarLStandard);
        }

        public override LibraryItem CloneAsBase()
        {
            // Returns the strongly typed Clone result widened to LibraryItem.
            return Clone();
        }

        #endregion

        #region ICloneable<BoringBarLStandard>

        /// <summary>Clone method.</summary>
        public BoringBarLStandard Clone()
        {
            // Construction first sets the defaults and the seed "Cutter" entry on the copy; Absorb
            // is then called with this instance.
            BoringBarLStandard result = new BoringBarLStandard();
            result.Absorb(this);
            return result;
        }

        #endregion

        /**********************/
        #region Connections
        /**********************/

        /// <summary>Connection collection of this element.</summary>
        public override System.Collections.Generic.IDictionary<string, Connection> Connections
        {
            // Each read builds a new dictionary from the current parameters and stores it in
            // connections, so a caller's earlier dictionary is not changed by later reads.
            get
            {
                double shank_length = this.Parameters.Get<Parameters.ShankLength>();
                double shank_diameter = this.Parameters.Get<Parameters.ShankDiameter>();
                double head_length = this.Parameters.Get<Parameters.HeadLength>();
                // FunctionalWidth is read into bottom_width as is; the half-diameter offset is
                // applied below in cutter_x.
                double bottom_width = this.Parameters.Get<Parameters.FunctionalWidth>();

                // The cutter sits past the shank and head together: 32 + 168 = 200 with defaults.
                double graph_moved_up_length = head_length + shank_length;

                // Equals GetBottomWidth(): 22 - 9.5 = 12.5 with defaults.
                double cutter_x = bottom_width - shank_diameter / 2d;
                double cutter_y = graph_moved_up_length;
                // The z offset is the shank radius, 19/2 = 9.5 with defaults.
                double cutter_z = shank_diameter / 2d;

                // The transform receives the negated value, -5, in place of the constructor's -10
                // seed.
                double top_angle = 5d;

                // ChildConnectionTransforms is copied from the previous entry so transforms stored
                // there survive the rebuild.
                var result = new System.Collections.Generic.Dictionary<string, Connection>
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0d, -1d, 0d),
                        Transform = (new Geometry.Point(cutter_x, cutter_y, cutter_z), -top_angle),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                // Storing the new dictionary means the next read copies child transforms from this
                // one.
                connections = result;

                return result;
            }
        }

        /**********************/
        #endregion // Connections

        /// <summary>Indicates if necessary base functionalities are supported for continued use of this instance of type BoringBarLStandard.</summary>
        /// <remarks>
        /// Not fully supported.
        /// </remarks>
        public override bool IsSupported => base.IsSupported;
    }

}  // namespace
