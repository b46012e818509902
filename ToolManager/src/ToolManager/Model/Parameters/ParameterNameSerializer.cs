/*
 * Maps each parameter class to a fixed string name through Serialize overloads, one per class. The
 * argument only selects the overload and is never read. The result therefore depends on the static
 * type of the expression passed in, not the object's runtime type, and a typed null gives the same
 * string. Each returned string spells its class name exactly.
 */
namespace ToolManager.Model.Parameters;

/// <summary>
/// Static with no fields, so calls share no state and need no set-up or call order.
/// </summary>
public static class ParameterNameSerializer
{
	/// <summary>
	/// Returns a literal rather than nameof, so renaming the ProfileDistanceEx class in code leaves
	/// this returned string unchanged.
	/// </summary>
	public static string Serialize(ProfileDistanceEx parameter)
	{
		return "ProfileDistanceEx";
	}

	/// <summary>
	/// Differs from the ProfileDistanceEx overload only in the final letter, so an argument of the
	/// wrong one of these two types yields the other name without any error.
	/// </summary>
	public static string Serialize(ProfileDistanceEy parameter)
	{
		return "ProfileDistanceEy";
	}

	/// <summary>
	/// An argument typed as a shared base class matches none of these overloads, so such a call
	/// fails to compile rather than falling back to some default name.
	/// </summary>
	public static string Serialize(ThreadStandard parameter)
	{
		return "ThreadStandard";
	}

	public static string Serialize(EndMillCornerType parameter)
	{
		return "EndMillCornerType";
	}

	/// <summary>
	/// CuttingDepthRadialMaximum, CuttingDepthMaximum and CuttingDepthMaximumInsert are three
	/// separate classes, and each overload returns its own class name.
	/// </summary>
	public static string Serialize(CuttingDepthRadialMaximum parameter)
	{
		return "CuttingDepthRadialMaximum";
	}

	/// <summary>
	/// AssemblyOrientation, Orientation and InsertOrientation are separate overloads with distinct
	/// names, so the three never share a serialized name.
	/// </summary>
	public static string Serialize(AssemblyOrientation parameter)
	{
		return "AssemblyOrientation";
	}

	/// <summary>
	/// Distinct from the CutterPoint overload further down; the two names differ by the Index
	/// suffix only.
	/// </summary>
	public static string Serialize(CutterPointIndex parameter)
	{
		return "CutterPointIndex";
	}

	public static string Serialize(AssemblyType parameter)
	{
		return "AssemblyType";
	}

	/// <summary>
	/// TopCornerType, CornerType and EndMillCornerType each have their own overload and return
	/// different strings.
	/// </summary>
	public static string Serialize(TopCornerType parameter)
	{
		return "TopCornerType";
	}

	public static string Serialize(CornerType parameter)
	{
		return "CornerType";
	}

	public static string Serialize(ChamferType parameter)
	{
		return "ChamferType";
	}

	public static string Serialize(Coolant parameter)
	{
		return "Coolant";
	}

	public static string Serialize(DiameterOffset parameter)
	{
		return "DiameterOffset";
	}

	/// <summary>
	/// ItemGuid and ItemId are separate classes with separate names here.
	/// </summary>
	public static string Serialize(ItemGuid parameter)
	{
		return "ItemGuid";
	}

	public static string Serialize(Description parameter)
	{
		return "Description";
	}

	public static string Serialize(Filename parameter)
	{
		return "Filename";
	}

	public static string Serialize(Material parameter)
	{
		return "Material";
	}

	public static string Serialize(ItemNumber parameter)
	{
		return "ItemNumber";
	}

	/// <summary>
	/// Component's constructor creates an AssemblyNumber parameter on every component, and this
	/// overload gives that parameter's name.
	/// </summary>
	public static string Serialize(AssemblyNumber parameter)
	{
		return "AssemblyNumber";
	}

	public static string Serialize(LengthOffset parameter)
	{
		return "LengthOffset";
	}

	public static string Serialize(ItemId parameter)
	{
		return "ItemId";
	}

	public static string Serialize(NumberOfTeeth parameter)
	{
		return "NumberOfTeeth";
	}

	public static string Serialize(FluteLength parameter)
	{
		return "FluteLength";
	}

	public static string Serialize(ShoulderLength parameter)
	{
		return "ShoulderLength";
	}

	public static string Serialize(ThreadPitch parameter)
	{
		return "ThreadPitch";
	}

