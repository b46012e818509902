/*
 * Standard D-type holder with ShapeCode D that defaults to a TurningInsertC cutter. Its
 * constructor adds head top angle, head width and functional width defaults, then reseeds the
 * "Cutter" connection with a rotation value of 45 instead of the base's 0. The Connections getter
 * and GetBottomWidth both offset by FunctionalWidth minus half the shank width. The getter stores
 * each rebuilt dictionary back into connections.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningDHolderStandard : ExternalTurningDHolder, ICloneable<ExternalTurningDHolderStandard>
    {
        public override string Name => Resources.ExternalTurningDHolderStandard;

        public override string Keyword => "TURNING HOLDER D STANDARD";
        public override string ShapeCode => "D";

        public override Type DefaultCutter => typeof(TurningInsertC);

        /// <summary>
        /// The D base already adds HeadLength to ValidParameters, so only the other three
        /// parameters are added here.
        /// </summary>
        public ExternalTurningDHolderStandard()
            : base()
        {
            ValidParameters.Add<HeadTopAngle>();
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<FunctionalWidth>();

            this.Parameters.Create<HeadTopAngle>(90);
            this.Parameters.Create<FunctionalWidth>(15);
            this.Parameters.Create<HeadWidth>(25);
            this.Parameters.Create<HeadLength>(33);

            // Replaces the base seed. Only its ChildConnectionTransforms are read later, so the 45
            // here does not reach the getter's result, which sets 45 itself.
            connections = new Dictionary<string, Connection>()
            {
                ["Cutter"] = new Connection(this)
                {
                    Direction = new Geometry.Vector(0.0, -1.0, 0.0),
                    Transform = (
                    new Geometry.Point(0, 0, 0),
                    45.0
                    )
                }
            };
        }
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningDHolderStandard(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (other is not ExternalTurningDHolderStandard)
                throw new ArgumentException("Argument must be ExternalTurningDHolderStandard");
            Absorb(other as ExternalTurningDHolderStandard);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public ExternalTurningDHolderStandard Clone()
        {
            ExternalTurningDHolderStandard clone = new ExternalTurningDHolderStandard();
            clone.Absorb(this);
            return clone;
        }

        /// <summary>
        /// With FunctionalWidth 15 and ShankWidth 16, this gives 15 − 8 = 7; HeadWidth and
        /// HeadTopAngle play no part in it.
        /// </summary>
        public override double GetBottomWidth() => Parameters.Get<FunctionalWidth>()-(Parameters.Get<ShankWidth>()/2.0);
        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // Rebuilt from the current parameters on each read; with FunctionalWidth 15 and
                // ShankWidth 16, the point is (7, TotalLength, 8).
                var connection = new Dictionary<string, Connection>()
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0.0, -1.0, 0.0),
                        Transform = (
                        new Geometry.Point(Parameters.Get<FunctionalWidth>()-(Parameters.Get<ShankWidth>()/2.0), Parameters.Get<TotalLength>(0), (Parameters.Get<ShankWidth>()/2.0)),
                                          45.0),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                // Later reads copy ChildConnectionTransforms from this stored entry.
                connections = connection;
                return connection;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
