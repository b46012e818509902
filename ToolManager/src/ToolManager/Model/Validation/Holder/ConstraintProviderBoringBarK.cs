/*
 * Supplies validation constraints for the parameters of a boring bar component, with one Visit
 * overload per parameter type. Each overload is an iterator that first yields the shared
 * LessThanHugeValue and GreaterZero checks. For head dimensions it then yields constraints that
 * compare the parameter with geometry values fetched by name from ComputationDictionary, or with
 * other parameters read through Parameters. Because these are iterators, those lookups run only
 * when a caller enumerates past the plain checks, so they see the values current at that moment.
 */
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    public class ConstraintProviderBoringBarK : ConstraintProviderBase
    {
        public ConstraintProviderBoringBarK(Component component) : base(component)
        { }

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

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // The three triangle heights are read by name. Head length is checked against the back
            // triangle on its own and, separately, against the sum of the two front triangles, so
            // a back height of 6 with front heights 4 and 3 requires at least 7.
            var backTriangle = ComputationDictionary.Invoke("HeightOfHeadBackTriangle");
            var frontTopTriangle = ComputationDictionary.Invoke("HeightOfHeadFrontTriangle");
            var frontBottomTriangle = ComputationDictionary.Invoke("HeightOfHeadFrontBottomTriangle");

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, backTriangle, Resources.HeightOfHeadTriangle, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, frontTopTriangle + frontBottomTriangle , Resources.HeightOfHeadTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // Upper head width is bracketed: at most the computed full width and at least the
            // front triangle width. With 30 and 8, any value from 8 to 30 passes both.
            var headWidthFull = ComputationDictionary.Invoke("FullWidth");
            var headWidthTopTriangle = ComputationDictionary.Invoke("WidthOfHeadFrontTriangle");

            yield return new Constraint(EComparer.LessThanOrEqualTo, headWidthFull,
                Resources.FullHeadWidth, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, headWidthTopTriangle,
                Resources.WidthOfHeadTopTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            var headWidthFront = ComputationDictionary.Invoke("WidthOfHeadFrontTriangle");

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, headWidthFront,
                Resources.WidthOfHeadTopTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            // Head width must lie between the shank diameter and the computed full width, so a
            // shank of 20 with a full width of 32 allows 20 to 32.
            var shankDiameter = Parameters.Get<ShankDiameter>();
            var headWidthFull = ComputationDictionary.Invoke("FullWidth");

            yield return new Constraint(EComparer.LessThanOrEqualTo, headWidthFull,
                Resources.FullHeadWidth, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankDiameter,
                Resources.ShankDiameter, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ExpectedCuttingEdgeLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }
    }
}
