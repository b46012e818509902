/*
 * Models a V-shaped turning insert with a 35-degree nose angle. The constructor registers valid
 * and highlighted parameters and sets defaults, deriving the inscribed circle from the edge
 * length. GetChildConnectionTransform picks a mounting offset and angle by holder type.
 * TipPointOffset turns the nose tip by the angle of the parent's Cutter connection. Both use the
 * corner radius and the shared NoseAngle.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Geometry;
using ToolManager.Model.Validation.Insert;


namespace ToolManager.Model.LibraryItems.Cutters.TurningInsert
{
    public class TurningInsertV : TurningInsert, ICloneable<TurningInsertV>
    {

        public override string Keyword => "INSERT V";
        /// <summary>
        /// Static and writable, so one value in degrees serves every instance and both geometry
        /// methods.
        /// </summary>
        public static double NoseAngle = 35;

        public override bool IsSupported => base.IsSupported;

        public override string ShapeCode => "V";

        public override string Name => Resources.TurningInsertV;


        public TurningInsertV()
        {
            ValidParameters.Add<FixingHoleDiameter>();
            ValidParameters.Add<InscribedCircleDiameter>();
            ValidParameters.Add<TheoreticalCuttingEdgeLength>();
            ValidParameters.Add<CornerRadius>();

            HighlightedParameters.Add<CornerRadius>();
            HighlightedParameters.Add<InscribedCircleDiameter>();

            Parameters.Create<TheoreticalCuttingEdgeLength>(12);
            // Inscribed circle = edge length × cos(55°), where 55 is 90 − 35. The default 12 gives
            // about 6.88. The edge length must already exist when this line reads it.
            Parameters.Create<InscribedCircleDiameter>(Parameters.Get<TheoreticalCuttingEdgeLength>() * Math.Cos(55 * Math.PI / 180));
            Parameters.Create<CornerRadius>(.4);
            Parameters.Create<FixingHoleDiameter>(2.9);
        }

        public override double GetRadiusCompensation()
        {
            return Parameters.Get<CornerRadius>();
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderTurningInsertV(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is TurningInsertV))
            {
                throw new ArgumentException("Argument must be TurningInsertV");
            }

            Absorb(other as TurningInsertV);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public TurningInsertV Clone()
        {
            var clone = new TurningInsertV();
            clone.Absorb(this);
            return clone;
        }

        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            var r = Parameters.Get<CornerRadius>();
            var a = Parameters.Get<TheoreticalCuttingEdgeLength>();
            var angle = NoseAngle.ToRad();
            // s is the setback from the sharp corner to where the radius meets each edge: 0.4 /
            // tan(17.5°) ≈ 1.27 for r = 0.4.
            var s = r / Math.Tan(angle / 2);

            // Branches are tried in order and the first match wins. An L holder with a head top
            // angle under 80 falls through to the later checks. With a = 12 and r = 0.4 this point
            // is about (-4.62, -7.00) at -45 degrees.
            if (parent is ExternalTurningLHolder && parent.Parameters.Get<HeadTopAngle>() >= 80)
            {
                return (new Point(-a * Math.Pow(Math.Cos(angle), 2) * Math.Sin(angle), -a * Math.Pow(Math.Cos(angle), 3) - r, 0), -45);
            }
            else if (parent is BoringBarY)
            {
                // The angle here is -100 + 35 = -65. For BoringBarU it is -90 + 35 = -55.
                return (new Point(-r, -s, 0), -100 + NoseAngle);
            }
            else if (parent is BoringBarU)
            {
                return (new Point(-r,  -s, 0), -90 + NoseAngle);
            }
            else
            {
                return (new Point(-r, -s, 0), 0);
            }
        }



        public override Point TipPointOffset(Component parent)
        {
            var r = Parameters.Get<CornerRadius>();
            var noseAngle = NoseAngle.ToRad();
            var baseAngle = parent.Connections["Cutter"].GetTransform(this).Item2.ToRad();

            // a is the distance from the sharp corner to the radius centre: 0.4 / sin(17.5°) ≈
            // 1.33. With a base angle of 0 the direction is 72.5°, so the point is about (0.40,
            // 1.27 − 0.40) = (0.40, 0.87).
            var a = r / Math.Sin(noseAngle / 2);

            return new Point(Math.Cos(Math.PI / 2 + baseAngle - noseAngle / 2) * a, Math.Sin(Math.PI / 2 + baseAngle - noseAngle / 2) * a - r, 0);
        }

        public override IList<ECutterPointIndex> GetDisabledCutterPointIndices(Component parent)
        {
            // Three turning points, upper left, up and left, are disabled, in a new list on each
            // call.
            return new List<ECutterPointIndex>()
            {
                ECutterPointIndex.TurningUpperLeft,
                ECutterPointIndex.TurningUp,
                ECutterPointIndex.TurningLeft
            };
        }
    }
}
