/*
 * Defines the standard E holder, which holds a C insert. It registers head geometry and functional
 * width parameters with defaults and supplies its own constraint provider and validator. Cloning
 * and absorbing go through the type-checked Absorb path. The cutter mount X is FunctionalWidth
 * minus half the ShankWidth, the same value GetBottomWidth reports, and it is recomputed on every
 * Connections read.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningEHolderStandard : ExternalTurningEHolder, ICloneable<ExternalTurningEHolderStandard>
    {
        public override string Name => Resources.ExternalTurningEHolderStandard;
        public override string Keyword => "TURNING HOLDER E STANDARD";

        public override string ShapeCode => "E";

        public override Type DefaultCutter => typeof(TurningInsertC);

        public ExternalTurningEHolderStandard()
        {
            // Orientation is also added by the E base constructor, which runs first. It is added
            // again here alongside the head parameters.
            ValidParameters.Add<HeadTopAngle>();
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<Orientation>();

            // The defaults are a 35 head length, a 25 head width, a 12.5 functional width and a 60
            // top angle. ShankWidth is not created here.
            Parameters.Create<HeadLength>(35);
            Parameters.Create<HeadWidth>(25);
            Parameters.Create<FunctionalWidth>(12.5);
            Parameters.Create<HeadTopAngle>(60);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);

            // This replaces the base seed with an equivalent origin entry. The Connections getter
            // later copies this entry's ChildConnectionTransforms.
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
        /// <summary>
        /// This matches the mount X below. For example, a ShankWidth of 20 with the default 12.5
        /// functional width gives 12.5 − 10 = 2.5.
        /// </summary>
        public override double GetBottomWidth()
        {
            return this.Parameters.Get<FunctionalWidth>() - this.Parameters.Get<ShankWidth>()/2;
        }


        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningEHolderStandard(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Throws ArgumentException unless the argument is exactly this holder type, so no partial
        /// copy happens.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is ExternalTurningEHolderStandard))
                throw new ArgumentException("Argument must be ExternalTurningEHolderStandard");

            Absorb(other as ExternalTurningEHolderStandard);
        }

        public override LibraryItem CloneAsBase() => Clone();

        /// <summary>
        /// The new instance starts with constructor defaults, and Absorb then overwrites them from
        /// this holder.
        /// </summary>
        public ExternalTurningEHolderStandard Clone()
        {
            var clone = new ExternalTurningEHolderStandard();
            clone.Absorb(this);
            return clone;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // The old "Cutter" entry is read before the new dictionary replaces it, which
                // keeps its child transforms. The rotation is a fixed 30 and does not follow
                // HeadTopAngle. Y sits at TotalLength and Z at half the shank width.
                connections = new Dictionary<string, Connection>()
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            Transform = (
                            new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(),
                                Parameters.Get<ShankWidth>() / 2),
                            30),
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
