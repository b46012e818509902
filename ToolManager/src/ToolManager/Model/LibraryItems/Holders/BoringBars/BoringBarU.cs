/*
 * Models boring bar holder U. The constructor registers five parameters, sets their defaults and
 * adds a placeholder "Cutter" connection. GetBottomWidth and GetMaxWidth both return the shank
 * radius plus CuttingDepthRadialMaximum. The Connections getter places the cutter at x = HeadWidth
 * + CuttingDepthRadialMaximum - ShankDiameter/2, y = HeadLength + ShankLength and z =
 * ShankDiameter/2, with a positive angle of 3. Each read stores the rebuilt dictionary back in
 * connections and keeps the previous child transforms. Clone creates a fresh instance and calls
 * Absorb on it.
 */
namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    /// <summary>
    /// Class representing BoringBarU, tool holder of general type "BoringBar". <br />
    /// <br />
    /// Wikipedia: https://en.wikipedia.org/wiki/Boring_(manufacturing)
    /// </summary>
    public class BoringBarU : BoringBar, ICloneable<BoringBarU>
    {
        /// <summary>Displayed name of class.</summary>
        public override string Name => Resources.BoringBarU;
        /// <summary>Keyword representing holder name.</summary>
        public override string Keyword => "BORING BAR U";
        /// <summary>ISO 16610-46:2004 shape code value.</summary>
        public override string ShapeCode => "U";

        /// <summary>Default cutter class type.</summary>
        public override System.Type DefaultCutter => typeof(Cutters.TurningInsert.TurningInsertD);

        /// <summary>Initializes an instance of type BoringBarU.</summary>
        public BoringBarU()
        {
            // HeadWidth and CuttingDepthRadialMaximum are registered because the cutter position
            // reads them. FunctionalWidth and HeadTopAngle are set but not read in this file.
            ValidParameters.Add<Parameters.Orientation>();
            ValidParameters.Add<Parameters.HeadWidth>();
            ValidParameters.Add<Parameters.FunctionalWidth>();
            ValidParameters.Add<Parameters.CuttingDepthRadialMaximum>();
            ValidParameters.Add<Parameters.HeadTopAngle>();

            // With these defaults both width methods return 25/2 + 4 = 16.5, and the cutter sits
            // at x = 25 + 4 - 12.5 = 16.5, y = 35 + 165 = 200, z = 12.5.
            this.Parameters.Create<Parameters.ShankLength>(165d);
            this.Parameters.Create<Parameters.ShankDiameter>(25d);
            this.Parameters.Create<Parameters.HeadLength>(35d);
            this.Parameters.Create<Parameters.Orientation>(Enums.ParameterEnums.EOrientation.Left);
            this.Parameters.Create<Parameters.HeadWidth>(25d);
            this.Parameters.Create<Parameters.FunctionalWidth>(17d);
            this.Parameters.Create<Parameters.CuttingDepthRadialMaximum>(4d);
            this.Parameters.Create<Parameters.HeadTopAngle>(55d);

            // Seed for the getter's connections["Cutter"] lookup. Without the key the Dictionary
            // indexer throws KeyNotFoundException on the first read.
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
        public override ConstraintProviderBase ConstraintProvider => new Validation.Holder.ConstraintProviderBoringBarU(this);

        /// <summary>Provider for this element's validation behavior.</summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        #endregion // IParameterizable


        #region ICloneable<LibraryItem>

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null fails the type test as well and throws ArgumentException.
            if (!(other is BoringBarU))
            {
                throw new System.ArgumentException("Argument must be BoringBarU");
            }

            Absorb(other as BoringBarU);
        }

        public override LibraryItem CloneAsBase()
        {
            // Returns the strongly typed Clone result widened to LibraryItem.
            return Clone();
        }

        #endregion

        /// <summary>Clone method.</summary>
        public BoringBarU Clone()
        {
            // Defaults and the seed connection come from the constructor; Absorb is then called
            // with this instance.
            BoringBarU result = new BoringBarU();
            result.Absorb(this);
            return result;
        }

        /// <summary>Get bottom width.</summary>
        public override double GetBottomWidth()
        {
            // 25/2 + 4 = 16.5 with defaults.
            return this.Parameters.Get<Parameters.ShankDiameter>() / 2d + this.Parameters.Get<Parameters.CuttingDepthRadialMaximum>();
        }

        /// <summary>Get maximum width</summary>
        public override double GetMaxWidth()
        {
            // The same formula as GetBottomWidth, so this holder reports equal bottom and maximum
            // widths.
            return this.Parameters.Get<Parameters.ShankDiameter>() / 2d + this.Parameters.Get<Parameters.CuttingDepthRadialMaximum>();
        }

        /**********************/
        #region Connections
        /**********************/

        /// <summary>Connection collection of this element.</summary>
        public override System.Collections.Generic.IDictionary<string, Connection> Connections
        {
            // Rebuilt on each read and written back to connections, so reading has a side effect.
            get
            {
                double shank_length = this.Parameters.Get<Parameters.ShankLength>();
                double shank_diameter = this.Parameters.Get<Parameters.ShankDiameter>();
                double head_length = this.Parameters.Get<Parameters.HeadLength>();
                double cutter_depth = this.Parameters.Get<Parameters.CuttingDepthRadialMaximum>();
                // HeadWidth, not FunctionalWidth, is read into bottom_width.
                double bottom_width = this.Parameters.Get<Parameters.HeadWidth>();

                // 35 + 165 = 200 with defaults.
                double graph_moved_up_length = head_length + shank_length;

                // With defaults 25 + 4 - 12.5 = 16.5, equal to GetBottomWidth only because
                // HeadWidth and ShankDiameter default to the same 25. If they differ, the two
                // values differ by HeadWidth - ShankDiameter.
                double cutter_x = bottom_width + cutter_depth - shank_diameter / 2d;
                double cutter_y = graph_moved_up_length;
                double cutter_z = shank_diameter / 2d;
                // Passed as +3 without negation, unlike the negated angles in the M and L standard
                // holders.
                double cutter_angle = 3d;

                // Child transforms are carried over from the previous "Cutter" entry before
                // connections is replaced.
                var result = new System.Collections.Generic.Dictionary<string, Connection>
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0d, -1d, 0d),
                        Transform = (new Geometry.Point(cutter_x, cutter_y, cutter_z), cutter_angle),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                // The next read takes child transforms from this entry.
                connections = result;

                return result;
            }
        }

        /**********************/
        #endregion // Connections

        /// <summary>Indicates if necessary base functionalities are supported for continued use of this instance of type BoringBarU.</summary>
        /// <remarks>
        /// Not fully supported.
        /// </remarks>
        public override bool IsSupported => base.IsSupported;
    }

}  // namespace
