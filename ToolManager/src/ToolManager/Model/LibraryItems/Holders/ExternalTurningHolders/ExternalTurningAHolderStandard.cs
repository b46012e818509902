/*
 * Concrete A-standard external turning holder that defaults to a TurningInsertD cutter. Its
 * constructor adds head width, head top angle and orientation defaults on top of the A-base setup.
 * The Connections getter recomputes the cutter mount point from the current parameters on every
 * read and stores the result back into the inherited connections field. Clone and AbsorbAsBase
 * both go through Absorb, so a clone is a fresh default instance passed to Absorb with the source.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningAHolderStandard : ExternalTurningAHolder, ICloneable<ExternalTurningAHolderStandard>
    {
        public override string Name => Resources.ExternalTurningAHolderStandard;

        public override string Keyword => "TURNING HOLDER A STANDARD";
        public override string ShapeCode => "A";

        public override Type DefaultCutter => typeof(TurningInsertD);

        /// <summary>
        /// The base constructor runs first, so HeadLength and Orientation are created there and
        /// then again here, with the calls here coming last.
        /// </summary>
        public ExternalTurningAHolderStandard()
            : base()
        {
            ValidParameters.Add<HeadTopAngle>();
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<Orientation>();

            this.Parameters.Create<HeadLength>(50);
            this.Parameters.Create<HeadWidth>(25);
            this.Parameters.Create<HeadTopAngle>(80);
            this.Parameters.Create<Orientation>(EOrientation.Left);
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningAHolderStandard(this);
        /// <summary>
        /// Each read builds a new validator around a new constraint provider, so neither is kept
        /// between reads.
        /// </summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);



        public override void AbsorbAsBase(LibraryItem other)
        {
            // A null argument also fails the is-not test, so it throws ArgumentException here
            // rather than reaching Absorb.
            if (other is not ExternalTurningAHolderStandard)
                throw new ArgumentException("Argument must be ExternalTurningAHolderStandard");
            Absorb(other as ExternalTurningAHolderStandard);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public ExternalTurningAHolderStandard Clone()
        {
            ExternalTurningAHolderStandard clone = new ExternalTurningAHolderStandard();
            clone.Absorb(this);
            return clone;
        }

        /// <summary>
        /// HeadWidth minus half the ShankWidth; for example, HeadWidth 25 and ShankWidth 16 give 25
        /// − 8 = 17.
        /// </summary>
        public override double GetBottomWidth() => Parameters.Get<HeadWidth>(0) - (Parameters.Get<ShankWidth>()/2.0);

        public override bool IsSupported => base.IsSupported;
        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // The x offset repeats GetBottomWidth, y sits at TotalLength and z at half the
                // shank width; ChildConnectionTransforms is taken from the previous "Cutter" entry
                // so transforms already attached survive the rebuild.
                var connection = new Dictionary<string, Connection>()
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0.0, -1.0, 0.0),
                        Transform = (
                        new Geometry.Point(Parameters.Get<HeadWidth>(0)-(Parameters.Get<ShankWidth>()/2.0), Parameters.Get<TotalLength>(0), (Parameters.Get<ShankWidth>()/2.0)),
                        0
                        ),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                connections = connection;
                return connection;
            }
        }
    }
}
