/*
 * Builds the constraints for the Q holder, derived directly from ConstraintProviderBase. The shank
 * width and length get plain positive-and-capped checks. Head length, upper head width and
 * functional width depend on computed triangle heights or on other parameters. The bodies of those
 * three overrides match the slanted P holder's line for line.
 */
namespace ToolManager.Model.Validation.Holder
{
    using ToolManager.Model.Enums;
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;
    using System.Collections.Generic;

    internal class ConstraintProviderExternalTurningQHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningQHolder(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // The three named computations are evaluated only after the two fixed checks have been
            // yielded. The back and upper heights together form one lower bound (for example 7 +
            // 12 = 19), and the front height forms another.
            double heightOfHeadBackTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");
            double heightOfUpperTriangle = ComputationDictionary.Invoke("HeightOfUpperTriangle");
            double heightOfFrontTriangle = ComputationDictionary.Invoke("HeightOfFrontTriangle");

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfUpperTriangle + heightOfHeadBackTriangle, Resources.HeightOfTopTriangles, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfFrontTriangle, Resources.HeightOfHeadTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double functionalWidth = this.Parameters.Get<FunctionalWidth>();

            // The upper head width is bounded by the functional width, which is in turn compared
            // against the shank width, chaining the three widths.
            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);

            double shankWidth = this.Parameters.Get<ShankWidth>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
        }
    }
}
