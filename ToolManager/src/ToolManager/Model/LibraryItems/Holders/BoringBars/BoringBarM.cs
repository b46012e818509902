/*
 * Models boring bar holder M. The constructor registers Orientation and FunctionalWidth, sets
 * default dimensions and adds a placeholder "Cutter" connection at the origin. The Connections
 * getter recomputes that connection on every read: x = FunctionalWidth, y = HeadLength +
 * ShankLength, z = ShankDiameter/2, angle -5. It also stores the result back in the connections
 * field while keeping the previous child connection transforms. Both GetBottomWidth and
 * GetMaxWidth return FunctionalWidth unchanged. Clone builds a new instance and calls Absorb on
 * it.
 */
namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    /// <summary>
    /// Class representing BoringBarM, tool holder of general type "BoringBar". <br />
    /// <br />
    /// Wikipedia: https://en.wikipedia.org/wiki/Boring_(manufacturing)
    /// </summary>
    public class BoringBarM : BoringBar, ICloneable<BoringBarM>
    {
        /// <summary>Displayed name of class.</summary>
        public override string Name => Resources.BoringBarM;
        /// <summary>Keyword representing holder name.</summary>
        public override string Keyword => "BORING BAR M";
        /// <summary>ISO 16610-46:2004 shape code value.</summary>
        public override string ShapeCode => "M";

        /// <summary>Default cutter class type.</summary>
        public override System.Type DefaultCutter => typeof(Cutters.TurningInsert.TurningInsertV);

        /// <summary>Initializes an instance of type BoringBarM.</summary>
        public BoringBarM()
        {
            // Setup valid parameters.
            ValidParameters.Add<Parameters.Orientation>();
            // FunctionalWidth is registered here because both width methods and the cutter x
            // position read it.
            ValidParameters.Add<Parameters.FunctionalWidth>();

            // Setup valid parameters default values.
            this.Parameters.Create<Parameters.ShankLength>(165d);
            // With these defaults the cutter connection is at x = 15, y = 50 + 165 = 215, z = 25/2
            // = 12.5.
            this.Parameters.Create<Parameters.ShankDiameter>(25d);
            this.Parameters.Create<Parameters.HeadLength>(50d);
            this.Parameters.Create<Parameters.Orientation>(Enums.ParameterEnums.EOrientation.Left);
            this.Parameters.Create<Parameters.FunctionalWidth>(15d);

            // Required seed: the first Connections read indexes connections["Cutter"], which
            // throws KeyNotFoundException if the key is missing. The zero point and angle are
            // overwritten on that read.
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
        public override ConstraintProviderBase ConstraintProvider => new Validation.Holder.ConstraintProviderBoringBarM(this);

        /// <summary>Provider for this element's validation behavior.</summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        #endregion // IParameterizable

        #region ICloneable<LibraryItem>

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null fails the is test as well, so it throws ArgumentException rather than reaching
            // Absorb.
            if (!(other is BoringBarM))
            {
                throw new System.ArgumentException("Argument must be BoringBarM");
            }

            Absorb(other as BoringBarM);
        }

        public override LibraryItem CloneAsBase()
        {
            // Returns the strongly typed Clone result widened to LibraryItem.
            return Clone();
        }

        #endregion

        #region ICloneable<BoringBarM>

        /// <summary>Clone method.</summary>
        public BoringBarM Clone()
        {
            // The new instance already holds constructor defaults and its own seed connection
            // before Absorb is called with this instance.
            BoringBarM result = new BoringBarM();
            result.Absorb(this);
            return result;
        }

        #endregion

        /// <summary>Get bottom width.</summary>
        public override double GetBottomWidth()
        {
            // With defaults the result is 15. Unlike some sibling holders, no half-diameter offset
            // is subtracted here.
            return this.Parameters.Get<Parameters.FunctionalWidth>();
        }

        /// <summary>Get maximum width.</summary>
        public override double GetMaxWidth()
        {
            // Same value as GetBottomWidth for this holder, so bottom and maximum width move
            // together when FunctionalWidth changes.
            return this.Parameters.Get<Parameters.FunctionalWidth>();
        }

        /**********************/
        #region Connections
        /**********************/

        /// <summary>Connection collection of this element.</summary>
        public override System.Collections.Generic.IDictionary<string, Connection> Connections
        {
            // Recomputed on every read and written back to connections, so reading this property
            // changes stored state.
            get
            {
                double shank_length = this.Parameters.Get<Parameters.ShankLength>();
                double head_length = this.Parameters.Get<Parameters.HeadLength>();
                double bottom_width = this.Parameters.Get<Parameters.FunctionalWidth>();
                double shank_diameter = this.Parameters.Get<Parameters.ShankDiameter>();

                // Head plus shank gives the cutter's y: 50 + 165 = 215 with defaults.
                double graph_moved_up_length = head_length + shank_length;

                // x is FunctionalWidth unchanged (15 by default), which matches GetBottomWidth.
                double cutter_x = bottom_width;
                double cutter_y = graph_moved_up_length;
                // The shank radius is used as the z offset: 12.5 with defaults.
                double cutter_z = shank_diameter / 2d;

                // Passed negated, so the transform angle is -5, replacing the constructor's 0.
                double top_angle = 5d;

                // Child transforms are taken from the previous "Cutter" entry before connections
                // is replaced, so they are preserved across reads.
                var result = new System.Collections.Generic.Dictionary<string, Connection>
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0d, -1d, 0d),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms,
                        Transform = (new Geometry.Point(cutter_x, cutter_y, cutter_z), -top_angle)
                    }
                };
                // The next read copies child transforms from this dictionary.
                connections = result;

                return result;
            }
        }

        /**********************/
        #endregion // Connections

        /// <summary>Indicates if necessary base functionalities are supported for continued use of this instance of type BoringBarM.</summary>
        /// <remarks>
        /// Not fully supported.
        /// </remarks>
        public override bool IsSupported => base.IsSupported;
    }

}  // namespace
