/*
 * Defines the V-shape external turning holder. It registers FunctionalWidth and Orientation and
 * sets HeadLength to 45 and FunctionalWidth to 12.8. The Connections getter places the cutter at
 * FunctionalWidth less half ShankWidth in x, TotalLength in y and half the shank width in z, with
 * 17.5 as the second transform value. It writes the new dictionary back so that
 * ChildConnectionTransforms carry across reads. GetBottomWidth uses the same x expression, so the
 * two stay consistent.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningVHolder : ExternalTurningHolder, ICloneable<ExternalTurningVHolder>
    {
        public override string Name => Resources.ExternalTurningVHolder;

        public override string Keyword => "TURNING HOLDER V";

        public override string ShapeCode => "V";

        public override Type DefaultCutter => typeof(TurningInsertV);

        public ExternalTurningVHolder()
        {
            ValidParameters.Add<FunctionalWidth>();

            ValidParameters.Add<Parameters.Orientation>();

            this.Parameters.Create<HeadLength>(45);
            this.Parameters.Create<FunctionalWidth>(12.8);
            this.Parameters.Create<Parameters.Orientation>(Enums.ParameterEnums.EOrientation.Left);

            // The first Connections read replaces this entry, but the entry must exist because
            // that read looks up connections["Cutter"].
            connections = new Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(0,0,0), 0) } }
            };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningVHolder(this);

        /// <summary>
        /// ParameterValidator reads ConstraintProvider, so every validator gets a newly created
        /// provider.
        /// </summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null fails the is test as well, so it throws ArgumentException.
            if (!(other is ExternalTurningVHolder))
                throw new ArgumentException("Argument must be ExternalTurningVHolder");

            Absorb(other as ExternalTurningVHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public ExternalTurningVHolder Clone()
        {
            var ret = new ExternalTurningVHolder();
            ret.Absorb(this);
            return ret;
        }

        public override double GetBottomWidth()
        {
            // The default of 12.8 with a shank width of 20 gives 2.8.
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override bool IsSupported => base.IsSupported;

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                var newConnections = new Dictionary<string, Connection>
                {
                    {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>()/2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>()/2), 17.5), ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms }}
                };

                // Keeps the latest connection so its child transforms survive to the next read.
                connections = newConnections;

                return newConnections;
            }
        }
    }
}
