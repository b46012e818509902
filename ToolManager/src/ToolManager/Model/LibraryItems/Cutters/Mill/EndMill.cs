/*
 * Models an end mill whose corner type (ball, bull, chamfer or flat) drives both its display name
 * and its bottom width. Corner radius and chamfer distance are registered and highlighted whatever
 * the corner type. Radius compensation is half the flute diameter, and validation uses the
 * end-mill constraint provider inside the generic validator. Cloning builds a default instance and
 * absorbs the source into it.
 */
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Mill;
using System;

namespace ToolManager.Model.LibraryItems.Cutters.Mill;

class EndMill : Mill, ICloneable<EndMill>
{
    public override string Keyword => "END MILL";
    public override string Name
    {
        get
        {
            // The parameter is read as object and pattern-matched. A value that is not an
            // EEndMillCornerType, or a member not listed below, falls back to the plain end-mill
            // name.
            object cornerType = Parameters.Get<EndMillCornerType>();
            if (cornerType is EEndMillCornerType ert)
            {
                switch (ert)
                {
                    case EEndMillCornerType.Ball:
                        return Resources.EndMill + " - " + Resources.Ball;
                    case EEndMillCornerType.Bull:
                        return Resources.EndMill + " - " + Resources.Bull;
                    case EEndMillCornerType.Chamfer:
                        return Resources.EndMill + " - " + Resources.Chamfer;
                    case EEndMillCornerType.Flat:
                        return Resources.EndMill + " - " + Resources.Flat;
                }
            }
            return Resources.EndMill;
        }
    }

    public EndMill() : base()
    {

        ValidParameters.Add<ShoulderLength>();
        ValidParameters.Add<TaperLength>();
        ValidParameters.Add<FluteDiameter>();
        ValidParameters.Add<ShaftDiameter>();
        ValidParameters.Add<FluteLength>();
        ValidParameters.Add<BodyLength>();
        ValidParameters.Add<CornerRadius>();
        ValidParameters.Add<ChamferDistance>();
        ValidParameters.Add<ShoulderDiameter>();
        ValidParameters.Add<EndMillCornerType>();

        HighlightedParameters.Add<CornerRadius>();
        HighlightedParameters.Add<ChamferDistance>();
        // The defaults describe a flat 4 diameter cutter on a 4 shaft with zero corner radius,
        // taper and chamfer, so the bottom width starts at 4.
        Parameters.Create<FluteDiameter>(4);
        Parameters.Create<ShaftDiameter>(4);
        Parameters.Create<BodyLength>(60);
        Parameters.Create<FluteLength>(20);
        Parameters.Create<ShoulderLength>(40);
        Parameters.Create<CornerRadius>(0);
        Parameters.Create<TaperLength>(0);
        Parameters.Create<ShoulderDiameter>(4);
        Parameters.Create<EndMillCornerType>(EEndMillCornerType.Flat);
        Parameters.Create<ChamferDistance>(0);
    }


    public override double GetRadiusCompensation()
    {
        // This is 2 with the default 4 flute diameter.
        return Parameters.Get<FluteDiameter>() / 2.0;
    }

    public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderEndMill(this);

    public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

    public override void AbsorbAsBase(LibraryItem other)
    {
        // A null argument also fails this test and throws.
        if (other is not EndMill)
        {
            throw new ArgumentException("Argument must be EndMill");
        }
        Absorb(other as EndMill);
    }

    public override LibraryItem CloneAsBase()
    {
        return Clone();
    }

    public new EndMill Clone()
    {
        var newTool = new EndMill();
        newTool.Absorb(this);
        return newTool;
    }


    /// <summary>
    /// The width left at the tip: a ball has none, a bull loses one corner radius on each side and
    /// a chamfer loses one chamfer distance on each side. For a bull with flute diameter 10 and
    /// corner radius 2 this gives 10 - 4 = 6. Values that match no case, or are not the enum, fall
    /// back to the full flute diameter.
    /// </summary>
    public override double GetBottomWidth()
    {
        object cornerType = Parameters.Get<EndMillCornerType>();
        if (cornerType is EEndMillCornerType ert)
        {
            switch (ert)
            {
                case EEndMillCornerType.Ball:
                    return 0;
                case EEndMillCornerType.Bull:
                    return Parameters.Get<FluteDiameter>()-(2*Parameters.Get<CornerRadius>());
                case EEndMillCornerType.Chamfer:
                    return Parameters.Get<FluteDiameter>()-(2*Parameters.Get<ChamferDistance>());
                case EEndMillCornerType.Flat:
                    return Parameters.Get<FluteDiameter>();
            }
        }
        return Parameters.Get<FluteDiameter>();
    }

    public override bool IsSupported => base.IsSupported;
}
