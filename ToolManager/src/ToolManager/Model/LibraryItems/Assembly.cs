/*
 * Models a tool assembly as a tree of components. A holder sits at the root, and further
 * components such as a cutter hang from named connection slots; every slot is kept as a node even
 * while it is empty. Setting Root, replacing a node's component, attaching a child or any
 * component raising PropertyChanged leads to ComputeAllMetaParameters, which refreshes the
 * assembly type, functional length and cutter point through ComputeMetaParameter. Nodes subscribe
 * handlers on parent and child components that reapply connection transforms, and the assembly
 * listens to every component so it can react to orientation changes. Cutter point index logic
 * mirrors the cutter's disabled indices for left-handed parts and then rotates them by the
 * assembly orientation before comparing them with the stored index.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ToolManager.Helpers;
using ToolManager.ViewModel;
using ToolManager.ViewModel.Data;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.LibraryItems.Holders.DrillLatheHolders;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.LibraryItems.Holders.PartingHolders;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Cutters.GroovingInserts;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.LibraryItems.Cutters.PartingInserts;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.LibraryItems.Holders.GroovingHolders;
using ToolManager.Model.LibraryItems.Holders.ThreadingHolders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Enums;
using ToolManager.Model.Validation.Assembly;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using System.Linq.Expressions;

namespace ToolManager.Model.LibraryItems
{
    /// <summary>
    /// A serializable tool assembly. Its type, functional length and cutter point are derived from
    /// the component tree in Root. Its cutter point index and orientation are adjusted so they stay
    /// valid for that tree.
    /// </summary>
    [Serializable]
    public class Assembly : LibraryItem, ICloneable<Assembly>
    {
        /// <summary>
        /// Backing field for Root. It is assigned only through the Root setter, so every new tree
        /// triggers a recompute of the meta parameters.
        /// </summary>
        private ComponentNode root;

        /// <summary>
        /// Factory for ComponentNode, set by the nested class's static constructor. The enclosing
        /// class cannot call the nested class's private constructor, so it creates nodes through
        /// this delegate. The Assembly constructor forces that static constructor to run so the
        /// delegate is set before the first node is built.
        /// </summary>
        private static Func<Component, Assembly, ComponentNode> CreateComponentNode;

        /// <summary>
        /// Each Is* check reads the stored AssemblyType parameter, not the root component. It
        /// yields false when Parameters or the parameter is missing. ComputeMetaParameter refreshes
        /// the stored value from the root.
        /// </summary>
        public bool IsMilling => Parameters?.GetParameter<ToolManager.Model.Parameters.AssemblyType>()?.Value == ParameterEnums.EAssemblyType.Milling;

        public bool IsTurning => Parameters?.GetParameter<ToolManager.Model.Parameters.AssemblyType>()?.Value == ParameterEnums.EAssemblyType.Turning;

        public bool IsBoring => Parameters?.GetParameter<ToolManager.Model.Parameters.AssemblyType>()?.Value == ParameterEnums.EAssemblyType.Boring;

        public bool IsThreading => Parameters?.GetParameter<ToolManager.Model.Parameters.AssemblyType>()?.Value == ParameterEnums.EAssemblyType.Threading;

        public bool IsGrooving => Parameters?.GetParameter<ToolManager.Model.Parameters.AssemblyType>()?.Value == ParameterEnums.EAssemblyType.Grooving;

        public bool IsParting => Parameters?.GetParameter<ToolManager.Model.Parameters.AssemblyType>()?.Value == ParameterEnums.EAssemblyType.Parting;

        public bool IsLatheDrilling => Parameters?.GetParameter<ToolManager.Model.Parameters.AssemblyType>()?.Value == ParameterEnums.EAssemblyType.LatheDrilling;

        /// <summary>
        /// A turning-type assembly (turning, boring, threading, grooving or parting) built from
        /// ISO-coded holders and inserts, whose cutter point follows the holder's orientation.
        /// </summary>
        public bool IsIso => IsTurning || IsBoring || IsThreading || IsGrooving || IsParting;

        /// <summary>
        /// An assembly counts as empty when its root slot holds no component; child slots are not
        /// examined.
        /// </summary>
        public bool IsEmpty => Root.Component == null;

        /// <summary>
        /// Lathe assembly types always carry an orientation. Milling assemblies carry one only in
        /// mixed mode, which matches the 0/90/270 orientations that ComputeMetaParameter keeps for
        /// mixed-mode milling.
        /// </summary>
        public bool HasOrientation =>
            IsTurning ||
            IsGrooving ||
            IsBoring ||
            IsParting ||
            IsThreading ||
            IsLatheDrilling ||
            (IsMilling && Properties.Settings.Default.Mode == EMode.Mixed);

        /// <summary>
        /// True only when there is a root component, it has an Orientation parameter, and that
        /// parameter's metric value is Right. Any missing piece yields false instead of throwing.
        /// </summary>
        public bool IsRightOriented =>
            (IsEmpty ? false : (Root.Component.Parameters.Has<Orientation>() ?
                (Root.Component.Parameters.Get<Orientation>(ParameterEnums.EUnitSystem.Metric) is ParameterEnums.EOrientation par
                && par == ParameterEnums.EOrientation.Right) : false));

        /// <summary>
        /// Assembly orientation in degrees: the angle by which cutter point indices are rotated
        /// into the assembly's frame.
        /// </summary>
        public int GetOrientation => Parameters.Get<AssemblyOrientation>();

        /// <summary>
        /// Every ECutterPointIndex value, in the order Enum.GetValues returns them.
        /// EnforceValidCutterPointIndex falls back to the first allowed entry of this sequence, so
        /// this order decides the fallback.
        /// </summary>
        public IEnumerable<ParameterEnums.ECutterPointIndex> AllCutterPointIndices =>
            Enum.GetValues(typeof(ParameterEnums.ECutterPointIndex)).Cast<ParameterEnums.ECutterPointIndex>();

        /// <summary>
        /// Whether the root holder is one of the angled boring bar types. For these types,
        /// DisabledCutterPointIndices rotates the cutter's disabled indices by 270 degrees.
        /// </summary>
        public bool IsAngledHolder
        {
            get
            {
                // A fresh item of the root's runtime type is created and type-tested, so the
                // answer depends only on the type, not on the root's parameter values.
                LibraryItem holder = LibraryItem.GenerateFromType(Root.Component.GetType());
                return holder is BoringBarLAngled ||
                    holder is BoringBarX ||
                    holder is BoringBarY;
            }
        }

        /// <summary>
        /// Snapshot captured by TrackChanges and compared against by HasChanged; it stays null
        /// until TrackChanges runs.
        /// </summary>
        public Assembly OriginalTrackedState { get; set; }

        /// <summary>
        /// Takes a snapshot for HasChanged. Clone shares component objects with this assembly, so
        /// the snapshot's root component and its root Cutter component are replaced with their own
        /// copies. Without this, edits to those components would also appear in the snapshot and
        /// never register as a change. All other nodes keep the shared components.
        /// </summary>
        public void TrackChanges()
        {
            // Save original tracked state, with cloned components
            Assembly trackedState = Clone();
            trackedState.Root.Component = trackedState.Root.Component?.CloneAsBase() as Component;

            if (trackedState.Root["Cutter"]?.Component != null)
            {
                trackedState.Root["Cutter"].Component = trackedState.Root["Cutter"].Component.CloneAsBase() as Component;
            }

            OriginalTrackedState = trackedState;
        }

        /// <summary>
        /// Reports false when no snapshot was taken. Otherwise it compares parameters and the
        /// flattened components by equivalence, not by reference.
        /// </summary>
        public bool HasChanged()
        {
            if(OriginalTrackedState == null)
            {
                return false;
            }

            return !this.IsEquivalentTo(OriginalTrackedState);
        }

        // Is it complete? Has a cutter been connected yet?
        public bool IsComplete => NodesFlattened
                                        .Where(n => n.ContainsKey("Cutter"))
                                        .Select(n => n["Cutter"])
                                        .Any(n => !(n.Component is null));

        // Returns the disabled cutter point indices of the connected cutter
        public IEnumerable<ParameterEnums.ECutterPointIndex> DisabledCutterPointIndices()
        {
            // With no connected cutter, no index is disabled, so an incomplete assembly accepts
            // any index.
            if (!IsComplete)
            {
                return new List<ParameterEnums.ECutterPointIndex>();
            }

            // The cutter decides which of its points are unusable given the holder it sits on. The
            // result is not yet rotated by AssemblyOrientation.
            IEnumerable<ParameterEnums.ECutterPointIndex> disabledIndices = (Root["Cutter"].Component as Cutter)?.GetDisabledCutterPointIndices(Root.Component);

            // For angled boring bars, the disabled set is rotated by 270 degrees before any
            // mirroring.
            if (this.IsAngledHolder)
            {
                disabledIndices = disabledIndices.Select(index => CutterPointIndexHelper.RotateCutterPointIndex(index, 270));
            }

            // Handedness: an insert that has its own InsertOrientation decides mirroring. Only
            // when the insert lacks that parameter does the holder's Orientation decide. A Left
            // value mirrors every index, and any other value leaves the set unchanged. Callers
            // still apply the AssemblyOrientation rotation themselves.
            if (Root["Cutter"].Component.Parameters.Has<InsertOrientation>())
            {
                if (Root["Cutter"].Component.Parameters.Get<InsertOrientation>(ParameterEnums.EUnitSystem.Metric) is ParameterEnums.EOrientation c &&
                    c == ParameterEnums.EOrientation.Left)
                {
                    disabledIndices = disabledIndices.Select(i => CutterPointIndexHelper.MirrorCutterPointIndex(i)).ToList();
                }
            } else if(Root.Component.Parameters.Has<Orientation>() &&
                Root.Component.Parameters.Get<Orientation>(ParameterEnums.EUnitSystem.Metric) is ParameterEnums.EOrientation orientation &&
                orientation == ParameterEnums.EOrientation.Left)
            {
                disabledIndices = disabledIndices.Select(i => CutterPointIndexHelper.MirrorCutterPointIndex(i)).ToList();
            }

            return disabledIndices;
        }

        // Checks if cutter point index is an available option
        public bool VerifyValidCutterPointIndex()
        {
            // Rotates the disabled set by the assembly orientation, the same rotation
            // EnforceValidCutterPointIndex applies to its candidate, and then checks whether the
            // stored index falls inside it.
            IEnumerable<ParameterEnums.ECutterPointIndex> computedDisabled = this.DisabledCutterPointIndices();

            if (Parameters.Has<AssemblyOrientation>())
            {
                computedDisabled = computedDisabled.Select(index => CutterPointIndexHelper.RotateCutterPointIndex(index, Parameters.Get<AssemblyOrientation>()));
            }
            else
            {
                // An assembly without an AssemblyOrientation parameter treats every index as
                // valid.
                return true;
            }

            if (computedDisabled.ToList().Contains(Parameters.Get<CutterPointIndex>(ParameterEnums.EUnitSystem.Metric)))
            {
                return false;
            }
            return true;
        }

        // Assigns an option to cutter point index
        public void EnforceValidCutterPointIndex()
        {
            // Builds a candidate from the type's default index. It mirrors the candidate for a
            // left-handed insert or holder, using the same precedence as
            // DisabledCutterPointIndices, and then rotates it by AssemblyOrientation so it lines
            // up with the rotated disabled set below.
            ParameterEnums.ECutterPointIndex cutterPointIndex = this.GetDefaultCutterPointIndex(this.Parameters.Get<AssemblyType>(ParameterEnums.EUnitSystem.Metric));

            if (Root["Cutter"].Component?.Parameters.Has<InsertOrientation>() == true)
            {
                if (Root["Cutter"].Component.Parameters.Get<InsertOrientation>(ParameterEnums.EUnitSystem.Metric) is ParameterEnums.EOrientation c &&
                    c == ParameterEnums.EOrientation.Left)
                {
                    cutterPointIndex = CutterPointIndexHelper.MirrorCutterPointIndex(cutterPointIndex);
                }
            } else if (Root.Component.Parameters.Has<Orientation>() &&
                Root.Component.Parameters.Get<Orientation>(ParameterEnums.EUnitSystem.Metric) is ParameterEnums.EOrientation orientation &&
                orientation == ParameterEnums.EOrientation.Left)
            {
                cutterPointIndex = CutterPointIndexHelper.MirrorCutterPointIndex(cutterPointIndex);
            }

            cutterPointIndex = CutterPointIndexHelper.RotateCutterPointIndex(cutterPointIndex, this.Parameters.Get<AssemblyOrientation>());

            // For a grooving assembly with a right-handed holder, the current index is kept while
            // it is still valid instead of being reset to the default. The test compares the
            // localized Name with fixed English text, so it holds only when the resources produce
            // exactly that name.
            if (Name.Equals("Grooving Assembly") && Root.Component.Parameters.Get<Orientation>(ParameterEnums.EUnitSystem.Metric) == ParameterEnums.EOrientation.Right && VerifyValidCutterPointIndex()) // Used to set cutter point to the current value (if the index still exists for the assembly)
            {
                cutterPointIndex = this.Parameters.Get<CutterPointIndex>(ParameterEnums.EUnitSystem.Metric);
            }

            // Only executes if cutter point index necessitates a change
            IEnumerable<ParameterEnums.ECutterPointIndex> computedDisabled = DisabledCutterPointIndices();

            // Disabled indices are rotated into the assembly's frame so they can be compared
            // directly with the candidate.
            computedDisabled = computedDisabled.Select(index => CutterPointIndexHelper.RotateCutterPointIndex(index, this.Parameters.Get<AssemblyOrientation>()));

            // When the candidate is disabled, the first entry of AllCutterPointIndices that is not
            // TurningCenter, MillingCenter, MillingDown or disabled is taken. If nothing remains,
            // FirstOrDefault yields the enum's default value.
            if (computedDisabled.Contains(cutterPointIndex))
            {
                cutterPointIndex = AllCutterPointIndices.Where(i => i != ParameterEnums.ECutterPointIndex.TurningCenter && i != ParameterEnums.ECutterPointIndex.MillingCenter && i != ParameterEnums.ECutterPointIndex.MillingDown)
                    .Except(computedDisabled)
                    .FirstOrDefault();
            }

            // The result is stored unconditionally, so even a valid index is replaced by the
            // default candidate, apart from the grooving case above. This is why UpdateChildren
            // calls this method only after VerifyValidCutterPointIndex fails.
            Parameters.Set<CutterPointIndex>(cutterPointIndex);
        }

        /// <summary>
        /// Assemblies report the fixed text N/A as their shape code.
        /// </summary>
        public override string ShapeCode =>
            "N/A";

        /// <summary>
        /// Display name built from localized resource strings for the stored assembly type. None,
        /// and any type not listed, falls through to the plain text Assembly.
        /// </summary>
        public override string Name
        {
            get
            {
                switch (Parameters.Get<ToolManager.Model.Parameters.AssemblyType>(ParameterEnums.EUnitSystem.Metric))
                {
                    case ParameterEnums.EAssemblyType.None:
                        break;
                    case ParameterEnums.EAssemblyType.Milling:
                        return $"{Resources.Milling} {Resources.Assembly}";
                    case ParameterEnums.EAssemblyType.Turning:
                        return $"{Resources.Turning} {Resources.Assembly}";
                    case ParameterEnums.EAssemblyType.Boring:
                        return $"{Resources.Boring} {Resources.Assembly}";
                    case ParameterEnums.EAssemblyType.Threading:
                        return $"{Resources.Threading} {Resources.Assembly}";
                    case ParameterEnums.EAssemblyType.LatheDrilling:
                        return $"{Resources.LatheDrilling} {Resources.Assembly}";
                    case ParameterEnums.EAssemblyType.Grooving:
                        return $"{Resources.Grooving} {Resources.Assembly}";
                    case ParameterEnums.EAssemblyType.Parting:
                        return $"{Resources.Parting} {Resources.Assembly}";
                }

                return $"Assembly";
            }
        }

        /// <summary>
        /// Root-level connection created in the constructor, with its direction along negative Y.
        /// It supplies the position offset of the root node, which has no parent.
        /// </summary>
        public Connection Connection { get; }

        /// <summary>
        /// Replacing the tree recomputes every meta parameter, so type, functional length and
        /// cutter point follow the new components at once.
        /// </summary>
        public ComponentNode Root
        {
            get => root;

            set
            {
                root = value;
                ComputeAllMetaParameters();
            }
        }

        /// <summary>
        /// Depth-first, pre-order list of every node starting at Root, empty slot nodes included;
        /// parents always come before their children. A new list is built on each access.
        /// </summary>
        public IList<ComponentNode> NodesFlattened
        {
            get
            {
                List<ComponentNode> nodes = new List<ComponentNode>();

                void recurse(ComponentNode c)
                {
                    nodes.Add(c);

                    foreach (var v in c.Values)
                    {
                        recurse(v);
                    }
                }

                recurse(Root);

                return nodes;
            }
        }


        /// <summary>
        /// Widest extent of the subtree: each component's own maximum width, shifted by the sum of
        /// X offsets from the root. Example: a root 20 wide at offset 0, with a cutter 12 wide at X
        /// offset 5, gives max(20, 17) = 20. An empty slot contributes only its inherited offset.
        /// </summary>
        private double GetMaxWidth(ComponentNode node, double offset)
        {
            if (node?.Component == null)
            {
                return offset;
            }

            List<double> vals = new List<double>();
            vals.Add(node.Component.GetMaxWidth() + offset);

            foreach (var val in node)
            {
                vals.Add(GetMaxWidth(val.Value, val.Value.ParentPositionOffset.X + offset));
            }

            return vals.Max();
        }

        public override double GetMaxWidth()
        {
            return GetMaxWidth(Root, 0.0);
        }

        /// <summary>
        /// Width at the top of the root holder. Candidates are checked in order: overall width
        /// minus shank width when both exist, then shank width, then shank diameter, then the upper
        /// diameter of the first holder segment. The result is 0 when none apply or there is no
        /// root.
        /// </summary>
        public override double GetTopWidth()
        {
            if (Root.Component == null)
            {
                return 0;
            }
            double width = 0;
            if (Root.Component.Parameters.Has<ToolManager.Model.Parameters.ShankWidth>() &&
                Root.Component.Parameters.Has<ToolManager.Model.Parameters.OverallWidth>())
            {
                width = Root.Component.Parameters.Get<OverallWidth>(0) - Root.Component.Parameters.Get<ShankWidth>(0);
            }
            else if (Root.Component.Parameters.Has<ToolManager.Model.Parameters.ShankWidth>())
            {
                width = Root.Component.Parameters.Get<ShankWidth>(0);
            }
            else if (Root.Component.Parameters.Has<ToolManager.Model.Parameters.ShankDiameter>())
            {
                width = Root.Component.Parameters.Get<ShankDiameter>(0);
            }
            else if (Root.Component.Parameters.Has<ToolManager.Model.Parameters.HolderSegments>() && Root.Component.Parameters.Get<ToolManager.Model.Parameters.HolderSegments>().Any())
            {
                width = Root.Component.Parameters.Get<ToolManager.Model.Parameters.HolderSegments>().First().UpperDiameter;
            }
            return width;
        }

        /// <summary>
        /// Only a node with no child slots contributes a value of its own: its X offset from its
        /// parent plus its bottom width. Nodes with slots return the maximum over their children,
        /// and an empty slot returns 0. Every node takes one of the two branches, so the list
        /// handed to Max is never empty.
        /// </summary>
        private double GetBottomWidth(ComponentNode node, double offset)
        {
            if (node.Component == null)
            {
                return 0;
            }

            List<double> vals = new List<double>();

            if (node?.Count == 0)
                vals.Add(node.ParentPositionOffset.X + node.Component.GetBottomWidth());

            foreach (var val in node)
            {
                vals.Add(GetBottomWidth(val.Value, offset + node.ParentPositionOffset.X));
            }

            return vals.Max();
        }

        public override double GetBottomWidth()
        {
            return GetBottomWidth(Root, 0.0);
        }

        /// <summary>
        /// Walks down the tree adding each node's Y offset to acc, and returns the largest value
        /// found at any leaf. A leaf holding a turning, threading, grooving or parting insert
        /// returns its own Y offset minus its tip point's Y offset relative to the parent, without
        /// the accumulated sum. Any other leaf returns acc plus its TotalLength, or 0 when it has
        /// none. Example: root offset 0 and an end mill leaf at Y offset 30 with TotalLength 50
        /// give 80. A holder with an empty cutter slot is itself a leaf.
        /// </summary>
        private double ComputeFunctionalLength(ComponentNode node, double acc)
        {
            if (node?.Component == null)
            {
                return acc;
            }

            acc += node.ParentPositionOffset.Y;

            if (node.IsLeaf)
            {
                if (node.Component is TurningInsert ip)
                {
                    return node.ParentPositionOffset.Y - ip.TipPointOffset(node.Parent.Component).Y;
                }

                if (node.Component is ThreadingInsert i)
                {
                    return node.ParentPositionOffset.Y - i.TipPointOffset(node.Parent.Component).Y;
                }

                if (node.Component is GroovingInsert g)
                {
                    return node.ParentPositionOffset.Y - g.TipPointOffset(node.Parent.Component).Y;
                }

                if (node.Component is PartingInsert p)
                {
                    return node.ParentPositionOffset.Y - p.TipPointOffset(node.Parent.Component).Y;
                }

                return acc + (node.Component?.Parameters.GetParameter<ToolManager.Model.Parameters.TotalLength>()?.Value ?? 0);
            }

            List<double> vals = new List<double>();

            foreach (var val in node)
            {
                vals.Add(ComputeFunctionalLength(val.Value, acc));
            }

            return vals.Max();
        }

        /// <summary>
        /// Derives the type from the root holder's runtime class only, testing classes in a fixed
        /// order. An empty root gives None, and any holder not matched here is classed as Turning.
        /// </summary>
        public ParameterEnums.EAssemblyType ComputeAssemblyType()
        {
            if (Root.Component == null)
            {
                return ParameterEnums.EAssemblyType.None;
            }
            if (Root.Component is MillingHolder)
            {
                return ParameterEnums.EAssemblyType.Milling;
            }
            if (Root.Component is ThreadingHolder)
            {
                return ParameterEnums.EAssemblyType.Threading;
            }
            if (Root.Component is BoringBar)
            {
                return ParameterEnums.EAssemblyType.Boring;
            }
            if (Root.Component is GroovingHolder)
            {
                return ParameterEnums.EAssemblyType.Grooving;
            }
            if (Root.Component is DrillLatheHolder)
            {
                return ParameterEnums.EAssemblyType.LatheDrilling;
            }
            if (Root.Component is PartingHolder)
            {
                return ParameterEnums.EAssemblyType.Parting;
            }
            return ParameterEnums.EAssemblyType.Turning;
        }

        /// <summary>
        /// Recomputes one derived parameter. Only AssemblyType, FunctionalLength and CutterPoint
        /// are handled; any other parameter type throws ArgumentException.
        /// </summary>
        protected override void ComputeMetaParameter(Parameter param)
        {
            switch (param)
            {
                case ToolManager.Model.Parameters.AssemblyType at:
                    ParameterEnums.EAssemblyType type = ComputeAssemblyType();
                    // The previous value is read before writing, so the follow-up adjustments
                    // below run only on an actual change of type.
                    ParameterEnums.EAssemblyType prevType = at.Value;
                    Parameters.Set<ToolManager.Model.Parameters.AssemblyType>(type);
                    if (prevType != type)
                    {
                        dynamic cutterPointIndex = this.Parameters.Get<CutterPointIndex>(ParameterEnums.EUnitSystem.Metric);
                        // Moves the cutter point index into the family the new type uses. None,
                        // milling and lathe drilling replace a turning index with MillingDown,
                        // while turning, boring, grooving and parting replace a milling index with
                        // a lower turning corner. Threading checks only MillingDown and
                        // MillingCenter. An index already in the right family is kept.
                        if ((type == ParameterEnums.EAssemblyType.None || type == ParameterEnums.EAssemblyType.Milling || type == ParameterEnums.EAssemblyType.LatheDrilling) && CutterPointIndexHelper.IsTurningPointIndex(cutterPointIndex))
                        {
                            this.Parameters.Set<CutterPointIndex>(ParameterEnums.ECutterPointIndex.MillingDown);
                        }
                        else if (type == ParameterEnums.EAssemblyType.Turning && CutterPointIndexHelper.IsMillingPointIndex(cutterPointIndex))
                        {
                            this.Parameters.Set<CutterPointIndex>(ParameterEnums.ECutterPointIndex.TurningLowerRight);
                        }
                        else if (type == ParameterEnums.EAssemblyType.Boring && CutterPointIndexHelper.IsMillingPointIndex(cutterPointIndex))
                        {
                            this.Parameters.Set<CutterPointIndex>(ParameterEnums.ECutterPointIndex.TurningLowerRight);
                        }
                        else if (type == ParameterEnums.EAssemblyType.Grooving && CutterPointIndexHelper.IsMillingPointIndex(cutterPointIndex))
                        {
                            this.Parameters.Set<CutterPointIndex>(ParameterEnums.ECutterPointIndex.TurningLowerLeft);
                        }
                        else if (type == ParameterEnums.EAssemblyType.Parting && CutterPointIndexHelper.IsMillingPointIndex(cutterPointIndex))
                        {
                            this.Parameters.Set<CutterPointIndex>(ParameterEnums.ECutterPointIndex.TurningLowerRight);
                        }
                        else if (type == ParameterEnums.EAssemblyType.Threading &&
                            (this.Parameters.Get<CutterPointIndex>(ParameterEnums.EUnitSystem.Metric) == ParameterEnums.ECutterPointIndex.MillingDown ||
                            this.Parameters.Get<CutterPointIndex>(ParameterEnums.EUnitSystem.Metric) == ParameterEnums.ECutterPointIndex.MillingCenter))
                        {
                            this.Parameters.Set<CutterPointIndex>(ParameterEnums.ECutterPointIndex.TurningLowerRight);
                        }

                        // Orientation after a type change: mixed-mode milling keeps 0, 90 or 270
                        // and resets anything else to 90. Milling in any other mode is reset to 0.
                        if (Properties.Settings.Default.Mode == EMode.Mixed && type == ParameterEnums.EAssemblyType.Milling)
                        {
                            int val = Parameters.Get<AssemblyOrientation>();
                            if (val != 90 && val != 0 && val != 270)
                            {
                                Parameters.Set<AssemblyOrientation>(90);
                            }
                        }
                        else if (type == ParameterEnums.EAssemblyType.Milling)
                        {
                            Parameters.Set<AssemblyOrientation>(0);
                        }

                        // Lathe drilling must point at 90 or 270 degrees; any other value becomes
                        // 90.
                        if (type == ParameterEnums.EAssemblyType.LatheDrilling && Parameters.Get<AssemblyOrientation>() != 90 && Parameters.Get<AssemblyOrientation>() != 270)
                        {
                            Parameters.Set<AssemblyOrientation>(90);
                        }
                    }
                    break;
                case FunctionalLength fl:
                    // Functional length is measured from the root along the tree's Y offsets; see
                    // ComputeFunctionalLength.
                    Parameters.Set<FunctionalLength>
                        (ComputeFunctionalLength(Root, 0.0));
                    break;
                case ToolManager.Model.Parameters.CutterPoint cp:
                    // The cutter point position is computed by AssemblyHelper from the whole
                    // assembly.
                    Parameters.Set<CutterPoint>(Helpers.AssemblyHelper.ComputeCutterPoint(this));
                    break;
                default:
                    throw new ArgumentException("Parameter type not recognized");
            }
        }

        /// <summary>
        /// Non-empty components in the same pre-order as NodesFlattened. IsEquivalentTo relies on
        /// this order to pair up the components of two assemblies.
        /// </summary>
        public IList<Component> ComponentsFlattened =>
            NodesFlattened
                .Where(n => n != null && !(n.Component is null))
                .Select(n => n.Component)
                .ToList();


        /// <summary>
        /// One slot in the tree. It wraps a component and exposes the child slots as a dictionary
        /// keyed by the component's connection names. Keys accepted by ContainsKey come from the
        /// component's Connections, not from stored entries. Each node records its parent and key
        /// so the parent can apply or remove the connection transform for it.
        /// </summary>
        public class ComponentNode : IDictionary<string, ComponentNode>
        {
            /// <summary>
            /// Component held by this slot; null means the slot is empty.
            /// </summary>
            private Component component;

            /// <summary>
            /// Owning assembly, fixed at construction. It is used for event subscription and for
            /// recomputing meta parameters.
            /// </summary>
            private Assembly Assembly { get; }

            public Component Component
            {
                get => component;

                // Replacing a component first detaches the old one: the assembly stops listening
                // and the parent removes its connection transform. Existing children are kept only
                // when a component was already present, the new value is not null, the
                // compatible-type lookup succeeds and every child component's type is among the
                // compatible types. Otherwise the slots are rebuilt empty from the new component's
                // connections.
                set
                {
                    if (component != null)
                    {
                        component.PropertyChanged -= Assembly.OnComponentPropertyChanged;
                        Parent?.HandleChildTransformation(ParentKey, this, InertTransformAction.Remove);
                    }

                    var compats = Connection.GetCompatibleTypes(value)?.Keys;

                    if (component == null || compats == null || !Values.Select(cn => cn.Component).All(c => c == null ? true : compats.Contains(c.GetType())) || value == null)
                    {
                        component = value;
                        Clear();
                    }
                    else
                    {
                        component = value;
                    }

                    // Subscribes, revalidates the cutter point index and reapplies transforms for
                    // this node and its subtree, all before the meta parameters are recomputed.
                    UpdateChildren();

                    Assembly?.ComputeAllMetaParameters();
                }
            }

            // Ensures assembly is on same page
            private void UpdateChildren()
            {
                // Does nothing for an empty slot or a node without an assembly, so empty children
                // are skipped during recursion.
                if (component != null && Assembly != null)
                {
                    // Removing before adding leaves a single subscription even when this runs
                    // repeatedly for the same component.
                    component.PropertyChanged -= Assembly.OnComponentPropertyChanged;

                    component.PropertyChanged += Assembly.OnComponentPropertyChanged;

                    // The new component may disable the stored index, so the index is repaired
                    // only when it is invalid; EnforceValidCutterPointIndex would otherwise reset
                    // a valid index to the default.
                    if (!Assembly.VerifyValidCutterPointIndex())
                    {
                        Assembly.EnforceValidCutterPointIndex();
                    }

                    // Add transforms in componentnode above
                    Parent?.HandleChildTransformation(ParentKey, this, InertTransformAction.Add);

                    // Add transforms in componentnode below
                    foreach (var v in this)
                    {
                        v.Value.UpdateChildren();
                    }
                }
            }

            /// <summary>
            /// Stored child nodes, keyed by connection name.
            /// </summary>
            private readonly ForgivingDictionary<string, ComponentNode> backingDictionary = new ForgivingDictionary<string, ComponentNode>();

            /// <summary>
            /// For each child key: the transform handler and the two components it was attached to.
            /// These are kept so exactly that handler can be detached from both later, even after
            /// the node's components change.
            /// </summary>
            private readonly Dictionary<string, (PropertyChangedEventHandler Handler, Component Child, Component Parent)> childHandlers =
                new Dictionary<string, (PropertyChangedEventHandler Handler, Component Child, Component Parent)>();

            /// <summary>
            /// Unsubscribes the handler recorded for key from the stored child and parent
            /// components, then forgets the record. A key with no record is ignored.
            /// </summary>
            private void DetachChildHandler(string key)
            {
                if (childHandlers.TryGetValue(key, out var previous))
                {
                    if (previous.Child != null)
                    {
                        previous.Child.PropertyChanged -= previous.Handler;
                    }
                    if (previous.Parent != null)
                    {
                        previous.Parent.PropertyChanged -= previous.Handler;
                    }
                    childHandlers.Remove(key);
                }
            }

            public ICollection<string> Keys => backingDictionary.Keys;

            public ICollection<ComponentNode> Values => backingDictionary.Values;

            public int Count => backingDictionary.Count();

            /// <summary>
            /// True when every child slot is empty, and also when the component has no connections
            /// at all.
            /// </summary>
            public bool IsLeaf => Values.All(c => c.component is null);

            public bool IsReadOnly => false;

            /// <summary>
            /// Position relative to the parent, taken from the parent's connection transform for
            /// this component. The root has no parent and uses the assembly's own Connection
            /// instead.
            /// </summary>
            public Point ParentPositionOffset =>
                Parent?.Component.Connections[ParentKey].GetTransform(this.Component).Item1 ??
                    Assembly.Connection.GetTransform(this.Component).Item1;

            /// <summary>
            /// Name of the parent connection this node hangs from. It reads Root until the indexer
            /// assigns another key, and it is set to null when the node is displaced from its slot.
            /// </summary>
            public string ParentKey { get; private set; } = "Root";

            public ComponentNode Parent { get; private set; }

            /// <summary>
            /// Exposes the private constructor to the enclosing Assembly through
            /// CreateComponentNode.
            /// </summary>
            static ComponentNode()
            {
                CreateComponentNode = (component, assembly) => new ComponentNode(component, assembly);
            }

            /// <summary>
            /// Assigning through the Component property runs the full setter, so a new node builds
            /// its empty child slots and subscribes at once.
            /// </summary>
            private ComponentNode(Component component, Assembly assembly)
            {
                Assembly = assembly;
                Component = component;
            }

            /// <summary>
            /// Membership follows the component's connections, so an empty slot reports no keys.
            /// </summary>
            public bool ContainsKey(string key)
            {
                return Component?.Connections.ContainsKey(key) ?? false;
            }

            public ComponentNode this[string key]
            {
                get
                {
                    return backingDictionary[key];
                }
                // Null values and keys the component has no connection for are ignored. A previous
                // child that held a component loses its parent link. The new node is then linked,
                // stored, given its connection transform if it holds a component, and the assembly
                // is recomputed.
                set
                {
                    if(value == null)
                    {
                        return;
                    }

                    if (!ContainsKey(key))
                    {
                        return;
                    }

                    if (backingDictionary.ContainsKey(key) && backingDictionary[key].Component != null)
                    {
                        backingDictionary[key].ParentKey = null;
                        backingDictionary[key].Parent = null;
                    }

                    value.Parent = this;

                    value.ParentKey = key;

                    backingDictionary[key] = value;

                    if (value.Component != null)
                    {
                        HandleChildTransformation(key, value, InertTransformAction.Add);
                    }

                    Assembly?.ComputeAllMetaParameters();
                }
            }

            public void Add(string key, ComponentNode value)
            {
                this[key] = value;
            }

            /// <summary>
            /// Empties the slot by clearing its component rather than deleting the entry, so the
            /// key stays present. Returns false only when the component has no such connection.
            /// </summary>
            public bool Remove(string key)
            {
                if (ContainsKey(key))
                {
                    this[key].Component = null;
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Reports a value only for keys that are connections of the component, reading the
            /// stored node through the indexer.
            /// </summary>
            public bool TryGetValue(string key, out ComponentNode value)
            {
                if (ContainsKey(key))
                {
                    value = this[key];
                    return true;
                }

                value = null;
                return false;
            }

            public void Add(KeyValuePair<string, ComponentNode> item)
            {
                Add(item.Key, item.Value);
            }

            /// <summary>
            /// Clearing each child's component detaches its handlers and transform through the
            /// Component setter. The entries are then dropped, and one empty node is created for
            /// each connection of the current component, so afterwards the slot set matches those
            /// connections.
            /// </summary>
            public void Clear()
            {
                foreach (var c in backingDictionary)
                {
                    Remove(c);
                }

                backingDictionary.Clear();

                if (Component != null)
                {
                    foreach (var cutterPoint in Component.Connections.Keys)
                    {
                        // Add goes through the indexer, which sets the parent and key; empty nodes
                        // get no transform.
                        this.Add(cutterPoint, new ComponentNode(null, this.Assembly));
                    }
                }
            }

            /// <summary>
            /// Compares node references, not contents.
            /// </summary>
            public bool Contains(KeyValuePair<string, ComponentNode> item)
            {
                return ContainsKey(item.Key) && this[item.Key] == item.Value;
            }

            public void CopyTo(KeyValuePair<string, ComponentNode>[] array, int arrayIndex)
            {
                foreach (var item in this)
                {
                    array[arrayIndex++] = item;
                }
            }

            public bool Remove(KeyValuePair<string, ComponentNode> item)
            {
                return Remove(item.Key);
            }

            /// <summary>
            /// Enumerates the stored entries, empty slots included.
            /// </summary>
            public IEnumerator<KeyValuePair<string, ComponentNode>> GetEnumerator()
            {
                return backingDictionary.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Tells HandleChildTransformation whether to apply or remove a child's connection
            /// transform.
            /// </summary>
            public enum InertTransformAction
            {
                Add,
                Remove
            }

            // Upon child changes, indicate transformation
            protected void HandleChildTransformation(string key, ComponentNode value, InertTransformAction action)
            {
                // Whenever the child or this component raises PropertyChanged, this handler
                // reapplies the child's connection transform and recomputes the assembly. It does
                // nothing once the child slot has been emptied.
                PropertyChangedEventHandler handler = (o, e) =>
                {
                    if (value.Component != null)
                    {
                        Component.Connections[key].SetChildConnectionTransform(value.Component);

                        Assembly.ComputeAllMetaParameters();
                    }
                };

                // Add applies the transform now and replaces any earlier handler for this key, so
                // at most one handler per key stays attached. Any other call, including Add for a
                // key the component lacks, removes the transform and detaches the handler.
                if (action == InertTransformAction.Add && ContainsKey(key))
                {
                    Component.Connections[key].SetChildConnectionTransform(value.Component);
                    DetachChildHandler(key);
                    value.Component.PropertyChanged += handler;
                    Component.PropertyChanged += handler;
                    childHandlers[key] = (handler, value.Component, Component);
                }
                else
                {
                    Component.Connections[key].RemoveChildConnectionTransform(value.Component);
                    DetachChildHandler(key);
                }
            }

            /// <summary>
            /// Copies the node structure for another assembly, sharing the component objects rather
            /// than copying them. Children are attached through the indexer, so the clone gets its
            /// own transforms and handlers.
            /// </summary>
            public ComponentNode Clone(Assembly assemblyClone)
            {
                ComponentNode compNode = new ComponentNode(Component, assemblyClone);

                foreach (var c in backingDictionary)
                {
                    compNode[c.Key] = c.Value.Clone(assemblyClone);
                }

                return compNode;
            }

            public AssemblyVM.ComponentNodeVM AsViewModel()
            {
                return new AssemblyVM.ComponentNodeVM(this);
            }
        }

        /// <summary>
        /// Supported only when the base check passes and the assembly's type is enabled in the
        /// current mode: milling in Milling or Mixed mode, every lathe type in Turning or Mixed
        /// mode. A None type is never supported.
        /// </summary>
        public override bool IsSupported
        {
            get
            {
                EMode mode = Properties.Settings.Default.Mode;

                // Assembly must be supported in current mode
                bool milling = IsMilling && (mode == EMode.Milling || mode == EMode.Mixed);
                bool turning = IsTurning && (mode == EMode.Turning || mode == EMode.Mixed);
                bool boring = IsBoring && (mode == EMode.Turning || mode == EMode.Mixed);
                bool threading = IsThreading && (mode == EMode.Turning || mode == EMode.Mixed);
                bool grooving = IsGrooving && (mode == EMode.Turning || mode == EMode.Mixed);
                bool drilling = IsLatheDrilling && (mode == EMode.Turning || mode == EMode.Mixed);
                bool parting = IsParting && (mode == EMode.Turning || mode == EMode.Mixed);

                return base.IsSupported && (milling || boring || turning || threading || grooving || drilling || parting);
            }
        }

        public Assembly()
        {
            // Forces the nested class's static constructor to run, so CreateComponentNode is set
            // before the empty Root is created below.
            RuntimeHelpers.RunClassConstructor(typeof(ComponentNode).TypeHandle);

            Connection = new Connection(this);
            Connection.Direction = new Vector(0, -1, 0);
            Connection.Transform = (new Point(0, 0, 0), 0.0);
            Root = CreateComponentNode(null, this);

            // The meta parameters are registered, then seeded with neutral values: functional
            // length 0, type None, index MillingDown, cutter point at the origin and orientation
            // 0.
            ValidParameters.Add<FunctionalLength>();
            ValidParameters.Add<ToolManager.Model.Parameters.AssemblyType>();
            ValidParameters.Add<CutterPointIndex>();
            ValidParameters.Add<ToolManager.Model.Parameters.CutterPoint>();
            ValidParameters.Add<ToolManager.Model.Parameters.AssemblyOrientation>();

            Parameters.Create<FunctionalLength>(0.0);
            Parameters.Create<ToolManager.Model.Parameters.AssemblyType>(ParameterEnums.EAssemblyType.None);
            Parameters.Create<CutterPointIndex>(ParameterEnums.ECutterPointIndex.MillingDown);
            Parameters.Create<ToolManager.Model.Parameters.CutterPoint>(new Point(0, 0, 0));
            Parameters.Create<ToolManager.Model.Parameters.AssemblyOrientation>(0);

            // Functional length and cutter point are marked for highlighting.
            HighlightedParameters.Add<FunctionalLength>();
            HighlightedParameters.Add<ToolManager.Model.Parameters.CutterPoint>();
        }

        /// <summary>
        /// Builds the built-in default holder and cutter for the given type. None and any unlisted
        /// type leave the assembly empty.
        /// </summary>
        public Assembly(ParameterEnums.EAssemblyType type, int itemNumber = 0) : this()
        {
            switch (type)
            {
                case ParameterEnums.EAssemblyType.Milling:
                    SetDefaultMillingRoot(itemNumber);
                    break;
                case ParameterEnums.EAssemblyType.Turning:
                    SetDefaultTurningRoot(itemNumber);
                    break;
                case ParameterEnums.EAssemblyType.Boring:
                    SetDefaultBoringRoot(itemNumber);
                    break;
                case ParameterEnums.EAssemblyType.Threading:
                    SetDefaultThreadingRoot(itemNumber);
                    break;
                case ParameterEnums.EAssemblyType.Grooving:
                    SetDefaultGroovingRoot(itemNumber);
                    break;
                case ParameterEnums.EAssemblyType.LatheDrilling:
                    SetDefaultLatheDrillingRoot(itemNumber);
                    break;
                case ParameterEnums.EAssemblyType.Parting:
                    SetDefaultPartingRoot(itemNumber);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Every component in the tree reports here. When a component's orientation changes, the
        /// index is flipped to the opposite hand and then made valid. Any change recomputes the
        /// meta parameters and raises PropertyChanged with a null name, which tells listeners that
        /// all properties may have changed.
        /// </summary>
        private void OnComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == typeof(ToolManager.Model.Parameters.Orientation).Name)
            {
                FlipCutterPointIndex();
                EnforceValidCutterPointIndex();
            }

            ComputeAllMetaParameters(); // Even when cutter isn't connected

            OnPropertyChanged(null);
        }

        /// <summary>
        /// Replaces the whole tree with a new root node, which is empty when component is null. In
        /// both cases the Root setter recomputes the meta parameters.
        /// </summary>
        public void AttachComponentAsRoot(Component component)
        {
            if (component == null)
            {
                this.Root = CreateComponentNode(null, this);
            }
            else
            {
                this.Root = CreateComponentNode(component, this);
            }
        }

        /// <summary>
        /// Tags every non-empty component with this assembly's item number.
        /// </summary>
        public void UpdateAssemblyNumbers(int assemblyItemNumber)
        {
            foreach (Component c in ComponentsFlattened)
            {
                this.UpdateComponentAssemblyNumber(c, assemblyItemNumber.ToString());
            }
        }

        public void UpdateAssemblyNumbers(Component parent, Component child, int assemblyItemNumber)
        {
            this.UpdateComponentAssemblyNumber(child, assemblyItemNumber.ToString());
            this.UpdateComponentAssemblyNumber(parent, assemblyItemNumber.ToString());
        }

        /// <summary>
        /// Adds the number to the component's AssemblyNumber list without duplicates, creating the
        /// list when it is absent. This lets one component carry the numbers of several assemblies.
        /// </summary>
        private void UpdateComponentAssemblyNumber(Component component, string assemblyNumber)
        {
            if (component == null)
            {
                return;
            }
            List<string> ids = component.Parameters?.GetParameter<AssemblyNumber>()?.Value;
            if (ids == null)
            {
                ids = new List<string>() { assemblyNumber };
            }
            else if (!ids.Contains(assemblyNumber))
            {
                ids.Add(assemblyNumber);
            }
            component.Parameters?.Set<AssemblyNumber>(ids);
        }

        /// <summary>
        /// Hangs child on the parent's key slot, and a null parent makes child the new root.
        /// Assembly numbers are written before any check, so a failed attach can still tag
        /// components. Returns false when the parent is not in the tree (matched by reference),
        /// lacks the key, the child is null, or the child is already in the tree.
        /// </summary>
        public bool AttachComponent(Component parent, Component child, string key)
        {

            if (parent == null)
            {
                this.AttachComponentAsRoot(child);
            }
            // ItemNumber must already be set; the SetDefault builders set it first for this
            // reason.
            UpdateAssemblyNumbers(parent, child, Parameters.Get<ItemNumber>(0));


            ComponentNode parentNode = NodesFlattened.FirstOrDefault(n => n.Component == parent);
            if (parentNode == null)
            {
                return false;
            }

            if (!parentNode.ContainsKey(key))
            {
                return false;
            }

            if (child == null)
            {
                return false;
            }

            if (ComponentsFlattened.Any(c => c == child))
            {
                return false;
            }

            var comp = CreateComponentNode(child, this);
            // Add goes through the indexer, which replaces any node already at that key and
            // applies the connection transform.
            parentNode.Add(key, comp);
            return true;
        }

        /// <summary>
        /// A new provider and validator are built on every access, so each reflects the assembly's
        /// current state.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderAssembly(this);

        public override ParameterValidatorBase ParameterValidator =>
            new ParameterValidatorAssembly(this, ConstraintProvider);

        /// <summary>
        /// Earlier results are cleared, then the callback records each intermediate value produced
        /// during shape generation into ComputationDictionary.
        /// </summary>
        public override ToolManager.Model.Shapes.IShape GenerateShape()
        {
            ComputationDictionary.Clear();

            return ShapeGenerator.GenerateAssemblyShape(this, (k, v) => ComputationDictionary[k] = v);
        }

        public override LibraryItem CloneAsBase()
        {
            return this.Clone();
        }

        /// <summary>
        /// The copy's node tree is rebuilt for the new assembly but shares component objects with
        /// this one. The parameters clone is given the copy's ComputeAllMetaParameters, so
        /// recomputation targets the copy. Parameters are assigned after Root, so meta values
        /// computed while attaching the tree are replaced by the copied ones.
        /// </summary>
        public Assembly Clone()
        {
            Assembly assembly = new Assembly();
            assembly.Root = Root?.Clone(assembly);
            assembly.Parameters = this.Parameters.Clone(assembly.ComputeAllMetaParameters);
            assembly.Library = this.Library;
            return assembly;
        }

        /// <summary>
        /// Takes over another assembly's state. Parameters are copied with recomputation bound to
        /// this instance, while the node tree is adopted as it is, so its nodes keep the Assembly
        /// they were built with.
        /// </summary>
        public void Absorb(Assembly other)
        {
            this.Parameters = other.Parameters.Clone(this.ComputeAllMetaParameters);
            this.Root = other.Root;
            this.Library = other.Library;
        }

        /// <summary>
        /// Only assemblies can be absorbed; any other item throws ArgumentException.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is Assembly))
            {
                throw new ArgumentException("Argument must be Assembly");
            }

            Absorb(other as Assembly);
        }

        /// <summary>
        /// Equal when the parameters match and the flattened non-empty components pair up as
        /// equivalent in pre-order. Aggregate with &amp; evaluates every pair. Empty slots and tree
        /// shape are compared only through that ordered list.
        /// </summary>
        public override bool IsEquivalentTo(LibraryItem other)
        {
            if (other == null)
            {
                return false;
            }

            if (!(other is Assembly assembly))
            {
                return false;
            }

            if (!Parameters.IsEquivalentTo(other.Parameters))
            {
                return false;
            }

            if (ComponentsFlattened.Count() != assembly.ComponentsFlattened.Count())
            {
                return false;
            }

            if (!ComponentsFlattened.Zip(assembly.ComponentsFlattened, (a, b) => a.IsEquivalentTo(b)).Aggregate(true, (a, b) => a & b))
            {
                return false;
            }

            return true;
        }

        #region Built-in Defaults
        /// <summary>
        /// Default milling tree: a milling holder with an end mill on its Cutter slot. The item
        /// number is set before attaching because AttachComponent tags components with it. The
        /// index is set last because attaching recomputes parameters and may already have changed
        /// it.
        /// </summary>
        public void SetDefaultMillingRoot(int itemNumber = 0)
        {
            if (itemNumber != 0)
            {
                this.Parameters.Set<ItemNumber>(itemNumber);
            }
            var root = new MillingHolder();
            AttachComponentAsRoot(root);
            var cutter = new EndMill();
            AttachComponent(root, cutter, "Cutter");
            this.Parameters.Set<CutterPointIndex>(GetDefaultCutterPointIndex(ParameterEnums.EAssemblyType.Milling));
        }

        /// <summary>
        /// Default turning tree, built in the same order as the milling default.
        /// </summary>
        public void SetDefaultTurningRoot(int itemNumber = 0)
        {
            if (itemNumber != 0)
            {
                this.Parameters.Set<ItemNumber>(itemNumber);
            }
            var root = new ExternalTurningHHolderSlanted();
            AttachComponentAsRoot(root);
            var cutter = new TurningInsertD();
            AttachComponent(root, cutter, "Cutter");
            this.Parameters.Set<CutterPointIndex>(GetDefaultCutterPointIndex(ParameterEnums.EAssemblyType.Turning));
        }

        /// <summary>
        /// Default boring tree. It also sets the orientation to 90 degrees after the index.
        /// </summary>
        public void SetDefaultBoringRoot(int itemNumber = 0)
        {
            if (itemNumber != 0)
            {
                this.Parameters.Set<ItemNumber>(itemNumber);
            }
            var root = new BoringBarLStandard();
            AttachComponentAsRoot(root);
            var cutter = new TurningInsertC();
            AttachComponent(root, cutter, "Cutter");
            this.Parameters.Set<CutterPointIndex>(GetDefaultCutterPointIndex(ParameterEnums.EAssemblyType.Boring));
            this.Parameters.Set<AssemblyOrientation>(90);
        }

        /// <summary>
        /// Default threading tree, built in the same order as the other defaults.
        /// </summary>
        public void SetDefaultThreadingRoot(int itemNumber = 0)
        {
            if (itemNumber != 0)
            {
                this.Parameters.Set<ItemNumber>(itemNumber);
            }
            var root = new ExternalThreadingHolder();
            AttachComponentAsRoot(root);
            var cutter = new ExternalTriangleThreadingInsert();
            AttachComponent(root, cutter, "Cutter");
            this.Parameters.Set<CutterPointIndex>(GetDefaultCutterPointIndex(ParameterEnums.EAssemblyType.Threading));
        }

        /// <summary>
        /// Default grooving tree, built in the same order as the other defaults.
        /// </summary>
        public void SetDefaultGroovingRoot(int itemNumber = 0)
        {
            if (itemNumber != 0)
            {
                this.Parameters.Set<ItemNumber>(itemNumber);
            }
            var root = new SquareShankGroovingHolder();
            AttachComponentAsRoot(root);
            var cutter = new SingleEndedGroovingInsert();
            AttachComponent(root, cutter, "Cutter");
            this.Parameters.Set<CutterPointIndex>(GetDefaultCutterPointIndex(ParameterEnums.EAssemblyType.Grooving));
        }

        /// <summary>
        /// Default lathe drilling tree. Its final orientation of 90 degrees satisfies the 90-or-270
        /// rule in ComputeMetaParameter.
        /// </summary>
        public void SetDefaultLatheDrillingRoot(int itemNumber = 0)
        {
            if (itemNumber != 0)
            {
                this.Parameters.Set<ItemNumber>(itemNumber);
            }
            var root = new SquareShankDrillLatheHolder();
            AttachComponentAsRoot(root);
            var cutter = new CommonDrill();
            AttachComponent(root, cutter, "Cutter");
            this.Parameters.Set<CutterPointIndex>(GetDefaultCutterPointIndex(ParameterEnums.EAssemblyType.LatheDrilling));
            this.Parameters.Set<AssemblyOrientation>(90);
        }

        /// <summary>
        /// Default parting tree, built in the same order as the other defaults.
        /// </summary>
        public void SetDefaultPartingRoot(int itemNumber = 0)
        {
            if (itemNumber != 0)
            {
                this.Parameters.Set<ItemNumber>(itemNumber);
            }
            var root = new SquareShankDeepPartingHolder();
            AttachComponentAsRoot(root);
            var cutter = new PartingInsertStandard();
            AttachComponent(root, cutter, "Cutter");
            this.Parameters.Set<CutterPointIndex>(GetDefaultCutterPointIndex(ParameterEnums.EAssemblyType.Parting));
        }
        #endregion

        // Modifies current cutter point index according to orientation
        public void FlipCutterPointIndex()
        {
            // Converts the index to the opposite hand within the assembly's frame: rotate back to
            // orientation 0, mirror, then rotate forward again. Example at orientation 90: rotate
            // by 270, mirror, then rotate by 90. At orientation 0 both rotations are by 0.
            int assemblyOrientation = Parameters.Get<AssemblyOrientation>();
            dynamic cutterPointIndex = Parameters.Get<CutterPointIndex>(ParameterEnums.EUnitSystem.Metric);

            cutterPointIndex = CutterPointIndexHelper.RotateCutterPointIndex(
                cutterPointIndex, (360 - assemblyOrientation) % 360);
            cutterPointIndex = CutterPointIndexHelper.MirrorCutterPointIndex(
                cutterPointIndex);
            cutterPointIndex = CutterPointIndexHelper.RotateCutterPointIndex(
                cutterPointIndex, (360 + assemblyOrientation) % 360);

            // A grooving assembly with a right-handed holder keeps its current index instead of
            // the flipped one. The Name test depends on the localized name matching that exact
            // English text.
            if (Name.Equals("Grooving Assembly"))
                cutterPointIndex = Root.Component.Parameters.Get<Orientation>(ParameterEnums.EUnitSystem.Metric) == ParameterEnums.EOrientation.Right ? Parameters.Get<CutterPointIndex>(ParameterEnums.EUnitSystem.Metric) : cutterPointIndex;
            
            Parameters.Set<CutterPointIndex>(cutterPointIndex);
        }

        /// <summary>
        /// Default corner per type, before any mirroring or rotation: MillingDown for milling,
        /// lathe drilling and unknown types, TurningUpperLeft for boring, and TurningLowerLeft for
        /// turning, threading, parting and grooving.
        /// </summary>
        public ParameterEnums.ECutterPointIndex GetDefaultCutterPointIndex(ParameterEnums.EAssemblyType type)
        {
            switch (type)
            {
                case ParameterEnums.EAssemblyType.Milling:
                case ParameterEnums.EAssemblyType.LatheDrilling:
                    return ParameterEnums.ECutterPointIndex.MillingDown;
                case ParameterEnums.EAssemblyType.Boring:
                    return ParameterEnums.ECutterPointIndex.TurningUpperLeft;
                case ParameterEnums.EAssemblyType.Turning:
                case ParameterEnums.EAssemblyType.Threading:
                case ParameterEnums.EAssemblyType.Parting:
                case ParameterEnums.EAssemblyType.Grooving:
                    return ParameterEnums.ECutterPointIndex.TurningLowerLeft;
                default:
                    return ParameterEnums.ECutterPointIndex.MillingDown;
            }
        }

        /// <summary>
        /// Wraps the assembly for the view layer and links it to the view model of its library.
        /// </summary>
        public override ViewModel.Data.LibraryItemVM AsViewModel()
        {
            return new AssemblyVM(this) { LibraryVM = Main.Instance.GetLibraryVM(this.Library) };
        }

        // Used when deleting holder
        public void RemoveAssemblyNumberFromComponents()
        {
            // Removes this assembly's item number from the AssemblyNumber list of each non-empty
            // component, reversing UpdateAssemblyNumbers.
            int itemNumber = this.Parameters.Get<ItemNumber>(0);
            foreach (Component c in this.ComponentsFlattened)
            {
                List<string> ids = c.Parameters.GetParameter<AssemblyNumber>().Value;
                ids.Remove(itemNumber.ToString());
                c.Parameters.Set<AssemblyNumber>(ids);
            }
        }
    }
}
