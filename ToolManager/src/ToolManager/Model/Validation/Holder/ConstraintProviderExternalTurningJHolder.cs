/*
 * Supplies the J holder's constraints, mixing fixed bounds with bounds derived from other
 * parameters and from precomputed head-geometry values in the computation dictionary. Head length
 * is checked against the sum of two triangle heights, and functional width against shank width
 * plus the front-triangle width. Upper head width is checked against functional width, and the
 * head top angle against 35 to 87 degrees. Where a bound is computed, its display text is
 * converted from the internal unit to the unit the item's unit system selects.
 */
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder;

internal class ConstraintProviderExternalTurningJHolder(Component component) : ConstraintProviderBase(component)
{
    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);

        double headTopAngleTriangle = ComputationDictionary["HeightOfHeadTopAngleTriangle"];
        // The required head length is the back-triangle height plus the top-angle triangle height.
        // For example, 6 + 4 gives a bound of 10.
        double headBackAngleTriangle = ComputationDictionary["HeightOfHeadBackTriangle"] + headTopAngleTriangle;

        // constant validation
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, headBackAngleTriangle, Resources.HeightOfHeadTriangle, parameter);
    }

    public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);

        double shankWidthValue = Parameters.Get<ShankWidth>();

        double width = ComputationDictionary["WidthOfHeadFrontTriangle"];

        // dynamic constant validation based on parameter values
        double widthOfHeadFrontTriangle = shankWidthValue + width;

        // construct unit context from parameters
        EUnit contextUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>())
            .GetInterfaceUnit(parameter.Measurement);

        // The bound stays in the internal unit for the comparison. Only the label string is
        // converted, so it matches the interface unit. For example, shank width 20 plus
        // front-triangle width 5 gives a bound of 25 internal units.
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, widthOfHeadFrontTriangle, UnitConverter.Convert(widthOfHeadFrontTriangle, UnitHelper.GetInternalUnit(parameter.Measurement), contextUnit).ToString(), parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShankLength parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, 35, "35°", parameter);
        yield return new Constraint(EComparer.LessThanOrEqualTo, 87, "87°", parameter);
    }

    public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);

        double functional = Parameters.Get<FunctionalWidth>();
        yield return new Constraint(EComparer.LessThanOrEqualTo, functional, Resources.FunctionalWidth, parameter);
        yield return GreaterZero(parameter);
    }
}
