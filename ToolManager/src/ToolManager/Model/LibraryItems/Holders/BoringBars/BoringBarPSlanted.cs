/*
 * Models the slanted P-type boring bar. It registers no parameters of its own and relies on the
 * list BoringBarP registers, along with the Left orientation set there. The constructor sets
 * default dimensions and replaces the base "Cutter" seed. The Connections getter places the cutter
 * at x = FunctionalWidth, y = TotalLength, z = ShankDiameter/2, with angle HeadTopAngle - 62.5. It
 * writes the result back to connections and keeps the previous child transforms.
 */
namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    /// <summary>
    /// Class representing BoringBarPSlanted, tool holder of general type "BoringBarP". <br />
    /// <br />
    /// Wikipedia: https://en.wikipedia.org/wiki/Boring_(manufacturing)
    /// </summary>
    public class BoringBarPSlanted : BoringBarP, ICloneable<BoringBarPSlanted>
    {
        /// <summary>Displayed name of class.</summary>
        public override string Name => Resources.BoringBarPSlanted;
        /// <summary>Keyword representing holder name.</summary>
        public override string Keyword => "BORING BAR P SLANTED";
        /// <summary>ISO 16610-46:2004 shape code value.</summary>
        public override string ShapeCode => "P2";

        /// <summary>Default cutter class type.</summary>
        public override System.Type DefaultCutter => typeof(Cutters.TurningInsert.TurningInsertV);

        /// <summary>Initializes an instance of type BoringBarPSlanted.</summary>
        public BoringBarPSlanted()
        {
            // With these defaults the cutter is at x = 22 and z = 32/2 = 16, with angle 35 - 90 +
            // 27.5 = -27.5. ShankLength and HeadLength are not read in this file.
            this.Parameters.Create<Parameters.ShankLength>(200d);
            this.Parameters.Create<Parameters.ShankDiameter>(32d);
            this.Parameters.Create<Parameters.HeadLength>(32d);
            this.Parameters.Create<Parameters.UpperHeadWidth>(30d); 
            this.Parameters.Create<Parameters.HeadTopAngle>(35d);
            this.Parameters.Create<Parameters.FunctionalWidth>(22d);
            this.Parameters.Create<Parameters.CuttingDepthRadialMaximum>(5d);

            // Overwrites the BoringBarP seed. The getter's connections["Cutter"] lookup needs this
            // key, because the Dictionary indexer throws KeyNotFoundException without it.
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
        public override ConstraintProviderBase ConstraintProvider => new Validation.Holder.ConstraintProviderBoringBarPSlanted(this);

        /// <summary>Provider for this element's validation behavior.</summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        #endregion // IParameterizable

        #region ICloneable<LibraryItem>

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null fails the type test as well and throws ArgumentException.
            if (!(other is BoringBarPSlanted))
            {
                throw new System.ArgumentException("Argument must be BoringBarPSlanted");
            }

            Absorb(other as BoringBarPSlanted);
        }

        public override LibraryItem CloneAsBase()
        {
            // Returns the strongly typed Clone result widened to LibraryItem.
            return Clone();
        }

        #endregion

        /// <summary>Get bottom width.</summary>
        public override double GetBottomWidth()
        {
            // Overrides BoringBarP's 0 with FunctionalWidth (22 by default). GetMaxWidth is
            // inherited and returns the same parameter, so both widths match here.
            return this.Parameters.Get<Parameters.FunctionalWidth>();
        }

        #region ICloneable<BoringBarPSlanted>

        /// <summary>Clone method.</summary>
        public BoringBarPSlanted Clone()
        {
            // The new object goes through the BoringBarP and BoringBarPSlanted constructors, then
            // Absorb is called with this instance.
            BoringBarPSlanted result = new BoringBarPSlanted();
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
            // Recomputed per read and stored back into connections, so reads change state.
            get
            {
                double functional_width = this.Parameters.Get<Parameters.FunctionalWidth>();
                // y comes from TotalLength directly, unlike the angled variant, which derives it
                // from OverallLength.
                double total_length = this.Parameters.Get<Parameters.TotalLength>();

                // The angle is HeadTopAngle - 90 + 27.5, which is -27.5 for the default 35 and
                // grows one for one with HeadTopAngle. Child transforms carry over from the
                // previous entry.
                var result = new System.Collections.Generic.Dictionary<string, Connection>
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0d, -1d, 0d),
                        Transform = (new Geometry.Point(functional_width, total_length, this.Parameters.Get<Parameters.ShankDiameter>() / 2d), this.Parameters.Get<Parameters.HeadTopAngle>() - 90d + 27.5d),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                // The next read will copy child transforms from this entry.
                connections = result;

                return result;
            }
        }

        /**********************/
        #endregion // Connections

        /// <summary>Indicates if necessary base functionalities are supported for continued use of this instance of type BoringBarPSlanted.</summary>
        /// <remarks>
        /// Not fully supported.
        /// </remarks>
        public override bool IsSupported => base.IsSupported;
    }

}  // namespace
