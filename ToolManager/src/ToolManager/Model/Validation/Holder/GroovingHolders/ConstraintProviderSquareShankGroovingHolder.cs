/*
 * Adds validation constraints for a square-shank grooving holder on top of the external grooving
 * holder provider. Besides positivity and upper bounds, head length and functional width are tied
 * to the back triangle and to the insert and shank sizes. The triangle's height and width come
 * from named entries of ComputationDictionary; the sizes are read with 0.0 as the fallback
 * argument.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder.GroovingHolders
{
    public class ConstraintProviderSquareShankGroovingHolder : ConstraintProviderExternalGroovingHolder
    {
        public ConstraintProviderSquareShankGroovingHolder(Component component)
            : base(component)
        {
        }


        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            double cuttingDepthMaximum = Parameters.Get<CuttingDepthMaximum>(0.0);
            double heightOfBackTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");

            yield return GreaterZero(parameter);
            // Head length must cover the back triangle's height plus the maximum cutting depth, so
            // a height of 4 and a depth of 10 require at least 14.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfBackTriangle + cuttingDepthMaximum,
                Resources.HeightOfSlantAndCuttingDepthMaximum, parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            // The inherited functional width constraints come first. Two lower bounds follow that
            // must both hold: expected insert width plus the back triangle's width, and the shank
            // width.
            foreach (var constraint in base.Visit(parameter))
                yield return constraint;
            double shankWidth = Parameters.Get<ShankWidth>(0.0);
            double expectedInsertWidth = Parameters.Get<ExpectedInsertWidth>(0.0);
            double widthOfBackTriangle = ComputationDictionary.Invoke("WidthOfBackTriangle");

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, expectedInsertWidth + widthOfBackTriangle,
                Resources.CuttingWidthAndWidthOfSlant, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
        }
    }
}
