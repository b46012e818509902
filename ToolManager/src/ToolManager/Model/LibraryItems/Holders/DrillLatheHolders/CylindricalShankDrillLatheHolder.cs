/*
 * Drill lathe holder with a round shank, shape code C, defaulting to a CommonDrill cutter. The
 * constructor adds the shank diameter parameter, creates defaults of 25 for diameter and 50 for
 * length, and seeds a placeholder "Cutter" connection. Every width measure is the shank radius and
 * the depth is the full diameter. On each read, the Connections getter rebuilds the cutter seat on
 * the shank axis at the end of the shank, carrying over child transforms.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.Holder.DrillLatheHolders;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.DrillLatheHolders
{
    public class CylindricalShankDrillLatheHolder : DrillLatheHolder, ICloneable<CylindricalShankDrillLatheHolder>
    {
        public override string Name => Resources.CylindricalShankDrillLatheHolder;
        public override string Keyword => "DRILL LATHE HOLDER CYLINDER";
        public override string ShapeCode => "C";

        public override Type DefaultCutter => typeof(Cutters.Drill.CommonDrill);

        public CylindricalShankDrillLatheHolder()
        {
            ValidParameters.Add<ShankDiameter>();

            Parameters.Create<ShankDiameter>(25);
            Parameters.Create<ShankLength>(50);
            // Seed entry that the first Connections read copies ChildConnectionTransforms from;
            // without a "Cutter" key that read cannot succeed.
            connections = new Dictionary<string, Connection>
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
        /// Built anew on each access, the validator with its own provider.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderCylindricalShankDrillLatheHolder(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Rejects every other type, null included, with ArgumentException.
            if (!(other is CylindricalShankDrillLatheHolder))
                throw new ArgumentException("Argument must be CylindricalShankDrillLatheHolder");

            Absorb(other as CylindricalShankDrillLatheHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        /// <summary>
        /// Bottom, maximum and top widths all equal the shank radius, 25 / 2 = 12.5 by default,
        /// overriding the zero widths of DrillLatheHolder.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<ShankDiameter>() / 2;
        }

        public override double GetMaxWidth()
        {
            return Parameters.Get<ShankDiameter>() / 2;
        }

        public override double GetTopWidth()
        {
            return Parameters.Get<ShankDiameter>() / 2;
        }

        public override double GetDepth()
        {
            return Parameters.Get<ShankDiameter>();
        }

        public new CylindricalShankDrillLatheHolder Clone()
        {
            // Starts from constructor defaults that Absorb then overwrites.
            CylindricalShankDrillLatheHolder c = new CylindricalShankDrillLatheHolder();
            c.Absorb(this);
            return c;
        }

        /// <summary>
        /// The cutter sits on the axis at x = 0, z = 0 and y = ShankLength, 50 by default, with no
        /// rotation.
        /// </summary>
        public override IDictionary<string, Connection> Connections => connections =
            new Dictionary<string, Connection>
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        Transform = (
                            new Point(
                                0,
                                Parameters.Get<ShankLength>(),
                                0),
                            0),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                }
            };

        public override bool IsSupported
        {
            get => base.IsSupported;
        }
    }
}
