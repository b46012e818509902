/*
 * Concrete A-variant holder with ShapeCode A2 that defaults to a TurningInsertW cutter and an
 * expected cutting edge length of 8.7. It derives the cutter mount point from that edge length and
 * two fixed angles rather than from head width. Like its siblings, it rebuilds the "Cutter"
 * connection on every Connections read and keeps the child transforms from the previous entry.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
    public class ExternalTurningAHolderW : ExternalTurningAHolder, ICloneable<ExternalTurningAHolderW>
    {
        public override string Name => Resources.ExternalTurningAHolderW;

        public override string Keyword => "TURNING HOLDER A W";
        public override string ShapeCode => "A2";

        public override Type DefaultCutter => typeof(TurningInsertW);

        /// <summary>
        /// These calls follow the A-base constructor, so HeadLength is created as 50 there and then
        /// as 25 here; the ShankWidth of 16 created here feeds GetTopWidth and the mount point
        /// below.
        /// </summary>
        public ExternalTurningAHolderW()
            : base()
        {
            ValidParameters.Add<Orientation>();
            ValidParameters.Add<ExpectedCuttingEdgeLength>();

            this.Parameters.Create<HeadLength>(25);
            this.Parameters.Create<ExpectedCuttingEdgeLength>(8.7);
            this.Parameters.Create<ShankWidth>(16);
            this.Parameters.Create<Orientation>(EOrientation.Left);
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTurningAHolderW(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (other is not ExternalTurningAHolderW)
                throw new ArgumentException("Argument must be ExternalTurningAHolderW");
            Absorb(other as ExternalTurningAHolderW);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public ExternalTurningAHolderW Clone()
        {
            ExternalTurningAHolderW clone = new ExternalTurningAHolderW();
            clone.Absorb(this);
            return clone;
        }

        /// <summary>
        /// Half the shank width, which is 8 with the default ShankWidth of 16.
        /// </summary>
        public override double GetTopWidth() => Parameters.Get<ShankWidth>() / 2.0;
        public override bool IsSupported => base.IsSupported;
        public override IDictionary<string, Connection> Connections
        {
            get
            {
                // The head top angle is fixed at 90 here instead of being read from a parameter,
                // so angle is 30 and angle2 is 10; both go through ToRad before Math.Cos.
                double z = Parameters.Get<ExpectedCuttingEdgeLength>();
                double headTopAngle = 90.0;
                double angle = 120.0 - headTopAngle;
                double angle2 = angle - 20.0;
                // The x offset is z·cos(angle) + z·cos(angle2) minus half the shank width. With
                // the default z of 8.7 and ShankWidth 16, that is 8.7·cos(30) + 8.7·cos(10) − 8,
                // with the angles taken after ToRad.
                double result = Math.Cos(angle.ToRad()) * z;
                double result2 = Math.Cos(angle2.ToRad()) * z;
                // Rebuilt on every read. ChildConnectionTransforms comes from the current field,
                // which the constructor chain seeds, and the new dictionary then replaces the
                // field.
                var connection = new Dictionary<string, Connection>()
                {
                    ["Cutter"] = new Connection(this)
                    {
                        Direction = new Geometry.Vector(0.0, -1.0, 0.0),
                        Transform = (
                        new Geometry.Point(result + result2 - Parameters.Get<ShankWidth>() / 2.0, Parameters.Get<TotalLength>(0), Parameters.Get<ShankWidth>() / 2.0),
                                          20.0),
                        ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
                    }
                };
                connections = connection;
                return connection;
            }
        }
    }
}
