/*
 * Supplies validation constraints for a boring bar holder's geometry, with one Visit overload per
 * parameter type, each returning a lazy sequence. Every overload starts with the base class range
 * checks, LessThanHugeValue plus GreaterZero or GreaterEqualZero. Some then add bounds derived
 * from other parameters read through Parameters.Get and from precomputed values in
 * ComputationDictionary. A computed bound goes into the constraint in internal units, and only its
 * display text is converted to the interface unit chosen from the item's ItemUnitSystem parameter.
 * Because the methods are iterators, the dependent reads happen only when the caller enumerates
 * past the range checks.
 */
using System.Collections.Generic;

using ToolManager.Helpers;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    public class ConstraintProviderBoringBarY : ConstraintProviderBase
    {
        public ConstraintProviderBoringBarY( LibraryItems.Component component ) : base( component ) { }
        /// <summary>
        /// Yields five constraints in order: the two range checks, then LessThan against
        /// fullHeadLength, LessThan against the derived maxHeight, and GreaterThanOrEqualTo against
        /// the current CuttingDepthRadialMaximum.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( HeadLength parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );

            double shankDiameter = Parameters.Get<ShankDiameter>( 0d );
            double cuttingDepthRadialMaximum = Parameters.Get<CuttingDepthRadialMaximum>(0d);
            double fullHeadLength = ComputationDictionary["FullHeadLength"];
            double heightOfBackTriangle = ComputationDictionary["HeightOfBackTriangle"];
            double cutterOffsetHeight = ComputationDictionary["CdrxTriangleHeight"];
            // For example, fullHeadLength 40, back triangle height 5, shank diameter 20 and cutter
            // offset height 3 give 40 - 5 + 20 - 3 = 52.
            double maxHeight = fullHeadLength - heightOfBackTriangle + shankDiameter - cutterOffsetHeight;

            // The lambda defers reading ItemUnitSystem until the context needs it, and Metric is
            // the value handed to Get for that parameter.
            var itemEditorContext = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(Model.Enums.ParameterEnums.EUnitSystem.Metric));
            var interfaceUnit = itemEditorContext.GetInterfaceUnit(parameter.Measurement);

            // Only the label is converted. maxHeight itself stays in internal units in the
            // constraint below, and ToString without a format uses the current culture and full
            // precision.
            var convertedWidth = (UnitConverter.Convert(maxHeight, UnitHelper.GetInternalUnit(parameter.Measurement), interfaceUnit)).ToString();

            // The fullHeadLength bound uses a resource label, while the maxHeight bound uses the
            // converted number as its label.
            yield return new Constraint(Enums.EComparer.LessThan, fullHeadLength, Resources.FullHeadLength, parameter);
            yield return new Constraint(Enums.EComparer.LessThan, maxHeight, convertedWidth, parameter);
            yield return new Constraint(Enums.EComparer.GreaterThanOrEqualTo, cuttingDepthRadialMaximum, Resources.CuttingDepthRadialMaximum , parameter);
        }
        public override IEnumerable<IConstraint> Visit( ShankDiameter parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }
        public override IEnumerable<IConstraint> Visit( ShankLength parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }
        /// <summary>
        /// Yields the range checks, then one LessThanOrEqualTo constraint against a width bound
        /// built from the shank radius, the FunctionalWidth value and the front triangle width.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( UpperHeadWidth parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double shankDiameter = Parameters.Get<ShankDiameter>(0d);
            // tipOffset holds the FunctionalWidth parameter's value.
            double tipOffset = Parameters.Get<FunctionalWidth>(0d);
            double widthOfFrontTriangle = ComputationDictionary["WidthOfFrontTriangle"];
            // For example, shank diameter 20, FunctionalWidth 8 and front triangle width 4 give 20
            // / 2 + 8 - 4 = 14.
            double maxWidth = shankDiameter / 2 + tipOffset - widthOfFrontTriangle;

            var itemEditorContext = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(Model.Enums.ParameterEnums.EUnitSystem.Metric));
            var interfaceUnit = itemEditorContext.GetInterfaceUnit(parameter.Measurement);

            var convertedWidth = (UnitConverter.Convert(maxWidth, UnitHelper.GetInternalUnit(parameter.Measurement), interfaceUnit)).ToString();

            yield return new Constraint(Enums.EComparer.LessThanOrEqualTo, maxWidth, convertedWidth, parameter);
        }
        public override IEnumerable<IConstraint> Visit( FunctionalWidth parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            double shankDiameter = Parameters.Get<ShankDiameter>(0d);
            // The bound is half the shank diameter, labelled ShankRadius, so a diameter of 20
            // gives a comparison value of 10.
            yield return new Constraint(Enums.EComparer.GreaterThanOrEqualTo, shankDiameter / 2, Resources.ShankRadius, parameter);
        }
        public override IEnumerable<IConstraint> Visit( OverallLength parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero( parameter );

            double shankLength = Parameters.Get<ShankLength>( 0d );
            double heightOfBackTriangle = ComputationDictionary["HeightOfBackTriangle"];
            // For example, back triangle height 5 and shank length 100 give a minimum of 105. This
            // bound uses GreaterThanOrEqualTo, while the other derived bounds in this class are
            // upper limits.
            double minLength = heightOfBackTriangle + shankLength;

            var itemEditorContext = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(Model.Enums.ParameterEnums.EUnitSystem.Metric));
            var interfaceUnit = itemEditorContext.GetInterfaceUnit(parameter.Measurement);

            var convertedWidth = (UnitConverter.Convert(minLength, UnitHelper.GetInternalUnit(parameter.Measurement), interfaceUnit)).ToString();

            yield return new Constraint(Enums.EComparer.GreaterThanOrEqualTo, minLength, convertedWidth, parameter);
        }
        public override IEnumerable<IConstraint> Visit(CuttingDepthRadialMaximum parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            double shankDiameter = Parameters.Get<ShankDiameter>(0d);
            double functionalWidth = Parameters.Get<FunctionalWidth>(0d);
            double heightOfFrontTriangle = ComputationDictionary["HeightOfFrontTriangle"];
            double heightOfBackTriangle = ComputationDictionary["HeightOfBackTriangle"];
            double cutterOffsetHeight = ComputationDictionary["CdrxTriangleHeight"];

            // For example, FunctionalWidth 15, front triangle height 6, cutter offset height 3,
            // shank diameter 20 and back triangle height 5 give 15 + 6 - 3 + 10 - 5 = 23.
            double maxWidth = functionalWidth + heightOfFrontTriangle - cutterOffsetHeight + shankDiameter / 2
                              - heightOfBackTriangle;

            var itemEditorContext = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(Model.Enums.ParameterEnums.EUnitSystem.Metric));
            var interfaceUnit = itemEditorContext.GetInterfaceUnit(parameter.Measurement);

            var convertedWidth = (UnitConverter.Convert(maxWidth, UnitHelper.GetInternalUnit(parameter.Measurement), interfaceUnit)).ToString();

            // The first bound is FunctionalWidth minus the shank radius, labelled TipOffset. With
            // the numbers above it is 15 - 10 = 5, and FunctionalWidth 15 itself is the next
            // bound.
            yield return new Constraint(Enums.EComparer.GreaterThanOrEqualTo, functionalWidth - shankDiameter / 2, Resources.TipOffset, parameter);
            yield return new Constraint(Enums.EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
            yield return new Constraint(Enums.EComparer.LessThanOrEqualTo, maxWidth, convertedWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // The literal 35 and 55 bounds with matching text form a fixed angle window, and this
            // window gets no unit conversion.
            yield return new Constraint(Enums.EComparer.LessThanOrEqualTo, 55, "55°", parameter);
            yield return new Constraint(Enums.EComparer.GreaterThanOrEqualTo, 35, "35°", parameter);
        }
    }
}
