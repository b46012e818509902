/*
 * Models the P family of external turning holders as an abstract base plus slanted and standard
 * variants. The base constructor registers FunctionalWidth, HeadLength and Orientation, defaults
 * orientation to Left and installs a zero Cutter connection. The slanted subclass replaces that
 * connection, and the standard subclass overwrites it with the same zero values. Each variant
 * rebuilds the Cutter connection in its Connections getter from FunctionalWidth, ShankWidth and
 * TotalLength, keeps the child transforms of the previous entry and stores the new dictionary
 * back. The variants differ mainly in default cutter, head defaults and the connection angle,
 * -27.5 versus 27.5.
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
    public abstract class ExternalTurningPHolder : ExternalTurningHolder
    {
        public override string Name
        {
            get
            {
                return Resources.ExternalTurningHHolder;
            }
        }

        /// <summary>
        /// Runs before either subclass constructor, so its Orientation default is the one
        /// ExternalTurningPHolderStandard keeps, since that class creates no Orientation of its
        /// own.
        /// </summary>
        public ExternalTurningPHolder()
        {
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<HeadLength>();
            ValidParameters.Add<Orientation>();

            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);
            connections = new Dictionary<string, Connection>
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        Transform = (new Point(0, 0, 0), 0),
                    }
                },
            };
        }

        /// <summary>
        /// Base formula is FunctionalWidth - ShankWidth/2; both subclasses override it with the
        /// identical expression.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override bool IsSupported => base.IsSupported;
    }

    public class ExternalTurningPHolderSlanted : ExternalTurningPHolder, ICloneable<ExternalTurningPHolderSlanted>
    {
        public override string Name
        {
            get
            {
                return Resources.ExternalTurningPHolderSlanted;
            }
        }

        public override string Keyword
        {
            get
            {
                return "TURNING HOLDER P SLANTED";
            }
        }

        public override string ShapeCode
        {
            get
            {
                return "P1";
            }
        }

        public override Type DefaultCutter
        {
            get
            {
                return typeof(TurningInsertV);
            }
        }

        public ExternalTurningPHolderSlanted()
        {
            // Only the slanted variant registers UpperHeadWidth.
            ValidParameters.Add<UpperHeadWidth>();

            Parameters.Create<HeadLength>(40);
            Parameters.Create<FunctionalWidth>(32);
            Parameters.Create<UpperHeadWidth>(20);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);

            // Initial -10 angle; the Connections getter replaces it with -27.5 on first read.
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
                // A new provider bound to this instance is built on every read; ParameterValidator
                // below calls this getter each time it is itself read.
                return new ConstraintProviderExternalTurningPHolderSlanted(this);
            }
        }
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override double GetBottomWidth()
        {
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null and the standard P variant both fail this check and throw.
            if (!(other is ExternalTurningPHolderSlanted))
            {
                throw new ArgumentException("Argument must be ExternalTurningPHolderSlanted");
            }
            Absorb(other as ExternalTurningPHolderSlanted);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }
        public ExternalTurningPHolderSlanted Clone()
        {
            // The copy runs both constructors, so it has the base Orientation and a Cutter entry
            // before Absorb is applied.
            ExternalTurningPHolderSlanted copy = new ExternalTurningPHolderSlanted();
            copy.Absorb(this);
            return copy;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // Example: FunctionalWidth 32 and a ShankWidth of 20 put the mount point at x =
                // 22, y = TotalLength, z = 10.
                Dictionary<string, Connection> conns = new Dictionary<string, Connection>
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2), -27.5),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms,
                        }
                    },
                };
                // Write-back lets the next read reuse this entry's ChildConnectionTransforms.
                connections = conns;
                return conns;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }

    public class ExternalTurningPHolderStandard : ExternalTurningPHolder, ICloneable<ExternalTurningPHolderStandard>
    {
        public override string Name
        {
            get
            {
                return Resources.ExternalTurningPHolderStandard;
            }
        }

        public override string Keyword
        {
            get
            {
                return "TURNING HOLDER P STANDARD";
            }
        }

        public override string ShapeCode
        {
            get
            {
                return "P";
            }
        }

        public override Type DefaultCutter
        {
            get
            {
                return typeof(TurningInsertD);
            }
        }

        public ExternalTurningPHolderStandard()
        {
            // HeadTopAngle and HeadWidth are valid only for the standard variant; HeadTopAngle
            // defaults to 55, as in the N standard holder.
            ValidParameters.Add<HeadTopAngle>();
            ValidParameters.Add<HeadWidth>();

            // No Orientation is created here; the Left value from the base constructor stands.
            Parameters.Create<HeadLength>(40);
            Parameters.Create<HeadWidth>(25);
            Parameters.Create<FunctionalWidth>(12.5);
            Parameters.Create<HeadTopAngle>(55);

            // Repeats the base constructor's zero Cutter entry; only its key matters to the
            // Connections getter, which replaces the transform on read.
            connections = new Dictionary<string, Connection>
            {
                {
                    "Cutter", new Connection(this)
                    {
                        Direction = new Vector(0, -1, 0),
                        Transform = (new Point(0, 0, 0), 0),
                    }
                },
            };
        }

        public override ConstraintProviderBase ConstraintProvider
        {
            get
            {
                return new ConstraintProviderExternalTurningPHolderStandard(this);
            }
        }
        /// <summary>
        /// Each read yields a new validator wrapping a newly built constraint provider.
        /// </summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Rejects null and every other type with ArgumentException.
            if (!(other is ExternalTurningPHolderStandard))
            {
                throw new ArgumentException("Argument must be ExternalTurningPHolderStandard");
            }
            Absorb(other as ExternalTurningPHolderStandard);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }
        public ExternalTurningPHolderStandard Clone()
        {
            ExternalTurningPHolderStandard copy = new ExternalTurningPHolderStandard();
            copy.Absorb(this);
            return copy;
        }

        /// <summary>
        /// Identical to the base implementation; the default FunctionalWidth 12.5 and a ShankWidth
        /// of 20 yield 2.5.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // Mirrors the slanted variant but with a positive 27.5 angle; the default
                // FunctionalWidth 12.5 places x at 12.5 - ShankWidth/2.
                Dictionary<string, Connection> conns = new Dictionary<string, Connection>
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2), 27.5),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms,
                        }
                    },
                };
                // Keeps the stored entry current so child transforms carry over between reads.
                connections = conns;
                return conns;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
