/*
 * Defines a high feed mill. Its constructor registers its parameters, highlights TopCornerRadius
 * and CornerRadius, and sets defaults, and radius compensation is half the flute diameter. It
 * overrides no width accessor, so those come from Mill. Validation uses the high-feed constraint
 * provider inside the generic validator, and cloning absorbs the source into a fresh default
 * instance.
 */
using System;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.LibraryItems.Cutters.Mill;

class HighFeedMill : Mill, ICloneable<HighFeedMill>
{
    public override string Keyword => "HIGH FEED MILL";
    public override string Name => Properties.Resources.HighFeedMill;

    public HighFeedMill() : base()
    {
        ValidParameters.Add<ShoulderLength>();
        ValidParameters.Add<ShoulderDiameter>();
        ValidParameters.Add<ShaftDiameter>();
        ValidParameters.Add<BodyLength>();
        ValidParameters.Add<FluteLength>();
        ValidParameters.Add<FluteDiameter>();
        ValidParameters.Add<TipDiameter>();
        ValidParameters.Add<CornerRadius>();
        ValidParameters.Add<TopCornerRadius>();
        ValidParameters.Add<ReliefTaperAngle>();
        ValidParameters.Add<UpperTaperAngle>();

        // The defaults are a 25 flute diameter with only 3 of flute length, a 10 tip, a 20 shaft
        // and shoulder, a 90 body, and taper angles of 7 and 14.
        Parameters.Create<ShoulderLength>(30);
        Parameters.Create<ShoulderDiameter>(20);
        Parameters.Create<ShaftDiameter>(20);
        Parameters.Create<BodyLength>(90);
        Parameters.Create<FluteLength>(3);
        Parameters.Create<FluteDiameter>(25);
        Parameters.Create<TipDiameter>(10);
        Parameters.Create<CornerRadius>(1);
        Parameters.Create<TopCornerRadius>(1);
        Parameters.Create<ReliefTaperAngle>(7);
        Parameters.Create<UpperTaperAngle>(14);

        HighlightedParameters.Add<TopCornerRadius>();
        HighlightedParameters.Add<CornerRadius>();
    }

    public override double GetRadiusCompensation()
    {
        // This is 12.5 with the default 25 flute diameter.
        return Parameters.Get<FluteDiameter>() / 2.0;
    }

    /// <summary>
    /// Built anew on every read. ParameterValidator reads it once for each validator it builds.
    /// </summary>
    public override ConstraintProviderBase ConstraintProvider => new Validation.Mill.ConstraintProviderHighFeedMill(this);

    public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

    public override LibraryItem CloneAsBase()
    {
        return Clone();
    }
    public new HighFeedMill Clone()
    {
        var newTool = new HighFeedMill();
        newTool.Absorb(this);
        return newTool;
    }

    public override void AbsorbAsBase(LibraryItem other)
    {
        if (other is not HighFeedMill)
        {
            // A null argument also fails the type test and throws.
            throw new ArgumentException("Argument must be HighFeedMill");
        }
        Absorb(other as HighFeedMill);
    }

    public override bool IsSupported => base.IsSupported;
}
