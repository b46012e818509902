/*
 * Validates a form mill's parameters with rules written out in full, because the class derives
 * from ConstraintProviderBase and so has no shared mill length helpers. Diameters only need to be
 * positive and below the huge-value limit. The two length checks tie body length and flute length
 * together.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    internal class ConstraintProviderFormMill : ConstraintProviderBase
    {
        public ConstraintProviderFormMill(Component component) : base(component) { }

        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }
        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var fluteLength = Parameters.Get<FluteLength>();
            // This is a strict bound, mirrored by Visit(FluteLength). With a flute length of 30, a
            // body length of 30 fails both checks, while 31 passes.
            yield return new Constraint(EComparer.GreaterThan, fluteLength, Resources.FluteLength, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var bodyLength = Parameters.Get<BodyLength>();
            yield return new Constraint(EComparer.LessThan, bodyLength, Resources.BodyLength, parameter);
        }
    }
}
