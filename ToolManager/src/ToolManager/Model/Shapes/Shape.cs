using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Geometry;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.Shapes
{
    /// <summary>
    /// A shape is a collection of strokes
    /// </summary>
    public class Shape : IShape
    {
        // The start point of the shape. The other points are dependent on it
        public Point startPoint;

        // The type of the shape (e.g. Rectangle, Round,...)
        public EShapeType type;

        // All the boundaries (strokes) of the shape. These determines everything about the shape except
        // its position.
        public List<IStroke> strokes;

        // The transformation is used to move, scale and rotate the shape later
        public ITransformation transformation;

        /// <summary>
        /// The component that contains this shape.
        /// </summary>
        public LibraryItems.Component Component { get; set; }

        public IShapeInput ShapeInput { get; }

        public Shape(Point startPoint, EShapeType type, List<IStroke> strokes, ITransformation transformation, IShapeInput shapeInput)
        {
            // The strokes list is kept by reference, so later edits to it change this shape.
            this.startPoint = startPoint;
            this.type = type;
            this.strokes = strokes;
            this.transformation = transformation;
            this.ShapeInput = shapeInput;
        }

        public Shape(Point startPoint, EShapeType type, List<IStroke> strokes, ITransformation transformation, params Type[] shapeInputTypes)
        {
            this.startPoint = startPoint;
            this.type = type;
            this.strokes = strokes;
            this.transformation = transformation;
            ShapeInput = new ShapeInput(shapeInputTypes);
        }

        /// <summary>
        /// Looks through the shape and checks all of its x, y and z values
        /// </summary>
        /// <returns>
        /// The extremes of the polygon.
        /// </returns>
        public Tuple<Point, Point> GetBounds()
        {
            // Only each stroke's end point is collected, plus the through point for arcs. Any
            // stroke that is not a Line is read as an Arc.
            IEnumerable<Point> allPoints = strokes.SelectMany(stroke => stroke is Line line ?
                new[] { line.EndPoint } :
                new[] { (stroke as Arc).EndPoint, (stroke as Arc).ThroughPoint });

            // Misconfigured shape
            if (!allPoints.Any())
            {
                // With no strokes the box is the origin, even when the start point lies elsewhere.
                return new Tuple<Point, Point>(new Point(0, 0, 0), new Point(0, 0, 0));
            }

            // Add the start point
            allPoints = allPoints.Concat(new Point[] { startPoint });

            // Get the min and max values
            var min = allPoints.Aggregate((v1, v2) => new Point(Math.Min(v1.X, v2.X), Math.Min(v1.Y, v2.Y), Math.Min(v1.Z, v2.Z)));
            // Min and max are taken per axis, so a corner need not be a real point: (0,5,0) and
            // (3,1,0) give min (0,1,0) and max (3,5,0).
            var max = allPoints.Aggregate((v1, v2) => new Point(Math.Max(v1.X, v2.X), Math.Max(v1.Y, v2.Y), Math.Max(v1.Z, v2.Z)));

            return new Tuple<Point, Point>(min, max);
        }

        public override string ToString()
        {
            // Each stroke goes on its own line, indented four spaces.
            return $"Shape(Start: {startPoint}, Type: {type}, Transformation: {transformation}, Strokes:\r\n    {String.Join("\r\n    ", strokes)}\r\n)";
        }
    }
}
