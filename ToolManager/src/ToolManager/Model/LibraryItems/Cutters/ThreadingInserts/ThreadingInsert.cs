/*
 * Common base for threading inserts. It registers thread standard, fixing hole diameter, pitch and
 * corner radius, builds its shape through the shape generator, and turns the thread standard into
 * a radius compensation. Every width query returns zero, and the tip offset defaults to the origin
 * for subclasses to override.
 */
using System;
using System.Xml.Serialization;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation.ThreadingInsert;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;

public abstract class ThreadingInsert : Cutter
{
    public ThreadingInsert()
    {
        ValidParameters.Add<ThreadStandard>();
        ValidParameters.Add<FixingHoleDiameter>();
        ValidParameters.Add<ThreadPitch>();
        ValidParameters.Add<CornerRadius>();
        Parameters.Create<CornerRadius>(1);
    }
    
    public override IShape GenerateShape()
    {
        var guidStr = Parameters.Get<ItemGuid>().ToString();
        // Cleared first so values from an earlier generation do not linger. Each value the
        // generator reports is then stored under this item's GUID string followed by its key.
        ComputationDictionary.Clear();
        return ShapeGenerator.GenerateThreadingInsertShape(this, (k, v) =>
        {
            ComputationDictionary[guidStr + k] = v;
        });
    }

    public override string Name => Resources.ThreadingInsert;
    
    public override double GetMaxWidth() => 0;

    public override double GetTopWidth() => 0;

    public override double GetBottomWidth() => 0;

    public virtual Point TipPointOffset(Component parent) => new(0, 0, 0);

    public override double GetRadiusCompensation()
    {
        var threadStandard = Parameters.Get<ThreadStandard>(EUnitSystem.Metric);
        if (threadStandard is EThreadStandard ts)
            switch (ts)
            {
                case EThreadStandard.ISOUnifiedFlat:
                    return 0;
                case EThreadStandard.ISOUnifiedRound:
                    return Parameters.Get<CornerRadius>();
                case EThreadStandard.WhitWorth:
                    // A pitch of 2 gives 0.27465816.
                    return Parameters.Get<ThreadPitch>() * 0.13732908;
            }

        // Reached when the standard is missing, is not an EThreadStandard, or is a value the
        // switch does not handle.
        throw new ArgumentException("Unexpected thread standard value");
    }

    public override bool IsSupported => base.IsSupported;

    public override LibraryItemVM AsViewModel() => new ThreadingInsertVM(this){LibraryVM = ViewModel.Main.Instance.GetLibraryVM(Library)};
}
