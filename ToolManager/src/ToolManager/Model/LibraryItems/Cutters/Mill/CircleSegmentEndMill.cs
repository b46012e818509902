/*
 * Abstract base for circle-segment mills that adds shoulder diameter and shoulder length to Mill's
 * parameters and supplies a shared display name.
 */
using ToolManager.Model.Parameters;

namespace ToolManager.Model.LibraryItems.Cutters.Mill;

public abstract class CircleSegmentEndMill : Mill
{
    public override string Name => Properties.Resources.CircleSegmentEndMill;
    public CircleSegmentEndMill() : base()
    {
        ValidParameters.Add<ShoulderDiameter>();
        ValidParameters.Add<ShoulderLength>();
    }
    public override bool IsSupported => base.IsSupported;

}
