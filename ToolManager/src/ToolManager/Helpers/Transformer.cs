/*
 * Moves, mirrors and rotates geometry: single points, shapes and rulers. Shape methods rebuild a
 * Shape stroke by stroke, handling Arc and Line strokes and passing other strokes through. They
 * then replace the shape's Extrude, Revolve or OvalArc transformation with one adjusted to the
 * same move. ShapeComposite inputs are handled by recursing into each child and collecting the
 * results in a new composite, and any other IShape is returned as it is. Ruler methods build a WPF
 * TransformGroup and hand its combined matrix to each render element of the ruler.
 */
using System;
using System.Linq;
using System.Windows.Media;
using ToolManager.Model.Geometry;
using ToolManager.Model.Shapes;
using ToolManager.ViewModel.Ruler;

namespace ToolManager.Helpers
{
    public static class Transformer
    {
        #region Coordinate Transformation

        public static Point TranslatePoint(Point point, Point offset)
        {
            return point + offset;
        }

        /// <summary>
        /// Missing axes default to 0, so TranslatePoint(p, 5) builds the offset (5, 0, 0) and moves
        /// only along X.
        /// </summary>
        public static Point TranslatePoint(Point point, double X = 0, double Y = 0, double Z = 0)
        {
            return point + new Point(X, Y, Z);
        }

        public static Point RotatePoint(Point point, double rotation)
        {
            // Example: 90 becomes π/2 and 180 becomes π.
            double angle = rotation * Math.PI / 180; //Degrees to rad

            // The matrix holds M11 = cos, M12 = −sin, M21 = sin, M22 = cos and no offset, so it
            // turns about the origin. How the elements apply to X and Y depends on the
            // Point-times-Matrix operator; Z has no place in this 2D matrix.
            Matrix rotationMatrix = new System.Windows.Media.Matrix(Math.Cos(angle), -Math.Sin(angle), Math.Sin(angle), Math.Cos(angle), 0, 0);

            return point * rotationMatrix;
        }
        #endregion

        #region Shape Transformation
        /// <summary>
        /// Translates a shape on the X and Y plane.
        /// </summary>
        public static IShape TranslateShape(this IShape shape_, Point offset)
        {
            // A Shape is rebuilt with its start point and each Arc and Line end point shifted by
            // offset. Arc through points are shifted too, so each arc keeps its form and only
            // changes position.
            if (shape_ is Shape shape)
            {
                Shape returnShape = new Shape(shape.startPoint + offset, shape.type, shape.strokes.Select(stroke =>
                {
                    if (stroke is Arc arc)
                    {
                        Point endPoint = arc.EndPoint + offset;
                        Point throughPoint = arc.ThroughPoint + offset;

                        // The rebuilt arc keeps IsStroked, IsCosmetic and CanBeCuttingArc, and
                        // gets false as its last argument whatever the source arc had.
                        return new Arc(endPoint, throughPoint, arc.IsStroked, arc.IsCosmetic, arc.CanBeCuttingArc, false);
                    }
                    if (stroke is Line line)
                    {
                        Point endPoint = line.EndPoint + offset;

                        return new Line(endPoint, line.IsStroked, line.IsCosmetic);
                    }

                    return stroke; //Else do nothing
                }).ToList(), shape.transformation, shape.ShapeInput);

                // Component is not a constructor argument, so it is copied across after
                // construction.
                returnShape.Component = shape.Component;

                // The constructor received the original transformation, and it is replaced here by
                // a shifted one. Example: an Extrude from 0 to 10 with offset.Z = 5 becomes from 5
                // to 15.
                if (returnShape.transformation is Extrude extrude)
                {
                    returnShape.transformation = new Extrude
                    {
                        to = extrude.to + offset.Z,
                        from = extrude.from + offset.Z
                    };
                }
                else if (returnShape.transformation is Revolve revolve)
                {
                    // Revolve depth moves with offset.Z only.
                    returnShape.transformation = new Revolve()
                    {
                        depth = revolve.depth + offset.Z
                    };
                }
                else if (returnShape.transformation is OvalArc arc)
                {
                    // Oval heights run along X when isYAligned is set and along Y otherwise;
                    // depths follow Z. With offset (2, 3, 5) a Y-aligned heightStart of 1 becomes
                    // 3 and depthStart 0 becomes 5.
                    if (arc.isYAligned)
                    {
                        returnShape.transformation = new OvalArc
                        {
                            depthStart = arc.depthStart + offset.Z,
                            depthEnd = arc.depthEnd + offset.Z,
                            heightStart = arc.heightStart + offset.X,
                            heightEnd = arc.heightEnd + offset.X,
                            isYAligned = arc.isYAligned
                        };
                    }
                    else
                    {
                        returnShape.transformation = new OvalArc
                        {
                            depthStart = arc.depthStart + offset.Z,
                            depthEnd = arc.depthEnd + offset.Z,
                            heightStart = arc.heightStart + offset.Y,
                            heightEnd = arc.heightEnd + offset.Y,
                            isYAligned = arc.isYAligned
                        };
                    }
                }

                return returnShape;

            }
            else if (shape_ is ShapeComposite shapeComposite)
            {
                ShapeComposite returnShape = new ShapeComposite();

                // Each child goes through TranslateShape again, so nested composites are
                // translated at every level.
                foreach (IShape childShape in shapeComposite)
                {
                    returnShape.Add(TranslateShape(childShape, offset));
                }

                returnShape.Component = shapeComposite.Component;

                return returnShape;
            }

            return shape_; //Return the base shape, do nothing to it
        }

