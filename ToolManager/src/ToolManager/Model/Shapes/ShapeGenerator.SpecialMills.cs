/*
 * Builds the half-profiles of several special milling cutters as chains of line and arc strokes,
 * with X as the radius from the axis and Y as the height above the tip. Each method reads its
 * parameters, halving diameters into radii. It then moves one point outward and upward from the
 * origin, appending strokes, and wraps them in a Cutter Shape with DefaultRevolve(). Derived
 * coordinates needed elsewhere are passed out by name through the computationValue callback. Shaft
 * and shoulder shapes are built from the cutter's top Y, and null parts are dropped from the
 * returned list.
 */
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ToolManager.Model.Shapes
{
	public static partial class ShapeGenerator
	{
		/// <summary>
		/// Profile: bottom corner (round or chamfered), then the side at the flute radius, then the
		/// top corner, and finally back to the axis at fluteLength. The top corner code relies on
		/// the point already sitting at X = fluteDiameter, which both bottom branches leave it at.
		/// </summary>
		public static IList<IShape> GetSpiralMill(ParameterContainer parameters, Action<string, double> computationValue)
		{
			var fluteDiameter = parameters.Get<FluteDiameter>(0) / 2;
			var shaftDiameter = parameters.Get<ShaftDiameter>(0) / 2;
			var fluteLength = parameters.Get<FluteLength>(0);
			var bodyLength = parameters.Get<BodyLength>(0);
			var chamferDistance = parameters.Get<ChamferDistance>(0);
			var topChamferDistance = parameters.Get<TopChamferDistance>(0);
			var cornerRadius = parameters.Get<CornerRadius>(0);
			var topCornerRadius = parameters.Get<TopCornerRadius>(0);
			var cornerType = parameters.Get<CornerType>(EUnitSystem.Metric);
			var topCornerType = parameters.Get<TopCornerType>(EUnitSystem.Metric);

			var point = new Point(0, 0, 0);
			var rotationCenter = new Point(0, 0, 0);
			var strokes = new List<IStroke>();

			// Quarter arc with its circle centred at (fluteDiameter - cornerRadius, cornerRadius).
			// The second Arc argument is the circle's 45° point, not its centre. Example: radius
			// 5, cornerRadius 1 gives a line to (4,0), a 45° point at (4.707, 0.293) and an arc
			// end at (5,1).
			if (cornerType == ECornerType.Round)
			{
				computationValue("CornerIsRound", 1);
				point = point.SetX(fluteDiameter - cornerRadius);
				strokes.Add(new Line(point));
				var radiusPoint = Math.Sin(Math.PI / 4) * cornerRadius;
				var center = point.AddX(radiusPoint).AddY(cornerRadius - radiusPoint);
				point = point.AddX(cornerRadius).AddY(cornerRadius);
				strokes.Add(new Arc(point, center));
			}
			else
			{
				// Chamfer with equal legs: a line to (r - c, 0), then a 45° line to (r, c).
				computationValue("CornerIsRound", 0);
				point = point.SetX(fluteDiameter - chamferDistance);
				strokes.Add(new Line(point));
				point = point.SetX(fluteDiameter).AddY(chamferDistance);
				strokes.Add(new Line(point));
			}

			// Mirrors the bottom corner inward. The line stops topCornerRadius below fluteLength,
			// so the quarter arc ends exactly at (fluteDiameter - topCornerRadius, fluteLength).
			// Its 45° point lies at the centre (r - tcr, fl - tcr) plus tcr·sin45 on both axes.
			if (topCornerType == ECornerType.Round)
			{
				computationValue("TopCornerIsRound", 1);
				point = point.SetY(fluteLength - topCornerRadius);
				strokes.Add(new Line(point));
				var radiusPoint = Math.Sin(Math.PI / 4) * topCornerRadius;
				var center = point.AddX(radiusPoint - topCornerRadius).AddY(radiusPoint);
				point = point.AddX(-topCornerRadius).AddY(topCornerRadius);
				strokes.Add(new Arc(point, center));
			}
			else
			{
				computationValue("TopCornerIsRound", 0);
				point = point.SetY(fluteLength - topChamferDistance);
				strokes.Add(new Line(point));
				point = point.SetY(fluteLength).AddX(-topChamferDistance);
				strokes.Add(new Line(point));
			}

			point = point.SetX(0);
			strokes.Add(new Line(point));

			var shapeInput = new ShapeInput(typeof(FluteDiameter), typeof(FluteLength), typeof(ChamferDistance), typeof(TopChamferDistance), typeof(CornerRadius), typeof(TopCornerRadius));
			var shape = new Shape(rotationCenter, EShapeType.Cutter, strokes, DefaultRevolve(), shapeInput);

			// The shaft and shoulder start where the cutter profile ends, at fluteLength.
			var tupleResult = GetMillShaftWithShoulder(parameters, fluteLength);
			var shaft = tupleResult.Item1;
			var shoulder = tupleResult.Item2;

			return new IShape[] { shape, shoulder, shaft }.Where(v => v != null).ToList();
		}

		/// <summary>
		/// Profile with a side tapered by taperAngle in degrees. The radius grows by
		/// length·tan(taper): radius 5, fluteLength 20 and taper 2° give shoulderEndDiameter ≈ 5 +
		/// 20·0.0349 = 5.698. lengthDiameter is the same taper extended to shoulderLength.
		/// </summary>
		public static IList<IShape> GetCenterCutMill(ParameterContainer parameters, Action<string, double> computationValue)
		{
			var fluteDiameter = parameters.Get<FluteDiameter>(0) / 2;
			var shaftDiameter = parameters.Get<ShaftDiameter>(0) / 2;
			var fluteLength = parameters.Get<FluteLength>(0);
			var shoulderLength = parameters.Get<ShoulderLength>(0);
			var bodyLength = parameters.Get<BodyLength>(0);
			var taperAngle = parameters.Get<TaperAngle>(0);
			var cornerRadius = parameters.Get<CornerRadius>(0);

			var point = new Point(0, 0, 0);
			var rotationCenter = new Point(0, 0, 0);
			var strokes = new List<IStroke>();

			var shoulderEndDiameter = fluteDiameter + fluteLength * Math.Tan(taperAngle.ToRad());
			var lengthDiameter = fluteDiameter + shoulderLength * Math.Tan(taperAngle.ToRad());
			// Fillet between the flat bottom and the tapered side, which meet at 90 + taper
			// degrees. The tangent length from the corner vertex (fluteDiameter, 0) is z = r /
			// tan(angle/2); at taper 0 this gives z = r.
			if (cornerRadius > 0)
			{
				var angle = (90 + taperAngle).ToRad();
				var z = cornerRadius / Math.Tan(angle / 2);
				point = point.SetX(fluteDiameter - z);

				strokes.Add(new Line(point));
				var startCornerPoint = point;
				// Tangent point on the side, z along the tapered direction from the vertex. At
				// taper 0 this is (fluteDiameter, r).
				var endCornerPoint = point.AddX(z + Math.Sin(taperAngle.ToRad()) * z).AddY(Math.Cos(taperAngle.ToRad()) * z);

				// Bisector direction of the fillet. At taper 0 angle2 is 45°, so middleArcPoint is
				// the same 45° point used by the spiral mill.
				var angle2 = (90 - (90 + taperAngle) / 2).ToRad();

				var middleArcPoint = point.AddX(Math.Sin(angle2) * cornerRadius).AddY(cornerRadius - Math.Cos(angle2) * cornerRadius);

				// The circle centre is found from three points: the start, the middle and the end
				// of the fillet.
				var cornerCircleCenter = new Arc(endCornerPoint, middleArcPoint).GetCenter(startCornerPoint);
				// Lower Y where the fillet circle crosses X = fluteDiameter. Reported Y values are
				// flipped as bodyLength - y. At taper 0 the centre is (fluteDiameter - r, r), so
				// the square root is 0 and x = r.
				var x = -Math.Sqrt(cornerRadius * cornerRadius - Math.Pow(fluteDiameter - cornerCircleCenter.X, 2)) + cornerCircleCenter.Y;
				computationValue("FluteDiameterRulerPointY", bodyLength - x);
				computationValue("ArcPointX", middleArcPoint.X);
				computationValue("ArcPointY", bodyLength - middleArcPoint.Y);
				strokes.Add(new Arc(endCornerPoint, middleArcPoint));

				point = endCornerPoint;
			}
			else
			{
				// Sharp corner: the bottom runs straight to the flute radius, so the ruler point
				// sits at Y = 0, reported as bodyLength.
				point = point.SetX(fluteDiameter);
				strokes.Add(new Line(point));
				computationValue("ArcPointX", point.X);
				computationValue("ArcPointY", bodyLength - point.Y);
				computationValue("FluteDiameterRulerPointY", bodyLength);
			}

			// Both coordinates are set before one Line is added, so the side is a single tapered
			// segment ending at (shoulderEndDiameter, fluteLength).
			point = point.SetY(fluteLength);
			point = point.SetX(shoulderEndDiameter);

			strokes.Add(new Line(point));

			point = point.SetX(0);
			strokes.Add(new Line(point));

			var shapeInput = new ShapeInput(typeof(FluteDiameter), typeof(FluteLength), typeof(CornerRadius), typeof(TaperAngle));
			var shape = new Shape(rotationCenter, EShapeType.Cutter, strokes, DefaultRevolve(), shapeInput);

			var shoulderStrokes = new List<IStroke>();
			// The shoulder starts at the cutter's top, on the axis at fluteLength.
			var shoulderPoint = point;

			// The taper continues up to shoulderLength only when the shoulder is longer than the
			// flutes. Otherwise the shoulder is a single line that stays on the axis, and the
			// shaft starts at fluteLength.
			if (shoulderLength > fluteLength)
			{
				point = point.SetX(shoulderEndDiameter);
				shoulderStrokes.Add(new Line(point));

				point = point.SetX(lengthDiameter);
				point = point.SetY(shoulderLength);
				shoulderStrokes.Add(new Line(point));
			}
			point = point.SetX(0);
			shoulderStrokes.Add(new Line(point));

			var shoulderShapeInput = new ShapeInput(typeof(ShoulderLength));
			var shoulder = new Shape(shoulderPoint, EShapeType.MillShoulder, shoulderStrokes, DefaultRevolve(), shoulderShapeInput);
			// Uses GetMillShaft, since this method builds its own shoulder.
			var shaft = GetMillShaft(parameters, point.Y);

			return new IShape[] { shape, shoulder, shaft }.Where(v => v != null).ToList();
		}

		/// <summary>
		/// Profile: bottom to the tip radius, a corner arc, a profile arc bulging out to
		/// fluteDiameter and back to shoulderDiameter, straight up to fluteLength, then back to the
		/// axis.
		/// </summary>
		public static IList<IShape> GetConusCutMill(ParameterContainer parameters, Action<string, double> computationValue)
		{
			var fluteDiameter = parameters.Get<FluteDiameter>(0) / 2;
			var fluteLength = parameters.Get<FluteLength>(0);
			var tipDiameter = parameters.Get<TipDiameter>(0) / 2;
			var cornerRadius = parameters.Get<CornerRadius>(0);
			var profileRadius = parameters.Get<ProfileRadius>(0);
			var shoulderDiameter = parameters.Get<ShoulderDiameter>(0) / 2;

			var point = new Point(0, 0, 0);
			var rotationCenter = new Point(0, 0, 0);
			var strokes = new List<IStroke>();

			var cStartPoint = new Point(0, 0, 0);
			strokes.Add(new Line(cStartPoint));

			point = cStartPoint.SetX(tipDiameter);
			strokes.Add(new Line(point));
			// alpha is the angle the profile arc spans. If the Acos ratio falls outside [-1, 1],
			// Math.Acos returns NaN, and every coordinate derived from alpha becomes NaN.
			var alpha = 2 * Math.Acos((fluteDiameter - profileRadius - tipDiameter) / (cornerRadius - profileRadius));
			var delta = fluteDiameter - shoulderDiameter;
			// The corner arc spans beta from the tip, and its middle point is at beta/2. Example:
			// alpha = 90° gives beta = 45°, so the middle point is offset by (0.383·r, 0.076·r).
			var beta = Math.PI / 2 - alpha / 2;
			var cornerXAddition = Math.Sin(beta / 2) * cornerRadius;
			var cornerYAddition = cornerRadius - Math.Cos(beta / 2) * cornerRadius;
			var cornerEndXAddition = Math.Sin(beta) * cornerRadius;
			var cornerEndYAddition = cornerRadius - Math.Cos(beta) * cornerRadius;
			// Chord of the profile circle over angle alpha, 2R·sin(alpha/2). Half of it lifts the
			// widest point above the corner end.
			var deltaProfileY = 2 * profileRadius * Math.Sin(alpha / 2);
			// Chord of the profile circle cut at depth delta = fluteDiameter - shoulderDiameter.
			// This becomes NaN when delta is negative or greater than 2·profileRadius.
			var profileDelta = 2 * Math.Sqrt(delta * (2 * profileRadius - delta));
			var startCornerPoint = new Point(tipDiameter + cornerXAddition, cornerYAddition);
			var endCornerPoint = new Point(tipDiameter + cornerEndXAddition, cornerEndYAddition);
			strokes.Add(new Arc(endCornerPoint, startCornerPoint));

			var profileEndHeight = cornerEndYAddition + deltaProfileY / 2 + profileDelta / 2;

			// The widest point of the profile, at radius fluteDiameter. The arc then ends half of
			// profileDelta higher, at the shoulder radius.
			var throughPoint = new Point(fluteDiameter, cornerEndYAddition + deltaProfileY / 2);
			var endProfilePoint = new Point(shoulderDiameter, profileEndHeight);
			strokes.Add(new Arc(endProfilePoint, throughPoint));

			point = new Point(shoulderDiameter, fluteLength);
			strokes.Add(new Line(point));

			point = new Point(0, fluteLength);
			strokes.Add(new Line(point));

			computationValue("CornerRadiusX", tipDiameter + cornerXAddition);
			computationValue("CornerRadiusY", cornerYAddition);
			computationValue("ProfileRadiusY", cornerEndYAddition + deltaProfileY / 2);
			computationValue("ProfileEndHeight", profileEndHeight);

			var shapeInput = new ShapeInput(typeof(FluteDiameter), typeof(CornerRadius), typeof(TipDiameter), typeof(ProfileRadius));
			var shape = new Shape(rotationCenter, EShapeType.Cutter, strokes, DefaultRevolve(), shapeInput);

			var tupleResult = GetMillShaftWithShoulder(parameters, point.Y);
			var shaft = tupleResult.Item1;
			var shoulder = tupleResult.Item2;

			return new IShape[] { shape, shaft, shoulder }.Where(v => v != null).ToList();
		}

		/// <summary>
		/// Profile: bottom to the tip radius, a concave profile arc, an optional corner arc, then a
		/// vertical side up to fluteLength and back to the axis.
		/// </summary>
		public static IList<IShape> GetSpindleCutMill(ParameterContainer parameters, Action<string, double> computationValue)
		{
			var fluteDiameter = parameters.Get<FluteDiameter>(0) / 2;
			var fluteLength = parameters.Get<FluteLength>(0);
			var tipDiameter = parameters.Get<TipDiameter>(0) / 2;
			var cornerRadius = parameters.Get<CornerRadius>(0);
			var profileRadius = parameters.Get<ProfileRadius>(0);

			var point = new Point(0, 0, 0);
			var rotationCenter = new Point(0, 0, 0);
			var strokes = new List<IStroke>();

			var startPoint = new Point(0, 0, 0);
			strokes.Add(new Line(startPoint));

			// Math.Asin returns NaN when (cornerRadius - fluteDiameter)/(cornerRadius -
			// profileRadius) leaves [-1, 1].
			var alpha = 2 * Math.Asin((-fluteDiameter + cornerRadius) / (cornerRadius - profileRadius));
			var deltaProfileY = 2 * profileRadius * Math.Sin(0.5 * alpha);
			var tipDeltaX = 2 * tipDiameter;
			// Sagitta of the profile circle for a chord equal to the full tip diameter.
			var profileDelta = profileRadius - 0.5 * Math.Sqrt(4 * Math.Pow(profileRadius, 2) - Math.Pow(tipDeltaX, 2));

			// Sagitta for the chord deltaProfileY. The difference between the two sagittas shifts
			// the profile end in Y so that the arc starts at the tip.
			var profileDelta2 = profileRadius - 0.5 * Math.Sqrt(4 * Math.Pow(profileRadius, 2) - Math.Pow(deltaProfileY, 2));

			point = startPoint.SetX(tipDiameter);
			strokes.Add(new Line(point));
			var beta = Math.PI / 2 - alpha / 2;
			var gamma = 0.4 * alpha;
			var cornerXAddition = Math.Sin(gamma) * profileRadius;
			var cornerYAddition = profileRadius - Math.Cos(gamma) * profileRadius;
			var profileMiddleAddition = deltaProfileY / 2;
			var profileYDelta = profileDelta2 - profileDelta;
			// The middle point lies at angle gamma on the profile circle and is lowered by the tip
			// sagitta profileDelta.
			var middleProfilePoint = new Point(cornerXAddition, cornerYAddition - profileDelta);
			var endProfilePoint = new Point(profileMiddleAddition, profileYDelta);

			strokes.Add(new Arc(endProfilePoint, middleProfilePoint));

			var cornerAddition = deltaProfileY / 2;
			var cornerAddition2 = 0.0;
			var basePoint = deltaProfileY / 2;
			var baseMiddlePoint = 0.0;
			// Without a corner radius, the profile goes straight up from x = deltaProfileY/2. The
			// reported corner values then fall back to that point and to profileYDelta.
			if (cornerRadius > 0)
			{
				// Moves the side outward by the corner's horizontal extent, so the vertical line
				// from fluteLength meets the corner arc instead of the profile end.
				cornerAddition = deltaProfileY / 2 - cornerRadius * Math.Sin(alpha / 2) + cornerRadius;
				cornerAddition2 = cornerRadius > 0 ? Math.Cos(alpha / 2) * cornerRadius : 0;

				basePoint = cornerAddition - (cornerRadius - Math.Cos(beta / 2) * cornerRadius);
				baseMiddlePoint = cornerAddition2 - Math.Sin(beta / 2) * cornerRadius;
				var cornerEndPoint = new Point(basePoint, profileYDelta + baseMiddlePoint);
				var cornerMiddlePoint = new Point(cornerAddition, profileYDelta + cornerAddition2);
				strokes.Add(new Arc(cornerMiddlePoint, cornerEndPoint));
			}

			point = new Point(cornerAddition, fluteLength);
			strokes.Add(new Line(point));

			point = point.SetX(0);
			strokes.Add(new Line(point));

			// With no corner radius these fall back to profileYDelta for both Y values and
			// deltaProfileY/2 for X.
			computationValue("CornerEndY", cornerAddition2 + profileYDelta);
			computationValue("CornerRadiusX", basePoint);
			computationValue("CornerRadiusY", baseMiddlePoint + profileYDelta);

			var shapeInput = new ShapeInput(typeof(FluteDiameter), typeof(CornerRadius), typeof(TipDiameter), typeof(ProfileRadius));
			var shape = new Shape(rotationCenter, EShapeType.Cutter, strokes, DefaultRevolve(), shapeInput);

			var tupleResult = GetMillShaftWithShoulder(parameters, point.Y, null, false);
			var shaft = tupleResult.Item1;
			var shoulder = tupleResult.Item2;

			return new IShape[] { shape, shaft, shoulder }.Where(v => v != null).ToList();
		}

		/// <summary>
		/// Tooth height is the height of a 60° thread: (pitch/2)/tan30°. Example: pitch 1.5 gives
		/// 0.75/0.577 ≈ 1.299.
		/// </summary>
		public static IList<IShape> GetThreadMill(ParameterContainer parameters, Action<string, double> computationValue)
		{
			var fluteDiameter = parameters.Get<FluteDiameter>(0) / 2;
			var numberOfTeeth = parameters.Get<NumberOfThreadTeeth>(0);
			var threadPitch = parameters.Get<ThreadPitch>(0);
			var fluteLength = parameters.Get<FluteLength>(0);

			var point = new Point(0, 0, 0);
			var rotationCenter = new Point(0, 0, 0);
			var strokes = new List<IStroke>();

			var pitchHalf = threadPitch / 2;
			var threadHeight = pitchHalf / Math.Tan(30.0.ToRad());
			computationValue("ThreadHeight", threadHeight);

			// The profile starts at the root radius, one tooth height inside the flute radius.
			point = point.SetX(fluteDiameter - threadHeight);
			strokes.Add(new Line(point));

			// Each tooth is two lines: out to the crest over half a pitch, then back to the root
			// over the next half. Three teeth at pitch 1.5 fill Y 0 to 4.5. Zero teeth leave only
			// the root line.
			for (int i=0; i<numberOfTeeth; i++)
			{
				point = point.SetX(fluteDiameter);
				point = point.AddY(pitchHalf);
				strokes.Add(new Line(point));
				point = point.SetX(fluteDiameter - threadHeight);
				point = point.AddY(pitchHalf);
				strokes.Add(new Line(point));
			}
			

			// The straight root continues from the last tooth up to fluteLength.
			point = point.SetY(fluteLength);
			strokes.Add(new Line(point));

			point = point.SetX(0);
			strokes.Add(new Line(point));

			var shapeInput = new ShapeInput(typeof(FluteDiameter), typeof(NumberOfThreadTeeth), typeof(ThreadPitch));
			var shape = new Shape(rotationCenter, EShapeType.Cutter, strokes, DefaultRevolve(), shapeInput);

			var tupleResult = GetMillShaftWithShoulder(parameters, point.Y);
			var shaft = tupleResult.Item1;
			var shoulder = tupleResult.Item2;

			return new IShape[] { shape, shaft, shoulder }.Where(v => v != null).ToList();
		}

		/// <summary>
		/// Like the conical mill but without a tip flat: the corner arc starts on the axis, and the
		/// profile arc ends at the flute radius. After that, the side runs straight up to
		/// fluteLength.
		/// </summary>
		public static IList<IShape> GetChamferMill(ParameterContainer parameters, Action<string, double> computationValue)
		{
			var fluteDiameter = parameters.Get<FluteDiameter>(0) / 2;
			var fluteLength = parameters.Get<FluteLength>(0);
			var cornerRadius = parameters.Get<CornerRadius>(0);
			var profileRadius = parameters.Get<ProfileRadius>(0);

			var point = new Point(0, 0, 0);
			var rotationCenter = new Point(0, 0, 0);
			var strokes = new List<IStroke>();

			var cStartPoint = new Point(0, 0, 0);
			strokes.Add(new Line(cStartPoint));
			// Same span angle as the conical mill with tipDiameter omitted. A ratio outside [-1,
			// 1] gives NaN.
			var alpha = 2 * Math.Acos((fluteDiameter - profileRadius) / (cornerRadius - profileRadius));
			var beta = Math.PI / 2 - alpha / 2;
			var cornerXAddition = Math.Sin(beta / 2) * cornerRadius;
			var cornerYAddition = cornerRadius - Math.Cos(beta / 2) * cornerRadius;
			var cornerEndXAddition = Math.Sin(beta) * cornerRadius;
			var cornerEndYAddition = cornerRadius - Math.Cos(beta) * cornerRadius;
			var deltaProfileY = 2 * profileRadius * Math.Sin(alpha / 2);
			var startSecondArcPoint = new Point(cornerXAddition, cornerYAddition);
			var endSecondArcPoint = new Point(cornerEndXAddition, cornerEndYAddition);
			strokes.Add(new Arc(endSecondArcPoint, startSecondArcPoint));
			// Point on the profile circle a quarter of alpha back from the widest point, used as
			// the arc's through point.
			var middleThroughPointX = fluteDiameter - (profileRadius - Math.Cos(alpha / 4) * profileRadius);
			var middleThroughPointY = endSecondArcPoint.Y + deltaProfileY / 2 - Math.Sin(alpha / 4) * profileRadius;

			var middleThroughPoint = new Point(middleThroughPointX, middleThroughPointY);
			var throughPoint = new Point(fluteDiameter, endSecondArcPoint.Y + deltaProfileY / 2);
			strokes.Add(new Arc(throughPoint, middleThroughPoint));

			point = new Point(fluteDiameter, fluteLength);
			strokes.Add(new Line(point));

			point = new Point(0, fluteLength);
			strokes.Add(new Line(point));

			computationValue("ProfileEndY", endSecondArcPoint.Y + deltaProfileY / 2);
			computationValue("ProfileThroughX", middleThroughPointX);
			computationValue("ProfileThroughY", middleThroughPointY);
			computationValue("CornerThroughX", startSecondArcPoint.X);
			computationValue("CornerThroughY", startSecondArcPoint.Y);

			var shapeInput = new ShapeInput(typeof(FluteDiameter), typeof(CornerRadius), typeof(ProfileRadius));
			var shape = new Shape(rotationCenter, EShapeType.Cutter, strokes, DefaultRevolve(), shapeInput);

			var tupleResult = GetMillShaftWithShoulder(parameters, point.Y, null, false);
			var shaft = tupleResult.Item1;
			var shoulder = tupleResult.Item2;

			return new IShape[] { shape, shaft, shoulder }.Where(v => v != null).ToList();
		}
	}
}
