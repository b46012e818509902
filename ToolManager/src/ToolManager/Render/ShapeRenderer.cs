/*
 * Turns model shapes into WPF path geometry for the tool preview canvas, and supplies the colour
 * palette and gradient brushes used to paint them. Render walks a shape tree: composites recurse
 * over their children in reverse order, and each single shape becomes one closed PathFigure.
 * ConvertToPathSegments builds that figure's segments lazily from the shape's lines and arcs,
 * carrying the previous end point from stroke to stroke. The caller's point translator and scaler
 * move model coordinates and lengths into canvas space, and each Render call also records the
 * canvas size in static fields. Mirror builds the reflected stroke list of a 2D outline, and the
 * brush factories build a fresh LinearGradientBrush per call from the base colours and their hover
 * and selected variants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using ToolManager.Model.Geometry;
using ToolManager.Model.Shapes;
using ToolManager.Properties;
using ToolManager.View;
using Path = System.Windows.Shapes.Path;

namespace ToolManager.Render
{
    public static class ShapeRenderer
    {
        public const double CanvasMargin = 30;
        /// <summary>
        /// Canvas height from the most recent Render call. It is shared by every caller, each call
        /// overwrites it, and nested composite calls write the same value again.
        /// </summary>
        internal static double CanvasHeight;
        internal static double CanvasWidth;

        #region Colors

        public static Color Black => Color.FromRgb(0x00, 0x00, 0x00);

        public static Color SteelBlue => Color.FromRgb(0x46, 0x82, 0xB4);
        /// <summary>
        /// Hover and selected variants brighten the base colour. WPF's Color multiplication scales
        /// every channel, alpha included, so factors above 1 keep an opaque colour opaque while
        /// channels cannot exceed full intensity.
        /// </summary>
        public static Color SteelBlueHover => SteelBlue * 1.6f;
        public static Color SteelBlueSelected => SteelBlue * 3.2f;

        public static Color DimGray => Color.FromRgb(0x73, 0x77, 0x79);
        public static Color DimGrayHover => DimGray * 1.6f;
        public static Color DimGraySelected => DimGray * 2.6f;

        public static Color DarkGray => Color.FromRgb(0x39, 0x3D, 0x40);
        public static Color DarkGrayHover => DarkGray * 1.6f;
        public static Color DarkGraySelected => DarkGray * 2.6f;

        /// <summary>
        /// Read on every access, so toggling the dark preview setting changes this colour, and
        /// every variant and gradient built from it, the next time they are read. In dark mode the
        /// colour is scaled by 0.6, which also lowers alpha, so CorrectGradient makes it opaque
        /// again.
        /// </summary>
        public static Color Goldenrod =>
            Settings.Default.PreviewDarkMode
        ? CorrectGradient(Color.FromRgb(0xE8, 0xBA, 0x0B) * 0.6f)
        : Color.FromRgb(0xE8, 0xBA, 0x0B);
        /// <summary>
        /// Small factors (1.2 and 1.3) compared with the 1.6 and higher used for the other colours.
        /// </summary>
        public static Color GoldenrodHover => Goldenrod * 1.2f;
        public static Color GoldenrodSelected => Goldenrod * 1.3f;

        #endregion

        /// <summary>
        /// Convert a IShape into a IRenderItem.
        /// </summary>
        public static IRenderItem Render(IShape shape_, Func<Point, System.Windows.Point> pointTranslater, Func<double, double> scaler, double canvasWidth, double canvasHeight, bool isInteractable)
        {
            // Stored before the switch, so the values are set even when the shape is unsupported
            // and an exception follows.
            CanvasWidth = canvasWidth;
            CanvasHeight = canvasHeight;

            // Type patterns never match null, so a null shape falls to the default case and raises
            // ArgumentException.
            switch (shape_)
            {
                case ShapeComposite comp_:
                    var renderComp = new RenderItemComposite(comp_, isInteractable);

                    // Children are rendered last to first, so the composite receives them in
                    // reverse of their stored order; each child may itself be a composite and
                    // recurse.
                    foreach (var subShape in comp_.AsEnumerable().Reverse())
                    {
                        renderComp.Add(Render(subShape, pointTranslater, scaler, canvasWidth, canvasHeight, isInteractable));
                    }

                    return renderComp;
                case Shape singleShape:
                    // Copies the X and Y of the translated point into a new WPF point for the
                    // figure's start.
                    Func<Point, System.Windows.Point> conversion = (p) =>
                    {
                        var point = pointTranslater(p);
                        return new System.Windows.Point(point.X, point.Y);
                    };

                    // Extrude, OvalArc and Revolve currently build the same closed figure: start
                    // at the shape's start point, then the converted segments.
                    if (singleShape.transformation is Extrude or OvalArc)
                    {
                        // The third argument marks the figure as closed.
                        var pathFigure = new PathFigure(
                            conversion(singleShape.startPoint),
                            ConvertToPathSegments(singleShape, pointTranslater, scaler).ToArray(),
                            true);

                        return new RenderItem(singleShape, new PathFigure[] { pathFigure }, isInteractable);
                    }
                    else if (singleShape.transformation is Revolve)
                    {
                        var pathFigure = new PathFigure(
                            conversion(singleShape.startPoint),
                            ConvertToPathSegments(singleShape, pointTranslater, scaler).ToArray(),
                            true);

                        return new RenderItem(singleShape, new PathFigure[] { pathFigure }, isInteractable);
                    }
                    else
                    {
                        // Any other transformation type is rejected here rather than rendered.
                        throw new NotImplementedException();
                    }
                default:
                    throw new ArgumentException("Unexpected IShape type");
            }
        }

        /// <summary>
        /// Lazily yields one WPF segment per Line or Arc stroke, then a final line back to the
        /// start point; strokes of any other type produce no segment. previousPoint keeps the
        /// model-space end of the last handled stroke, because an arc's centre, radius and
        /// direction depend on where it starts.
        /// </summary>
        private static IEnumerable<PathSegment> ConvertToPathSegments(Shape shape, Func<Point, System.Windows.Point> pointConverter, Func<double, double> scaler)
        {
            Func<Point, System.Windows.Point> pointConverter2 = (p) =>
            {
                var point = pointConverter(p);
                return new System.Windows.Point(point.X, point.Y);
            };

            var previousPoint = shape.startPoint;

            foreach (var stroke in shape.strokes)
            {
                if (stroke is Line line)
                {
                    // The end point goes through the caller's translator, and the IsStroked flag
                    // is passed on, so unstroked edges still move the pen without drawing.
                    var end = pointConverter2(line.EndPoint);
                    yield return new LineSegment(end, line.IsStroked);

                    // Saved in model coordinates, not canvas ones, since the next arc computes its
                    // centre from it.
                    previousPoint = line.EndPoint;
                }
                else if (stroke is Arc arc)
                {
                    // A WPF ArcSegment uses x_{rotationAngle} where x is some unit vector pointing right.

                    var center = arc.GetCenter(previousPoint);
                    // Radius is the planar distance from the arc's start to its centre in model
                    // units; the scaler later turns it into canvas units. Z is ignored here and in
                    // the vectors below.
                    var radius = Math.Sqrt(Math.Pow(previousPoint.X - center.X, 2) + Math.Pow(previousPoint.Y - center.Y, 2));
                    var vectorFrom = new Vector(previousPoint.X - center.X, previousPoint.Y - center.Y, 0);
                    var vectorTo = new Vector(arc.EndPoint.X - center.X, arc.EndPoint.Y - center.Y, 0);
                    // Dot product and magnitude product are each rounded to six decimals before
                    // dividing. For a start vector (1,0) and end vector (0,1) the ratio is 0 and
                    // Acos gives about 1.5708, the angle between them in radians. If the start or
                    // end sits on the centre, both values are 0 and the result is NaN.
                    var dotProduct = Math.Round(Vector.DotProduct(vectorFrom, vectorTo), 6);
                    var magnitudeProduct = Math.Round(vectorFrom.Magnitude() * vectorTo.Magnitude(), 6);
                    var rotationAngle = Math.Acos(dotProduct / magnitudeProduct);
                    // The arc spans more than half a circle when the through point and the centre
                    // lie on the same side of the chord from start to end.
                    var chordX = arc.EndPoint.X - previousPoint.X;
                    var chordY = arc.EndPoint.Y - previousPoint.Y;
                    // Both values are 2D cross products of the chord with a vector from the start
                    // point, and their sign tells which side of the chord a point lies on.
                    // Example: start (0,0), end (2,0), centre (1,1), through point (1,2.414) give
                    // throughSide 4.828 and centerSide 2; the product is positive, so the arc is
                    // large. A centre on the chord gives 0 and a small arc.
                    var throughSide = chordX * (arc.ThroughPoint.Y - previousPoint.Y) - chordY * (arc.ThroughPoint.X - previousPoint.X);
                    var centerSide = chordX * (center.Y - previousPoint.Y) - chordY * (center.X - previousPoint.X);
                    var isLargeArc = throughSide * centerSide > 0;

                    // Both radii get the same scaled value, so WPF draws a circular arc and the
                    // rotation angle has no visible effect. The sweep direction is decided by the
                    // arc itself in model space, from its start point.
                    yield return new ArcSegment(
                        pointConverter2(arc.EndPoint),
                        new System.Windows.Size(scaler(radius), scaler(radius)),
                        rotationAngle,
                        isLargeArc,
                        arc.IsCounterClockwise(previousPoint) ? SweepDirection.Counterclockwise : SweepDirection.Clockwise,
                        arc.IsStroked);

                    previousPoint = arc.EndPoint;
                }
            }

            // Always appended and always stroked; if the last stroke already ended at the start
            // point, this segment has zero length.
            yield return new LineSegment(pointConverter2(shape.startPoint), true);
        }

        /// <summary>
        /// Mirrors the shape around the y axis in 3D space when seen from the front. The shape passed in must be in 2D space.
        /// </summary>
        public static IEnumerable<IStroke> Mirror(Shape shape)
        {
            // Walks the strokes from last to first, so the reflected outline runs in the opposite
            // direction. Each emitted stroke ends at the reflected start of its source stroke: the
            // previous stroke's end, or the shape's start point for the first. Example: start S
            // with strokes to A then B yields a line to (-A.X, A.Y, A.Z), then a line to (-S.X,
            // S.Y, S.Z); the reflection of B, where the run begins, is not yielded.
            for (var i = shape.strokes.Count - 1; i >= 0; i--)
            {
                Point previousEndPoint;

                if (i > 0)
                {
                    // Only Line and Arc are accepted as the preceding stroke; anything else throws
                    // when enumeration reaches it.
                    var previousStroke = shape.strokes[i - 1];

                    if (previousStroke is Line previousLine)
                    {
                        previousEndPoint = previousLine.EndPoint;
                    }
                    else if (previousStroke is Arc previousArc)
                    {
                        previousEndPoint = previousArc.EndPoint;
                    }
                    else
                    {
                        throw new Exception("Expected either Line or Arc");
                    }
                }
                else
                {
                    previousEndPoint = shape.startPoint;
                }

                // Strokes whose IsStroked flag is false, or of another type, produce nothing, so
                // the mirrored list can be shorter than the source.
                if (shape.strokes[i] is Line line && line.IsStroked)
                {
                    // Only X is negated for the end point, and the flags are fixed values rather
                    // than copied from the source stroke.
                    yield return new Line(new Point(-previousEndPoint.X, previousEndPoint.Y, previousEndPoint.Z), true, false);
                }
                else if (shape.strokes[i] is Arc arc && arc.IsStroked)
                {
                    // The end point negates X only, while the through point negates both X and Z.
                    // The source through point can be reused because reversing an arc's direction
                    // keeps the same curve.
                    yield return new Arc(
                        new Point(-previousEndPoint.X, previousEndPoint.Y, previousEndPoint.Z),
                        new Point(-arc.ThroughPoint.X, arc.ThroughPoint.Y, -arc.ThroughPoint.Z),
                        true, false, false, false);
                }
            } 
        }

        #region Static methods for gradients modifications.

        /// <summary>
        /// Color is a struct, so this forces full opacity on a copy and leaves the caller's value
        /// unchanged. Used after dimming, which also lowers alpha.
        /// </summary>
        static Color CorrectGradient(Color color) {
            color.A = 0xff;
            return color;
        }

        #endregion Static methods for gradients modifications.

        #region Gradients to return

        #region Normal

        /// <summary>
        /// Every factory returns a new brush on each call. The angle argument 0 gives a horizontal
        /// gradient running left to right across the filled area. Here the stops rise symmetrically
        /// to twice the base colour at 0.5, giving a bright band down the middle.
        /// </summary>
        public static LinearGradientBrush CutterGradientGold() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(Goldenrod, 0),
                        new GradientStop(Goldenrod * 1.1f, 0.23),
                        new GradientStop(Goldenrod * 1.3f, 0.42),
                        new GradientStop(Goldenrod * 2f, 0.5),
                        new GradientStop(Goldenrod * 1.3f, 0.58),
                        new GradientStop(Goldenrod * 1.1f, 0.77),
                        new GradientStop(Goldenrod, 1),
                    }, 0);
        }

        /// <summary>
        /// Same stop positions as the gold cutter, but with stronger factors, up to 3.5 times
        /// DimGray at the centre.
        /// </summary>
        public static LinearGradientBrush CutterGradientGray() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(DimGray, 0),
                        new GradientStop(DimGray * 1.5f, 0.23),
                        new GradientStop(DimGray * 2f, 0.42),
                        new GradientStop(DimGray * 3.5f, 0.5),
                        new GradientStop(DimGray * 2f, 0.58),
                        new GradientStop(DimGray * 1.5f, 0.77),
                        new GradientStop(DimGray, 1),
                    }, 0);
        }

        /// <summary>
        /// Not symmetric: brightness rises steadily from DarkGray on the left to 2.1 times it on
        /// the right.
        /// </summary>
        public static LinearGradientBrush ExternalTurningHolderShankGradient() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(DarkGray, 0.0),
                        new GradientStop(DarkGray * 1.15f, 0.2),
                        new GradientStop(DarkGray * 1.3f, 0.4),
                        new GradientStop(DarkGray * 1.5f, 0.6),
                        new GradientStop(DarkGray * 1.7f, 0.8),
                        new GradientStop(DarkGray * 2.1f, 1),
                    }, 0);            
        }

        /// <summary>
        /// Starts from DarkGray already brightened by 1.4 and scales it again at each stop. The
        /// right edge is therefore about 1.4 × 2.2 = 3.08 times the base colour, brighter than the
        /// shank gradient.
        /// </summary>
        public static LinearGradientBrush ExternalTurningHolderHeadGradient() {
            return new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(DarkGray * 1.4f, 0.0),
                    new GradientStop(DarkGray * 1.4f * 1.2f, 0.2),
                    new GradientStop(DarkGray * 1.4f * 1.4f, 0.4),
                    new GradientStop(DarkGray * 1.4f * 1.6f, 0.6),
                    new GradientStop(DarkGray * 1.4f * 1.8f, 0.8),
                    new GradientStop(DarkGray * 1.4f * 2.2f, 1),
                }, 0);
        }

        /// <summary>
        /// Flat bands of the base colour at both edges (0 to 0.1 and 0.9 to 1), with a peak of 2.8
        /// times SteelBlue at the centre.
        /// </summary>
        public static LinearGradientBrush MillingHolderGradient() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(SteelBlue, 0),
                        new GradientStop(SteelBlue, 0.1),
                        new GradientStop(SteelBlue * 1.9f, 0.2),
                        new GradientStop(SteelBlue * 2.3f, 0.45),
                        new GradientStop(SteelBlue * 2.8f, 0.50),
                        new GradientStop(SteelBlue * 2.3f, 0.55),
                        new GradientStop(SteelBlue * 1.9f, 0.8),
                        new GradientStop(SteelBlue, 0.9),
                        new GradientStop(SteelBlue, 1),
                    }, 0);
        }


        /// <summary>
        /// Same stops and factors as CutterGradientGray, applied to DarkGray.
        /// </summary>
        public static LinearGradientBrush BoringBarShankGradient() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(DarkGray, 0),
                        new GradientStop(DarkGray * 1.5f, 0.23),
                        new GradientStop(DarkGray * 2f, 0.42),
                        new GradientStop(DarkGray * 3.5f, 0.50),
                        new GradientStop(DarkGray * 2f, 0.58),
                        new GradientStop(DarkGray * 1.5f, 0.77),
                        new GradientStop(DarkGray, 1),
                    }, 0);
        }

        #endregion Normal

        #region Selected

        /// <summary>
        /// Selected brushes use five symmetric stops on the already brightened selected colour;
        /// this gold one peaks at twice GoldenrodSelected.
        /// </summary>
        public static LinearGradientBrush CutterGradientSelectedGold() {
            return new LinearGradientBrush(new GradientStopCollection
            {
                        new GradientStop(GoldenrodSelected, 0),
                        new GradientStop(GoldenrodSelected * 1.3f, 0.28),
                        new GradientStop(GoldenrodSelected * 2f, 0.50),
                        new GradientStop(GoldenrodSelected * 1.3f, 0.72),
                        new GradientStop(GoldenrodSelected, 1),
            }, 0);
        }

        /// <summary>
        /// Mild peak of 1.8 times DimGraySelected at the centre, on a colour that is already 2.6
        /// times DimGray.
        /// </summary>
        public static LinearGradientBrush CutterGradientSelectedGray() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(DimGraySelected, 0.0),
                        new GradientStop(DimGraySelected * 1.7f, 0.27),
                        new GradientStop(DimGraySelected * 1.8f, 0.50),
                        new GradientStop(DimGraySelected * 1.7f, 0.73),
                        new GradientStop(DimGraySelected, 1),
                    }, 0);
            
        }

        /// <summary>
        /// Uses the same stops and factors as the selected head gradient below.
        /// </summary>
        public static LinearGradientBrush ExternalTurningHolderShankGradientSelected() {
            return new LinearGradientBrush(new GradientStopCollection
            {
                    new GradientStop(DarkGraySelected, 0.0),
                    new GradientStop(DarkGraySelected * 1.3f, 0.27),
                    new GradientStop(DarkGraySelected * 1.5f, 0.50),
                    new GradientStop(DarkGraySelected * 1.3f, 0.73),
                    new GradientStop(DarkGraySelected, 1),
            }, 0);
        }

        /// <summary>
        /// Unlike the normal head, there is no extra 1.4 brightening of the base colour here.
        /// </summary>
        public static LinearGradientBrush ExternalTurningHolderHeadGradientSelected() {
            return new LinearGradientBrush(new GradientStopCollection
            {
                    new GradientStop(DarkGraySelected, 0.0),
                    new GradientStop(DarkGraySelected * 1.3f, 0.27),
                    new GradientStop(DarkGraySelected * 1.5f, 0.50),
                    new GradientStop(DarkGraySelected * 1.3f, 0.73),
                    new GradientStop(DarkGraySelected, 1),
            }, 0);
        }

        /// <summary>
        /// Keeps the flat edge bands of the normal milling gradient, but with a lower peak of 1.5.
        /// </summary>
        public static LinearGradientBrush MillingHolderGradientSelected() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(SteelBlueSelected, 0),
                        new GradientStop(SteelBlueSelected, 0.1),
                        new GradientStop(SteelBlueSelected * 1.4f, 0.2),
                        new GradientStop(SteelBlueSelected * 1.5f, 0.50),
                        new GradientStop(SteelBlueSelected * 1.4f, 0.8),
                        new GradientStop(SteelBlueSelected, 0.9),
                        new GradientStop(SteelBlueSelected, 1),
                    }, 0);
        }

        /// <summary>
        /// Same stops and factors as CutterGradientSelectedGray, applied to DarkGraySelected.
        /// </summary>
        public static LinearGradientBrush BoringBarShankGradientSelected() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(DarkGraySelected, 0.0),
                        new GradientStop(DarkGraySelected * 1.7f, 0.27),
                        new GradientStop(DarkGraySelected * 1.8f, 0.50),
                        new GradientStop(DarkGraySelected * 1.7f, 0.73),
                        new GradientStop(DarkGraySelected, 1),
                    }, 0);
        }

        #endregion Selected

        #region Hover
        /// <summary>
        /// Hover brushes reuse the normal layouts on the hover colours; this one matches
        /// CutterGradientGold stop for stop.
        /// </summary>
        public static LinearGradientBrush CutterHoverGradientGold() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(GoldenrodHover, 0),
                        new GradientStop(GoldenrodHover * 1.1f, 0.23),
                        new GradientStop(GoldenrodHover * 1.3f, 0.42),
                        new GradientStop(GoldenrodHover * 2f, 0.5),
                        new GradientStop(GoldenrodHover * 1.3f, 0.58),
                        new GradientStop(GoldenrodHover * 1.1f, 0.77),
                        new GradientStop(GoldenrodHover, 1),
                    }, 0);
        }

        /// <summary>
        /// Matches CutterGradientGray, applied to DimGrayHover.
        /// </summary>
        public static LinearGradientBrush CutterHoverGradientGray() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(DimGrayHover, 0),
                        new GradientStop(DimGrayHover * 1.5f, 0.23),
                        new GradientStop(DimGrayHover * 2f, 0.42),
                        new GradientStop(DimGrayHover * 3.5f, 0.5),
                        new GradientStop(DimGrayHover * 2f, 0.58),
                        new GradientStop(DimGrayHover * 1.5f, 0.77),
                        new GradientStop(DimGrayHover, 1),
                    }, 0);
        }

        /// <summary>
        /// Rises left to right like the normal shank, but with evenly spaced factors from 1.2 to
        /// 2.1.
        /// </summary>
        public static LinearGradientBrush ExternalTurningHolderShankHoverGradient() {
            return new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(DarkGrayHover, 0.0),
                    new GradientStop(DarkGrayHover * 1.2f, 0.2),
                    new GradientStop(DarkGrayHover * 1.4f, 0.4),
                    new GradientStop(DarkGrayHover * 1.6f, 0.6),
                    new GradientStop(DarkGrayHover * 1.8f, 0.8),
                    new GradientStop(DarkGrayHover * 2.1f, 1),
                }, 0);
        }

        /// <summary>
        /// Unlike the rising normal head, this one peaks at 2.1 at the centre. The sides are not
        /// mirror images: the left stops (1.7, 1.9) are slightly brighter than the right ones (1.8,
        /// 1.6).
        /// </summary>
        public static LinearGradientBrush ExternalTurningHolderHeadHoverGradient() {
            return new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(DarkGrayHover, 0),
                    new GradientStop(DarkGrayHover * 1.7f, 0.23),
                    new GradientStop(DarkGrayHover * 1.9f, 0.42),
                    new GradientStop(DarkGrayHover * 2.1f, 0.5),
                    new GradientStop(DarkGrayHover * 1.8f, 0.58),
                    new GradientStop(DarkGrayHover * 1.6f, 0.77),
                    new GradientStop(DarkGrayHover, 1),
                }, 0);
        }

        /// <summary>
        /// Same layout as MillingHolderGradient, applied to SteelBlueHover.
        /// </summary>
        public static LinearGradientBrush MillingHolderHoverGradient() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(SteelBlueHover, 0),
                        new GradientStop(SteelBlueHover, 0.1),
                        new GradientStop(SteelBlueHover * 1.9f, 0.2),
                        new GradientStop(SteelBlueHover * 2.3f, 0.45),
                        new GradientStop(SteelBlueHover * 2.8f, 0.50),
                        new GradientStop(SteelBlueHover * 2.3f, 0.55),
                        new GradientStop(SteelBlueHover * 1.9f, 0.8),
                        new GradientStop(SteelBlueHover, 0.9),
                        new GradientStop(SteelBlueHover, 1),
                    }, 0);
        }

        /// <summary>
        /// Same layout as BoringBarShankGradient, applied to DarkGrayHover.
        /// </summary>
        public static LinearGradientBrush BoringBarShankHoverGradient() {
            return new LinearGradientBrush(new GradientStopCollection
                    {
                        new GradientStop(DarkGrayHover, 0),
                        new GradientStop(DarkGrayHover * 1.5f, 0.23),
                        new GradientStop(DarkGrayHover * 2f, 0.42),
                        new GradientStop(DarkGrayHover * 3.5f, 0.50),
                        new GradientStop(DarkGrayHover * 2f, 0.58),
                        new GradientStop(DarkGrayHover * 1.5f, 0.77),
                        new GradientStop(DarkGrayHover, 1),
                    }, 0);
        }
        #endregion Hover
        #endregion Gradients to return
    }
}
