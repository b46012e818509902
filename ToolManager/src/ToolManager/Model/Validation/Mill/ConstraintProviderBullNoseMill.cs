using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    /// <summary>
    /// Defines the <see cref="ConstraintProviderBullNoseMill" />.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    internal class ConstraintProviderBullNoseMill : ConstraintProviderCommonDrillMill
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstraintProviderBullNoseMill"/> class.
        /// </summary>
        /// <param name="component">The <see cref="Component"/>.</param>
        public ConstraintProviderBullNoseMill(Component component)
          : base(component)
        {
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="FluteDiameter"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            // Unlike the end mill, the bull-nose corner rules apply with no corner type check.
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double cornerDiam = Parameters.Get<CornerRadius>();
            // A corner radius of 3 requires a flute diameter of at least 6.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerDiam * 2, $"{Resources.CornerRadius} * 2", parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="ShoulderDiameter"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
        {
            foreach (IConstraint constraint in CommonMillShoulderDiameter(parameter))
            {
                yield return constraint;
            }
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="ShaftDiameter"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="CornerRadius"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            // Here GreaterZero is used, not GreaterEqualZero: a corner radius of 0 is rejected,
            // while the end mill accepts 0.
            yield return GreaterZero(parameter);
            // These limits mirror the flute diameter and length rules. R ≤ D/2 pairs with D ≥ 2R,
            // and R ≤ flute length pairs with flute length ≥ R.
            yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<FluteDiameter>() / 2, Resources.HalfOfFluteDiameter, parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<FluteLength>(), Resources.FluteLength, parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="BodyLength"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (IConstraint constraint in CommonMillBodyLength(parameter))
            {
                yield return constraint;
            }
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="ShoulderLength"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (IConstraint constraint in CommonMillShoulderLength(parameter))
            {
                yield return constraint;
            }

            double cornerDiam = Parameters.Get<CornerRadius>();
            // The shoulder length must be at least the corner radius, whatever the flute length
            // is.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerDiam, Resources.CornerRadius, parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="FluteLength"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (IConstraint constraint in CommonMillFluteLength(parameter))
            {
                yield return constraint;
            }

            double cornerDiam = Parameters.Get<CornerRadius>();
            // This is the counterpart of the corner radius limit of at most the flute length.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerDiam, Resources.CornerRadius, parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="TaperAngle"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(TaperAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="TaperLength"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(TaperLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (IConstraint constraint in CommonMillTaperLength(parameter))
            {
                yield return constraint;
            }

            // Both diameters are copied into locals here, so later edits do not change what the
            // predicate compares.
            double shaftDiam = Parameters.Get<ShaftDiameter>();
            double fluteDiam = Parameters.Get<FluteDiameter>();

            string name = string.Format(Resources.XAndYAreEqual, Resources.ShaftDiameter, Resources.FluteDiameter);
            // Exact double comparison: the predicate is false only when shaft and flute diameter
            // are exactly equal.
            NonActiveConstraint nonActiveConstraint = new(() => shaftDiam != fluteDiam, name);

            yield return nonActiveConstraint;
        }
    }
}
