/*
 * Defines a concrete N-family external turning holder whose default cutter is TurningInsertS. The
 * constructor seeds default head and width parameters and a placeholder Cutter connection at the
 * origin. The Connections getter later rebuilds that connection from the current FunctionalWidth,
 * ShankWidth and TotalLength, keeps the child transforms of the previous entry and stores the
 * result back in the shared connections field. Clone and AbsorbAsBase route copying through
 * Absorb, and each read of ConstraintProvider builds a new provider.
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
    public class ExternalTurningNHolderS : ExternalTurningNHolder, ICloneable<ExternalTurningNHolderS>
    {
        public override string Name
        {
            get
            {
                return Resources.ExternalTurningNHolderS;
            }
        }

        public override string Keyword
        {
            get
            {
                return "TURNING HOLDER N S";
            }
        }

        public override string ShapeCode
        {
            get
            {
                return "N1";
            }
        }

        public override Type DefaultCutter
        {
            get
            {
                return typeof(TurningInsertS);
            }
        }

        public ExternalTurningNHolderS()
        {
            Parameters.Create<HeadLength>(35);
            Parameters.Create<FunctionalWidth>(12);
            Parameters.Create<HeadWidth>(24);
            Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);

            // Placeholder entry: the Connections getter reads connections["Cutter"] to carry
            // ChildConnectionTransforms forward, so this key must exist before the first read.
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
                return new ConstraintProviderExternalTurningNHolderS(this);
            }
        }

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// Same x offset as the cutter connection point; for example FunctionalWidth 12 with a
        /// ShankWidth of 20 gives 12 - 10 = 2.
        /// </summary>
        public override double GetBottomWidth()
        {
            return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2;
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // A null argument also fails this test and throws.
            if (!(other is ExternalTurningNHolderS))
            {
                throw new ArgumentException("Argument must be ExternalTurningNHolderS");
            }
            Absorb(other as ExternalTurningNHolderS);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }
        public ExternalTurningNHolderS Clone()
        {
            // The copy first gets its own constructor defaults and Cutter placeholder, then Absorb
            // is applied with this item as the source.
            ExternalTurningNHolderS copy = new ExternalTurningNHolderS();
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
                            Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2), 45),
                            ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms,
                        }
                    },
                };
                // Writing back means each read replaces the stored entry, so the -10 angle set in
                // the constructor is superseded by 45 after the first read.
                connections = conns;
                return conns;
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
