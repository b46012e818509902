/*
 * Builds the drawable outline of a threading insert cutter. The cutter's runtime type is handed to
 * a helper together with a long positional list of builder delegates, and the resulting shape is
 * wrapped in a ShapeComposite. The triangle builders defer to GenerateTriangleThreadingInsert and
 * pass it a local transform to place the profile. The multi-point milling builders reuse
 * GenerateMultiPointThreadMillingInsert and then rotate or shift its result. One builder draws a
 * two-sided profile and its fixing hole inline. Each builder can report intermediate values
 * through computationValue.
 */
using System;
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.Shapes
{
    public static partial class ShapeGenerator
    {
        /// <summary>
        /// Returns a ShapeComposite holding the single shape built for this cutter's type.
        /// computationValue receives named measurements, such as threadYLength, CenterX and
        /// CenterY, while the shape is built.
        /// </summary>
        public static IShape GenerateThreadingInsertShape(ThreadingInsert cutter, Action<string, double> computationValue)
        {
            // The helper takes one delegate per position and most positions are null. Each lambda
            // is cast to Func<ThreadingInsert, IShape> so it has a delegate type and fits the
            // argument list. The first slot returns null, and that null would then be wrapped at
            // the end as it is.
            IShape composite = cutter.GetType()
                .SubTypeBasedInvoke(cutter,
                    (Func<ThreadingInsert, IShape>)(i => null),
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    (Func<ThreadingInsert, IShape>)(_ =>
                    {
                        // The diameter is read before the call so the local GenerateShape function
                        // below can capture it. C# allows a local function to be declared after
                        // the return statement that uses it.
                        var inscribedCircleDiameter = cutter.Parameters.Get<InscribedCircleDiameter>();
                        return GenerateTriangleThreadingInsert(
                            cutter,
                            computationValue,
                            GenerateShape,
                            true);
                        Shape GenerateShape(Shape shape)
                        {
                            // Shifts the finished triangle left by half the inscribed circle
                            // diameter, for example −8 along X for a 16 diameter.
                            shape = (Shape)Transformer.TranslateShape(shape, -inscribedCircleDiameter / 2, 0, 0);
                            return shape;
                        }
                    }),
                    (Func<ThreadingInsert, IShape>)(_ =>
                    {
                        var inscribedCircleDiameter = cutter.Parameters.Get<InscribedCircleDiameter>();
                        return GenerateTriangleThreadingInsert(
                            cutter,
                            computationValue,
                            GenerateShape,
                            false);
                        Shape GenerateShape(Shape shape)
                        {
                            // The order matters: rotate by 60 degrees, then mirror with factors −1
                            // and 1, and translate last so the shift is not itself rotated or
                            // mirrored.
                            shape = (Shape)Transformer.RotateShape(shape, 60);
                            shape = (Shape)Transformer.MirrorShape(shape, -1, 1);
                            shape = (Shape)Transformer.TranslateShape(shape, -inscribedCircleDiameter / 2, 0, 0);
                            return shape;
                        }
                    }),
                    (Func<ThreadingInsert, IShape>)(_ =>
                    {
                        // Builds an insert with one thread-tooth profile at each end, joined by
                        // construction lines, plus a fixing hole. The thread standard is read in
                        // metric units.
                        var fixingHoleDiameter = cutter.Parameters.Get<FixingHoleDiameter>();
                        var theoreticalCuttingEdgeLength = cutter.Parameters.Get<TheoreticalCuttingEdgeLength>();
                        var threadStandard = cutter.Parameters.Get<ThreadStandard>(EUnitSystem.Metric);
                        var threadPitch = cutter.Parameters.Get<ThreadPitch>();
                        var numberOfThreadTeeth = cutter.Parameters.Get<NumberOfThreadTeeth>();
                        var insertWidth = cutter.Parameters.Get<InsertWidth>();
                        var profileDistance = cutter.Parameters.Get<ProfileDistanceEx>();
                        // Gives the height of each tooth triangle. For example, an edge length of
                        // 20 with width 6 gives 14.
                        var threadYLength = theoreticalCuttingEdgeLength - insertWidth;
                        computationValue("threadYLength", threadYLength);
                        // These three points form the template triangle: a base from (0,0) to
                        // (insertWidth,0) and an apex offset by profileDistance and reaching
                        // threadYLength below the base.
                        var tPoint1 = new Point(0, 0);
                        var tPoint2 = new Point(profileDistance, -threadYLength);
                        var tPoint3 = new Point(insertWidth, 0);
                        var insertHeightV = theoreticalCuttingEdgeLength;
                        var insertHeight = threadYLength;
                        // threadLower
                        var lowerThreadOrigin = new Point(0, insertHeight);
                        var lowerPoint1Translated = Transformer.TranslatePoint(tPoint1, lowerThreadOrigin);
                        var lowerPoint2Translated = Transformer.TranslatePoint(tPoint2, lowerThreadOrigin);
                        var lowerPoint3Translated = Transformer.TranslatePoint(tPoint3, lowerThreadOrigin);
                        var lowerThreadTeethStroke = GenerateThreadTeeth(lowerPoint1Translated, lowerPoint2Translated, lowerPoint3Translated, threadStandard, threadPitch, true, numberOfThreadTeeth);
                        // threadUpper
                        var upperThreadOrigin = new Point(insertWidth, insertHeightV);
                        var upperPoint1Translated = Transformer.TranslatePoint(tPoint1, upperThreadOrigin);
                        var tPoint2Rotated = Transformer.RotatePoint(tPoint2, 180);
                        var upperPoint2Translated = Transformer.TranslatePoint(tPoint2Rotated, upperThreadOrigin);
                        var tPoint3Rotated = Transformer.RotatePoint(tPoint3, 180);
                        var upperPoint3Translated = Transformer.TranslatePoint(tPoint3Rotated, upperThreadOrigin);
                        var upperThreadTeethStroke = GenerateThreadTeeth(upperPoint1Translated, upperPoint2Translated, upperPoint3Translated, threadStandard, threadPitch, true, numberOfThreadTeeth);
                        // The fixing hole centre is at half the width across, and half the width
                        // above the lower base. With width 6 and height 14 that is (3,17). A
                        // diameter of 4 gives a radius of 2, so the left, bottom, right and top
                        // points are (1,17), (3,15), (5,17) and (3,19). cBottomThread is at x = 0
                        // on the same height.
                        var radiusFixingHole = fixingHoleDiameter / 2;
                        var lowerRectHalfSide = insertWidth / 2;
                        var cBottomThreadY = insertHeight + insertWidth / 2;
                        var cBottomThread = new Point(0, cBottomThreadY);
                        computationValue("CenterX", lowerRectHalfSide);
                        computationValue("CenterY", cBottomThreadY);
                        var cLeft = new Point(lowerRectHalfSide - radiusFixingHole, cBottomThreadY);
                        var cBottom = new Point(lowerRectHalfSide, cBottomThreadY - radiusFixingHole);
                        var cRight = new Point(lowerRectHalfSide + radiusFixingHole, cBottomThreadY);
                        var cTop = new Point(lowerRectHalfSide, cBottomThreadY + radiusFixingHole);
                        // Strokes are added in drawing order, beginning at lowerThreadOrigin,
                        // which is also passed to the Shape as its first argument. The
                        // construction lines bridge the two tooth profiles. The unstroked lines
                        // move over to the hole and back without drawing a visible edge, so
                        // reordering these additions changes the outline.
                        List<IStroke> Lines = new List<IStroke>();
                        Lines.AddRange(lowerThreadTeethStroke);
                        Lines.Add(new Line(upperThreadOrigin, isConstruction: true));
                        Lines.AddRange(upperThreadTeethStroke);
                        Lines.Add(new Line(lowerThreadOrigin, isConstruction: true));
                        Lines.AddRange(GetUnstrokedLines(cBottomThread, cLeft));
                        Lines.Add(new Arc(cRight, cBottom, isClockwise: true, isSmallArc: true));
                        Lines.Add(new Arc(cLeft, cTop, isClockwise: true, isSmallArc: true));
                        Lines.AddRange(GetUnstrokedLines(cBottomThread, lowerThreadOrigin));
                        // Records the parameter types this shape is declared to depend on.
                        var inputs = new ShapeInput(
                            typeof(TheoreticalCuttingEdgeLength),
                            typeof(FixingHoleDiameter),
                            typeof(InscribedCircleDiameter),
                            typeof(NumberOfThreadTeeth),
                            typeof(ProfileDistanceEx),
                            typeof(InsertWidth),
                            typeof(ThreadStandard)
                        );
                        var insert = new Shape(
                            lowerThreadOrigin,
                            EShapeType.Cutter,
                            Lines,
                            DefaultInsertExtrude(cutter.GetDepth()),
                            inputs
                        );
                        // Centres the insert on X by shifting it left by half the width. With
                        // width 6, the hole centre x of 3 moves to 0.
                        return Transformer.TranslateShape(insert, -insertWidth / 2, 0, 0);
                    }),
                    null,
                    null,
                    (Func<ThreadingInsert, IShape>)(_ =>
                    {
                        // Multi-point milling insert shifted left by half its width so it is
                        // centred on X.
                        var insertWidth = cutter.Parameters.Get<InsertWidth>();
                        return Transformer.TranslateShape(
                            GenerateMultiPointThreadMillingInsert(
                                cutter,
                                computationValue,
                                true),
                            -insertWidth / 2, 0);
                    }),
                    (Func<ThreadingInsert, IShape>)(_ =>
                    {
                        // Same insert built with false as its flag, rotated 180 degrees before the
                        // half-width shift. The shift comes after the rotation so it is not
                        // reversed by it.
                        var insertWidth = cutter.Parameters.Get<InsertWidth>();
                        return Transformer.TranslateShape(
                            Transformer.RotateShape(
                                GenerateMultiPointThreadMillingInsert(
                                    cutter,
                                    computationValue,
                                    false),
                                180),
                            -insertWidth / 2, 0);
                    }),
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null);
            // The collection initializer adds the single selected shape to a new ShapeComposite.
            return new ShapeComposite { composite };
        }
    }
}
