using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using ToolManager.Serialization;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>
    /// CNC tool library: the model core's jobs (items, validation, assemblies, XML libraries).
    /// </summary>
    public partial class CncModelTests
    {
        static readonly Type[] ItemTypes = typeof(LibraryItem).Assembly.GetTypes()
            .Where(t => typeof(LibraryItem).IsAssignableFrom(t) && !t.IsAbstract)
            .ToArray();

        static IEnumerable<string> Errors(LibraryItem item) =>
            item.ParameterValidator.ValidateAll()
                .SelectMany(e => e.Value.Messages.Where(m => m.Type == EMessageType.Error)
                    .Select(m => $"{item.GetType().Name}.{e.Key.GetType().Name}: {m.Message}"));

        static LibraryItem EndMill() => LibraryItem.GenerateFromType(DataTypeHandler.GetLibraryItemType("EndMill"));

        // Job: each kind of item is created from its type and starts with valid parameters (a
        // milling holder's segment stack starts empty and is filled in the editor).
        [Fact]
        public void EveryItemTypeStartsWithValidDefaults()
        {
            Assert.True(ItemTypes.Length > 90);
            foreach (var type in ItemTypes.Where(t => t != typeof(MillingHolder)))
            {
                var item = LibraryItem.GenerateFromType(type);
                Assert.IsType(type, item);
                Assert.Empty(Errors(item));
            }
        }

        // Job: each kind of component draws its profile for the preview.
        [Fact]
        public void EveryComponentTypeDrawsItsProfile()
        {
            foreach (var type in ItemTypes.Where(t => typeof(Component).IsAssignableFrom(t)))
                Assert.NotNull(LibraryItem.GenerateFromType(type).GenerateShape());
        }

        // Each holder with its default cutter makes an assembly whose cutter point is computed.
        [Fact]
        public void EveryHolderWithItsDefaultCutterHasACutterPoint()
        {
            foreach (var type in ItemTypes.Where(t => typeof(Holder).IsAssignableFrom(t)))
            {
                var holder = (Holder)LibraryItem.GenerateFromType(type);
                var assembly = new Assembly();
                assembly.AttachComponentAsRoot(holder);
                Assert.True(assembly.AttachComponent(holder, (Component)LibraryItem.GenerateFromType(holder.DefaultCutter), "Cutter"));

                Assert.NotNull(assembly.Parameters.Get<CutterPoint>(default(Model.Geometry.Point)));
            }
        }

        // Job: a parameter out of range gets its constraint's error.
        [Fact]
        public void TipAngleBelowItsLimitIsAnError()
        {
            var drill = new CommonDrill();
            drill.Parameters.Set<TipAngle>(30.0);

            var errors = drill.ParameterValidator.ValidateAll();

            var tipAngle = Assert.Single(errors).Key;
            Assert.IsType<TipAngle>(tipAngle);
            Assert.Contains(errors[tipAngle].Messages, m => m.Type == EMessageType.Error && m.Message.Contains("60°"));
        }

        // A spot drill's flute is no wider than its cone over the flute length: 2 · tan 45° · 4.3
        // = 8.6, and 8.9 is refused.
        [Fact]
        public void SpotDrillFluteWiderThanItsConeIsAnError()
        {
            var drill = new SpotDrill();
            drill.Parameters.Set<FluteLength>(4.3);
            drill.Parameters.Set<FluteDiameter>(8.6);
            Assert.DoesNotContain(Errors(drill), e => e.StartsWith("SpotDrill.FluteDiameter"));

            drill.Parameters.Set<FluteDiameter>(8.9);

            Assert.Contains(Errors(drill), e => e.StartsWith("SpotDrill.FluteDiameter"));
        }

        // An imperial item's limits are shown in inches, the unit its lengths are edited in.
        [Fact]
        public void ImperialLimitsAreShownInInches()
        {
            var bar = new Model.LibraryItems.Holders.BoringBars.BoringBarU();
            var mill = EndMill();
            foreach (var (item, parameter) in new (LibraryItem, Parameter)[] { (bar, bar.Parameters.GetParameter<HeadLength>()), (mill, mill.Parameters.GetParameter<ShoulderLength>()) })
            {
                item.Parameters.Set<ItemUnitSystem>(EUnitSystem.Imperial);

                var limit = parameter.Accept(item.ConstraintProvider).OfType<Model.Validation.Constraint>().Single(c => double.TryParse(c.Label, out _) && c.Limit > 0 && c.Limit < Model.Validation.ConstraintProviderBase.HugeValue);

                Assert.Equal(limit.Limit / 25.4, double.Parse(limit.Label), 3);
            }
        }

        // A view angle is kept to a quarter turn within one turn.
        [Fact]
        public void MachineViewAngleIsRoundedUpToAQuarterTurn()
        {
            Assert.Equal(90, new MachineViewAngle(405).Value);
        }

        // An internal grooving holder's usable length ends above the lower back triangle, where
        // the head widens from its upper width to the shank radius (24 / 2 − 7 = 5 of 64).
        [Fact]
        public void UsableLengthReachingTheLowerBackTriangleIsAnError()
        {
            var holder = new Model.LibraryItems.Holders.GroovingHolders.CylindricalShankGroovingHolder();
            holder.Parameters.Set<UsableLength>(60.0);

            var errors = holder.ParameterValidator.ValidateAll();

            var usableLength = Assert.Single(errors, e => e.Value.Messages.Any(m => m.Type == EMessageType.Error)).Key;
            Assert.IsType<UsableLength>(usableLength);
        }

        // An X boring bar's upper head width may grow until the back triangle its head is drawn
        // with vanishes: 12 + 18 − 11.9 / tan(5° + 55°) ≈ 23.1 with the defaults.
        [Fact]
        public void UpperHeadWidthUpToTheDrawnBackTriangleIsValid()
        {
            var bar = new Model.LibraryItems.Holders.BoringBars.BoringBarX();
            bar.Parameters.Set<UpperHeadWidth>(22.0);

            Assert.Empty(Errors(bar));
        }

        // Job: an assembly of a holder and a cutter.
        [Fact]
        public void HolderAndCutterMakeAMillingAssembly()
        {
            var cutter = (Model.LibraryItems.Cutters.Cutter)EndMill();
            Holder holder = DataTypeHandler.CreateCompatibleHolder(cutter);
            var assembly = new Assembly();

            assembly.AttachComponentAsRoot(holder);
            Assert.True(assembly.AttachComponent(holder, cutter, "Cutter"));

            Assert.True(assembly.IsComplete);
            Assert.Equal(new Component[] { holder, cutter }, assembly.ComponentsFlattened);
            Assert.Equal(EAssemblyType.Milling, (EAssemblyType)assembly.Parameters.Get<AssemblyType>(EUnitSystem.Metric));
            // The cutter hangs below the holder's three 5 mm segments: 15 + the mill's 60.
            Assert.Equal(75.0, assembly.Parameters.Get<FunctionalLength>(), 6);
        }

        static string Xml(Library library)
        {
            var serializer = new Serializer();
            serializer.SerializeLibrary(library);
            return serializer.Xml;
        }

        // Job: a library saved as XML loads back equal (and saves again to the same XML).
        [Fact]
        public void LibrarySavedAsXmlLoadsBackEqual()
        {
            var library = new Library();
            var mill = EndMill();
            mill.Parameters.Set<FluteDiameter>(12.5);
            mill.Parameters.Set<ShaftDiameter>(12.5);
            mill.Parameters.Set<ShoulderDiameter>(12.5);
            mill.Parameters.Set<Description>("roughing");
            var assembly = new Assembly(EAssemblyType.Milling, 7);
            library.Add(mill);
            library.Add(assembly.Root.Component);
            library.Add(assembly.Root["Cutter"].Component);
            library.Add(assembly);

            string xml = Xml(library);
            var loaded = new Deserializer().DeserializeLibrary(xml, "test.tmlib");

            Assert.False(loaded.DeserializeErrorInformation.ContainsErrors);
            Assert.Equal(library.Count, loaded.Count);
            Assert.True(mill.IsEquivalentTo(loaded.GetItemByGuid(mill.Parameters.Get<ItemGuid>())));
            var loadedAssembly = Assert.Single(loaded.OfType<Assembly>());
            Assert.Same(loaded.GetItemByGuid(assembly.Root.Component.Parameters.Get<ItemGuid>()), loadedAssembly.Root.Component);
            Assert.Equal(xml, Xml(loaded));
        }

        // Job: an old file goes through the Upgrader: old names, the ball mill folded into an end mill.
        [Fact]
        public void OldFileIsUpgradedOnLoad()
        {
            const string oldFile =
                "<Library Name=\"Old\" Type=\"Mill\"><Components>" +
                "<Tool><Parameter Type=\"CutterType\">BallMill</Parameter>" +
                "<Parameter Type=\"ToolNumber\">5</Parameter>" +
                "<Parameter Type=\"Diameter\">6</Parameter>" +
                "<Parameter Type=\"ShaftDiameter\">6</Parameter></Tool>" +
                "</Components></Library>";

            var library = new Deserializer().DeserializeLibrary(oldFile, "old.tmlib");

            var item = Assert.Single(library);
            Assert.Equal("EndMill", item.GetType().Name);
            Assert.Equal(5, item.Parameters.Get<ItemNumber>());
            Assert.Equal(6.0, item.Parameters.Get<FluteDiameter>());
            Assert.Equal(EEndMillCornerType.Ball, (EEndMillCornerType)item.Parameters.Get<EndMillCornerType>(EUnitSystem.Metric));
        }

        // An old mill stored with a Diameter and no ShaftDiameter takes its shaft from the
        // diameter; a custom mill, which has no shaft diameter, still loads without errors.
        [Fact]
        public void OldMillWithoutShaftDiameterTakesItsDiameter()
        {
            const string oldFile =
                "<Library Name=\"Old\" Type=\"Mill\"><Components>" +
                "<Tool><Parameter Type=\"CutterType\">FlatMill</Parameter>" +
                "<Parameter Type=\"Diameter\">16</Parameter></Tool>" +
                "</Components></Library>";
            var custom = new Library { LibraryItem.GenerateFromType(DataTypeHandler.GetLibraryItemType("CustomTool")) };

            var item = Assert.Single(new Deserializer().DeserializeLibrary(oldFile, "old.tmlib"));
            var loaded = new Deserializer().DeserializeLibrary(Xml(custom), "custom.tmlib");

            Assert.Equal(16.0, item.Parameters.Get<ShaftDiameter>());
            Assert.False(loaded.DeserializeErrorInformation.ContainsErrors);
        }

        // Job: an assembly with no components yet is tracked for changes (as the host does for a
        // generic tool) and compares equal to its snapshot.
        [Fact]
        public void EmptyAssemblyIsTrackedUnchanged()
        {
            var assembly = new Assembly();

            assembly.TrackChanges();

            Assert.False(assembly.HasChanged());
        }

        // Job: an imperial item is written in inches and read back in millimetres.
        [Fact]
        public void ImperialItemIsStoredInInches()
        {
            var mill = EndMill();
            mill.Parameters.Set<ItemUnitSystem>(EUnitSystem.Imperial);
            mill.Parameters.Set<FluteDiameter>(25.4);
            var library = new Library { mill };

            var serializer = new Serializer();
            serializer.SerializeLibrary(library);
            var stored = serializer.XmlDoc.SelectSingleNode("//Parameter[@Type='FluteDiameter']").InnerText;
            var loaded = new Deserializer().DeserializeLibrary(serializer.Xml, "inch.tmlib");

            Assert.Equal("1", stored);
            Assert.Equal(25.4, loaded.Single().Parameters.Get<FluteDiameter>(), 10);
        }

        [Fact]
        public void MillingHolderNeedsAtLeastOneSegment()
        {
            var holder = new MillingHolder();

            var error = Assert.Single(holder.ParameterValidator.ValidateAll());

            Assert.IsType<HolderSegments>(error.Key);
            holder.Parameters.Get<HolderSegments>().Add(new HolderSegment(20, 20, 30));
            Assert.Empty(holder.ParameterValidator.ValidateAll());
        }

        [Fact]
        public void ParameterTheItemDoesNotAllowIsRefused()
        {
            var drill = new CommonDrill();

            Assert.Throws<ArgumentException>(() => drill.Parameters.Create<HeadLength>(10.0));
            Assert.Null(drill.Parameters.GetParameter<HeadLength>());
        }

        [Fact]
        public void UnknownItemTypeInAFileIsReportedAndSkipped()
        {
            const string file = "<Library Version=\"4\"><Cutter Type=\"NoSuchMill\"><Parameter Type=\"ItemNumber\">1</Parameter></Cutter></Library>";

            var library = new Deserializer().DeserializeLibrary(file, "bad.tmlib");

            Assert.Empty(library);
            Assert.Equal(1, library.DeserializeErrorInformation.NumOfFailedItems);
        }

        [Fact]
        public void SameKindWithSameValuesIsEquivalentWhateverItsGuid()
        {
            var one = EndMill();
            var other = EndMill();

            Assert.True(one.IsEquivalentTo(other));
            other.Parameters.Set<FluteLength>(21.0);
            Assert.False(one.IsEquivalentTo(other));
            Assert.False(one.IsEquivalentTo(new CommonDrill()));
        }

        [Fact]
        public void AbsorbingAnotherKindOfItemIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new CommonDrill().AbsorbAsBase(EndMill()));
        }
    }
}
