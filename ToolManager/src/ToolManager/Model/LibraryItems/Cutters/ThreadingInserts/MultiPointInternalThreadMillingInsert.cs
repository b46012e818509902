/*
 * Models an internal multi-point thread milling insert. Defaults for insert length, width, fixing
 * hole, thread standard, pitch and corner radius are set after the base ThreadingInsert and
 * ThreadMillingInsert constructors have run. The child connection is placed on the profile, turned
 * 180 degrees. The tip offset is found from Ex, Ey, tooth count and pitch. All turning cutter
 * points are listed as disabled, and cloning or absorbing is limited to this exact type.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.ThreadingInsert;

namespace ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;

public class MultiPointInternalThreadMillingInsert : ThreadMillingInsert, ICloneable<MultiPointInternalThreadMillingInsert>
{
    public MultiPointInternalThreadMillingInsert()
    {
        ValidParameters.Add<InsertLength>();
        ValidParameters.Add<InsertWidth>();
        Parameters.Create<FixingHoleDiameter>(4);
        Parameters.Create<InsertLength>(20);
        Parameters.Create<InsertWidth>(10);
        Parameters.Create<ThreadStandard>(EThreadStandard.ISOUnifiedRound);
        Parameters.Create<ThreadPitch>(2);
        Parameters.Create<CornerRadius>(1);
    }
    
    public override string Name => Resources.MultiPointInternalThreadMillingInsert;
    
    public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderMultiPointInternalThreadMillingInsert(this);

    public override string Keyword => "MP I TM INSERT";

    public override string ShapeCode => "MPI";

    public override void AbsorbAsBase(LibraryItem other)
    {
        if (other is not MultiPointInternalThreadMillingInsert)
            throw new ArgumentException(@"Argument must be MultiPointInternalThreadMillingInsert");
        Absorb(other as MultiPointInternalThreadMillingInsert);
    }

    public override LibraryItem CloneAsBase() => Clone();

    public new MultiPointInternalThreadMillingInsert Clone()
    {
        // Creates a default instance and then absorbs this insert into it, so the copy carries
        // this insert's values.
        var multiPointInternalThreadMillingInsertToppingInsert = new MultiPointInternalThreadMillingInsert();
        multiPointInternalThreadMillingInsertToppingInsert.Absorb(this);
        return multiPointInternalThreadMillingInsertToppingInsert;
    }

    /// <summary>
    /// Returns a point at minus half the inscribed circle diameter on X and at Ey plus the
    /// generated tooth height on Y, together with a rotation of 180 degrees. The tooth height
    /// depends on the thread standard, pitch and corner radius.
    /// </summary>
    public override (Point, double) GetChildConnectionTransform(Component parent)
    {
        var ey = Parameters.Get<ProfileDistanceEy>();
        var inscribedCircleDiameter = Parameters.Get<InscribedCircleDiameter>();
        var pitch = Parameters.Get<ThreadPitch>();
        var threadStandard = (EThreadStandard)Parameters.Get<ThreadStandard>(EUnitSystem.Metric)!;
        var cornerRadius = Parameters.Get<CornerRadius>();
        var height = Shapes.ShapeGenerator.GetToothHeight(threadStandard, pitch, isExternal: true, cornerRadius);

        return (new Point(-inscribedCircleDiameter / 2, ey + height), 180);
    }

    public override bool IsSupported => base.IsSupported;

    public override Point TipPointOffset(Component parent)
    {
        var pitch = Parameters.Get<ThreadPitch>();
        var numberOfThreadTeeth = Parameters.Get<NumberOfThreadTeeth>();
        var inscribedCircleDiameter = Parameters.Get<InscribedCircleDiameter>();
        var ex = Parameters.Get<ProfileDistanceEx>();
        var ey = Parameters.Get<ProfileDistanceEy>();
        var rot = parent.Connections["Cutter"].GetTransform(this).Item2.ToRad();
        // This subtracts the pitch span between the first and last tooth from Ex. For example, Ex
        // 12 with four teeth at pitch 1.5 gives d = 12 - 3 * 1.5 = 7.5. An inscribed circle of 20
        // then puts the tip at X = -10 + 7.5 = -2.5, Y = Ey.
        var d = ex - (numberOfThreadTeeth - 1) * pitch;
        return new Point(-inscribedCircleDiameter / 2 + d, ey, 0);
    }

    /// <summary>
    /// A new list of all eight turning indices is created on each call, so changes a caller makes
    /// to it stay local.
    /// </summary>
    public override IList<ECutterPointIndex> GetDisabledCutterPointIndices(Component parent) => new List<ECutterPointIndex>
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
