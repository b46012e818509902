/*
 * Supplies validation constraints for countersink components. It mixes simple range checks,
 * drill/mill rules shared through the base class, and limits that tie diameter, lengths and tip
 * angle together through the cone at the tip. Tip-height limits come from the inherited
 * ComputationDictionary entry and are not computed here.
 */
using System;
using System.Collections.Generic;

namespace ToolManager.Model.Validation.Drill
{
	using StaticUnitConverter = global::ToolManager.Helpers.UnitConverter;
	using StaticUnitHelper = global::ToolManager.Helpers.UnitHelper;
	using global::ToolManager.Extensions;
	using global::ToolManager.Helpers;
	using global::ToolManager.Model.Enums;
	using global::ToolManager.Model.Enums.ParameterEnums;
	using global::ToolManager.Model.LibraryItems;
	using global::ToolManager.Model.Parameters;

	internal class ConstraintProviderCountersink : ConstraintProviderCommonDrillMill
	{
		public ConstraintProviderCountersink(Component component)
		: base(component)
		{
		}

		public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			//negative
			yield return ConstraintProviderBase.GreaterZero(parameter);
			//less than tip diameter
			double tipAng = Parameters.Get<TipAngle>();
			// The bound is the base diameter of a cone with this tip angle and a height equal to
			// flute length, 2·tan(angle/2)·length. For example, 90° and length 5 give tan 45° = 1,
			// so the diameter is at most 10.
			double propFluteLength = Parameters.Get<FluteLength>();
			yield return new Constraint(EComparer.LessThanOrEqualTo, Math.Tan(DoubleExtension.ToRad(tipAng / 2)) * propFluteLength * 2, Resources.TipDiameter, parameter);
		}

		public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
		{
			foreach (var cxi in CommonMillShoulderDiameter(parameter)) { yield return cxi; }
		}

		public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			yield return ConstraintProviderBase.GreaterZero(parameter);
		}

		public override IEnumerable<IConstraint> Visit(BodyLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			foreach (var cxi in CommonMillBodyLength(parameter)) { yield return cxi; }
		}

		public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			foreach (var cxi in CommonMillShoulderLength(parameter)) { yield return cxi; }
			//greater than tip length
			double compDictTipHeight = ComputationDictionary["TipHeight"];
			// Shoulder length must at least cover the tip height stored under "TipHeight"; flute
			// length gets the same floor.
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, compDictTipHeight, Resources.TipLength, parameter);
		}

		public override IEnumerable<IConstraint> Visit(FluteLength parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			yield return ConstraintProviderBase.GreaterZero(parameter);
			double compDictTipHeight = ComputationDictionary["TipHeight"];
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, compDictTipHeight, Resources.TipLength, parameter);
		}

		public override IEnumerable<IConstraint> Visit(TipAngle parameter)
		{
			yield return ConstraintProviderBase.LessThanHugeValue(parameter);
			// Both ends are strict, so 0° and 180° themselves fail.
			yield return new Constraint(EComparer.GreaterThan, 0.0, "0°", parameter);
			yield return new Constraint(EComparer.LessThan, 180.0, "180°", parameter);

			double propFluteDiam = Parameters.Get<FluteDiameter>();
			// This inverts the flute-diameter bound but uses shoulder length as the height,
			// 2·atan(D/(2L)) in degrees. For example, diameter 10 and shoulder length 5 give 2·45°
			// = 90° as the smallest allowed angle.
			double propShoulderLength = Parameters.Get<ShoulderLength>();
			//how tip diam will look like if tip angle is less or equal to this value
			double tipAngle = DoubleExtension.ToDeg(Math.Atan(propFluteDiam / (propShoulderLength * 2)) * 2);

			// Only the message text is converted into the interface unit picked from the item's
			// unit system; the compared value stays in the internal unit.
			EUnit euDef = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric))
			  .GetInterfaceUnit(parameter.Measurement);
			string strMinVal = StaticUnitConverter.Convert(tipAngle, StaticUnitHelper.GetInternalUnit(parameter.Measurement), euDef).ToString();
			yield return new Constraint(EComparer.GreaterThanOrEqualTo, tipAngle, strMinVal, parameter);
		}
	}
}
