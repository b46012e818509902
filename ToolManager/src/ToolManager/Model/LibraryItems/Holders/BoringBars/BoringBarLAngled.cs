/*
 * Angled L boring bar, shape code L1, with a TurningInsertV default cutter. On top of the
 * BoringBarL parameters it adds orientation, overall length and maximum radial cutting depth, and
 * creates defaults for all of them. Widths are measured from the shank axis as the shank radius
 * plus a head dimension. The Connections getter rebuilds the cutter seat from the current
 * parameters on each read, tilting it by 60 plus the head top angle while keeping existing child
 * transforms.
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

namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    public class BoringBarLAngled : BoringBarL , ICloneable<BoringBarLAngled>
    {
        public override string Name => Resources.BoringBarLAngled;

        public override string Keyword => "BORING BAR L ANGLED";

        public override string ShapeCode => "L1";

        public override Type DefaultCutter => typeof(TurningInsertV);

        public BoringBarLAngled()
        {
            ValidParameters.Add<Orientation>();
            ValidParameters.Add<OverallLength>();
            ValidParameters.Add<CuttingDepthRadialMaximum>();

            Parameters.Create<ShankLength>(165);
            Parameters.Create<ShankDiameter>(24);
            Parameters.Create<UpperHeadWidth>(10);
            Parameters.Create<Orientation>(EOrientation.Left);
            Parameters.Create<HeadLength>(26);
            Parameters.Create<FunctionalWidth>(22);
            Parameters.Create<CuttingDepthRadialMaximum>(13);
            Parameters.Create<OverallLength>(202.9);
            Parameters.Create<HeadTopAngle>(35);


            // Replaces the seed built by BoringBarL with an equal one; the first Connections read
            // needs the "Cutter" key to exist.
            connections = new System.Collections.Generic.Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this) {Direction = new Vector(0,-1,0), Transform = (new Point(0, 0, 0), 0)}}
            };
        }

        /// <summary>
        /// New provider and validator on each access.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderBoringBarLAngled(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Any other type, or null, throws ArgumentException.
            if (!(other is BoringBarLAngled))
                throw new ArgumentException("Argument must be BoringBarLAngled");

            Absorb(other as BoringBarLAngled);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public new BoringBarLAngled Clone()
        {
            // Constructor defaults are created first, and Absorb overwrites them with this item's
            // state.
            BoringBarLAngled c = new BoringBarLAngled();
            c.Absorb(this);
            return c;
        }

        /// <summary>
        /// Shank radius plus the maximum radial cutting depth: with defaults, 24 / 2 + 13 = 25.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<ShankDiameter>() / 2 + Parameters.Get<CuttingDepthRadialMaximum>();
        }

        /// <summary>
        /// Shank radius plus functional width: with defaults, 12 + 22 = 34.
        /// </summary>
        public override double GetMaxWidth()
        {
            return Parameters.Get<ShankDiameter>() / 2 + Parameters.Get<FunctionalWidth>();
        }

        /// <summary>
        /// The y expression reduces to ShankLength + HeadLength, so OverallLength cancels: defaults
        /// give 202.9 - (202.9 - 165 - 26) = 191. The point is (22, 191, 12) and the angle is -(60
        /// + 35) = -95.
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
                                Parameters.Get<OverallLength>() - (Parameters.Get<OverallLength>() - Parameters.Get<ShankLength>() - Parameters.Get<HeadLength>()),
                                Parameters.Get<ShankDiameter>() / 2),
                            -(60 + Parameters.Get<HeadTopAngle>()))
                    }
                }
            };

        public override bool IsSupported
        {
            get => base.IsSupported;
        }
    }
}
