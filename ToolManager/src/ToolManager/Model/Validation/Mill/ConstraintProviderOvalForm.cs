using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    /// <summary>
    /// Defines the <see cref="ConstraintProviderOvalForm"/> class.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    internal class ConstraintProviderOvalForm : ConstraintProviderCircleSegmentEndMill
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstraintProviderOvalForm"/> class.
        /// </summary>
        /// <param name="component">The <see cref="Component"/>.</param>
        public ConstraintProviderOvalForm(Component component)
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
            // Parameters without an override here get their rules from
            // ConstraintProviderCircleSegmentEndMill.
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double shoulderDiameter = Parameters.Get<ShoulderDiameter>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shoulderDiameter, Resources.ShoulderDiameter, parameter);

            double cornerDiam = Parameters.Get<CornerRadius>();
            // Flute diameter must cover both the shoulder diameter and twice the corner radius: a
            // corner radius of 2.5 requires at least 5.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerDiam * 2, $"2 * {Resources.CornerRadius}", parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="CornerRadius"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            // Inclusive bound: with flute diameter 10, a radius of 5 passes here, as the Bull end
            // mill accepts it.
            yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<FluteDiameter>() / 2, Resources.HalfOfFluteDiameter, parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<FluteLength>(), Resources.FluteLength, parameter);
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

            // The flute length must also reach the computed "ProfileEndY" value, which is labelled
            // as the top of the circle segment.
            double cornerEndY = ComputationDictionary.Invoke("ProfileEndY");
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerDiam, Resources.CornerRadius, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerEndY, Resources.TopOfCircleSegment, parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="ProfileRadius"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(ProfileRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // Profile radius must be at least half the flute diameter: 6 or more for a flute
            // diameter of 12.
            double fluteDiameter = Parameters.Get<FluteDiameter>();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, fluteDiameter / 2, Resources.HalfOfFluteDiameter, parameter);
        }
    }
}
