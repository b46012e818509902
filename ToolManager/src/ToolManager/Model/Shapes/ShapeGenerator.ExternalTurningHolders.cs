/*
 * Builds the 2D outline shape of an external turning holder, choosing the construction by the
 * holder's runtime subtype. GenerateExternalTurningHolderShape passes a positional list of builder
 * delegates to DataTypeHandler.SubTypeBasedInvoke, then hands the returned shape and the holder's
 * parameter container to HandleOrientation. Most builders read lengths, widths and angles from
 * that container, make a square shank, add a head Shape anchored at y = shankLength, and return
 * both in a ShapeComposite shifted left by half the shank width. Derived lengths are reported by
 * name through the computationValue callback. The private methods further down are head builders
 * that single delegate slots call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;

namespace ToolManager.Model.Shapes
{
    public static partial class ShapeGenerator
    {
        #region External turning holder

        /// <summary>
        /// Generates a shape for an external turning holder of specific type <see cref="ExternalTurningHolder"/>.
        /// </summary>
        /// <param name="holder">External turning holder from which the shape is generated.</param>
        /// <param name="computationValue">Action to tell computation value.</param>
        /// <returns>A generated shape.</returns>
        public static IShape GenerateExternalTurningHolderShape(ExternalTurningHolder holder, Action<string, double> computationValue)
        {
            // Every delegate below captures this one container instead of reading
            // holder.Parameters itself, and the same container is handed to HandleOrientation
            // afterwards. Geometry and orientation therefore work from identical parameter values.
            ParameterContainer holderParameters = holder.Parameters;

            // SubTypeBasedInvoke receives only the runtime type, the holder and a flat list of
            // delegates, so a builder is tied to its subtype purely by its position in the list.
            // Inserting, removing or reordering any entry, including the bare nulls, moves every
            // later builder onto a different subtype. The first delegate returns a null shape, and
            // the null entries fill positions that have no builder here. Whatever shape the
            // selected delegate returns is passed straight into HandleOrientation.
            return HandleOrientation(Helpers.DataTypeHandler.SubTypeBasedInvoke<ExternalTurningHolder, IShape>(
                holder.GetType(), holder,

               t => null,
               null, null, null, null, null, null, null, null, null, null,
               null, null, null, null, null, null, null, null, null, null,
               null, null, null, null, null, null, null, null, null, null,
               null, null, null, null, null, null, null, null, null, null,
               null, null, null, null, null, null, null, null, null, null,
               null, null, null, null, null,

               t =>
               {
                   // This body is repeated word for word in a later slot. Editing one copy does
                   // not change the shape produced for the other subtype.
                   var headWidth = holderParameters.Get<HeadWidth>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   // The third GenerateSquareShank argument varies from branch to branch. It is
                   // headWidth here. It is 0 in every branch whose head comes from the W, S or
                   // side-slanted helpers. It is functionalWidth in several hand-drawn heads.
                   IShape shank = GenerateSquareShank(shankLength, shankWidth, headWidth);

                   // Anchoring the head at (0, shankLength, 0) puts its outline in the same
                   // coordinates as the shank, so y = shankLength is the joint between shank and
                   // head. Extrusion depth comes from holder.GetDepth(). The typeof arguments name
                   // the parameter types attached to this head shape.
                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateInsertRHeadShapeCDXDefined(holder, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(HeadWidth),
                       typeof(CuttingDepthMaximum),
                       typeof(FunctionalWidthSecondary),
                       typeof(FunctionalWidth));

                   // Both parts are moved by the same -shankWidth / 2 in x, which keeps them
                   // aligned. The head outlines span x = 0 to x = shankWidth at their base, so a
                   // shankWidth of 20 places that base edge at -10 and 10 after the shift.
                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   var headLength = holderParameters.Get<HeadLength>();
                   var headWidth = holderParameters.Get<HeadWidth>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   // HeadTopAngle is turned into radians here, before the tangent below. Some
                   // later branches keep it in degrees and convert inside the formula instead.
                   var headTopAngle = DoubleExtension.ToRad(holderParameters.Get<HeadTopAngle>());
                   var shankLength = holderParameters.Get<ShankLength>();

                   // The chamfer height is headWidth times the tangent of the angle's complement.
                   // Example: headTopAngle 60°, headWidth 10, so tan(30°) ≈ 0.577 and the height
                   // is about 5.77. At 45° the height equals headWidth, and it grows without bound
                   // as the angle nears 0.
                   double heightOfUpperTriangle = Math.Tan(Math.PI / 2 - headTopAngle) * headWidth;
                   // The callback only receives a name and a value. It has no effect on the
                   // outline built below.
                   computationValue("HeightOfUpperTriangle", heightOfUpperTriangle);

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, headWidth);

                   // The outline opens with a single Line at (0, shankLength), the joint corner.
                   // After it comes an unstroked segment down the left edge from the head top,
                   // then the stroked profile. The chamfer runs from the left edge,
                   // heightOfUpperTriangle below the top, up to (headWidth, top). The profile then
                   // drops to the joint, runs to shankWidth and returns to x = 0.
                   List<IStroke> lines = new List<IStroke>() { new Line(0, shankLength, 0, true, false) };
                   lines.AddRange(GetUnstrokedLines((0, shankLength + headLength), (0, shankLength)));
                   // Worked example: shankLength 100, headLength 30, headWidth 10, chamfer 5.77.
                   // The stroked points are (0, 124.23), (10, 130), (10, 100), (shankWidth, 100)
                   // and (0, 100).
                   lines.AddRange(GetLines(
                       (0, shankLength + headLength - heightOfUpperTriangle),
                       (headWidth, shankLength + headLength),
                       (headWidth, shankLength),
                       (shankWidth, shankLength),
                       (0, shankLength)));

                   // HeadTopAngle is listed here because this outline reads it. The first branch's
                   // list has no angle type because its outline comes from the CDX helper.
                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       lines,
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(HeadWidth),
                       typeof(HeadTopAngle));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   // Only the shank dimensions are read here. The whole head outline comes from
                   // GenerateInsertWSpecificExternalTurningHolderHeadShape, which reads whatever
                   // else it needs from the holder.
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   // The literal 90 goes to the W helper unconverted. Other slots pass 45 and 60
                   // to the same helper, while calls to GenerateHeadTopAngleDefinedTurningHolder
                   // wrap their angle in ToRad.
                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateInsertWSpecificExternalTurningHolderHeadShape(holder, 90, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(ExpectedCuttingEdgeLength));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t => GenerateHeadTopAngleDefinedTurningHolder(DoubleExtension.ToRad(75), holder, computationValue),

               t => SpecificExternalTurningHolderN2_Head1(holder, computationValue),

               t =>
               {
                   // This branch has the same head as the first built branch but passes 0 instead
                   // of headWidth to the shank builder and lists the parameter types in a
                   // different order. A later slot repeats this body exactly.
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateInsertRHeadShapeCDXDefined(holder, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(FunctionalWidthSecondary),
                       typeof(CuttingDepthMaximum),
                       typeof(HeadWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   // This body is identical to the first built branch, including headWidth as the
                   // shank's third argument.
                   var headWidth = holderParameters.Get<HeadWidth>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, headWidth);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateInsertRHeadShapeCDXDefined(holder, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(HeadWidth),
                       typeof(CuttingDepthMaximum),
                       typeof(FunctionalWidthSecondary),
                       typeof(FunctionalWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   var headLength = holderParameters.Get<HeadLength>();
                   var headWidth = holderParameters.Get<HeadWidth>();
                   // HeadTopAngle is converted to radians because it is combined with backAngle in
                   // radians below.
                   var headTopAngle = DoubleExtension.ToRad(holderParameters.Get<HeadTopAngle>());
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();
                   var functionalWidth = holderParameters.Get<FunctionalWidth>();

                   // The head's top edge sits at functionalLength, the shank length plus the head
                   // length. Every y coordinate below is measured from the shank's base.
                   double functionalLength = headLength + shankLength;
                   // The back side of the head is fixed at 45°, so heightToTopFromCuttingSide
                   // equals headWidth - functionalWidth.
                   double backAngle = DoubleExtension.ToRad(45);
                   // Tangent has period π, so this equals -tan(45° + headTopAngle). It is positive
                   // only when headTopAngle lies between 45° and 135°. Example: headTopAngle 60°,
                   // functionalWidth 10, tan(-105°) ≈ 3.73, height about 37.3. For headTopAngle
                   // 30° the value is about -37.3, which puts the left point above the top edge.
                   double headCuttingHeight = Math.Tan(2 * Math.PI - backAngle - headTopAngle) * functionalWidth;
                   double widthToTopFromCuttingSide = headWidth - functionalWidth;
                   // Example: headWidth 25 and functionalWidth 10 give 15, since tan(45°) = 1.
                   double heightToTopFromCuttingSide = Math.Tan(backAngle) * widthToTopFromCuttingSide;

                   computationValue("HeightToTopFromCuttingSide", heightToTopFromCuttingSide);
                   computationValue("HeadCuttingHeight", headCuttingHeight);
                   computationValue("HeightToTopFromCuttingSide", heightToTopFromCuttingSide);

                   // The shank gets headWidth as its third argument.
                   IShape shank = GenerateSquareShank(shankLength, shankWidth, headWidth);

                   // The profile runs up the left edge to the start of the cutting slope, out to
                   // the tip at (functionalWidth, top), down the 45° back face to the right edge,
                   // down to the joint and back to x = 0. Example: shankLength 100, headLength 40,
                   // functionalWidth 10, headWidth 25, headTopAngle 60° give (0, 102.7), (10,
                   // 140), (25, 125), (25, 100), (shankWidth, 100) and (0, 100).
                   List<IStroke> lines = GetLines(
                       (0, shankLength),
                       (0, functionalLength - headCuttingHeight),
                       (functionalWidth, functionalLength),
                       (headWidth, functionalLength - heightToTopFromCuttingSide),
                       (headWidth, shankLength),
                       (shankWidth, shankLength),
                       (0, shankLength));

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       lines,
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(HeadWidth),
                       typeof(HeadTopAngle),
                       typeof(FunctionalWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   // This is the W-helper pattern again, with 45 passed where the earlier branch
                   // passed 90.
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateInsertWSpecificExternalTurningHolderHeadShape(holder, 45, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(ExpectedCuttingEdgeLength));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t => GenerateHeadTopAngleDefinedTurningHolder(DoubleExtension.ToRad(60), holder, computationValue),

               t =>
               {
                   // This is the W-helper pattern again, with 60 as the helper's angle argument.
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateInsertWSpecificExternalTurningHolderHeadShape(holder, 60, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(ExpectedCuttingEdgeLength));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   var headLength = holderParameters.Get<HeadLength>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();
                   var upperHeadWidth = holderParameters.Get<UpperHeadWidth>();
                   var headWidth = holderParameters.Get<HeadWidth>();
                   double functionalLength = headLength + shankLength;
                   // HeadTopAngle stays in degrees in this branch. The formulas below subtract it
                   // from degree constants before calling ToRad.
                   var headTopAngle = holderParameters.Get<HeadTopAngle>();

                   // The back angle in degrees is 70 - (25 / headWidth) * (headWidth -
                   // upperHeadWidth). It falls linearly from 70° when upperHeadWidth equals
                   // headWidth to 45° when upperHeadWidth is 0. Example: headWidth 20,
                   // upperHeadWidth 10 give 57.5°, tan ≈ 1.570, height about 15.7.
                   double heightOfHeadBackTriangle = Math.Tan(DoubleExtension.ToRad(70 - 25 / headWidth * (headWidth - upperHeadWidth))) * (headWidth - upperHeadWidth);
                   computationValue("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);

                   // The front face leans by 90° - headTopAngle over the full head length.
                   // Example: headTopAngle 80°, headLength 30, tan(10°) ≈ 0.176, width about 5.29.
                   // At 90° the face is vertical and the width is 0.
                   double widthOfHeadFrontTriangle = Math.Tan(DoubleExtension.ToRad(90 - headTopAngle)) * headLength;
                   computationValue("WidthOfHeadFrontTriangle", widthOfHeadFrontTriangle);

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, headWidth);

                   // The profile starts at the back bevel on the left edge and climbs to
                   // (headWidth - upperHeadWidth, top). It crosses the flat top of width
                   // upperHeadWidth to (headWidth, top), then follows the slanted front face down
                   // to (headWidth - widthOfHeadFrontTriangle, shankLength) and on to (shankWidth,
                   // shankLength).
                   List<IStroke> lines = new List<IStroke>() { new Line(0, shankLength, 0, true, false) };
                   lines.AddRange(GetUnstrokedLines((0, functionalLength), (0, shankLength)));
                   lines.AddRange(GetLines(
                       (0, functionalLength - heightOfHeadBackTriangle),
                       (headWidth - upperHeadWidth, functionalLength),
                       (headWidth, functionalLength),
                       (headWidth - widthOfHeadFrontTriangle, shankLength),
                       (shankWidth, shankLength)));

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       lines,
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(HeadWidth),
                       typeof(UpperHeadWidth),
                       typeof(HeadTopAngle));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t => SpecificExternalTurningHolder_WNHead1(holder, computationValue),

               t =>
               {
                   var headLength = holderParameters.Get<HeadLength>();
                   var shankLength = holderParameters.Get<ShankLength>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var functionalWidth = holderParameters.Get<FunctionalWidth>();
                   var functionalWidthSecondary = holderParameters.Get<FunctionalWidthSecondary>();

                   // With a 45° angle the back triangle's height equals functionalWidthSecondary.
                   double headAngle = 45;
                   double heightOfHeadBackTriangle = functionalWidthSecondary * Math.Tan(DoubleExtension.ToRad(headAngle));
                   double functionalLength = headLength + shankLength;

                   // The two values computed here are only reported through the callback. The head
                   // outline itself comes from GenerateInsertRHeadShapeHeadTopAngleDefined on the
                   // next lines.
                   computationValue("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);
                   computationValue("functionalLength", functionalLength);

                   // The shank gets functionalWidth as its third argument. That is the pattern
                   // used by the heads drawn from functionalWidth.
                   IShape shank = GenerateSquareShank(shankLength, shankWidth, functionalWidth);
                   List<IStroke> lines = GenerateInsertRHeadShapeHeadTopAngleDefined(holder, computationValue);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       lines,
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidthSecondary),
                       typeof(FunctionalWidth),
                       typeof(HeadWidth),
                       typeof(HeadTopAngle),
                       typeof(ExpectedInsertDiameter));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t => SpecificExternalTurningHolder_Z(holder, computationValue),

               t => GenerateHeadTopAngleDefinedTurningHolder(DoubleExtension.ToRad(40), holder, computationValue),

               t =>
               {
                   var headLength = holderParameters.Get<HeadLength>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();
                   var upperHeadWidth = holderParameters.Get<UpperHeadWidth>();
                   var functionalWidth = holderParameters.Get<FunctionalWidth>();
                   var headWidth = holderParameters.Get<HeadWidth>();
                   double functionalLength = headLength + shankLength;

                   // The two back faces are fixed at 45° and 72.5°, and the insert face uses
                   // 17.5°.
                   double lowerAngle = DoubleExtension.ToRad(45);
                   double upperAngle = DoubleExtension.ToRad(72.5);
                   // Example: upperHeadWidth 8 gives 8 / tan(72.5°) ≈ 8 / 3.172 ≈ 2.52.
                   double heightOfUpperTriangle = upperHeadWidth / Math.Tan(upperAngle);
                   // With tan(45°) = 1 this is simply functionalWidth - upperHeadWidth. Example:
                   // 25 - 8 = 17.
                   double heightOfLowerTriangle = (functionalWidth - upperHeadWidth) / Math.Tan(lowerAngle);
                   // This height is positive only while functionalWidth exceeds headWidth.
                   // Example: functionalWidth 25, headWidth 20 give 5 / tan(17.5°) ≈ 5 / 0.315 ≈
                   // 15.86.
                   double heightOfInsertTriangle = (functionalWidth - headWidth) / Math.Tan(DoubleExtension.ToRad(17.5));

                   computationValue("HeightOfUpperTriangle", heightOfUpperTriangle);
                   computationValue("HeightOfLowerTriangle", heightOfLowerTriangle);
                   computationValue("HeightOfInsertTriangle", heightOfInsertTriangle);

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, functionalWidth);

                   List<IStroke> lines = new List<IStroke>() { new Line(new Geometry.Point(0, shankLength, 0), true, false) };
                   lines.AddRange(GetUnstrokedLines((0, functionalLength), (0, shankLength)));
                   // With the values above the points are (0, top - 19.52), (17, top - 2.52), the
                   // tip at (25, top), (20, top - 15.86), then (20, shankLength), (shankWidth,
                   // shankLength) and (0, shankLength). The tip reaches out to functionalWidth,
                   // beyond headWidth.
                   lines.AddRange(GetLines(
                       (0, functionalLength - (heightOfUpperTriangle + heightOfLowerTriangle)),
                       (functionalWidth - upperHeadWidth, functionalLength - heightOfUpperTriangle),
                       (functionalWidth, functionalLength),
                       (headWidth, functionalLength - heightOfInsertTriangle),
                       (headWidth, shankLength),
                       (shankWidth, shankLength),
                       (0, shankLength)));

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       lines,
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(UpperHeadWidth),
                       typeof(HeadWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   var headLength = holderParameters.Get<HeadLength>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();
                   var upperHeadWidth = holderParameters.Get<UpperHeadWidth>();
                   var functionalWidth = holderParameters.Get<FunctionalWidth>();
                   // HeadTopAngle stays in degrees here and only enters ToRad after being
                   // subtracted from 90 and 3.
                   var headTopAngle = holderParameters.Get<HeadTopAngle>();
                   double functionalLength = headLength + shankLength;

                   // The back angle in degrees is 60 - (45 / functionalWidth) * (functionalWidth -
                   // upperHeadWidth). It is 60° when upperHeadWidth equals functionalWidth and
                   // falls linearly to 15° when upperHeadWidth is 0. Example: 20 and 10 give
                   // 37.5°.
                   double headBackAngle = 60 - 45 / functionalWidth * (functionalWidth - upperHeadWidth);
                   // A fixed 3° is taken off the complement of the head top angle. Example:
                   // headTopAngle 80°, upperHeadWidth 10, tan(7°) ≈ 0.123, height about 1.23.
                   double heightOfHeadTopAngleTriangle = Math.Tan(DoubleExtension.ToRad(90 - headTopAngle - 3)) * upperHeadWidth;
                   // The same 3° sets the front face's lean over the head length. Example:
                   // headLength 30, tan(3°) ≈ 0.052, width about 1.57.
                   double widthOfHeadFrontTriangle = Math.Tan(DoubleExtension.ToRad(3)) * headLength;
                   computationValue("WidthOfHeadFrontTriangle", widthOfHeadFrontTriangle);
                   // Example: functionalWidth 20, upperHeadWidth 10 and a 37.5° back angle give
                   // tan ≈ 0.767, so the height is about 7.67.
                   double heightOfHeadBackTriangle = Math.Tan(DoubleExtension.ToRad(headBackAngle)) * (functionalWidth - upperHeadWidth);
                   computationValue("HeightOfHeadTopAngleTriangle", heightOfHeadTopAngleTriangle);
                   computationValue("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, functionalWidth);

                   List<IStroke> lines = new List<IStroke>() { new Line(new Geometry.Point(0, shankLength, 0), true, false) };
                   lines.AddRange(GetUnstrokedLines((0, functionalLength), (0, shankLength)));
                   // The profile climbs both back triangles from the left edge to the tip at
                   // (functionalWidth, top). It then runs down the front face, which lands
                   // widthOfHeadFrontTriangle inside functionalWidth at the joint, and returns
                   // along the joint to x = 0.
                   lines.AddRange(GetLines(
                       (0, functionalLength - heightOfHeadTopAngleTriangle - heightOfHeadBackTriangle),
                       (functionalWidth - upperHeadWidth, functionalLength - heightOfHeadTopAngleTriangle),
                       (functionalWidth, functionalLength),
                       (functionalWidth - widthOfHeadFrontTriangle, shankLength),
                       (shankWidth, shankLength),
                       (0, shankLength)));

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       lines,
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(UpperHeadWidth),
                       typeof(HeadTopAngle));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t => SpecificExternalTurningHolderF1_Head1(holder, computationValue),

               t =>
               {
                   var headLength = holderParameters.Get<HeadLength>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();
                   var upperHeadWidth = holderParameters.Get<UpperHeadWidth>();
                   var functionalWidth = holderParameters.Get<FunctionalWidth>();
                   var headTopAngle = holderParameters.Get<HeadTopAngle>();
                   double functionalLength = headLength + shankLength;

                   // Compared with the previous branch, the back angle is a constant 25° and the
                   // front relief is 5° instead of 3°. The outline is built the same way.
                   double headBackAngle = 25;
                   // Example: headTopAngle 80°, upperHeadWidth 10, tan(5°) ≈ 0.087, height about
                   // 0.87.
                   double heightOfHeadTopTriangle = Math.Tan(DoubleExtension.ToRad(90 - headTopAngle - 5)) * upperHeadWidth;
                   double widthOfHeadFrontTriangle = Math.Tan(DoubleExtension.ToRad(5)) * headLength;
                   // Example: functionalWidth 20, upperHeadWidth 10, tan(25°) ≈ 0.466, height
                   // about 4.66.
                   double heightOfHeadBackTriangle = Math.Tan(DoubleExtension.ToRad(headBackAngle)) * (functionalWidth - upperHeadWidth);

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, functionalWidth);

                   computationValue("HeightOfHeadTopTriangle", heightOfHeadTopTriangle);
                   computationValue("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);
                   computationValue("WidthOfHeadFrontTriangle", widthOfHeadFrontTriangle);

                   List<IStroke> lines = new List<IStroke>() { new Line(new Geometry.Point(0, shankLength, 0), true, false) };
                   lines.AddRange(GetUnstrokedLines((0, functionalLength), (0, shankLength)));
                   lines.AddRange(GetLines(
                       (0, functionalLength - heightOfHeadTopTriangle - heightOfHeadBackTriangle),
                       (functionalWidth - upperHeadWidth, functionalLength - heightOfHeadTopTriangle),
                       (functionalWidth, functionalLength),
                       (functionalWidth - widthOfHeadFrontTriangle, shankLength),
                       (shankWidth, shankLength),
                       (0, shankLength)));

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       lines,
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(UpperHeadWidth),
                       typeof(HeadTopAngle));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t => GenericExternalHolderMinus_CMinusHead(holder, computationValue),

               t => GenericExternalHolderMinus_CMinusHead1(holder, computationValue),

               t => GenerateHeadTopAngleDefinedTurningHolder(DoubleExtension.ToRad(50), holder, computationValue),

               t =>
               {
                   // This body matches the earlier CDX branch that passes 0 as the shank's third
                   // argument.
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateInsertRHeadShapeCDXDefined(holder, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(FunctionalWidthSecondary),
                       typeof(CuttingDepthMaximum),
                       typeof(HeadWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   // Side-slanted head with 117.5 and 35 as the helper's extra arguments. The next
                   // slot and a later one use the same values.
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateSideSlantedExternalTurningHolderHeadShape(holder, 117.5, 35, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(UpperHeadWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   // This body is identical to the previous slot.
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateSideSlantedExternalTurningHolderHeadShape(holder, 117.5, 35, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(UpperHeadWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t => GenerateHeadTopAngleDefinedTurningHolder(DoubleExtension.ToRad(62.5), holder, computationValue),

               t =>
               {
                   var headLength = holderParameters.Get<HeadLength>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();
                   var upperHeadWidth = holderParameters.Get<UpperHeadWidth>();
                   var functionalWidth = holderParameters.Get<FunctionalWidth>();
                   // HeadTopAngle is used in degrees. It is subtracted from 105 inside ToRad
                   // below.
                   var headTopAngle = holderParameters.Get<HeadTopAngle>();
                   var headWidth = holderParameters.Get<HeadWidth>();
                   double functionalLength = headLength + shankLength;

                   double headBackAngle = 60;
                   double widthOfHeadBackTriangle = functionalWidth - upperHeadWidth;
                   // Example: functionalWidth 20, upperHeadWidth 8 give a width of 12, and
                   // tan(60°) ≈ 1.732 makes the height about 20.78.
                   double heightOfHeadBackTriangle = Math.Tan(DoubleExtension.ToRad(headBackAngle)) * widthOfHeadBackTriangle;
                   // Example: headTopAngle 90° and upperHeadWidth 8 give tan(15°) ≈ 0.268, a
                   // height of about 2.14. At 105° the top triangle is flat.
                   double heightOfHeadTopTriangle = Math.Tan(DoubleExtension.ToRad(105 - headTopAngle)) * upperHeadWidth;
                   double widthOfHeadFrontTriangle = headWidth - functionalWidth;
                   // The front face is 15° off vertical. Example: headWidth 24 and functionalWidth
                   // 20 give a width of 4 and a height of 4 / 0.268 ≈ 14.93.
                   double heightOfHeadFrontTriangle = widthOfHeadFrontTriangle / Math.Tan(DoubleExtension.ToRad(15));

                   computationValue("HeightOfHeadFrontTriangle", heightOfHeadFrontTriangle);
                   computationValue("WidthOfHeadFrontTriangle", widthOfHeadFrontTriangle);
                   computationValue("HeightOfHeadTopTriangle", heightOfHeadTopTriangle);
                   computationValue("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, headWidth);

                   List<IStroke> lines = new List<IStroke>() { new Line(0, shankLength, 0, true, false) };
                   lines.AddRange(GetUnstrokedLines((0, functionalLength), (0, shankLength)));
                   // Because widthOfHeadFrontTriangle is headWidth - functionalWidth, the second
                   // point's x, headWidth - upperHeadWidth - widthOfHeadFrontTriangle, equals
                   // functionalWidth - upperHeadWidth. The tip sits at (functionalWidth, top), and
                   // the front face drops to (headWidth, top - heightOfHeadFrontTriangle).
                   lines.AddRange(GetLines(
                       (0, functionalLength - heightOfHeadTopTriangle - heightOfHeadBackTriangle),
                       (headWidth - upperHeadWidth - widthOfHeadFrontTriangle, functionalLength - heightOfHeadTopTriangle),
                       (functionalWidth, functionalLength),
                       (headWidth, functionalLength - heightOfHeadFrontTriangle)));
                   // The corner column above the front face at x = headWidth is added unstroked.
                   // The outline then resumes at the joint with a separate stroked run.
                   lines.AddRange(GetUnstrokedLines((headWidth, functionalLength), (headWidth, functionalLength - heightOfHeadFrontTriangle)));
                   lines.AddRange(GetLines(
                       (headWidth, shankLength),
                       (shankWidth, shankLength),
                       (0, shankLength)));

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       lines,
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(UpperHeadWidth),
                       typeof(HeadTopAngle),
                       typeof(HeadWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();
                   var functionalWidthSecondary = holderParameters.Get<FunctionalWidthSecondary>();
                   var functionalWidth = holderParameters.Get<FunctionalWidth>();
                   var expectedInsertDiameter = holderParameters.Get<ExpectedInsertDiameter>();
                   var headTopAngle = holderParameters.Get<HeadTopAngle>();

                   // These values feed only the callback. The head outline comes from
                   // GenerateInsertRHeadShapeHeadTopAngleDefined, and HeadLength is not read in
                   // this branch.
                   double insertRadius = expectedInsertDiameter / 2;
                   double heightOfHeadBackTriangle = Math.Tan(DoubleExtension.ToRad(45)) * functionalWidthSecondary;
                   double insertCos = Math.Cos(DoubleExtension.ToRad(headTopAngle)) * insertRadius;
                   double insertSin = Math.Sin(DoubleExtension.ToRad(headTopAngle)) * insertRadius;
                   double complementaryAngle = 90 - headTopAngle;
                   double heightOfHeadTopTriangle = Math.Tan(DoubleExtension.ToRad(complementaryAngle)) * (functionalWidth - functionalWidthSecondary);
                   // Example: ExpectedInsertDiameter 10 gives radius 5. HeadTopAngle 60° gives cos
                   // part 2.5 and sin part 4.33. Then (5 + 2.5) * tan(30°) - (5 - 4.33) ≈ 4.33 -
                   // 0.67 ≈ 3.66.
                   double heightOfUpperHeadTopTriangle = (insertRadius + insertCos) * Math.Tan(DoubleExtension.ToRad(complementaryAngle)) - (insertRadius - insertSin);

                   computationValue("HeightOfHeadTopTriangle", heightOfHeadTopTriangle);
                   computationValue("HeightOfUpperHeadTopTriangle", heightOfUpperHeadTopTriangle);
                   computationValue("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, functionalWidth);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateInsertRHeadShapeHeadTopAngleDefined(holder, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(FunctionalWidthSecondary),
                       typeof(HeadWidth),
                       typeof(ExpectedInsertDiameter),
                       typeof(HeadTopAngle));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   var headLength = holderParameters.Get<HeadLength>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();
                   var functionalWidthSecondary = holderParameters.Get<FunctionalWidthSecondary>();
                   var functionalWidth = holderParameters.Get<FunctionalWidth>();
                   double functionalLength = headLength + shankLength;

                   // Both faces are at 45°, so the back height equals functionalWidthSecondary and
                   // the front height equals functionalWidth - functionalWidthSecondary.
                   double heightOfHeadBackTriangle = Math.Tan(DoubleExtension.ToRad(45)) * functionalWidthSecondary;
                   double heightOfHeadFrontTriangle = (functionalWidth - functionalWidthSecondary) * Math.Tan(DoubleExtension.ToRad(45));
                   computationValue("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);
                   computationValue("HeightOfHeadFrontTriangle", heightOfHeadFrontTriangle);

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, functionalWidth);

                   List<IStroke> lines = new List<IStroke>() { new Line(0, shankLength, 0, true, false) };
                   lines.AddRange(GetUnstrokedLines((0, functionalLength), (0, shankLength)));
                   // Example: functionalWidth 25, functionalWidthSecondary 10, headLength 30,
                   // shankLength 100. The points are (0, 120), the flat top from (10, 130), (25,
                   // 115) and (25, 100). The two head corners at (0, 130) and (25, 130) are
                   // covered only by unstroked segments.
                   lines.AddRange(GetLines(
                       (0, functionalLength - heightOfHeadBackTriangle),
                       (functionalWidthSecondary, functionalLength),
                       (functionalWidth, functionalLength - heightOfHeadFrontTriangle),
                       (functionalWidth, shankLength)));
                   lines.AddRange(GetUnstrokedLines((functionalWidth, functionalLength), (functionalWidth, shankLength)));
                   lines.AddRange(GetLines((shankWidth, shankLength), (0, shankLength)));

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       lines,
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(FunctionalWidthSecondary));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   var headLength = holderParameters.Get<HeadLength>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();
                   var functionalWidth = holderParameters.Get<FunctionalWidth>();
                   double functionalLength = headLength + shankLength;

                   // Both faces use 72.5°, with tan ≈ 3.17. Example: functionalWidth 10 and
                   // shankWidth 20 give about 31.7 for each, so the tip at (10, top) has symmetric
                   // flanks.
                   double heightOfHeadBackTriangle = Math.Tan(DoubleExtension.ToRad(72.5)) * functionalWidth;
                   double heightOfHeadFrontTriangle = Math.Tan(DoubleExtension.ToRad(72.5)) * (shankWidth - functionalWidth);
                   computationValue("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);
                   computationValue("HeightOfHeadFrontTriangle", heightOfHeadFrontTriangle);

                   // This hand-drawn head passes 0 as the shank's third argument, unlike the other
                   // hand-drawn heads.
                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   // The left edge is stroked only up to where the back flank starts, and the part
                   // above it is unstroked. Example: shankLength 100, headLength 50 give a stroked
                   // edge from 100 to 118.3 and a hidden one from 118.3 to 150.
                   List<IStroke> lines = GetLines((0, shankLength), (0, functionalLength - heightOfHeadBackTriangle));
                   lines.AddRange(GetUnstrokedLines((0, functionalLength), (0, functionalLength - heightOfHeadBackTriangle)));
                   lines.AddRange(GetLines(
                       (functionalWidth, functionalLength),
                       (shankWidth, functionalLength - heightOfHeadFrontTriangle),
                       (shankWidth, shankLength)));
                   // The right column above the joint is unstroked. The closing Line at (0,
                   // shankLength) is added last here, whereas other branches put it first.
                   lines.AddRange(GetUnstrokedLines((shankWidth, functionalLength), (shankWidth, shankLength)));
                   lines.Add(new Line(0, shankLength, 0, true, false));

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       lines,
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   var headLength = holderParameters.Get<HeadLength>();
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();
                   var headWidth = holderParameters.Get<HeadWidth>();
                   var functionalWidth = holderParameters.Get<FunctionalWidth>();

                   double headBackAngle = 60;
                   double heightOfHeadBackTriangle = Math.Tan(DoubleExtension.ToRad(headBackAngle)) * functionalWidth;
                   // Taking the maximum makes the head at least as tall as the back triangle,
                   // whatever HeadLength says. Example: functionalWidth 10 gives 17.32, so with
                   // shankLength 100 and headLength 15 the top is at 117.32 rather than 115.
                   double functionalLength = Math.Max(heightOfHeadBackTriangle + shankLength, shankLength + headLength);
                   // The front face is 30° off horizontal. Example: headWidth 16 and
                   // functionalWidth 10 give 6 / tan(30°) ≈ 10.39.
                   double heightOfHeadFrontTriangle = (headWidth - functionalWidth) / Math.Tan(DoubleExtension.ToRad(30));

                   computationValue("HeightOfHeadFrontTriangle", heightOfHeadFrontTriangle);
                   computationValue("FunctionalLength", functionalLength);
                   computationValue("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);
                   computationValue("HeadBackAngle", headBackAngle);

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, headWidth);

                   List<IStroke> lines = new List<IStroke>() { new Line(0, shankLength, 0, true, false) };
                   lines.AddRange(GetUnstrokedLines((0, functionalLength), (0, shankLength)));
                   lines.AddRange(GetLines((0, functionalLength - heightOfHeadBackTriangle), (functionalWidth, functionalLength)));
                   lines.AddRange(GetUnstrokedLines((headWidth, functionalLength), (functionalWidth, functionalLength)));
                   // The lower right edge stops at functionalLength - headLength, not at
                   // shankLength. When the back triangle sets the height, a step at shankWidth
                   // closes the gap. In the example it ends at 102.32 and drops 2.32 to the joint
                   // at x = shankWidth.
                   lines.AddRange(GetLines(
                       (headWidth, functionalLength - heightOfHeadFrontTriangle),
                       (headWidth, functionalLength - headLength),
                       (shankWidth, functionalLength - headLength),
                       (shankWidth, shankLength),
                       (0, shankLength)));

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       lines,
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(HeadTopAngle),
                       typeof(HeadWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateSideSlantedExternalTurningHolderHeadShape(holder, 117.5, 35, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(UpperHeadWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   // The side-slanted helper gets 107.5 and 55 here, instead of the 117.5 and 35
                   // used in three other slots.
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateSideSlantedExternalTurningHolderHeadShape(holder, 107.5, 55, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(UpperHeadWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   // The S helper receives 85 here. Another slot passes 135, and
                   // GenericExternalHolderMinus_CMinusHead1 passes 45.
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateInsertSSpecificExternalTurningHolderHeadShape(holder, 85, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(HeadWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               t =>
               {
                   var shankWidth = holderParameters.Get<ShankWidth>();
                   var shankLength = holderParameters.Get<ShankLength>();

                   IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

                   Shape head = new Shape(
                       new Geometry.Point(0, shankLength, 0),
                       EShapeType.TurningHolderHead,
                       GenerateInsertSSpecificExternalTurningHolderHeadShape(holder, 135, computationValue),
                       DefaultHolderExtrude(holder.GetDepth()),
                       typeof(HeadLength),
                       typeof(FunctionalWidth),
                       typeof(HeadWidth));

                   return new ShapeComposite
                   {
                       Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                       Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
                   };
               },

               null, null, null, null, null, null,
               null, null, null, null, null, null)
                , holderParameters);
        }

        #region (10 n2)
        /// <summary>
        /// The head is a plain rectangle the full shank width wide and headLength tall on top of
        /// the shank. computationValue is not called because nothing is derived.
        /// </summary>
        private static IShape SpecificExternalTurningHolderN2_Head1(ExternalTurningHolder holder, Action<string, double> computationValue)
        {
            var parameters = holder.Parameters;
            var headLength = parameters.Get<HeadLength>();
            var shankWidth = parameters.Get<ShankWidth>();
            var shankLength = parameters.Get<ShankLength>();

            double functionalLength = headLength + shankLength;
            
            IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

            // The points run from the top-left corner across the top, down the right side and back
            // to the left end of the joint.
            List<IStroke> lines = GetLines(
                (0, functionalLength),
                (shankWidth, functionalLength),
                (shankWidth, shankLength),
                (0, shankLength));

            Shape head = new Shape(
            new Geometry.Point(0, shankLength, 0),
            EShapeType.TurningHolderHead,
            lines,
            DefaultHolderExtrude(holder.GetDepth()),
            typeof(HeadLength),
            typeof(HeadWidth));

            return new ShapeComposite
            {
                Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
            };
        }



        #endregion

        #region (11 f1) 
        /// <summary>
        /// Draws an F1 head with a 45° back bevel, a flat top of width upperHeadWidth, an insert
        /// seat of width ExpectedInsertWidth at the front with a 15° face, and a front face that
        /// leans by 105° - headTopAngle. The shank gets functionalWidth as its third argument.
        /// </summary>
        private static IShape SpecificExternalTurningHolderF1_Head1(ExternalTurningHolder holder, Action<string, double> computationValue)
        {
            var parameters = holder.Parameters;
            var headLength = parameters.Get<HeadLength>();
            var shankWidth = parameters.Get<ShankWidth>();
            var shankLength = parameters.Get<ShankLength>();
            var upperHeadWidth = parameters.Get<UpperHeadWidth>();
            var functionalWidth = parameters.Get<FunctionalWidth>();
            var headTopAngle = parameters.Get<HeadTopAngle>();
            var expectedInsertWidth = parameters.Get<ExpectedInsertWidth>();

            double functionalLength = headLength + shankLength;

            double headAngle = 45;
            // The 45° bevel covers whatever width remains after the insert and the flat top.
            // Example: functionalWidth 30, insert 6, upperHeadWidth 10 give 14. A non-positive
            // remainder makes the height 0 or negative.
            double heightOfHeadTriangle = (functionalWidth - expectedInsertWidth - upperHeadWidth) * Math.Tan(DoubleExtension.ToRad(headAngle));
            // Example: insert width 6 and tan(15°) ≈ 0.268 give a height of about 1.61.
            double heightOfInsertTriangle = expectedInsertWidth * Math.Tan(DoubleExtension.ToRad(15));
            // The front face spans only the head length below the insert face. Example:
            // headTopAngle 95° and headLength 40 give tan(10°) ≈ 0.176 times 38.39, about 6.77.
            double widthOfHeadTop = Math.Tan(DoubleExtension.ToRad(105 - headTopAngle)) * (headLength - heightOfInsertTriangle);

            IShape shank = GenerateSquareShank(shankLength, shankWidth, functionalWidth);

            computationValue("WidthOfHeadTop", widthOfHeadTop);
            computationValue("HeightOfHeadTriangle", heightOfHeadTriangle);
            computationValue("HeightOfInsertTriangle", heightOfInsertTriangle);

            List<IStroke> strokes = new List<IStroke>();
            strokes.Add(new Line(new Geometry.Point(0, shankLength, 0), true, false));
            strokes.AddRange(GetUnstrokedLines((0, functionalLength), (0, shankLength)));
            // With the numbers above the profile passes (0, top - 14), (14, top), (24, top), (30,
            // top - 1.61), then (23.23, shankLength). It returns along the joint to x = 0.
            strokes.AddRange(GetLines(
                 (0, functionalLength - heightOfHeadTriangle),
                 (functionalWidth - expectedInsertWidth - upperHeadWidth, functionalLength),
                 (functionalWidth - expectedInsertWidth, functionalLength),
                 (functionalWidth, functionalLength - heightOfInsertTriangle),
                 (functionalWidth - widthOfHeadTop, shankLength),
                 (shankWidth, shankLength),
                 (0, shankLength)
                 ));

            Shape head = new Shape(
            new Geometry.Point(0, shankLength, 0),
            EShapeType.TurningHolderHead,
            strokes,
            DefaultHolderExtrude(holder.GetDepth()),
            typeof(HeadLength),
            typeof(FunctionalWidth),
            typeof(UpperHeadWidth),
            typeof(HeadTopAngle),
            typeof(ExpectedInsertWidth));

            return new ShapeComposite
            {
                Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
            };


        }



        #endregion

        #region (12 n)
        /// <summary>
        /// Draws a head with a bevelled back, a top triangle over upperHeadWidth and a vertical
        /// front face at x = functionalWidth. The back angle shrinks as upperHeadWidth gets
        /// smaller.
        /// </summary>
        private static IShape SpecificExternalTurningHolder_WNHead1(ExternalTurningHolder holder, Action<string, double> computationValue)
        {
            var parameters = holder.Parameters;
            var headLength = parameters.Get<HeadLength>();
            var shankWidth = parameters.Get<ShankWidth>();
            var shankLength = parameters.Get<ShankLength>();
            var upperHeadWidth = parameters.Get<UpperHeadWidth>();
            var functionalWidth = parameters.Get<FunctionalWidth>();
            var headTopAngle = parameters.Get<HeadTopAngle>();
            double functionalLength = headLength + shankLength;

            // In degrees this is 70° when upperHeadWidth equals functionalWidth, falling linearly
            // to 45° at upperHeadWidth 0. Example: 20 and 10 give 57.5°.
            double headBackAngle = 70 - 25 / functionalWidth * (functionalWidth - upperHeadWidth);
            computationValue("HeadBackAngle", headBackAngle);

            // Unlike the slots that subtract the angle from 90°, this divides by
            // tan(headTopAngle). Example: upperHeadWidth 10 at 80° gives 10 / 5.67 ≈ 1.76.
            double heightOfHeadTopTriangle = upperHeadWidth / Math.Tan(DoubleExtension.ToRad(headTopAngle));
            computationValue("HeightOfHeadTopAngleTriangle", heightOfHeadTopTriangle);

            // Example: with 57.5° and a width of 10, tan ≈ 1.570, so the height is about 15.7.
            double heightOfHeadBackTriangle = Math.Tan(DoubleExtension.ToRad(headBackAngle)) * (functionalWidth - upperHeadWidth);
            computationValue("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);

            IShape shank = GenerateSquareShank(shankLength, shankWidth, functionalWidth);

            List<IStroke> lines = new List<IStroke>() { new Line(0, shankLength, 0, true, false) };
            lines.AddRange(GetUnstrokedLines((0, functionalLength), (0, shankLength)));
            lines.AddRange(GetLines(
                (0, functionalLength - heightOfHeadTopTriangle - heightOfHeadBackTriangle),
 (functionalWidth - upperHeadWidth, functionalLength - heightOfHeadTopTriangle),
 (functionalWidth, functionalLength),
 (functionalWidth, shankLength),
 (shankWidth, shankLength),
 (0, shankLength)));

            Shape head = new Shape(
                new Geometry.Point(0, shankLength, 0),
                EShapeType.TurningHolderHead,
                lines,
                DefaultHolderExtrude(holder.GetDepth()),
                typeof(HeadLength),
                typeof(FunctionalWidth),
                typeof(UpperHeadWidth),
                typeof(HeadTopAngle));

            return new ShapeComposite
            {
                Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
            };
        }
        #endregion 

        #region (15 z)
        /// <summary>
        /// Draws a head with a 45° back bevel, a vertical seat at x = functionalWidthSecondary and
        /// a rounded corner joining that seat to the front. The head height is raised when the
        /// bevel plus CuttingDepthMaximum would exceed HeadLength.
        /// </summary>
        private static IShape SpecificExternalTurningHolder_Z(ExternalTurningHolder holder, Action<string, double> computationValue)
        {
            var parameters = holder.Parameters;
            var headLength = parameters.Get<HeadLength>();
            var shankWidth = parameters.Get<ShankWidth>();
            var shankLength = parameters.Get<ShankLength>();
            var functionalWidthSecondary = parameters.Get<FunctionalWidthSecondary>();
            var cuttingDepthMaximum = parameters.Get<CuttingDepthMaximum>();
            var functionalWidth = parameters.Get<FunctionalWidth>();

            double headAngle = 45;
            double heightOfHeadBackTriangle = functionalWidthSecondary * Math.Tan(DoubleExtension.ToRad(headAngle));
            // Example: headLength 20, functionalWidthSecondary 10 and cuttingDepthMaximum 15 give
            // max(20, 25) = 25, so the head is 25 tall.
            double headHeight = Math.Max(headLength, heightOfHeadBackTriangle + cuttingDepthMaximum);

            double functionalLength = headHeight + shankLength;
            // The corner radius is half the gap between the two functional widths. Example: 30 and
            // 10 give 10.
            double circleRadius = (functionalWidth - functionalWidthSecondary) / 2;

            computationValue("HeightOfHeadBackTriangle", heightOfHeadBackTriangle);
            computationValue("HeadHeight", headHeight);
            computationValue("FunctionalLength", functionalLength);
            computationValue("CircleRadius", circleRadius);

            List<IStroke> lines = new List<IStroke>();
            IShape shank = GenerateSquareShank(shankLength, shankWidth, functionalWidth);

            // The stroked left edge ends at functionalLength - cuttingDepthMaximum -
            // heightOfHeadBackTriangle. In the example that is exactly shankLength, so the stroked
            // piece has zero length and the whole left edge is drawn unstroked.
            lines.AddRange(GetLines((0, shankLength), (0, functionalLength - cuttingDepthMaximum - heightOfHeadBackTriangle)));
            lines.AddRange(GetUnstrokedLines((0, functionalLength), (0, functionalLength - cuttingDepthMaximum - heightOfHeadBackTriangle)));
            // The seat runs from cuttingDepthMaximum below the top down... up to circleRadius
            // below the top at x = functionalWidthSecondary.
            lines.AddRange(GetLines((functionalWidthSecondary, functionalLength - cuttingDepthMaximum), (functionalWidthSecondary, functionalLength - circleRadius)));
            // Both arc endpoints lie exactly circleRadius from (functionalWidthSecondary +
            // circleRadius, functionalLength - circleRadius). This follows from circleRadius being
            // half of functionalWidth - functionalWidthSecondary, so the arc is a quarter circle
            // about that point.
            lines.Add(new Arc(new Model.Geometry.Point(functionalWidth, functionalLength - circleRadius, 0), new Model.Geometry.Point(functionalWidthSecondary + circleRadius, functionalLength, 0), true, false, true, false));
            // The right side uses headLength, not headHeight. When the head was raised, this edge
            // starts above the joint and the run continues to x = shankWidth and down to the shank
            // before closing at x = 0.
            lines.AddRange(GetLines((functionalWidth, functionalLength - headLength), (shankWidth, functionalLength - headLength), (shankWidth, shankLength), (0, shankLength)));



            Shape head = new Shape(
              new Geometry.Point(0, shankLength, 0),
              EShapeType.TurningHolderHead,
              lines,
              DefaultHolderExtrude(holder.GetDepth()),
              typeof(HeadLength),
              typeof(FunctionalWidthSecondary),
              typeof(FunctionalWidth),
              typeof(CuttingDepthMaximum));

            return new ShapeComposite
            {
               Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
               Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
            };
        }

        #endregion

        #region (16 generic minus c) 
        /// <summary>
        /// Builds the whole holder through GenerateHeadTopAngleDefinedTurningHolder with a fixed
        /// 63° angle converted to radians. Its slot sits beside inline slots that call the same
        /// method with 40°, 50°, 60°, 62.5° and 75°.
        /// </summary>
        private static IShape GenericExternalHolderMinus_CMinusHead(ExternalTurningHolder holder, Action<string, double> computationValue)
        {
            return GenerateHeadTopAngleDefinedTurningHolder(DoubleExtension.ToRad(63), holder, computationValue);
        }
        #endregion

        #region (17 generic minus c1)
        /// <summary>
        /// Same pattern as the S-helper slots, with 45 as the helper's argument and 0 as the
        /// shank's third argument.
        /// </summary>
        private static IShape GenericExternalHolderMinus_CMinusHead1(ExternalTurningHolder holder, Action<string, double> computationValue)
        {
            var parameters = holder.Parameters;
            var shankWidth = parameters.Get<ShankWidth>();
            var shankLength = parameters.Get<ShankLength>();

            IShape shank = GenerateSquareShank(shankLength, shankWidth, 0);

            Shape head = new Shape(
                new Geometry.Point(0, shankLength, 0),
                EShapeType.TurningHolderHead,
                GenerateInsertSSpecificExternalTurningHolderHeadShape(holder, 45, computationValue),
                DefaultHolderExtrude(holder.GetDepth()),
                typeof(HeadLength),
                typeof(FunctionalWidth),
                typeof(HeadWidth));

            return new ShapeComposite
            {
                Transformer.TranslateShape(shank, -shankWidth / 2, 0, 0),
                Transformer.TranslateShape(head, -shankWidth / 2, 0, 0)
            };
        }
        #endregion

        #endregion
    }
}
