/*
 * Edits a working clone of a component and writes it back to the library on save. When the edit is
 * part of an assembly edit, the library writes are skipped and only the base save runs. Unit
 * system, orientation and insert orientation are read and written directly on the clone's
 * parameters. Each pair of IsX booleans drives one enum property so that radio buttons can bind to
 * it. Changing these values triggers re-rendering and change notifications, and the four window
 * size properties hold sizes alongside the abstract SetNewWindowSize that subclasses implement.
 */
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel.Rendering;

namespace ToolManager.ViewModel.Edit
{
    public abstract class ComponentEdit : LibraryItemEdit
    {
        #region Members

        /// <summary>
        /// These sizes are plain stored values that only raise notifications; nothing in this class
        /// computes with them.
        /// </summary>
        private double newWindowHeight;
        private double newWindowWidth;
        private double prevWindowHeight;
        private double prevWindowWidth;
        #endregion

        /// <summary>
        /// Each subclass decides how to respond to a resize, given the old and new width and
        /// height.
        /// </summary>
        public abstract void SetNewWindowSize(double prevWindowWidth, double prevWindowHeight, double newWindowWidth, double newWindowHeight);

        protected bool PartOfAssemblyEdit { get; }

        public ComponentEdit(ComponentVM componentVm, bool partOfAssemblyEdit)
            : base(componentVm)
        {
            PartOfAssemblyEdit = partOfAssemblyEdit;
            // The |= turns Save As on for assembly edits and leaves the base class's setting as it
            // was otherwise.
            ShowSaveAs |= partOfAssemblyEdit;
        }
        
        protected override void Save()
        {
            // Inside an assembly edit the library is left untouched here, and only the base save
            // runs.
            if (!PartOfAssemblyEdit)
            {
                // The clone's edited state is copied onto the original item.
                OriginalItemVM.Item.AbsorbAsBase(CloneVM.Item);
                // An original that belongs to no library is added to the library selected in the
                // focused panel.
                if (OriginalItemVM.LibraryVM == null)
                {
                    Main.Instance.FocusedPanelViewModel.SelectedLibrary.Add(OriginalItemVM);
                }
                OriginalItemVM.ForceUpdate();
            }
            base.Save();
        }

        protected override void SaveAs()
        {
            if (!PartOfAssemblyEdit)
            {
                //Make a new guid so we don't overwrite the old piece
                CloneVM.Item.Parameters.Set<ItemGuid>(System.Guid.NewGuid());
                // The clone, now carrying its own guid, is added to the original's library, so the
                // original entry is kept alongside it.
                OriginalItemVM.LibraryVM.Add(CloneVM);
            }
            base.SaveAs();
        }

        /// <summary>
        /// The lambda reads the unit system each time it is called, rather than fixing the value
        /// that held when the context was made.
        /// </summary>
        protected override DialogBindingContext Context => new ItemEditorContext(() => UnitSystem);

        public bool UnitSystemIsImperial
        {
            get => UnitSystem == ParameterEnums.EUnitSystem.Imperial;
            // Writing false leaves the unit system as it is. With two bound radio buttons, only
            // the one that becomes checked changes the value: checking Metric sets Metric, while
            // the Imperial button's false write does nothing.
            set => UnitSystem = value ? ParameterEnums.EUnitSystem.Imperial : UnitSystem;
        }
        public bool UnitSystemIsMetric
        {
            get => UnitSystem == ParameterEnums.EUnitSystem.Metric;
            set => UnitSystem = value ? ParameterEnums.EUnitSystem.Metric : UnitSystem;
        }

        public ParameterEnums.EUnitSystem UnitSystem
        {
            // Metric is passed to Get as the fallback value.
            get => CloneVM.Item.Parameters.Get<ItemUnitSystem>(ParameterEnums.EUnitSystem.Metric);
            set
            {
                ItemUnitSystem unitSystem = CloneVM.Item.Parameters.GetParameter<ItemUnitSystem>(); 
                // Returning on an equal value avoids redundant notifications, re-renders and
                // dependency updates.
                if (unitSystem.Value == value)
                    return;
                unitSystem.Value = value;
                OnPropertyChanged(nameof(UnitSystem));
                // Every registered unit-system watcher re-renders after the change is raised, and
                // dependent values are updated last.
                foreach (var w in unitSystemWatchers)
                    w.Value.Render();
                UpdateDependencies();
            }
        }

