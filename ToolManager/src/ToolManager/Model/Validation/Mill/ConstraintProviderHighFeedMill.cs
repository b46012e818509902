using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    /// <summary>
    /// Defines the <see cref="ConstraintProviderHighFeedMill"/> class.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    internal class ConstraintProviderHighFeedMill : ConstraintProviderCommonDrillMill
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstraintProviderHighFeedMill"/> class.
        /// </summary>
        /// <param name="component">The <see cref="Component"/>.</param>
        public ConstraintProviderHighFeedMill(Component component)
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
            // Flute diameter must be positive and at least the shoulder diameter.
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double shoulderDiameter = Parameters.Get<ShoulderDiameter>();

            // A shoulder diameter of 12 requires a flute diameter of 12 or more.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shoulderDiameter, Resources.ShoulderDiameter, parameter);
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

            // The minimum shoulder length comes from the computed "h8" value, which is labelled as
            // the relief triangle height in the message.
            double h8 = ComputationDictionary.Invoke("h8");
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, h8, Resources.HeightOfReliefTriangle, parameter);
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
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="ShoulderDiameter"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // The upper bound is twice the computed "w7" value: for w7 = 4 the shoulder diameter
            // may be at most 8.
            double w7 = ComputationDictionary.Invoke("w7");
            yield return new Constraint(EComparer.LessThanOrEqualTo, 2 * w7, Resources.WidthOfReliefTriangle, parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="CornerRadius"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            // On this tool the corner radius gets only the general bounds, with no tie to flute
            // diameter or lengths.
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="TopCornerRadius"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(TopCornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="ReliefTaperAngle"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(ReliefTaperAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            // Together with the zero check, this keeps the angle within 0° to 90°, with both ends
            // allowed.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 0, "0°", parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="UpperTaperAngle"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(UpperTaperAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
            // This is a strict lower bound: 0° is rejected here even though it passes
            // GreaterEqualZero. The accepted range is above 0° up to and including 90°.
            yield return new Constraint(EComparer.GreaterThan, 0, "0°", parameter);
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="TipDiameter"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(TipDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            double shoulderDiameter = Parameters.Get<ShoulderDiameter>();
            // The computed value is doubled to give the diameter limit: 3.2 gives 6.4.
            double tipMax = ComputationDictionary.Invoke("tipMax") * 2;
            // The same rounded value is used for the comparison and for the message, so the shown
            // number matches the checked limit.
            double tipC = RoundAwayZero(tipMax, 5);
            // Only the message number is converted, from the internal unit to the interface unit
            // of the item's unit system, with Metric passed as the fallback. The comparison uses
            // the internal-unit value.
            EUnit unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(ParameterEnums.EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
            yield return new Constraint(EComparer.LessThanOrEqualTo, tipC, UnitConverter.Convert(tipC, UnitHelper.GetInternalUnit(parameter.Measurement), unit).ToString(), parameter);
        }
    }
}