        public static IShape TranslateShape(this IShape shape_, double X, double Y, double Z = 0)
        {
            // Z defaults to 0, giving a move in the X–Y plane only.
            return TranslateShape(shape_, new Point(X, Y, Z));
        }

        /// <summary>
        /// Mirrors a shape relative to the axes, with the X and Y vector being 
        /// a factor from 0 to 1 indicating the proportional length on that axes
        /// and the Z being whether or not to mirror the Z height (-1 or 1 only)
        /// </summary>
        public static IShape MirrorShape(IShape shape_, double X, double Y, double Z = 1)
        {
            // The Z component of direction is fixed at 1, so the Z argument never reaches the
            // stroke points; it is applied only to the depths of the transformation below.
            Vector direction = new Vector(X, Y, 1);

            if (shape_ is Shape shape)
            {
                // Start, end and through points are each multiplied by direction through the
                // Point-times-Vector operator, and arcs and lines are rebuilt with the same flags
                // as in TranslateShape.
                Shape returnShape = new Shape(shape.startPoint * direction, shape.type, shape.strokes.Select(stroke =>
                {
                    if (stroke is Arc arc)
                    {
                        Point endPoint = arc.EndPoint * direction;
                        Point throughPoint = arc.ThroughPoint * direction;

                        return new Arc(endPoint, throughPoint, arc.IsStroked, arc.IsCosmetic, arc.CanBeCuttingArc, false); ;
                    }
                    else if (stroke is Line line)
                    {
                        Point endPoint = line.EndPoint * direction;

                        return new Line(endPoint, line.IsStroked, line.IsCosmetic);
                    }

                    return stroke; //Else do nothing
                }).ToList(), shape.transformation, shape.ShapeInput);

                returnShape.Component = shape.Component;

                // From and to are swapped as they are scaled. With Z = -1, from 0 and to 10 become
                // from -10 and to 0, so from stays below to.
                if (returnShape.transformation is Extrude extrude)
                {
                    returnShape.transformation = new Extrude
                    {
                        to = extrude.from * Z,
                        @from = extrude.to * Z
                    };
                }
                else if (returnShape.transformation is Revolve revolve)
                {
                    // Revolve depth is scaled by Z only.
                    returnShape.transformation = new Revolve
                    {
                        depth = revolve.depth * Z
                    };
                }
                else if (returnShape.transformation is OvalArc arc)
                {
                    // Each height is scaled by the factor of the axis it lies on, X when
                    // isYAligned and Y otherwise, and depths are scaled by Z.
                    returnShape.transformation = new OvalArc
                    {
                        depthEnd = arc.depthEnd * Z,
                        depthStart = arc.depthStart * Z,
                        heightEnd = arc.isYAligned ? arc.heightEnd * X : arc.heightEnd * Y,
                        heightStart = arc.isYAligned ? arc.heightStart * X : arc.heightStart * Y,
                        isYAligned = arc.isYAligned,
                    };
                }

                return returnShape;

            }
            else if (shape_ is ShapeComposite shapeComposite)
            {
                ShapeComposite returnShape = new ShapeComposite();

                foreach (IShape childShape in shapeComposite)
                {
                    // X, Y and Z are passed down unchanged, so every child in the composite is
                    // mirrored with the same factors.
                    returnShape.Add(MirrorShape(childShape, X, Y, Z));
                }

                returnShape.Component = shapeComposite.Component;

                return returnShape;
            }

            return shape_; //Return the base shape, do nothing to it
        }

