/*
 * Common base for parting holders. It registers the cutting depth, insert width, shank width and
 * orientation parameters and generates the shape through ShapeGenerator. During generation it
 * records intermediate values in ComputationDictionary under GUID-prefixed keys. It limits support
 * to Milling or Turning mode and wraps itself in a PartingHolderVM. The TotalLength calculation is
 * left to the deep and medium subclasses.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel;
using ToolManager.ViewModel.Data;
using ToolManager.Model.Enums;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder.PartingHolders;

namespace ToolManager.Model.LibraryItems.Holders.PartingHolders
{
    public abstract class PartingHolder : Holder
    {
        /// <summary>
        /// Concrete subclasses seed this with a "Cutter" entry, which their Connections getters
        /// read and then replace.
        /// </summary>
        protected IDictionary<string, Connection> connections;

        public PartingHolder() : base()
        {
            ValidParameters.Add<CuttingDepthMaximum>();
            ValidParameters.Add<ExpectedInsertWidth>();
            ValidParameters.Add<ShankWidth>();
            ValidParameters.Add<Orientation>();
        }

        public override Shapes.IShape GenerateShape()
        {
            Guid guid_ = Parameters.Get<ItemGuid>(new Guid());
            string guid = guid_.ToString();

            // Clearing first keeps stale entries from an earlier generation out of the dictionary.
            ComputationDictionary.Clear();

            return ShapeGenerator.GeneratePartingHolderShape(this, (k,v) =>
            {
                // Keys are prefixed with the item GUID so values from different items stay apart
                // in the dictionary.
                ComputationDictionary[guid + k] = v;
            });
        }

        /// <summary>
        /// Both the base support check and the current mode setting must pass.
        /// </summary>
        public override bool IsSupported => 
            base.IsSupported && (
            Properties.Settings.Default.Mode == EMode.Milling ||
            Properties.Settings.Default.Mode == EMode.Turning
            );

        public override String Name => Resources.PartingHolder;

        public override LibraryItemVM AsViewModel()
        {
            return new PartingHolderVM(this)
            {
                LibraryVM = Main.Instance.GetLibraryVM(Library)
            };
        }
    }
}
