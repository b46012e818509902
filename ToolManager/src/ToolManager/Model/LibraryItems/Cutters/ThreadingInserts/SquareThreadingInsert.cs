/*
 * Abstract base for square threading inserts. It adds profile distance Ex, theoretical cutting
 * edge length, thread tooth count and insert width to the valid parameters, and sizes the insert's
 * depth from its width.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.ThreadingInsert;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;

public abstract class SquareThreadingInsert : ThreadingInsert
{
    public SquareThreadingInsert()
    {
        ValidParameters.Add<ProfileDistanceEx>();
        ValidParameters.Add<TheoreticalCuttingEdgeLength>();
        ValidParameters.Add<NumberOfThreadTeeth>();
        ValidParameters.Add<InsertWidth>();
    }
    
    public override string Name => Resources.SquareThreadingInsert;
    
    public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderSquareThreadingInsert(this);
    
    public override ParameterValidatorBase ParameterValidator => new(this, ConstraintProvider);
    
    public override bool IsSupported
    {
        get
        {
            // The base getter is still evaluated, but its result is discarded and false is
            // returned.
            _ = base.IsSupported;
            return false;
        }
    }

    /// <summary>
    /// An insert width of 10 gives a depth of 5.
    /// </summary>
    public override double GetDepth() => Parameters.Get<InsertWidth>() / 2;
}
