using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.PartingInsert
{
    /// <summary>
    /// Limits for a standard parting insert. Corner radius, insert length and cutting width bound
    /// one another, so changing one of them can invalidate the others.
    /// </summary>
    public class ConstraintProviderPartingInsertStandard : ConstraintProviderBase
    {
        public ConstraintProviderPartingInsertStandard(Component component)
          : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            double il = this.Parameters.Get<InsertLength>(0.0);
            double cw = this.Parameters.Get<CuttingWidth>(0.0);
            double num = this.Parameters.Get<CuttingEdgeAngleMajor>(0.0);
            yield return (IConstraint)ConstraintProviderBase.GreaterEqualZero((Parameter)parameter);
            yield return (IConstraint)ConstraintProviderBase.LessThanHugeValue((Parameter)parameter);
            // Corner radius must be below IL/5, for example below 4 for IL 20. The cutting-width
            // tenth applies only when the major cutting edge angle is above 0; with CW 3 the
            // radius must then be below 0.3.
            yield return (IConstraint)new Constraint(EComparer.LessThan, il / 5.0, Resources.AFifthOfInsertLength, (Parameter)parameter);
            if (num > 0.0)
                yield return (IConstraint)new Constraint(EComparer.LessThan, cw / 10.0, Resources.ATenthOfCuttingWidth, (Parameter)parameter);
        }

        public override IEnumerable<IConstraint> Visit(InsertLength parameter)
        {
            double cornerRadius = this.Parameters.Get<CornerRadius>(0.0);
            double cw = this.Parameters.Get<CuttingWidth>(0.0);
            double num1 = this.Parameters.Get<CuttingEdgeAngleMajor>(0.0);
            double num2 = this.ComputationDictionary.Invoke("HeightOfCuttingEdgeAngleTriangle");
            yield return (IConstraint)new Constraint(EComparer.GreaterThanOrEqualTo, cornerRadius * 2.0, Resources.CornerDiameter, (Parameter)parameter);
            // HeightOfCuttingEdgeAngleTriangle comes from the computation dictionary, and IL must
            // be at least twice that value.
            yield return (IConstraint)new Constraint(EComparer.GreaterThanOrEqualTo, 2.0 * num2, Resources.HeightOfHeadTriangle, (Parameter)parameter);
            yield return (IConstraint)new Constraint(EComparer.GreaterThanOrEqualTo, cw, Resources.CuttingWidth, (Parameter)parameter);
            yield return (IConstraint)ConstraintProviderBase.GreaterZero((Parameter)parameter);
            yield return (IConstraint)ConstraintProviderBase.LessThanHugeValue((Parameter)parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingWidth parameter)
        {
            double insertWidth = this.Parameters.Get<InsertWidth>(0.0);
            double cornerRadius = this.Parameters.Get<CornerRadius>(0.0);
            // The lower bound is the larger of corner diameter and insert width, and the upper
            // bound is 2 * insert width. Insert width 3 with radius 0.2 allows CW in [3, 6]. With
            // radius 2 the lower bound becomes 4. A corner diameter above twice the insert width
            // leaves no valid CW.
            if (2.0 * cornerRadius > insertWidth)
                yield return (IConstraint)new Constraint(EComparer.GreaterThanOrEqualTo, 2.0 * cornerRadius, Resources.CornerDiameter, (Parameter)parameter);
            else
                yield return (IConstraint)new Constraint(EComparer.GreaterThanOrEqualTo, insertWidth, Resources.InsertWidth, (Parameter)parameter);
            yield return (IConstraint)new Constraint(EComparer.LessThanOrEqualTo, 2.0 * insertWidth, Resources.TwoTimesInsertWidth, (Parameter)parameter);
            yield return (IConstraint)ConstraintProviderBase.LessThanHugeValue((Parameter)parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingEdgeAngleMajor parameter)
        {
            yield return (IConstraint)ConstraintProviderBase.GreaterEqualZero((Parameter)parameter);
            // The angle is held between 0 and 20 degrees. Its label is a literal string, not a
            // resource.
            yield return (IConstraint)new Constraint(EComparer.LessThanOrEqualTo, 20.0, "20 degrees", (Parameter)parameter);
        }

        public override IEnumerable<IConstraint> Visit(InsertWidth parameter)
        {
            yield return (IConstraint)ConstraintProviderBase.GreaterZero((Parameter)parameter);
            yield return (IConstraint)ConstraintProviderBase.LessThanHugeValue((Parameter)parameter);
        }
    }
}
