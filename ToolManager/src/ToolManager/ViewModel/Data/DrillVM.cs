/*
 * Wraps a drill cutter for the view layer, exposing its flute diameter as the raw diameter, a
 * fixed zero corner radius, and a cutter editor.
 */
using System;

using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{

	public class DrillVM : CutterVM
	{
		public DrillVM(Cutter drill) : base(drill)
		{
			// The type check runs after the base constructor has already received the cutter; any
			// cutter that is not a drill raises ArgumentException.
			if (drill is not Model.LibraryItems.Cutters.Drill.Drill) { throw new ArgumentException("Cutter is not instance of drill"); };
			Drill = drill as Drill;
			Drill.PropertyChanged += Item_PropertyChanged;
		}

		public Drill Drill { get; }

		public override Cutter Cutter => Drill;
		public override double RawCornerRadius => 0;
		public override double RawDiameter => Item.Parameters.GetParameter<FluteDiameter>()?.Value ?? 0;
		public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
			=> new CutterEdit(this, partOfAssemblyEdit);
	}
}
