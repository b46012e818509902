/*
 * Concrete B-type external turning holder that derives directly from ExternalTurningHolder and
 * defaults to a TurningInsertC cutter. Its constructor sets all of its own defaults, including
 * FunctionalWidth 22, and seeds the "Cutter" connection that the Connections getter later
 * replaces. The mount point and GetBottomWidth both use FunctionalWidth minus half the shank
 * width, so the two stay in step when either parameter changes.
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
    public class ExternalTurningBHolder : ExternalTurningHolder, ICloneable<ExternalTurningBHolder>
    {
        public override string Name => Resources.ExternalTurningBHolder;
        public override string Keyword => "TURNING HOLDER B";
        public override string ShapeCode => "B";

        public override Type DefaultCutter => typeof(TurningInsertC);

        public ExternalTurningBHolder()
            : base()
        {
            ValidParameters.Add<HeadTopAngle>();
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<Orientation>();

            this.Parameters.Create<HeadLength>(25);
            this.Parameters.Create<HeadWidth>(25);
            this.Parameters.Create<HeadTopAngle>(90);
            this.Parameters.Create<FunctionalWidth>(22);
            this.Parameters.Create<Orientation>(EOrientation.Left);

            // The Connections getter reads this seed entry for its child transforms; without it,
            // the first read of Connections throws KeyNotFoundException.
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

        /// <summary>
        /// With the default FunctionalWidth of 22 and a ShankWidth of 16, this gives 22 − 8 = 14;
        /// HeadWidth plays no part in it.
        /// </summary>
        public override double GetBottomWidth() => Parameters.Get<FunctionalWidth>()-(Parameters.Get<ShankWidth>()/2.0);



        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningBHolder(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Only this type or a subclass passes the check; null or any other holder throws
            // ArgumentException before Absorb is called.
            if (other is not ExternalTurningBHolder)
                throw new ArgumentException("Argument must be ExternalTurningBHolder");
            Absorb(other as ExternalTurningBHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        /// <summary>
        /// The fresh instance starts with the constructor defaults and the seed connection, and is
        /// then passed to Absorb with this holder as the source.
        /// </summary>
        public ExternalTurningBHolder Clone()
        {
            ExternalTurningBHolder clone = new ExternalTurningBHolder();
            clone.Absorb(this);
            return clone;
        }

        public override bool IsSupported => base.IsSupported;
        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // Built anew on each read from the current parameters. The x offset matches
                // GetBottomWidth, y is TotalLength, z is half the shank width, and the rotation
                // value is 15 rather than the seed's 0.
                var connection = new Dictionary<string, Connection>()
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0.0, -1.0, 0.0),
                        Transform = (
                        new Geometry.Point(Parameters.Get<FunctionalWidth>()-(Parameters.Get<ShankWidth>()/2.0), Parameters.Get<TotalLength>(0), (Parameters.Get<ShankWidth>()/2.0)),
                                          15.0),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                // Storing the new dictionary means the next read copies child transforms from this
                // entry.
                connections = connection;
                return connection;
            }
        }
    }
}
