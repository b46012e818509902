/*
 * Models an internal triangular threading insert. The constructor seeds default geometry and
 * thread parameters, and cloning starts from those defaults before Absorb copies another
 * instance's state over them. The connection transform and the tip offset both come from the
 * inscribed circle diameter, the cutting edge length, the Ey profile distance and a tooth height
 * taken from ShapeGenerator.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Extensions;
using ToolManager.Model;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation.ThreadingInsert;

namespace ToolManager.Model.LibraryItems.Cutters.ThreadingInserts
{
    public class InternalTriangleThreadingInsert : TriangleThreadingInsert, ICloneable<InternalTriangleThreadingInsert>
    {
        public InternalTriangleThreadingInsert()
        {
            Parameters.Create<InscribedCircleDiameter>(9.53);
            // Derived from the diameter created on the line above, so that line must come first:
            // 9.53 / tan(30°) ≈ 16.51.
            Parameters.Create<TheoreticalCuttingEdgeLength>(Parameters.Get<InscribedCircleDiameter>() / Math.Tan(Math.PI / 6));
            Parameters.Create<FixingHoleDiameter>(3d);
            Parameters.Create<NumberOfThreadTeeth>(1);

            Parameters.Create<ProfileDistanceEx>(1.5);
            Parameters.Create<ProfileDistanceEy>(1.2);
            Parameters.Create<ThreadStandard>(ParameterEnums.EThreadStandard.ISOUnifiedRound);
            Parameters.Create<ThreadPitch>(1.75);
        }

        public override string Name
        {
            get { return Resources.InternalTriangleThreadingInsert; }
        }

        public override ConstraintProviderBase ConstraintProvider
        {
            get { return new ConstraintProviderInternalTriangleThreadingInsert(this); }
        }

        public override string Keyword
        {
            get { return "I TRIANGLE TINSERT"; }
        }

        public override string ShapeCode
        {
            get { return "TI"; }
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Other types are rejected before the cast, so Absorb only receives an instance with
            // this class's parameter set.
            if (!(other is InternalTriangleThreadingInsert))
                throw new ArgumentException("Argument must be InternalTriangleThreadingInsert");
            Absorb((InternalTriangleThreadingInsert)other);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public InternalTriangleThreadingInsert Clone()
        {
            // The new instance starts with the constructor defaults, which Absorb then overwrites
            // with this instance's values.
            InternalTriangleThreadingInsert duplicate = new InternalTriangleThreadingInsert();
            duplicate.Absorb(this);
            return duplicate;
        }

        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            double Ey = Parameters.Get<ProfileDistanceEy>();
            double DInscribed = Parameters.Get<InscribedCircleDiameter>();
            double L2 = Parameters.Get<TheoreticalCuttingEdgeLength>();
            double p = Parameters.Get<ThreadPitch>();
            // The standard is read in the metric unit system and held as dynamic, so the
            // GetToothHeight overload is chosen at runtime.
            dynamic ThreadStandard = Parameters.Get<ThreadStandard>(ParameterEnums.EUnitSystem.Metric);
            double r = Parameters.Get<CornerRadius>();


            // This call always passes the stored CornerRadius, whatever the thread standard,
            // unlike TipPointOffset.
            dynamic h = ShapeGenerator.GetToothHeight(ThreadStandard, p, false, r);
            // The child sits half the inscribed diameter to the negative x side and at L2 minus Ey
            // and tooth height along y, rotated by -90 degrees.
            return (new Point(-DInscribed / 2, L2 + (-Ey + -h)), -90);
        }

        public override bool IsSupported
        {
            get
            {
                return base.IsSupported;
            }
        }

        public override Point TipPointOffset(Component parent)
        {
            dynamic ths = Parameters.Get<ThreadStandard>(ParameterEnums.EUnitSystem.Metric);
            double p = Parameters.Get<ThreadPitch>();
            double Ey = Parameters.Get<ProfileDistanceEy>();
            double L2 = Parameters.Get<TheoreticalCuttingEdgeLength>();
            double DInscribed = Parameters.Get<InscribedCircleDiameter>();

            double angle = parent.Connections["Cutter"].GetTransform(this).Angle;
            angle.ToRad();

            // Only the ISOUnifiedRound standard uses the corner radius for the tooth height; every
            // other standard passes 0.
            double r = (ths == ParameterEnums.EThreadStandard.ISOUnifiedRound) ? Parameters.Get<CornerRadius>() : 0;
            dynamic h = ShapeGenerator.GetToothHeight(ths, p, false, r);

            // These are the same quantities as in GetChildConnectionTransform, placed on the other
            // axes with the signs flipped, and z stays 0.
            return new Point(-L2 + Ey + h, -DInscribed / 2, 0);
        }

        public override IList<ParameterEnums.ECutterPointIndex> GetDisabledCutterPointIndices(Component parent)
        {
            // The same eight turning point indices are disabled whatever parent is passed.
            return new List<ParameterEnums.ECutterPointIndex>()
            {
                ParameterEnums.ECutterPointIndex.TurningUp,
                    ParameterEnums.ECutterPointIndex.TurningLeft,
                    ParameterEnums.ECutterPointIndex.TurningCenter,
                    ParameterEnums.ECutterPointIndex.TurningLowerLeft,
                    ParameterEnums.ECutterPointIndex.TurningRight,
                    ParameterEnums.ECutterPointIndex.TurningDown,
                    ParameterEnums.ECutterPointIndex.TurningUpperLeft,
                    ParameterEnums.ECutterPointIndex.TurningUpperRight
            };
        }
    }
}
