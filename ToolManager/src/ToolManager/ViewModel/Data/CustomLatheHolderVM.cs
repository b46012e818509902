/*
 * Wraps a custom lathe holder model for display and editing. The constructor subscribes to the
 * model's change notifications. Total length is formatted in the item's own unit system, and
 * editing opens a parameterized holder editor.
 */
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Enums;
using ToolManager.Model.Parameters;
using System;
using ToolManager.Helpers;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
	public class CustomLatheHolderVM : HolderVM
	{
		public CustomLatheHolderVM(CustomLatheHolder eth) : base(eth)
		{
			// base(eth) has already run with the argument, so a null holder is caught here and
			// raises ArgumentException before the subscription below.
			if (eth == null)
			{
				throw new ArgumentException("Holder is not instance of CustomLatheHolder");
			}
			CustomLatheHolder = eth;
			CustomLatheHolder.PropertyChanged += Item_PropertyChanged;
		}

		public CustomLatheHolder CustomLatheHolder { get; set; }
		public override Holder Holder => CustomLatheHolder;

		public override string TotalLength
		{
			get
			{
				// Length defaults to 0 and the unit system to metric when the parameters lack
				// them. The context's lambda hands that unit system to the formatter.
				double length = Item.Parameters.Get<TotalLength>(0d);
				dynamic unitSystem = Item.Parameters.Get<ItemUnitSystem>(ParameterEnums.EUnitSystem.Metric);
				var context = new ItemEditorContext(() => unitSystem);
				return UnitHelper.FormatDisplayValue(EMeasurement.Length, length, context);
			}
		}
		/// <summary>
		/// Reports a fixed raw diameter of zero.
		/// </summary>
		public override double RawDiameter => 0.0;
		public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false) => new ParameterizedHolderEdit(this, partOfAssemblyEdit);
	}
}
