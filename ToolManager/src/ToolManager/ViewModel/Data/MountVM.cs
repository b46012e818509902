/*
 * Presents a mount to the UI, turning its three position parameters into display strings. The
 * item's property changes are forwarded to the shared change handler. Editing opens a MountEdit
 * built from this view model.
 */
using ToolManager.Model.LibraryItems.Mounts;
using ToolManager.Model.Parameters;
using System;
using System.ComponentModel;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
	public class MountVM : ComponentVM
	{
		public Mount Mount { get; set; }
		public string Diameter => "";
		public override string Type => Mount.Name;
		public override Model.LibraryItems.Component Component => Mount;
		/// <summary>
		/// Each position shows the parameter's value through ToString, which uses the current
		/// culture, or "-" when the mount lacks that parameter. For example, an X of 12.5 shows
		/// "12.5" and a missing Y shows "-".
		/// </summary>
		public string MountPositionX => Mount.Parameters.Has<MountPositionX>() ? Mount.Parameters.Get<MountPositionX>(0d).ToString() : "-";
		public string MountPositionY => Mount.Parameters.Has<MountPositionY>() ? Mount.Parameters.Get<MountPositionY>(0d).ToString() : "-";
		public string MountPositionZ => Mount.Parameters.Has<MountPositionZ>() ? Mount.Parameters.Get<MountPositionZ>(0d).ToString() : "-";

		public MountVM(Mount mount) : base(mount)
		{
			if (mount == null)
			{
				throw new ArgumentException("Mount is not valid");
			}
			Mount = mount;
			// Listens on Item from the base class rather than on the Mount property.
			Item.PropertyChanged += (o, e) => { Item_PropertyChanged(o, e); };
		}

		public double? CachedDiameter { get; private set; }

		public override double RawDiameter => 0;

		public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false) => new MountEdit(this, partOfAssemblyEdit);	
	}
}
