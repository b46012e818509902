using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.GroovingInserts;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.LibraryItems.Cutters.PartingInserts;
using ToolManager.Model.LibraryItems.Cutters.Probe;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.LibraryItems.Holders.DrillLatheHolders;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.LibraryItems.Holders.GroovingHolders;
using ToolManager.Model.LibraryItems.Holders.PartingHolders;
using ToolManager.Model.LibraryItems.Holders.ThreadingHolders;
using ToolManager.Model.LibraryItems;
using DrillCutter = ToolManager.Model.LibraryItems.Cutters.Drill.Drill;
using TurningInsertCutter = ToolManager.Model.LibraryItems.Cutters.TurningInsert.TurningInsert;

namespace ToolManager.Model
{
    /// <summary>
    /// A point of an item where a child component is attached: where it sits (Transform: position
    /// and angle in the owner's profile) and which way the child points (Direction). The child's own
    /// offset to its attachment point is kept per child.
    /// </summary>
    public class Connection
    {
        /// <summary>Which cutters each kind of holder takes.</summary>
        private static readonly (Type Holder, Type[] Cutters)[] compatibility =
        {
            (typeof(MillingHolder), new[] { typeof(Mill), typeof(DrillCutter), typeof(Probe) }),
            (typeof(DrillLatheHolder), new[] { typeof(DrillCutter) }),
            (typeof(ExternalTurningHolder), new[] { typeof(TurningInsertCutter) }),
            (typeof(BoringBar), new[] { typeof(TurningInsertCutter) }),
            (typeof(ThreadingHolder), new[] { typeof(ThreadingInsert) }),
            (typeof(GroovingHolder), new[] { typeof(GroovingInsert) }),
            (typeof(PartingHolder), new[] { typeof(PartingInsert) }),
            (typeof(CustomLatheHolder), new[] { typeof(CustomLatheTool) }),
        };

        public LibraryItem Owner { get; }

        public Vector Direction { get; set; } = new Vector(0, -1, 0);

        public (Point, double) Transform { get; set; } = (new Point(0, 0, 0), 0);

        /// <summary>Each attached child's offset (position and angle) to this connection.</summary>
        public Dictionary<Component, (Point, double)> ChildConnectionTransforms { get; set; } = new Dictionary<Component, (Point, double)>();

        public Connection(LibraryItem owner)
        {
            Owner = owner;
        }

        /// <summary>Records the child's offset to this connection, as the child gives it for the owner.</summary>
        public void SetChildConnectionTransform(Component child)
        {
            if (child == null)
                return;
            ChildConnectionTransforms[child] = child.GetChildConnectionTransform(Owner as Component);
        }

        public void RemoveChildConnectionTransform(Component child)
        {
            if (child != null)
                ChildConnectionTransforms.Remove(child);
        }

        /// <summary>
        /// Where the child's origin sits in the owner's profile and how far it is turned: the child's
        /// offset, turned by the connection's angle, added to the connection's position.
        /// </summary>
        public (Point Pos, double Angle) GetTransform(Component child)
        {
            var (position, angle) = Transform;
            (Point, double) childTransform = (new Point(0, 0, 0), 0.0);

            if (child != null)
            {
                if (!ChildConnectionTransforms.TryGetValue(child, out childTransform))
                    childTransform = child.GetChildConnectionTransform(Owner as Component);
            }

            var (offset, childAngle) = childTransform;
            // Turned the way Transformer.RotateShape turns the child's outline by the same angle.
            double rad = angle * Math.PI / 180.0;
            var turned = new Point(offset.X * Math.Cos(rad) + offset.Y * Math.Sin(rad),
                                   -offset.X * Math.Sin(rad) + offset.Y * Math.Cos(rad),
                                   offset.Z);
            return (position + turned, angle + childAngle);
        }

        /// <summary>The concrete item types that may be attached to the given item (none for a cutter).</summary>
        public static CompatibilityDictionary<LibraryItem> GetCompatibleTypes(LibraryItem parent)
        {
            var types = new CompatibilityDictionary<LibraryItem>();
            if (parent == null)
                return types;

            foreach (var (holder, cutters) in compatibility)
            {
                if (!holder.IsInstanceOfType(parent))
                    continue;
                foreach (var cutter in cutters)
                    foreach (var type in cutter.Assembly.GetTypes().Where(t => cutter.IsAssignableFrom(t) && !t.IsAbstract).OrderBy(t => t.Name, StringComparer.Ordinal))
                        types.Add(type);
            }
            return types;
        }

        /// <summary>
        /// The concrete holder types the given cutter fits, those made with this cutter type by
        /// default first.
        /// </summary>
        public static CompatibilityDictionary<LibraryItem> GetParentCompatibleTypes(LibraryItem child)
        {
            var types = new CompatibilityDictionary<LibraryItem>();
            if (child == null)
                return types;

            var holderTypes = typeof(Holder).Assembly.GetTypes()
                .Where(t => typeof(Holder).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Where(t => compatibility.Any(c => c.Holder.IsAssignableFrom(t) && c.Cutters.Any(cu => cu.IsInstanceOfType(child))))
                .Select(t => (Type: t, Default: (LibraryItem.GenerateFromType(t) as Holder)?.DefaultCutter == child.GetType()))
                .OrderByDescending(t => t.Default)
                .ThenBy(t => t.Type.Name, StringComparer.Ordinal);

            foreach (var (type, _) in holderTypes)
                types.Add(type);
            return types;
        }
    }
}
