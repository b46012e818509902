/*
 * Models a milling holder as a list of segments stacked along Y. A new holder starts with an empty
 * list, and the sum of the segment lengths sets both the Cutter connection point and the derived
 * TotalLength. The width queries scan the same list for its largest diameter or read its first or
 * last segment. GenerateShape leaves the outline to ShapeGenerator and stores the values it
 * reports under keys prefixed with the guid. Copies go through Absorb, and IsSupported limits the
 * kind to Mixed or Milling mode.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation.Holder;

namespace ToolManager.Model.LibraryItems.Holders
{
    /// <summary>
    /// A rotary holder made of a stack of conical segments (HolderSegments, first = top). The cutter
    /// sits on the axis at the end of the stack (TotalLength along Y, the sum of the segments).
    /// </summary>
    public class MillingHolder : Holder, ICloneable<MillingHolder>
    {
        /// <summary>The most segments a milling holder may have.</summary>
        public const int MaxHolderSegments = 100;

        public override string Name => Resources.MillingHolder;
        public override string Keyword => "MILLING HOLDER";
        public override string ShapeCode => "N/A";
        /// <summary>
        /// The cutter type an assembly puts on this holder when none is chosen.
        /// </summary>
        public override Type DefaultCutter => typeof(Cutters.Mill.EndMill);

        public MillingHolder()
        {
            ValidParameters.Add<HolderSegments>();
            // An empty list, so a new holder has length 0 and every width query returns 0.
            Parameters.Create<HolderSegments>(new List<HolderSegment>());
            HighlightedParameters.Add<HolderSegments>();
        }

        /// <summary>
        /// A new dictionary is built on each read, so the Cutter point follows the current
        /// segments: it sits at (0, SegmentsLength, 0) and points down -Y, and segments of 30 and
        /// 50 put it at y = 80.
        /// </summary>
        public override IDictionary<string, Connection> Connections => new Dictionary<string, Connection>
        {
            ["Cutter"] = new Connection(this)
            {
                Direction = new Vector(0, -1, 0),
                Transform = (new Point(0, SegmentsLength, 0), 0),
            }
        };

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderBase(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorMillingHolder(this, ConstraintProvider);

        public override IShape GenerateShape()
        {
            // The guid text prefixes each key reported while drawing. The dictionary is cleared
            // first so only values from this drawing remain.
            var id = Parameters.Get<ItemGuid>(default(Guid)).ToString();
            ComputationDictionary.Clear();
            // The callback stores each reported pair under the guid followed by the generator's
            // key.
            return ShapeGenerator.GenerateMillingHolderShape(this, (k, v) => ComputationDictionary[id + k] = v);
        }

        /// <summary>
        /// The sum of the segment lengths, read from the list itself (segments are edited in place).
        /// </summary>
        private double SegmentsLength
        {
            get
            {
                double length = 0;
                // Sums the live list, so an empty list gives 0.
                foreach (var segment in Parameters.Get<HolderSegments>())
                    length += segment.Length;
                return length;
            }
        }

        /// <summary>The total length is the sum of the segment lengths.</summary>
        protected override void ComputeMetaParameter(Parameter param)
        {
            // TotalLength is the only meta parameter handled here. ComputeAllMetaParameters calls
            // this for every IMetaParameter, so adding any other meta type makes it throw.
            if (param is TotalLength totalLength)
                totalLength.Value = SegmentsLength;
            else
                throw new ArgumentException("Parameter type not recognized");
        }

        public override double GetMaxWidth()
        {
            double width = 0;
            // The largest upper or lower diameter of any segment: segments (40, 30) and (30, 50)
            // give 50, and an empty list gives 0.
            foreach (var segment in Parameters.Get<HolderSegments>())
                width = Math.Max(width, Math.Max(segment.UpperDiameter, segment.LowerDiameter));
            return width;
        }

        public override double GetTopWidth()
        {
            var segments = Parameters.Get<HolderSegments>();
            // The first segment is the top one, so its upper diameter is the top width.
            return segments.Count == 0 ? 0 : segments[0].UpperDiameter;
        }

        public override double GetBottomWidth()
        {
            var segments = Parameters.Get<HolderSegments>();
            // The last segment's lower diameter, which is the end where the cutter sits.
            return segments.Count == 0 ? 0 : segments[segments.Count - 1].LowerDiameter;
        }

        public override double GetDepth() => GetMaxWidth();

        public override bool IsSupported => base.IsSupported && (Settings.Default.Mode == EMode.Mixed || Settings.Default.Mode == EMode.Milling);

        public override ViewModel.Data.LibraryItemVM AsViewModel() => new ViewModel.Data.MillingHolderVM(this) { LibraryVM = ViewModel.Main.Instance.GetLibraryVM(Library) };

        public override LibraryItem CloneAsBase() => Clone();

        public MillingHolder Clone()
        {
            var clone = new MillingHolder();
            clone.Absorb(this);
            return clone;
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (other is not MillingHolder)
                throw new ArgumentException("Argument must be MillingHolder");
            // Null and every other item type throw before the base Absorb is reached.
            Absorb(other);
        }
    }
}
