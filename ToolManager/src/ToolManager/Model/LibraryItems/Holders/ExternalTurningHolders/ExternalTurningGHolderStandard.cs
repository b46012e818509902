/*
 * Defines the standard G holder, which holds a C insert. It adds upper head width and top angle to
 * the G base and supplies its own constraint and validation objects. The cutter mount sits at
 * FunctionalWidth minus half the ShankWidth, matching the base GetBottomWidth, with no rotation.
 * It is rebuilt on each Connections read while keeping the child transforms of the previous
 * "Cutter" entry.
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
    public class ExternalTurningGHolderStandard : ExternalTurningGHolder, ICloneable<ExternalTurningGHolderStandard>
    {
        public override string Name => Resources.ExternalTurningGHolderStandard;
        public override string Keyword => "TURNING HOLDER G STANDARD";
        public override string ShapeCode => "G";

        public override Type DefaultCutter => typeof(TurningInsertC);

        public ExternalTurningGHolderStandard()
        {
            ValidParameters.Add<HeadTopAngle>();
            ValidParameters.Add<UpperHeadWidth>();

            // The defaults are a 24 upper head width and a 60 top angle. Neither affects the mount
            // position below.
            Parameters.Create<UpperHeadWidth>(24);
            Parameters.Create<HeadTopAngle>(60);

            // This seed supplies the "Cutter" key whose ChildConnectionTransforms the getter
            // copies on first read.
            connections = new Dictionary<string, Connection>()
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        Transform = (new Point(0, 0, 0), 0)
                    }
                }
            };
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningGHolderStandard(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Throws ArgumentException unless the argument is this exact holder type.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is ExternalTurningGHolderStandard))
                throw new ArgumentException("Argument must be ExternalTurningGHolderStandard");

            Absorb(other as ExternalTurningGHolderStandard);
        }

        public override LibraryItem CloneAsBase() => Clone();

        /// <summary>
        /// Starts from defaults and copies this holder's state through Absorb.
        /// </summary>
        public ExternalTurningGHolderStandard Clone()
        {
            var clone = new ExternalTurningGHolderStandard();
            clone.Absorb(this);
            return clone;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // With the default 32 functional width and a ShankWidth of 20, X is 22. The
                // rotation stays 0 whatever HeadTopAngle is.
                connections = new Dictionary<string, Connection>()
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            Transform = (
                            new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(),
                                Parameters.Get<ShankWidth>() / 2),
                            0),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                        }
                    }
                };
                return connections;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
