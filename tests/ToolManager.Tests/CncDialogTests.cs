using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel.Edit;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>
    /// CNC tool library dialog: the main view's view models (Main, the panels, the assembly editor)
    /// over the current document and a library folder, run without a window.
    /// </summary>
    public class CncDialogTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "tm-libraries-" + Guid.NewGuid().ToString("N"));
        readonly Library document = new Library { Name = "Document" };

        public CncDialogTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>The folder's library Milling: an end mill and a milling holder, and an assembly of both.</summary>
        (string cutter, string assembly) MillingLibrary()
        {
            int library = CppHelper.CreateLibrary("Milling");
            string cutter = CppHelper.CreateItem(library, "EndMill");
            string holder = CppHelper.CreateItem(library, "MillingHolder");
            CppHelper.AddNewHolderSegmentAt(library, holder, 0, 40, 25, 30);
            string assembly = CppHelper.CreateAssemblyWithRoot(library, holder);
            CppHelper.AttachItemToAssembly(library, assembly, cutter, "Cutter");
            File.WriteAllText(Path.Combine(folder, "Milling.tmlib"), CppHelper.GetStateXML(library));
            return (cutter, assembly);
        }

        /// <summary>The dialog over the document and the folder as the host's loader lists it (the preview is not drawn).</summary>
        Main Open(Dictionary<string, char> librariesOrder = null)
        {
            Base.ResetInstance();
            Main.ResetInstance();
            Main.Instance.PreviewVisible = false;
            Main.Initialize(document, new PersistentDataManager().LoadDirectories(new[] { folder }, false, librariesOrder));
            return Main.Instance;
        }

        static Guid GuidOf(LibraryItem item) => item.Parameters.Get<ItemGuid>(Guid.Empty);

        static LibraryItemVM Row(LibraryVM library, string guid) => library.Single(vm => GuidOf(vm.Item) == Guid.Parse(guid));

        // Job: an assembly copied from a library into the current document comes with its
        // components, each a new item of the document.
        [Fact]
        public void AssemblyCopiedIntoTheDocumentComesWithItsComponents()
        {
            var (_, assembly) = MillingLibrary();
            var lower = Open().LowerPanelViewModel;
            lower.SelectedItem = Row(lower.SelectedLibrary, assembly);

            lower.CopyCommand.Execute(null);

            var copy = Assert.Single(document.OfType<Assembly>());
            Assert.Equal(3, document.Count);
            Assert.Equal(2, copy.ComponentsFlattened.Count);
            Assert.All(copy.ComponentsFlattened, c => Assert.Contains(c, document));
            Assert.Empty(document.Select(GuidOf).Intersect(lower.SelectedLibrary.Library.Select(GuidOf)));
        }

        // Job: the item selected in the document takes the state of the library's item and stays
        // the document's item.
        [Fact]
        public void ReplacedDocumentItemTakesTheLibraryItemAndKeepsItsGuid()
        {
            var (cutter, _) = MillingLibrary();
            var own = LibraryItem.GenerateFromType(DataTypeHandler.GetLibraryItemType("EndMill"));
            own.Parameters.Set<ItemGuid>(Guid.NewGuid());
            own.Parameters.Set<FluteDiameter>(10.0);
            document.Add(own);
            var main = Open();
            main.UpperPanelViewModel.SelectedItem = main.UpperLibrary.Single();
            main.LowerPanelViewModel.SelectedItem = Row(main.LowerPanelViewModel.SelectedLibrary, cutter);

            var ownGuid = GuidOf(own);
            main.LowerPanelViewModel.ReplaceCommand.Execute(null);

            Assert.Same(own, Assert.Single(document));
            Assert.Equal(4.0, own.Parameters.Get<FluteDiameter>(0.0));
            Assert.Equal(ownGuid, GuidOf(own));
        }

        // Job: an item saved in a folder library is in the library's file.
        [Fact]
        public void ItemSavedInAFolderLibraryIsReadBackFromItsFile()
        {
            var (_, assembly) = MillingLibrary();
            var lower = Open().LowerPanelViewModel;
            lower.EditCommand.Execute(Row(lower.SelectedLibrary, assembly));
            var edit = (AssemblyEdit)Base.Instance.SubWindow;
            edit.CloneVM.Description = "Saved";

            edit.SaveCommand.Execute(null);

            var file = new PersistentDataManager().LoadLibrary(Path.Combine(folder, "Milling.tmlib"));
            Assert.Equal("Saved", file.GetItemByGuid(Guid.Parse(assembly)).Parameters.Get<Description>(""));
        }

        // Job: a milling holder's segments are deleted and moved in its editor: delete acts only
        // on a selected row, and a row's own up/down button moves that row.
        [Fact]
        public void HolderSegmentEditorDeletesOnlyTheSelectedRowAndMovesThePressedRow()
        {
            Open();
            var holder = (MillingHolder)LibraryItem.GenerateFromType(typeof(MillingHolder));
            foreach (var diameter in new[] { 10, 20, 30 })
                holder.Parameters.Get<HolderSegments>().Add(new HolderSegment(diameter, diameter, 10));
            var edit = new MillingHolderEdit((MillingHolderVM)holder.AsViewModel(), false);
            var rows = edit.HolderSegments.ToList();

            edit.DeleteSegmentCommand.Execute(null);
            Assert.Equal(rows, edit.HolderSegments);

            edit.SelectedIndex = 0;
            rows[1].DownCommand.Execute(null);
            Assert.Equal(new[] { rows[0], rows[2], rows[1] }, edit.HolderSegments);
        }

        // Job: the order the host got from GetLibrariesOrderString is kept when the dialog lists
        // the folder, and moving a library writes the new order into both files.
        [Fact]
        public void LibraryOrderIsKeptWhenListedAndAMoveIsWrittenToBothFiles()
        {
            var manager = new PersistentDataManager();
            manager.SaveLibraryWithFullPath(new Library(), Path.Combine(folder, "First.tmlib"));
            manager.SaveLibraryWithFullPath(new Library(), Path.Combine(folder, "Second.tmlib"));
            // keyed by library name as GetLibrariesOrderString writes it (its directory access
            // probe does not run under Mono)
            var order = new Dictionary<string, char> { ["First"] = 'B', ["Second"] = 'A' };

            var main = Open(order);
            Assert.Equal(new[] { "Second", "First" }, main.LowerLibraries.Select(l => l.Name));
            main.LowerPanelViewModel.MoveLibraryDownCommand.Execute(null);

            Assert.Equal('A', manager.LoadLibrary(Path.Combine(folder, "First.tmlib")).ListOrderChar);
            Assert.Equal('B', manager.LoadLibrary(Path.Combine(folder, "Second.tmlib")).ListOrderChar);
        }
    }
}
