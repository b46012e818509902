/*
 * Acts as the shared base for grooving inserts: it registers the five parameters they accept and
 * builds their shape through the grooving generator. GenerateShape clears ComputationDictionary
 * and then lets the generator store computed values under keys prefixed with the item's Guid
 * string. Width getters return 0, depth is a quarter of the gauge length, and support needs
 * Neutral or Turning mode.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Holders.GroovingHolders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation.GroovingInsert;
using ToolManager.Properties;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel;

namespace ToolManager.Model.LibraryItems.Cutters.GroovingInserts
{
    public abstract class GroovingInsert : Cutter
    {
        public GroovingInsert() : base()
        {
            ValidParameters.Add<InsertWidth>();
            ValidParameters.Add<CornerRadius>();
            ValidParameters.Add<InsertGaugeLength>();
            ValidParameters.Add<CuttingDepthMaximumInsert>();
            ValidParameters.Add<CuttingWidth>();
        }

        public override IShape GenerateShape()
        {
            // The Guid prefix keeps keys from different items apart, for example id + k for each
            // value the generator reports.
            var id = Parameters.Get<ItemGuid>().ToString();
            ComputationDictionary.Clear();
            return ShapeGenerator.GenerateGroovingInsertShape(this, (k, v) => ComputationDictionary[id + k] = v);
        }

        public override string Name => Resources.GroovingInsert;
        
        public override double GetMaxWidth() => 0;

        public override double GetTopWidth() => 0;

        public override double GetBottomWidth() => 0;

        /// <summary>
        /// The zero offset is a fallback; the inserts in this document override it.
        /// </summary>
        public virtual Point TipPointOffset(Component parent) => new Point(0, 0, 0);

        /// <summary>
        /// The default gauge length of 15.9 gives a depth of 3.975.
        /// </summary>
        public override double GetDepth() => Parameters.Get(InsertGaugeLength.DefaultMetric) * .25;

        public override bool IsSupported => base.IsSupported && (Properties.Settings.Default.Mode == EMode.Neutral || Properties.Settings.Default.Mode == EMode.Turning);
        
        public override LibraryItemVM AsViewModel()
        {
            return new GroovingInsertVM(this) { LibraryVM = Main.Instance.GetLibraryVM(Library) };
        }
    }
}
