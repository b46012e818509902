/*
 * Defines the general probe cutter. The constructor registers shaft diameter, flute diameter and
 * body length as valid parameters, with defaults of 4, 5 and 50. Radius compensation is derived
 * from the flute diameter. Cloning and absorbing only copy state between CommonProbe instances.
 */
using System;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.Probe;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems.Cutters.Probe;

public class CommonProbe : Model.LibraryItems.Cutters.Probe.Probe, ICloneable<CommonProbe>
{
    public override string Keyword => "PROBE";

    public override string ShapeCode => "COMMON";

    public override string Name => Resources.Probe;

    public CommonProbe()
    {
        ValidParameters.Add<ShaftDiameter>();
        ValidParameters.Add<FluteDiameter>();
        ValidParameters.Add<BodyLength>();
        Parameters.Create<FluteDiameter>(5);
        Parameters.Create<ShaftDiameter>(4);
        Parameters.Create<BodyLength>(50);
        HighlightedParameters.Add<TipAngle>();
    }
    
    /// <summary>
    /// Half the flute diameter, so the default of 5 gives 2.5.
    /// </summary>
    public override double GetRadiusCompensation() => Parameters.Get<FluteDiameter>() / 2;

    public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderProbe(this);

    /// <summary>
    /// A new validator is built on each access, paired with a freshly created probe constraint
    /// provider.
    /// </summary>
    public override ParameterValidatorBase ParameterValidator => new(this, ConstraintProvider);


    public override LibraryItem CloneAsBase() => Clone();
    public new CommonProbe Clone()
    {
        var commonProbe = new CommonProbe();
        commonProbe.Absorb(this);
        return commonProbe;
    }

    public override void AbsorbAsBase(LibraryItem other)
    {
        // A null argument also fails this check, so it throws here instead of reaching Absorb.
        if (other is not CommonProbe)
            throw new ArgumentException(@"Argument must be CommonProbe");
        Absorb(other as CommonProbe);
    }

    public override bool IsSupported => base.IsSupported;
}
