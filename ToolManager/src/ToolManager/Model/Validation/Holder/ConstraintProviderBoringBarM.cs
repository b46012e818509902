/*
 * Supplies validation constraints for one holder component: each Visit overload, chosen by
 * parameter type, yields the LessThanHugeValue and sign checks first, then limits taken from other
 * parameters or from named computations. Every method is an iterator, so nothing is computed until
 * the returned sequence is enumerated, and each enumeration reads the current values again.
 */
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    public class ConstraintProviderBoringBarM : ConstraintProviderBase
    {
        public ConstraintProviderBoringBarM(Component component) : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            // Both triangle heights come from named computations, and the head length is compared
            // against each of them separately under the same label.
            var heightOfHeadBackTriangle = ComputationDictionary.Invoke("HeightOfHeadBackTriangle");
            var heightOfHeadFrontTriangle = ComputationDictionary.Invoke("HeightOfHeadFrontTriangle");
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfHeadFrontTriangle, Resources.HeightOfHeadTriangle, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfHeadBackTriangle, Resources.HeightOfHeadTriangle, parameter);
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
            // The shank diameter is read with 0 as the default passed; a diameter of 20 gives a
            // lower bound of 10 for the functional width, and a value of 0 makes the bound 0.
            var shankDiameter = Parameters.Get<ShankDiameter>(0d);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankDiameter / 2, Resources.ShankRadius, parameter);
        }
    }
}
