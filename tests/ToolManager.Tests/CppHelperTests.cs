using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>
    /// CNC tool library (003, ToolManager.*): the integer-handle API a native CAM host calls
    /// (Helpers/CppHelper*), as examples/CncToolLibraryHost uses it.
    /// </summary>
    public class CppHelperTests
    {
        /// <summary>
        /// A library with an end mill and a milling holder of one segment, as the host gets it
        /// back in XML.
        /// </summary>
        static (int library, string cutter, string holder) MillingLibrary()
        {
            int created = CppHelper.CreateLibrary("Milling");
            string cutter = CppHelper.CreateItem(created, "EndMill");
            string holder = CppHelper.CreateItem(created, "MillingHolder");
            CppHelper.AddNewHolderSegmentAt(created, holder, 0, 40, 25, 30);
            return (CppHelper.XMLToLibrary(CppHelper.GetStateXML(created)), cutter, holder);
        }

        static APIErrorCode ErrorOf(Action call) => Assert.Throws<CppHelper.ErrorCodeException>(call).ErrorCode;

        // Job: a library handed over as XML is read, a parameter changed, and the XML taken back holds it.
        [Fact]
        public void ParameterChangedThroughTheApiIsInTheXmlTakenBack()
        {
            var (library, cutter, _) = MillingLibrary();

            Assert.Equal("EndMill", CppHelper.GetItemType(library, cutter));
            Assert.Equal(4, CppHelper.GetParameterValueDouble(library, "FluteDiameter", cutter));
            CppHelper.SetParameterValueDouble(library, "FluteDiameter", cutter, 6.5);

            int reloaded = CppHelper.XMLToLibrary(CppHelper.GetStateXML(library));
            Assert.Equal(6.5, CppHelper.GetParameterValueDouble(reloaded, "FluteDiameter", cutter));
        }

        // Job: the host puts a holder and a cutter into a new assembly.
        [Fact]
        public void AssemblyTakesTheHolderAsRootAndTheCutterUnderItsKey()
        {
            var (library, cutter, holder) = MillingLibrary();

            string assembly = CppHelper.CreateAssemblyWithRoot(library, holder);
            CppHelper.AttachItemToAssembly(library, assembly, cutter, "Cutter");

            Assert.Equal(holder, CppHelper.GetAssemblyComponentFromKey(library, assembly, "Root"));
            Assert.Equal(cutter, CppHelper.GetAssemblyComponentFromKey(library, assembly, "Cutter"));
            Assert.Equal("Milling", CppHelper.GetAssemblyMetaType(library, assembly));
            Assert.Equal(0, CppHelper.GetAssemblyErrorsCount(library, assembly));
        }

        // The host makes a holder's default cutter by its name, so that name must be one the holder takes.
        [Fact]
        public void EveryHolderTakesItsDefaultCutter()
        {
            for (int i = 0; i < CppHelper.GetNumberOfSupportedHolders(); i++)
            {
                string holder = CppHelper.GetSupportedHolderAt(i);
                string cutter = CppHelper.GetDefaultCutterFromHolder(holder);
                var compatible = Enumerable.Range(0, CppHelper.GetNumberOfCompatibleCutters(holder))
                    .Select(k => CppHelper.GetCompatibleCutterAt(holder, k));
                Assert.Contains(cutter, compatible);
            }
        }

        [Fact]
        public void GenericToolCountsAsChangedOnlyAfterAChange()
        {
            var (library, cutter, holder) = MillingLibrary();
            string assembly = CppHelper.CreateAssemblyWithRoot(library, holder);
            CppHelper.AttachItemToAssembly(library, assembly, cutter, "Cutter");

            CppHelper.SetGenericToolInUse(library, assembly);
            Assert.False(CppHelper.HasGenericToolChanged(library, assembly));
            CppHelper.SetParameterValueDouble(library, "FluteLength", cutter, 25);
            Assert.True(CppHelper.HasGenericToolChanged(library, assembly));
        }

        // Turning the assembly to 90 and then to 180 leaves the cutter point where turning it to 180 at once does.
        [Fact]
        public void CutterPointFollowsOnlyTheChangeOfOrientation()
        {
            int library = CppHelper.CreateLibrary("Turning");
            string[] assemblies = new string[2];
            for (int i = 0; i < 2; i++)
            {
                string holder = CppHelper.CreateItem(library, "ExternalTurningCHolderStandard");
                assemblies[i] = CppHelper.CreateAssemblyWithRoot(library, holder);
                CppHelper.AttachItemToAssembly(library, assemblies[i], CppHelper.CreateItem(library, "TurningInsertC"), "Cutter");
            }

            CppHelper.SetParameterValueInt(library, "AssemblyOrientation", assemblies[0], 90);
            CppHelper.SetParameterValueInt(library, "AssemblyOrientation", assemblies[0], 180);
            CppHelper.SetParameterValueInt(library, "AssemblyOrientation", assemblies[1], 180);

            Assert.Equal(CppHelper.GetParameterValueInt(library, "CutterPointIndex", assemblies[1]),
                CppHelper.GetParameterValueInt(library, "CutterPointIndex", assemblies[0]));
        }

        // The host writes holder segments with a decimal point, whatever the machine's culture.
        [Fact]
        public void HolderSegmentsAreReadWithADecimalPointInAnyCulture()
        {
            var (library, _, holder) = MillingLibrary();
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                CppHelper.SetParameterValueString(library, "HolderSegments", holder, "seg(40, 25.5, 30)");
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Equal(25.5, CppHelper.GetHolderSegmentLowerAt(library, holder, 0), 6);
        }

        [Fact]
        public void OutOfRangeCutterValueIsReportedForItsAssembly()
        {
            var (library, cutter, holder) = MillingLibrary();
            CppHelper.SetParameterValueDouble(library, "FluteDiameter", cutter, -4);

            string assembly = CppHelper.CreateAssemblyWithRoot(library, holder);
            CppHelper.AttachItemToAssembly(library, assembly, cutter, "Cutter");

            Assert.NotEqual(0, CppHelper.GetAssemblyErrorsCount(library, assembly));
        }

        [Fact]
        public void UnknownHandleIsABadPointer()
        {
            var (library, cutter, _) = MillingLibrary();

            Assert.Equal(APIErrorCode.BadPointer, ErrorOf(() => CppHelper.GetParameterValueDouble(-7, "FluteDiameter", cutter)));
            CppHelper.Destroy(library);
            Assert.Equal(APIErrorCode.BadPointer, ErrorOf(() => CppHelper.GetStateXML(library)));
        }

        [Fact]
        public void HandleOfAnotherKindIsABadType()
        {
            var (library, _, _) = MillingLibrary();

            Assert.Equal(APIErrorCode.BadType, ErrorOf(() => CppHelper.GetSegmentAsLine(library)));
        }

        [Fact]
        public void UnknownParameterAndParameterOfOtherItemsAreRefused()
        {
            var (library, cutter, holder) = MillingLibrary();

            Assert.Equal(APIErrorCode.BadParameterType, ErrorOf(() => CppHelper.GetParameterValueDouble(library, "NoSuchParameter", cutter)));
            Assert.Equal(APIErrorCode.BadParameterType, ErrorOf(() => CppHelper.GetParameterValueDouble(library, "FluteDiameter", holder)));
        }

        [Fact]
        public void ValueOfTheWrongTypeIsRefusedAndLeavesTheParameter()
        {
            var (library, cutter, _) = MillingLibrary();
            string description = CppHelper.GetParameterValueString(library, "Description", cutter);

            Assert.Equal(APIErrorCode.BadParameterType, ErrorOf(() => CppHelper.SetParameterValueDouble(library, "Description", cutter, 3)));
            Assert.Equal(description, CppHelper.GetParameterValueString(library, "Description", cutter));
        }

        [Fact]
        public void BadGuidsItemsAndKeysGiveTheirCodes()
        {
            var (library, cutter, holder) = MillingLibrary();
            string assembly = CppHelper.CreateAssemblyWithRoot(library, holder);

            Assert.Equal(APIErrorCode.BadGuid, ErrorOf(() => CppHelper.GetItemType(library, "not a guid")));
            Assert.Equal(APIErrorCode.BadGuid, ErrorOf(() => CppHelper.GetItemType(library, Guid.NewGuid().ToString())));
            Assert.Equal(APIErrorCode.BadItemType, ErrorOf(() => CppHelper.AttachItemToAssembly(library, holder, cutter, "Cutter")));
            Assert.Equal(APIErrorCode.InvalidAssemblyKey, ErrorOf(() => CppHelper.AttachItemToAssembly(library, assembly, cutter, "NoSuchKey")));
        }

        [Fact]
        public void BrokenXmlIsAnInvalidState()
        {
            Assert.Equal(APIErrorCode.InvalidXMLState, ErrorOf(() => CppHelper.XMLToLibrary("<Library><Cutter")));
        }
    }
}
