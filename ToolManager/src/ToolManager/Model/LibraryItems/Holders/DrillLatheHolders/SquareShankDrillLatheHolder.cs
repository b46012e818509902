/*
 * Drill lathe holder with a square shank, shape code S, defaulting to a CommonDrill cutter. The
 * constructor adds the shank width parameter, creates defaults of 25 for width and 50 for length,
 * and seeds a placeholder "Cutter" connection. Widths are half the shank width and the depth is
 * the full shank width. On every read, the Connections getter rebuilds the cutter seat centred at
 * the end of the shank and keeps child transforms.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.Holder.DrillLatheHolders;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.DrillLatheHolders
{
    public class SquareShankDrillLatheHolder : DrillLatheHolder, ICloneable<SquareShankDrillLatheHolder>
    {
        public override string Name => Resources.SquareShankDrillLatheHolder;
        public override string Keyword => "DRILL LATHE HOLDER SQUARE";
        public override string ShapeCode => "S";

        public override Type DefaultCutter => typeof(Cutters.Drill.CommonDrill);

        public SquareShankDrillLatheHolder()
        {
            ValidParameters.Add<ShankWidth>();

            Parameters.Create<ShankWidth>(25);
            Parameters.Create<ShankLength>(50);
            // Seed entry needed by the first Connections read, which copies
            // ChildConnectionTransforms from the "Cutter" key.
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
        /// Fresh objects on every access.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderSquareShankDrillLatheHolder(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Any other type, or null, throws ArgumentException.
            if (!(other is SquareShankDrillLatheHolder))
                throw new ArgumentException("Argument must be SquareShankDrillLatheHolder");

            Absorb(other as SquareShankDrillLatheHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        /// <summary>
        /// Half the shank width, 12.5 by default. Maximum and top width use the same value,
        /// replacing the base zeros.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<ShankWidth>() / 2;
        }

        public override double GetMaxWidth()
        {
            return Parameters.Get<ShankWidth>() / 2;
        }

        public override double GetTopWidth()
        {
            return Parameters.Get<ShankWidth>() / 2;
        }

        public override double GetDepth()
        {
            return Parameters.Get<ShankWidth>();
        }

        public new SquareShankDrillLatheHolder Clone()
        {
            // Absorb overwrites the constructor defaults from this item.
            SquareShankDrillLatheHolder c = new SquareShankDrillLatheHolder();
            c.Absorb(this);
            return c;
        }

        /// <summary>
        /// Cutter at (0, ShankLength, 0) with angle 0, which is (0, 50, 0) by default.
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
