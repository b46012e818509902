/*
 * Base of cutter items: each subclass supplies the typed cutter and its raw corner radius.
 */
using ToolManager.Model.LibraryItems.Cutters;

namespace ToolManager.ViewModel.Data
{
    public abstract class CutterVM : ComponentVM
    {
        protected CutterVM(Cutter cutter) : base(cutter)
        {
        }

        public abstract Cutter Cutter { get; }

        public abstract double RawCornerRadius { get; }
    }
}
