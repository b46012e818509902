/*
 * Defines turning holders for threading inserts, each made of a shank and a head. An abstract base
 * is shared by two concrete kinds, which differ only in where the shank's profile width comes from
 * (ShankWidth or ShankDiameter), their defaults, their default insert and their constraint
 * provider. The base derives TotalLength as ShankLength + HeadLength and places the Cutter
 * connection at the head's end, FunctionalWidth minus half the shank width from the centre line.
 * It also draws a closed six-line outline, extruded across the shank width. Widths are measured
 * from the shank's centre line, and IsSupported limits these holders to Mixed or Turning mode.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.LibraryItems.Holders.ThreadingHolders
{
    /// <summary>
    /// A turning holder for threading inserts: a shank and a head; the insert sits at the head's
    /// end, FunctionalWidth out from the shank's edge.
    /// </summary>
    public abstract class ThreadingHolder : Holder
    {
        /// <summary>
        /// FunctionalWidth is declared here but its value is created by each subclass constructor,
        /// as are ShankWidth and ShankDiameter. This base constructor runs first and so never reads
        /// ShankProfileWidth.
        /// </summary>
        public ThreadingHolder()
        {
            ValidParameters.Add<ShankLength>();
            ValidParameters.Add<HeadLength>();
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<Orientation>();
            HighlightedParameters.Add<FunctionalWidth>();

            // A 100 shank and a 25 head give a default TotalLength of 125.
            Parameters.Create<ShankLength>(100.0);
            Parameters.Create<HeadLength>(25.0);
            Parameters.Create<Orientation>(EOrientation.Left);
        }

        public override string Name => Resources.ThreadingHolder;
        public override string ShapeCode => "N/A";

        /// <summary>The width of the shank across the profile.</summary>
        protected abstract double ShankProfileWidth { get; }

        /// <summary>
        /// The point is rebuilt on each read: x = FunctionalWidth - half the shank width, y = the
        /// stored TotalLength, z = half the shank width (mid-depth). The external defaults give (32
        /// - 12.5, 125, 12.5) = (19.5, 125, 12.5).
        /// </summary>
        public override IDictionary<string, Connection> Connections => new Dictionary<string, Connection>
        {
            ["Cutter"] = new Connection(this)
            {
                Direction = new Vector(0, -1, 0),
                Transform = (new Point(Parameters.Get<FunctionalWidth>() - ShankProfileWidth / 2.0, Parameters.Get<TotalLength>(), ShankProfileWidth / 2.0), 0),
            }
        };

        /// <summary>TotalLength is HeadLength + ShankLength.</summary>
        protected override void ComputeMetaParameter(Parameter param)
        {
            // Only TotalLength is derived here; any other meta parameter throws. With the defaults
            // this gives 100 + 25 = 125.
            if (param is TotalLength totalLength)
                totalLength.Value = Parameters.Get<HeadLength>() + Parameters.Get<ShankLength>();
            else
                throw new ArgumentException("Parameter type not recognized");
        }

        /// <summary>
        /// The outline: the shank from the top down to the head, then the head out to the functional
        /// width and down to the tip. Reported values: ShankLength, HeadLength, FunctionalWidth,
        /// HeightOfTopBackTriangle.
        /// </summary>
        public override IShape GenerateShape()
        {
            var id = Parameters.Get<ItemGuid>(default(Guid)).ToString();
            // Cleared so only this drawing's four values remain.
            ComputationDictionary.Clear();

            // X is centred on the shank's axis, so the shank spans from -half to +half.
            double half = ShankProfileWidth / 2.0;
            double shankLength = Parameters.Get<ShankLength>();
            double headLength = Parameters.Get<HeadLength>();
            double functionalWidth = Parameters.Get<FunctionalWidth>();
            double total = shankLength + headLength;

            ComputationDictionary[id + "ShankLength"] = shankLength;
            ComputationDictionary[id + "HeadLength"] = headLength;
            ComputationDictionary[id + "FunctionalWidth"] = functionalWidth;
            // The head's back edge runs straight up to the tip's height: no back triangle.
            ComputationDictionary[id + "HeightOfTopBackTriangle"] = 0;

            // The outline goes clockwise from the top-left corner and ends back at start. External
            // defaults (half 12.5, functional width 32) trace (-12.5,0), (12.5,0), (12.5,100),
            // (19.5,100), (19.5,125), (-12.5,125). Internal defaults (half 10, functional width
            // 13) put the head edge at x = 3, inside the shank.
            var start = new Point(-half, 0);
            var strokes = new List<IStroke>
            {
                new Line(new Point(half, 0)),
                new Line(new Point(half, shankLength)),
                new Line(new Point(functionalWidth - half, shankLength)),
                new Line(new Point(functionalWidth - half, total)),
                new Line(new Point(-half, total)),
                new Line(start),
            };
            // The profile is extruded from 0 to the full shank width, so the connection's z of
            // half the width lies at mid-depth.
            var shape = new Shape(start, EShapeType.TurningHolderShankExtrude, strokes,
                new Extrude { from = 0, to = ShankProfileWidth }, typeof(ShankLength));
            shape.Component = this;
            // A composite with this single shape.
            return new ShapeComposite { shape };
        }

        /// <summary>
        /// The rightmost x of the outline: max(25, 32) - 12.5 = 19.5 for the external defaults, and
        /// max(20, 13) - 10 = 10 for the internal ones, where the shank is wider than the head
        /// reach.
        /// </summary>
        public override double GetMaxWidth() => Math.Max(ShankProfileWidth, Parameters.Get<FunctionalWidth>()) - ShankProfileWidth / 2.0;
        /// <summary>
        /// Half the shank width, the distance from the centre line to the shank's edge.
        /// </summary>
        public override double GetTopWidth() => ShankProfileWidth / 2.0;
        public override double GetBottomWidth() => 0;
        public override double GetDepth() => ShankProfileWidth;

        public override bool IsSupported => base.IsSupported && (Settings.Default.Mode == EMode.Mixed || Settings.Default.Mode == EMode.Turning);

        public override ViewModel.Data.LibraryItemVM AsViewModel() => new ViewModel.Data.ThreadingHolderVM(this) { LibraryVM = ViewModel.Main.Instance.GetLibraryVM(Library) };
    }

    /// <summary>A square-shank holder for external threading.</summary>
    public class ExternalThreadingHolder : ThreadingHolder, ICloneable<ExternalThreadingHolder>
    {
        /// <summary>
        /// After the base constructor: a 25 shank width and a functional width of 32, so the head
        /// reaches 7 past the shank's edge.
        /// </summary>
        public ExternalThreadingHolder()
        {
            ValidParameters.Add<ShankWidth>();
            Parameters.Create<ShankWidth>(25.0);
            Parameters.Create<FunctionalWidth>(32.0);
        }

        public override string Name => Resources.ExternalThreadingHolder;
        public override string Keyword => "EXTERNAL THREADING HOLDER";
        public override Type DefaultCutter => typeof(ExternalTriangleThreadingInsert);
        /// <summary>
        /// The square shank's width is its profile width.
        /// </summary>
        protected override double ShankProfileWidth => Parameters.Get<ShankWidth>();

        public override ConstraintProviderBase ConstraintProvider => new Validation.Holder.ConstraintProviderExternalThreadingHolder(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override LibraryItem CloneAsBase() => Clone();

        public ExternalThreadingHolder Clone()
        {
            var clone = new ExternalThreadingHolder();
            clone.Absorb(this);
            return clone;
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null or any other holder type throws ArgumentException.
            if (other is not ExternalThreadingHolder)
                throw new ArgumentException("Argument must be ExternalThreadingHolder");
            Absorb(other);
        }
    }

    /// <summary>A round-shank (boring bar type) holder for internal threading.</summary>
    public class InternalThreadingHolder : ThreadingHolder, ICloneable<InternalThreadingHolder>
    {
        /// <summary>
        /// After the base constructor: a 20 diameter with a functional width of 13, so the head
        /// edge sits at x = 3, inside the shank's half-width of 10.
        /// </summary>
        public InternalThreadingHolder()
        {
            ValidParameters.Add<ShankDiameter>();
            Parameters.Create<ShankDiameter>(20.0);
            Parameters.Create<FunctionalWidth>(13.0);
        }

        public override string Name => Resources.InternalThreadingHolder;
        public override string Keyword => "INTERNAL THREADING HOLDER";
        public override Type DefaultCutter => typeof(InternalTriangleThreadingInsert);
        /// <summary>
        /// The round shank's diameter serves as its profile width and extrusion depth.
        /// </summary>
        protected override double ShankProfileWidth => Parameters.Get<ShankDiameter>();

        public override ConstraintProviderBase ConstraintProvider => new Validation.Holder.ConstraintProviderInternalThreadingHolder(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override LibraryItem CloneAsBase() => Clone();

        public InternalThreadingHolder Clone()
        {
            var clone = new InternalThreadingHolder();
            clone.Absorb(this);
            return clone;
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Only an InternalThreadingHolder reaches Absorb; null and other types throw.
            if (other is not InternalThreadingHolder)
                throw new ArgumentException("Argument must be InternalThreadingHolder");
            Absorb(other);
        }
    }
}
