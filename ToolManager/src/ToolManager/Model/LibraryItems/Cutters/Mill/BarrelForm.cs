/*
 * Defines the barrel-form circle-segment mill. Its constructor registers the parameters that
 * apply, highlights corner and profile radius, and sets their defaults. The overrides derive
 * radius compensation, bottom width and maximum width from those stored values. Validation goes
 * through a barrel-form constraint provider wrapped in the generic validator, and copying builds a
 * fresh default instance and absorbs the source into it.
 */
using System;
using System.Linq;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;

namespace ToolManager.Model.LibraryItems.Cutters.Mill;

class BarrelForm : CircleSegmentEndMill, ICloneable<BarrelForm>
{
    public override string Keyword => "BARREL FORM";

    public override string Name => Properties.Resources.BarrelForm;

    /// <summary>
    /// Shoulder diameter and length are registered here as well as in the base constructor. The
    /// defaults set a 2.8 tip diameter, a 12 flute diameter and a 10 shaft diameter.
    /// </summary>
    public BarrelForm() : base()
    {
        ValidParameters.Add<TipDiameter>();
        ValidParameters.Add<FluteDiameter>();
        ValidParameters.Add<FluteLength>();
        ValidParameters.Add<CornerRadius>();
        ValidParameters.Add<ProfileRadius>();
        ValidParameters.Add<BodyLength>();
        ValidParameters.Add<ShaftDiameter>();
        ValidParameters.Add<TaperLength>();
        ValidParameters.Add<ShoulderDiameter>();
        ValidParameters.Add<ShoulderLength>();

        HighlightedParameters.Add<CornerRadius>();
        HighlightedParameters.Add<ProfileRadius>();

        Parameters.Create<TipDiameter>(2.8);
        Parameters.Create<FluteDiameter>(12);
        Parameters.Create<FluteLength>(23);
        Parameters.Create<CornerRadius>(1);
        Parameters.Create<ProfileRadius>(19);
        Parameters.Create<BodyLength>(70);
        Parameters.Create<ShaftDiameter>(10);
        Parameters.Create<TaperLength>(11);
        Parameters.Create<ShoulderDiameter>(6);
        Parameters.Create<ShoulderLength>(40);
    }

    /// <summary>
    /// Half the tip diameter, which is 1.4 with the defaults.
    /// </summary>
    public override double GetRadiusCompensation()
    {
        return Parameters.Get<TipDiameter>() / 2.0;
    }

    /// <summary>
    /// A new provider is built on every read, and ParameterValidator reads it again, so each
    /// validator gets its own provider.
    /// </summary>
    public override ConstraintProviderBase ConstraintProvider => new Validation.Mill.ConstraintProviderBarrelForm(this);

    public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

    public override LibraryItem CloneAsBase()
    {
        return Clone();
    }
    public new BarrelForm Clone()
    {
        var newTool = new BarrelForm();
        newTool.Absorb(this);
        return newTool;
    }

    public override void AbsorbAsBase(LibraryItem other)
    {
        // A null argument also fails this test and throws.
        if (other is not BarrelForm)
        {
            throw new ArgumentException("Argument must be BarrelForm");
        }
        Absorb(other as BarrelForm);
    }
    public override double GetBottomWidth()
    {
        return Parameters.Get<TipDiameter>();
    }
    /// <summary>
    /// Halving the flute diameter and doubling it back gives the flute diameter again, so this is
    /// the larger of shaft and flute diameter: 12 with the defaults, which compare 10 against 12.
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
