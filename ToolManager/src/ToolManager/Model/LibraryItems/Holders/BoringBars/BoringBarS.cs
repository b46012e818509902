/*
 * Models boring bar holder S, whose geometry is offset by half of ExpectedInsertDiameter. The
 * constructor registers four parameters, sets their defaults and adds a placeholder "Cutter"
 * connection. GetBottomWidth and the Connections getter both use FunctionalWidth -
 * ExpectedInsertDiameter/2. GetMaxWidth returns FunctionalWidth unchanged. Each read of
 * Connections places the cutter at that x, y = TotalLength and z = ShankDiameter/2, with a fixed
 * angle of -90. It replaces the stored connections field and carries over child transforms.
 */
namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    /// <summary>
    /// Class representing BoringBarS, tool holder of general type "BoringBar". <br />
    /// <br />
    /// Wikipedia: https://en.wikipedia.org/wiki/Boring_(manufacturing)
    /// </summary>
    public class BoringBarS : BoringBar, ICloneable<BoringBarS>
    {
        /// <summary>Displayed name of class.</summary>
        public override string Name => Resources.BoringBarS;
        /// <summary>Keyword representing holder name.</summary>
        public override string Keyword => "BORING BAR S";
        /// <summary>ISO 16610-46:2004 shape code value.</summary>
        public override string ShapeCode => "S";

        /// <summary>Default cutter class type.</summary>
        public override System.Type DefaultCutter => typeof(Cutters.TurningInsert.TurningInsertR); 

        /// <summary>Initializes an instance of type BoringBarS.</summary>
        public BoringBarS()
        {
            // Setup valid parameters.
            ValidParameters.Add<Parameters.Orientation>();
            // FunctionalWidth and ExpectedInsertDiameter are registered because both width methods
            // and the cutter position read them. UpperHeadWidth is set but not read in this file.
            ValidParameters.Add<Parameters.FunctionalWidth>();
            ValidParameters.Add<Parameters.UpperHeadWidth>();
            ValidParameters.Add<Parameters.ExpectedInsertDiameter>();

            // Setup valid parameters default values.
            this.Parameters.Create<Parameters.ExpectedInsertDiameter>(5d);
            // With these defaults GetBottomWidth and the cutter x are 17 - 5/2 = 14.5, z is 25/2 =
            // 12.5 and GetMaxWidth is 17. ShankLength and HeadLength are not read in this file.
            this.Parameters.Create<Parameters.ShankLength>(165d);
            this.Parameters.Create<Parameters.ShankDiameter>(25d);
            this.Parameters.Create<Parameters.HeadLength>(35d);
            this.Parameters.Create<Parameters.Orientation>(Enums.ParameterEnums.EOrientation.Left);
            this.Parameters.Create<Parameters.FunctionalWidth>(17d);
            this.Parameters.Create<Parameters.UpperHeadWidth>(20d);

            // The getter indexes connections["Cutter"] to keep child transforms, so this key must
            // exist before the first read or the Dictionary indexer throws KeyNotFoundException.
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
        public override ConstraintProviderBase ConstraintProvider => new Validation.Holder.ConstraintProviderBoringBarS(this);

        /// <summary>Provider for this element's validation behavior.</summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        #endregion // IParameterizable

        #region ICloneable<LibraryItem>

        public override void AbsorbAsBase(LibraryItem other)
        {
            // A null argument also fails this check and throws ArgumentException.
            if (!(other is BoringBarS))
            {
                throw new System.ArgumentException("Argument must be BoringBarS");
            }

            Absorb(other as BoringBarS);
        }

        public override LibraryItem CloneAsBase()
        {
            // Returns the strongly typed Clone result widened to LibraryItem.
            return Clone();
        }

        #endregion

        #region ICloneable<BoringBarS>

        /// <summary>Clone method.</summary>
        public BoringBarS Clone()
        {
            // The new object gets defaults and a seed connection from the constructor before
            // Absorb is called with this instance.
            BoringBarS result = new BoringBarS();
            result.Absorb(this);
            return result;
        }

        #endregion

        /// <summary>Get bottom width.</summary>
        public override double GetBottomWidth()
        {
            // 17 - 5/2 = 14.5 with defaults. A larger ExpectedInsertDiameter moves the bottom
            // width inward by half its growth.
            return this.Parameters.Get<Parameters.FunctionalWidth>() - this.Parameters.Get<Parameters.ExpectedInsertDiameter>() / 2d; 
        }

        /// <summary>Get maximum width.</summary>
        public override double GetMaxWidth()
        {
            // Not reduced by the insert offset, so with defaults it exceeds GetBottomWidth by 2.5.
            return this.Parameters.Get<Parameters.FunctionalWidth>();
        }

        /**********************/
        #region Connections
        /**********************/

        /// <summary>Connection collection of this element.</summary>
        public override System.Collections.Generic.IDictionary<string, Connection> Connections
        {
            // Every read recomputes the connection and overwrites connections, so the property has
            // a side effect.
            get
            {
                double functional_width = this.Parameters.Get<Parameters.FunctionalWidth>();
                double total_length = this.Parameters.Get<Parameters.TotalLength>();
                double expected_insert_diameter = this.Parameters.Get<Parameters.ExpectedInsertDiameter>();

                // The integer 2 still gives floating-point division because the dividend is
                // double: 17 - 2.5 = 14.5. This matches GetBottomWidth.
                double cutter_x = functional_width - expected_insert_diameter / 2;
                double cutter_y = total_length;
                double cutter_z = this.Parameters.Get<Parameters.ShankDiameter>() / 2d;

                // The -90 angle is fixed and does not depend on any parameter. Child transforms
                // are taken from the previous entry before it is replaced.
                var result = new System.Collections.Generic.Dictionary<string, Connection>
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0d, -1d, 0d),
                        Transform = (new Geometry.Point(cutter_x, cutter_y, cutter_z), -90d),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                // The next read copies child transforms from this dictionary.
                connections = result;

                return result;
            }
        }

        /**********************/
        #endregion // Connections

        /// <summary>Indicates if necessary base functionalities are supported for continued use of this instance of type BoringBarS.</summary>
        /// <remarks>
        /// Not fully supported.
        /// </remarks>
        public override bool IsSupported => base.IsSupported;
    }

}  // namespace
