/*
 * Supplies validation constraints for a barrel-form end mill by overriding one visitor method per
 * parameter type, inherited through ConstraintProviderCircleSegmentEndMill. Each method is an
 * iterator that yields the shared huge-value and sign checks, then cross-parameter bounds built
 * from the component's current values. Those values are read through Parameters.Get with 0.0
 * passed as the default, or come from the ComputationDictionary. Because the methods use yield
 * return, the values are read only when the caller enumerates the result, so a change to another
 * parameter is seen by the next enumeration.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    internal class ConstraintProviderBarrelForm : ConstraintProviderCircleSegmentEndMill
    {
        public ConstraintProviderBarrelForm(Component component)
          : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterZero(parameter);
            double cornerRadius = this.Parameters.Get<CornerRadius>(0.0);
            double tipDiam = this.Parameters.Get<TipDiameter>(0.0);
            // The bound is twice the corner radius plus the tip diameter: a corner radius of 2 and
            // a tip diameter of 3 give a GreaterThanOrEqualTo bound of 7 for the flute diameter.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerRadius * 2.0 + tipDiam, string.Format("{0} * 2 + {1}", Resources.CornerRadius, Resources.TipDiameter), parameter);
            double shoulderDiam = this.Parameters.Get<ShoulderDiameter>(0.0);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shoulderDiam, Resources.ShoulderDiameter, parameter);
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterEqualZero(parameter);
            // Half the flute diameter is an upper bound on the corner radius, so a flute diameter
            // of 10 allows a corner radius up to 5; the flute length gives a second upper bound.
            yield return new Constraint(EComparer.LessThanOrEqualTo, this.Parameters.Get<FluteDiameter>(0.0) / 2.0, Resources.HalfOfFluteDiameter, parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, this.Parameters.Get<FluteLength>(0.0), Resources.FluteLength, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            // The shared shoulder-length checks from the base chain come before the
            // barrel-specific corner-radius bound.
            foreach (IConstraint commonShoulderLength in this.CommonMillShoulderLength(parameter))
                yield return commonShoulderLength;
            double cornerRadius = this.Parameters.Get<CornerRadius>(0.0);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerRadius, Resources.CornerRadius, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            foreach (IConstraint commonMillFluteLength in this.CommonMillFluteLength(parameter))
                yield return commonMillFluteLength;
            // ProfileEndHeight is computed by name from the ComputationDictionary rather than read
            // as a stored parameter, and it becomes the second GreaterThanOrEqualTo bound below.
            double profileEndHeight = this.ComputationDictionary.Invoke("ProfileEndHeight");
            double cornerRadius = this.Parameters.Get<CornerRadius>(0.0);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerRadius, Resources.CornerRadius, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, profileEndHeight, Resources.TopOfCircleSegment, parameter);
        }

        public override IEnumerable<IConstraint> Visit(TipDiameter parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterEqualZero(parameter);
            double shoulderDiameter = this.Parameters.Get<ShoulderDiameter>(0.0);
            yield return new Constraint(EComparer.LessThanOrEqualTo, shoulderDiameter, Resources.ShoulderDiameter, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ProfileRadius parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterEqualZero(parameter);
            // A flute diameter of 12 and a tip diameter of 4 give halves of 6 and 2, so the bound
            // built below is 6 - 2 = 4.
            double halfFluteDiameter = this.Parameters.Get<FluteDiameter>(0.0) / 2.0;
            double halfTipDiameter = this.Parameters.Get<TipDiameter>(0.0) / 2.0;
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, halfFluteDiameter - halfTipDiameter, string.Format("{0} + {1}", Resources.HalfOfFluteDiameter, Resources.HalfOfTipDiameter), parameter);
        }
    }
}
