/*
 * Builds the revolve profiles of five kinds of end mill as half-sections: X is the distance from
 * the tool axis, Y is the position along the axis, and each profile is a list of Line and Arc
 * strokes. Each generator reads its dimensions from the ParameterContainer, draws the cutting part
 * as a Cutter shape, and then stacks shoulder and shaft shapes above it, either drawn here or
 * taken from the shared GetMillShaft helpers. Each stroke gets its end point, and each arc also
 * gets a point part-way along it, so a list reads as one continuous path. Derived heights and
 * widths are passed out through the computationValue callback by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.Shapes
{
    public static partial class ShapeGenerator
    {
        /// <summary>
        /// Концевая фреза 
        /// </summary>
        private static IList<IShape> EndMill(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2; //радиус рабочей части
            double h = parameters.Get<FluteLength>(); //длина рабочей части
            double d = parameters.Get<BodyLength>(); //длина общая
            Point point = new(); //начало линии
            Point origin = new(); //система координат фасонного контура
            List<IStroke> strokes = new();
            // Outline of a plain cylinder: out along the bottom to the radius, up to the flute
            // length, and back in to the axis at height h.
            point = point.SetX(r);
            strokes.Add(new Line(point));
            point = point.SetY(h);
            strokes.Add(new Line(point));
            point = point.SetX(0);
            strokes.Add(new Line(point));
            // The flute is a Cutter shape whose path starts at the axis at (0,0).
            Shape shapeFluted = new(origin, EShapeType.Cutter, strokes, DefaultRevolve(), 
                typeof(FluteDiameter), typeof(FluteLength));

            (Shape shaft, Shape shoulder) = GetMillShaftWithShoulder(parameters, yOffset: point.Y, null, true);

            // Drops null entries, so the caller gets only the shapes that were actually built.
            return new IShape[]{
                shapeFluted, shaft, shoulder
                }.Where(v => v is not null).ToList();
        }

        /// <summary>
        /// Угловая фреза 
        /// </summary>
        private static IList<IShape> AngleEndMill(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2; //радиус рабочей части
            double h = parameters.Get<FluteLength>(); //длина рабочей части
            double hs = parameters.Get<ShoulderLength>(); //длина хвостовика
            double rs = parameters.Get<ShoulderDiameter>() / 2; //радиус хвостовика
            double d = parameters.Get<BodyLength>(); //длина общая
            double ri = parameters.Get<TipDiameter>() / 2; //радиус внутренний
            double alfa = parameters.Get<UpperTaperAngle>().ToRad(); //угол конусности
            // The complement of the taper angle, measured from the vertical. With alfa = 45° it is
            // also 45°; with alfa = 30° it is 60°.
            double alfat = Math.PI / 2 - alfa; //угол подрезки

            double beta = parameters.Get<ReliefTaperAngle>().ToRad(); //Угол подрезки
            double R1 = parameters.Get<CornerRadius>(); //Радиус угла
            double R2 = parameters.Get<TopCornerRadius>(); //Верхний радиус угла

            Point point = new(), //начало линии
                pointKey = new(), //Начало системы
                origin = new();//система координат фасонного контура
            List<IStroke> strokes = new(),
                           shoulderStrokes = new();
            strokes.Add(new Line(point));
            // The bottom face runs from the axis out to the inner radius ri, where the lower
            // corner arc begins.
            Line additional = new(new(ri, 0), true);  //Дополнительная линия

            strokes.Add(additional);
            // Offsets of the points on the two corner arcs, measured from where each arc starts.
            // The R1 arc turns through alfa, with a midpoint at alfa/2. The R2 arc turns through
            // alfat, with a midpoint at alfat/2. The relief arc uses beta, with a midpoint at
            // beta/2. The names are paired crosswise: a name with "cos" holds the sine term, and
            // the reverse.
            double
                cosa05 = Math.Sin(alfa / 2) * R1,
                sina05 = R1 - Math.Cos(alfa / 2) * R1,
                cosa = Math.Sin(alfa) * R1,
                sina = R1 - Math.Cos(alfa) * R1,
                cost = R2 - Math.Cos(alfat) * R2,
                sint = Math.Sin(alfat) * R2,
                cosb05 = R2 - Math.Cos(alfat / 2) * R2,
                sinb05 = Math.Sin(alfat / 2) * R2,
                cosb = R2 - Math.Cos(beta / 2) * R2,
                sinb = Math.Sin(beta / 2) * R2,
                cosb1 = R2 - Math.Cos(beta) * R2,
                sinb1 = Math.Sin(beta) * R2;

            // Heights stacked upward. Example: ri=2, r=5, R1=R2=1, alfa=45°. Then cosa=0.7071 and
            // sina=0.2929, so y1=0.2929. dx=5-2-0.7071-0.2929=2 and dh=2/tan45°=2, so y3=2.2929
            // and y5=y3+0.7071=3.0.
            double y1 = sina, //высота нижнего радиуса
                dx = r - ri - cosa - cost, //ширина конуса
                dh = dx / Math.Tan(alfat), //высота конуса
                y3 = y1 + dh,
                y5 = y3 + sint,
                y7 = y5 + sinb1,
                y9 = beta < 0.001 ? hs : y7 + (r - rs - cosb1) / Math.Tan(beta);

            // Points 1, 4 and 6 are arc midpoints. The others are the ends of successive strokes.
            // With the example values, point2=(2.7071,0.2929), point3=(4.7071,2.2929) and
            // point5=(5,3).
            Point point1 = new(ri + cosa05, sina05),
                point2 = new(ri + cosa, y1),
                point3 = new(ri + cosa + dx, y3),
                point4 = new(r - cosb05, y3 + (sint - sinb05)),
                point5 = new(r, y5),
                point6 = new(r - cosb, y5 + sinb),
                point7 = new(r - cosb1, y7),
                point8 = new(rs, y9);
            // Each arc is built from its end point and the midpoint it passes through.
            Arc
                arcA = new(point2, point1),
                arcB = new(point5, point4),
                arcB1 = new(point7, point6);
            Line
                lineA1 = new(point3),
                lineB = new(point8);
            double width = 0;

            // Reports the key heights and widths of the full profile, whatever the flute length
            // turns out to be.
            computationValue("h5", point5.Y);
            computationValue("h7", point7.Y);
            computationValue("h8", point8.Y);
            computationValue("w7", point7.X);
            computationValue("w1", point1.X);
            computationValue("h1", point1.Y);
            // Equals ri + dx, the X at which the taper line would meet the top corner if that
            // corner had no radius.
            computationValue("tipMax", r - cosa - cost);

            // The flute length ends inside the taper. The cutter is cut off at height h on the
            // taper line, and the rest of the profile goes to the shoulder.
            if (h > y1 && h <= point3.Y)
            {
                strokes.Add(arcA);
                // Despite its name, tipCorrectX is a height above point2. addTip scales it along
                // the taper. With the example and h=1.2929, this gives 1 and 1, so the cut point
                // is (3.7071,1.2929).
                double tipCorrectX = h - y1, 
                       addTip = tipCorrectX / dh * dx;
                Line lineTip = new(new(point2.X + addTip, point2.Y + tipCorrectX));
                width = lineTip.EndPoint.X;
                strokes.Add(lineTip);
                // The flute closes with a line back to the axis at the cut height. The same point
                // is the shoulder's origin.
                pointKey = new(0, point2.Y + tipCorrectX);
                strokes.Add(new Line(pointKey));

                // The shoulder path starts by running out to the cut point along lineTip, then
                // follows the rest of the taper, both arcs and the relief line to point8. It
                // climbs to hs and closes at the axis.
                shoulderStrokes.Add(lineTip);
                shoulderStrokes.Add(lineA1);
                shoulderStrokes.Add(arcB);
                shoulderStrokes.Add(arcB1);
                shoulderStrokes.Add(lineB);
                shoulderStrokes.Add(new Line(new(rs, hs)));
                shoulderStrokes.Add(new Line(new(0, hs)));
            }
            else if (h > point3.Y && h <= point5.Y)
            {
                // The flute length ends on the upper corner arc. The cutter is extended to point5,
                // so the arc is never split, and the shoulder starts at y5.
                strokes.Add(arcA);
                strokes.Add(lineA1);
                strokes.Add(arcB);
                pointKey = new(0, point5.Y);
                width = r;
                strokes.Add(new Line(pointKey));
                
                shoulderStrokes.Add(new Line(point5));
                shoulderStrokes.Add(arcB1);
                shoulderStrokes.Add(lineB);
                shoulderStrokes.Add(new Line(new(rs, hs)));
                shoulderStrokes.Add(new Line(new(0, hs)));
            }
            else if (h > point5.Y && h < point7.Y)
            {
                // The flute length ends on the relief arc, so the cutter is extended up to point7.
                // The equal case, h == point7.Y, falls to the next branch.
                strokes.Add(arcA);
                strokes.Add(lineA1);
                strokes.Add(arcB);
                strokes.Add(arcB1);

                pointKey = new(0, point7.Y);
                width = r;
                strokes.Add(new Line(pointKey));

                shoulderStrokes.Add(new Line(point7));
                shoulderStrokes.Add(lineB);
                shoulderStrokes.Add(new Line(new(rs, hs)));
                shoulderStrokes.Add(new Line(new(0, hs)));
            }
            else if (h >= point7.Y && h <= point8.Y)
            {
                // The flute length ends on the relief line. The cut point moves in from point7 by
                // tan(beta) for each unit of height. With no relief angle it stays at X =
                // point7.X.
                strokes.Add(arcA);
                strokes.Add(lineA1);
                strokes.Add(arcB);
                strokes.Add(arcB1);

                // dhh is the height above point7; dhb is the inward shift that goes with it.
                double dhh = h - point7.Y,
                       dhb = beta < 0.001 ? 0 : Math.Tan(beta) * dhh;

                Line lineF = new(new(point7.X - dhb, point7.Y + dhh));
                width = lineF.EndPoint.X;
                strokes.Add(lineF);
                pointKey = new(0, point7.Y + dhh);
                strokes.Add(new Line(pointKey));

                shoulderStrokes.Add(lineF);
                shoulderStrokes.Add(lineB);
                shoulderStrokes.Add(new Line(new(rs, hs)));
                shoulderStrokes.Add(new Line(new(0, hs)));
            }
            else
            {
                // Every other h, meaning above point8.Y or not above y1, gives the whole profile
                // to the cutter. The cutter runs straight up at rs to h, and the shoulder is just
                // the rs cylinder from h to hs.
                strokes.Add(arcA);
                strokes.Add(lineA1);
                strokes.Add(arcB);
                strokes.Add(arcB1);
                strokes.Add(lineB);
                strokes.Add(new Line(new(rs, h)));

                width = rs;
                pointKey = new(0, h);
              
                strokes.Add(new Line(pointKey));

                shoulderStrokes.Add(new Line(new(rs, h)));
                shoulderStrokes.Add(new Line(new(rs, hs)));
                shoulderStrokes.Add(new Line(new(0, hs)));
            }
            // Reports the radius at the top of the cutter part, taken from whichever branch ran.
            computationValue("TopFluteWidth", width);
            ShapeInput fluteInput = new(typeof(FluteDiameter), typeof(FluteLength), typeof(CornerRadius), 
                typeof(TopCornerRadius), typeof(UpperTaperAngle), typeof(ReliefTaperAngle), typeof(TipDiameter));

            Shape shapeFlute = new(origin, EShapeType.Cutter, strokes, DefaultRevolve(), fluteInput);

            // The shoulder path starts at pointKey, the point on the axis where the cutter closes.
            Shape shoulder = new(pointKey, EShapeType.MillShoulder, shoulderStrokes, new Revolve(),
                new ShapeInput(typeof(ShoulderDiameter), typeof(ShoulderLength)));

            // The shaft is placed directly above the shoulder length hs.
            Shape shaft = GetMillShaft(parameters, yOffset: hs);

            return new IShape[]{
                shapeFlute, shoulder, shaft
                }.Where(v => v is not null).ToList();
        }

        /// <summary>
        /// Фреза со скругленными краями
        /// </summary>
        private static IList<IShape> RadiusEndMill(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2; //радиус рабочей части
            double rs = parameters.Get<ShaftDiameter>() / 2; //радиус хвостовика
            double drh = parameters.Get<ShoulderDiameter>(); //диаметр хвостовика
            double dh = drh / 2;//радиус хвостовика
            double h = parameters.Get<FluteLength>(); //длина рабочей части
            double d = parameters.Get<BodyLength>(); //длина общая
            double dhh = parameters.Get<ShoulderLength>(); //Длина хвостовика
            double dhc = parameters.Get<TaperLength>(); //Длина конуса
            
            Point point = new(), //начало линии
                pointKey = new(); //Начало системы
            List<IStroke> strokes = new(),
                          shoulderStrokes = new();
            Shape shapeFluted;

            // R is sqrt(r² − dh²): how far above the ball centre (0,r) the sphere narrows to the
            // shoulder radius dh. Example: r=5, drh=6 gives dh=3 and R=sqrt(64)*0.5=4.
            double R = Math.Sqrt(4 * Math.Pow(r, 2) - Math.Pow(drh, 2)) * 0.5d;
            computationValue("HeightFromSegmentToCenter", R);
            // The flute ends below the height r+R, so part of the sphere is left for the shoulder
            // to draw.
            if (h < r + R)
            {
                if (dh < r)
                {
                    if (h < r)
                    {
                        // ba is the angle from the bottom of the ball to the height h. Example:
                        // r=5, h=2 gives ba=acos(0.6)=53.13°, so x=4. The midpoint at ba/2 is
                        // (2.236,0.528).
                        double ba = Math.Acos((r - h) / r),
                               cosa = Math.Sin(ba) * r,
                               y = h,
                               sina = Math.Sin(ba / 2) * r,
                               sina2 = r - Math.Cos(ba / 2) * r,
                               x = cosa;    
                        point = new(cosa, h);
                        Point pointThird = new(sina, sina2);
                        point = point with { X = x, Y = y };
                        // The ball-nose arc runs from the axis at the bottom to (x,h).
                        strokes.Add(new Arc(point, pointThird));
                        point = point with { X = 0 };
                        strokes.Add(new Line(point));
                        shapeFluted = new(pointKey, EShapeType.Cutter, strokes, DefaultRevolve(), 
                            typeof(FluteDiameter), typeof(FluteLength));
                        // The flute closes at (0,h), and that point becomes the shoulder's origin.
                        pointKey = point;
                        shoulderStrokes.Add(new Line(new(x, y)));
                        point = point with { X = x, Y = y };
                        // The shoulder continues the sphere from (x,h) up to the shoulder radius
                        // at height r+R. It passes through the widest point (r,r), which lies
                        // between them because h < r.
                        Point arcFrom = new(dh, r + R), arcTo = new(r, r);
                        shoulderStrokes.Add(new Arc(arcFrom, arcTo));
                        point = arcFrom;
                    }
                    else
                    {
                        // The h ≥ r case. Points are found from the circle centred at (0,r) of
                        // radius r. The midpoint is taken at height h/2, and x is the half-width
                        // at height h.
                        double hh = r - h, hh2 = r - h / 2,
                               x = Math.Sqrt(r * r - hh * hh), y = r - hh,
                               x1 = Math.Sqrt(r * r - hh2 * hh2), y1 = h / 2;
                        point = new(x, y);
                        Point pointThird = new(x1, y1);
                        point = point with { X = x, Y = y };
                        strokes.Add(new Arc(point, pointThird));
                        point = point with { X = 0 };
                        strokes.Add(new Line(point));
                        shapeFluted = new(pointKey, EShapeType.Cutter, strokes, DefaultRevolve(), 
                            typeof(FluteDiameter), typeof(FluteLength));
                        pointKey = point;
                        shoulderStrokes.Add(new Line(new(x, y)));
                        point = point with { X = x, Y = y };
                        // The shoulder arc passes through the point on the upper half of the
                        // circle above xm, the mean of dh and x.
                        double xm = (dh + x) / 2;
                        Point arcFrom = new(dh, r + Math.Sqrt(r * r - dh * dh)), 
                              arcTo = new(xm, r + Math.Sqrt(r * r - xm * xm));
                        shoulderStrokes.Add(new Arc(arcFrom, arcTo));
                        point = arcFrom;
                    }
                }
                else
                {
                    // The shoulder is at least as wide as the flute. The cutter is drawn as in the
                    // h < r case, and the shoulder runs from (x,h) to (dh,dh) by an arc.
                    double ba = Math.Acos((r - h) / r);
                    double cosa = Math.Sin(ba) * r,
                           y = h,
                           sina = Math.Sin(ba / 2) * r,
                           sina2 = r - Math.Cos(ba / 2) * r,
                           x = cosa;
                    point = new(cosa, h);
                    Point pointThird = new(sina, sina2);
                    point = point with { X = x, Y = y };
                    strokes.Add(new Arc(point, pointThird));
                    point = point with { X = 0 };
                    strokes.Add(new Line(point));
                    shapeFluted = new(pointKey, EShapeType.Cutter, strokes, DefaultRevolve(), 
                        typeof(FluteDiameter), typeof(FluteLength));
                    pointKey = point;
                    shoulderStrokes.Add(new Line(new(x, y)));
                    point = point with { X = x, Y = y };
                    Point topPoint2 = new(dh, dh);
                    // The arc's midpoint is taken one degree past the flute end on the same
                    // circle. If that angle would pass 90°, it is held at 89.5°.
                    double ba1 = ba.ToDeg();
                    ba = ba1 + 1;
                    if (ba > 90)
                        ba = 89.5d;
                    ba = ba.ToRad();
                    double sina3 = Math.Sin(ba) * r,
                        sina4 = r - Math.Cos(ba) * r;
                    Point pointThird2 = new(sina3, sina4);
                    shoulderStrokes.Add(new Arc(topPoint2, pointThird2));
                    point = topPoint2;
                }
                // A common tail for all three sub-cases. The shoulder runs up to the shoulder
                // length dhh, tapers out or in to rs over TaperLength, and closes at the axis.
                point = point with { Y = dhh };
                shoulderStrokes.Add(new Line(point));

                point = point with { X = rs };
                point = point with { Y = point.Y + dhc };
                shoulderStrokes.Add(new Line(point));

                point = point with { X = 0 };
                shoulderStrokes.Add(new Line(point));
            }
            else
            {
                // The flute reaches above r+R, so the whole ball curve belongs to the cutter.
                Point pointThird;
                if (dh < r)
                {
                    point = point with { X = dh, Y = r + R };
                    pointThird = new(r, r);
                }
                else
                {
                    point = point with { X = r, Y = r };
                    // With a shoulder at least as wide as the flute, the arc is a quarter circle
                    // to (r,r), through its 45° point.
                    double sina = Math.Sin(Math.PI / 4) * r;
                    pointThird = new(sina, r - sina);
                }
                strokes.Add(new Arc(point, pointThird));
                // The flute rises straight from the arc's end to h and closes at the axis. The
                // shoulder then starts from (0,h).
                point = point with { Y = h };
                strokes.Add(new Line(point));
                point = point with { X = 0 };
                strokes.Add(new Line(point));
                shapeFluted = new(pointKey, EShapeType.Cutter, strokes, DefaultRevolve(), typeof(FluteDiameter), typeof(FluteLength));

                pointKey = point;
                shoulderStrokes = new List<IStroke>();
                point = point with { X = dh };
                shoulderStrokes.Add(new Line(point));
                point = point with { Y = dhh };
                shoulderStrokes.Add(new Line(point));
                point = point with { X = rs };
                point = point with { Y = point.Y + dhc };
                shoulderStrokes.Add(new Line(point));
                point = point with { X = 0 };
                shoulderStrokes.Add(new Line(point));
            }

            Shape shapeShoulder = new(pointKey, EShapeType.MillShoulder, shoulderStrokes, new Revolve(),
                new ShapeInput(typeof(ShoulderDiameter), typeof(ShoulderLength), typeof(TaperLength)));

            // The shaft starts where the shoulder path ends, at dhh + dhc in the first branch.
            Shape shapeShaft = GetMillShaft(parameters, yOffset:point.Y);

            return new IShape[]{
                shapeFluted, shapeShoulder, shapeShaft
                }.Where(v => v is not null).ToList();
        }

        /// <summary>
        /// Фреза со скругленными краями закрытое кольцо
        /// </summary>
        private static IList<IShape> RadiusClosedRingEndMill(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<TipDiameter>() / 2; //радиус внутренний
            double R = parameters.Get<CornerRadius>(); //Радиус угла
            double h = parameters.Get<FluteLength>(); //длина рабочей части
            double d = parameters.Get<BodyLength>(); //длина общая
            double hs = parameters.Get<ShoulderLength>(); //длина хвостовика
            double rs = parameters.Get<ShaftDiameter>() / 2; //радиус хвостовика

            Point point = new(), //начало линии
                pointKey = new(); //Начало системы
            List<IStroke> strokes = new();

            // Flat bottom out to the inner radius r.
            point = point with { X = r };
            strokes.Add(new Line(point));
            point = point with { X = r + R };
            point = point with { Y = R };
            // The arc runs from (r,0) to (r+R,R). Its midpoint lies at 45° on the circle of radius
            // R centred at (r+R,0).
            double ba = Math.Sin(Math.PI / 4) * R;
            Point topPoint = new(r + (R - ba), ba);
            strokes.Add(new Arc(point, topPoint));
            // Straight up to the flute length at X = r+R, then back to the axis.
            point = point with { Y = h };
            strokes.Add(new Line(point));
            point = point with { X = 0 };
            strokes.Add(new Line(point));
            ShapeInput fluteInput = new(typeof(TipDiameter), typeof(CornerRadius), typeof(FluteLength));

            Shape shapeFlute = new(pointKey, EShapeType.Cutter, strokes, DefaultRevolve(), fluteInput);

            (Shape shaft, Shape shoulder) = GetMillShaftWithShoulder(parameters, yOffset:point.Y, r + R, false);

            // Drops null entries, as in the other generators.
            return new IShape[]{
                shapeFlute, shaft, shoulder
                }.Where(v => v is not null).ToList();
        }

        /// <summary>
        /// Концевая фреза открытая канавка
        /// </summary>
        private static IList<IShape> OpenGrooveEndMill(ParameterContainer parameters, Action<string, double> computationValue)
        {
            double r = parameters.Get<FluteDiameter>() / 2; //радиус рабочей части
            double R = parameters.Get<ChamferDistance>(); //Радиус профиля
            double h = parameters.Get<FluteLength>(); //длина рабочей части
            double d = parameters.Get<BodyLength>(); //длина общая
            double rs = parameters.Get<ShaftDiameter>() / 2; //радиус хвостовика
            Point point = new(), //начало линии
                pointKey = new(); //Начало системы
            List<IStroke> strokes = new(),
                          shoulderStrokes = new();

            // The bottom reaches r−R, then a straight chamfer rises to (r,R). Equal offsets make
            // it 45°: r=5, R=1 gives (4,0) to (5,1).
            point = point with { X = r - R };
            strokes.Add(new Line(point));
            point = point with { X = r };
            point = point with { Y = R };
            strokes.Add(new Line(point));
            point = point with { Y = h };
            strokes.Add(new Line(point));
            point = point with { X = 0 };
            strokes.Add(new Line(point));
            ShapeInput fluteInput = new(typeof(FluteDiameter), typeof(FluteLength), typeof(ChamferDistance));

            Shape shapeFlute = new(pointKey, EShapeType.Cutter, strokes, DefaultRevolve(), fluteInput);

            // No separate shoulder or shaft helper is used. One MillShaft shape of radius rs runs
            // from the flute top to BodyLength.
            pointKey = point;
            point = point with { X = rs };
            shoulderStrokes.Add(new Line(point));
            // Unlike the other generators, the top of this shape is BodyLength itself, not a
            // height stacked on the flute.
            point = point with { Y = d };
            shoulderStrokes.Add(new Line(point));
            point = point with { X = 0 };
            shoulderStrokes.Add(new Line(point));

            Shape shapeShoulder = new(pointKey, EShapeType.MillShaft, shoulderStrokes, DefaultRevolve(),
                typeof(ShaftDiameter), typeof(BodyLength));

            // Only two shapes are returned here.
            return new IShape[]{
                shapeFlute, shapeShoulder
                }.Where(v => v is not null).ToList();
        }
    }
}
