/*
 * Supplies validation constraints for counterbore components, with one Visit overload per
 * parameter kind. Each overload yields an upper bound and a positive check. The length overloads
 * then add an ordering against another length read from the component's parameters.
 */
using System.Collections.Generic;

namespace ToolManager.Model.Validation.Drill
{
	using global::ToolManager.Model.Enums;
	using global::ToolManager.Model.LibraryItems;
	using global::ToolManager.Model.Parameters;

	internal class ConstraintProviderCounterbore : ConstraintProviderBase
	{
		public ConstraintProviderCounterbore(Component component)
		: base(component)
		{
		}

		/// <summary>
		/// Results are yielded lazily, so each constraint is built only when the caller enumerates
		/// that far.
		/// </summary>
		public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			//negative
			yield return ConstraintProviderBase.GreaterZero(parameter);
		}

		public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			yield return ConstraintProviderBase.GreaterZero(parameter);
		}

		public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			yield return ConstraintProviderBase.GreaterZero(parameter);
			// The three length rules keep shoulder length and flute length both below body length;
			// shoulder and flute length are not compared with each other.
			var prop = Parameters.Get<BodyLength>();
			yield return new Constraint(EComparer.LessThan, prop, Resources.BodyLength, parameter);
		}

		public override IEnumerable<IConstraint> Visit(BodyLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			yield return ConstraintProviderBase.GreaterZero(parameter);
			var prop = Parameters.Get<FluteLength>();
			yield return new Constraint(EComparer.GreaterThan, prop, Resources.FluteLength, parameter);
		}

		public override IEnumerable<IConstraint> Visit(FluteLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			yield return ConstraintProviderBase.GreaterZero(parameter);
			var propBodyLength = Parameters.Get<BodyLength>();
			yield return new Constraint(EComparer.LessThan, propBodyLength, Resources.BodyLength, parameter);
		}
	}
}