        public bool OrientationIsLeft
        {
            // Returns false when the clone has no Orientation parameter, so neither Left nor Right
            // appears selected.
            get => CloneVM.Item.Parameters.Has<Orientation>() && Orientation == ParameterEnums.EOrientation.Left;
            set => Orientation = value ? ParameterEnums.EOrientation.Left : Orientation;
        }
        public bool OrientationIsRight
        {
            get => CloneVM.Item.Parameters.Has<Orientation>() && Orientation == ParameterEnums.EOrientation.Right;
            set => Orientation = value ? ParameterEnums.EOrientation.Right : Orientation;
        }

        public ParameterEnums.EOrientation Orientation
        {
            get => CloneVM.Item.Parameters.Get<Orientation>(ParameterEnums.EUnitSystem.Metric);
            set
            {
                // Items without an Orientation parameter ignore writes, so both bool setters do
                // nothing for them.
                if (!CloneVM.Item.Parameters.Has<Orientation>())
                    return;
                Orientation orientation = CloneVM.Item.Parameters.GetParameter<Orientation>();
                if (orientation.Value == value)
                    return;
                orientation.Value = value;
                // The render is updated before the change notification is raised.
                Render.Update();
                OnPropertyChanged(nameof(Orientation));
            }
        }

        public bool InsertOrientationIsLeft
        {
            // Follows the orientation pattern and returns false when the clone lacks an
            // InsertOrientation parameter.
            get => CloneVM.Item.Parameters.Has<InsertOrientation>() && InsertOrientation == ParameterEnums.EOrientation.Left;
            set => InsertOrientation = value ? ParameterEnums.EOrientation.Left : InsertOrientation;
        }
        public bool InsertOrientationIsRight
        {
            get => CloneVM.Item.Parameters.Has<InsertOrientation>() && InsertOrientation == ParameterEnums.EOrientation.Right;
            set => InsertOrientation = value ? ParameterEnums.EOrientation.Right : InsertOrientation;
        }

        public ParameterEnums.EOrientation InsertOrientation
        {
            get => CloneVM.Item.Parameters.Get<InsertOrientation>(ParameterEnums.EUnitSystem.Metric);
            set
            {
                // Writes are ignored when the clone has no InsertOrientation parameter.
                if (!CloneVM.Item.Parameters.Has<InsertOrientation>())
                    return;
                InsertOrientation insertOrientation = CloneVM.Item.Parameters.GetParameter<InsertOrientation>();
                if (insertOrientation.Value == value)
                    return;
                insertOrientation.Value = value;
                Render.Update();
                OnPropertyChanged(nameof(InsertOrientation));
            }
        }

        #region PROPERTIES

        public double NewWindowHeight
        {
            get => newWindowHeight;
            set
            {
                // Equal values are ignored so that bindings receive no needless change
                // notifications.
                if (value == newWindowHeight)
                    return;
                newWindowHeight = value;
                OnPropertyChanged(nameof(NewWindowHeight));
            }
        }

        public double NewWindowWidth
        {
            get => newWindowWidth;
            set
            {
                if (value == newWindowWidth)
                    return;
                newWindowWidth = value;
                OnPropertyChanged(nameof(NewWindowWidth));
            }
        }

        public double PrevWindowHeight
        {
            get => prevWindowHeight;
            set
            {
                if (value == prevWindowHeight)
                    return;
                prevWindowHeight = value;
                OnPropertyChanged(nameof(PrevWindowHeight));
            }
        }

        public double PrevWindowWidth
        {
            get => prevWindowWidth;
            set
            {
                if (value == prevWindowWidth)
                    return;
                prevWindowWidth = value;
                OnPropertyChanged(nameof(PrevWindowWidth));
            }
        }
        #endregion
    }
}
