using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ToolManager.Commands;
using ToolManager.Helpers;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Modal
{
    /// <summary>
    /// The first step of creating an item: the kinds of components (mills, drills, inserts,
    /// holders …) the mode supports, and assemblies. Choosing a kind lists its types
    /// (CreateComponent); choosing a type opens the new item's editor, and saving it hands the
    /// editor to the callback.
    /// </summary>
    public class CreateItem : IModal
    {
        private readonly Action<LibraryItemEdit> onCreated;

        public CreateItem(Action<LibraryItemEdit> onCreated)
        {
            this.onCreated = onCreated;

            var supported = typeof(LibraryItem).Assembly.GetTypes()
                .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                .Where(t => LibraryItem.GenerateFromType(t) is { IsSupported: true, TypeHasBeenReplaced: false })
                .ToList();
            ComponentTypes = supported.GroupBy(t => DataTypeHandler.GetBaseType(t))
                .Where(g => g.Key != null)
                .ToDictionary(g => g.Key, g => (IList<Type>)g.ToList());

            SelectMainTypeCommand = new CallbackCommand(obj => obj is Type t && ComponentTypes.ContainsKey(t), obj =>
            {
                var mainType = (Type)obj;
                Base.Instance.Push(new CreateComponent(mainType, ComponentTypes[mainType], this), _ => { });
            });
            CreateAssemblyCommand = new CallbackCommand(_ => true, _ => Base.Instance.Push(new CreateAssembly(), _ => { }));
        }

        /// <summary>Each kind of component with its supported concrete types.</summary>
        public IDictionary<Type, IList<Type>> ComponentTypes { get; }

        public IList<Type> MainTypes => ComponentTypes.Keys.ToList();

        public string HeaderTitle => Resources.Create;
        public int Width => 700;
        public int Height => 440;

        public ICommand SelectMainTypeCommand { get; }
        public ICommand CreateAssemblyCommand { get; }

        /// <summary>
        /// Makes an item of the type, numbered after the focused panel's library, closes the
        /// modals and opens its editor. A saved item has been put into a library by the editor.
        /// </summary>
        public void ShowSubModal(Type type)
        {
            var item = LibraryItem.GenerateFromType(type);
            if (item == null)
                return;
            var library = Main.Instance.FocusedPanelViewModel?.SelectedLibrary?.Library;
            if (library != null)
                item.Parameters.Set<ItemNumber>(library.GetNextItemNumber(item));
            if (item.AsViewModel() is not ComponentVM vm)
                return;
            vm.LibraryVM = null;

            Base.Instance.PopAllModals(true);
            var edit = vm.AsEditViewModel();
            Base.Instance.Push(edit, saved =>
            {
                if (saved && edit.OriginalItemVM.LibraryVM != null)
                    onCreated(edit);
            });
        }
    }
}
