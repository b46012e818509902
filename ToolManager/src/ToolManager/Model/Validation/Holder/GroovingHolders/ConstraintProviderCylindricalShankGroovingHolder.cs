/*
 * Extends the internal grooving holder's constraints for a cylindrical shank. Most overrides first
 * re-yield every constraint from the base Visit, then append rules tying the parameter to shank
 * diameter, functional width, head length or named triangle heights. The UpperHeadWidth override
 * does not call the base, so its three constraints replace the inherited ones.
 */
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Validation;
using ToolManager.Model.Enums;

namespace ToolManager.Model.Validation.Holder.GroovingHolders
{
    public class ConstraintProviderCylindricalShankGroovingHolder : ConstraintProviderInternalGroovingHolder
    {
        public ConstraintProviderCylindricalShankGroovingHolder(Component component) : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(CuttingDepthMaximum parameter)
        {
            foreach (var c in base.Visit(parameter))
            {
                yield return c;
            }

            var shankDiameter = Parameters.Get<ShankDiameter>();
            var functionalWidth = Parameters.Get<FunctionalWidth>();

            // Cutting depth must reach functional width minus the shank radius and must not exceed
            // the functional width; functional width 12 and shank diameter 16 allow depths from 4
            // to 12.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, functionalWidth - (shankDiameter / 2.0), Resources.TipOffset, parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ExpectedInsertWidth parameter)
        {
            foreach (var c in base.Visit(parameter))
            {
                yield return c;
            }

            var headLength = Parameters.Get<HeadLength>();

            // Insert width must be positive and no longer than the head length.
            yield return GreaterZero(parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, headLength, Resources.HeadLength, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            foreach (var c in base.Visit(parameter))
            {
                yield return c;
            }

            var shankDiameter = Parameters.Get<ShankDiameter>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankDiameter / 2, Resources.ShankRadius, parameter);

        }

        public override IEnumerable<IConstraint> Visit(UsableLength parameter)
        {
            foreach (var c in base.Visit(parameter))
            {
                yield return c;
            }

            var headLength = Parameters.Get<HeadLength>();

            var heightOfUpperBackTriangle = ComputationDictionary.Invoke("HeightOfUpperBackTriangle");
            var heightOfLowerBackTriangle = ComputationDictionary.Invoke("HeightOfLowerBackTriangle");
            // Usable length is capped by head length minus the lower back triangle height and
            // floored by the upper back triangle height; head length 40, lower 5 and upper 6 allow
            // 6 to 35.
            yield return new Constraint(EComparer.LessThanOrEqualTo, headLength - heightOfLowerBackTriangle, Resources.HeadLength, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfUpperBackTriangle, Resources.HeightOfHeadTriangle,
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            // Replaces the base rules: zero is allowed, and the width may not exceed the shank
            // radius, for example 8 for a 16 diameter.
            var shankDiameter = Parameters.Get<ShankDiameter>();
            yield return GreaterEqualZero(parameter);
            yield return LessThanHugeValue(parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, shankDiameter / 2, Resources.ShankRadius, parameter);
        }
    }
}
