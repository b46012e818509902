/*
 * Models the O family of external turning holders: an abstract base and two concrete variants,
 * slanted and standard. The base constructor registers Orientation and FunctionalWidth and creates
 * a Left orientation and a zero Cutter connection. Each variant's constructor runs after it, adds
 * its own valid parameters and defaults, and replaces that connection. Each variant's Connections
 * getter derives the cutter mount point from live parameters, copies ChildConnectionTransforms
 * from the stored entry and writes the new dictionary back. The variants differ in default cutter
 * and angle, and the standard one centres its cutter between FunctionalWidth and
 * FunctionalWidthSecondary.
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
    /// <summary>
    /// Shared base for O holders; it defines no Keyword, ShapeCode or cloning of its own.
    /// </summary>
    public abstract class ExternalTurningOHolder : ExternalTurningHolder
    {
        public override string Name
        {
            get
            {
                return Resources.ExternalTurningOHolder;
            }
        }

        public ExternalTurningOHolder()
        {
            ValidParameters.Add<Orientation>();
            ValidParameters.Add<FunctionalWidth>();

            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);
            // Overwritten by both subclass constructors, which run after this one.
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
        /// Fallback of 0; both concrete O holders override this with their own width formula.
        /// </summary>
        public override double GetBottomWidth()
        {
            return 0;
        }

        public override bool IsSupported => base.IsSupported;
    }

    public class ExternalTurningOHolderSlanted : ExternalTurningOHolder, ICloneable<ExternalTurningOHolderSlanted>
    {
        public override string Name
        {
            get
            {
                return Resources.ExternalTurningOHolderSlanted;
            }
        }

        public override string Keyword
        {
            get
            {
                return "TURNING HOLDER O SLANTED";
            }
        }

        public override string ShapeCode
        {
            get
            {
                return "O1";
            }
        }

        public override Type DefaultCutter
        {
            get
            {
                return typeof(TurningInsertV);
            }
        }

        public ExternalTurningOHolderSlanted()
        {
            // Only the slanted variant registers UpperHeadWidth here; its default of 32 matches
            // FunctionalWidth.
            ValidParameters.Add<UpperHeadWidth>();

            Parameters.Create<HeadLength>(40);
            Parameters.Create<FunctionalWidth>(32);
            Parameters.Create<UpperHeadWidth>(32);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);

            // Replaces the base class's zero entry with a -10 angle; after the first Connections
            // read, the angle becomes -27.5.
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
                return new ConstraintProviderExternalTurningOHolderSlanted(this);
            }
        }
        /// <summary>
        /// Each read constructs a new validator around a newly built constraint provider.
        /// </summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Example: FunctionalWidth 32 with a ShankWidth of 20 gives 32 - 10 = 22, the same x as
        /// the cutter mount point.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null or any other type, including ExternalTurningOHolderStandard, throws
            // ArgumentException.
            if (!(other is ExternalTurningOHolderSlanted))
            {
                throw new ArgumentException("Argument must be ExternalTurningOHolderSlanted");
            }
            Absorb(other as ExternalTurningOHolderSlanted);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }
        public ExternalTurningOHolderSlanted Clone()
        {
            // Builds the copy through the constructor first, so it already owns a Cutter entry
            // before Absorb runs.
            ExternalTurningOHolderSlanted copy = new ExternalTurningOHolderSlanted();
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
                            Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2), -27.5),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms,
                        }
                    },
                };
                // Writing back makes the getter stateful: the next read copies
                // ChildConnectionTransforms from this entry rather than from the constructor's.
                connections = conns;
                return conns;
            }

        }

        public override bool IsSupported => base.IsSupported;
    }

    public class ExternalTurningOHolderStandard : ExternalTurningOHolder, ICloneable<ExternalTurningOHolderStandard>
    {
        public override string Name
        {
            get
            {
                return Resources.ExternalTurningOHolderStandard;
            }
        }

        public override string Keyword
        {
            get
            {
                return "TURNING HOLDER O STANDARD";
            }
        }

        public override string ShapeCode
        {
            get
            {
                return "O";
            }
        }

        public override Type DefaultCutter
        {
            get
            {
                return typeof(TurningInsertR);
            }
        }

        public ExternalTurningOHolderStandard()
        {
            // These three parameters are valid only for the standard variant;
            // FunctionalWidthSecondary feeds the cutter offset in Connections.
            ValidParameters.Add<HeadWidth>();
            ValidParameters.Add<CuttingDepthMaximum>();
            ValidParameters.Add<FunctionalWidthSecondary>();

            Parameters.Create<HeadLength>(30);
            Parameters.Create<HeadWidth>(25);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);
            Parameters.Create<CuttingDepthMaximum>(25);
            // FunctionalWidth 15 and FunctionalWidthSecondary 10 give a secondary cutter offset of
            // 2.5 in Connections.
            Parameters.Create<FunctionalWidth>(15);
            Parameters.Create<FunctionalWidthSecondary>(10);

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
                return new ConstraintProviderExternalTurningOHolderStandard(this);
            }
        }
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is ExternalTurningOHolderStandard))
            {
                throw new ArgumentException("Argument must be ExternalTurningOHolderStandard");
            }
            Absorb(other as ExternalTurningOHolderStandard);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }
        public ExternalTurningOHolderStandard Clone()
        {
            ExternalTurningOHolderStandard copy = new ExternalTurningOHolderStandard();
            copy.Absorb(this);
            return copy;
        }

        /// <summary>
        /// Unlike the slanted variant, this measures from HeadWidth rather than FunctionalWidth:
        /// with HeadWidth 25 and a ShankWidth of 20, it is 25 - 10 = 15.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<HeadWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override bool IsSupported => base.IsSupported;

        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // Half the gap between the two functional widths, so the cutter sits midway
                // between them. The defaults give (15 - 10) / 2 = 2.5, and a secondary width
                // larger than the primary makes it negative.
                double secondaryCutterOffset = (Parameters.Get<FunctionalWidth>() - Parameters.Get<FunctionalWidthSecondary>()) / 2;

                // x is FunctionalWidth - offset - ShankWidth/2, which equals the mean of the two
                // functional widths minus ShankWidth/2; defaults with a ShankWidth of 20 give 15 -
                // 2.5 - 10 = 2.5. The -90 angle replaces the constructor's 0.
                Dictionary<string, Connection> conns = new Dictionary<string, Connection>
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            Transform = (new Point(Parameters.Get<FunctionalWidth>() - secondaryCutterOffset - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2), -90),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms,
                        }
                    },
                };
                // Stored so the next read inherits the same ChildConnectionTransforms.
                connections = conns;
                return conns;
            }
        }
    }
}
