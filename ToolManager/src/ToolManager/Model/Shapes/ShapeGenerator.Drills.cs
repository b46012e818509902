using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.Shapes
{
    public static partial class ShapeGenerator
    {
        /// <summary>
        /// Common drill, spot drill and countersink: a cone of TipAngle from the tip radius (half
        /// TipDiameter where the item has one, else 0) out to half FluteDiameter, straight up to
        /// FluteLength, then shoulder (with its taper where the item has TaperLength) and shaft.
        /// Reports the cone's axial length as "TipHeight".
        /// </summary>
        private static IList<IShape> GetPointedDrill(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2;
            double h = parameters.Get<FluteLength>();
            double tipRadius = parameters.Has<TipDiameter>() ? parameters.Get<TipDiameter>() / 2 : 0;
            // With FluteDiameter 10, no tip diameter and TipAngle 90 the cone is 5 long.
            double tipHeight = (r - tipRadius) / Math.Tan((parameters.Get<TipAngle>() / 2).ToRad());
            computationValue("TipHeight", tipHeight);

            List<IStroke> strokes = new()
            {
                new Line(new(tipRadius, 0)),
                new Line(new(r, tipHeight)),
                new Line(new(r, h)),
                new Line(new(0, h))
            };
            List<Type> inputs = new() { typeof(FluteDiameter), typeof(FluteLength), typeof(TipAngle) };
            if (parameters.Has<TipDiameter>())
                inputs.Add(typeof(TipDiameter));
            Shape shapeFlute = new(new Point(), EShapeType.Cutter, strokes, DefaultRevolve(), inputs.ToArray());

            (Shape shoulder, Shape shaft) = GetMillShaftWithShoulder(parameters, h, null, parameters.Has<TaperLength>());

            return new IShape[] { shapeFlute, shoulder, shaft }.ToList();
        }

        /// <summary>
        /// Center drill: the pointed pilot of FluteDiameter up to TipLength, a taper at 90° −
        /// TaperAngle to the axis out to the shaft (Plain) or to the bell and then a taper at
        /// BellTaperAngle to the shaft (Bell), the shaft diameter up to FluteLength, then the shaft.
        /// </summary>
        private static IList<IShape> GetCenterDrill(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2;
            double rs = parameters.Get<ShaftDiameter>() / 2;
            double h = parameters.Get<FluteLength>();
            double tipLength = parameters.Get<TipLength>();
            double taper = (90 - parameters.Get<TaperAngle>()).ToRad();

            List<IStroke> strokes = new()
            {
                new Line(new(r, r / Math.Tan((parameters.Get<TipAngle>() / 2).ToRad()))),
                new Line(new(r, tipLength))
            };
            double y;
            if (parameters.GetParameter<CenterDrillType>().Value == ECenterDrillType.Bell)
            {
                double rb = parameters.Get<BellDiameter>() / 2;
                double yBell = tipLength + (rb - r) / Math.Tan(taper);
                strokes.Add(new Line(new(rb, yBell)));
                y = yBell + (rs - rb) / Math.Tan(parameters.Get<BellTaperAngle>().ToRad());
            }
            else
                y = tipLength + (rs - r) / Math.Tan(taper);
            strokes.Add(new Line(new(rs, y)));
            strokes.Add(new Line(new(rs, h)));
            strokes.Add(new Line(new(0, h)));
            Shape shapeFlute = new(new Point(), EShapeType.Cutter, strokes, DefaultRevolve(), typeof(FluteDiameter), typeof(FluteLength),
                typeof(TipAngle), typeof(TipLength), typeof(TaperAngle), typeof(BellDiameter), typeof(BellTaperAngle));

            return new IShape[] { shapeFlute, GetMillShaft(parameters, h) }.ToList();
        }

        /// <summary>
        /// Counterbore: flat end of FluteDiameter up to FluteLength; the shoulder, as wide as the
        /// shaft, up to ShoulderLength; then the shaft.
        /// </summary>
        private static IList<IShape> GetCounterbore(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2;
            double h = parameters.Get<FluteLength>();
            List<IStroke> strokes = new() { new Line(new(r, 0)), new Line(new(r, h)), new Line(new(0, h)) };
            Shape shapeFlute = new(new Point(), EShapeType.Cutter, strokes, DefaultRevolve(), typeof(FluteDiameter), typeof(FluteLength));

            (Shape shoulder, Shape shaft) = GetMillShaftWithShoulder(parameters, h, parameters.Get<ShaftDiameter>() / 2, false);

            return new IShape[] { shapeFlute, shoulder, shaft }.ToList();
        }

        /// <summary>
        /// Tap (either hand): a 60° thread of ThreadPitch, ThreadHeight deep below half
        /// FluteDiameter, one tooth per pitch above the tip up to FluteLength. A TipAngle below 180
        /// points the tip from the axis to the thread root; 180 is a flat tip. Reports
        /// "ThreadHeight".
        /// </summary>
        private static IList<IShape> GetTap(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2;
            double h = parameters.Get<FluteLength>();
            double pitch = parameters.Get<ThreadPitch>();
            double tipAngle = parameters.Get<TipAngle>();
            // As for the thread mill: (pitch/2)/tan 30°, so pitch 1.5 gives ≈ 1.299.
            double threadHeight = pitch / 2 / Math.Tan(30.0.ToRad());
            computationValue("ThreadHeight", threadHeight);
            double root = r - threadHeight;
            double tipHeight = tipAngle < 180 ? root / Math.Tan((tipAngle / 2).ToRad()) : 0;

            Point point = new(root, tipHeight);
            List<IStroke> strokes = new() { new Line(point) };
            // Whole teeth only: each rises one pitch, out to the crest and back to the root.
            int teeth = (int)Math.Floor((h - tipHeight) / pitch);
            for (int i = 0; i < teeth; i++)
            {
                point = new(r, point.Y + pitch / 2);
                strokes.Add(new Line(point));
                point = new(root, point.Y + pitch / 2);
                strokes.Add(new Line(point));
            }
            strokes.Add(new Line(new(root, h)));
            strokes.Add(new Line(new(0, h)));
            Shape shapeFlute = new(new Point(), EShapeType.Cutter, strokes, DefaultRevolve(), typeof(FluteDiameter), typeof(FluteLength),
                typeof(ThreadPitch), typeof(TipAngle));

            (Shape shoulder, Shape shaft) = GetMillShaftWithShoulder(parameters, h);

            return new IShape[] { shapeFlute, shoulder, shaft }.ToList();
        }

        /// <summary>
        /// Probe: a ball of FluteDiameter on the axis at the tip, up to where it meets the stylus
        /// (the shaft), then the shaft up to BodyLength.
        /// </summary>
        private static IList<IShape> GetCommonProbe(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2;
            double rs = parameters.Get<ShaftDiameter>() / 2;
            double d = Math.Sin(Math.PI / 4) * r;
            // The arc runs through the equator up to where the ball narrows to the shaft radius
            // (r 2.5, rs 2: up to 2.5 + 1.5 = 4); a shaft as wide as the ball or wider meets it at
            // the equator, reached through the 45° point.
            Point end = rs < r ? new(rs, r + Math.Sqrt(r * r - rs * rs)) : new(r, r);

            List<IStroke> strokes = new() { new Arc(end, rs < r ? new(r, r) : new(d, r - d)), new Line(new(0, end.Y)) };
            Shape shapeBall = new(new Point(), EShapeType.Cutter, strokes, DefaultRevolve(), typeof(FluteDiameter));

            return new IShape[] { shapeBall, GetMillShaft(parameters, end.Y) }.ToList();
        }
    }
}
