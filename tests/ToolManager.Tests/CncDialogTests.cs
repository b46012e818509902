using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.ViewModel;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>
    /// CNC tool library dialog: the main view's view models (Main, the panels)
    /// over the current document and a library folder, run without a window.
    /// </summary>
    public class CncDialogTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "tm-libraries-" + Guid.NewGuid().ToString("N"));

        public CncDialogTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>The dialog over the document and the folder as the host's loader lists it (the preview is not drawn).</summary>
        Main Open(Dictionary<string, char> librariesOrder = null)
        {
            Main.ResetInstance();
            Main.Instance.PreviewVisible = false;
            Main.Initialize(new Library { Name = "Document" }, new PersistentDataManager().LoadDirectories(new[] { folder }, false, librariesOrder));
            return Main.Instance;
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
