/*
 * Common base for grooving holders. It registers the shared width, depth and insert-width
 * parameters and builds the 3D shape through ShapeGenerator. While building, it records
 * intermediate values in ComputationDictionary under keys prefixed with the item GUID. It derives
 * TotalLength as head plus shank length and supplies the default width queries. It also wraps
 * itself in a GroovingHolderVM linked to its library's view model.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel;
using ToolManager.ViewModel.Data;
using ToolManager.Model.Enums;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder.GroovingHolders;

namespace ToolManager.Model.LibraryItems.Holders.GroovingHolders
{
    public abstract class GroovingHolder : Holder
    {
        /// <summary>
        /// Subclasses seed this with a "Cutter" entry in their constructors. Their Connections
        /// getters read that entry and replace the whole dictionary.
        /// </summary>
        protected IDictionary<string, Connection> connections;

        public GroovingHolder() : base()
        {
            ValidParameters.Add<FunctionalWidth>();
            ValidParameters.Add<CuttingDepthMaximum>();
            ValidParameters.Add<ExpectedInsertWidth>();
        }

        public override Shapes.IShape GenerateShape()
        {
            // The GUID string prefixes every key written into ComputationDictionary. The argument
            // to Get is its fallback value.
            Guid guid_ = Parameters.Get<ItemGuid>(new Guid());
            string guid = guid_.ToString();

            // Cleared first so that values from a previous generation do not linger beside the new
            // ones.
            ComputationDictionary.Clear();

            return ShapeGenerator.GenerateGroovingHolderShape(this, (k, v) =>
            {
                // Each computed value from the generator is stored under the GUID followed by its
                // own key. A repeated key overwrites the earlier value.
                ComputationDictionary[guid + k] = v;
            });
        }

        public override bool IsSupported => 
            base.IsSupported && (
            Properties.Settings.Default.Mode == EMode.Milling ||
            Properties.Settings.Default.Mode == EMode.Turning
            );

        public override String Name => Resources.GroovingHolder;

        protected override void ComputeMetaParameter(Parameter param)
        {
            switch(param)
            {
                case TotalLength param_:
                    // Example with the cylindrical defaults: 64 + 186 = 250. Any parameter type
                    // other than TotalLength throws an ArgumentException.
                    param_.Value = Parameters.Get<HeadLength>() + Parameters.Get<ShankLength>();
                    break;
                default:
                    throw new ArgumentException("Parameter type not recognized");
            }
        }

        public override double GetMaxWidth()
        {
            return Parameters.Get<FunctionalWidth>();
        }

        public override double GetTopWidth()
        {
            return Parameters.Get<FunctionalWidth>();
        }

        public override double GetBottomWidth()
        {
            // Zero unless a subclass overrides it, as both shown grooving holders do.
            return 0;
        }

        public override LibraryItemVM AsViewModel()
        {
            return new GroovingHolderVM(this)
            {
                LibraryVM = Main.Instance.GetLibraryVM(Library)
            };
        }
    }
}
