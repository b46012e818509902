/*
 * Defines the G holder variant for round R inserts. It adds secondary functional width, head
 * width, insert diameter and top angle parameters to the G base. It supplies its constraint
 * provider and validator and clones through Absorb. The cutter mount is pulled inward from
 * FunctionalWidth by the insert radius, so it is recomputed from the current
 * ExpectedInsertDiameter on each Connections read.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningGHolderR : ExternalTurningGHolder, ICloneable<ExternalTurningGHolderR>
    {
        public override string Name => Resources.ExternalTurningGHolderR;
        public override string Keyword => "TURNING HOLDER G R";
        public override string ShapeCode => "G1";

        public override Type DefaultCutter => typeof(TurningInsertR);

        public ExternalTurningGHolderR()
        {
            ValidParameters.Add<FunctionalWidthSecondary>();
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<ExpectedInsertDiameter>();
            ValidParameters.Add<HeadTopAngle>();

            // The defaults are a 25 secondary functional width, a 30 head width, a 7 insert
            // diameter and a 60 top angle.
            Parameters.Create<FunctionalWidthSecondary>(25);
            Parameters.Create<HeadWidth>(30);
            Parameters.Create<ExpectedInsertDiameter>(7);
            Parameters.Create<HeadTopAngle>(60);


            // This seed has a −10 rotation. Only its ChildConnectionTransforms survive, because
            // the getter replaces the rotation with −90.
            connections = new Dictionary<string, Connection>()
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        Transform = (new Point(0, 0, 0), -10)
                    }
                }
            };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningGHolderR(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Any argument other than this exact type raises ArgumentException before Absorb runs.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is ExternalTurningGHolderR))
                throw new ArgumentException("Argument must be ExternalTurningGHolderInsertR");

            Absorb(other as ExternalTurningGHolderR);
        }

        public override LibraryItem CloneAsBase() => Clone();

        /// <summary>
        /// The clone is built with defaults, then Absorb copies this holder's state over them.
        /// </summary>
        public ExternalTurningGHolderR Clone()
        {
            var clone = new ExternalTurningGHolderR();
            clone.Absorb(this);
            return clone;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // With the default 7 diameter, the offset is 3.5. The mount X is then 32 − 3.5 −
                // ShankWidth/2.
                var insertRadius = this.Parameters.Get<ExpectedInsertDiameter>() / 2;
                var insertOffset = insertRadius;

                // The existing "Cutter" entry is read before replacement, which keeps its child
                // transforms. The rotation is fixed at −90.
                connections = new Dictionary<string, Connection>()
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            Transform = (
                            new Point(Parameters.Get<FunctionalWidth>() - insertOffset - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2),
                            -90),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                        }
                    }
                };
                return connections;
            }
        }
    }
}