        /// <summary>
        /// Rotates a shape aournd the center (0,0) by rotation degrees.
        /// </summary>
        public static IShape RotateShape(IShape shape_, double rotation)
        {
            double angle = rotation * Math.PI / 180; //Degrees to rad

            // Same matrix as RotatePoint, built once and shared by every stroke point and by the
            // oval heights below.
            Matrix transformationMatrix = new System.Windows.Media.Matrix(Math.Cos(angle), -Math.Sin(angle), Math.Sin(angle), Math.Cos(angle), 0, 0);

            if (shape_ is Shape shape)
            {
                // Extrude and Revolve transformations stay as passed to this constructor; only
                // OvalArc is rebuilt below.
                Shape returnShape = new Shape(shape.startPoint * transformationMatrix, shape.type, shape.strokes.Select(stroke =>
                {
                    if (stroke is Arc arc)
                    {
                        Point endPoint = arc.EndPoint * transformationMatrix;
                        Point throughPoint = arc.ThroughPoint * transformationMatrix;

                        return new Arc(endPoint, throughPoint, arc.IsStroked, arc.IsCosmetic, arc.CanBeCuttingArc, false); ;
                    }
                    else if (stroke is Line line)
                    {
                        Point endPoint = line.EndPoint * transformationMatrix;

                        return new Line(endPoint, line.IsStroked, line.IsCosmetic);
                    }

                    return stroke; //Else do nothing
                }).ToList(), shape.transformation, shape.ShapeInput);

                returnShape.Component = shape.Component;

                if (returnShape.transformation is OvalArc arc)
                {
                    // Each height is placed on its axis as a point, on X when Y-aligned and on Y
                    // otherwise, so it can be turned with the same matrix as the strokes.
                    Point start = arc.isYAligned ? new Point(arc.heightStart, 0) : new Point(0, arc.heightStart);
                    Point end = arc.isYAligned ? new Point(arc.heightEnd, 0) : new Point(0, arc.heightEnd);

                    start *= transformationMatrix;
                    end *= transformationMatrix;

                    // Multiples of 180, such as 0, -180 and 360, keep the alignment. Any other
                    // angle, such as 90 or 45, flips it, and the new height is then read from the
                    // rotated point's coordinate on the new axis.
                    bool yAlligned = rotation % 180 == 0 ? arc.isYAligned : !arc.isYAligned;

                    // Depths are copied unchanged; only the heights are taken from the rotated
                    // points.
                    returnShape.transformation = new OvalArc
                    {
                        depthStart = arc.depthStart,
                        depthEnd = arc.depthEnd,
                        heightStart = yAlligned ? start.X : start.Y,
                        heightEnd = yAlligned ? end.X : end.Y,
                        isYAligned = yAlligned
                    };
                }

                return returnShape;
            }
            else if (shape_ is ShapeComposite shapeComposite)
            {
                ShapeComposite returnShape = new ShapeComposite();

                foreach (IShape childShape in shapeComposite)
                {
                    // Every child is rotated by the same angle about the same origin.
                    returnShape.Add(RotateShape(childShape, rotation));
                }

                returnShape.Component = shapeComposite.Component;

                return returnShape;
            }

            return shape_; //Return the base shape, do nothing to it
        }
        #endregion

