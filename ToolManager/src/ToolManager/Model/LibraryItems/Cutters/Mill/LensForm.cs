/*
 * Defines the lens-form circle-segment mill. Its constructor registers its parameters, highlights
 * only the corner radius and sets defaults. The overrides take radius compensation and bottom
 * width from the tip diameter, and maximum width from the flute and shaft diameters. Validation
 * goes through the lens-form constraint provider in the generic validator, and cloning absorbs the
 * source into a fresh default instance.
 */
using System;
using System.Linq;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;

namespace ToolManager.Model.LibraryItems.Cutters.Mill;

class LensForm : CircleSegmentEndMill, ICloneable<LensForm>
{
    public override string Keyword => "LENS FORM";

    public override string Name => Properties.Resources.LensForm;

    /// <summary>
    /// Profile radius is a valid parameter here but is not highlighted.
    /// </summary>
    public LensForm() : base()
    {
        ValidParameters.Add<TipDiameter>();
        ValidParameters.Add<FluteDiameter>();
        ValidParameters.Add<FluteLength>();
        ValidParameters.Add<CornerRadius>();
        ValidParameters.Add<ProfileRadius>();
        ValidParameters.Add<BodyLength>();
        ValidParameters.Add<ShaftDiameter>();
        ValidParameters.Add<ShoulderDiameter>();
        ValidParameters.Add<ShoulderLength>();

        HighlightedParameters.Add<CornerRadius>();

        // A default tip diameter of 0 makes both radius compensation and bottom width 0 until a
        // tip diameter is set.
        Parameters.Create<TipDiameter>(0);
        Parameters.Create<FluteDiameter>(12);
        Parameters.Create<FluteLength>(12);
        Parameters.Create<CornerRadius>(1.25);
        Parameters.Create<ProfileRadius>(25);
        Parameters.Create<BodyLength>(93);
        Parameters.Create<ShaftDiameter>(12);
        Parameters.Create<ShoulderDiameter>(12);
        Parameters.Create<ShoulderLength>(12);
    }

    public override double GetRadiusCompensation()
    {
        return Parameters.Get<TipDiameter>() / 2.0;
    }

    public override ConstraintProviderBase ConstraintProvider => new Validation.Mill.ConstraintProviderLensForm(this);

    public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

    public override LibraryItem CloneAsBase()
    {
        return Clone();
    }
    public new LensForm Clone()
    {
        var newTool = new LensForm();
        newTool.Absorb(this);
        return newTool;
    }

    public override void AbsorbAsBase(LibraryItem other)
    {
        if (other is not LensForm)
        {
            // A null argument also fails the type test and reaches this throw.
            throw new ArgumentException("Argument must be LensForm");
        }
        Absorb(other as LensForm);
    }
    public override double GetBottomWidth()
    {
        return Parameters.Get<TipDiameter>();
    }
    /// <summary>
    /// The flute diameter is halved and doubled back, then compared with the shaft diameter:
    /// max(12, 12) = 12 with the defaults.
    /// </summary>
    public override double GetMaxWidth()
    {
        var fluteWidth = Parameters.Get<FluteDiameter>() / 2;
        return Math.Max(
            Parameters.Get<ShaftDiameter>(),
            fluteWidth * 2
        );
    }
    public override bool IsSupported => base.IsSupported;
}
