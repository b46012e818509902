/*
 * Acts as the shared base for parting inserts. It registers six accepted parameters, including
 * insert orientation and the major cutting edge angle, and builds shapes through the parting
 * generator. GenerateShape empties ComputationDictionary and then stores each computed value under
 * a key prefixed with the item's Guid string. Widths are 0, depth is a third of the insert length,
 * and support requires Neutral or Turning mode.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation.PartingInsert;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using ToolManager.Properties;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems.Holders.PartingHolders;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel;

namespace ToolManager.Model.LibraryItems.Cutters.PartingInserts
{
    public abstract class PartingInsert : Cutter
    {
        public PartingInsert() : base()
        {
            ValidParameters.Add<InsertWidth>();
            ValidParameters.Add<CornerRadius>();
            ValidParameters.Add<InsertOrientation>();
            ValidParameters.Add<CuttingEdgeAngleMajor>();
            ValidParameters.Add<InsertLength>();
            ValidParameters.Add<CuttingWidth>();
        }

        public override IShape GenerateShape()
        {
            // The Guid is read once so that every key the callback writes carries the same prefix.
            var id = Parameters.Get<ItemGuid>().ToString();
            ComputationDictionary.Clear();
            return ShapeGenerator.GeneratePartingInsertShape(this, (k, v) => ComputationDictionary[id + k] = v);
        }

        public override string Name => Resources.PartingInsert;

        public override double GetMaxWidth() => 0;

        public override double GetTopWidth() => 0;

        public override double GetBottomWidth() => 0;

        /// <summary>
        /// The standard insert's default length of 9 gives a depth of 3.
        /// </summary>
        public override double GetDepth() => Parameters.Get(InsertLength.DefaultMetric) / 3;

        public virtual Point TipPointOffset(Component parent) => new Point(0, 0, 0);

        /// <summary>
        /// Both the base support check and the mode test must pass.
        /// </summary>
        public override bool IsSupported => base.IsSupported && (Properties.Settings.Default.Mode == EMode.Neutral || Properties.Settings.Default.Mode == EMode.Turning);

        public override LibraryItemVM AsViewModel()
        {
            return new PartingInsertVM(this) { LibraryVM = Main.Instance.GetLibraryVM(Library) };
        }
    }
}
