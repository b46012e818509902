/*
 * Supplies constraints for external turning A holders through an abstract base and two variants.
 * The base gives HeadLength, HeadWidth, ShankWidth and ShankLength the LessThanHugeValue and
 * GreaterZero checks. The R variant appends to the base HeadLength sequence and adds
 * cross-parameter bounds among FunctionalWidth, FunctionalWidthSecondary, HeadWidth, HeadLength
 * and CuttingDepthMaximum. The W variant replaces HeadLength with bounds built from triangle
 * heights in ComputationDictionary and adds checks for ExpectedCuttingEdgeLength and ShankWidth.
 */
using System.Collections.Generic;

using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    /// <summary>
    /// Abstract, so only the R and W subclasses are instantiated, and each can either extend these
    /// sequences through base.Visit or replace them.
    /// </summary>
    internal abstract class ConstraintProviderExternalTurningAHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningAHolder( LibraryItems.Component component ) : base( component ) { }

        public override IEnumerable<IConstraint> Visit( HeadLength parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }

        public override IEnumerable<IConstraint> Visit( HeadWidth parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }

        public override IEnumerable<IConstraint> Visit( ShankWidth parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }

        public override IEnumerable<IConstraint> Visit( ShankLength parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }
    }

    internal class ConstraintProviderExternalTurningAHolderR : ConstraintProviderExternalTurningAHolder
    {
        public ConstraintProviderExternalTurningAHolderR( LibraryItems.Component component ) : base( component ) { }

        /// <summary>
        /// Re-yields the base range checks first, then adds a GreaterThanOrEqualTo constraint
        /// against CuttingDepthMaximum, giving three constraints in all.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( HeadLength parameter )
        {
            foreach ( IConstraint constraint in base.Visit( parameter ) )
                yield return constraint;
            
            yield return new Constraint( Enums.EComparer.GreaterThanOrEqualTo, Parameters.Get<CuttingDepthMaximum>( 0d ),
                Resources.CuttingDepthMaximum,
                parameter );
        }

        public override IEnumerable<IConstraint> Visit( HeadWidth parameter )
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero( parameter );
        }

        /// <summary>
        /// The secondary width is checked with a strict LessThan against FunctionalWidth.
        /// FunctionalWidth is in turn checked against HeadWidth in the next method, so together
        /// they chain secondary width, functional width and head width.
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
        /// Yields the range checks, then LessThanOrEqualTo against HeadLength, which mirrors the
        /// HeadLength override above. It then adds a strict GreaterThan against the CircleRadius
        /// value from ComputationDictionary.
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

    internal class ConstraintProviderExternalTurningAHolderW : ConstraintProviderExternalTurningAHolder
    {
        public ConstraintProviderExternalTurningAHolderW( LibraryItems.Component component ) : base( component ) { }

        /// <summary>
        /// Does not call base.Visit, so the only range check here is GreaterEqualZero. It then adds
        /// two GreaterThanOrEqualTo bounds with the same label, one per side of the head.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( HeadLength parameter )
        {
            yield return GreaterEqualZero(parameter);

            double rightHeightOfBackTriangle = ComputationDictionary["HeightOfRightHeadBackTriangle"];
            double rightHeightOfBackTopTriangle = ComputationDictionary["HeightOfRightHeadBackTopTriangle"];
            double heightOfLeftHeadFrontTriangle = ComputationDictionary["HeightOfLeftHeadFrontTriangle"];
            double heightOfLeftHeadFrontTopTriangle = ComputationDictionary["HeightOfLeftHeadFrontTopTriangle"];

            // The right-side bound is the sum of the back triangle and back top triangle heights.
            // For example, 4 + 3 gives 7.
            yield return new Constraint( Enums.EComparer.GreaterThanOrEqualTo,
                rightHeightOfBackTopTriangle + rightHeightOfBackTriangle, Resources.HeightOfTopTriangles, parameter );
            // The left-side bound is the sum of the front triangle and front top triangle heights,
            // checked separately from the right side.
            yield return new Constraint( Enums.EComparer.GreaterThanOrEqualTo,
                heightOfLeftHeadFrontTopTriangle + heightOfLeftHeadFrontTriangle, Resources.HeightOfTopTriangles,
                parameter );
        }

        public override IEnumerable<IConstraint> Visit( ExpectedCuttingEdgeLength parameter )
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        /// <summary>
        /// Extends the base ShankWidth checks with a LessThanOrEqualTo bound on the computed
        /// FullWidth, which is labelled with the HeadWidth resource text.
        /// </summary>
        public override IEnumerable<IConstraint> Visit( ShankWidth parameter )
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);

            double fullWidth = ComputationDictionary["FullWidth"];
            yield return new Constraint( Enums.EComparer.LessThanOrEqualTo, fullWidth, Resources.HeadWidth,
                parameter );
        }
    }
}
