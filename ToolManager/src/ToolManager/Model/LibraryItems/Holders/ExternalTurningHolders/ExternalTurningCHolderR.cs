/*
 * C-type holder with ShapeCode C1 that defaults to a TurningInsertR cutter. Its constructor adds
 * head width, maximum cutting depth and two functional widths to the C-base setup, then reseeds
 * the "Cutter" connection. The Connections getter places the cutter at the midpoint of the two
 * functional widths, offset by half the shank width. On each read it replaces the stored
 * connections field and carries the child transforms over.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningCHolderR : ExternalTurningCHolder, ICloneable<ExternalTurningCHolderR>
    {
        public override string Name => Resources.ExternalTurningCHolderR;
        public override string Keyword => "TURNING HOLDER C R";
        public override string ShapeCode => "C1";

        public override Type DefaultCutter => typeof(TurningInsertR);

        /// <summary>
        /// This runs after the C-base constructor, so Orientation is already registered and
        /// created; the ShankWidth of 25 set here is used by both GetBottomWidth and the mount
        /// point.
        /// </summary>
        public ExternalTurningCHolderR()
            : base()
        {
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<CuttingDepthMaximum>();
            ValidParameters.Add<FunctionalWidthSecondary>();
            ValidParameters.Add<FunctionalWidth>();

            this.Parameters.Create<HeadLength>(30);
            this.Parameters.Create<ShankWidth>(25);
            this.Parameters.Create<HeadWidth>(25);
            this.Parameters.Create<CuttingDepthMaximum>(25);
            this.Parameters.Create<FunctionalWidth>(15);
            this.Parameters.Create<FunctionalWidthSecondary>(10);

            // Replaces the seed already set by the base constructor with an equivalent zero entry.
            connections = new Dictionary<string, Connection>()
            {
                ["Cutter"] = new Connection(this)
                {
                    Direction = new Geometry.Vector(0.0, -1.0, 0.0),
                    Transform = (
                    new Geometry.Point(0, 0, 0),
                    0
                    )
                }
            };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningCHolderR(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (other is not ExternalTurningCHolderR)
                throw new ArgumentException("Argument must be ExternalTurningCHolderR");
            Absorb(other as ExternalTurningCHolderR);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public ExternalTurningCHolderR Clone()
        {
            ExternalTurningCHolderR clone = new ExternalTurningCHolderR();
            clone.Absorb(this);
            return clone;
        }

        /// <summary>
        /// Replaces the base's half-shank result; with the defaults HeadWidth 25 and ShankWidth 25,
        /// it gives 25 − 12.5 = 12.5.
        /// </summary>
        public override double GetBottomWidth() =>  Parameters.Get<HeadWidth>(0) - (Parameters.Get<ShankWidth>()/2.0);
        public override bool IsSupported => base.IsSupported;
        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // Half the gap between the two functional widths: (15 − 10) / 2 = 2.5 with the
                // defaults, so FunctionalWidth − z is their midpoint, 12.5.
                double z = (Parameters.Get<FunctionalWidth>()-Parameters.Get<FunctionalWidthSecondary>())/2.0;
                // With the defaults, x = 15 − 2.5 − 12.5 = 0, y is TotalLength and z is 12.5; the
                // rotation value is −90.
                var connection = new Dictionary<string, Connection>()
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0.0, -1.0, 0.0),
                        Transform = (
                        new Geometry.Point(Parameters.Get<FunctionalWidth>()-z-Parameters.Get<ShankWidth>()/2.0, Parameters.Get<TotalLength>(0), (Parameters.Get<ShankWidth>()/2.0)),
                                          -90),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                // The new dictionary replaces the field, so the next read copies child transforms
                // from this entry rather than from the constructor seed.
                connections = connection;
                return connection;
            }
        }
    }
}
