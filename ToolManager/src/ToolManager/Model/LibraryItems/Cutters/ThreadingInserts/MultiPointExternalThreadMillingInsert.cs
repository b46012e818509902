/*
 * Models an external multi-point thread milling insert. Its constructor runs after the
 * ThreadingInsert and ThreadMillingInsert constructors and seeds insert size, fixing hole, thread
 * standard, pitch and corner radius. GetChildConnectionTransform places a child on the insert
 * profile with a half turn. TipPointOffset derives the cutting tip from the profile distances,
 * tooth count and pitch. Every turning cutter point is disabled, and Clone and AbsorbAsBase copy
 * state only within this exact class.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.ThreadingInsert;

namespace ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;

public class MultiPointExternalThreadMillingInsert : ThreadMillingInsert, ICloneable<MultiPointExternalThreadMillingInsert>
{
    public MultiPointExternalThreadMillingInsert()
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
    
    public override string Name => Resources.MultiPointExternalThreadMillingInsert;
    
    public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderMultiPointExternalThreadMillingInsert(this);

    public override string Keyword => "MP E TM INSERT";

    public override string ShapeCode => "MPE";

    public override void AbsorbAsBase(LibraryItem other)
    {
        if (other is not MultiPointExternalThreadMillingInsert)
            throw new ArgumentException(@"Argument must be MultiPointExternalThreadMillingInsert");
        Absorb(other as MultiPointExternalThreadMillingInsert);
    }

    public override LibraryItem CloneAsBase() => Clone();

    public new MultiPointExternalThreadMillingInsert Clone()
    {
        // Starts from a default-built insert and absorbs this one's state over those defaults.
        var multiPointExternalThreadMillingInsertToppingInsert = new MultiPointExternalThreadMillingInsert();
        multiPointExternalThreadMillingInsertToppingInsert.Absorb(this);
        return multiPointExternalThreadMillingInsertToppingInsert;
    }

    /// <summary>
    /// The child origin sits at minus half the inscribed circle diameter on X, and one tooth height
    /// above the Ey profile distance on Y, with a 180 degree rotation. The tooth height comes from
    /// the shape generator, using the thread standard, pitch and corner radius.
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
        // This steps back from Ex by the span of every tooth but the first. With Ex 10, three
        // teeth and pitch 2, d is 10 - 2 * 2 = 6. An inscribed circle of 16 then gives an X of -8
        // + 6 = -2, at Y = Ey.
        var d = ex - (numberOfThreadTeeth - 1) * pitch;
        return new Point(-inscribedCircleDiameter / 2 + d, ey, 0);
    }

    /// <summary>
    /// A new list is built on each call, so every caller gets its own copy of the eight turning
    /// indices.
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
