/*
 * Boring bar of shape code K with a TurningInsertS default cutter, whose cutter seat is tilted by
 * a fixed 15. The constructor adds functional width, head width and expected cutting-edge length
 * to the valid parameters, creates defaults and seeds a "Cutter" connection. The Connections
 * getter rebuilds that connection on each read from the current values and keeps its child
 * transforms. Bottom and maximum widths are taken from FunctionalWidth rather than the base
 * shank-and-head rule.
 */
using System;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.Holder;
using ToolManager.Properties;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    public class BoringBarK : BoringBar, ICloneable<BoringBarK>
    {
        public override string Name => Resources.BoringBarK;

        public override string Keyword => "BORING BAR K";

        public override string ShapeCode => "K";

        public override Type DefaultCutter => typeof(TurningInsertS);

        public BoringBarK()
        {
            ValidParameters.Add<Orientation>();
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<UpperHeadWidth>();
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<ExpectedCuttingEdgeLength>();

            Parameters.Create<ShankLength>(165);
            Parameters.Create<ExpectedCuttingEdgeLength>(9);
            Parameters.Create<ShankDiameter>(26);
            Parameters.Create<HeadLength>(35);
            Parameters.Create<Orientation>(EOrientation.Left);
            Parameters.Create<FunctionalWidth>(17);
            Parameters.Create<UpperHeadWidth>(20);
            Parameters.Create<HeadWidth>(27);
            // Seed entry that the first Connections read copies ChildConnectionTransforms from;
            // without a "Cutter" key that read cannot succeed.
            connections = new System.Collections.Generic.Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this) {Direction = new Vector(0,-1,0), Transform = (new Point(0, 0, 0), 0)}}
            };
        }

        /// <summary>
        /// New provider and validator objects on every access, each validator with its own
        /// provider.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderBoringBarK(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);
        public override void AbsorbAsBase(LibraryItem other)
        {
            // Non-BoringBarK input, including null, throws ArgumentException.
            if (!(other is BoringBarK))
                throw new ArgumentException("Argument must be BoringBarK");

            Absorb(other as BoringBarK);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public new BoringBarK Clone()
        {
            // Fresh instance with constructor defaults, which Absorb then overwrites from this
            // item.
            BoringBarK c = new BoringBarK();
            c.Absorb(this);
            return c;
        }

        public override double GetBottomWidth()
        {
            // Subtracts the sideways reach of the cutting edge at 15 (passed through ToRad) from
            // the functional width. With defaults, cos 15 × 9 ≈ 8.69, so the result is 17 - 8.69 ≈
            // 8.31.
            double expectedCuttingEdgeLength = Parameters.Get<ExpectedCuttingEdgeLength>();
            double expectedMaximalHorizontalOffsetInWidth = Math.Cos(15d.ToRad()) * expectedCuttingEdgeLength;
            return Parameters.Get<FunctionalWidth>() - expectedMaximalHorizontalOffsetInWidth;
        }

        /// <summary>
        /// Replaces the base rule with the functional width itself, 17 by default, without
        /// subtracting the shank radius.
        /// </summary>
        public override double GetMaxWidth()
        {
            return Parameters.Get<FunctionalWidth>();
        }

        /// <summary>
        /// Point x is the functional width, y is shank plus head length pulled back by the edge's
        /// 15 rise, and z is the shank radius. Defaults give (17, 200 - 2.33 ≈ 197.67, 13) with
        /// angle -15.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, Connection> Connections =>
            connections =
            new System.Collections.Generic.Dictionary<string, Connection>
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms,
                        Transform = (
                            new Point(
                                Parameters.Get<FunctionalWidth>(),
                                Parameters.Get<ShankLength>() + Parameters.Get<HeadLength>() - Math.Sin(15d.ToRad()) *
                                Parameters.Get<ExpectedCuttingEdgeLength>(),
                                Parameters.Get<ShankDiameter>() / 2),
                            -15)
                    }
                }
            };

        public override bool IsSupported
        {
            get => base.IsSupported;
        }
    }
}
