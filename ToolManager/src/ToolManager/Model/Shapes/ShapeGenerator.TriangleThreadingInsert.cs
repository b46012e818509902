/*
 * Builds the 2D outline of a triangular threading insert, with a thread profile at each of its
 * three corners and a fixing hole, and returns it as a cutter Shape. The tooth height from the
 * thread standard, pitch and corner radius, plus the Ey offset, sets the size of one corner
 * profile. That profile is rotated by ±120° and moved onto the other two corners. The three tooth
 * sets, the triangle edges and the hole are then chained into one stroke list. Intermediate values
 * are reported by name through computationValue as they are computed, and the finished Shape goes
 * through the caller's transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Geometry;
using ToolManager.Model.Shapes.Enums;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.Parameters;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;

namespace ToolManager.Model.Shapes
{
    public static partial class ShapeGenerator
    {

        /// <summary>
        /// computationValue receives named intermediate values; transform gets the finished Shape
        /// and its result is returned. isExternal is passed on to the tooth-height and
        /// tooth-generation helpers.
        /// </summary>
        private static IShape GenerateTriangleThreadingInsert(ThreadingInsert cutter, Action<string, double> computationValue, Func<Shape, Shape> transform, bool isExternal)
        {
            // Rozměry vepsané kružnice
            double iCircleDia = cutter.Parameters.Get<InscribedCircleDiameter>();
            double fixingHoleDia = cutter.Parameters.Get<FixingHoleDiameter>();
            double edgeLen = cutter.Parameters.Get<TheoreticalCuttingEdgeLength>();

            // Norma závitu
            dynamic threadingStandard = cutter.Parameters.Get<ThreadStandard>(EUnitSystem.Metric);

            // Rozměry vrcholů
            int teethCount = cutter.Parameters.Get<NumberOfThreadTeeth>();
            // Ex (overlay) moves the tooth tip along X. Ey (valY) lengthens the profile depth in
            // Y.
            double limitPitch = cutter.Parameters.Get<ThreadPitch>();
            double cornerRadius = cutter.Parameters.Get<CornerRadius>();
            double overlay = cutter.Parameters.Get<ProfileDistanceEx>();
            double valY = cutter.Parameters.Get<ProfileDistanceEy>();

            // threadingStandard is dynamic, so this comparison is resolved at runtime. The flag is
            // reported as 1 or 0, not as a bool.
            if (threadingStandard == EThreadStandard.ISOUnifiedRound)
            {
                computationValue("UnifiedRound", 1);
            }
            else
            {
                computationValue("UnifiedRound", 0);
            }

            double radAngle = (60.0).ToRad();

            #region Převod proměnných na dynamic, dosazení hodnot do formulářů
            // threadYLength is the tooth height plus Ey. The tooth height is worked out from the
            // standard, pitch, side and corner radius.
            dynamic threadYLength = GetToothHeight(threadingStandard, limitPitch, isExternal, cornerRadius) + valY;
            computationValue("ThreadYLength", threadYLength);
            double divide = Math.Cos(radAngle);
            // Dividing by cos 60° doubles the depth, so threadXLength = depth·√3; depth 2 gives
            // hypotenuse 4 and threadXLength ≈ 3.464.
            dynamic hypotenuse = threadYLength / divide;

            dynamic threadXLength = Math.Sqrt(Math.Pow(hypotenuse, 2) - Math.Pow(threadYLength, 2));
            computationValue("ThreadXLength", threadXLength);
            Geometry.Point threadStartPoint = new Geometry.Point(0, 0);
            // Because threadYLength already contains valY, the tooth Y here is just minus the
            // tooth height. With tooth height 1.5 and valY 0.5, threadYLength is 2 and the tip
            // sits at (overlay, -1.5).
            Geometry.Point threadToothPoint = new Geometry.Point(overlay, -threadYLength + valY);
            Geometry.Point threadEndPoint = new Geometry.Point(threadXLength, 0);
            computationValue("ThreadStartPointX", 0);
            computationValue("ThreadStartPointY", 0);
            computationValue("ThreadToothPointX", threadToothPoint.X);
            computationValue("ThreadToothPointY", threadToothPoint.Y);
            #endregion

            #region Převod proměnných na dynamic pro práci s geometrií
            // Shifting all three points up by threadYLength puts the profile baseline at y =
            // threadYLength. In the example, the start moves to (0, 2) and the tip to (overlay,
            // 0.5).
            dynamic thread1StartPoint = Transformer.TranslatePoint(threadStartPoint, 0, threadYLength);
            dynamic threadToothDynamicPoint = Transformer.TranslatePoint(threadToothPoint, 0, threadYLength);
            dynamic threadEndDynamicPoint = Transformer.TranslatePoint(threadEndPoint, 0, threadYLength);

            computationValue("Thread1StartX", thread1StartPoint.X);
            computationValue("Thread1StartY", thread1StartPoint.Y);
            #endregion

            dynamic thread1 = GenerateThreadTeeth(thread1StartPoint, threadToothDynamicPoint, threadEndDynamicPoint, threadingStandard, limitPitch, isExternal, teethCount, cornerRadius);

            dynamic edgeLenToLimPitch = edgeLen - threadYLength;
            dynamic edgeLenToLimPitch2 = Math.Sin(radAngle) * edgeLenToLimPitch;
            dynamic edgeLenToLimPitch3 = Math.Sqrt(Math.Pow(edgeLenToLimPitch, 2) - Math.Pow(edgeLenToLimPitch2, 2));

            //Rotace závitu
            Geometry.Point thread2StartPoint = Transformer.RotatePoint(threadStartPoint, 120);
            thread2StartPoint = Transformer.TranslatePoint(thread2StartPoint, edgeLenToLimPitch2, edgeLenToLimPitch3);
            computationValue("Thread2StartX", thread2StartPoint.X);
            computationValue("Thread2StartY", thread2StartPoint.Y);

            Geometry.Point threadToothDynamicPointB = Transformer.RotatePoint(threadToothPoint, 120);
            threadToothDynamicPointB = Transformer.TranslatePoint(threadToothDynamicPointB, edgeLenToLimPitch2, edgeLenToLimPitch3);

            Geometry.Point threadEndDynamicPointB = Transformer.RotatePoint(threadEndPoint, 120);
            threadEndDynamicPointB = Transformer.TranslatePoint(threadEndDynamicPointB, edgeLenToLimPitch2, edgeLenToLimPitch3);
            computationValue("Thread2EndX", threadEndDynamicPointB.X);
            computationValue("Thread2EndY", threadEndDynamicPointB.Y);

            dynamic thread2 = GenerateThreadTeeth(thread2StartPoint, threadToothDynamicPointB, threadEndDynamicPointB, threadingStandard, limitPitch, isExternal, teethCount, cornerRadius, true);

            // Example threadYLength 2: threadMoveX ≈ 1.732, and threadMove = 16 − 1 = 15. The
            // square root equals threadYLength·cos 60°.
            dynamic threadMoveX = Math.Sin(radAngle) * threadYLength;
            dynamic threadMove = edgeLen - Math.Sqrt(Math.Pow(threadYLength, 2) - Math.Pow(threadMoveX, 2));

            Geometry.Point thread3StartPoint = Transformer.RotatePoint(threadStartPoint, -120);
            thread3StartPoint = Transformer.TranslatePoint(thread3StartPoint, threadMoveX, threadMove);
            computationValue("Thread3StartX", thread3StartPoint.X);
            computationValue("Thread3StartY", thread3StartPoint.Y);

            Geometry.Point threadToothDynamicPointC = Transformer.RotatePoint(threadToothPoint, -120);
            threadToothDynamicPointC = Transformer.TranslatePoint(threadToothDynamicPointC, threadMoveX, threadMove);

            Geometry.Point threadEndDynamicPointC = Transformer.RotatePoint(threadEndPoint, -120);
            threadEndDynamicPointC = Transformer.TranslatePoint(threadEndDynamicPointC, threadMoveX, threadMove);

            dynamic thread3 = GenerateThreadTeeth(thread3StartPoint, threadToothDynamicPointC, threadEndDynamicPointC, threadingStandard, limitPitch, isExternal, teethCount, cornerRadius);



            // The hole centre is reported as half the inscribed-circle diameter in X and half the
            // edge length in Y.
            double halfIn = iCircleDia / 2;
            double halfEl = edgeLen / 2;
            computationValue("ICCenterX", halfIn);
            computationValue("ICCenterY", halfEl);


            // The square root gives the triangle's height, edgeLen·√3/2. For edgeLen 16 that is
            // ≈13.856, the X of the corner opposite the left edge.
            double dynWidth = Math.Sqrt(Math.Pow(edgeLen, 2) - Math.Pow(halfEl, 2));
            computationValue("TriangleWidth", dynWidth);
            double halfHole = fixingHoleDia / 2;
            // These are the left, lower, right and upper points of the fixing hole around the hole
            // centre. The arcs below are built from them.
            Geometry.Point dynIn1 = new Geometry.Point(halfIn - halfHole, halfEl);
            Geometry.Point dynIn2 = new Geometry.Point(halfIn, halfEl - halfHole);
            Geometry.Point dynIn3 = new Geometry.Point(halfIn + halfHole, halfEl);
            Geometry.Point dynIn4 = new Geometry.Point(halfIn, halfEl + halfHole);

            #region Obvody tělesa
            // The strokes go around the triangle in order: first corner teeth, second corner,
            // third corner, then down the left edge. Each corner is reached by a straight line to
            // its anchor point. The unstroked lines are added as extra geometry between fixed
            // points.
            List<IStroke> outline = new List<IStroke>();
            outline.AddRange(GetUnstrokedLines((0, 0), (0, threadYLength)));
            outline.AddRange(thread1);
            outline.Add(new Line(edgeLenToLimPitch2, edgeLenToLimPitch3));
            outline.AddRange(GetUnstrokedLines((dynWidth, halfEl), (edgeLenToLimPitch2, edgeLenToLimPitch3)));
            outline.AddRange(thread2);
            outline.Add(new Line(threadMoveX, threadMove));
            outline.AddRange(GetUnstrokedLines((0, edgeLen), (threadMoveX, threadMove)));
            outline.AddRange(thread3);
            // The outline leaves the left edge at the lower of the third profile's end Y and the
            // hole-centre height. It runs to the hole's left point, traces the hole with two arcs,
            // and returns to the same edge point (P2). This way the hole belongs to the same
            // single contour.
            outline.Add(new Line(0, Math.Min(threadEndDynamicPointC.Y, halfEl), 0, true)); // P1
            outline.Add(new Line(dynIn1, false, true)); // DI1
            outline.Add(new Arc(dynIn3, dynIn2, true, true, false, false)); // D21
            outline.Add(new Arc(dynIn1, dynIn4, true, true, false, false)); // D22
            outline.Add(new Line(new Geometry.Point(0, Math.Min(threadEndDynamicPointC.Y, halfEl)), false, true)); // P2
            // This final line back to (0, threadYLength) closes the contour at the first profile's
            // start. That point is also the Shape's start point.
            outline.Add(new Line(0, threadYLength));
            #endregion

            //Shape
            ShapeInput shapeInput = new ShapeInput(typeof(TheoreticalCuttingEdgeLength), typeof(FixingHoleDiameter), typeof(InscribedCircleDiameter), typeof(NumberOfThreadTeeth), typeof(ProfileDistanceEx), typeof(ProfileDistanceEy), typeof(ThreadStandard), typeof(ThreadPitch), typeof(CornerRadius));
            // The ShapeInput lists the parameter types the outline depends on. The extrusion depth
            // comes from the cutter's depth via DefaultInsertExtrude.
            Shape newCutterShape = new Shape(new Geometry.Point(0, threadYLength), EShapeType.Cutter, outline, DefaultInsertExtrude(cutter.GetDepth()), shapeInput);
            // The Shape returned is the result of the transform, not newCutterShape itself.
            newCutterShape = transform(newCutterShape);

            return newCutterShape;
        }
    }
}
