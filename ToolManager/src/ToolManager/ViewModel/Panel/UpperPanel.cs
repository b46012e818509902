/*
 * Provides the panel for the current document: its add command marks this panel as focused and
 * opens an item-creation modal, and its focus command marks it focused. Changes to the main view
 * model's focused panel trigger a visibility update, and the selected library can be assigned only
 * once.
 */
using System.ComponentModel;
using System.Windows.Input;
using ToolManager.Commands;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel.Edit;
using ToolManager.ViewModel.Modal;

namespace ToolManager.ViewModel.Panel
{
    public class UpperPanel : Panel
    {
        #region Constructor

        public UpperPanel()
        {
            AddCommand = new CallbackCommand(
                obj => true, // all library items can be created
                obj =>
                {
                    Main.Instance.FocusedPanelViewModel = this;
                    // Once the item is created, it is registered with whichever panel is focused
                    // when this callback runs, not necessarily this one.
                    CreateItem create = new CreateItem(delegate (LibraryItemEdit itemEdit)
                    {
                        Main.Instance.FocusedPanelViewModel.RegisterNewItemCreated(itemEdit
                            .OriginalItemVM);
                    });
                    Base.Instance.Push(create, b => { });
                });
            GotFocusCommand = new CallbackCommand(
                obj => true,
                obj =>
                {
                    Main.Instance.FocusedPanelViewModel = this;
                });
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Updates the panel's visibility when selected panel parameter has changed
        /// </summary>
        protected override void OnParentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other parent property changes leave visibility as it is.
            if (e.PropertyName == nameof(Main.FocusedPanelViewModel))
            {
                UpdateVisibility();
            }
        }

        #endregion

        #region -- Properties --

        public override LibraryVM SelectedLibrary
        {
            get { return libraryVm; }
            // The first non-null value is kept and later assignments are ignored.
            set { if (libraryVm == null) libraryVm = value; }
        }

        public override ICommand AddCommand { get; }

        public override string Header => Resources.CurrentDocument;

        public override string AddButtonToolTip => Resources.AddItemToCurrentDocument;
        #endregion
    }
}