        #region Ruler Transformation
        /// <summary>
        /// Translates a ruler 
        /// </summary>
        public static Ruler TranslateRuler(this Ruler ruler, Point offset)
        {
            // The group holds a single translation matrix with M11 = M22 = 1 and offsets X and Y;
            // offset.Z is not used.
            TransformGroup transformer = new TransformGroup();

            MatrixTransform translator = new MatrixTransform(1, 0, 0, 1, offset.X, offset.Y);

            transformer.Children.Add(translator);

            return TransformRuler(ruler, transformer);
        }

        /// <summary>
        /// Same as the Point overload, with the two offsets given directly.
        /// </summary>
        public static Ruler TranslateRuler(this Ruler ruler, double X, double Y)
        {
            TransformGroup transformer = new TransformGroup();

            MatrixTransform translator = new MatrixTransform(1, 0, 0, 1, X, Y);

            transformer.Children.Add(translator);

            return TransformRuler(ruler, transformer);
        }

        public static Ruler ScaleRuler(Ruler ruler, Vector scaling)
        {
            TransformGroup transformer = new TransformGroup();

            // ScaleTransform scales about (0, 0), so a ruler away from the origin also moves. Only
            // scaling.X and scaling.Y are read.
            ScaleTransform scaler = new ScaleTransform(scaling.X, scaling.Y);

            transformer.Children.Add(scaler);

            return TransformRuler(ruler, transformer);
        }

        /// <summary>
        /// Mirrors a <see cref="Ruler"/>
        /// </summary>
        public static Ruler MirrorRuler(this Ruler ruler, bool mirrorX, bool mirrorY)
        {
            // Each flag becomes a factor of -1 or 1 for a scale about the origin. For example,
            // mirrorX negates every X and so reflects the ruler across the Y axis.
            int x = mirrorX ? -1 : 1;
            int y = mirrorY ? -1 : 1;

            TransformGroup transformer = new TransformGroup();

            transformer.Children.Add(new ScaleTransform(x, y));

            return TransformRuler(ruler, transformer);
        }

        /// <summary>
        /// Rotates a <see cref="Ruler"/>.
        /// </summary>
        public static Ruler RotateRuler(this Ruler ruler, double angle, Point centerPoint = null)
        {
            // Point is a reference type here, so a null default is replaced by the origin before
            // use.
            if (centerPoint == null)
                centerPoint = new Point(0, 0, 0);

            TransformGroup transformer = new TransformGroup();

            // RotateTransform takes the angle in degrees, the same unit RotateShape uses, and
            // turns about the X and Y of centerPoint; its Z is ignored.
            transformer.Children.Add(new RotateTransform(angle, centerPoint.X, centerPoint.Y));

            return TransformRuler(ruler, transformer);
        }

        /// <summary>
        /// TransformGroup.Value composes the group's children into one Matrix, and each render
        /// element receives its own MatrixTransform built from that matrix.
        /// </summary>
        private static Ruler TransformRuler(Ruler ruler, TransformGroup transformer)
        {
            var newRenderElements = new System.Collections.Generic.List<Render.IRulerRenderElement>();

            for (int k = 0; k < ruler.RulerRenderElements.Count; k++)
            {
                newRenderElements.Add(ruler.RulerRenderElements[k].Transform(new MatrixTransform(transformer.Value)));
            }

            // The result is a new Ruler that keeps the original RulerParameter and takes the
            // transformed elements; the input ruler's element list is not modified here.
            return new Ruler(ruler.RulerParameter, newRenderElements);
        }
        #endregion
    }
}
