using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.Shapes
{
    public static partial class ShapeGenerator
    {
        /// <summary>
        /// End mill by EndMillCornerType: Ball as the ball mill, Flat as the plain end mill, Bull
        /// and Chamfer with their corner.
        /// </summary>
        private static IList<IShape> EndMillByCornerType(ParameterContainer parameters, Action<string, double> computationValue)
        {
            return ((EEndMillCornerType)parameters.Get<EndMillCornerType>(EUnitSystem.Metric)) switch
            {
                EEndMillCornerType.Ball => RadiusEndMill(parameters, computationValue),
                EEndMillCornerType.Flat => EndMill(parameters, computationValue),
                var cornerType => CornerEndMill(parameters, cornerType == EEndMillCornerType.Bull),
            };
        }

        /// <summary>
        /// End mill whose tip corner is a quarter circle of CornerRadius (round) or a 45° chamfer
        /// of ChamferDistance; flute, shoulder and shaft as the plain end mill.
        /// </summary>
        private static IList<IShape> CornerEndMill(ParameterContainer parameters, bool isRound)
        {
            double r = parameters.Get<FluteDiameter>() / 2;
            double c = isRound ? parameters.Get<CornerRadius>() : parameters.Get<ChamferDistance>();
            double h = parameters.Get<FluteLength>();
            double m = Math.Sin(Math.PI / 4) * c;

            List<IStroke> strokes = GetLines((r - c, 0));
            strokes.Add(isRound && c > 0 ? new Arc(new Point(r, c), new Point(r - c + m, c - m)) : new Line(new Point(r, c)));
            strokes.AddRange(GetLines((r, h), (0, h)));
            Shape flute = new(new Point(), EShapeType.Cutter, strokes, DefaultRevolve(),
                typeof(FluteDiameter), typeof(FluteLength), isRound ? typeof(CornerRadius) : typeof(ChamferDistance));

            (Shape shoulder, Shape shaft) = GetMillShaftWithShoulder(parameters, h);
            return new IShape[] { flute, shoulder, shaft };
        }

        /// <summary>
        /// Chamfer mill: a cone from the tip radius out to the flute radius, leaning TaperAngle
        /// from the axis; double-angled it comes back in at the same angle to the shaft radius.
        /// The flute then runs up to FluteLength, the shoulder at the shaft radius to
        /// ShoulderLength. Reports IsSingleAngled (1 or 0).
        /// </summary>
        private static IList<IShape> ChamferMill(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2;
            double rt = parameters.Get<TipDiameter>() / 2;
            double rs = parameters.Get<ShaftDiameter>() / 2;
            double h = parameters.Get<FluteLength>();
            double tan = Math.Tan(parameters.Get<TaperAngle>().ToRad());
            bool isSingle = parameters.Get<ChamferType>(EUnitSystem.Metric) == EChamferType.SingleAngled;
            computationValue("IsSingleAngled", isSingle ? 1 : 0);

            double coneTop = (r - rt) / tan;
            List<IStroke> strokes = GetLines((rt, 0), (r, coneTop));
            if (!isSingle)
                strokes.AddRange(GetLines((rs, coneTop + (r - rs) / tan)));
            strokes.AddRange(GetLines((isSingle ? r : rs, h), (0, h)));
            Shape flute = new(new Point(), EShapeType.Cutter, strokes, DefaultRevolve(),
                typeof(FluteDiameter), typeof(TipDiameter), typeof(TaperAngle), typeof(FluteLength), typeof(ChamferType));

            (Shape shoulder, Shape shaft) = GetMillShaftWithShoulder(parameters, h, rs, false);
            return new IShape[] { flute, shoulder, shaft };
        }

        /// <summary>
        /// Dovetail mill: the flank runs from the flute radius at the tip up to FluteLength,
        /// leaning TaperAngle in from the axis; the corner between tip and flank is rounded by
        /// CornerRadius. The shoulder is at the flank's top radius. Reports TaperStartX/Y (where
        /// the flank starts) and FluteTopRadius.
        /// </summary>
        private static IList<IShape> DoveMill(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2;
            double cr = parameters.Get<CornerRadius>();
            double h = parameters.Get<FluteLength>();
            double a = parameters.Get<TaperAngle>().ToRad();

            // The corner arc touches tip and flank t from the sharp corner (r, 0), whose angle is
            // 90° - a; it is centred at (r - t, cr), ends at angle a and passes through halfway.
            double t = cr / Math.Tan((Math.PI / 2 - a) / 2);
            Point taperStart = new(r - t * Math.Sin(a), t * Math.Cos(a));
            double half = (a - Math.PI / 2) / 2;
            Point through = new(r - t + cr * Math.Cos(half), cr + cr * Math.Sin(half));
            double topRadius = r - h * Math.Tan(a);
            computationValue("TaperStartX", taperStart.X);
            computationValue("TaperStartY", taperStart.Y);
            computationValue("FluteTopRadius", topRadius);

            List<IStroke> strokes = GetLines((r - t, 0));
            if (cr > 0)
                strokes.Add(new Arc(taperStart, through));
            strokes.AddRange(GetLines((topRadius, h), (0, h)));
            Shape flute = new(new Point(), EShapeType.Cutter, strokes, DefaultRevolve(),
                typeof(FluteDiameter), typeof(CornerRadius), typeof(TaperAngle), typeof(FluteLength));

            (Shape shoulder, Shape shaft) = GetMillShaftWithShoulder(parameters, h, topRadius, false);
            return new IShape[] { flute, shoulder, shaft };
        }

        /// <summary>
        /// Face mill: the flat tip out to the tip radius, the corner arc (CornerRadius) turning up
        /// to the taper, which leans TaperAngle from the axis out to the flute radius, then the
        /// flute radius up to FluteLength and the shoulder at it up to ShoulderLength. Reports
        /// FluteHeightAfterChamfer, the height where the taper reaches the flute radius, and
        /// ArcPointX/Y, the middle of the corner arc (the corner point without one), Y measured
        /// back from BodyLength.
        /// </summary>
        private static IList<IShape> FaceMill(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2;
            double rt = parameters.Get<TipDiameter>() / 2;
            double cr = parameters.Get<CornerRadius>();
            double h = parameters.Get<FluteLength>();
            double a = parameters.Get<TaperAngle>().ToRad();
            double turn = Math.PI / 2 - a;

            // The corner circle's centre is (rt, cr); the arc turns by 90° − TaperAngle and passes
            // halfway through.
            Point arcEnd = new(rt + cr * Math.Sin(turn), cr - cr * Math.Cos(turn));
            Point through = new(rt + cr * Math.Sin(turn / 2), cr - cr * Math.Cos(turn / 2));
            // The taper's rise is its run across over tan TaperAngle.
            double taperTop = arcEnd.Y + (r - arcEnd.X) * Math.Tan(turn);
            computationValue("FluteHeightAfterChamfer", taperTop);
            computationValue("ArcPointX", through.X);
            computationValue("ArcPointY", parameters.Get<BodyLength>() - through.Y);

            List<IStroke> strokes = GetLines((rt, 0));
            if (cr > 0 && turn > 0)
                strokes.Add(new Arc(arcEnd, through));
            strokes.AddRange(GetLines((r, taperTop), (r, h), (0, h)));
            Shape flute = new(new Point(), EShapeType.Cutter, strokes, DefaultRevolve(),
                typeof(FluteDiameter), typeof(TipDiameter), typeof(CornerRadius), typeof(TaperAngle), typeof(FluteLength));

            (Shape shoulder, Shape shaft) = GetMillShaftWithShoulder(parameters, h, r, false);
            return new IShape[] { flute, shoulder, shaft };
        }
    }
}
