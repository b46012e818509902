/*
 * Declares the T-family external turning holders: an abstract base and two concrete shapes. The
 * base registers FunctionalWidth and Orientation and returns 0 as the bottom width, which both
 * concrete shapes override. Both concrete classes place the cutter at FunctionalWidth less half
 * ShankWidth in x, TotalLength in y and half the shank width in z. They differ in the second
 * transform value and in their extra parameters. Each Connections getter builds a fresh "Cutter"
 * connection, carries over the stored child transforms and writes the result back into
 * connections. ExternalTurningTHolderStandard also sets TotalLength in ComputeMetaParameter,
 * taking the larger of a tan(60°) projection of FunctionalWidth and the head length, each added to
 * the shank length.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    /// <summary>
    /// Base for the T-shape holders. Its constructor runs before a subclass's, so a subclass's
    /// Create&lt;HeadLength&gt; call comes after the 50 set here.
    /// </summary>
    public abstract class ExternalTurningTHolder : ExternalTurningHolder
    {
        public override string Name => Resources.ExternalTurningTHolder;

        public ExternalTurningTHolder()
        {
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<Parameters.Orientation>();

            this.Parameters.Create<HeadLength>(50);
            this.Parameters.Create<Orientation>(Enums.ParameterEnums.EOrientation.Left);

            connections = new Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(0,0,0), 0) } },
            };
        }

        /// <summary>
        /// Returns 0 whatever the parameters are. Both concrete T holders override this.
        /// </summary>
        public override double GetBottomWidth()
        {
            return 0f;
        }

        public override bool IsSupported => base.IsSupported;
    }

    public class ExternalTurningTHolderSlanted : ExternalTurningTHolder, ICloneable<ExternalTurningTHolderSlanted>
    {
        public override string Name => Resources.ExternalTurningTHolderSlanted;

        public override string Keyword => "TURNING HOLDER T SLANTED";

        public override string ShapeCode => "T1";

        public override Type DefaultCutter => typeof(TurningInsertV);

        public ExternalTurningTHolderSlanted()
        {
            // Adds UpperHeadWidth, which the standard T holder does not register.
            ValidParameters.Add<UpperHeadWidth>();

            ValidParameters.Add<Parameters.Orientation>();

            this.Parameters.Create<HeadLength>(40);
            this.Parameters.Create<FunctionalWidth>(32.0);
            this.Parameters.Create<UpperHeadWidth>(32);
            this.Parameters.Create<Parameters.Orientation>(Enums.ParameterEnums.EOrientation.Left);

            connections = new Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(0,0,0), -10) } }
            };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningTHolderSlanted(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Same formula as the standard T holder. The default FunctionalWidth of 32 with a shank
        /// width of 20 gives 22.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // A null or differently typed item throws before Absorb runs.
            if (!(other is ExternalTurningTHolderSlanted))
                throw new ArgumentException("Argument must be ExternalTurningTHolderSlanted");

            Absorb(other as ExternalTurningTHolderSlanted);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        /// <summary>
        /// Absorb copies this holder onto a freshly constructed default instance.
        /// </summary>
        public ExternalTurningTHolderSlanted Clone()
        {
            var ret = new ExternalTurningTHolderSlanted();
            ret.Absorb(this);
            return ret;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // Rebuilt from the current parameters on every read. The slanted variant uses
                // -27.5 as the second transform value, where the standard variant uses 30.
                var newConnections = new Dictionary<string, Connection>
                {
                    {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>()/2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>()/2), -27.5), ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms }}
                };

                // Written back so later reads keep the same ChildConnectionTransforms.
                connections = newConnections;

                return newConnections;
            }
        }

        public override bool IsSupported => base.IsSupported;

    }

    public class ExternalTurningTHolderStandard : ExternalTurningTHolder, ICloneable<ExternalTurningTHolderStandard>
    {
        public override string Name => Resources.ExternalTurningTHolderStandard;

        public override string Keyword => "TURNING HOLDER T STANDARD";

        public override string ShapeCode => "T";

        public override Type DefaultCutter => typeof(TurningInsertT);

        public ExternalTurningTHolderStandard()
        {
            ValidParameters.Add<HeadWidth>();

            ValidParameters.Add<Parameters.Orientation>();

            this.Parameters.Create<HeadLength>(25);
            this.Parameters.Create<FunctionalWidth>(22.0);
            this.Parameters.Create<HeadWidth>(30);
            this.Parameters.Create<Parameters.Orientation>(Enums.ParameterEnums.EOrientation.Left);

            // This entry reads FunctionalWidth and TotalLength during construction, but the first
            // Connections read still replaces it and keeps only its child transforms.
            connections = new Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(Parameters.Get<FunctionalWidth>(), Parameters.Get<TotalLength>(), 0), -10) } }
            };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningTHolderStandard(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is ExternalTurningTHolderStandard))
                throw new ArgumentException("Argument must be ExternalTurningTHolderStandard");

            Absorb(other as ExternalTurningTHolderStandard);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public ExternalTurningTHolderStandard Clone()
        {
            var ret = new ExternalTurningTHolderStandard();
            ret.Absorb(this);
            return ret;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // x here subtracts half the shank width and z is half the shank width. The point
                // therefore differs from the constructor's point, which is (FunctionalWidth,
                // TotalLength, 0).
                var newConnections = new Dictionary<string, Connection>
                {
                    {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(Parameters.Get<FunctionalWidth>()- Parameters.Get<ShankWidth>()/2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>()/2), 30), ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms }}
                };

                connections = newConnections;

                return newConnections;
            }
        }

        public override double GetBottomWidth()
        {
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        /// <summary>
        /// Sets TotalLength to the larger of two candidate lengths. Any other parameter type throws
        /// ArgumentException.
        /// </summary>
        protected override void ComputeMetaParameter(Parameter param)
        {
            // Holds HeadLength, which is added to the shank length below.
            double totalLength = Parameters.Get<HeadLength>();

            var shankLength = Parameters.Get<ShankLength>();

            var functionalWidth = Parameters.Get<FunctionalWidth>();

            // tan(PI/3) is about 1.732, so the default FunctionalWidth of 22 adds about 38.1 to
            // the shank length.
            var originFunctionalWidth = Math.Tan(Math.PI / 3) * functionalWidth + shankLength;

            var potentialTotal = shankLength + totalLength;

            // Example: a shank length of 100 gives 138.1 against 100 + 25 = 125, so 138.1 wins.
            // The head length only decides once it exceeds about 1.732 times FunctionalWidth.
            var computedTotal = Math.Max(originFunctionalWidth, potentialTotal);

            if (param is TotalLength total)
                total.Value = computedTotal;
            else
                throw new ArgumentException("Parameter type not recognized");
        }

        public override bool IsSupported => base.IsSupported;
    }
}
