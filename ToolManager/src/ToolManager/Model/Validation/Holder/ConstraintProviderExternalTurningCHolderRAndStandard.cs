/*
 * Supplies two variants of the external turning C holder constraints, both deriving from
 * ConstraintProviderExternalTurningCHolder. The R variant overrides HeadLength, HeadWidth,
 * FunctionalWidthSecondary, FunctionalWidth and CuttingDepthMaximum, chaining secondary width
 * below functional width, functional width up to head width, and cutting depth up to head length.
 * The Standard variant overrides only HeadLength with the range checks, so every other parameter
 * falls through to the parent class.
 */
using System.Collections.Generic;

using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    internal class ConstraintProviderExternalTurningCHolderR : ConstraintProviderExternalTurningCHolder
    {
        public ConstraintProviderExternalTurningCHolderR( LibraryItems.Component component ) : base( component ) { }

        /// <summary>
        /// Does not call base.Visit. The FunctionalWidth bound is yielded before the range checks,
        /// so it comes first in the sequence.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( HeadLength parameter )
        {
            double functionalWidth = Parameters.Get<FunctionalWidth>( 0d );

            yield return new Constraint( Enums.EComparer.GreaterThanOrEqualTo, functionalWidth, Resources.FunctionalWidth,
                parameter );
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }

        public override IEnumerable<IConstraint> Visit( HeadWidth parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }

        /// <summary>
        /// Strict LessThan against FunctionalWidth. For example, FunctionalWidth 12 with a
        /// secondary width of 12 compares as equal, which LessThan does not accept.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( FunctionalWidthSecondary parameter )
        {
            yield return GreaterEqualZero(parameter);
            yield return LessThanHugeValue(parameter);

            double functionalWidth = Parameters.Get<FunctionalWidth>( 0d );

            yield return new Constraint( Enums.EComparer.LessThan, functionalWidth, Resources.FunctionalWidth,
                parameter );
        }

        public override IEnumerable<IConstraint> Visit( FunctionalWidth parameter )
        {
            double headWidth = Parameters.Get<HeadWidth>( 0d );

            yield return GreaterZero( parameter );
            yield return LessThanHugeValue(parameter);
            yield return new Constraint( Enums.EComparer.LessThanOrEqualTo, headWidth, Resources.HeadWidth, parameter );
        }

        /// <summary>
        /// Pairs LessThanOrEqualTo against HeadLength with a strict GreaterThan against the
        /// CircleRadius value from ComputationDictionary, after the range checks.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( CuttingDepthMaximum parameter )
        {
            double headLength = Parameters.Get<HeadLength>( 0d );
            double circleRadius = ComputationDictionary["CircleRadius"];

            yield return GreaterZero( parameter );
            yield return LessThanHugeValue(parameter);
            yield return new Constraint( Enums.EComparer.LessThanOrEqualTo, headLength, Resources.HeadLength,
                parameter );
            yield return new Constraint( Enums.EComparer.GreaterThan, circleRadius, Resources.CircleRadius,
                parameter );
        }
    }

    /// <summary>
    /// Only HeadLength is replaced here, with LessThanHugeValue and GreaterZero. Every other Visit
    /// comes from the parent class.
    /// </summary>
    internal class ConstraintProviderExternalTurningCHolderStandard : ConstraintProviderExternalTurningCHolder
    {
        public ConstraintProviderExternalTurningCHolderStandard( LibraryItems.Component component ) : base( component ) { }

        public override IEnumerable<IConstraint> Visit( HeadLength parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }
    }
}
