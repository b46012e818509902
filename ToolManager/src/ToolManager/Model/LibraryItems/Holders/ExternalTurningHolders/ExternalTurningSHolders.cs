/*
 * Declares the S-family external turning holders: an abstract base and two concrete shapes. The
 * base registers head length, both functional widths and orientation, and sets their defaults.
 * ExternalTurningSHolderR pulls its cutter point in by the radius of an expected round insert.
 * ExternalTurningSHolderStandard measures from FunctionalWidthSecondary instead of
 * FunctionalWidth. Each concrete Connections getter rebuilds the "Cutter" connection from the
 * current parameters, keeps the previous child transforms and stores the result back, so the entry
 * set in the constructor must exist first. Clone builds a default instance and lets Absorb copy
 * this one onto it.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    /// <summary>
    /// Shared base for the S-shape holders. Base constructors run before derived ones, so each
    /// subclass constructor replaces the connections assigned here.
    /// </summary>
    public abstract class ExternalTurningSHolder : ExternalTurningHolder
    {
        public override string Name => Resources.ExternalTurningSHolder;

        public ExternalTurningSHolder()
        {
            ValidParameters.Add<HeadLength>();

            ValidParameters.Add<FunctionalWidth>();

            ValidParameters.Add<FunctionalWidthSecondary>();

            ValidParameters.Add<Orientation>();

            this.Parameters.Create<HeadLength>(55);
            this.Parameters.Create<FunctionalWidth>(32.0);
            this.Parameters.Create<FunctionalWidthSecondary>(16);
            this.Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);

            connections = new Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(0,0,0), -10) } }
            };
        }

        public override bool IsSupported => base.IsSupported;
    }

    public class ExternalTurningSHolderR : ExternalTurningSHolder, ICloneable<ExternalTurningSHolderR>
    {
        public override string Name => Resources.ExternalTurningSHolderR;
        public override string Keyword => "TURNING HOLDER S R";
        public override string ShapeCode => "S1";

        public override Type DefaultCutter => typeof(TurningInsertR);

        /// <summary>
        /// Adds the parameters that only the round-insert variant uses, on top of those registered
        /// by ExternalTurningSHolder.
        /// </summary>
        public ExternalTurningSHolderR()
        {
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<ExpectedInsertDiameter>();
            ValidParameters.Add<HeadTopAngle>();
            this.Parameters.Create<HeadWidth>(30);
            this.Parameters.Create<ExpectedInsertDiameter>(7);
            this.Parameters.Create<HeadTopAngle>(60);

            connections = new Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(0,0,0), -10) } }
            };
        }

        /// <summary>
        /// Each read creates a new provider. ParameterValidator reads this property, so each
        /// validator gets its own provider as well.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningSHolderR(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Only this type or a subclass of it passes. Null fails the is test and throws.
            if (!(other is ExternalTurningSHolderR))
                throw new ArgumentException("Argument must be ExternalTurningSHolderR");

            Absorb(other as ExternalTurningSHolderR);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        /// <summary>
        /// Starts from the default parameters and relies on Absorb to overwrite them with this
        /// holder's state.
        /// </summary>
        public ExternalTurningSHolderR Clone()
        {
            var ret = new ExternalTurningSHolderR();
            ret.Absorb(this);
            return ret;
        }

        public override double GetBottomWidth()
        {
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // Half the expected diameter, so the default of 7 gives a radius of 3.5.
                var radius = Parameters.Get<ExpectedInsertDiameter>() / 2;
                // x is FunctionalWidth less the radius and less half the shank width. With the
                // defaults 32 and 7 and a shank width of 20, x = 32 - 3.5 - 10 = 18.5. y is
                // TotalLength and z is half the shank width.
                var insertConnection = new Point(Parameters.Get<FunctionalWidth>() - radius - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2);

                var newConnections = new Dictionary<string, Connection>
                {
                    {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (insertConnection, -90), ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms }}
                };

                // Written back so the next read can carry ChildConnectionTransforms forward.
                connections = newConnections;

                return newConnections;
            }
        }
    }

    public class ExternalTurningSHolderStandard : ExternalTurningSHolder, ICloneable<ExternalTurningSHolderStandard>
    {
        public override string Name => Resources.ExternalTurningSHolderStandard;

        public override string Keyword => "TURNING HOLDER S STANDARD";

        public override string ShapeCode => "S";

        public override Type DefaultCutter => typeof(TurningInsertS);

        /// <summary>
        /// Adds no parameters of its own and uses the set registered by ExternalTurningSHolder.
        /// </summary>
        public ExternalTurningSHolderStandard()
        {
            connections = new Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(0,0,0), -10) } }
            };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningSHolderStandard(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is ExternalTurningSHolderStandard))
                throw new ArgumentException("Argument must be ExternalTurningSHolderStandard");

            Absorb(other as ExternalTurningSHolderStandard);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public ExternalTurningSHolderStandard Clone()
        {
            var ret = new ExternalTurningSHolderStandard();
            ret.Absorb(this);
            return ret;
        }

        public override double GetBottomWidth()
        {
            // Uses FunctionalWidthSecondary, unlike the R variant. The default of 16 with a shank
            // width of 20 gives 6.
            return Parameters.Get<FunctionalWidthSecondary>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // The x value is the same expression as GetBottomWidth, so the cutter point and
                // the bottom width move together when FunctionalWidthSecondary or ShankWidth
                // changes.
                var newConnections = new Dictionary<string, Connection>
                {
                    {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(Parameters.Get<FunctionalWidthSecondary>() - Parameters.Get<ShankWidth>()/2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>()/2), 0), ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms }}
                };

                connections = newConnections;

                return newConnections;
            }
        }
    }
}
