/*
 * Supplies the L holder's constraints, following the same pattern as the J holder. Head length
 * must reach the back-triangle plus top-triangle heights, and functional width must cover shank
 * width plus front-triangle width. Upper head width is capped by functional width, and the head
 * top angle is held to 35 to 85 degrees. Computed bounds are compared in internal units, and only
 * their display text is converted to the interface unit from the item's unit system.
 */
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder;

internal class ConstraintProviderExternalTurningLHolder(Component component) : ConstraintProviderBase(component)
{
    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);

        double headTopAngleTriangle = ComputationDictionary["HeightOfHeadTopTriangle"];
        // The required minimum is the sum of the two triangle heights read from the computation
        // dictionary. The key for the top triangle differs from the one the J holder reads.
        double headBackAngleTriangle = ComputationDictionary["HeightOfHeadBackTriangle"] + headTopAngleTriangle;

        // constant validation
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, headBackAngleTriangle, Resources.HeightOfHeadTriangle, parameter);
    }

    public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);

        var shankWidthValue = Parameters.Get<ShankWidth>();
        var headLength = Parameters.Get<HeadLength>();

        double width = ComputationDictionary["WidthOfHeadFrontTriangle"];

        // dynamic constant validation based on parameter values
        double widthOfHeadFrontTriangle = shankWidthValue + width;

        // construct unit context from parameters
        EUnit contextUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>())
            .GetInterfaceUnit(parameter.Measurement);

        // For example, shank width 20 plus front-triangle width 5 gives 25. The comparison uses 25
        // in the internal unit, while the label shows 25 converted to the interface unit.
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

        // variable validation
        var upperWidth = Parameters.Get<UpperHeadWidth>();
        var functionalWidth = Parameters.Get<FunctionalWidth>();

        yield return new Constraint(EComparer.GreaterThanOrEqualTo, 35, "35°", parameter);
        yield return new Constraint(EComparer.LessThanOrEqualTo, 85, "85°", parameter);
    }

    public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);

        double functional = Parameters.Get<FunctionalWidth>();
        // Functional width is read at enumeration time, so upper head width is bounded above by
        // the current functional width and below by zero through GreaterZero.
        yield return new Constraint(EComparer.LessThanOrEqualTo, functional, Resources.FunctionalWidth, parameter);
        yield return GreaterZero(parameter);
    }
}
