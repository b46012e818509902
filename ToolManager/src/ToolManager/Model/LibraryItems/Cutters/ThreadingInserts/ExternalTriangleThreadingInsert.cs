/*
 * Models an external threading insert with a triangular body. The constructor fills the parameter
 * set and derives the cutting edge length from the inscribed circle. GetChildConnectionTransform
 * gives the mounting offset with a 180-degree rotation, and TipPointOffset places the cutting tip.
 * Both read the same parameter set, so edited values change the geometry. Cloning builds a default
 * instance and absorbs this one.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.Parameters;
using ToolManager.Extensions;
using ToolManager.Model.Validation.ThreadingInsert;
using ToolManager.Model.Geometry;
using ToolManager.Model.Shapes;

namespace ToolManager.Model.LibraryItems.Cutters.ThreadingInserts
{
    public class ExternalTriangleThreadingInsert : TriangleThreadingInsert, ICloneable<ExternalTriangleThreadingInsert>
    {
        public ExternalTriangleThreadingInsert()
        {
            Parameters.Create<InscribedCircleDiameter>(9.53);
            // Edge length is the inscribed circle diameter divided by tan(30°), half of a 60°
            // profile: 9.53 / 0.5774 ≈ 16.51. InscribedCircleDiameter must be created first
            // because it is read here.
            Parameters.Create<TheoreticalCuttingEdgeLength>(Parameters.Get<InscribedCircleDiameter>() / Math.Tan((60.0 / 2) * (Math.PI / 180.0)));
            Parameters.Create<FixingHoleDiameter>(3);
            Parameters.Create<NumberOfThreadTeeth>(1);
            Parameters.Create<ProfileDistanceEx>(1.5);
            Parameters.Create<ProfileDistanceEy>(1.2);
            Parameters.Create<ThreadStandard>(EThreadStandard.ISOUnifiedRound);
            Parameters.Create<ThreadPitch>(1.75);
        }

        public override string Name => Resources.ExternalTriangleThreadingInsert;

        /// <summary>
        /// A new provider is built on every read of this property.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalTriangleThreadingInsert(this);

        public override string Keyword => "E TRIANGLE TINSERT";

        public override string ShapeCode => "TE";

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is ExternalTriangleThreadingInsert))
            {
                throw new ArgumentException("Argument must be ExternalTriangleThreadingInsert");
            }

            Absorb(other as ExternalTriangleThreadingInsert);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public ExternalTriangleThreadingInsert Clone()
        {
            var clone = new ExternalTriangleThreadingInsert();
            clone.Absorb(this);
            return clone;
        }

        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            var ex = Parameters.Get<ProfileDistanceEy>();
            var ic = Parameters.Get<InscribedCircleDiameter>();
            var p = Parameters.Get<ThreadPitch>();
            // Read in the metric unit system and held as dynamic, so the GetToothHeight overload
            // is chosen at runtime.
            dynamic us = Parameters.Get<ThreadStandard>(EUnitSystem.Metric);
            var r = Parameters.Get<CornerRadius>();
            var toothHeight = ShapeGenerator.GetToothHeight(us, p, true, r);
            // Shifts left by half the inscribed circle and up by ProfileDistanceEy plus the tooth
            // height, and the 180 returned with it is the rotation.
            var comp = new Point(-ic / 2, ex + toothHeight);

            return (comp, 180);
        }

        public override bool IsSupported => base.IsSupported;

        public override Point TipPointOffset(Component parent)
        {
            var p = Parameters.Get<ThreadPitch>();
            var n = Parameters.Get<NumberOfThreadTeeth>();
            var ic = Parameters.Get<InscribedCircleDiameter>();
            var ex = Parameters.Get<ProfileDistanceEx>();
            var ey = Parameters.Get<ProfileDistanceEy>();
            var baseAngle = parent.Connections["Cutter"].GetTransform(this).Item2.ToRad();

            // Each tooth beyond the first moves the tip back one pitch. With the defaults, n = 1
            // keeps 1.5, so the tip is (-4.765 + 1.5, 1.2) = (-3.265, 1.2). With three teeth the
            // value becomes 1.5 - 2 × 1.75 = -2.0.
            var shiftedEx = ex - (n - 1) * p;

            return new Point(-ic / 2 + shiftedEx, ey, 0);
        }

        public override IList<ECutterPointIndex> GetDisabledCutterPointIndices(Component parent)
        {
            // Eight turning point indices are returned in a new list on each call.
            return new List<ECutterPointIndex>()
            {
                ECutterPointIndex.TurningUp,
                ECutterPointIndex.TurningLeft,
                ECutterPointIndex.TurningCenter,
                ECutterPointIndex.TurningLowerLeft,
                ECutterPointIndex.TurningRight,
                ECutterPointIndex.TurningDown,
                ECutterPointIndex.TurningUpperLeft,
                ECutterPointIndex.TurningUpperRight
            };
        }
    }
}