	public static string Serialize(NumberOfThreadTeeth parameter)
	{
		return "NumberOfThreadTeeth";
	}

	public static string Serialize(TipAngle parameter)
	{
		return "TipAngle";
	}

	public static string Serialize(TipDiameter parameter)
	{
		return "TipDiameter";
	}

	public static string Serialize(TipLength parameter)
	{
		return "TipLength";
	}

	public static string Serialize(TaperAngle parameter)
	{
		return "TaperAngle";
	}

	public static string Serialize(UpperTaperAngle parameter)
	{
		return "UpperTaperAngle";
	}

	public static string Serialize(ReliefTaperAngle parameter)
	{
		return "ReliefTaperAngle";
	}

	public static string Serialize(TaperLength parameter)
	{
		return "TaperLength";
	}

	public static string Serialize(CornerRadius parameter)
	{
		return "CornerRadius";
	}

	public static string Serialize(ProfileRadius parameter)
	{
		return "ProfileRadius";
	}

	public static string Serialize(FluteDiameter parameter)
	{
		return "FluteDiameter";
	}

	/// <summary>
	/// Component's constructor also creates an ItemUnitSystem parameter on every component; this is
	/// its name.
	/// </summary>
	public static string Serialize(ItemUnitSystem parameter)
	{
		return "ItemUnitSystem";
	}

	public static string Serialize(BodyLength parameter)
	{
		return "BodyLength";
	}

	public static string Serialize(ShaftDiameter parameter)
	{
		return "ShaftDiameter";
	}

	/// <summary>
	/// HolderSegments, CuttingSegments, ShoulderSegments, ShaftSegments and LatheHolderSegments at
	/// the end each return a separate name, so HolderSegments and LatheHolderSegments never share
	/// one.
	/// </summary>
	public static string Serialize(HolderSegments parameter)
	{
		return "HolderSegments";
	}

	public static string Serialize(CuttingSegments parameter)
	{
		return "CuttingSegments";
	}

	public static string Serialize(ShoulderSegments parameter)
	{
		return "ShoulderSegments";
	}

	public static string Serialize(ShaftSegments parameter)
	{
		return "ShaftSegments";
	}

	public static string Serialize(ChamferDistance parameter)
	{
		return "ChamferDistance";
	}

	public static string Serialize(CenterDrillType parameter)
	{
		return "CenterDrillType";
	}

	public static string Serialize(BellTaperAngle parameter)
	{
		return "BellTaperAngle";
	}

	public static string Serialize(BellDiameter parameter)
	{
		return "BellDiameter";
	}

	public static string Serialize(ShoulderDiameter parameter)
	{
		return "ShoulderDiameter";
	}

	public static string Serialize(TopCornerRadius parameter)
	{
		return "TopCornerRadius";
	}

	public static string Serialize(TopChamferDistance parameter)
	{
		return "TopChamferDistance";
	}

	public static string Serialize(ClearanceAngleMajor parameter)
	{
		return "ClearanceAngleMajor";
	}

	public static string Serialize(FixingHoleDiameter parameter)
	{
		return "FixingHoleDiameter";
	}

	public static string Serialize(InscribedCircleDiameter parameter)
	{
		return "InscribedCircleDiameter";
	}

	/// <summary>
	/// TheoreticalCuttingEdgeLength and ExpectedCuttingEdgeLength are separate overloads with names
	/// that differ only in their first word.
	/// </summary>
	public static string Serialize(TheoreticalCuttingEdgeLength parameter)
	{
		return "TheoreticalCuttingEdgeLength";
	}

	public static string Serialize(ExpectedCuttingEdgeLength parameter)
	{
		return "ExpectedCuttingEdgeLength";
	}

	public static string Serialize(ExpectedInsertDiameter parameter)
	{
		return "ExpectedInsertDiameter";
	}

	public static string Serialize(ExpectedInsertWidth parameter)
	{
		return "ExpectedInsertWidth";
	}

	public static string Serialize(Thickness parameter)
	{
		return "Thickness";
	}

	public static string Serialize(FunctionalLength parameter)
	{
		return "FunctionalLength";
	}

	public static string Serialize(FunctionalWidth parameter)
	{
		return "FunctionalWidth";
	}

	public static string Serialize(HeadLength parameter)
	{
		return "HeadLength";
	}

