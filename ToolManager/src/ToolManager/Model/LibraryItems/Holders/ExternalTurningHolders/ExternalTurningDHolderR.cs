/*
 * D-type holder with ShapeCode D1 that defaults to a TurningInsertR cutter. Its geometry mirrors
 * ExternalTurningCHolderR: the cutter sits at the midpoint of FunctionalWidth and
 * FunctionalWidthSecondary, offset by half the shank width, with a rotation value of −90. It keeps
 * the seed connection from the D base, and the getter replaces that entry on each read while
 * passing the child transforms along.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningDHolderR : ExternalTurningDHolder, ICloneable<ExternalTurningDHolderR>
    {
        public override string Name => Resources.ExternalTurningDHolderR;
        public override string Keyword => "TURNING HOLDER D R";
        public override string ShapeCode => "D1";

        public override Type DefaultCutter => typeof(TurningInsertR);

        /// <summary>
        /// There is no explicit base() call, but the D-base constructor still runs first, so
        /// Orientation and HeadLength are registered before these parameters are added.
        /// </summary>
        public ExternalTurningDHolderR()
        {
            ValidParameters.Add<FunctionalWidthSecondary>();
            ValidParameters.Add<CuttingDepthMaximum>();
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<FunctionalWidth>();

            this.Parameters.Create<CuttingDepthMaximum>(22);
            this.Parameters.Create<FunctionalWidthSecondary>(10);
            this.Parameters.Create<FunctionalWidth>(15);
            this.Parameters.Create<HeadWidth>(25);
            // HeadWidth 25 is created here, but neither GetBottomWidth nor the mount point reads
            // it.
            this.Parameters.Create<HeadLength>(33);
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningDHolderR(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (other is not ExternalTurningDHolderR)
                throw new ArgumentException("Argument must be ExternalTurningDHolderR");
            Absorb(other as ExternalTurningDHolderR);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public ExternalTurningDHolderR Clone()
        {
            ExternalTurningDHolderR clone = new ExternalTurningDHolderR();
            clone.Absorb(this);
            return clone;
        }

        /// <summary>
        /// With FunctionalWidth 15 and a ShankWidth of 16, this gives 15 − 8 = 7.
        /// </summary>
        public override double GetBottomWidth() => Parameters.Get<FunctionalWidth>()-(Parameters.Get<ShankWidth>()/2.0);
        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // With the defaults of 15 and 10, z = 2.5, so FunctionalWidth − z = 12.5, the
                // midpoint of the two widths.
                double z = (Parameters.Get<FunctionalWidth>()-Parameters.Get<FunctionalWidthSecondary>())/2.0;
                // With a ShankWidth of 16, pos = (12.5 − 8, TotalLength, 8) = (4.5, TotalLength,
                // 8).
                var pos = new Geometry.Point(Parameters.Get<FunctionalWidth>()-z-Parameters.Get<ShankWidth>()/2.0, Parameters.Get<TotalLength>(0), (Parameters.Get<ShankWidth>()/2.0));
                var connection = new Dictionary<string, Connection>()
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0.0, -1.0, 0.0),
                        Transform = (
                        pos,-90),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                // Storing the result means later reads carry the same child transforms forward.
                connections = connection;
                return connection;
            }
        }
    }
}
