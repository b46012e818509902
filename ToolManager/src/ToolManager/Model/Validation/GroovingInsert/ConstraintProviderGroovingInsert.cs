/*
 * Yields the validation constraints shared by grooving inserts, one visitor overload per
 * parameter. The single- and double-ended providers extend the InsertGaugeLength overload. Insert
 * width, cutting width and gauge length must be strictly positive, while maximum cutting depth and
 * corner radius may be zero. Other parameters are read with 0.0 passed as the fallback argument.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.GroovingInsert
{
    public class ConstraintProviderGroovingInsert : ConstraintProviderBase
    {
        public ConstraintProviderGroovingInsert(Component component)
            : base(component)
        {
        }


        public override IEnumerable<IConstraint> Visit(InsertWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingDepthMaximumInsert parameter)
        {
            yield return GreaterEqualZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            double cuttingDepthMaximumInsert = Parameters.Get<CuttingDepthMaximumInsert>(0.0);

            yield return GreaterEqualZero(parameter);
            yield return LessThanHugeValue(parameter);
            // The corner radius may not exceed the maximum cutting depth. When that depth reads as
            // 0, only a zero radius passes.
            yield return new Constraint(EComparer.LessThanOrEqualTo, cuttingDepthMaximumInsert,
                Resources.CuttingDepthMaximumInsert, parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingWidth parameter)
        {
            double cornerRadius = Parameters.Get<CornerRadius>(0.0);
            double insertWidth = Parameters.Get<InsertWidth>(0.0);

            yield return GreaterZero(parameter);
            // The cutting width must hold the full corner diameter, so a corner radius of 0.4
            // requires a width of at least 0.8.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 2 * cornerRadius, Resources.CornerDiameter,
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(InsertGaugeLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }
    }
}
