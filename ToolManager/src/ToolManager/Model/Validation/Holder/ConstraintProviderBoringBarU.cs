/*
 * Validation rules for a third boring bar holder type. Most parameters get only the base
 * huge-value and sign checks. Head length must cover the computed triangle heights, and functional
 * width is tied to head width and radial cutting depth. The head top angle keeps whatever the base
 * class yields and adds a narrow range on top.
 */
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using System;
using System.Collections.Generic;

namespace ToolManager.Model.Validation.Holder
{
    public class ConstraintProviderBoringBarU : ConstraintProviderBase
    {
        public ConstraintProviderBoringBarU(Component component) : base(component)
        {
        }
        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double toolHeightBackTop = ComputationDictionary.Invoke("TopBackTriangleHeight");
            double toolHeightBackLow = ComputationDictionary.Invoke("LowerBackTriangleHeight");
            double toolHeightFront = ComputationDictionary.Invoke("FrontTriangleHeight");

            // The head must fit the larger of two values, the two back triangle heights stacked or
            // the front height alone. For example, 3 + 4 = 7 against 6 gives 7.
            double minHeadLen = Math.Max(toolHeightBackTop + toolHeightBackLow, toolHeightFront);

            EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            // The label is the same minimum converted from internal units to the unit shown in the
            // editor.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, minHeadLen, minHeadLen.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).ToString(), parameter);
        }
        public override IEnumerable<IConstraint> Visit(ShankDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }
        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }
        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            
            double headWidth = Parameters.Get<HeadWidth>();
            double cuttingDepth = Parameters.Get<CuttingDepthRadialMaximum>();
            
            // Functional width is held between the radial cutting depth and the head width plus
            // that depth, e.g. a head width of 10 and a depth of 2 allow 2 to 12. The label joins
            // both resource names with a plus sign.
            yield return new Constraint(EComparer.LessThanOrEqualTo, headWidth + cuttingDepth, ToolManager.Properties.Resources.HeadWidth + " + " + ToolManager.Properties.Resources.CuttingDepthRadialMaximum, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cuttingDepth, ToolManager.Properties.Resources.CuttingDepthRadialMaximum, parameter);
        }
        public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }
        public override IEnumerable<IConstraint> Visit(CuttingDepthRadialMaximum parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
        }
        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            // The base implementation's constraints are passed through first. Only after them is
            // the angle held between 35° and 60°, both included.
            foreach (var c in base.Visit(parameter))
            {
                yield return c;
            }

            yield return new Constraint(EComparer.LessThanOrEqualTo, 60, "60°", parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 35, "35°", parameter);
        }
    }
}
