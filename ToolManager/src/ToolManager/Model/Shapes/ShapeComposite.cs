using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems;

namespace ToolManager.Model.Shapes
{
    /// <summary>
    /// A shape made of other shapes (a holder's shank and head, the parts of an assembly). It is
    /// filled with Add or a collection initialiser and enumerates its parts in the order added.
    /// </summary>
    public class ShapeComposite : IShape, IEnumerable<IShape>
    {
        private readonly List<IShape> shapes = new List<IShape>();

        public Component Component { get; set; }

        /// <summary>
        /// The parameter types of all parts, matched as an assembly input.
        /// </summary>
        public IShapeInput ShapeInput => Shapes.ShapeInput.ForAssembly(shapes.Where(s => s?.ShapeInput != null)
            .SelectMany(s => s.ShapeInput.Match(
                types => types.Select(t => (t, 0)),
                (t, i) => new[] { (t, i) },
                types => types.Select(t => (t, 0))))
            .Select(p => p.Item1).Distinct());

        public void Add(IShape shape)
        {
            shapes.Add(shape);
        }

        /// <summary>
        /// The box around all parts; parts that are null are left out. With no part the box is the
        /// origin, as for a shape without strokes.
        /// </summary>
        public Tuple<Point, Point> GetBounds()
        {
            var bounds = shapes.Where(s => s != null).Select(s => s.GetBounds()).ToList();
            if (bounds.Count == 0)
                return new Tuple<Point, Point>(new Point(0, 0, 0), new Point(0, 0, 0));

            var min = bounds.Select(b => b.Item1).Aggregate((v1, v2) => new Point(Math.Min(v1.X, v2.X), Math.Min(v1.Y, v2.Y), Math.Min(v1.Z, v2.Z)));
            var max = bounds.Select(b => b.Item2).Aggregate((v1, v2) => new Point(Math.Max(v1.X, v2.X), Math.Max(v1.Y, v2.Y), Math.Max(v1.Z, v2.Z)));
            return new Tuple<Point, Point>(min, max);
        }

        public IEnumerator<IShape> GetEnumerator() => shapes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString()
        {
            return $"ShapeComposite(\r\n  {String.Join("\r\n  ", shapes)}\r\n)";
        }
    }
}
