using ToolManager.Model.LibraryItems;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    /// <summary>A cutter, holder or mount in the item lists; it opens its own editor.</summary>
    public abstract class ComponentVM : LibraryItemVM
    {
        protected ComponentVM(Component component) : base(component)
        {
        }

        public virtual Component Component => Item as Component;

        /// <summary>The diameter in internal units (0 where the item has none).</summary>
        public abstract double RawDiameter { get; }

        public abstract ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false);
    }
}
