/*
 * Abstract base for thread milling inserts. It makes insert length valid and highlighted, derives
 * depth from it, and reports itself as unsupported.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.ThreadingInsert;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;

public abstract class ThreadMillingInsert : ThreadingInsert
{
    public ThreadMillingInsert()
    {
        ValidParameters.Add<InsertLength>();
        HighlightedParameters.Add<InsertLength>();
    }
    
    public override string Name => Resources.ThreadMillingInsert;

    /// <summary>
    /// A quarter of the insert length, so the multi-point default of 20 gives 5.
    /// </summary>
    public override double GetDepth() => Parameters.Get<InsertLength>() / 4;

    public override bool IsSupported
    {
        get
        {
            // The base result is read but ignored.
            _ = base.IsSupported;
            return false;
        }
    }

    public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderThreadMillingInsert(this);


    public override ParameterValidatorBase ParameterValidator => new(this, ConstraintProvider);
}
