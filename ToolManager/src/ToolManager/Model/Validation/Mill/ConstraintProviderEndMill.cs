/*
 * Supplies the validation constraints for each end mill parameter through one Visit overload per
 * parameter type; each overload is an iterator that yields bounds built from the component's other
 * parameter values. Most overloads start with the inherited huge-value and sign checks, then add
 * the shared mill rules from the base class, and finally the cross-parameter bounds for this tool.
 * The end mill corner type decides which corner bounds apply: Bull adds corner radius limits,
 * Chamfer adds a chamfer distance limit, and the other types add none. Because the bodies are
 * iterators, parameter values are read only when a caller enumerates the result.
 */
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    /// <summary>
    /// Defines the <see cref="ConstraintProviderEndMill"/> class.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    internal class ConstraintProviderEndMill : ConstraintProviderCommonDrillMill
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstraintProviderEndMill"/> class.
        /// </summary>
        /// <param name="component">The <see cref="Component"/>.</param>
        public ConstraintProviderEndMill(Component component)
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

            // Corner radius is read for every corner type but is used only for a Bull corner. For
            // example, a radius of 3 requires a flute diameter of at least 6.
            double cornerDiam = Parameters.Get<CornerRadius>();

            if (Parameters.GetParameter<EndMillCornerType>().Value == ParameterEnums.EEndMillCornerType.Bull)
            {
                yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerDiam * 2, $"{Resources.CornerRadius} * 2", parameter);
            }
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="ShoulderDiameter"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
        {
            // Yields exactly what the shared mill shoulder rule yields, with no end mill specific
            // bounds added.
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
            // GreaterZero rejects a shaft diameter of 0, while the angle and corner checks below
            // use GreaterEqualZero and accept it.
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
            // A radius of 0 passes here, so a corner with no rounding is not rejected by this
            // check.
            yield return GreaterEqualZero(parameter);

            EndMillCornerType cornerType = Parameters.GetParameter<EndMillCornerType>();

            string name = string.Format(Resources.XIsY, Resources.CornerType, cornerType.ValueName);
            // The lambda captures the cornerType object, so it reads Value each time it is invoked
            // rather than when it is built. The name text embeds the corner type's display name at
            // the moment Visit runs.
            NonActiveConstraint nonActiveConstraint = new(() => cornerType.Value == ParameterEnums.EEndMillCornerType.Bull, name);
            yield return nonActiveConstraint;

            // Only Bull adds limits. With flute diameter 10 and flute length 4, the radius must be
            // at most 5 and at most 4, so 4 is the effective cap. Ball, Chamfer, Flat and any
            // other value yield nothing more.
            switch (cornerType.Value)
            {
                case ParameterEnums.EEndMillCornerType.Bull:
                    yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<FluteDiameter>() / 2, Resources.HalfOfFluteDiameter, parameter);
                    yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<FluteLength>(), Resources.FluteLength, parameter);
                    break;

                case ParameterEnums.EEndMillCornerType.Ball:
                case ParameterEnums.EEndMillCornerType.Chamfer:
                case ParameterEnums.EEndMillCornerType.Flat:
                default:
                    break;
            }
        }

        /// <summary>
        /// The Visit.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="ChamferDistance"/>.</param>
        /// <returns>The <see cref="IEnumerable{IConstraint}"/>.</returns>
        public override IEnumerable<IConstraint> Visit(ChamferDistance parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            EndMillCornerType cornerType = Parameters.GetParameter<EndMillCornerType>();

            string name = string.Format(Resources.XIsY, Resources.CornerType, cornerType.ValueName);
            // This follows the corner radius pattern but is keyed to Chamfer, so the chamfer
            // distance is tied to the chamfer corner type.
            NonActiveConstraint nonActiveConstraint = new(() => cornerType.Value == ParameterEnums.EEndMillCornerType.Chamfer, name);
            yield return nonActiveConstraint;

            switch (cornerType.Value)
            {
                case ParameterEnums.EEndMillCornerType.Chamfer:
                    // For example, a flute diameter of 8 caps the chamfer distance at 4. Other
                    // corner types put no upper limit on it beyond the huge value.
                    yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<FluteDiameter>() / 2, Resources.HalfOfFluteDiameter, parameter);
                    break;

                case ParameterEnums.EEndMillCornerType.Ball:
                case ParameterEnums.EEndMillCornerType.Bull:
                case ParameterEnums.EEndMillCornerType.Flat:
                default:
                    break;
            }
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

            // This bound ignores the corner type and uses whatever CornerRadius holds. A radius of
            // 2 means the shoulder length must be at least 2.
            double cornerDiam = Parameters.Get<CornerRadius>();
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

            // This mirrors the shoulder length rule: the flute length may not be shorter than the
            // corner radius, whatever the corner type.
            double cornerDiam = Parameters.Get<CornerRadius>();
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
            // A taper angle of 0 is accepted, unlike the diameters, which must be strictly
            // positive.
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

            // Both diameters are copied into locals once, when enumeration reaches this point, and
            // the lambda captures those copies, so later edits to either parameter do not affect
            // it. The comparison is exact double inequality, so 6.0 and 6.0000001 count as
            // different.
            double shaftDiam = Parameters.Get<ShaftDiameter>();
            double fluteDiam = Parameters.Get<FluteDiameter>();

            string name = string.Format(Resources.XAndYAreEqual, Resources.ShaftDiameter, Resources.FluteDiameter);
            NonActiveConstraint nonActiveConstraint = new(() => shaftDiam != fluteDiam, name);

            yield return nonActiveConstraint;
        }
    }
}
