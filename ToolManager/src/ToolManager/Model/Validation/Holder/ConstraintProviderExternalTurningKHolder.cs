/*
 * Supplies the K holder's constraints. Head length must reach the head-triangle height from the
 * computation dictionary, functional width must cover shank width plus head-top width, and the
 * head top angle is held to 90 to 100 degrees. Upper head width and expected insert width share
 * the functional width: each is capped by functional width minus the other, so their sum may not
 * exceed it. Computed bounds are compared in the internal unit, while their labels are converted
 * to the item's interface unit.
 */
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder;

internal class ConstraintProviderExternalTurningKHolder(Component component) : ConstraintProviderBase(component)
{
    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);

        // dynamic constant validation based on parameter values
        double headTriangle = ComputationDictionary["HeightOfHeadTriangle"];

        // constant validation
        yield return GreaterZero(parameter);
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, headTriangle, Resources.HeightOfHeadTriangle, parameter);
    }

    public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);

        var shankWidth = Parameters.Get<ShankWidth>();

        double headTopWidth = ComputationDictionary["WidthOfHeadTop"];

        // For example, shank width 20 and head-top width 8 give a minimum functional width of 28.
        double minRequire = shankWidth + headTopWidth;

        // construct unit context from parameters
        EUnit contextUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>())
            .GetInterfaceUnit(parameter.Measurement);

        yield return new Constraint(EComparer.GreaterThanOrEqualTo, minRequire, UnitConverter.Convert(minRequire, UnitHelper.GetInternalUnit(parameter.Measurement), contextUnit).ToString(), parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);
    }

    /// <summary>
    /// Shank length gets only the positive check here, with no huge-value limit.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(ShankLength parameter)
    {
        // default validation
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, 90, "90 degrees", parameter);
        yield return new Constraint(EComparer.LessThanOrEqualTo, 100, "100 degrees", parameter);
    }

    public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);

        // variable validation
        double functional = Parameters.Get<FunctionalWidth>();
        double expectInsert = Parameters.Get<ExpectedInsertWidth>();

        // For example, functional width 30 and expected insert width 12 leave at most 18 for the
        // upper head width. If the insert width exceeds the functional width, the cap turns
        // negative, and together with GreaterZero no value satisfies both.
        double maxRequire = functional - expectInsert;

        // construct unit context from parameters
        EUnit contextUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>())
            .GetInterfaceUnit(parameter.Measurement);

        yield return new Constraint(EComparer.LessThanOrEqualTo, maxRequire, UnitConverter.Convert(maxRequire, UnitHelper.GetInternalUnit(parameter.Measurement), contextUnit).ToString(), parameter);
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(ExpectedInsertWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);

        // variable validation
        double functional = Parameters.Get<FunctionalWidth>();
        double upper = Parameters.Get<UpperHeadWidth>();

        // This mirrors the upper head width rule. The two widths are checked against each other,
        // so changing either one moves the other's cap.
        double maxRequire = functional - upper;

        // construct unit context from parameters
        EUnit contextUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>())
            .GetInterfaceUnit(parameter.Measurement);

        yield return new Constraint(EComparer.LessThanOrEqualTo, maxRequire, UnitConverter.Convert(maxRequire, UnitHelper.GetInternalUnit(parameter.Measurement), contextUnit).ToString(), parameter);
        yield return GreaterZero(parameter);
    }
}
