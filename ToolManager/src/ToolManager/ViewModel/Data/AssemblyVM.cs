using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ToolManager.Commands;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.ViewModel.Data
{
    /// <summary>An assembly in the item lists, with its component tree.</summary>
    public class AssemblyVM : LibraryItemVM
    {
        public AssemblyVM(Assembly assembly) : base(assembly)
        {
            Assembly = assembly;
            Assembly.PropertyChanged += Item_PropertyChanged;
        }

        public Assembly Assembly { get; }

        /// <summary>The root node of the component tree (as a one-element list for a tree view).</summary>
        public IList<ComponentNodeVM> Root => new List<ComponentNodeVM> { Assembly.Root.AsViewModel() };

        /// <summary>
        /// A node of the assembly's component tree: its component and the nodes hanging under it.
        /// Double-clicking it opens the component's editor as part of the assembly; on Save or Save
        /// As the edited component takes the node's place in the assembly being edited.
        /// </summary>
        public class ComponentNodeVM
        {
            public ComponentNodeVM(Assembly.ComponentNode node)
            {
                Node = node;
                DoubleClickCommand = new CallbackCommand(_ => Node.Component != null, _ =>
                {
                    if (Node.Component.AsViewModel() is ComponentVM vm)
                    {
                        var edit = vm.AsEditViewModel(true);
                        var assemblyEdit = (Edit.AssemblyEdit)Base.Instance.SubWindow;
                        Base.Instance.Push(edit, saved =>
                        {
                            if (!saved)
                                return;
                            Node.Component = (Component)edit.CloneVM.Item;
                            assemblyEdit.ChangesDetected = true;
                            assemblyEdit.UpdateDependencies();
                            assemblyEdit.OnPropertyChanged(nameof(assemblyEdit.Root));
                        });
                    }
                });
            }

            public Assembly.ComponentNode Node { get; }

            public Component Component => Node.Component;

            public string Key => Node.ParentKey;

            public string Name => Component == null ? Key : $"{Key}: {Component.Name} {Component.Parameters.Get<Description>("")}";

            public IList<ComponentNodeVM> Children =>
                Node.Values.Where(n => n.Component != null).Select(n => n.AsViewModel()).ToList();

            public ICommand DoubleClickCommand { get; }
        }
    }
}
