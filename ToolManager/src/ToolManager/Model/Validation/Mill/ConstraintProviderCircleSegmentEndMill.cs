/*
 * Abstract base for circle-segment end-mill constraint providers, such as the barrel form, that
 * fills in the parameter visitors those subclasses share. Most methods pair the huge-value check
 * with either a sign check or a common mill helper from ConstraintProviderCommonDrillMill. Only
 * the taper-length visitor adds a rule that depends on other parameters.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    internal abstract class ConstraintProviderCircleSegmentEndMill : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderCircleSegmentEndMill(Component component)
          : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
        {
            // Only the shared mill shoulder-diameter helper applies here, and this override adds
            // no huge-value check of its own.
            foreach (IConstraint shoulderDiameter in this.CommonMillShoulderDiameter(parameter))
                yield return shoulderDiameter;
        }

        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            foreach (IConstraint commonMillBodyLength in this.CommonMillBodyLength(parameter))
                yield return commonMillBodyLength;
        }

        public override IEnumerable<IConstraint> Visit(TaperAngle parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterEqualZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(TaperLength parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            foreach (IConstraint commonMillTaperLength in this.CommonMillTaperLength(parameter))
                yield return commonMillTaperLength;
            // Both diameters are read into locals when enumeration reaches this point, and the
            // lambda below captures those locals rather than reading the parameters again.
            double shaftDiam = this.Parameters.Get<ShaftDiameter>(0.0);
            double fluteDiam = this.Parameters.Get<FluteDiameter>(0.0);
            string reason = string.Format(Resources.XAndYAreEqual, Resources.ShaftDiameter, Resources.FluteDiameter);
            // The predicate returns false only when the two diameters are exactly equal as
            // doubles, and true otherwise.
            yield return new NonActiveConstraint((() => shaftDiam == fluteDiam ? false : true), reason);
        }
    }
}
