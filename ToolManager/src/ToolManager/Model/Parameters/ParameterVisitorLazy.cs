/*
 * Implements IParameterVisitor<TRet> with one virtual Visit per parameter class, each of which
 * returns DefaultValue(). A subclass overrides only the Visit overloads for the parameters it
 * handles and inherits the fallback for the rest. Overriding DefaultValue changes that fallback
 * for every unhandled type at once. No state is kept, so one instance can visit any number of
 * parameters in any order.
 */
namespace ToolManager.Model.Parameters;

/// <summary>
/// The class is not abstract, so an instance used directly returns default(TRet) from each Visit
/// overload.
/// </summary>
public class ParameterVisitorLazy<TRet> : IParameterVisitor<TRet>
{
	/// <summary>
	/// Runs afresh on each unhandled visit, so an override that builds a new object returns a
	/// separate instance every time. The base returns default(TRet): null for reference types, 0
	/// for numbers and false for bool. For example, a plain ParameterVisitorLazy&lt;bool&gt;
	/// answers false for every parameter.
	/// </summary>
	protected virtual TRet DefaultValue() { return default; }
	#region Visit
	/// <summary>
	/// The base overloads never read their argument, so a null parameter still yields
	/// DefaultValue().
	/// </summary>
	public virtual TRet Visit(ProfileDistanceEx parameter) { return DefaultValue(); }
	public virtual TRet Visit(ProfileDistanceEy parameter) { return DefaultValue(); }
	/// <summary>
	/// To handle a type, declare override with exactly that parameter type. An overload taking a
	/// base class adds a new method instead of replacing this one.
	/// </summary>
	public virtual TRet Visit(ThreadStandard parameter) { return DefaultValue(); }
	public virtual TRet Visit(EndMillCornerType parameter) { return DefaultValue(); }
	public virtual TRet Visit(CuttingDepthRadialMaximum parameter) { return DefaultValue(); }
	public virtual TRet Visit(AssemblyOrientation parameter) { return DefaultValue(); }
	public virtual TRet Visit(CutterPointIndex parameter) { return DefaultValue(); }
	public virtual TRet Visit(AssemblyType parameter) { return DefaultValue(); }
	public virtual TRet Visit(TopCornerType parameter) { return DefaultValue(); }
	public virtual TRet Visit(CornerType parameter) { return DefaultValue(); }
	public virtual TRet Visit(ChamferType parameter) { return DefaultValue(); }
	/// <summary>
	/// Example: a subclass of ParameterVisitorLazy&lt;bool&gt; that overrides only Visit(Coolant)
	/// to return true yields true for Coolant and false for every other type here.
	/// </summary>
	public virtual TRet Visit(Coolant parameter) { return DefaultValue(); }
	public virtual TRet Visit(DiameterOffset parameter) { return DefaultValue(); }
	public virtual TRet Visit(ItemGuid parameter) { return DefaultValue(); }
	public virtual TRet Visit(Description parameter) { return DefaultValue(); }
	public virtual TRet Visit(Filename parameter) { return DefaultValue(); }
	public virtual TRet Visit(Material parameter) { return DefaultValue(); }
	public virtual TRet Visit(ItemNumber parameter) { return DefaultValue(); }
	/// <summary>
	/// AssemblyNumber and ItemUnitSystem are the two parameters every Component creates in its
	/// constructor.
	/// </summary>
	public virtual TRet Visit(AssemblyNumber parameter) { return DefaultValue(); }
	public virtual TRet Visit(LengthOffset parameter) { return DefaultValue(); }
	public virtual TRet Visit(ItemId parameter) { return DefaultValue(); }
	public virtual TRet Visit(NumberOfTeeth parameter) { return DefaultValue(); }
	/// <summary>
	/// ShoulderLength is declared before FluteLength here, the reverse of ParameterNameSerializer.
	/// Declaration order has no effect on which overload is called.
	/// </summary>
	public virtual TRet Visit(ShoulderLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(FluteLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(ThreadPitch parameter) { return DefaultValue(); }
	public virtual TRet Visit(NumberOfThreadTeeth parameter) { return DefaultValue(); }
	public virtual TRet Visit(TipAngle parameter) { return DefaultValue(); }
	public virtual TRet Visit(TipDiameter parameter) { return DefaultValue(); }
	public virtual TRet Visit(TipLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(TaperAngle parameter) { return DefaultValue(); }
	public virtual TRet Visit(UpperTaperAngle parameter) { return DefaultValue(); }
	public virtual TRet Visit(ReliefTaperAngle parameter) { return DefaultValue(); }
	public virtual TRet Visit(CornerRadius parameter) { return DefaultValue(); }
	public virtual TRet Visit(ProfileRadius parameter) { return DefaultValue(); }
	public virtual TRet Visit(FluteDiameter parameter) { return DefaultValue(); }
	public virtual TRet Visit(ItemUnitSystem parameter) { return DefaultValue(); }
	public virtual TRet Visit(BodyLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(ShaftDiameter parameter) { return DefaultValue(); }
	/// <summary>
	/// TaperLength sits after ShaftDiameter here rather than beside TaperAngle. Its placement does
	/// not change dispatch.
	/// </summary>
	public virtual TRet Visit(TaperLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(HolderSegments parameter) { return DefaultValue(); }
	public virtual TRet Visit(CuttingSegments parameter) { return DefaultValue(); }
	public virtual TRet Visit(ShoulderSegments parameter) { return DefaultValue(); }
	public virtual TRet Visit(ShaftSegments parameter) { return DefaultValue(); }
	public virtual TRet Visit(ChamferDistance parameter) { return DefaultValue(); }
	public virtual TRet Visit(CenterDrillType parameter) { return DefaultValue(); }
	public virtual TRet Visit(BellTaperAngle parameter) { return DefaultValue(); }
	public virtual TRet Visit(BellDiameter parameter) { return DefaultValue(); }
	public virtual TRet Visit(ShoulderDiameter parameter) { return DefaultValue(); }
	public virtual TRet Visit(TopCornerRadius parameter) { return DefaultValue(); }
	public virtual TRet Visit(TopChamferDistance parameter) { return DefaultValue(); }
	public virtual TRet Visit(ClearanceAngleMajor parameter) { return DefaultValue(); }
	public virtual TRet Visit(FixingHoleDiameter parameter) { return DefaultValue(); }
	public virtual TRet Visit(InscribedCircleDiameter parameter) { return DefaultValue(); }
	public virtual TRet Visit(TheoreticalCuttingEdgeLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(ExpectedCuttingEdgeLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(ExpectedInsertDiameter parameter) { return DefaultValue(); }
	public virtual TRet Visit(ExpectedInsertWidth parameter) { return DefaultValue(); }
	public virtual TRet Visit(Thickness parameter) { return DefaultValue(); }
	public virtual TRet Visit(FunctionalLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(FunctionalWidth parameter) { return DefaultValue(); }
	public virtual TRet Visit(HeadLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(HeadWidth parameter) { return DefaultValue(); }
	public virtual TRet Visit(HeadTopAngle parameter) { return DefaultValue(); }
	public virtual TRet Visit(ShankWidth parameter) { return DefaultValue(); }
	public virtual TRet Visit(UpperHeadWidth parameter) { return DefaultValue(); }
	public virtual TRet Visit(PilotLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(PilotDiameter parameter) { return DefaultValue(); }
	public virtual TRet Visit(Orientation parameter) { return DefaultValue(); }
	public virtual TRet Visit(InsertOrientation parameter) { return DefaultValue(); }
	public virtual TRet Visit(TotalLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(InsertWidth parameter) { return DefaultValue(); }
	public virtual TRet Visit(FunctionalWidthSecondary parameter) { return DefaultValue(); }
	/// <summary>
	/// CutterPoint and CutterPointIndex are separate overloads, so handling one does not cover the
	/// other.
	/// </summary>
	public virtual TRet Visit(CutterPoint parameter) { return DefaultValue(); }
	public virtual TRet Visit(CuttingDepthMaximum parameter) { return DefaultValue(); }
	public virtual TRet Visit(InsertLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(CuttingEdgeAngleMajor parameter) { return DefaultValue(); }
	public virtual TRet Visit(CuttingWidth parameter) { return DefaultValue(); }
	public virtual TRet Visit(CuttingDepthMaximumInsert parameter) { return DefaultValue(); }
	public virtual TRet Visit(InsertGaugeLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(ShankLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(ShankDiameter parameter) { return DefaultValue(); }
	public virtual TRet Visit(UsableLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(OverallLength parameter) { return DefaultValue(); }
	public virtual TRet Visit(OverallWidth parameter) { return DefaultValue(); }
	/// <summary>
	/// A subclass that hides one of these with new instead of override is still bypassed when
	/// called through IParameterVisitor&lt;TRet&gt;, which binds to this virtual method.
	/// </summary>
	public virtual TRet Visit(AutoToolLocationX parameter) { return DefaultValue(); }
	public virtual TRet Visit(AutoToolLocationY parameter) { return DefaultValue(); }
	public virtual TRet Visit(AutoToolLocationZ parameter) { return DefaultValue(); }
	public virtual TRet Visit(CutterPointShiftX parameter) { return DefaultValue(); }
	public virtual TRet Visit(MachineViewAngle parameter) { return DefaultValue(); }
	public virtual TRet Visit(MountFile parameter) { return DefaultValue(); }
	public virtual TRet Visit(ToolLocationX parameter) { return DefaultValue(); }
	public virtual TRet Visit(ToolLocationY parameter) { return DefaultValue(); }
	public virtual TRet Visit(ToolLocationZ parameter) { return DefaultValue(); }
	public virtual TRet Visit(MountPositionX parameter) { return DefaultValue(); }
	public virtual TRet Visit(MountPositionY parameter) { return DefaultValue(); }
	public virtual TRet Visit(MountPositionZ parameter) { return DefaultValue(); }
	/// <summary>
	/// LatheHolderSegments has its own Visit, separate from HolderSegments, so a visitor handling
	/// holder segments must override both to cover each.
	/// </summary>
	public virtual TRet Visit(LatheHolderSegments parameter) { return DefaultValue(); }
	#endregion
}
