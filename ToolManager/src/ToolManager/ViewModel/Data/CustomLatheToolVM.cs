/*
 * Wraps a cutter that must be a custom lathe tool, reports zero corner radius and diameter, and
 * opens a cutter editor.
 */
using System;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
	public class CustomLatheToolVM : CutterVM
	{
		public CustomLatheToolVM(Cutter insert) : base(insert)
		{
			// The `is` test is false for null, so a null cutter is rejected here too, after
			// base(insert) has already run.
			if (!(insert is CustomLatheTool))
			{
				throw new ArgumentException("Cutter is not instance of CustomLatheTool");
			}
			Insert = insert as CustomLatheTool;
			Insert.PropertyChanged += Item_PropertyChanged;
		}

		public CustomLatheTool Insert { get; set; }
		public override Cutter Cutter => Insert;
		public override double RawCornerRadius => 0.0;
		public override double RawDiameter => 0.0;

		public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false) => new CutterEdit(this, partOfAssemblyEdit);
	}
}
