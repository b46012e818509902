//------------------------------------------------------------------------------
// Strongly typed access to Resources.resx (the CNC tool-library dialog's strings).
//------------------------------------------------------------------------------

namespace ToolManager.Properties {
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ToolManager.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A fifth of insert length.
        /// </summary>
        public static string AFifthOfInsertLength {
            get {
                return ResourceManager.GetString("AFifthOfInsertLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A tenth of cutting width.
        /// </summary>
        public static string ATenthOfCuttingWidth {
            get {
                return ResourceManager.GetString("ATenthOfCuttingWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A third of the theoretical cutting edge length.
        /// </summary>
        public static string AThirdOfTheTheoreticalCuttingEdgeLength {
            get {
                return ResourceManager.GetString("AThirdOfTheTheoreticalCuttingEdgeLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Adamantium.
        /// </summary>
        public static string Adamantium {
            get {
                return ResourceManager.GetString("Adamantium", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add item to current document.
        /// </summary>
        public static string AddItemToCurrentDocument {
            get {
                return ResourceManager.GetString("AddItemToCurrentDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Air.
        /// </summary>
        public static string Air {
            get {
                return ResourceManager.GetString("Air", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Air through cutter.
        /// </summary>
        public static string AirThroughCutter {
            get {
                return ResourceManager.GetString("AirThroughCutter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All values must be less than huge value {0}.
        /// </summary>
        public static string AllValuesMustBeLessThanHugeValue {
            get {
                return ResourceManager.GetString("AllValuesMustBeLessThanHugeValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Angled tip length.
        /// </summary>
        public static string AngledTipLength {
            get {
                return ResourceManager.GetString("AngledTipLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete all holder segments.
        /// </summary>
        public static string AreYouSureYouWantToDeleteAllHolderSegments {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDeleteAllHolderSegments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assembly.
        /// </summary>
        public static string Assembly {
            get {
                return ResourceManager.GetString("Assembly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assembly from {0}.
        /// </summary>
        public static string AssemblyFromX {
            get {
                return ResourceManager.GetString("AssemblyFromX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assembly number.
        /// </summary>
        public static string AssemblyNumber {
            get {
                return ResourceManager.GetString("AssemblyNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assembly orientation.
        /// </summary>
        public static string AssemblyOrientation {
            get {
                return ResourceManager.GetString("AssemblyOrientation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assembly type.
        /// </summary>
        public static string AssemblyType {
            get {
                return ResourceManager.GetString("AssemblyType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ball.
        /// </summary>
        public static string Ball {
            get {
                return ResourceManager.GetString("Ball", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ball mill.
        /// </summary>
        public static string BallMill {
            get {
                return ResourceManager.GetString("BallMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Barrel form.
        /// </summary>
        public static string BarrelForm {
            get {
                return ResourceManager.GetString("BarrelForm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bell.
        /// </summary>
        public static string Bell {
            get {
                return ResourceManager.GetString("Bell", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bell diameter.
        /// </summary>
        public static string BellDiameter {
            get {
                return ResourceManager.GetString("BellDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bell length.
        /// </summary>
        public static string BellLength {
            get {
                return ResourceManager.GetString("BellLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bell taper angle.
        /// </summary>
        public static string BellTaperAngle {
            get {
                return ResourceManager.GetString("BellTaperAngle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Body length.
        /// </summary>
        public static string BodyLength {
            get {
                return ResourceManager.GetString("BodyLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring.
        /// </summary>
        public static string Boring {
            get {
                return ResourceManager.GetString("Boring", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar.
        /// </summary>
        public static string BoringBar {
            get {
                return ResourceManager.GetString("BoringBar", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar F.
        /// </summary>
        public static string BoringBarF {
            get {
                return ResourceManager.GetString("BoringBarF", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar K.
        /// </summary>
        public static string BoringBarK {
            get {
                return ResourceManager.GetString("BoringBarK", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar L.
        /// </summary>
        public static string BoringBarL {
            get {
                return ResourceManager.GetString("BoringBarL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar L angled.
        /// </summary>
        public static string BoringBarLAngled {
            get {
                return ResourceManager.GetString("BoringBarLAngled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar L standard.
        /// </summary>
        public static string BoringBarLStandard {
            get {
                return ResourceManager.GetString("BoringBarLStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar M.
        /// </summary>
        public static string BoringBarM {
            get {
                return ResourceManager.GetString("BoringBarM", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar P.
        /// </summary>
        public static string BoringBarP {
            get {
                return ResourceManager.GetString("BoringBarP", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar P angled.
        /// </summary>
        public static string BoringBarPAngled {
            get {
                return ResourceManager.GetString("BoringBarPAngled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar P slanted.
        /// </summary>
        public static string BoringBarPSlanted {
            get {
                return ResourceManager.GetString("BoringBarPSlanted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar Q.
        /// </summary>
        public static string BoringBarQ {
            get {
                return ResourceManager.GetString("BoringBarQ", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar S.
        /// </summary>
        public static string BoringBarS {
            get {
                return ResourceManager.GetString("BoringBarS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar U.
        /// </summary>
        public static string BoringBarU {
            get {
                return ResourceManager.GetString("BoringBarU", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar X.
        /// </summary>
        public static string BoringBarX {
            get {
                return ResourceManager.GetString("BoringBarX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boring bar Y.
        /// </summary>
        public static string BoringBarY {
            get {
                return ResourceManager.GetString("BoringBarY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bull.
        /// </summary>
        public static string Bull {
            get {
                return ResourceManager.GetString("Bull", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bull nose mill.
        /// </summary>
        public static string BullNoseMill {
            get {
                return ResourceManager.GetString("BullNoseMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Carbide.
        /// </summary>
        public static string Carbide {
            get {
                return ResourceManager.GetString("Carbide", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Center.
        /// </summary>
        public static string Center {
            get {
                return ResourceManager.GetString("Center", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Center drill.
        /// </summary>
        public static string CenterDrill {
            get {
                return ResourceManager.GetString("CenterDrill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Center drill type.
        /// </summary>
        public static string CenterDrillType {
            get {
                return ResourceManager.GetString("CenterDrillType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ceramics.
        /// </summary>
        public static string Ceramics {
            get {
                return ResourceManager.GetString("Ceramics", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Chamfer.
        /// </summary>
        public static string Chamfer {
            get {
                return ResourceManager.GetString("Chamfer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Chamfer distance.
        /// </summary>
        public static string ChamferDistance {
            get {
                return ResourceManager.GetString("ChamferDistance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Chamfer mill.
        /// </summary>
        public static string ChamferMill {
            get {
                return ResourceManager.GetString("ChamferMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Chamfer type.
        /// </summary>
        public static string ChamferType {
            get {
                return ResourceManager.GetString("ChamferType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Circle radius.
        /// </summary>
        public static string CircleRadius {
            get {
                return ResourceManager.GetString("CircleRadius", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Circle segment end mill.
        /// </summary>
        public static string CircleSegmentEndMill {
            get {
                return ResourceManager.GetString("CircleSegmentEndMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clearance angle major.
        /// </summary>
        public static string ClearanceAngleMajor {
            get {
                return ResourceManager.GetString("ClearanceAngleMajor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Common drill.
        /// </summary>
        public static string CommonDrill {
            get {
                return ResourceManager.GetString("CommonDrill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Component.
        /// </summary>
        public static string Component {
            get {
                return ResourceManager.GetString("Component", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Component with no desc id num.
        /// </summary>
        public static string ComponentWithNoDescIdNum {
            get {
                return ResourceManager.GetString("ComponentWithNoDescIdNum", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Coolant.
        /// </summary>
        public static string Coolant {
            get {
                return ResourceManager.GetString("Coolant", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy item from {0} to {1}.
        /// </summary>
        public static string CopyItemFromXtoY {
            get {
                return ResourceManager.GetString("CopyItemFromXtoY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Corner diameter.
        /// </summary>
        public static string CornerDiameter {
            get {
                return ResourceManager.GetString("CornerDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Corner radius.
        /// </summary>
        public static string CornerRadius {
            get {
                return ResourceManager.GetString("CornerRadius", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Corner type.
        /// </summary>
        public static string CornerType {
            get {
                return ResourceManager.GetString("CornerType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not create library.
        /// </summary>
        public static string CouldNotCreateLibrary {
            get {
                return ResourceManager.GetString("CouldNotCreateLibrary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not create library with name {0}.
        /// </summary>
        public static string CouldNotCreateLibraryWithNameX {
            get {
                return ResourceManager.GetString("CouldNotCreateLibraryWithNameX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Counter sink.
        /// </summary>
        public static string CounterSink {
            get {
                return ResourceManager.GetString("CounterSink", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Counterbore.
        /// </summary>
        public static string Counterbore {
            get {
                return ResourceManager.GetString("Counterbore", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create.
        /// </summary>
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create assembly.
        /// </summary>
        public static string CreateAssembly {
            get {
                return ResourceManager.GetString("CreateAssembly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create library.
        /// </summary>
        public static string CreateLibrary {
            get {
                return ResourceManager.GetString("CreateLibrary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create library or add item to {0}.
        /// </summary>
        public static string CreateLibraryOrAddItemToX {
            get {
                return ResourceManager.GetString("CreateLibraryOrAddItemToX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current document.
        /// </summary>
        public static string CurrentDocument {
            get {
                return ResourceManager.GetString("CurrentDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom lathe holder.
        /// </summary>
        public static string CustomLatheHolder {
            get {
                return ResourceManager.GetString("CustomLatheHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom lathe tool.
        /// </summary>
        public static string CustomLatheTool {
            get {
                return ResourceManager.GetString("CustomLatheTool", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom tool.
        /// </summary>
        public static string CustomTool {
            get {
                return ResourceManager.GetString("CustomTool", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cutter.
        /// </summary>
        public static string Cutter {
            get {
                return ResourceManager.GetString("Cutter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cutter point.
        /// </summary>
        public static string CutterPoint {
            get {
                return ResourceManager.GetString("CutterPoint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cutter point index.
        /// </summary>
        public static string CutterPointIndex {
            get {
                return ResourceManager.GetString("CutterPointIndex", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cutter point shift X.
        /// </summary>
        public static string CutterPointShiftX {
            get {
                return ResourceManager.GetString("CutterPointShiftX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cutting depth maximum.
        /// </summary>
        public static string CuttingDepthMaximum {
            get {
                return ResourceManager.GetString("CuttingDepthMaximum", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cutting depth maximum insert.
        /// </summary>
        public static string CuttingDepthMaximumInsert {
            get {
                return ResourceManager.GetString("CuttingDepthMaximumInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cutting depth radial maximum.
        /// </summary>
        public static string CuttingDepthRadialMaximum {
            get {
                return ResourceManager.GetString("CuttingDepthRadialMaximum", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cutting edge angle major.
        /// </summary>
        public static string CuttingEdgeAngleMajor {
            get {
                return ResourceManager.GetString("CuttingEdgeAngleMajor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cutting segments.
        /// </summary>
        public static string CuttingSegments {
            get {
                return ResourceManager.GetString("CuttingSegments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cutting width.
        /// </summary>
        public static string CuttingWidth {
            get {
                return ResourceManager.GetString("CuttingWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cutting width and width of slant.
        /// </summary>
        public static string CuttingWidthAndWidthOfSlant {
            get {
                return ResourceManager.GetString("CuttingWidthAndWidthOfSlant", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cylindrical shank drill lathe holder.
        /// </summary>
        public static string CylindricalShankDrillLatheHolder {
            get {
                return ResourceManager.GetString("CylindricalShankDrillLatheHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cylindrical shank grooving holder.
        /// </summary>
        public static string CylindricalShankGroovingHolder {
            get {
                return ResourceManager.GetString("CylindricalShankGroovingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deep parting holder.
        /// </summary>
        public static string DeepPartingHolder {
            get {
                return ResourceManager.GetString("DeepPartingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete all holder segments.
        /// </summary>
        public static string DeleteAllHolderSegments {
            get {
                return ResourceManager.GetString("DeleteAllHolderSegments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Diameter offset.
        /// </summary>
        public static string DiameterOffset {
            get {
                return ResourceManager.GetString("DiameterOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close without saving the changes?.
        /// </summary>
        public static string DiscardChanges {
            get {
                return ResourceManager.GetString("DiscardChanges", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Double angled.
        /// </summary>
        public static string DoubleAngled {
            get {
                return ResourceManager.GetString("DoubleAngled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Double ended grooving insert.
        /// </summary>
        public static string DoubleEndedGroovingInsert {
            get {
                return ResourceManager.GetString("DoubleEndedGroovingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dove mill.
        /// </summary>
        public static string DoveMill {
            get {
                return ResourceManager.GetString("DoveMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Down.
        /// </summary>
        public static string Down {
            get {
                return ResourceManager.GetString("Down", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drill.
        /// </summary>
        public static string Drill {
            get {
                return ResourceManager.GetString("Drill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drill lathe holder.
        /// </summary>
        public static string DrillLatheHolder {
            get {
                return ResourceManager.GetString("DrillLatheHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Editing holder {0}.
        /// </summary>
        public static string EditingHolderX {
            get {
                return ResourceManager.GetString("EditingHolderX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to End mill.
        /// </summary>
        public static string EndMill {
            get {
                return ResourceManager.GetString("EndMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to End mill corner type.
        /// </summary>
        public static string EndMillCornerType {
            get {
                return ResourceManager.GetString("EndMillCornerType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expected cutting edge length.
        /// </summary>
        public static string ExpectedCuttingEdgeLength {
            get {
                return ResourceManager.GetString("ExpectedCuttingEdgeLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expected insert diameter.
        /// </summary>
        public static string ExpectedInsertDiameter {
            get {
                return ResourceManager.GetString("ExpectedInsertDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expected insert width.
        /// </summary>
        public static string ExpectedInsertWidth {
            get {
                return ResourceManager.GetString("ExpectedInsertWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External grooving holder.
        /// </summary>
        public static string ExternalGroovingHolder {
            get {
                return ResourceManager.GetString("ExternalGroovingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External square threading insert.
        /// </summary>
        public static string ExternalSquareThreadingInsert {
            get {
                return ResourceManager.GetString("ExternalSquareThreadingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External threading holder.
        /// </summary>
        public static string ExternalThreadingHolder {
            get {
                return ResourceManager.GetString("ExternalThreadingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External triangle threading insert.
        /// </summary>
        public static string ExternalTriangleThreadingInsert {
            get {
                return ResourceManager.GetString("ExternalTriangleThreadingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning A holder.
        /// </summary>
        public static string ExternalTurningAHolder {
            get {
                return ResourceManager.GetString("ExternalTurningAHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning A holder R.
        /// </summary>
        public static string ExternalTurningAHolderR {
            get {
                return ResourceManager.GetString("ExternalTurningAHolderR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning A holder standard.
        /// </summary>
        public static string ExternalTurningAHolderStandard {
            get {
                return ResourceManager.GetString("ExternalTurningAHolderStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning A holder W.
        /// </summary>
        public static string ExternalTurningAHolderW {
            get {
                return ResourceManager.GetString("ExternalTurningAHolderW", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning B holder.
        /// </summary>
        public static string ExternalTurningBHolder {
            get {
                return ResourceManager.GetString("ExternalTurningBHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning C holder.
        /// </summary>
        public static string ExternalTurningCHolder {
            get {
                return ResourceManager.GetString("ExternalTurningCHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning C holder R.
        /// </summary>
        public static string ExternalTurningCHolderR {
            get {
                return ResourceManager.GetString("ExternalTurningCHolderR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning C holder standard.
        /// </summary>
        public static string ExternalTurningCHolderStandard {
            get {
                return ResourceManager.GetString("ExternalTurningCHolderStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning D holder.
        /// </summary>
        public static string ExternalTurningDHolder {
            get {
                return ResourceManager.GetString("ExternalTurningDHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning D holder R.
        /// </summary>
        public static string ExternalTurningDHolderR {
            get {
                return ResourceManager.GetString("ExternalTurningDHolderR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning D holder standard.
        /// </summary>
        public static string ExternalTurningDHolderStandard {
            get {
                return ResourceManager.GetString("ExternalTurningDHolderStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning D holder W.
        /// </summary>
        public static string ExternalTurningDHolderW {
            get {
                return ResourceManager.GetString("ExternalTurningDHolderW", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning E holder.
        /// </summary>
        public static string ExternalTurningEHolder {
            get {
                return ResourceManager.GetString("ExternalTurningEHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning E holder standard.
        /// </summary>
        public static string ExternalTurningEHolderStandard {
            get {
                return ResourceManager.GetString("ExternalTurningEHolderStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning E holder W.
        /// </summary>
        public static string ExternalTurningEHolderW {
            get {
                return ResourceManager.GetString("ExternalTurningEHolderW", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning F holder.
        /// </summary>
        public static string ExternalTurningFHolder {
            get {
                return ResourceManager.GetString("ExternalTurningFHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning G holder.
        /// </summary>
        public static string ExternalTurningGHolder {
            get {
                return ResourceManager.GetString("ExternalTurningGHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning G holder R.
        /// </summary>
        public static string ExternalTurningGHolderR {
            get {
                return ResourceManager.GetString("ExternalTurningGHolderR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning G holder R neck.
        /// </summary>
        public static string ExternalTurningGHolderRNeck {
            get {
                return ResourceManager.GetString("ExternalTurningGHolderRNeck", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning G holder standard.
        /// </summary>
        public static string ExternalTurningGHolderStandard {
            get {
                return ResourceManager.GetString("ExternalTurningGHolderStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning H holder.
        /// </summary>
        public static string ExternalTurningHHolder {
            get {
                return ResourceManager.GetString("ExternalTurningHHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning H holder slanted.
        /// </summary>
        public static string ExternalTurningHHolderSlanted {
            get {
                return ResourceManager.GetString("ExternalTurningHHolderSlanted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning H holder standard.
        /// </summary>
        public static string ExternalTurningHHolderStandard {
            get {
                return ResourceManager.GetString("ExternalTurningHHolderStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning holder.
        /// </summary>
        public static string ExternalTurningHolder {
            get {
                return ResourceManager.GetString("ExternalTurningHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning J holder.
        /// </summary>
        public static string ExternalTurningJHolder {
            get {
                return ResourceManager.GetString("ExternalTurningJHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning K holder.
        /// </summary>
        public static string ExternalTurningKHolder {
            get {
                return ResourceManager.GetString("ExternalTurningKHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning L holder.
        /// </summary>
        public static string ExternalTurningLHolder {
            get {
                return ResourceManager.GetString("ExternalTurningLHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning M holder.
        /// </summary>
        public static string ExternalTurningMHolder {
            get {
                return ResourceManager.GetString("ExternalTurningMHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning N holder.
        /// </summary>
        public static string ExternalTurningNHolder {
            get {
                return ResourceManager.GetString("ExternalTurningNHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning N holder S.
        /// </summary>
        public static string ExternalTurningNHolderS {
            get {
                return ResourceManager.GetString("ExternalTurningNHolderS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning N holder standard.
        /// </summary>
        public static string ExternalTurningNHolderStandard {
            get {
                return ResourceManager.GetString("ExternalTurningNHolderStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning O holder.
        /// </summary>
        public static string ExternalTurningOHolder {
            get {
                return ResourceManager.GetString("ExternalTurningOHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning O holder slanted.
        /// </summary>
        public static string ExternalTurningOHolderSlanted {
            get {
                return ResourceManager.GetString("ExternalTurningOHolderSlanted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning O holder standard.
        /// </summary>
        public static string ExternalTurningOHolderStandard {
            get {
                return ResourceManager.GetString("ExternalTurningOHolderStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning P holder.
        /// </summary>
        public static string ExternalTurningPHolder {
            get {
                return ResourceManager.GetString("ExternalTurningPHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning P holder slanted.
        /// </summary>
        public static string ExternalTurningPHolderSlanted {
            get {
                return ResourceManager.GetString("ExternalTurningPHolderSlanted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning P holder standard.
        /// </summary>
        public static string ExternalTurningPHolderStandard {
            get {
                return ResourceManager.GetString("ExternalTurningPHolderStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning Q holder.
        /// </summary>
        public static string ExternalTurningQHolder {
            get {
                return ResourceManager.GetString("ExternalTurningQHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning R holder.
        /// </summary>
        public static string ExternalTurningRHolder {
            get {
                return ResourceManager.GetString("ExternalTurningRHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning S holder.
        /// </summary>
        public static string ExternalTurningSHolder {
            get {
                return ResourceManager.GetString("ExternalTurningSHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning S holder R.
        /// </summary>
        public static string ExternalTurningSHolderR {
            get {
                return ResourceManager.GetString("ExternalTurningSHolderR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning S holder standard.
        /// </summary>
        public static string ExternalTurningSHolderStandard {
            get {
                return ResourceManager.GetString("ExternalTurningSHolderStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning T holder.
        /// </summary>
        public static string ExternalTurningTHolder {
            get {
                return ResourceManager.GetString("ExternalTurningTHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning T holder slanted.
        /// </summary>
        public static string ExternalTurningTHolderSlanted {
            get {
                return ResourceManager.GetString("ExternalTurningTHolderSlanted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning T holder standard.
        /// </summary>
        public static string ExternalTurningTHolderStandard {
            get {
                return ResourceManager.GetString("ExternalTurningTHolderStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning V holder.
        /// </summary>
        public static string ExternalTurningVHolder {
            get {
                return ResourceManager.GetString("ExternalTurningVHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning X holder.
        /// </summary>
        public static string ExternalTurningXHolder {
            get {
                return ResourceManager.GetString("ExternalTurningXHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to External turning Z holder.
        /// </summary>
        public static string ExternalTurningZHolder {
            get {
                return ResourceManager.GetString("ExternalTurningZHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Face mill.
        /// </summary>
        public static string FaceMill {
            get {
                return ResourceManager.GetString("FaceMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Filename.
        /// </summary>
        public static string Filename {
            get {
                return ResourceManager.GetString("Filename", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fixing hole diameter.
        /// </summary>
        public static string FixingHoleDiameter {
            get {
                return ResourceManager.GetString("FixingHoleDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Flat.
        /// </summary>
        public static string Flat {
            get {
                return ResourceManager.GetString("Flat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Flat mill.
        /// </summary>
        public static string FlatMill {
            get {
                return ResourceManager.GetString("FlatMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Flood.
        /// </summary>
        public static string Flood {
            get {
                return ResourceManager.GetString("Flood", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Flood and mist.
        /// </summary>
        public static string FloodAndMist {
            get {
                return ResourceManager.GetString("FloodAndMist", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Flood and mist through cutter.
        /// </summary>
        public static string FloodAndMistThroughCutter {
            get {
                return ResourceManager.GetString("FloodAndMistThroughCutter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Flute diameter.
        /// </summary>
        public static string FluteDiameter {
            get {
                return ResourceManager.GetString("FluteDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Flute length.
        /// </summary>
        public static string FluteLength {
            get {
                return ResourceManager.GetString("FluteLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Form mill.
        /// </summary>
        public static string FormMill {
            get {
                return ResourceManager.GetString("FormMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Full head length.
        /// </summary>
        public static string FullHeadLength {
            get {
                return ResourceManager.GetString("FullHeadLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Full head width.
        /// </summary>
        public static string FullHeadWidth {
            get {
                return ResourceManager.GetString("FullHeadWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Functional length.
        /// </summary>
        public static string FunctionalLength {
            get {
                return ResourceManager.GetString("FunctionalLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Functional width.
        /// </summary>
        public static string FunctionalWidth {
            get {
                return ResourceManager.GetString("FunctionalWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Functional width secondary.
        /// </summary>
        public static string FunctionalWidthSecondary {
            get {
                return ResourceManager.GetString("FunctionalWidthSecondary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Grooving.
        /// </summary>
        public static string Grooving {
            get {
                return ResourceManager.GetString("Grooving", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Grooving holder.
        /// </summary>
        public static string GroovingHolder {
            get {
                return ResourceManager.GetString("GroovingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Grooving insert.
        /// </summary>
        public static string GroovingInsert {
            get {
                return ResourceManager.GetString("GroovingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HHS.
        /// </summary>
        public static string HHS {
            get {
                return ResourceManager.GetString("HHS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Half of flute diameter.
        /// </summary>
        public static string HalfOfFluteDiameter {
            get {
                return ResourceManager.GetString("HalfOfFluteDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Half of theoretical cutting edge length.
        /// </summary>
        public static string HalfOfTheoreticalCuttingEdgeLength {
            get {
                return ResourceManager.GetString("HalfOfTheoreticalCuttingEdgeLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Half of tip diameter.
        /// </summary>
        public static string HalfOfTipDiameter {
            get {
                return ResourceManager.GetString("HalfOfTipDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Half of {0}.
        /// </summary>
        public static string HalfOfX {
            get {
                return ResourceManager.GetString("HalfOfX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hand width.
        /// </summary>
        public static string HandWidth {
            get {
                return ResourceManager.GetString("HandWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Head length.
        /// </summary>
        public static string HeadLength {
            get {
                return ResourceManager.GetString("HeadLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Head top angle.
        /// </summary>
        public static string HeadTopAngle {
            get {
                return ResourceManager.GetString("HeadTopAngle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Head width.
        /// </summary>
        public static string HeadWidth {
            get {
                return ResourceManager.GetString("HeadWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Height of head triangle.
        /// </summary>
        public static string HeightOfHeadTriangle {
            get {
                return ResourceManager.GetString("HeightOfHeadTriangle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Height of relief triangle.
        /// </summary>
        public static string HeightOfReliefTriangle {
            get {
                return ResourceManager.GetString("HeightOfReliefTriangle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Height of slant and cutting depth maximum.
        /// </summary>
        public static string HeightOfSlantAndCuttingDepthMaximum {
            get {
                return ResourceManager.GetString("HeightOfSlantAndCuttingDepthMaximum", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Height of top triangles.
        /// </summary>
        public static string HeightOfTopTriangles {
            get {
                return ResourceManager.GetString("HeightOfTopTriangles", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Height to top from cutting side.
        /// </summary>
        public static string HeightToTopFromCuttingSide {
            get {
                return ResourceManager.GetString("HeightToTopFromCuttingSide", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to High feed mill.
        /// </summary>
        public static string HighFeedMill {
            get {
                return ResourceManager.GetString("HighFeedMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Holder from {0}.
        /// </summary>
        public static string HolderFromX {
            get {
                return ResourceManager.GetString("HolderFromX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Holder segment length must be greater than zero.
        /// </summary>
        public static string HolderSegmentLengthMustBeGreaterThanZero {
            get {
                return ResourceManager.GetString("HolderSegmentLengthMustBeGreaterThanZero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Holder segment length must be less than huge value {0}.
        /// </summary>
        public static string HolderSegmentLengthMustbeLessThanHugeValue {
            get {
                return ResourceManager.GetString("HolderSegmentLengthMustbeLessThanHugeValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Holder segment lower diameter must be greater than zero.
        /// </summary>
        public static string HolderSegmentLowerDiameterMustBeGreaterThanZero {
            get {
                return ResourceManager.GetString("HolderSegmentLowerDiameterMustBeGreaterThanZero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Holder segment lower diameter must be less than huge value {0}.
        /// </summary>
        public static string HolderSegmentLowerDiameterMustbeLessThanHugeValue {
            get {
                return ResourceManager.GetString("HolderSegmentLowerDiameterMustbeLessThanHugeValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Holder segment upper diameter must be greater than zero.
        /// </summary>
        public static string HolderSegmentUpperDiameterMustbeGreaterThanZero {
            get {
                return ResourceManager.GetString("HolderSegmentUpperDiameterMustbeGreaterThanZero", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Holder segment upper diameter must be less than huge value {0}.
        /// </summary>
        public static string HolderSegmentUpperDiameterMustbeLessThanHugeValue {
            get {
                return ResourceManager.GetString("HolderSegmentUpperDiameterMustbeLessThanHugeValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Holder segments.
        /// </summary>
        public static string HolderSegments {
            get {
                return ResourceManager.GetString("HolderSegments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ISO unified flat.
        /// </summary>
        public static string ISOUnifiedFlat {
            get {
                return ResourceManager.GetString("ISOUnifiedFlat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ISO unified round.
        /// </summary>
        public static string ISOUnifiedRound {
            get {
                return ResourceManager.GetString("ISOUnifiedRound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Id is not unique.
        /// </summary>
        public static string IdIsNotUnique {
            get {
                return ResourceManager.GetString("IdIsNotUnique", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Imperial.
        /// </summary>
        public static string Imperial {
            get {
                return ResourceManager.GetString("Imperial", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incomplete holder segment.
        /// </summary>
        public static string IncompleteHolderSegment {
            get {
                return ResourceManager.GetString("IncompleteHolderSegment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inscribed circle diameter.
        /// </summary>
        public static string InscribedCircleDiameter {
            get {
                return ResourceManager.GetString("InscribedCircleDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inscribed cirlce radius.
        /// </summary>
        public static string InscribedCirlceRadius {
            get {
                return ResourceManager.GetString("InscribedCirlceRadius", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert C.
        /// </summary>
        public static string InsertC {
            get {
                return ResourceManager.GetString("InsertC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert D.
        /// </summary>
        public static string InsertD {
            get {
                return ResourceManager.GetString("InsertD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert gauge length.
        /// </summary>
        public static string InsertGaugeLength {
            get {
                return ResourceManager.GetString("InsertGaugeLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert K.
        /// </summary>
        public static string InsertK {
            get {
                return ResourceManager.GetString("InsertK", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert length.
        /// </summary>
        public static string InsertLength {
            get {
                return ResourceManager.GetString("InsertLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert orientation.
        /// </summary>
        public static string InsertOrientation {
            get {
                return ResourceManager.GetString("InsertOrientation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert S.
        /// </summary>
        public static string InsertS {
            get {
                return ResourceManager.GetString("InsertS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert T.
        /// </summary>
        public static string InsertT {
            get {
                return ResourceManager.GetString("InsertT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert V.
        /// </summary>
        public static string InsertV {
            get {
                return ResourceManager.GetString("InsertV", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert V horizontal.
        /// </summary>
        public static string InsertVHorizontal {
            get {
                return ResourceManager.GetString("InsertVHorizontal", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert V vertical.
        /// </summary>
        public static string InsertVVertical {
            get {
                return ResourceManager.GetString("InsertVVertical", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert W.
        /// </summary>
        public static string InsertW {
            get {
                return ResourceManager.GetString("InsertW", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert width.
        /// </summary>
        public static string InsertWidth {
            get {
                return ResourceManager.GetString("InsertWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal grooving holder.
        /// </summary>
        public static string InternalGroovingHolder {
            get {
                return ResourceManager.GetString("InternalGroovingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal threading holder.
        /// </summary>
        public static string InternalThreadingHolder {
            get {
                return ResourceManager.GetString("InternalThreadingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal triangle threading insert.
        /// </summary>
        public static string InternalTriangleThreadingInsert {
            get {
                return ResourceManager.GetString("InternalTriangleThreadingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item guid.
        /// </summary>
        public static string ItemGuid {
            get {
                return ResourceManager.GetString("ItemGuid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item id.
        /// </summary>
        public static string ItemId {
            get {
                return ResourceManager.GetString("ItemId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item number.
        /// </summary>
        public static string ItemNumber {
            get {
                return ResourceManager.GetString("ItemNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item unit system.
        /// </summary>
        public static string ItemUnitSystem {
            get {
                return ResourceManager.GetString("ItemUnitSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lathe drilling.
        /// </summary>
        public static string LatheDrilling {
            get {
                return ResourceManager.GetString("LatheDrilling", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lathe holder segments.
        /// </summary>
        public static string LatheHolderSegments {
            get {
                return ResourceManager.GetString("LatheHolderSegments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Left.
        /// </summary>
        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Length offset.
        /// </summary>
        public static string LengthOffset {
            get {
                return ResourceManager.GetString("LengthOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lens form.
        /// </summary>
        public static string LensForm {
            get {
                return ResourceManager.GetString("LensForm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Libraries.
        /// </summary>
        public static string Libraries {
            get {
                return ResourceManager.GetString("Libraries", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lollipop mill.
        /// </summary>
        public static string LollipopMill {
            get {
                return ResourceManager.GetString("LollipopMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lower left.
        /// </summary>
        public static string LowerLeft {
            get {
                return ResourceManager.GetString("LowerLeft", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lower right.
        /// </summary>
        public static string LowerRight {
            get {
                return ResourceManager.GetString("LowerRight", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Material.
        /// </summary>
        public static string Material {
            get {
                return ResourceManager.GetString("Material", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Medium parting holder.
        /// </summary>
        public static string MediumPartingHolder {
            get {
                return ResourceManager.GetString("MediumPartingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Metric.
        /// </summary>
        public static string Metric {
            get {
                return ResourceManager.GetString("Metric", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mill.
        /// </summary>
        public static string Mill {
            get {
                return ResourceManager.GetString("Mill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Milling.
        /// </summary>
        public static string Milling {
            get {
                return ResourceManager.GetString("Milling", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Milling center.
        /// </summary>
        public static string MillingCenter {
            get {
                return ResourceManager.GetString("MillingCenter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Milling down.
        /// </summary>
        public static string MillingDown {
            get {
                return ResourceManager.GetString("MillingDown", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Milling holder.
        /// </summary>
        public static string MillingHolder {
            get {
                return ResourceManager.GetString("MillingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mist.
        /// </summary>
        public static string Mist {
            get {
                return ResourceManager.GetString("Mist", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mount.
        /// </summary>
        public static string Mount {
            get {
                return ResourceManager.GetString("Mount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mount file.
        /// </summary>
        public static string MountFile {
            get {
                return ResourceManager.GetString("MountFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mount position X.
        /// </summary>
        public static string MountPositionX {
            get {
                return ResourceManager.GetString("MountPositionX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mount position Y.
        /// </summary>
        public static string MountPositionY {
            get {
                return ResourceManager.GetString("MountPositionY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mount position Z.
        /// </summary>
        public static string MountPositionZ {
            get {
                return ResourceManager.GetString("MountPositionZ", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Multi point external thread milling insert.
        /// </summary>
        public static string MultiPointExternalThreadMillingInsert {
            get {
                return ResourceManager.GetString("MultiPointExternalThreadMillingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Multi point internal thread milling insert.
        /// </summary>
        public static string MultiPointInternalThreadMillingInsert {
            get {
                return ResourceManager.GetString("MultiPointInternalThreadMillingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number is not unique.
        /// </summary>
        public static string NumberIsNotUnique {
            get {
                return ResourceManager.GetString("NumberIsNotUnique", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of holder segments must be greater than {0}.
        /// </summary>
        public static string NumberOfHolderSegmentsMustBeGreaterThan {
            get {
                return ResourceManager.GetString("NumberOfHolderSegmentsMustBeGreaterThan", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of holder segments must be less than {0}.
        /// </summary>
        public static string NumberOfHolderSegmentsMustBeLessThan {
            get {
                return ResourceManager.GetString("NumberOfHolderSegmentsMustBeLessThan", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of teeth.
        /// </summary>
        public static string NumberOfTeeth {
            get {
                return ResourceManager.GetString("NumberOfTeeth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of thread teeth.
        /// </summary>
        public static string NumberOfThreadTeeth {
            get {
                return ResourceManager.GetString("NumberOfThreadTeeth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Orientation.
        /// </summary>
        public static string Orientation {
            get {
                return ResourceManager.GetString("Orientation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Outline of holder.
        /// </summary>
        public static string OutlineOfHolder {
            get {
                return ResourceManager.GetString("OutlineOfHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Oval form.
        /// </summary>
        public static string OvalForm {
            get {
                return ResourceManager.GetString("OvalForm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overall length.
        /// </summary>
        public static string OverallLength {
            get {
                return ResourceManager.GetString("OverallLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overall width.
        /// </summary>
        public static string OverallWidth {
            get {
                return ResourceManager.GetString("OverallWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Parting.
        /// </summary>
        public static string Parting {
            get {
                return ResourceManager.GetString("Parting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Parting holder.
        /// </summary>
        public static string PartingHolder {
            get {
                return ResourceManager.GetString("PartingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Parting insert.
        /// </summary>
        public static string PartingInsert {
            get {
                return ResourceManager.GetString("PartingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pilot diameter.
        /// </summary>
        public static string PilotDiameter {
            get {
                return ResourceManager.GetString("PilotDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pilot length.
        /// </summary>
        public static string PilotLength {
            get {
                return ResourceManager.GetString("PilotLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pitch.
        /// </summary>
        public static string Pitch {
            get {
                return ResourceManager.GetString("Pitch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plain.
        /// </summary>
        public static string Plain {
            get {
                return ResourceManager.GetString("Plain", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Probe.
        /// </summary>
        public static string Probe {
            get {
                return ResourceManager.GetString("Probe", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Profile distance ex.
        /// </summary>
        public static string ProfileDistanceEx {
            get {
                return ResourceManager.GetString("ProfileDistanceEx", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Profile distance ey.
        /// </summary>
        public static string ProfileDistanceEy {
            get {
                return ResourceManager.GetString("ProfileDistanceEy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Profile radius.
        /// </summary>
        public static string ProfileRadius {
            get {
                return ResourceManager.GetString("ProfileRadius", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Radius mill.
        /// </summary>
        public static string RadiusMill {
            get {
                return ResourceManager.GetString("RadiusMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reamer.
        /// </summary>
        public static string Reamer {
            get {
                return ResourceManager.GetString("Reamer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Relief taper angle.
        /// </summary>
        public static string ReliefTaperAngle {
            get {
                return ResourceManager.GetString("ReliefTaperAngle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Replace item in {0} with item in {1}.
        /// </summary>
        public static string ReplaceItemInXWithItemInY {
            get {
                return ResourceManager.GetString("ReplaceItemInXWithItemInY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        public static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Round.
        /// </summary>
        public static string Round {
            get {
                return ResourceManager.GetString("Round", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shaft diameter.
        /// </summary>
        public static string ShaftDiameter {
            get {
                return ResourceManager.GetString("ShaftDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shaft segments.
        /// </summary>
        public static string ShaftSegments {
            get {
                return ResourceManager.GetString("ShaftSegments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shank diameter.
        /// </summary>
        public static string ShankDiameter {
            get {
                return ResourceManager.GetString("ShankDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shank length.
        /// </summary>
        public static string ShankLength {
            get {
                return ResourceManager.GetString("ShankLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shank radius.
        /// </summary>
        public static string ShankRadius {
            get {
                return ResourceManager.GetString("ShankRadius", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shank width.
        /// </summary>
        public static string ShankWidth {
            get {
                return ResourceManager.GetString("ShankWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shoulder diameter.
        /// </summary>
        public static string ShoulderDiameter {
            get {
                return ResourceManager.GetString("ShoulderDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shoulder length.
        /// </summary>
        public static string ShoulderLength {
            get {
                return ResourceManager.GetString("ShoulderLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shoulder segments.
        /// </summary>
        public static string ShoulderSegments {
            get {
                return ResourceManager.GetString("ShoulderSegments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Single angled.
        /// </summary>
        public static string SingleAngled {
            get {
                return ResourceManager.GetString("SingleAngled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Single ended grooving insert.
        /// </summary>
        public static string SingleEndedGroovingInsert {
            get {
                return ResourceManager.GetString("SingleEndedGroovingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Slot mill.
        /// </summary>
        public static string SlotMill {
            get {
                return ResourceManager.GetString("SlotMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Spot drill.
        /// </summary>
        public static string SpotDrill {
            get {
                return ResourceManager.GetString("SpotDrill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Square shank deep parting holder.
        /// </summary>
        public static string SquareShankDeepPartingHolder {
            get {
                return ResourceManager.GetString("SquareShankDeepPartingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Square shank drill lathe holder.
        /// </summary>
        public static string SquareShankDrillLatheHolder {
            get {
                return ResourceManager.GetString("SquareShankDrillLatheHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Square shank grooving holder.
        /// </summary>
        public static string SquareShankGroovingHolder {
            get {
                return ResourceManager.GetString("SquareShankGroovingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Square shank medium parting holder.
        /// </summary>
        public static string SquareShankMediumPartingHolder {
            get {
                return ResourceManager.GetString("SquareShankMediumPartingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Square threading insert.
        /// </summary>
        public static string SquareThreadingInsert {
            get {
                return ResourceManager.GetString("SquareThreadingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Suction.
        /// </summary>
        public static string Suction {
            get {
                return ResourceManager.GetString("Suction", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap.
        /// </summary>
        public static string Tap {
            get {
                return ResourceManager.GetString("Tap", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap left hand.
        /// </summary>
        public static string TapLeftHand {
            get {
                return ResourceManager.GetString("TapLeftHand", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tap right hand.
        /// </summary>
        public static string TapRightHand {
            get {
                return ResourceManager.GetString("TapRightHand", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Taper angle.
        /// </summary>
        public static string TaperAngle {
            get {
                return ResourceManager.GetString("TaperAngle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Taper length.
        /// </summary>
        public static string TaperLength {
            get {
                return ResourceManager.GetString("TaperLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Taper mill.
        /// </summary>
        public static string TaperMill {
            get {
                return ResourceManager.GetString("TaperMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Theoretical cutting edge length.
        /// </summary>
        public static string TheoreticalCuttingEdgeLength {
            get {
                return ResourceManager.GetString("TheoreticalCuttingEdgeLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thickness.
        /// </summary>
        public static string Thickness {
            get {
                return ResourceManager.GetString("Thickness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thread height.
        /// </summary>
        public static string ThreadHeight {
            get {
                return ResourceManager.GetString("ThreadHeight", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thread mill.
        /// </summary>
        public static string ThreadMill {
            get {
                return ResourceManager.GetString("ThreadMill", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thread milling insert.
        /// </summary>
        public static string ThreadMillingInsert {
            get {
                return ResourceManager.GetString("ThreadMillingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thread pitch.
        /// </summary>
        public static string ThreadPitch {
            get {
                return ResourceManager.GetString("ThreadPitch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thread standard.
        /// </summary>
        public static string ThreadStandard {
            get {
                return ResourceManager.GetString("ThreadStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Threading.
        /// </summary>
        public static string Threading {
            get {
                return ResourceManager.GetString("Threading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Threading holder.
        /// </summary>
        public static string ThreadingHolder {
            get {
                return ResourceManager.GetString("ThreadingHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Threading insert.
        /// </summary>
        public static string ThreadingInsert {
            get {
                return ResourceManager.GetString("ThreadingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Through cutter.
        /// </summary>
        public static string ThroughCutter {
            get {
                return ResourceManager.GetString("ThroughCutter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ti coated.
        /// </summary>
        public static string TiCoated {
            get {
                return ResourceManager.GetString("TiCoated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tip angle.
        /// </summary>
        public static string TipAngle {
            get {
                return ResourceManager.GetString("TipAngle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tip diameter.
        /// </summary>
        public static string TipDiameter {
            get {
                return ResourceManager.GetString("TipDiameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tip diameter and corner chamfer.
        /// </summary>
        public static string TipDiameterAndCornerChamfer {
            get {
                return ResourceManager.GetString("TipDiameterAndCornerChamfer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tip length.
        /// </summary>
        public static string TipLength {
            get {
                return ResourceManager.GetString("TipLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tip offset.
        /// </summary>
        public static string TipOffset {
            get {
                return ResourceManager.GetString("TipOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tool location X.
        /// </summary>
        public static string ToolLocationX {
            get {
                return ResourceManager.GetString("ToolLocationX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tool location Y.
        /// </summary>
        public static string ToolLocationY {
            get {
                return ResourceManager.GetString("ToolLocationY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tool location Z.
        /// </summary>
        public static string ToolLocationZ {
            get {
                return ResourceManager.GetString("ToolLocationZ", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Top chamfer distance.
        /// </summary>
        public static string TopChamferDistance {
            get {
                return ResourceManager.GetString("TopChamferDistance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Top corner radius.
        /// </summary>
        public static string TopCornerRadius {
            get {
                return ResourceManager.GetString("TopCornerRadius", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Top corner type.
        /// </summary>
        public static string TopCornerType {
            get {
                return ResourceManager.GetString("TopCornerType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Top of circle segment.
        /// </summary>
        public static string TopOfCircleSegment {
            get {
                return ResourceManager.GetString("TopOfCircleSegment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Total length.
        /// </summary>
        public static string TotalLength {
            get {
                return ResourceManager.GetString("TotalLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Triangle threading insert.
        /// </summary>
        public static string TriangleThreadingInsert {
            get {
                return ResourceManager.GetString("TriangleThreadingInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Triangle width.
        /// </summary>
        public static string TriangleWidth {
            get {
                return ResourceManager.GetString("TriangleWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning.
        /// </summary>
        public static string Turning {
            get {
                return ResourceManager.GetString("Turning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning insert.
        /// </summary>
        public static string TurningInsert {
            get {
                return ResourceManager.GetString("TurningInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning insert B.
        /// </summary>
        public static string TurningInsertB {
            get {
                return ResourceManager.GetString("TurningInsertB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning insert C.
        /// </summary>
        public static string TurningInsertC {
            get {
                return ResourceManager.GetString("TurningInsertC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning insert D.
        /// </summary>
        public static string TurningInsertD {
            get {
                return ResourceManager.GetString("TurningInsertD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning insert K.
        /// </summary>
        public static string TurningInsertK {
            get {
                return ResourceManager.GetString("TurningInsertK", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning insert L.
        /// </summary>
        public static string TurningInsertL {
            get {
                return ResourceManager.GetString("TurningInsertL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning insert R.
        /// </summary>
        public static string TurningInsertR {
            get {
                return ResourceManager.GetString("TurningInsertR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning insert S.
        /// </summary>
        public static string TurningInsertS {
            get {
                return ResourceManager.GetString("TurningInsertS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning insert T.
        /// </summary>
        public static string TurningInsertT {
            get {
                return ResourceManager.GetString("TurningInsertT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning insert V.
        /// </summary>
        public static string TurningInsertV {
            get {
                return ResourceManager.GetString("TurningInsertV", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning insert W.
        /// </summary>
        public static string TurningInsertW {
            get {
                return ResourceManager.GetString("TurningInsertW", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Two times cutting depth maximum insert.
        /// </summary>
        public static string TwoTimesCuttingDepthMaximumInsert {
            get {
                return ResourceManager.GetString("TwoTimesCuttingDepthMaximumInsert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Two times insert width.
        /// </summary>
        public static string TwoTimesInsertWidth {
            get {
                return ResourceManager.GetString("TwoTimesInsertWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unspecified.
        /// </summary>
        public static string Unspecified {
            get {
                return ResourceManager.GetString("Unspecified", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Up.
        /// </summary>
        public static string Up {
            get {
                return ResourceManager.GetString("Up", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upper head width.
        /// </summary>
        public static string UpperHeadWidth {
            get {
                return ResourceManager.GetString("UpperHeadWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upper left.
        /// </summary>
        public static string UpperLeft {
            get {
                return ResourceManager.GetString("UpperLeft", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upper right.
        /// </summary>
        public static string UpperRight {
            get {
                return ResourceManager.GetString("UpperRight", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upper taper angle.
        /// </summary>
        public static string UpperTaperAngle {
            get {
                return ResourceManager.GetString("UpperTaperAngle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Usable length.
        /// </summary>
        public static string UsableLength {
            get {
                return ResourceManager.GetString("UsableLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Whit worth.
        /// </summary>
        public static string WhitWorth {
            get {
                return ResourceManager.GetString("WhitWorth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Width of head top triangle.
        /// </summary>
        public static string WidthOfHeadTopTriangle {
            get {
                return ResourceManager.GetString("WidthOfHeadTopTriangle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Width of relief triangle.
        /// </summary>
        public static string WidthOfReliefTriangle {
            get {
                return ResourceManager.GetString("WidthOfReliefTriangle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} and {1} are equal.
        /// </summary>
        public static string XAndYAreEqual {
            get {
                return ResourceManager.GetString("XAndYAreEqual", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} is {1}.
        /// </summary>
        public static string XIsY {
            get {
                return ResourceManager.GetString("XIsY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} must be equal to {1}.
        /// </summary>
        public static string XMustBeEqualToY {
            get {
                return ResourceManager.GetString("XMustBeEqualToY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} must be greater than or equal to {1}.
        /// </summary>
        public static string XMustBeGreaterThanOrEqualToY {
            get {
                return ResourceManager.GetString("XMustBeGreaterThanOrEqualToY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} must be greater than {1}.
        /// </summary>
        public static string XMustBeGreaterThanY {
            get {
                return ResourceManager.GetString("XMustBeGreaterThanY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} must be less than or equal to {1}.
        /// </summary>
        public static string XMustBeLessThanOrEqualToY {
            get {
                return ResourceManager.GetString("XMustBeLessThanOrEqualToY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} must be less than {1}.
        /// </summary>
        public static string XMustBeLessThanY {
            get {
                return ResourceManager.GetString("XMustBeLessThanY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} must not be equal to {1}.
        /// </summary>
        public static string XMustNotBeEqualToY {
            get {
                return ResourceManager.GetString("XMustNotBeEqualToY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You have incomplete holder segments.
        /// </summary>
        public static string YouHaveIncompleteHolderSegments {
            get {
                return ResourceManager.GetString("YouHaveIncompleteHolderSegments", resourceCulture);
            }
        }
    }
}
