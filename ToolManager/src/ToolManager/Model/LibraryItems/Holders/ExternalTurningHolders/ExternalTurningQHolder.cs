/*
 * Defines the Q external turning holder, which derives straight from ExternalTurningHolder and so
 * registers UpperHeadWidth, FunctionalWidth and Orientation itself. The constructor seeds head,
 * width and orientation defaults and a placeholder Cutter connection. The Connections getter
 * recomputes that connection from current FunctionalWidth, ShankWidth and TotalLength at a -17.5
 * angle, carries over the previous ChildConnectionTransforms and stores the result. Cloning
 * creates a default instance and applies Absorb, and AbsorbAsBase accepts only another
 * ExternalTurningQHolder.
 */
using System;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Geometry;
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.Holder;
using ToolManager.Model.Validation;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningQHolder : ExternalTurningHolder, ICloneable<ExternalTurningQHolder>
    {
        public override string Name
        {
            get
            {
                return Resources.ExternalTurningQHolder;
            }
        }

        public override string Keyword
        {
            get
            {
                return "TURNING HOLDER Q";
            }
        }

        public override string ShapeCode
        {
            get
            {
                return "Q";
            }
        }

        public override Type DefaultCutter
        {
            get
            {
                return typeof(TurningInsertD);
            }
        }

        public ExternalTurningQHolder()
        {
            ValidParameters.Add<UpperHeadWidth>();
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<Orientation>();

            Parameters.Create<HeadLength>(40);
            Parameters.Create<FunctionalWidth>(32);
            Parameters.Create<UpperHeadWidth>(18);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);

            // Must contain the Cutter key: the Connections getter indexes connections["Cutter"]
            // and would throw KeyNotFoundException without it.
            connections = new Dictionary<string, Connection>
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        Transform = (new Point(0, 0, 0), -10),
                    }
                },
            };
        }

        public override ConstraintProviderBase ConstraintProvider
        {
            get
            {
                // A new provider is built on each read; ParameterValidator builds on this getter.
                return new ConstraintProviderExternalTurningQHolder(this);
            }
        }
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// With the default FunctionalWidth 32 and a ShankWidth of 20, this is 32 - 10 = 22,
        /// matching the x of the cutter mount point.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null also fails the type test and throws ArgumentException.
            if (!(other is ExternalTurningQHolder))
            {
                throw new ArgumentException("Argument must be ExternalTurningQHolder");
            }
            Absorb(other as ExternalTurningQHolder);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }
        public ExternalTurningQHolder Clone()
        {
            // Constructor defaults come first, then Absorb is applied with this holder as the
            // source.
            ExternalTurningQHolder copy = new ExternalTurningQHolder();
            copy.Absorb(this);
            return copy;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                Dictionary<string, Connection> conns = new Dictionary<string, Connection>
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2), -17.5),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms,
                        }
                    },
                };
                // Write-back replaces the constructor's -10 angle entry and makes the getter
                // change state on every call.
                connections = conns;
                return conns;
            }
        }

        /// <summary>
        /// Adds no Q-specific conditions to the base check.
        /// </summary>
        public override bool IsSupported => base.IsSupported;
    }
}
