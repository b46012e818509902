/*
 * Builds the validation constraints for the parameters of a slot mill, with one visitor override
 * per parameter type. Each override is a lazy iterator that reads sibling values through
 * Parameters.Get and yields Constraint bounds, plus NonActiveConstraint entries whose predicate
 * depends on a corner type. Diameters are capped by one another. Flute and shoulder lengths must
 * cover the bottom and top corner sizes combined, and each corner size is capped by the flute
 * length minus the other end's size. Where a bound is computed, the comparison uses the
 * internal-unit value and the label shows it converted to the item's interface unit.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using static ToolManager.Helpers.ItemEditorContext;

namespace ToolManager.Model.Validation.Mill
{
  internal class ConstraintProviderSlotMill : ConstraintProviderBase
  {
    #region ctor

    /// <summary>
    /// Takes no state of its own; the component goes straight to the base provider.
    /// </summary>
    public ConstraintProviderSlotMill(Component component) : base(component)
    {
    }

    #endregion

    #region Overrides

    /// <summary>
    /// The shoulder diameter must be positive and may not exceed either the shaft diameter or the
    /// flute diameter.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);

      var shaftDiam = Parameters.Get<ShaftDiameter>();
      yield return new Constraint(EComparer.LessThanOrEqualTo, shaftDiam, Resources.ShaftDiameter, parameter);

      var fluteDiam = Parameters.Get<FluteDiameter>();
      yield return new Constraint(EComparer.LessThanOrEqualTo, fluteDiam, Resources.FluteDiameter, parameter);
    }

    /// <summary>
    /// Zero is allowed here, unlike the diameters, which must be greater than zero.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(TaperLength parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterEqualZero(parameter);
      var shaftDiam = Parameters.Get<ShaftDiameter>();
      var fluteDiam = Parameters.Get<ShoulderDiameter>();
      var text = string.Format(Resources.XAndYAreEqual, Resources.ShaftDiameter, Resources.ShoulderDiameter);
      // The predicate is true only when the shaft and shoulder diameters differ; the text states
      // the opposite case, where they are equal. The comparison is exact, with no tolerance.
      yield return new NonActiveConstraint(() => shaftDiam != fluteDiam, text);
    }

    public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);
    }

    /// <summary>
    /// The body length must cover the flute length and also the shoulder and taper lengths
    /// together.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(BodyLength parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);

      var fluteLength = Parameters.Get<FluteLength>();
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, fluteLength, Resources.FluteLength, parameter);

      var shoulderLength = Parameters.Get<ShoulderLength>();
      var taperLength = Parameters.Get<TaperLength>();
      // Rounding to three decimals keeps the bound and its label in step, e.g. shoulder 12.3456
      // plus taper 2 gives 14.346.
      var totalShoulderLength = (shoulderLength + taperLength).Round(3);

      EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
      // The bound stays in internal units for the comparison; only the label is converted to the
      // interface unit and rounded again.
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, totalShoulderLength, totalShoulderLength.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).Round(3).ToString(), parameter);
    }

    /// <summary>
    /// The bottom corner radius only applies to a Round corner type; for Chamfer the caller gets
    /// just the non-active entry.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
    {
      var cornerType = Parameters.Get<CornerType>(EUnitSystem.Metric);
      var text = string.Format(Resources.XIsY, Resources.CornerType, Resources.Chamfer);
      yield return new NonActiveConstraint(() => cornerType == ECornerType.Round, text);
      // Because this is an iterator, enumeration stops here after the first entry, so none of the
      // later parameter reads run.
      if (cornerType == ECornerType.Chamfer) yield break;

      yield return LessThanHugeValue(parameter);
      var fluteRadius = Parameters.Get<FluteDiameter>() / 2.0;
      var fluteLength = Parameters.Get<FluteLength>();
      var chamferDistance = Parameters.Get<TopChamferDistance>();
      var cornerRadius = Parameters.Get<TopCornerRadius>();
      var topCornerType = Parameters.Get<TopCornerType>(EUnitSystem.Metric);
      // The room left for this corner is the flute length minus whatever the top corner takes: its
      // radius if Round, otherwise its chamfer distance. With flute length 10 and a round top
      // radius of 2, the maximum is 8.
      var maxVal = fluteLength - (topCornerType == ECornerType.Round ? cornerRadius : chamferDistance);

      // No upper bound is produced when the top corner already uses the whole flute length or
      // more, so a zero or negative limit never reaches the comparison.
      if (maxVal > 0)
      {
        var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
        yield return new Constraint(EComparer.LessThanOrEqualTo, maxVal,
          UnitConverter.Convert(maxVal, parameter.Measurement.GetInternalUnit(), unit).ToString(), parameter);
      }

      // Independent of the length bound, the radius may not exceed half the flute diameter, e.g. 3
      // for a 6 diameter.
      yield return new Constraint(EComparer.LessThanOrEqualTo, fluteRadius, Resources.HalfOfFluteDiameter, parameter);
      yield return GreaterEqualZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(FluteLength parameter)
    {
      yield return LessThanHugeValue(parameter);
      var cornerRadius = Parameters.Get<CornerRadius>();
      var chamferDistance = Parameters.Get<ChamferDistance>();
      var cornerType = Parameters.Get<CornerType>(EUnitSystem.Metric);
      var topCornerRadius = Parameters.Get<TopCornerRadius>();
      var topChamferDistance = Parameters.Get<TopChamferDistance>();
      var topCornerType = Parameters.Get<TopCornerType>(EUnitSystem.Metric);
      // The minimum is the bottom corner size plus the top corner size, each picked by its own
      // corner type. A round bottom radius of 1 and a chamfered top of 0.5 give 1.5.
      var minVal = (cornerType == ECornerType.Round ? cornerRadius : chamferDistance)
                   + (topCornerType == ECornerType.Round ? topCornerRadius : topChamferDistance);

      // The interface unit comes from the item's unit system and is read through the lambda, so it
      // reflects the value at the time of enumeration.
      var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, minVal,
        UnitConverter.Convert(minVal, parameter.Measurement.GetInternalUnit(), unit).ToString(), parameter);
    }

    /// <summary>
    /// Uses the same combined corner minimum as the flute length, so both lengths must leave room
    /// for both corners.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
    {
      yield return LessThanHugeValue(parameter);
      var cornerRadius = Parameters.Get<CornerRadius>();
      var chamferDistance = Parameters.Get<ChamferDistance>();
      var cornerType = Parameters.Get<CornerType>(EUnitSystem.Metric);
      var topCornerRadius = Parameters.Get<TopCornerRadius>();
      var topChamferDistance = Parameters.Get<TopChamferDistance>();
      var topCornerType = Parameters.Get<TopCornerType>(EUnitSystem.Metric);
      var minVal = (cornerType == ECornerType.Round ? cornerRadius : chamferDistance)
                   + (topCornerType == ECornerType.Round ? topCornerRadius : topChamferDistance);
      var unit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, minVal,
        UnitConverter.Convert(minVal, parameter.Measurement.GetInternalUnit(), unit).ToString(), parameter);
    }

    /// <summary>
    /// Mirror of the corner radius rules for a chamfered bottom corner: it is active only when the
    /// corner type is Chamfer, and a Round type ends the sequence.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(ChamferDistance parameter)
    {
      var cornerType = Parameters.Get<CornerType>(EUnitSystem.Metric);
      var text = string.Format(Resources.XIsY, Resources.CornerType, Resources.Round);
      yield return new NonActiveConstraint(() => cornerType == ECornerType.Chamfer, text);
      if (cornerType == ECornerType.Round) yield break;

      yield return LessThanHugeValue(parameter);
      yield return GreaterEqualZero(parameter);
      var fluteRadius = Parameters.Get<FluteDiameter>() / 2.0;
      var fluteLength = Parameters.Get<FluteLength>();
      var chamferDistance = Parameters.Get<TopChamferDistance>();
      var cornerRadius = Parameters.Get<TopCornerRadius>();
      var topCornerType = Parameters.Get<TopCornerType>(EUnitSystem.Metric);
      // As for the radius, the cap is the flute length minus the top corner's size. It is only
      // applied when positive, and half the flute diameter caps it as well.
      var maxVal = fluteLength - (topCornerType == ECornerType.Round ? cornerRadius : chamferDistance);
      EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
      if (maxVal > 0) yield return new Constraint(EComparer.LessThanOrEqualTo, maxVal, maxVal.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).ToString(), parameter);
      yield return new Constraint(EComparer.LessThanOrEqualTo, fluteRadius, Resources.HalfOfFluteDiameter, parameter);
    }

    /// <summary>
    /// Top corner counterpart: it is governed by the top corner type and stops after the non-active
    /// entry when that type is Chamfer.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(TopCornerRadius parameter)
    {
      var topCornerType = Parameters.Get<TopCornerType>(EUnitSystem.Metric);
      var text = string.Format(Resources.XIsY, Resources.CornerType, Resources.Chamfer);
      yield return new NonActiveConstraint(() => topCornerType == ECornerType.Round, text);
      if (topCornerType == ECornerType.Chamfer) yield break;

      yield return LessThanHugeValue(parameter);
      var fluteRadius = Parameters.Get<FluteDiameter>() / 2.0;
      var fluteLength = Parameters.Get<FluteLength>();
      var chamferDistance = Parameters.Get<ChamferDistance>();
      var cornerRadius = Parameters.Get<CornerRadius>();
      var cornerType = Parameters.Get<CornerType>(EUnitSystem.Metric);
      // Here the roles swap: the flute length is reduced by the bottom corner's radius or chamfer
      // distance, chosen by the bottom corner type.
      var maxVal = fluteLength - (cornerType == ECornerType.Round ? cornerRadius : chamferDistance);

      EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
      if (maxVal > 0) yield return new Constraint(EComparer.LessThanOrEqualTo, maxVal, maxVal.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).ToString(), parameter);
      yield return new Constraint(EComparer.LessThanOrEqualTo, fluteRadius, Resources.HalfOfFluteDiameter, parameter);
      yield return GreaterEqualZero(parameter);
    }

    /// <summary>
    /// Top chamfer counterpart: it is active only when the top corner type is Chamfer and yields
    /// nothing further for Round.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(TopChamferDistance parameter)
    {
      var topCornerType = Parameters.Get<TopCornerType>(EUnitSystem.Metric);
      var text = string.Format(Resources.XIsY, Resources.CornerType, Resources.Round);
      yield return new NonActiveConstraint(() => topCornerType == ECornerType.Chamfer, text);
      if (topCornerType == ECornerType.Round) yield break;

      yield return LessThanHugeValue(parameter);
      var fluteRadius = Parameters.Get<FluteDiameter>() / 2.0;
      var fluteLength = Parameters.Get<FluteLength>();
      var chamferDistance = Parameters.Get<ChamferDistance>();
      var cornerRadius = Parameters.Get<CornerRadius>();
      var cornerType = Parameters.Get<CornerType>(EUnitSystem.Metric);
      // Same bottom-corner reduction as for the top radius. For a flute length of 8 with a bottom
      // chamfer of 1.5, the top chamfer may be at most 6.5.
      var maxVal = fluteLength - (cornerType == ECornerType.Round ? cornerRadius : chamferDistance);

      EUnit currentUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
      if (maxVal > 0) yield return new Constraint(EComparer.LessThanOrEqualTo, maxVal, maxVal.Convert(parameter.Measurement.GetInternalUnit(), currentUnit).ToString(), parameter);
      yield return new Constraint(EComparer.LessThanOrEqualTo, fluteRadius, Resources.HalfOfFluteDiameter, parameter);
      yield return GreaterEqualZero(parameter);
    }

    #endregion
  }
}
