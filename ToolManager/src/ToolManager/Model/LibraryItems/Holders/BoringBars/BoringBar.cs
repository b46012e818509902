/*
 * Abstract base for boring-bar holders. It registers shank length, shank diameter and head length
 * as valid parameters, and builds the holder shape through ShapeGenerator while recording the
 * computed values for this item. It derives TotalLength from head plus shank and supplies default
 * width and depth measures around the shank axis. Subclasses seed the protected connections map in
 * their constructors and override the widths where the head shape differs.
 */
using System;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Properties;
using ToolManager.ViewModel;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems.Holders.BoringBars
{
    public abstract class BoringBar : Holder
    {
        /// <summary>
        /// Cutter connection map shared with subclasses. Their Connections getters read its
        /// "Cutter" entry to carry over child transforms, so the entry must be seeded before the
        /// first read.
        /// </summary>
        protected System.Collections.Generic.IDictionary<string, Connection> connections;
        public BoringBar()
        {
            ValidParameters.Add<ShankLength>();
            ValidParameters.Add<ShankDiameter>();
            ValidParameters.Add<HeadLength>();
        }

        public override IShape GenerateShape()
        {
            string guid = Parameters.Get<ItemGuid>().ToString();
            // Cleared first so values from an earlier generation of this item do not linger. Each
            // value the generator reports is stored under the item's guid prefixed to the key.
            ComputationDictionary.Clear();
            return ShapeGenerator.GenerateBoringBarHolderShape(this, (string k, double v) =>
            {
                ComputationDictionary[guid + k] = v;
            });
        }

        /// <summary>
        /// Requires the base check and a Turning or MillingTurning mode in the application
        /// settings.
        /// </summary>
        public override bool IsSupported
        {
            get => base.IsSupported && (Properties.Settings.Default.Mode == EMode.MillingTurning || Properties.Settings.Default.Mode == EMode.Turning);
        }

        public override string Name => Resources.BoringBar;

        protected override void ComputeMetaParameter(Parameter param)
        {
            // Only TotalLength is derived here; for example, head 25 and shank 225 give 250. Any
            // other parameter type throws ArgumentException.
            if (param is TotalLength)
            {
                (param as TotalLength).Value = Parameters.Get<HeadLength>() + Parameters.Get<ShankLength>();
            }
            else
                throw new ArgumentException("Parameter type not recognized");
        }

        /// <summary>
        /// Width from the shank axis to the widest side. It takes the larger of the shank diameter
        /// and the head width, using FunctionalWidth when there is no HeadWidth and 0 when neither
        /// exists, then subtracts the shank radius. For example, max(20, 26) - 10 = 16, or 20 - 10
        /// = 10 with no head parameters.
        /// </summary>
        public override double GetMaxWidth()
        {
            double shankWidth = Parameters.Get<ShankDiameter>();
            var head = Parameters.GetParameter<HeadWidth>();
            var headWidth = head == null ? Parameters.GetParameter<FunctionalWidth>() == null ? 0 : Parameters.GetParameter<FunctionalWidth>().Value : head.Value;
            return Math.Max(shankWidth, headWidth) - Parameters.Get<ShankDiameter>() / 2;
        }

        public override double GetTopWidth()
        {
            return Parameters.Get<ShankDiameter>() / 2;
        }

        public override double GetBottomWidth()
        {
            return 0;
        }

        public override double GetDepth()
        {
            return Parameters.Get<ShankDiameter>();
        }

        public override LibraryItemVM AsViewModel()
        {
            return new BoringBarVM(this) { LibraryVM = Main.Instance.GetLibraryVM(Library) };
        }
    }
}
