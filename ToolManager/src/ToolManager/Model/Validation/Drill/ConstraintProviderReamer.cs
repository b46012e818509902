/*
 * Yields validation constraints for a reamer's diameters, lengths and chamfer. Apart from the
 * shared upper-bound and sign checks, the limits tie the chamfer to the flute and the flute to the
 * body. Each relation is checked from both sides: FluteDiameter at least twice ChamferDistance
 * mirrors ChamferDistance at most half the FluteDiameter. Likewise, FluteLength at most BodyLength
 * mirrors BodyLength at least FluteLength.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;


namespace ToolManager.Model.Validation.Drill
{
    internal class ConstraintProviderReamer : ConstraintProviderBase
    {
        public ConstraintProviderReamer(Component component)
            : base(component)
        {
        }


        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            double chamferDistance = Parameters.Get<ChamferDistance>();

            // With ChamferDistance 0.5 the flute diameter must be at least 1.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 2.0 * chamferDistance,
                "2 * " + Resources.ChamferDistance, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return LessThanHugeValue(parameter);

            double fluteLength = Parameters.Get<FluteLength>();

            yield return GreaterZero(parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, fluteLength, Resources.FluteLength, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double bodyLength = Parameters.Get<BodyLength>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, bodyLength, Resources.BodyLength, parameter);

            double chamferDistance = Parameters.Get<ChamferDistance>();

            // The chamfer must also fit along the flute length.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, chamferDistance, Resources.ChamferDistance,
                parameter);
        }

        public override IEnumerable<IConstraint> Visit(ChamferDistance parameter)
        {
            yield return LessThanHugeValue(parameter);
            // Zero is allowed, so a reamer without a chamfer passes, and 0 then meets both limits
            // that depend on the chamfer.
            yield return GreaterEqualZero(parameter);

            double fluteDiameter = Parameters.Get<FluteDiameter>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, fluteDiameter / 2.0,
                Resources.HalfOfFluteDiameter, parameter);
        }
    }
}
