/*
 * Models boring bar holder Q. The constructor registers five extra parameters, sets their defaults
 * and adds a placeholder "Cutter" connection at the origin. The width methods return
 * FunctionalWidth for the bottom and maximum widths and the shank radius for the top width. The
 * Connections getter rebuilds the cutter connection at x = FunctionalWidth, y = TotalLength, z =
 * ShankDiameter/2, with angle HeadTopAngle - 72.5. It stores the result back in connections and
 * preserves the previous child transforms. Clone creates a new instance and calls Absorb on it.
 */
namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    /// <summary>
    /// Class representing BoringBarQ, tool holder of general type "BoringBar". <br />
    /// <br />
    /// Wikipedia: https://en.wikipedia.org/wiki/Boring_(manufacturing)
    /// </summary>
    public class BoringBarQ : BoringBar, ICloneable<BoringBarQ>
    {
        /// <summary>Displayed name of class.</summary>
        public override string Name => Resources.BoringBarQ;
        /// <summary>Keyword representing holder name.</summary>
        public override string Keyword => "BORING BAR Q";
        /// <summary>ISO 16610-46:2004 shape code value.</summary>
        public override string ShapeCode => "Q";

        /// <summary>Default cutter class type.</summary>
        public override System.Type DefaultCutter => typeof(Cutters.TurningInsert.TurningInsertD);

        /// <summary>Initializes an instance of type BoringBarQ.</summary>
        public BoringBarQ()
        {
            // HeadTopAngle and FunctionalWidth are registered because the cutter transform and
            // width methods read them. UpperHeadWidth, Orientation and CuttingDepthRadialMaximum
            // are not read in this file.
            ValidParameters.Add<Parameters.HeadTopAngle>();
            ValidParameters.Add<Parameters.FunctionalWidth>();
            ValidParameters.Add<Parameters.UpperHeadWidth>();
            ValidParameters.Add<Parameters.Orientation>();
            ValidParameters.Add<Parameters.CuttingDepthRadialMaximum>();

            // With these defaults the cutter is at x = 22 and z = 16, with angle 55 - 90 + 17.5 =
            // -17.5. GetTopWidth returns 16.
            this.Parameters.Create<Parameters.ShankLength>(200d);
            this.Parameters.Create<Parameters.ShankDiameter>(32d);
            this.Parameters.Create<Parameters.HeadLength>(32d);
            this.Parameters.Create<Parameters.UpperHeadWidth>(30d);
            this.Parameters.Create<Parameters.HeadTopAngle>(55d);
            this.Parameters.Create<Parameters.FunctionalWidth>(22d);
            this.Parameters.Create<Parameters.CuttingDepthRadialMaximum>(5d);
            this.Parameters.Create<Parameters.Orientation>(Enums.ParameterEnums.EOrientation.Left);

            // Seed required by the getter, which indexes connections["Cutter"] before replacing
            // the field. A missing key would throw KeyNotFoundException.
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
        public override ConstraintProviderBase ConstraintProvider => new Validation.Holder.ConstraintProviderBoringBarQ(this);

        /// <summary>Provider for this element's validation behavior.</summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        #endregion // IParameterizable

        #region ICloneable<LibraryItem>

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null fails the is test too, so it throws ArgumentException.
            if (!(other is BoringBarQ))
            {
                throw new System.ArgumentException("Argument must be BoringBarQ");
            }

            Absorb(other as BoringBarQ);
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
            // 22 with defaults, the same as GetMaxWidth.
            return this.Parameters.Get<Parameters.FunctionalWidth>();
        }

        /// <summary>Get top width.</summary>
        public override double GetTopWidth()
        {
            // Half the shank diameter: 32/2 = 16 with defaults, equal to the cutter's z offset in
            // Connections.
            return this.Parameters.Get<Parameters.ShankDiameter>() / 2d;
        }

        /// <summary>Get maximum width.</summary>
        public override double GetMaxWidth()
        {
            // Identical to GetBottomWidth, so both widths change together with FunctionalWidth.
            return this.Parameters.Get<Parameters.FunctionalWidth>();
        }

        #region ICloneable<BoringBarQ>

        /// <summary>Clone method.</summary>
        public BoringBarQ Clone()
        {
            // The new instance starts with constructor defaults and its own seed connection;
            // Absorb is then called with this instance.
            BoringBarQ result = new BoringBarQ();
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
            // Rebuilt on every read and written back to connections, so reading has a side effect.
            get
            {
                double functional_width = this.Parameters.Get<Parameters.FunctionalWidth>();
                // TotalLength supplies the y position directly; ShankLength and HeadLength are not
                // combined here.
                double total_length = this.Parameters.Get<Parameters.TotalLength>();

                // The angle offset differs from the slanted P bar (+17.5 here instead of +27.5),
                // so the same HeadTopAngle gives a 10-degree different rotation. Child transforms
                // come from the previous entry.
                var result = new System.Collections.Generic.Dictionary<string, Connection>
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0d, -1d, 0d),
                        Transform = (new Geometry.Point(functional_width, total_length, this.Parameters.Get<Parameters.ShankDiameter>() / 2d), this.Parameters.Get<Parameters.HeadTopAngle>() - 90 + 17.5),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                // Kept so the next read copies child transforms from this entry.
                connections = result;

                return result;
            }
        }

        /**********************/
        #endregion // Connections

        /// <summary>Indicates if necessary base functionalities are supported for continued use of this instance of type BoringBarQ.</summary>
        /// <remarks>
        /// Not fully supported.
        /// </remarks>
        public override bool IsSupported => base.IsSupported;
    }

}  // namespace
