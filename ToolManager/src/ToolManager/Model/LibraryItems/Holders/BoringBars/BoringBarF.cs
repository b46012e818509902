/*
 * Boring bar of shape code F with a TurningInsertC default cutter. The constructor adds head-angle
 * and head-width parameters, creates default values and seeds a zero "Cutter" connection. On every
 * read, the Connections getter rebuilds that connection from the current parameters, placing the
 * cutter at the end of the head offset sideways by the head width, and keeps the child transforms
 * already attached. Cloning goes through a fresh instance whose defaults Absorb then overwrites.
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
    public class BoringBarF : BoringBar, ICloneable<BoringBarF>
    {
        public override string Name => Resources.BoringBarF;

        public override string Keyword => "BORING BAR F";

        public override string ShapeCode => "F";

        public override Type DefaultCutter => typeof(TurningInsertC);

        public BoringBarF()
        {
            ValidParameters.Add<HeadTopAngle>();
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<UpperHeadWidth>();
            ValidParameters.Add<Orientation>();

            Parameters.Create<ShankLength>(225);
            Parameters.Create<ShankDiameter>(20);
            Parameters.Create<HeadLength>(25);
            Parameters.Create<HeadWidth>(26);
            Parameters.Create<UpperHeadWidth>(20);
            Parameters.Create<HeadTopAngle>(90);
            Parameters.Create<Orientation>(EOrientation.Left);


            // Placeholder entry so the first Connections read finds a "Cutter" key to copy
            // ChildConnectionTransforms from. Its zero point and angle are replaced on that read.
            connections = new System.Collections.Generic.Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this) {Direction = new Vector(0,-1,0), Transform = (new Point(0, 0, 0), 0)}}
            };
        }

        /// <summary>
        /// Both properties build new objects on every access, and the validator gets its own fresh
        /// constraint provider.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderBoringBarF(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Any other type, or null, throws ArgumentException before Absorb is reached.
            if (!(other is BoringBarF))
                throw new ArgumentException("Argument must be BoringBarF");

            Absorb(other as BoringBarF);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        /// <summary>
        /// Head width measured from the shank axis: with defaults, 26 - 20 / 2 = 16.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<HeadWidth>() - Parameters.Get<ShankDiameter>() / 2;
        }

        public new BoringBarF Clone()
        {
            BoringBarF c = new BoringBarF();
            c.Absorb(this);
            return c;
        }

        /// <summary>
        /// With defaults the cutter point is (26 - 10, 25 + 225, 10) = (16, 250, 10), and the angle
        /// is HeadTopAngle - 90 = 0. The new map replaces the field, so later reads always start
        /// from the last built entry.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, Connection> Connections => connections =
            new System.Collections.Generic.Dictionary<string, Connection>
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        Transform = (
                            new Point(
                                Parameters.Get<HeadWidth>() - Parameters.Get<ShankDiameter>() / 2,
                                Parameters.Get<HeadLength>() + Parameters.Get<ShankLength>(),
                                Parameters.Get<ShankDiameter>() / 2),
                            Parameters.Get<HeadTopAngle>() - 90),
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
