using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public abstract class HolderVM : ComponentVM
    {
        protected HolderVM(Holder holder) : base(holder)
        {
        }

        public abstract Holder Holder { get; }

        /// <summary>
        /// The stored total length as shown in the list, in the item's own unit system (metric and
        /// 0 where absent).
        /// </summary>
        public virtual string TotalLength
        {
            get
            {
                var rawLength = Item.Parameters.Get<TotalLength>(0);
                var unitSystem = Item.Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric);
                var context = new ItemEditorContext(() => unitSystem);
                return UnitHelper.FormatDisplayValue(EMeasurement.Length, rawLength, context);
            }
        }
    }
}
