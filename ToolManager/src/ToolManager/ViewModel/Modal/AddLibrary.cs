/*
 * View model of a modal dialog asking for a new library's name and folder. OK is enabled only
 * while IsValid holds, and it pops the modal with true; Cancel pops it with false. The pushing
 * callback then reads LibraryName and SelectedPath. RenameLibrary reuses the dialog with a single
 * empty folder.
 */
using System.IO;
using System.Linq;
using System.Windows.Input;
using ToolManager.Commands;

namespace ToolManager.ViewModel.Modal
{
    /// <summary>
    /// Asks for the name and the folder of a new library; a name already used or not valid as a
    /// file name is refused.
    /// </summary>
    public class AddLibrary : IModal
    {
        private readonly string[] existingLibraryNames;

        public AddLibrary(string[] folders, string[] existingLibraryNames)
        {
            Folders = folders;
            this.existingLibraryNames = existingLibraryNames;
            // An empty folder array leaves this null, which keeps OK disabled.
            SelectedPath = folders.FirstOrDefault();
            OkCommand = new CallbackCommand(_ => IsValid, _ => Base.Instance.Pop(true));
            CancelCommand = new CallbackCommand(_ => true, _ => Base.Instance.Pop(false));
        }

        public string[] Folders { get; }
        public string SelectedPath { get; set; }
        public string LibraryName { get; set; } = "";

        /// <summary>
        /// The name must not be blank, must contain no character invalid in a file name (so "a/b"
        /// is refused), and must not be in the list. The list check is case-sensitive, so "Mills"
        /// is accepted even when "mills" exists.
        /// </summary>
        public bool IsValid => SelectedPath != null && !string.IsNullOrWhiteSpace(LibraryName)
            && LibraryName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
            && !existingLibraryNames.Contains(LibraryName);

        public virtual string HeaderTitle => Resources.CreateLibrary;
        public int Width => 450;
        public int Height => 250;
        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
    }

    /// <summary>Asks for a library's new name.</summary>
    public class RenameLibrary : AddLibrary
    {
        /// <summary>
        /// The one empty folder makes SelectedPath non-null so the check can pass. The current name
        /// is removed from the taken names so it can be kept.
        /// </summary>
        public RenameLibrary(string name, string[] existingLibraryNames)
            : base(new[] { "" }, existingLibraryNames.Where(n => n != name).ToArray())
        {
            LibraryName = name;
        }

        public override string HeaderTitle => Resources.Libraries;
    }
}
