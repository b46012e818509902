using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    /// <summary>
    /// Defines the <see cref="ConstraintProviderLensForm" />.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    internal class ConstraintProviderLensForm : ConstraintProviderCircleSegmentEndMill
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstraintProviderLensForm"/> class.
        /// </summary>
        /// <param name="component">The <see cref="Component"/>.</param>
        public ConstraintProviderLensForm(Component component)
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
            double tipDiameter = Parameters.Get<TipDiameter>();

            // The flute diameter must hold two corner radii plus the tip diameter: corner radius 2
            // and tip 3 require at least 7. With a tip of 0 this is the oval form rule.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerDiam * 2 + tipDiameter, $"2 * {Resources.CornerRadius} + {Resources.TipDiameter}", parameter);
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
            // Strictly below half the flute diameter, as for the oval form, so equality fails.
            yield return new Constraint(EComparer.LessThan, Parameters.Get<FluteDiameter>() / 2, Resources.HalfOfFluteDiameter, parameter);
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
            // The lens form reads "CornerEndY" for the segment top, where the oval form reads
            // "ProfileEndY". Both use the same message label.
            double cornerEndY = ComputationDictionary.Invoke("CornerEndY");
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerDiam, Resources.CornerRadius, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerEndY, Resources.TopOfCircleSegment, parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="TipDiameter"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(TipDiameter parameter)
        {
            // Only general bounds here. The tip diameter is limited from the flute diameter side
            // through 2 * corner radius + tip.
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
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

            double fluteDiameter = Parameters.Get<FluteDiameter>();
            // Profile radius must be at least half the flute diameter: 5 or more for a flute
            // diameter of 10.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, fluteDiameter / 2, Resources.HalfOfFluteDiameter, parameter);
        }
    }
}
