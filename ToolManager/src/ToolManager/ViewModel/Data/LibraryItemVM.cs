using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.ViewModel.Data
{
    /// <summary>
    /// A library item as a row of the item lists: its number, description and id, its validation
    /// state, and the library view model it is listed in.
    /// </summary>
    public abstract class LibraryItemVM : INotifyPropertyChanged
    {
        protected LibraryItemVM(LibraryItem item)
        {
            Item = item;
        }

        public LibraryItem Item { get; }

        public LibraryVM LibraryVM { get; set; }

        public virtual string Type => Item.Name;

        public int ItemNumber
        {
            get => Item.Parameters.Get<ItemNumber>(0);
            set => Item.Parameters.Set<ItemNumber>(value);
        }

        public string Description
        {
            get => Item.Parameters.Get<Description>("");
            set => Item.Parameters.Set<Description>(value);
        }

        public string ItemId
        {
            get => Item.Parameters.Get<ItemId>("");
            set => Item.Parameters.Set<ItemId>(value);
        }

        /// <summary>The parameters that break a constraint, with their messages.</summary>
        public IDictionary<Parameter, ParameterError> Errors => Item.ParameterValidator.ValidateAll();

        public bool HasErrors => Errors.Any();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>A change of the item refreshes every column of its row.</summary>
        protected void Item_PropertyChanged(object sender, PropertyChangedEventArgs e) => OnPropertyChanged(null);

        public void ForceUpdate() => OnPropertyChanged(null);
    }
}
