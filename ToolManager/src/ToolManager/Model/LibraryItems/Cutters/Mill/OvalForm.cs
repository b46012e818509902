/*
 * Defines the oval-form circle-segment mill, which has no tip diameter parameter. Its constructor
 * registers its parameters, highlights corner and profile radius, and sets defaults. Radius
 * compensation is the corner radius itself, the bottom width is fixed at 0, and the maximum width
 * is the larger of flute and shaft diameter. Validation uses the oval-form constraint provider,
 * and cloning absorbs the source into a fresh default instance.
 */
using System;
using System.Linq;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;

namespace ToolManager.Model.LibraryItems.Cutters.Mill;

class OvalForm : CircleSegmentEndMill, ICloneable<OvalForm>
{
    public override string Keyword => "OVAL FORM";

    public override string Name => Properties.Resources.OvalForm;

    public OvalForm() : base()
    {
        ValidParameters.Add<FluteDiameter>();
        ValidParameters.Add<FluteLength>();
        ValidParameters.Add<CornerRadius>();
        ValidParameters.Add<ProfileRadius>();
        ValidParameters.Add<BodyLength>();
        ValidParameters.Add<ShaftDiameter>();
        ValidParameters.Add<ShoulderDiameter>();
        ValidParameters.Add<ShoulderLength>();

        HighlightedParameters.Add<CornerRadius>();
        HighlightedParameters.Add<ProfileRadius>();

        Parameters.Create<FluteDiameter>(12);
        Parameters.Create<FluteLength>(30);
        Parameters.Create<CornerRadius>(2);
        Parameters.Create<ProfileRadius>(80);
        Parameters.Create<BodyLength>(83);
        Parameters.Create<ShaftDiameter>(12);
        Parameters.Create<ShoulderDiameter>(12);
        Parameters.Create<ShoulderLength>(30);
    }

    public override double GetRadiusCompensation()
    {
        // The corner radius is returned without halving: 2 with the defaults.
        return Parameters.Get<CornerRadius>();
    }

    public override ConstraintProviderBase ConstraintProvider => new Validation.Mill.ConstraintProviderOvalForm(this);
    public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

    public override LibraryItem CloneAsBase()
    {
        return Clone();
    }
    public new OvalForm Clone()
    {
        var newTool = new OvalForm();
        newTool.Absorb(this);
        return newTool;
    }

    public override void AbsorbAsBase(LibraryItem other)
    {
        if (other is not OvalForm)
        {
            // A null argument also fails the type test and throws.
            throw new ArgumentException("Argument must be OvalForm");
        }
        Absorb(other as OvalForm);
    }
    /// <summary>
    /// A constant 0 whatever the parameters. LensForm and BarrelForm use the tip diameter instead.
    /// </summary>
    public override double GetBottomWidth()
    {
        return 0;
    }
    /// <summary>
    /// Works out to max(ShaftDiameter, FluteDiameter), which is 12 with the defaults, where both
    /// are 12.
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
