/*
 * Gives the lettered turning inserts their shared behaviour. It builds the insert's shape through
 * the shape generator and takes simple size measures from the corner radius and the inscribed
 * circle. It also supplies a tip offset at the origin that subclasses may replace, limits support
 * to the turning modes, and wraps the insert in a view model. Subclasses add their own parameters,
 * holder placement and tip geometry on top.
 */
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Insert;
using ToolManager.ViewModel;
using ToolManager.ViewModel.Data;
using EMode = ToolManager.Model.Enums.EMode;

namespace ToolManager.Model.LibraryItems.Cutters.TurningInsert
{
    public abstract class TurningInsert : Cutter
    {
        public TurningInsert() : base()
        {
        }
       

        /// <summary>
        /// Clears the whole computation dictionary, then records each value the generator computes
        /// under this item's guid followed by the generator's key, so repeated generation does not
        /// leave stale entries.
        /// </summary>
        public override IShape GenerateShape()
        {
                string guid = Parameters.Get<ItemGuid>(default).ToString();
                ComputationDictionary.Clear();
                return ShapeGenerator.GenerateTurningInsertShape(this, (k,v) => ComputationDictionary[guid+k] = v);   
        }

        public override string Name => Resources.TurningInsert;

        public override double GetMaxWidth()
        {
            CornerRadius rad = Parameters.GetParameter<CornerRadius>();
            // A missing corner radius parameter gives a width of 0.
            return rad?.Value ?? 0.0;
        }

        public override double GetTopWidth()
        {
            return 0.0;
        }

        public override double GetBottomWidth()
        {
            return 0.0;
        }

        /// <summary>
        /// With an inscribed circle of 6.35 the depth is 6.35 / 3 ≈ 2.12, and a missing parameter
        /// gives 0.
        /// </summary>
        public override double GetDepth()
        {
            return Parameters.Get<InscribedCircleDiameter>(0.0) / 3.0;
        }
      

        public virtual Point TipPointOffset(Component parent)
        {
            return new Point(0,0,0);
        }

        /// <summary>
        /// True only when the base check passes and the mode setting is Both or Turning.
        /// </summary>
        public override bool IsSupported => base.IsSupported && (Properties.Settings.Default.Mode == EMode.Both || Properties.Settings.Default.Mode == EMode.Turning);

        public override LibraryItemVM AsViewModel()
        {
            return new TurningInsertVM(this)
            {
                LibraryVM = Main.Instance.GetLibraryVM(Library)
            };
        }
    }
}
