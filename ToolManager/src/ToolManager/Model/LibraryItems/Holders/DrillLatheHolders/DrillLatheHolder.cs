/*
 * Abstract base for holders that carry a drill on a lathe. It registers shank length, builds the
 * shape through ShapeGenerator while recording computed values under the item's guid, limits
 * support to turning modes, and reports TotalLength as the shank length. Width measures default to
 * 0 for subclasses to override, and each subclass constructor seeds the protected connections map.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Properties;
using ToolManager.ViewModel;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems.Holders.DrillLatheHolders
{
    public abstract class DrillLatheHolder : Holder
    {
        protected IDictionary<string, Connection> connections;

        public DrillLatheHolder()
        {
            ValidParameters.Add<ShankLength>();
        }

        public override IShape GenerateShape()
        {
            string guid = Parameters.Get<ItemGuid>().ToString();
            // Cleared before generation so earlier values for this item do not remain; each
            // reported key is prefixed with the item's guid.
            ComputationDictionary.Clear();
            return ShapeGenerator.GenerateDrillLatheHolderShape(this, 
                (k, v) =>
                {
                    ComputationDictionary[guid + k] = v;
                });
        }

        public override bool IsSupported
        {
            // Requires the base check and a Turning or MillingTurning mode setting.
            get => base.IsSupported && (Properties.Settings.Default.Mode == EMode.MillingTurning || Properties.Settings.Default.Mode == EMode.Turning);
        }

        public override string Name => Resources.DrillLatheHolder;

        protected override void ComputeMetaParameter(Parameter param)
        {
            // TotalLength equals ShankLength, for example 50 with the subclass defaults. Any other
            // parameter type throws ArgumentException.
            if (param is TotalLength)
            {
                (param as TotalLength).Value = Parameters.Get<ShankLength>();
            }
            else throw new ArgumentException("Parameter type not recognized");
        }

        public override double GetMaxWidth()
        {
            return 0;
        }

        public override double GetTopWidth()
        {
            return 0;
        }

        public override double GetBottomWidth()
        {
            return 0;
        }

        public override LibraryItemVM AsViewModel()
        {
            return new DrillLatheHolderVM(this) { LibraryVM = Main.Instance.GetLibraryVM(Library) };
        }
    }
}
