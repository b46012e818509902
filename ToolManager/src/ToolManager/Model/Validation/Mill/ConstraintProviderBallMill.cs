using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    /// <summary>
    /// Defines the <see cref="ConstraintProviderBallMill"/> class.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    internal class ConstraintProviderBallMill : ConstraintProviderCommonDrillMill
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstraintProviderBallMill"/> class.
        /// </summary>
        /// <param name="component">The <see cref="Component"/>.</param>
        public ConstraintProviderBallMill(Component component)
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
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double fluteLength = Parameters.Get<FluteLength>();

            // Flute diameter may be at most twice the flute length: a flute length of 4 allows up
            // to 8. This is the same relation as the flute length check, seen from the diameter
            // side.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 2 * fluteLength, $"{Resources.FluteLength} * 2", parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="ShoulderDiameter"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
        {
            // All shoulder diameter rules come from the shared helper; there is no ball-specific
            // limit.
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

            double fluteDiameter = Parameters.Get<FluteDiameter>();
            // Shoulder length must be at least half the flute diameter: 4 for a flute diameter of
            // 8.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, fluteDiameter / 2, Resources.HalfOfFluteDiameter, parameter);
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

            double fluteDiameter = Parameters.Get<FluteDiameter>();
            // Flute length ≥ D/2 is the same condition as D ≤ 2 × flute length, so a conflict
            // shows on whichever of the two is validated.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, fluteDiameter / 2, Resources.HalfOfFluteDiameter, parameter);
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

            // Both diameters are copied into locals, so the predicate compares the values read
            // here.
            double shaftDiam = Parameters.Get<ShaftDiameter>();
            double fluteDiam = Parameters.Get<FluteDiameter>();

            string name = string.Format(Resources.XAndYAreEqual, Resources.ShaftDiameter, Resources.FluteDiameter);
            // The predicate is false only when the two doubles are exactly equal.
            NonActiveConstraint nonActiveConstraint = new(() => shaftDiam != fluteDiam, name);

            yield return nonActiveConstraint;
        }
    }
}