	public static string Serialize(HeadWidth parameter)
	{
		return "HeadWidth";
	}

	public static string Serialize(HeadTopAngle parameter)
	{
		return "HeadTopAngle";
	}

	public static string Serialize(ShankWidth parameter)
	{
		return "ShankWidth";
	}

	public static string Serialize(UpperHeadWidth parameter)
	{
		return "UpperHeadWidth";
	}

	public static string Serialize(PilotLength parameter)
	{
		return "PilotLength";
	}

	public static string Serialize(PilotDiameter parameter)
	{
		return "PilotDiameter";
	}

	public static string Serialize(Orientation parameter)
	{
		return "Orientation";
	}

	public static string Serialize(InsertOrientation parameter)
	{
		return "InsertOrientation";
	}

	public static string Serialize(TotalLength parameter)
	{
		return "TotalLength";
	}

	public static string Serialize(InsertWidth parameter)
	{
		return "InsertWidth";
	}

	/// <summary>
	/// FunctionalWidthSecondary returns its own name, separate from the FunctionalWidth overload
	/// above.
	/// </summary>
	public static string Serialize(FunctionalWidthSecondary parameter)
	{
		return "FunctionalWidthSecondary";
	}

	public static string Serialize(CutterPoint parameter)
	{
		return "CutterPoint";
	}

	public static string Serialize(CuttingDepthMaximum parameter)
	{
		return "CuttingDepthMaximum";
	}

	public static string Serialize(InsertLength parameter)
	{
		return "InsertLength";
	}

	public static string Serialize(CuttingEdgeAngleMajor parameter)
	{
		return "CuttingEdgeAngleMajor";
	}

	public static string Serialize(CuttingWidth parameter)
	{
		return "CuttingWidth";
	}

	public static string Serialize(CuttingDepthMaximumInsert parameter)
	{
		return "CuttingDepthMaximumInsert";
	}

	public static string Serialize(InsertGaugeLength parameter)
	{
		return "InsertGaugeLength";
	}

	public static string Serialize(ShankLength parameter)
	{
		return "ShankLength";
	}

	public static string Serialize(ShankDiameter parameter)
	{
		return "ShankDiameter";
	}

	public static string Serialize(UsableLength parameter)
	{
		return "UsableLength";
	}

	public static string Serialize(OverallLength parameter)
	{
		return "OverallLength";
	}

	/// <summary>
	/// Behaves exactly like the other overloads; only the brace layout differs.
	/// </summary>
	public static string Serialize (OverallWidth parameter) {
		return "OverallWidth";
	}

	/// <summary>
	/// The Auto-prefixed X, Y and Z overloads return names distinct from ToolLocationX,
	/// ToolLocationY and ToolLocationZ below, and each axis has its own overload.
	/// </summary>
	public static string Serialize(AutoToolLocationX parameter)
	{
		return "AutoToolLocationX";
	}

	public static string Serialize(AutoToolLocationY parameter)
	{
		return "AutoToolLocationY";
	}

	public static string Serialize(AutoToolLocationZ parameter)
	{
		return "AutoToolLocationZ";
	}

	public static string Serialize(CutterPointShiftX parameter)
	{
		return "CutterPointShiftX";
	}

	public static string Serialize(MachineViewAngle parameter)
	{
		return "MachineViewAngle";
	}

	public static string Serialize(MountFile parameter)
	{
		return "MountFile";
	}

	public static string Serialize(ToolLocationX parameter)
	{
		return "ToolLocationX";
	}

	public static string Serialize(ToolLocationY parameter)
	{
		return "ToolLocationY";
	}

	public static string Serialize(ToolLocationZ parameter)
	{
		return "ToolLocationZ";
	}

	/// <summary>
	/// MountPositionX, MountPositionY and MountPositionZ follow the same one-overload-per-axis
	/// pattern, each returning its full class name.
	/// </summary>
	public static string Serialize(MountPositionX parameter)
	{
		return "MountPositionX";
	}

	public static string Serialize(MountPositionY parameter)
	{
		return "MountPositionY";
	}

	public static string Serialize(MountPositionZ parameter)
	{
		return "MountPositionZ";
	}

	/// <summary>
	/// A parameter class with no overload here cannot be passed to Serialize. The order of
	/// overloads has no effect on which one the compiler chooses.
	/// </summary>
	public static string Serialize(LatheHolderSegments parameter)
	{
		return "LatheHolderSegments";
	}
}
