/*
 * Defines the R-shape external turning holder. Its constructor registers the parameters this shape
 * accepts, sets their default values and adds a "Cutter" connection. The rest of the class derives
 * geometry from those parameters. The Connections getter rebuilds that connection from
 * FunctionalWidth, ShankWidth and TotalLength on every read and stores it back, which carries the
 * earlier entry's ChildConnectionTransforms forward. Clone starts from a new default instance that
 * Absorb then overwrites.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningRHolder : ExternalTurningHolder, ICloneable<ExternalTurningRHolder>
    {
        public override string Name => Resources.ExternalTurningRHolder;
        public override string Keyword => "TURNING HOLDER R";
        public override string ShapeCode => "R";

        public override Type DefaultCutter => typeof(TurningInsertC);

        public ExternalTurningRHolder()
        {
            ValidParameters.Add<HeadTopAngle>();
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<UpperHeadWidth>();
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<Orientation>();

            this.Parameters.Create<HeadLength>(28.0);
            this.Parameters.Create<FunctionalWidth>(29.0);
            this.Parameters.Create<HeadWidth>(32.0);
            this.Parameters.Create<UpperHeadWidth>(19);
            this.Parameters.Create<HeadTopAngle>(90.0);
            this.Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);

            // The "Cutter" entry must exist before Connections is first read, because the getter
            // copies its ChildConnectionTransforms. The origin point and -10 set here last only
            // until that read.
            connections = new Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(0,0,0), -10) } }
            };
        }

        public override double GetBottomWidth()
        {
            // Division binds first, so this is FunctionalWidth minus half of ShankWidth. For
            // example, 29 and 20 give 19.
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningRHolder(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // The is test is false for null as well, so a null argument also throws
            // ArgumentException and never reaches Absorb.
            if (!(other is ExternalTurningRHolder))
                throw new ArgumentException("Argument must be ExternalTurningRHolder");

            Absorb(other as ExternalTurningRHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public ExternalTurningRHolder Clone()
        {
            var ret = new ExternalTurningRHolder();
            ret.Absorb(this);
            return ret;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // A new dictionary is built on every read, so a caller holding an earlier result
                // keeps the old position after a parameter changes.
                var newConnections = new Dictionary<string, Connection>
                {
                    {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>()/2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>()/2), 15), ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms }}
                };

                // Storing the result back lets the next read find connections["Cutter"] and keep
                // its child transforms chained.
                connections = newConnections;

                return newConnections;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
