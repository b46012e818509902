/*
 * Describes the standard N-shape external turning holder with TurningInsertD as its default
 * cutter. Unlike the S variant, it registers HeadTopAngle as a valid parameter and seeds it at 55
 * along with the head and width defaults. The Connections getter recomputes the Cutter connection
 * from current parameters on every read and stores it back into the connections field, preserving
 * the child transforms already attached. Cloning goes through a default instance plus Absorb.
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
    public class ExternalTurningNHolderStandard : ExternalTurningNHolder, ICloneable<ExternalTurningNHolderStandard>
    {
        public override string Name
        {
            get
            {
                return Resources.ExternalTurningNHolderStandard;
            }
        }

        public override string Keyword
        {
            get
            {
                return "TURNING HOLDER N STANDARD";
            }
        }

        public override string ShapeCode
        {
            get
            {
                return "N";
            }
        }

        public override Type DefaultCutter
        {
            get
            {
                return typeof(TurningInsertD);
            }
        }

        public ExternalTurningNHolderStandard()
        {
            // Registered before Parameters.Create<HeadTopAngle> below; the S variant does not add
            // this parameter.
            ValidParameters.Add<HeadTopAngle>();

            Parameters.Create<HeadLength>(35);
            Parameters.Create<HeadWidth>(25);
            Parameters.Create<FunctionalWidth>(13.2);
            Parameters.Create<HeadTopAngle>(55);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);

            // Starting entry with a zero transform; it exists so the first Connections read can
            // pull ChildConnectionTransforms from it.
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
                return new ConstraintProviderExternalTurningNHolderStandard(this);
            }
        }
        /// <summary>
        /// Builds a new validator, with a new constraint provider, each time it is read.
        /// </summary>
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Rejects null and any other holder type, including the sibling
            // ExternalTurningNHolderS, with ArgumentException.
            if (!(other is ExternalTurningNHolderStandard))
            {
                throw new ArgumentException("Argument must be ExternalTurningNHolderStandard");
            }
            Absorb(other as ExternalTurningNHolderStandard);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }
        public ExternalTurningNHolderStandard Clone()
        {
            ExternalTurningNHolderStandard copy = new ExternalTurningNHolderStandard();
            copy.Absorb(this);
            return copy;
        }
        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // Point is (FunctionalWidth - ShankWidth/2, TotalLength, ShankWidth/2); with the
                // default FunctionalWidth 13.2 and a ShankWidth of 25, x is 13.2 - 12.5 = 0.7.
                Dictionary<string, Connection> conns = new Dictionary<string, Connection>
                {
                    {
                        "Cutter", new Connection(this)
                        {
                            Direction = new Vector(0, -1, 0),
                            Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2), 27),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms,
                        }
                    },
                };
                // Stores the rebuilt dictionary so the next read carries forward the same
                // ChildConnectionTransforms; the getter therefore changes state on every call.
                connections = conns;
                return conns;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
