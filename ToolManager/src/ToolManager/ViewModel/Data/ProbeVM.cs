/*
 * Wraps a probe cutter for the view layer. It forwards the probe's property changes to the
 * inherited handler and reports its flute diameter as the raw diameter, with a fixed zero corner
 * radius.
 */
using System;

using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.Probe;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public class ProbeVM : CutterVM
    {
        public ProbeVM(Cutter Probe) : base(Probe)
        {
            // Any cutter that is not a probe raises ArgumentException, after the base constructor
            // has already run.
            if (Probe is not Model.LibraryItems.Cutters.Probe.Probe){ throw new ArgumentException("Cutter is not instance of Probe"); }
            this.Probe = Probe as Model.LibraryItems.Cutters.Probe.Probe;
            this.Probe.PropertyChanged += Item_PropertyChanged;
        }

        public Model.LibraryItems.Cutters.Probe.Probe Probe { get; }

        public override Cutter Cutter { get => Probe; }
        public override double RawCornerRadius => 0;

        public override double RawDiameter => Item.Parameters.GetParameter<FluteDiameter>()?.Value ?? 0;
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new CutterEdit(this, partOfAssemblyEdit);
    }
}
