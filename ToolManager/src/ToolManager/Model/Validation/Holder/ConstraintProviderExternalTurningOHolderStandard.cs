/*
 * Supplies head, width and cutting-depth constraints for the standard O holder, while the shank
 * rules come from the O holder base. The dimensions are chained: functional width against head
 * width, the secondary functional width strictly against functional width, and head length against
 * functional width. The maximum cutting depth sits between a computed circle radius and the head
 * length.
 */
namespace ToolManager.Model.Validation.Holder
{
    using ToolManager.Model.Enums;
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;
    using System.Collections.Generic;

    internal class ConstraintProviderExternalTurningOHolderStandard : ConstraintProviderExternalTurningOHolder
    {
        public ConstraintProviderExternalTurningOHolderStandard(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            double functionalWidth = this.Parameters.Get<FunctionalWidth>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
            yield return LessThanHugeValue(parameter);

            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);

            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidthSecondary parameter)
        {
            // GreaterEqualZero lets this secondary width be zero, unlike the other widths here,
            // which must be strictly positive.
            yield return GreaterEqualZero(parameter);

            yield return LessThanHugeValue(parameter);

            double functionalWidth = this.Parameters.Get<FunctionalWidth>();

            // LessThan rejects a secondary width equal to the functional width.
            yield return new Constraint(EComparer.LessThan, functionalWidth, Resources.FunctionalWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            double headWidth = this.Parameters.Get<HeadWidth>();

            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);

            yield return new Constraint(EComparer.LessThanOrEqualTo, headWidth, Resources.HeadWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingDepthMaximum parameter)
        {
            double headLength = this.Parameters.Get<HeadLength>();
            // Both bounds are read before the first yield, so they run on the first MoveNext. The
            // depth is capped by the head length and must exceed the radius; for example, head
            // length 40 and radius 6 accept depths above 6 up to 40.
            double circleRadius = ComputationDictionary.Invoke("CircleRadius");
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);

            yield return new Constraint(EComparer.LessThanOrEqualTo, headLength, Resources.HeadLength, parameter);
            yield return new Constraint(EComparer.GreaterThan, circleRadius, Resources.CircleRadius, parameter);
        }
    }
}
