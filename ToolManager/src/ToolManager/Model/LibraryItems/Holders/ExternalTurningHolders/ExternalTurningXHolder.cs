/*
 * Defines the X-shape external turning holder. It registers FunctionalWidth, Orientation and
 * HeadWidth with defaults of 26 and 27, and sets HeadLength to 35. Its cutter connection and
 * GetBottomWidth both start from FunctionalWidth less half ShankWidth, so changing either
 * parameter moves the cutter point and the bottom width together. Connections rebuilds the
 * "Cutter" entry on every read, reuses the stored child transforms and then replaces connections
 * with the new dictionary.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningXHolder : ExternalTurningHolder, ICloneable<ExternalTurningXHolder>
    {
        public override string Name => Resources.ExternalTurningXHolder;
        public override string Keyword => "TURNING HOLDER X";
        public override string ShapeCode => "X";

        public override Type DefaultCutter => typeof(TurningInsertS);

        public ExternalTurningXHolder()
        {
            ValidParameters.Add<FunctionalWidth>();

            ValidParameters.Add<Parameters.Orientation>();

            ValidParameters.Add<HeadWidth>();

            this.Parameters.Create<HeadLength>(35);
            this.Parameters.Create<FunctionalWidth>(26.0);
            this.Parameters.Create<HeadWidth>(27.0);
            this.Parameters.Create<Parameters.Orientation>(Enums.ParameterEnums.EOrientation.Left);

            // The origin and -10 set here last only until the first Connections read, which
            // replaces them and keeps just this entry's child transforms.
            connections = new Dictionary<string, Connection>
            {
                {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(0,0,0), -10) } }
            };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningXHolder(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override double GetBottomWidth()
        {
            // The default of 26 with a shank width of 20 gives 16.
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null also fails this test and throws.
            if (!(other is ExternalTurningXHolder))
                throw new ArgumentException("Argument must be ExternalTurningXHolder");

            Absorb(other as ExternalTurningXHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        /// <summary>
        /// A default instance is created first, so anything Absorb does not copy keeps the
        /// constructor's defaults.
        /// </summary>
        public ExternalTurningXHolder Clone()
        {
            var ret = new ExternalTurningXHolder();
            ret.Absorb(this);
            return ret;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                var newConnections = new Dictionary<string, Connection>
                {
                    {"Cutter", new Connection(this){ Direction = new Model.Geometry.Vector(0, -1, 0), Transform = (new Model.Geometry.Point(Parameters.Get<FunctionalWidth>()- Parameters.Get<ShankWidth>()/2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>()/2), 5), ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms }}
                };

                // Writing the result back lets the next read find connections["Cutter"] and its
                // child transforms.
                connections = newConnections;

                return newConnections;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
