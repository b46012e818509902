/*
 * Builds the extruded outline of a turning insert for a cutter and returns it inside a
 * ShapeComposite. The single entry point hands one delegate per subtype position to
 * SubTypeBasedInvoke, which picks the delegate for the cutter's runtime type. Each delegate reads
 * its sizes from cutter.Parameters, derives corner, side and hole geometry with trigonometry, and
 * reports named intermediate values through the computationValue callback. It then builds an
 * ordered list of lines and arcs that is extruded by the cutter depth. The C, D, S and V families
 * share GenerateRhombusInsertShape and differ only in nose angle; the other families trace their
 * own outline, and some then shift it with Transformer.TranslateShape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;
using static ToolManager.Helpers.Transformer;

namespace ToolManager.Model.Shapes
{
	public static partial class ShapeGenerator
	{
		#region CuctterShapes

		#region TurningInsert

		#region Shapes

		/// <summary>
		/// The result is a composite holding whatever the selected delegate returns.
		/// computationValue is called synchronously while the outline is built, once per reported
		/// quantity, so callers see the values before this method returns.
		/// </summary>
		public static IShape GenerateTurningInsertShape(TurningInsert cutter, Action<string, double> computationValue)
		{
			// The delegates are matched by position, not by type, so their order must stay aligned
			// with the subtype order SubTypeBasedInvoke expects; adding or removing one shifts
			// every family after it.
			IShape shape = cutter.GetType().SubTypeBasedInvoke<TurningInsert, IShape>(cutter,
				(TurningInsert i) =>
				{
					// This first delegate builds no geometry and yields null.
					return null;
				},
				null, null, null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null, null, null,
				//B
				(TurningInsert i) =>
				{
					double noseAngle = TurningInsertB.NoseAngle;
					double length = cutter.Parameters.Get<InsertLength>();
					double fixingDiameter = cutter.Parameters.Get<FixingHoleDiameter>();
					double width = cutter.Parameters.Get<InsertWidth>();
					// A tenth of the width forms the small corner step, and the rest of the width
					// is the height of the sloped edge; for example, width 10 gives triangleDepth
					// 1 and setBackDepth 9.
					double triangleDepth = width / 10;
					double setBackDepth = width - triangleDepth;
					// ToRad converts the degree constant because Math.Tan expects radians; with a
					// hypothetical 45° angle, triangleLength would equal setBackDepth, 9.
					double triangleLength = setBackDepth / Math.Tan(noseAngle.ToRad());
					computationValue("TriangleHeight", setBackDepth);
					computationValue("TriangleWidth", triangleLength);
					computationValue("CornerWidth", triangleDepth);
					var strokes = new List<IStroke>();
					// The outline starts at the top of the left corner step and climbs the sloped
					// edge to the top edge; the horizontal span above that slope goes through
					// GetUnstrokedLines rather than GetLines.
					strokes.AddRange(GetLines(
					(0.0, triangleDepth), (triangleLength, width)));
					strokes.AddRange(GetUnstrokedLines(
					(0.0, width), (triangleLength, width)));
					strokes.AddRange(GetLines(
					(length / 2, width)));
					// The fixing hole, centred at (length/2, width/2), is drawn as a detour from
					// the top edge's midpoint. It drops to the hole top, uses two half arcs whose
					// second points sit on the hole's right and left sides, then climbs back, so
					// the outline resumes from the same point.
					strokes.Add(new Line(length / 2, width / 2 + fixingDiameter / 2, 0, false, true));
					strokes.Add(new Arc(new Point(length / 2, width / 2 - fixingDiameter / 2),
										new Point(length / 2 + fixingDiameter / 2, width / 2), true, true));
					strokes.Add(new Arc(new Point(length / 2, width / 2 + fixingDiameter / 2),
										new Point(length / 2 - fixingDiameter / 2, width / 2), true, true));
					strokes.Add(new Line(length / 2, width, 0, false, true));
					// The right side mirrors the left through the centre: it descends to
					// setBackDepth, and the bottom edge starts triangleLength in from the right
					// end, giving the opposite corner the same slope.
					strokes.AddRange(GetLines(
					(length, width),
					(length, setBackDepth)));
					strokes.AddRange(GetUnstrokedLines(
					(length, 0.0),
					(length, setBackDepth)));
					strokes.AddRange(GetLines(
					(length - triangleLength, 0.0),
					(0.0, 0.0)));
					IShape piece1 = new Shape(new Point(0, 0, 0), EShapeType.Cutter, strokes, DefaultInsertExtrude(cutter.GetDepth()),
						typeof(InsertWidth), typeof(InsertLength), typeof(FixingHoleDiameter));
					return Transformer.TranslateShape(piece1, 0, 0, 0);
				},
				//C
				(TurningInsert i) =>
				{
					// C, D, S and V all pass the inscribed circle diameter as the length argument,
					// together with their own nose angle; the rhombus generator does the rest.
					double length = cutter.Parameters.Get<InscribedCircleDiameter>();
					double radius = cutter.Parameters.Get<CornerRadius>();
					double fixingDiameter = cutter.Parameters.Get<FixingHoleDiameter>();
					return GenerateRhombusInsertShape(computationValue, length, radius,
						fixingDiameter, TurningInsertC.NoseAngle);
				},
				//D
				(TurningInsert i) =>
				{
					double length = cutter.Parameters.Get<InscribedCircleDiameter>();
					double radius = cutter.Parameters.Get<CornerRadius>();
					double fixingDiameter = cutter.Parameters.Get<FixingHoleDiameter>();
					return GenerateRhombusInsertShape(computationValue, length, radius,
						fixingDiameter, TurningInsertD.NoseAngle);
				},
				//K
				(TurningInsert i) =>
				{
					double theta = TurningInsertK.NoseAngle.ToRad();
					double sideLength = cutter.Parameters.Get<TheoreticalCuttingEdgeLength>();
					double radius = cutter.Parameters.Get<CornerRadius>();
					double width = cutter.Parameters.Get<InsertWidth>();
					//Calculating tanget intersect length to the radius
					double tangentIntersectLength = radius / Math.Tan(theta / 2);
					// tangentIntersectLength runs from the sharp corner to each tangent point of
					// the corner radius, and tangentLength runs from the corner to the radius
					// centre. With a hypothetical θ of 60° and radius 1, these are 1.732 and 2.
					double tangentLength = radius / Math.Sin(theta / 2);
					// The straight part of the cutting edge is the theoretical length minus the
					// rounding; setBackLength is the horizontal run of the slanted side over the
					// full width, e.g. width 4 at 60° gives 2.309.
					double fullSideToSimpleSide = sideLength - tangentIntersectLength;
					double setBackLength = width / Math.Tan(theta);
					double fullSideToSetBack = fullSideToSimpleSide + setBackLength;
					// This is the gap along the bisector between the sharp corner and the arc;
					// with the same numbers it is 2 − 1 = 1, which splits into 0.866 horizontally
					// and 0.5 vertically.
					double tGDistanceToCorner = tangentLength - radius;
					//Calculates the Vertical and Horizontal Distance from the TG to the Corner
					double horizontalDistanceToCorner = tGDistanceToCorner * Math.Cos(theta / 2);
					double verticalDistanceToCorner = tGDistanceToCorner * Math.Sin(theta / 2);
					//Calculates the Vertical and Horizontal Distance from the TG to the TGP
					double horizontalDistanceToTGP = Math.Cos(theta) * tangentIntersectLength;
					double verticalDistanceToTGP = Math.Sin(theta) * tangentIntersectLength;
					computationValue("TangentIntersectLengthAcute", tangentIntersectLength);
					computationValue("SideLength", fullSideToSimpleSide);
					computationValue("SlopeHorizontal", setBackLength);
					computationValue("HorizontalDistanceToCorner", horizontalDistanceToCorner);
					computationValue("VerticalDistanceToCorner", verticalDistanceToCorner);
					computationValue("InsertWidth", width);
					var strokes = new List<IStroke>();
					//x axis goes to the right, y axis goes up, right is positive up is positive
					strokes.AddRange(GetLines(
					(fullSideToSimpleSide, 0.0),
					(fullSideToSetBack - horizontalDistanceToTGP, -(width - verticalDistanceToTGP))
					));
					// This is the lower corner arc, ending at the bottom edge and passing the
					// bisector point offset by the corner distances.
					strokes.Add(new Arc(
					new Point(fullSideToSetBack - tangentIntersectLength, -width),
					new Point(fullSideToSetBack - tangentIntersectLength + horizontalDistanceToCorner,
					-width + verticalDistanceToCorner),
					true, false));
					strokes.AddRange(GetUnstrokedLines(
					(fullSideToSimpleSide + setBackLength, -width),
					(fullSideToSetBack - tangentIntersectLength, -width)));
					strokes.AddRange(GetLines(
					(setBackLength - tangentIntersectLength, -width),
					(-tangentIntersectLength + horizontalDistanceToTGP, -verticalDistanceToTGP)
					));
					// This closing arc for the corner at the origin takes a third boolean flag,
					// like the last arc of the T and W outlines.
					strokes.Add(new Arc(
					new Point(0, 0),
					new Point(-horizontalDistanceToCorner, -verticalDistanceToCorner),
					true, false, true));
					strokes.AddRange(GetUnstrokedLines(
					(-tangentIntersectLength, 0),
					(0.0, 0.0)));
					var piece1 = new Shape(new Point(0, 0, 0), EShapeType.Cutter, strokes, DefaultInsertExtrude(cutter.GetDepth()),
						typeof(InsertWidth), typeof(TheoreticalCuttingEdgeLength), typeof(CornerRadius));
					// The finished outline is shifted by the negated bisector offsets of the
					// corner arc.
					return Transformer.TranslateShape(piece1, -horizontalDistanceToCorner, -verticalDistanceToCorner, 0);
				},
				//N8
				(TurningInsert i) =>
				{
					double insertCornerRadius = cutter.Parameters.Get<CornerRadius>();
					double insertWidth = cutter.Parameters.Get<InsertWidth>();
					double sideLength = cutter.Parameters.Get<TheoreticalCuttingEdgeLength>();
					// The distance from a square corner to its rounding along the diagonal is r√2
					// − r; radius 1 gives 0.414, and sin 45° turns it into a 0.293 component on
					// each axis.
					double diagonalCornerLength = Math.Sqrt(2 * insertCornerRadius * insertCornerRadius) - insertCornerRadius;
					double diagonalCutterLength = Math.Sin(45d.ToRad()) * diagonalCornerLength;
					double verticalGapLength = diagonalCutterLength;
					// With radius 1 the horizontal gap is 1 − 0.293 = 0.707. lowestPoint is the
					// same value and is reported under a second name.
					double horizontalGapLength = insertCornerRadius - diagonalCutterLength;
					double lowestPoint = horizontalGapLength;
					computationValue("CornerMidpointVertical", lowestPoint);
					computationValue("CornerMidpointHorizontal", horizontalGapLength);
					computationValue("HorizontalCornerToRadius", diagonalCutterLength);
					computationValue("VerticalCornerToRadius", verticalGapLength);
					// The square spans x from 0 to sideLength and y from −radius to insertWidth −
					// radius, so its height is insertWidth. Each line reaches a straight edge's
					// end and each arc rounds the following corner, closing at the origin.
					var shapes = new List<IStroke>()
				{
					new Line(0, insertWidth - 2*insertCornerRadius),
					new Arc(new Point(insertCornerRadius, insertWidth - insertCornerRadius),//2
					new Point(diagonalCutterLength, insertWidth - insertCornerRadius - verticalGapLength),
					true),
					new Line(sideLength - insertCornerRadius, insertWidth - insertCornerRadius),//3
					new Arc(new Point(sideLength, insertWidth - 2*insertCornerRadius),//4
					new Point(sideLength - diagonalCutterLength, insertWidth - insertCornerRadius - verticalGapLength),
					true),
					new Line(sideLength, 0.0),//5
					new Arc(new Point(sideLength - insertCornerRadius, -insertCornerRadius),//6
					new Point(sideLength - diagonalCutterLength, -lowestPoint),
					true),
					new Line(insertCornerRadius, -insertCornerRadius),//7
					new Arc(new Point(0, 0),//8
					new Point(+diagonalCutterLength, -lowestPoint),
					true),
				};
					// Unlike most other families, this outline is returned without a translation.
					var Piece1 = new Shape(new Point(0, 0, 0), EShapeType.Cutter, shapes, DefaultInsertExtrude(cutter.GetDepth()), typeof(InsertWidth), typeof(TheoreticalCuttingEdgeLength), typeof(CornerRadius));
					return Piece1;
				},
				//Round insert
				(TurningInsert i) =>
				{
					double diameter = cutter.Parameters.Get<InscribedCircleDiameter>();
					double fixingDiameter = cutter.Parameters.Get<FixingHoleDiameter>();
					// The disc is two arcs from the origin to the opposite point and back, through
					// the top and bottom of the circle. The hole is reached along the x axis and
					// drawn between holeStart and holeEnd; d 12 and hole 5 put these at 3.5 and
					// 8.5.
					var oppositePoint = new Point(diameter, 0, 0);
					var origin = new Point(0, 0, 0);
					var holeStart = new Point((diameter - fixingDiameter) / 2, 0, 0);
					var holeEnd = new Point(diameter / 2 + fixingDiameter / 2, 0, 0);
					return new Shape(origin, EShapeType.Cutter,
					new List<IStroke>()
					{
						new Arc(oppositePoint, new Point(diameter / 2, diameter / 2), true),
						new Arc(origin, new Point(diameter / 2, -diameter / 2), true, false, true),
						new Line(holeStart, false, true),
						new Arc(holeEnd, new Point(diameter / 2, fixingDiameter / 2), true, true),
						new Arc(holeStart, new Point(diameter / 2, -fixingDiameter / 2), true, true),
						new Line(origin, false, true)
					}, DefaultInsertExtrude(cutter.GetDepth()), typeof(InscribedCircleDiameter), typeof(FixingHoleDiameter));
				},
				//S
				(TurningInsert i) =>
				{
					double length = cutter.Parameters.Get<InscribedCircleDiameter>();
					double radius = cutter.Parameters.Get<CornerRadius>();
					double fixingDiameter = cutter.Parameters.Get<FixingHoleDiameter>();
					return GenerateRhombusInsertShape(computationValue, length, radius,
						fixingDiameter, TurningInsertS.NoseAngle);
				},
				//T
				(TurningInsert i) =>
				{
					double insideCircleD = cutter.Parameters.Get<InscribedCircleDiameter>();
					double radius = cutter.Parameters.Get<CornerRadius>();
					// This holds half the parameter, and every hole coordinate below uses it as
					// the hole radius.
					double fixingDiameter = cutter.Parameters.Get<FixingHoleDiameter>() / 2;
					double phi = 180d.ToRad();
					double omega = TurningInsertT.NoseAngle.ToRad();
					//Calculates the Insert length
					computationValue("CornerAngle", omega);
					// Because sin((π − ω)/2) equals cos(ω/2), this is d·cos²(ω/2)/sin ω. With a
					// hypothetical ω of 60° and d 10, it gives 8.66, half of a 17.32 side, and the
					// height below comes out at 15.0.
					double sideToCornerLength = (insideCircleD * (Math.Cos(omega / 2) / Math.Sin(omega))
						) * Math.Sin((phi - TurningInsertT.NoseAngle.ToRad()) / 2);
					double height = sideToCornerLength * 2 * Math.Sin(omega);//Triangles height from corner to corner
					computationValue("SideLength", sideToCornerLength);
					computationValue("Height", height);
					//Calulate tangent intersect
					double tangentIntersectLength = radius / Math.Tan(omega / 2);
					// This is the distance from the sharp corner to the arc along the bisector,
					// √(t² + r²) − r, split into its horizontal and vertical parts on the next
					// lines.
					double tGCornerDistance = Math.Sqrt(tangentIntersectLength * tangentIntersectLength
						+ (radius * radius)) - radius;
					double horizontalDistanceCornerToRadius = Math.Cos(omega / 2) * tGCornerDistance;
					double verticalDistanceCornerToRadius = Math.Sin(omega / 2) * tGCornerDistance;
					computationValue("TangentIntersectLength", tangentIntersectLength);
					computationValue("DistanceCornerToRadiusAcute", tGCornerDistance);
					// The triangle's apex points down to (sideToCornerLength, 0), with its top
					// edge at y = height. The hole centre is one inscribed radius below that top
					// edge; in the 60° example it sits at y = 15 − 5 = 10.
					var piece = new Shape(new Point(
						sideToCornerLength - (tangentIntersectLength * Math.Sin(omega / 2)),
						tangentIntersectLength * Math.Cos(omega / 2)), EShapeType.Cutter,
					new List<IStroke>()
					{
						new Line(sideToCornerLength, height - Math.Tan(omega / 2) * sideToCornerLength - fixingDiameter, 0, false, true), //1
						new Arc(new Point(sideToCornerLength, height - Math.Tan(omega / 2) * sideToCornerLength + fixingDiameter),//1.5
						new Point(sideToCornerLength - fixingDiameter, height - Math.Tan(omega / 2) * sideToCornerLength), true, true),//2
						new Arc(new Point(sideToCornerLength, height - Math.Tan(omega / 2) * sideToCornerLength - fixingDiameter),//3
						new Point(sideToCornerLength + fixingDiameter, height - Math.Tan(omega / 2) * sideToCornerLength), true, true),//4
						new Line(sideToCornerLength - tangentIntersectLength * Math.Sin(omega / 2), tangentIntersectLength *
						Math.Cos(omega / 2), 0, false, true),
						new Line(tangentIntersectLength * Math.Cos(omega),
						height - tangentIntersectLength * Math.Sin(omega)),//5
						new Arc(new Point(tangentIntersectLength, height),//6
						new Point(horizontalDistanceCornerToRadius, height - verticalDistanceCornerToRadius), true),//7
						new Line(2 * sideToCornerLength - tangentIntersectLength, height),//8
						new Arc(new Point(2 * sideToCornerLength - (tangentIntersectLength * Math.Cos(omega)),//9
						height - tangentIntersectLength * Math.Sin(omega)),
						new Point(2 * sideToCornerLength - horizontalDistanceCornerToRadius, height - verticalDistanceCornerToRadius), true, false, true),
						new Line(sideToCornerLength +  tangentIntersectLength * Math.Sin(omega / 2), tangentIntersectLength
						* Math.Cos(omega / 2)),
						new Arc(new Point(sideToCornerLength - tangentIntersectLength * Math.Sin(omega / 2), tangentIntersectLength * Math.Cos(omega / 2)),
						new Point(sideToCornerLength, tGCornerDistance), true)//9
					},DefaultInsertExtrude(cutter.GetDepth()), typeof(InscribedCircleDiameter),
					 typeof(TheoreticalCuttingEdgeLength), typeof(CornerRadius), typeof(FixingHoleDiameter));
					// The outline is shifted by (−2·sideToCornerLength, −height).
					return Transformer.TranslateShape(piece, -(sideToCornerLength * 2), -height, 0);
				},
				//V
				(TurningInsert i) =>
				{
					double length = cutter.Parameters.Get<InscribedCircleDiameter>();
					double radius = cutter.Parameters.Get<CornerRadius>();
					double fixingDiameter = cutter.Parameters.Get<FixingHoleDiameter>();
					return GenerateRhombusInsertShape(computationValue, length, radius,
						fixingDiameter, TurningInsertV.NoseAngle);
				},
				//W
				(TurningInsert i) =>
				{
					// The radius used for the whole outline is 1.02 times half the inscribed
					// circle diameter; a diameter of 10 gives 5.1.
					double insideCircle = cutter.Parameters.Get<InscribedCircleDiameter>() * 1.02 / 2;
					double radius = cutter.Parameters.Get<CornerRadius>();
					double fixingHole = cutter.Parameters.Get<FixingHoleDiameter>();
					double cutterWidth = cutter.Parameters.Get<TheoreticalCuttingEdgeLength>();
					// This is √3 times the radius, 8.833 for radius 5.1. Dividing half of it by
					// sin 40° gives the corner-to-corner side length, 6.871.
					double cornerToCorner = 2 * (Math.Cos(30d.ToRad()) * insideCircle);
					double sideLength = (cornerToCorner / 2) / Math.Sin(40d.ToRad());
					double cornerAngle = TurningInsertW.NoseAngle.ToRad();
					double tangentIntersectLength = radius / Math.Tan(cornerAngle / 2);
					double distanceCornerToRadius = Math.Sqrt((tangentIntersectLength * tangentIntersectLength)
						+ (radius * radius)) - radius; //The distance from the corner to the intersection point where the cornerradi is connected
					double fullSideLength = sideLength - tangentIntersectLength;
					computationValue("CornerToCorner", cornerToCorner);
					computationValue("SideLengthToCorner", sideLength);
					computationValue("CornerAngle", cornerAngle);
					computationValue("TangentIntersectLength", tangentIntersectLength);
					computationValue("DistanceCornerToRadius", distanceCornerToRadius);
					computationValue("SideLength", fullSideLength);
					// This height adds the radius, half the radius and the cutting width projected
					// by sin 50°; with radius 5.1 it is 7.65 + 0.766 × the cutting width.
					double heightToMiddle = (
						insideCircle + ((Math.Sin(30d.ToRad()) * insideCircle)) +
						(Math.Sin(50d.ToRad()) * cutterWidth));
					computationValue("HeightToCorner", heightToMiddle);
					// The outline is built around the origin, with edges tilted by fixed 10°, 40°,
					// 60° and 70° angles. The fixing hole is centred at (0, −insideCircle) and
					// reached by a detour from the origin.
					var pattern = new Shape(new Point(0, 0, 0), EShapeType.Cutter,
					new List<IStroke>()
					{
						new Line(-fullSideLength * Math.Cos(10d.ToRad()),//1
						-fullSideLength * Math.Sin(10d.ToRad())),
						new Arc(new Point(-sideLength * Math.Cos(10d.ToRad()) + Math.Cos(70d.ToRad()) * tangentIntersectLength,//2
						-sideLength * Math.Sin(10d.ToRad()) - Math.Sin(70d.ToRad()) * tangentIntersectLength),
						new Point(-sideLength * Math.Cos(10d.ToRad()) + distanceCornerToRadius * Math.Cos(30d.ToRad()),//2.5
						-sideLength * Math.Sin(10d.ToRad()) - distanceCornerToRadius * Math.Sin(30d.ToRad())), true),//3
						new Line(-cornerToCorner * Math.Cos(60d.ToRad()),//4
						-cornerToCorner * Math.Sin(60d.ToRad())),
						new Line(-tangentIntersectLength * Math.Sin(40d.ToRad()),//5
						-(heightToMiddle - tangentIntersectLength * Math.Cos(40d.ToRad()))),
						new Arc(new Point(tangentIntersectLength * Math.Sin(40d.ToRad()),
						-(heightToMiddle - tangentIntersectLength * Math.Cos(40d.ToRad()))),//6
						new Point(0, -(heightToMiddle - distanceCornerToRadius)), true),//7
						new Line(cornerToCorner * Math.Cos(60d.ToRad()),//8
						-cornerToCorner * Math.Sin(60d.ToRad())),
						new Line(sideLength * Math.Cos(10d.ToRad())-
						Math.Cos(70d.ToRad()) * tangentIntersectLength,//9
						-sideLength * Math.Sin(10d.ToRad()) - Math.Sin(70d.ToRad()) * tangentIntersectLength),
						new Arc(new Point(fullSideLength * Math.Cos(10d.ToRad()),//10
						-fullSideLength * Math.Sin(10d.ToRad())),
						new Point(sideLength * Math.Cos(10d.ToRad()) - distanceCornerToRadius * Math.Cos(30d.ToRad()),//10.5
						-sideLength * Math.Sin(10d.ToRad()) - distanceCornerToRadius * Math.Sin(30d.ToRad())), true, false, true),//11
						new Line(0, 0),
						new Line(0, -(insideCircle - (fixingHole / 2)), 0, false, true),
						new Arc(new Point(0, -(insideCircle + (fixingHole / 2)), 0),
						new Point(-fixingHole / 2, -insideCircle), true, true),
						new Arc(new Point(0, -(insideCircle - (fixingHole / 2)), 0),
						new Point(fixingHole / 2, -insideCircle) ,true, true),
						new Line(0, 0, 0, false, true)
					},DefaultInsertExtrude(cutter.GetDepth()), typeof(InscribedCircleDiameter),
					 typeof(TheoreticalCuttingEdgeLength), typeof(CornerRadius), typeof(FixingHoleDiameter));
					// The finished outline is shifted by the first line's x offset and by the
					// opposite of its y offset.
					return Transformer.TranslateShape(pattern,
						-fullSideLength * Math.Cos(10d.ToRad()),
						fullSideLength * Math.Sin(10d.ToRad()), 0);
				});
			// Every family's result, including a null one, is wrapped in a composite of one item.
			return new ShapeComposite
			{
				shape
			};
		}

		#endregion

		#endregion
		#endregion
	}
}
