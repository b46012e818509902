/*
 * Builds two-dimensional outlines of boring bar holders from their stored parameters. The holder's
 * runtime type, the holder and a long positional list of generator delegates go to
 * DataTypeHandler.SubTypeBasedInvoke, and the ShapeComposite it returns goes to HandleOrientation
 * together with the parameter set. Each generator follows the same steps. It reads dimensions,
 * derives offsets of the head outline with trigonometry, and reports those values through the
 * computationValue callback. It then places the head outline so that it starts at y = shankLength,
 * and shifts the shank, the head and any scaling bound left by half the shank diameter. Some
 * variants delegate the head outline to GenerateAngledBoringBarHeadShape or
 * GenerateSideSlantedBoringBarHeadShape, passing a fixed angle.
 */
using System;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.Shapes
{
    public static partial class ShapeGenerator
    {
        /// <summary>
        /// Returns the oriented outline for a boring bar. computationValue receives each
        /// intermediate measurement under a string key, and it is invoked synchronously while the
        /// chosen generator runs, so a caller can collect those values alongside the shape.
        /// </summary>
        public static IShape GenerateBoringBarHolderShape(BoringBar holder,
            Action<string, double> computationValue)
        {
            // Captured by most of the lambdas below. The first real generator reads
            // holder.Parameters directly instead, which is the same object.
            var param = holder.Parameters;
            // Arguments are passed by position. The leading lambda returns null, and the long run
            // of null entries fills slots that have no generator. Inserting, removing or
            // reordering any delegate below therefore moves every later one into a different slot.
            return HandleOrientation( DataTypeHandler.SubTypeBasedInvoke(
                holder.GetType(),
                holder,
                (Func<BoringBar, ShapeComposite>) (t => { return null ; }),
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
                new Func<BoringBar, ShapeComposite>(t =>
                {
                    // All dimensions are read from the holder's parameters. Lengths run along y
                    // and widths run along x, with the shank occupying 0..shankLength and the head
                    // occupying shankLength..overallLength.
                    var headLength = holder.Parameters.Get<HeadLength>();
                    var shankDiameter = holder.Parameters.Get<ShankDiameter>();
                    var shankLength = holder.Parameters.Get<ShankLength>();
                    var upperHeadWidth = holder.Parameters.Get<UpperHeadWidth>();
                    var headWidth = holder.Parameters.Get<HeadWidth>();
                    // The top of the head outline sits at the sum of head and shank lengths. Every
                    // y coordinate of the head below is measured against this value.
                    var overallLength = headLength + shankLength;
                    var headTopAngle = holder.Parameters.Get<HeadTopAngle>();
                    // The back slope angle, in degrees, is 70 minus 25 times the fraction of the
                    // head width not covered by the upper head width. With headWidth 20 and
                    // upperHeadWidth 10, the angle is 70 - 1.25*10 = 57.5°, and the height is
                    // tan(57.5°)*10 ≈ 15.70. The angle reaches 70° when both widths are equal,
                    // where the height becomes 0, and 45° when upperHeadWidth is 0.
                    var topBackTriangleHeight1 =
                        Math.Tan(
                            DoubleExtension.ToRad(70 - (25 / headWidth) *
                                             (headWidth - upperHeadWidth))) * (headWidth - upperHeadWidth);
                    // The key strings passed to computationValue are what consumers look up, so
                    // renaming one changes what callers receive.
                    computationValue.Invoke("HeightOfHeadBackTriangle", topBackTriangleHeight1);
                    // This is a horizontal inset at the head base, taken from the complement of
                    // the top angle. With headTopAngle 80 and headLength 30, the inset is
                    // tan(10°)*30 ≈ 5.29.
                    var frontTriangleWidth =
                        Math.Tan((90 - headTopAngle).ToRad()) * headLength;
                    computationValue.Invoke("WidthOfHeadFrontTriangle", frontTriangleWidth);
                    // The shank is sized with headWidth as its third argument, so it matches the
                    // head it carries.
                    var shank = GenerateBoringShank(shankLength, shankDiameter, headWidth);
                    // The outline points are listed in order. They go up the left edge to the
                    // start of the back slope, across the top between x = headWidth -
                    // upperHeadWidth and x = headWidth, and down to the inset base point. The last
                    // point returns to the shank edge at x = shankDiameter. The Type list names
                    // the parameters the shape depends on.
                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        GetLines((0, shankLength), (0, overallLength - topBackTriangleHeight1),
                            (headWidth - upperHeadWidth, overallLength),
                            (headWidth, overallLength), (headWidth - frontTriangleWidth, shankLength),
                            (shankDiameter, shankLength)), DefaultBoringBarOvalArc(0, headWidth, holder.GetDepth()),
                        typeof(HeadLength), typeof(HeadWidth),
                        typeof(UpperHeadWidth), typeof(HeadTopAngle));
                    // The scaling bound spans the wider of head and shank and the full length.
                    // Each part gets the same -shankDiameter/2 shift, so they stay aligned with
                    // one another.
                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -shankDiameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -shankDiameter / 2, 0, 0),
                        Transformer.TranslateShape(
                            GenerateScalingBound(0, Math.Max(headWidth, shankDiameter), 0, overallLength), -shankDiameter / 2, 0, 0),
                    ];
                    return composite;
                }),
                new Func<BoringBar, ShapeComposite>(t =>
                {
                    // This variant is driven by FunctionalWidth instead of HeadWidth, and it uses
                    // fixed angles of 25° for the back slope and 5° offsets for the front.
                    var headLength = param.Get<HeadLength>();
                    var shankDiameter = param.Get<ShankDiameter>();
                    var shankLength = param.Get<ShankLength>();
                    var upperHeadWidth = param.Get<UpperHeadWidth>();
                    var functionalWidth = param.Get<FunctionalWidth>();
                    var headTopAngle = param.Get<HeadTopAngle>();
                    var overallLength = headLength + shankLength;
                    var backTriangleAngle = 25d;
                    var topTrianglesAngleOffset = 5;
                    var frontTrianglesAngleOffset = 5d;
                    // The top angle is reduced by the 5° offset and measured over the upper head
                    // width. With headTopAngle 60 and upperHeadWidth 8, the height is tan(25°)*8 ≈
                    // 3.73.
                    var frontTopTriangleHeight = Math.Tan((90 - headTopAngle - topTrianglesAngleOffset).ToRad()) * upperHeadWidth;
                    // This value is used as a horizontal inset at the base, not as a height. With
                    // headLength 40, it is tan(5°)*40 ≈ 3.50.
                    var frontBottomTriangleHeight = Math.Tan(frontTrianglesAngleOffset.ToRad()) * headLength;
                    // With functionalWidth 20 and upperHeadWidth 8, the back height is tan(25°)*12
                    // ≈ 5.60. The left edge of the head then starts at overallLength minus the sum
                    // of both top heights.
                    var backTriangleHeight2 =
                        Math.Tan(
                            (backTriangleAngle).ToRad()) *
                        (functionalWidth - upperHeadWidth);

                    // The same front-top height is reported under two keys.
                    computationValue.Invoke("HeightOfHeadTopTriangle", frontTopTriangleHeight);
                    computationValue.Invoke("HeightOfHeadTopAngleTriangle", frontTopTriangleHeight);
                    computationValue.Invoke("HeightOfHeadBackTriangle", backTriangleHeight2);
                    computationValue.Invoke("WidthOfHeadFrontTriangle", frontBottomTriangleHeight);

                    var shank = GenerateBoringShank(shankLength, shankDiameter, functionalWidth);
                    // The outline opens at the lowest point of the back slope and steps up through
                    // the upper head corner to the tip at (functionalWidth, overallLength). It
                    // then drops to the inset base, runs back along the shank line and ends at (0,
                    // shankLength).
                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        GetLines((0, overallLength - frontTopTriangleHeight - backTriangleHeight2),
                        (functionalWidth - upperHeadWidth, overallLength - frontTopTriangleHeight),
                        (functionalWidth, overallLength), (functionalWidth - frontBottomTriangleHeight, shankLength),
                        (shankDiameter, shankLength), (0, shankLength)), DefaultBoringBarOvalArc(0, functionalWidth, holder.GetDepth()),
                        typeof(HeadLength), typeof(FunctionalWidth),
                        typeof(UpperHeadWidth), typeof(HeadTopAngle));
                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -shankDiameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -shankDiameter / 2, 0, 0),
                        Transformer.TranslateShape(
                            GenerateScalingBound(0, Math.Max(functionalWidth, shankDiameter), 0, overallLength), -shankDiameter / 2, 0, 0),
                    ];
                    return composite;
                }),
                new Func<BoringBar, ShapeComposite>(t =>
                {
                    // The head outline comes from GenerateAngledBoringBarHeadShape with a fixed
                    // 95° angle. Only the widths needed for the arc and the shank are read here.
                    var functionalLength = param.Get<HeadLength>();
                    var functionalWidth = param.Get<FunctionalWidth>();
                    var diameter = param.Get<ShankDiameter>();
                    var shankLength = param.Get<ShankLength>();
                    

                    // The oval arc here is sized from functionalWidth alone. The other angled
                    // variants size it from functionalWidth plus half the shank diameter.
                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        GenerateAngledBoringBarHeadShape(holder, 95, computationValue), DefaultBoringBarOvalArc(0, functionalWidth, holder.GetDepth()), typeof(HeadLength),
                        typeof(HeadWidth), typeof(CuttingDepthRadialMaximum),
                        typeof(UpperHeadWidth), typeof(FunctionalWidth), typeof(HeadTopAngle), typeof(OverallLength));

                    // The shank width passed is functionalWidth plus the shank radius, which is
                    // the distance from the bar axis to the outer edge of the head.
                    var shank = GenerateBoringShank(shankLength, diameter, functionalWidth + diameter / 2);
                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -diameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -diameter / 2, 0, 0),
                    ];
                    return composite;
                }),
                new Func<BoringBar, ShapeComposite>(t =>
                {
                    // CuttingDepthRadialMaximum extends the head beyond HeadWidth. The outer edge
                    // of the head sits at finalHeadDiameter = headWidth + upperHeadCuttingLength.
                    var headLength = param.Get<HeadLength>();
                    var shankDiameter = param.Get<ShankDiameter>();
                    var shankLength = param.Get<ShankLength>();
                    var upperHeadCuttingLength = param.Get<CuttingDepthRadialMaximum>();
                    var functionalWidth = param.Get<FunctionalWidth>();
                    var headWidth = param.Get<HeadWidth>();
                    var headTopAngle = param.Get<HeadTopAngle>();
                    var overallLength = headLength + shankLength;
                    var finalHeadDiameter = headWidth + upperHeadCuttingLength;
                    // This is a shallow 3° back slope across the functional width. With
                    // functionalWidth 20, the height is tan(3°)*20 ≈ 1.05.
                    var lowerBackTriangleHeight =
                        (Math.Tan((3d).ToRad()) *
                         functionalWidth);
                    computationValue.Invoke("LowerBackTriangleHeight", lowerBackTriangleHeight);
                    // At 45° the height equals the horizontal run. With headWidth 16 and cutting
                    // length 6, finalHeadDiameter is 22, and against functionalWidth 20 the height
                    // is about 2.
                    var topBackTriangleHeight =
                        (Math.Tan((45d).ToRad()) *
                         (finalHeadDiameter - functionalWidth));
                    computationValue.Invoke("TopBackTriangleHeight", topBackTriangleHeight);
                    // This value is a vertical drop below the top at x = headWidth, reported under
                    // the key FrontTriangleHeight. With headTopAngle 12 and cutting length 6, the
                    // drop is tan(15°)*6 ≈ 1.61.
                    var frontTriangleWidth =
                        Math.Tan((3 + headTopAngle).ToRad()) * upperHeadCuttingLength;
                    computationValue.Invoke("FrontTriangleHeight", frontTriangleWidth);
                    var shank = GenerateBoringShank(shankLength, shankDiameter, finalHeadDiameter);
                    // The outline climbs the two back slopes to the tip at (finalHeadDiameter,
                    // overallLength). It then steps in to headWidth just below the tip, runs
                    // straight down to the shank line and closes at (0, shankLength).
                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        GetLines((0, overallLength - lowerBackTriangleHeight - topBackTriangleHeight),
                            (finalHeadDiameter - functionalWidth, overallLength - lowerBackTriangleHeight),
                            (finalHeadDiameter, overallLength), (headWidth, overallLength-frontTriangleWidth),
                            (headWidth, shankLength), (0, shankLength)), DefaultBoringBarOvalArc(0, headWidth+upperHeadCuttingLength, holder.GetDepth()),
                        typeof(HeadLength), typeof(FunctionalWidth), typeof(CuttingDepthRadialMaximum),
                        typeof(HeadWidth), typeof(HeadTopAngle));
                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -shankDiameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -shankDiameter / 2, 0, 0),
                        Transformer.TranslateShape(
                            GenerateScalingBound(0, Math.Max(finalHeadDiameter, shankDiameter), 0, overallLength), -shankDiameter / 2, 0, 0)
                    ];
                    return composite;
                }),

                new Func<BoringBar, ShapeComposite>(t =>
                {
                    // Widths here are measured from the left edge of the shank, so fullWidth adds
                    // the shank radius to the functional width. The cutting edge length is treated
                    // as a radius laid out at a fixed 15°.
                    var headLength = param.Get<HeadLength>();
                    var functionalWidth = param.Get<FunctionalWidth>();
                    var shankDiameter = param.Get<ShankDiameter>();
                    var shankLength = param.Get<ShankLength>();
                    var upperHeadWidth = param.Get<UpperHeadWidth>();
                    var expectedCuttingEdgeLength = param.Get<ExpectedCuttingEdgeLength>();
                    var lowerHeadWidth = param.Get<HeadWidth>();
                    var functionalLength = headLength + shankLength;
                    var radius = expectedCuttingEdgeLength;
                    var fullWidth = shankDiameter / 2 + functionalWidth;
                    // This is the x position where the upper head width ends. The back triangle
                    // uses it as its height, which makes the back slope run at 45°.
                    var headWidth = fullWidth - upperHeadWidth;
                    var heightOfHeadBackTriangle = headWidth;
                    var cuttingEdgeAngle = 15d;
                    // With radius 4, the front height is sin(15°)*4 ≈ 1.04 and the cutting part
                    // width is cos(15°)*4 ≈ 3.86.
                    var heightOfHeadFrontTriangle = Math.Sin(cuttingEdgeAngle.ToRad()) * radius;
                    var cuttingPartWidth = Math.Cos(cuttingEdgeAngle.ToRad()) * radius;
                    var frontBottomTriangleAngle = 75d;
                    // This is how far the lower head is set in from the full width. A steep 75°
                    // slope turns it into a height of about 3.73 times the offset.
                    var offset = fullWidth - lowerHeadWidth;

                    var heightOfHeadFrontBottomTriangle =
                        Math.Tan((frontBottomTriangleAngle).ToRad()) *
                        offset;

                    computationValue.Invoke("FunctionalLength", functionalLength);
                    computationValue.Invoke("HeightOfHeadFrontTriangle", heightOfHeadFrontTriangle);
                    computationValue.Invoke("HeightOfHeadFrontBottomTriangle", heightOfHeadFrontBottomTriangle);
                    computationValue.Invoke("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);
                    computationValue.Invoke("WidthOfHeadFrontTriangle", cuttingPartWidth);
                    computationValue.Invoke("FullWidth", fullWidth);
                    var shank = GenerateBoringShank(shankLength, shankDiameter, functionalWidth);
                    // This list is built in outline order across several AddRange calls, so their
                    // sequence determines how the segments follow one another.
                    var outlineList = GetLines(
            (0, functionalLength - heightOfHeadBackTriangle),
            (headWidth, functionalLength),
            (fullWidth - cuttingPartWidth, functionalLength));
                    // These two segments are built with GetUnstrokedLines rather than GetLines.
                    // They mark the full-width corner and a vertical line at x = fullWidth running
                    // from y = 0.
                    outlineList.AddRange(GetUnstrokedLines(
                        (fullWidth, functionalLength),
                        (fullWidth - cuttingPartWidth, functionalLength)));
                    outlineList.AddRange(GetLines(
                        (fullWidth, functionalLength - heightOfHeadFrontTriangle)));
                    outlineList.AddRange(GetUnstrokedLines(
                        (fullWidth, 0),
                        (fullWidth, functionalLength - heightOfHeadFrontTriangle)));
                    // The lower edge resumes at lowerHeadWidth below the front and front-bottom
                    // slopes, runs down to the shank line and closes at (0, shankLength).
                    outlineList.AddRange(GetLines(
                        (lowerHeadWidth, functionalLength - heightOfHeadFrontTriangle - heightOfHeadFrontBottomTriangle),
                        (lowerHeadWidth, shankLength),
                        (0, shankLength)));
                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        outlineList, DefaultBoringBarOvalArc(0, functionalWidth + shankDiameter / 2, holder.GetDepth()),
                        typeof(HeadLength), typeof(UpperHeadWidth),
                        typeof(FunctionalWidth),typeof(ExpectedCuttingEdgeLength),typeof(HeadWidth));

                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -shankDiameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -shankDiameter / 2, 0, 0),
                    ];
                    return composite;
                }),

                new Func<BoringBar, ShapeComposite>(t =>
                {
                    // This variant has no separate head width. The head spans from the bar axis
                    // side to fullWidth = shankRadius + functionalWidth.
                    var headLength = param.Get<HeadLength>();
                    var functionalWidth = param.Get<FunctionalWidth>();
                    var shankDiameter = param.Get<ShankDiameter>();
                    var shankLength = param.Get<ShankLength>();
                    var functionalLength = headLength + shankLength;
                    var shankRadius = shankDiameter / 2;
                    var fullWidth = shankRadius + functionalWidth;
                    // With shankDiameter 16 and functionalWidth 12, fullWidth is 20, so the back
                    // height is tan(50°)*20 ≈ 23.84.
                    var heightOfHeadBackTriangle =
                        Math.Tan((50d).ToRad()) * fullWidth;
                    var offsetFromCenter = 85d;
                    // The slope at 85° is very steep. With the same numbers, the front height is
                    // tan(85°)*(12 - 8) ≈ 45.72. The value is negative when functionalWidth is
                    // below the shank radius.
                    var heightOfHeadFrontTriangle =
                        Math.Tan((offsetFromCenter).ToRad()) * (functionalWidth - shankRadius);
                    computationValue.Invoke("HeightOfHeadFrontTriangle", heightOfHeadFrontTriangle);
                    computationValue.Invoke("FunctionalLength", functionalLength);
                    computationValue.Invoke("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);
                    var shank = GenerateBoringShank(shankLength, shankDiameter, functionalWidth);
                    // The outline starts at the bottom of the back slope. It is paired with an
                    // unstroked segment along x = 0 up to the top, and stroked lines continue from
                    // the tip at (fullWidth, functionalLength).
                    var outlineList = GetLines(
                        (0, functionalLength - heightOfHeadBackTriangle));
                    outlineList.AddRange(GetUnstrokedLines(
                        (0, functionalLength),
                        (0, functionalLength - heightOfHeadBackTriangle)));
                    // From the tip, the outline falls to x = shankDiameter at the front height
                    // below the top, then runs down to the shank line and closes at x = 0.
                    outlineList.AddRange(GetLines(
                        (fullWidth, functionalLength),
                        (shankDiameter, functionalLength - heightOfHeadFrontTriangle),
                        (shankDiameter, shankLength),
                        (0, shankLength)));
                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        outlineList, DefaultBoringBarOvalArc(0, shankRadius + functionalWidth, holder.GetDepth()),
                        typeof(HeadLength), typeof(FunctionalWidth));
                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -shankDiameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -shankDiameter / 2, 0, 0),
                    ];
                    return composite;
                }),

                new Func<BoringBar, ShapeComposite>(t =>
                {
                    // This generator uses the same 95° angled head as the earlier angled variant,
                    // but sizes the oval arc from the shank radius plus functional width.
                    var headLength = param.Get<HeadLength>();
                    var functionalWidth = param.Get<FunctionalWidth>();
                    var diameter = param.Get<ShankDiameter>();
                    var shankLength = param.Get<ShankLength>();
                    

                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        GenerateAngledBoringBarHeadShape(holder, 95, computationValue), DefaultBoringBarOvalArc(0, diameter/2+functionalWidth, holder.GetDepth()), typeof(HeadLength),
                        typeof(HeadWidth), typeof(CuttingDepthRadialMaximum),
                        typeof(UpperHeadWidth), typeof(FunctionalWidth), typeof(HeadTopAngle), typeof(OverallLength));

                    var shank = GenerateBoringShank(shankLength, diameter, functionalWidth + diameter / 2);
                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -diameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -diameter / 2, 0, 0),
                    ];
                    return composite;
                }),
                new Func<BoringBar, ShapeComposite>(t =>
                {
                    var headLength = param.Get<HeadLength>();
                    var functionalWidth = param.Get<FunctionalWidth>();
                    var diameter = param.Get<ShankDiameter>();
                    var shankLength = param.Get<ShankLength>();
                    

                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        GenerateAngledBoringBarHeadShape(holder, 95, computationValue), DefaultBoringBarOvalArc(0, functionalWidth+diameter/2, holder.GetDepth()), typeof(HeadLength),
                        typeof(HeadWidth), typeof(CuttingDepthRadialMaximum),
                        typeof(UpperHeadWidth), typeof(FunctionalWidth), typeof(HeadTopAngle), typeof(OverallLength));

                    var shank = GenerateBoringShank(shankLength, diameter, functionalWidth + diameter / 2);
                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -diameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -diameter / 2, 0, 0),
                    ];
                    return composite;
                }), 
                new Func<BoringBar, ShapeComposite>(t =>
                {
                    // The head outline comes from GenerateSideSlantedBoringBarHeadShape with a
                    // fixed 117.5° angle. HeadWidth and OverallLength are not in this shape's Type
                    // list.
                    var headLength = param.Get<HeadLength>();
                    var functionalWidth = param.Get<FunctionalWidth>();
                    var diameter = param.Get<ShankDiameter>();
                    var shankLength = param.Get<ShankLength>();
                    

                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        GenerateSideSlantedBoringBarHeadShape(holder, 117.5, computationValue), DefaultBoringBarOvalArc(0, diameter / 2+functionalWidth, holder.GetDepth()), typeof(HeadLength),
                        typeof(CuttingDepthRadialMaximum),
                        typeof(UpperHeadWidth), typeof(FunctionalWidth), typeof(HeadTopAngle));

                    var shank = GenerateBoringShank(shankLength, diameter, functionalWidth + diameter / 2);
                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -diameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -diameter / 2, 0, 0),
                    ];
                    return composite;
                }),
                new Func<BoringBar, ShapeComposite>(t =>
                {
                    // This variant uses the angled head generator with 62.5° instead of 95°.
                    // Everything else matches the other angled variants.
                    var headLength = param.Get<HeadLength>();
                    var functionalWidth = param.Get<FunctionalWidth>();
                    var diameter = param.Get<ShankDiameter>();
                    var shankLength = param.Get<ShankLength>();
                    

                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        GenerateAngledBoringBarHeadShape(holder, 62.5, computationValue), DefaultBoringBarOvalArc(0, diameter/2+functionalWidth, holder.GetDepth()), typeof(HeadLength),
                        typeof(HeadWidth), typeof(CuttingDepthRadialMaximum),
                        typeof(UpperHeadWidth), typeof(FunctionalWidth), typeof(HeadTopAngle), typeof(OverallLength));

                    var shank = GenerateBoringShank(shankLength, diameter, functionalWidth + diameter / 2);
                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -diameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -diameter / 2, 0, 0),
                    ];
                    return composite;
                }),

                new Func<BoringBar, ShapeComposite>(t =>
                {
                    // ExpectedInsertDiameter sets a rounded corner at the tip, whose radius is
                    // half that diameter.
                    var headLength = param.Get<HeadLength>();
                    var functionalWidth = param.Get<FunctionalWidth>();
                    var cuttingEdgeWidth = param.Get<ExpectedInsertDiameter>();
                    var shankDiameter = param.Get<ShankDiameter>();
                    var shankLength = param.Get<ShankLength>();
                    var upperHeadWidth = param.Get<UpperHeadWidth>();
                    var radius = cuttingEdgeWidth /2;
                    var shankRadius = shankDiameter / 2;
                    var fullWidth = functionalWidth + shankRadius;
                    var functionalLength = headLength+  shankLength;
                    // This is the x position where the upper head width ends, measured from
                    // fullWidth. The back triangle uses it as its height, which gives a 45° back
                    // slope.
                    var positiveUpperHeadWidth = fullWidth - upperHeadWidth;
                    var heightOfHeadBackTriangle = positiveUpperHeadWidth;
                    // This is reused unchanged as the front triangle height, so the front slope
                    // rises from (shankDiameter, shankLength) at 45°.
                    var fullWidthWithoutDiameter = functionalWidth - shankRadius;
                    var heightOfHeadFrontTriangle = fullWidthWithoutDiameter;
                    const double cutAngle = 45;
                    // sin 45° and cos 45° are equal, so the same value serves both axes. With
                    // radius 4, both are about 2.83.
                    var at = Math.Sin(cutAngle.ToRad()) * radius;
                    var co = at;
                    computationValue.Invoke("HeightOfHeadFrontTriangle", heightOfHeadFrontTriangle);
                    computationValue.Invoke("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);
                    computationValue.Invoke("FullWidth", fullWidth);
                    computationValue.Invoke("FunctionalLength", functionalLength);
                    var shank = GenerateBoringShank(shankLength, shankDiameter, functionalWidth + shankDiameter/2);
                    // The stroked top edge stops one radius short of the full width, where the
                    // rounded corner begins.
                    var outlineList = GetLines(
                        (0, functionalLength - heightOfHeadBackTriangle),
                            (positiveUpperHeadWidth, functionalLength),
                            (fullWidth- radius, functionalLength)
                        );
                        // This unstroked segment spans the corner square, from the full-width top
                        // point to the start of the rounding.
                        outlineList.AddRange(GetUnstrokedLines(
                        (fullWidth, functionalLength),
                            (fullWidth- radius, functionalLength)));
                        // Both end points lie on a circle of the insert radius centred at
                        // (fullWidth - radius, functionalLength - radius). One is at 0°, the other
                        // at 45°. With radius 4, they are (fullWidth, functionalLength - 4) and
                        // (fullWidth - 1.17, functionalLength - 1.17).
                        outlineList.Add(new Arc(new Point(fullWidth, functionalLength - radius, 0),
                            new Point(fullWidth - radius + at, functionalLength - (radius- co),0),true, false, true, false));
                        // The outline continues from the arc down the full-width side to the top
                        // of the front slope, then back to the shank edge and the origin line.
                        outlineList.AddRange(GetLines(
                            (fullWidth, shankLength+heightOfHeadFrontTriangle),
                            (shankDiameter, shankLength),
                            (0, shankLength)
                        ));
                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        outlineList, DefaultBoringBarOvalArc(0, shankRadius+functionalWidth, holder.GetDepth()), typeof(HeadLength), typeof(UpperHeadWidth),
                        typeof(FunctionalWidth),
                        typeof(ExpectedInsertDiameter));

                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -shankDiameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -shankDiameter / 2, 0, 0),
                    ];
                    return composite;
                }),

                new Func<BoringBar, ShapeComposite>(t =>
                {
                    // The side-slanted head generator is used again, here with 107.5° instead of
                    // 117.5°. The shank, arc and shift are the same as in the other variants.
                    var headLength = param.Get<HeadLength>();
                    var functionalWidth = param.Get<FunctionalWidth>();
                    var diameter = param.Get<ShankDiameter>();
                    var shankLength = param.Get<ShankLength>();
                    

                    var shape = new Shape(new Point(0, shankLength, 0), EShapeType.TurningHolderHead,
                        GenerateSideSlantedBoringBarHeadShape(holder, 107.5, computationValue), DefaultBoringBarOvalArc(0, functionalWidth+diameter/2, holder.GetDepth()), typeof(HeadLength),
                        typeof(CuttingDepthRadialMaximum), typeof(UpperHeadWidth), typeof(FunctionalWidth), typeof(HeadTopAngle));

                    var shank = GenerateBoringShank(shankLength, diameter, functionalWidth + diameter / 2);
                    ShapeComposite composite =
                    [
                        Transformer.TranslateShape(shank, -diameter / 2, 0, 0),
                        Transformer.TranslateShape(shape, -diameter / 2, 0, 0),
                    ];
                    return composite;
                })),param);
        }
    }
}
