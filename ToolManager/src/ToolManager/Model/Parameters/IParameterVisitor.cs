/*
 * Visitor over the concrete parameter types, with one Visit overload per type and a shared result
 * type TRet, so one operation can handle each parameter type without casts. C# picks among these
 * overloads at compile time from the argument's static type, so each call must be made with the
 * concrete parameter type in hand; a value typed only as an interface or base class will not
 * resolve to these overloads by itself.
 */
using ToolManager.Model.Enums.ParameterEnums;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// TRet must be a real type, since C# does not allow void as a type argument; a visitor with no
    /// result still has to choose one and return it from every overload.
    /// </summary>
    public interface IParameterVisitor<TRet>
    {
        /// <summary>
        /// Overload order carries no meaning; only the parameter type decides which Visit runs, and
        /// each type may appear once.
        /// </summary>
        TRet Visit(ProfileDistanceEx parameter);
        TRet Visit(ProfileDistanceEy parameter);
        TRet Visit(ThreadStandard parameter);
        TRet Visit(EndMillCornerType parameter);
        TRet Visit(CuttingDepthRadialMaximum parameter);
        /// <summary>
        /// AssemblyOrientation, Orientation and InsertOrientation are separate types, each with its
        /// own overload, so a visitor can treat them differently.
        /// </summary>
        TRet Visit(AssemblyOrientation parameter);
        TRet Visit(CutterPointIndex parameter);
        TRet Visit(AssemblyType parameter);
        TRet Visit(TopCornerType parameter);
        TRet Visit(CornerType parameter);
        TRet Visit(ChamferType parameter);
        TRet Visit(Coolant parameter);
        TRet Visit(DiameterOffset parameter);
        TRet Visit(ItemGuid parameter);
        TRet Visit(Description parameter);
        TRet Visit(Filename parameter);
        TRet Visit(Material parameter);
        TRet Visit(ItemNumber parameter);
        TRet Visit(AssemblyNumber parameter);
        TRet Visit(LengthOffset parameter);
        TRet Visit(ItemId parameter);
        TRet Visit(NumberOfTeeth parameter);
        TRet Visit(ShoulderLength parameter);
        TRet Visit(FluteLength parameter);
        TRet Visit(ThreadPitch parameter);
        TRet Visit(NumberOfThreadTeeth parameter);
        TRet Visit(TipAngle parameter);
        TRet Visit(TipDiameter parameter);
        TRet Visit(TipLength parameter);
        TRet Visit(TaperAngle parameter);
        TRet Visit(UpperTaperAngle parameter);
        TRet Visit(ReliefTaperAngle parameter);
        TRet Visit(CornerRadius parameter);
        TRet Visit(ProfileRadius parameter);
        TRet Visit(FluteDiameter parameter);
        TRet Visit(ItemUnitSystem parameter);
        TRet Visit(BodyLength parameter);
        TRet Visit(ShaftDiameter parameter);
        TRet Visit(TaperLength parameter);
        TRet Visit(HolderSegments parameter);
        TRet Visit(CuttingSegments parameter);
        TRet Visit(ShoulderSegments parameter);
        TRet Visit(ShaftSegments parameter);
        TRet Visit(ChamferDistance parameter);
        TRet Visit(CenterDrillType parameter);
        TRet Visit(BellTaperAngle parameter);
        TRet Visit(BellDiameter parameter);
        TRet Visit(ShoulderDiameter parameter);
        TRet Visit(TopCornerRadius parameter);
        TRet Visit(TopChamferDistance parameter);
        TRet Visit(ClearanceAngleMajor parameter);
        TRet Visit(FixingHoleDiameter parameter);
        TRet Visit(InscribedCircleDiameter parameter);
        TRet Visit(TheoreticalCuttingEdgeLength parameter);
        TRet Visit(ExpectedCuttingEdgeLength parameter);
        TRet Visit(ExpectedInsertDiameter parameter);
        TRet Visit(ExpectedInsertWidth parameter);
        TRet Visit(Thickness parameter);
        TRet Visit(FunctionalLength parameter);
        TRet Visit(FunctionalWidth parameter);
        TRet Visit(HeadLength parameter);
        TRet Visit(HeadWidth parameter);
        TRet Visit(HeadTopAngle parameter);
        TRet Visit(ShankWidth parameter);
        TRet Visit(UpperHeadWidth parameter);
        TRet Visit(PilotLength parameter);
        TRet Visit(PilotDiameter parameter);
        TRet Visit(Orientation parameter);
        TRet Visit(InsertOrientation parameter);
        TRet Visit(TotalLength parameter);
        TRet Visit(InsertWidth parameter);
        TRet Visit(FunctionalWidthSecondary parameter);
        TRet Visit(CutterPoint parameter);
        TRet Visit(CuttingDepthMaximum parameter);
        TRet Visit(InsertLength parameter);
        TRet Visit(CuttingEdgeAngleMajor parameter);
        TRet Visit(CuttingWidth parameter);
        TRet Visit(InsertGaugeLength parameter);
        TRet Visit(CuttingDepthMaximumInsert parameter);
        TRet Visit(ShankLength parameter);
        TRet Visit(ShankDiameter parameter);
        TRet Visit(UsableLength parameter);
        TRet Visit(OverallWidth parameter);
        TRet Visit(OverallLength parameter);
        /// <summary>
        /// Auto tool location, tool location and mount position are each split into X, Y and Z
        /// types, so a visitor receives one axis per call and must handle all nine overloads.
        /// </summary>
        TRet Visit(AutoToolLocationX parameter);
        TRet Visit(AutoToolLocationY parameter);
        TRet Visit(AutoToolLocationZ parameter);
        TRet Visit(CutterPointShiftX parameter);
        TRet Visit(MachineViewAngle parameter);
        TRet Visit(MountFile parameter);
        TRet Visit(ToolLocationX parameter);
        TRet Visit(ToolLocationY parameter);
        TRet Visit(ToolLocationZ parameter);
        TRet Visit(MountPositionX parameter);
        TRet Visit(MountPositionY parameter);
        TRet Visit(MountPositionZ parameter);
        /// <summary>
        /// Adding a parameter type means adding its overload here; every class implementing this
        /// interface then fails to compile until it adds the matching Visit.
        /// </summary>
        TRet Visit(LatheHolderSegments parameter);
    }
}
