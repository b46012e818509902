/*
 * Abstract base for triangular threading inserts. It registers and highlights the inscribed circle
 * diameter and the Ex and Ey profile distances. It also allows tooth count and theoretical cutting
 * edge length, and takes its depth from the inscribed circle.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.ThreadingInsert;
using ToolManager.Properties;

namespace ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;

public abstract class TriangleThreadingInsert : ThreadingInsert
{
    public TriangleThreadingInsert()
    {
        ValidParameters.Add<InscribedCircleDiameter>();
        ValidParameters.Add<NumberOfThreadTeeth>();
        ValidParameters.Add<TheoreticalCuttingEdgeLength>();
        ValidParameters.Add<ProfileDistanceEx>();
        ValidParameters.Add<ProfileDistanceEy>();
        HighlightedParameters.Add<InscribedCircleDiameter>();
        HighlightedParameters.Add<ProfileDistanceEx>();
        HighlightedParameters.Add<ProfileDistanceEy>();
    }
    
    public override string Name => Resources.TriangleThreadingInsert;

    /// <summary>
    /// A third of the inscribed circle, so an inscribed circle of 12 gives a depth of 4.
    /// </summary>
    public override double GetDepth() => Parameters.Get<InscribedCircleDiameter>() / 3;

    /// <summary>
    /// Requires both the base check to pass and the application mode setting to be MillTurn or
    /// Turning.
    /// </summary>
    public override bool IsSupported =>
        base.IsSupported && Settings.Default.Mode is EMode.MillTurn or EMode.Turning;

    public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderTriangleThreadingInsert(this);
    
    public override ParameterValidatorBase ParameterValidator => new(this, ConstraintProvider);
}
