/*
 * Each editor edits a clone and closes by popping itself from Base.Instance with true for Save or
 * Save As and false for Cancel. Any property change of the clone sets ChangesDetected, which
 * doubles as the discard warning, and refreshes Errors and HasErrors, which gate both save
 * commands. Inputs are registered per parameter type. A value entered in one of them is converted
 * to internal units and stored on the clone, and then UpdateDependencies recomputes the meta
 * parameters, makes every registered input read its value again and redraws. Render draws the
 * clone through a delegate, so it always shows the current edited state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ToolManager.Commands;
using ToolManager.Helpers;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Parameters;
using ToolManager.Render;
using ToolManager.STLViewer;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel.Modal;
using ToolManager.ViewModel.Rendering;

namespace ToolManager.ViewModel.Edit
{
    /// <summary>
    /// Base of the item editors. The editor works on a clone of the item (CloneVM); Save hands the
    /// clone's state to the original, Save As keeps it as a new item, Cancel drops it. Each edited
    /// parameter gets an up-down input (CreateDoubleUpDown, CreateIntegerUpDown) that shows the
    /// value in the interface unit of the item's unit system and writes it back in internal units.
    /// </summary>
    public abstract class LibraryItemEdit : ISubWindow, INotifyPropertyChanged
    {
        private bool changesDetected;
        private bool showSTLViewer;
        private STLViewerMainControl stlViewerWindow;

        /// <summary>The inputs made so far, by parameter type; each re-reads its value on Render.</summary>
        protected readonly Dictionary<Type, IRender> unitSystemWatchers = new Dictionary<Type, IRender>();

        protected LibraryItemEdit(LibraryItemVM itemVm)
        {
            OriginalItemVM = itemVm;
            // The original item stays unchanged while editing; only a subclass's Save copies the
            // clone's state back.
            var clone = itemVm.Item.CloneAsBase();
            clone.Library = itemVm.Item.Library;
            CloneVM = clone.AsViewModel();
            // The clone counts as unlisted. Save As adds it to a library view model, whose
            // InsertItem then adds the item to the library if it is not already there.
            CloneVM.LibraryVM = null;
            // An item already in a library can also be kept as a copy.
            ShowSaveAs = itemVm.LibraryVM != null;

            // Assembly editors get the assembly ruler and all other editors get the edit ruler.
            Render = new ItemRender(() => CloneVM.Item, true, (lookUp, distance) => this is AssemblyEdit
                ? new Ruler.AssemblyRulerGenerator(lookUp, distance)
                : new Ruler.EditRulerGenerator(lookUp, distance));
            Render.RenderItemDoubleClickedEvent += OnRenderItemDoubleClicked;

            // Any change to the clone counts as an edit and re-raises the error properties so that
            // bound error displays update.
            CloneVM.Item.PropertyChanged += (s, e) =>
            {
                ChangesDetected = true;
                OnPropertyChanged(nameof(Errors));
                OnPropertyChanged(nameof(HasErrors));
            };

            // Saving is blocked only by messages of type Error, as HasErrors checks.
            SaveCommand = new CallbackCommand(_ => !HasErrors, _ => Save());
            // Save As also needs ShowSaveAs, which is true only when the original item was listed
            // in a library.
            SaveAsCommand = new CallbackCommand(_ => ShowSaveAs && !HasErrors, _ => SaveAs());
            CancelCommand = new CallbackCommand(_ => true, _ =>
            {
                // With changes pending, the discard decision is pushed first and Cancel runs only
                // on a true result; without changes the editor closes at once.
                if (HasWarning)
                    Base.Instance.Push(Decision, result => { if (result) Cancel(); });
                else
                    Cancel();
            });
        }

        public LibraryItemVM OriginalItemVM { get; }

        public LibraryItemVM CloneVM { get; }

        public bool ShowSaveAs { get; set; }

        public ItemRender Render { get; }

        /// <summary>The view showing this editor (set by the view).</summary>
        public object View { get; set; }

        public ICommand SaveCommand { get; }
        public ICommand SaveAsCommand { get; }
        /// <summary>
        /// The protected setter lets a subclass replace the cancel behaviour.
        /// </summary>
        public ICommand CancelCommand { get; protected set; }

        /// <summary>The unit system the inputs show values in.</summary>
        protected virtual DialogBindingContext Context => new ItemEditorContext(() => EUnitSystem.Metric);

        public bool ChangesDetected
        {
            get => changesDetected;
            set
            {
                // Returning on an equal value keeps repeated edits from raising the notifications
                // again.
                if (changesDetected == value)
                    return;
                changesDetected = value;
                OnPropertyChanged(nameof(ChangesDetected));
                // HasWarning mirrors ChangesDetected, so its change is announced as well.
                OnPropertyChanged(nameof(HasWarning));
            }
        }

        /// <summary>The broken rules of the edited item, one text per parameter.</summary>
        public IDictionary<string, string> Errors => CloneVM.Item.ParameterValidator.ValidateAll()
            .Where(e => e.Value?.Messages?.Any() == true)
            .ToDictionary(e => e.Key.GetType().Name, e => string.Join(Environment.NewLine, e.Value.Messages.Select(m => m.Message)));

        /// <summary>
        /// Stricter than Errors, which lists every parameter with any message: this is true only if
        /// some message has type Error, so a parameter whose messages are all of another type shows
        /// in Errors but does not block saving.
        /// </summary>
        public bool HasErrors => CloneVM.Item.ParameterValidator.ValidateAll()
            .Any(e => e.Value?.Messages?.Any(m => m.Type == Model.Enums.EMessageType.Error) == true);

        #region ISubWindow

        public bool HasWarning => ChangesDetected;

        /// <summary>
        /// A new Choice is made on every read, titled with the editor's ViewTitle.
        /// </summary>
        public IDecision Decision => new Choice(Resources.DiscardChanges, ViewTitle);

        public abstract string ViewTitle { get; }

        #endregion

        #region File

        /// <summary>The file the item refers to (a mount's model, a custom shape).</summary>
        public string Filename
        {
            // MountFile takes precedence when the item has both parameters; with neither, the name
            // is empty.
            get => CloneVM.Item.Parameters.Has<MountFile>() ? CloneVM.Item.Parameters.Get<MountFile>("")
                 : CloneVM.Item.Parameters.Has<Filename>() ? CloneVM.Item.Parameters.Get<Filename>("") : "";
            set
            {
                // Writes MountFile when the item has it and Filename otherwise.
                if (CloneVM.Item.Parameters.Has<MountFile>())
                    CloneVM.Item.Parameters.Set<MountFile>(value);
                else
                    CloneVM.Item.Parameters.Set<Filename>(value);
                OnPropertyChanged(nameof(Filename));
            }
        }

        /// <summary>The file name, taken relative to the library's folder unless it is rooted.</summary>
        public string FilenameAbsolute()
        {
            var file = Filename;
            // The original's library path is used. For example, file "a.stl" with library path
            // "C:\lib\tools.xml" resolves to "C:\lib\a.stl".
            var libraryPath = OriginalItemVM.Item.Library?.Path;
            // An empty or rooted name, or an item with no library path, comes back unchanged.
            if (string.IsNullOrEmpty(file) || System.IO.Path.IsPathRooted(file) || libraryPath == null)
                return file;
            return System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(libraryPath), file));
        }

        public STLViewerMainControl STLViewerWindow
        {
            get => stlViewerWindow;
            set
            {
                stlViewerWindow = value;
                OnPropertyChanged(nameof(STLViewerWindow));
            }
        }

        /// <summary>
        /// Computed from STLViewerWindow on each read.
        /// </summary>
        public bool STLViewerWindowLoaded => STLViewerWindow != null;

        public bool ShowSTLViewer
        {
            get => showSTLViewer;
            set
            {
                showSTLViewer = value;
                OnPropertyChanged(nameof(ShowSTLViewer));
            }
        }

        #endregion

        #region Save and cancel

        /// <summary>Closes the editor; the pushing callback gets true.</summary>
        protected virtual void Save() => Base.Instance.Pop(true);

        /// <summary>
        /// The base versions only close the editor; subclasses store the clone before calling them.
        /// </summary>
        protected virtual void SaveAs() => Base.Instance.Pop(true);

        /// <summary>
        /// Closing with false drops the clone with all its changes.
        /// </summary>
        protected virtual void Cancel() => Base.Instance.Pop(false);

        #endregion

        #region Render

        public void RenderUpdate() => Render.Update();

        /// <summary>
        /// Empty hooks for subclasses. The double-click hook is subscribed for every editor in the
        /// constructor; the others fire only where a subclass subscribes them.
        /// </summary>
        protected virtual void OnRenderItemSelected(object sender, IRenderItem ir)
        {
        }

        protected virtual void OnRenderItemMouseOver(object sender, (IRenderItem, bool) tuple)
        {
        }

        protected virtual void OnRenderItemDoubleClicked(object sender, IRenderItem ir)
        {
        }

        /// <summary>A click on a drawn shape puts the focus into the input of its first parameter.</summary>
        protected void OnRenderItemClicked(IEnumerable<(Type, int)> parameters)
        {
            // Types are checked in the shape's order, and the first one with a registered input
            // wins; if none has an input, focus stays where it is.
            var first = parameters.Select(p => p.Item1).FirstOrDefault(t => unitSystemWatchers.ContainsKey(t));
            if (first == null)
                return;
            // The render's focus is set before keyboard focus moves, and the control's
            // GotKeyboardFocus then also raises FocusAcquired.
            Render.FocusedParameter = first;
            (unitSystemWatchers[first] as System.Windows.UIElement)?.Focus();
        }

        #endregion

        #region Inputs

        public DoubleUpDown CreateDoubleUpDown(Type parameterType)
        {
            var upDown = new DoubleUpDown(this, parameterType);
            // A later input for the same parameter type replaces the earlier one, so only the
            // newest is refreshed by UpdateDependencies and focused on a click.
            unitSystemWatchers[parameterType] = upDown;
            return upDown;
        }

        public IntegerUpDown CreateIntegerUpDown(Type parameterType)
        {
            var upDown = new IntegerUpDown(this, parameterType);
            unitSystemWatchers[parameterType] = upDown;
            return upDown;
        }

        /// <summary>
        /// After a value changed: the derived values are computed again, every input re-reads its
        /// value and the drawing is redone.
        /// </summary>
        public void UpdateDependencies()
        {
            // Meta parameters are recomputed before the inputs read again, so derived values shown
            // in them already reflect the new write.
            CloneVM.Item.ComputeAllMetaParameters();
            foreach (var watcher in unitSystemWatchers.Values)
                watcher.Render();
            RenderUpdate();
            OnPropertyChanged(nameof(Errors));
            OnPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// Converts a stored value into what the input shows; a parameter missing from the clone
        /// shows as 0.
        /// </summary>
        private double ReadValue(Type parameterType)
        {
            var parameter = CloneVM.Item.Parameters.GetByType(parameterType);
            if (parameter == null)
                return 0;
            double value = Convert.ToDouble(parameter.ObjectValue);
            // Int values carry no unit and pass through unconverted.
            if (parameter.ObjectValue is int)
                return value;
            return UnitConverter.Convert(value, parameter.Measurement.GetInternalUnit(), Context.GetInterfaceUnit(parameter.Measurement));
        }

        /// <summary>
        /// A parameter missing from the clone drops the write without marking a change.
        /// </summary>
        private void WriteValue(Type parameterType, double value)
        {
            var parameter = CloneVM.Item.Parameters.GetByType(parameterType);
            if (parameter == null)
                return;
            if (parameter.ObjectValue is int)
                parameter.ObjectValue = (int)Math.Round(value);
            else
                parameter.ObjectValue = UnitConverter.Convert(value, Context.GetInterfaceUnit(parameter.Measurement), parameter.Measurement.GetInternalUnit());
            // Every write counts as a change, even when the new value equals the old one.
            ChangesDetected = true;
            UpdateDependencies();
        }

        /// <summary>Input of a parameter with a double value, shown in the interface unit.</summary>
        public class DoubleUpDown : Xceed.Wpf.Toolkit.DoubleUpDown, IUpDown
        {
            private readonly UpDownEvents events;

            public DoubleUpDown(LibraryItemEdit edit, Type parameterType)
            {
                ParameterType = parameterType;
                // Shows at most three decimals, so 12.3456 appears as 12.346 and 5 appears as 5.
                FormatString = "0.###";
                // The spinner steps by 0.1 in the interface unit.
                Increment = 0.1;
                // UpDownEvents reads the parameter in its constructor, so the control shows the
                // stored value from the start; an empty control counts as 0.
                events = new UpDownEvents(this, () => edit.ReadValue(parameterType), v => edit.WriteValue(parameterType, v),
                    v => Value = v, () => Value ?? 0, h => ValueChanged += (s, e) => h());
                Name = parameterType.Name;
            }

            public Type ParameterType { get; }

            public double ValueD
            {
                // An empty control reads as 0.
                get => Value ?? 0;
                set => Value = value;
            }

            public void Render() => events.Render();

            public event PropertyChangedEventHandler PropertyChanged { add => events.PropertyChanged += value; remove => events.PropertyChanged -= value; }
            /// <summary>
            /// The IUpDown events are implemented explicitly so they do not clash with the
            /// control's own MouseEnter, MouseLeave and MouseDown events.
            /// </summary>
            event EventHandler IUpDown.FocusAcquired { add => events.FocusAcquired += value; remove => events.FocusAcquired -= value; }
            event EventHandler IUpDown.MouseEnter { add => events.MouseEnter += value; remove => events.MouseEnter -= value; }
            event EventHandler IUpDown.MouseLeave { add => events.MouseLeave += value; remove => events.MouseLeave -= value; }
            event EventHandler IUpDown.MouseDown { add => events.MouseDown += value; remove => events.MouseDown -= value; }
            /// <summary>
            /// The spinner command does nothing; spinning changes Value and goes through
            /// ValueChanged.
            /// </summary>
            public ICommand SpinnerCommand => events.SpinnerCommand;
            public ICommand FocusChanged => events.FocusChanged;
            public ICommand MouseEnterCommand => events.MouseEnterCommand;
            public ICommand MouseLeaveCommand => events.MouseLeaveCommand;
            public ICommand MouseDownCommand => events.MouseDownCommand;
        }

        /// <summary>Input of a parameter with an integer value.</summary>
        public class IntegerUpDown : Xceed.Wpf.Toolkit.IntegerUpDown, IUpDown
        {
            private readonly UpDownEvents events;

            public IntegerUpDown(LibraryItemEdit edit, Type parameterType)
            {
                ParameterType = parameterType;
                events = new UpDownEvents(this, () => edit.ReadValue(parameterType), v => edit.WriteValue(parameterType, v),
                    v => Value = (int)Math.Round(v), () => Value ?? 0, h => ValueChanged += (s, e) => h());
                Name = parameterType.Name;
            }

            public Type ParameterType { get; }

            public void Render() => events.Render();

            public event PropertyChangedEventHandler PropertyChanged { add => events.PropertyChanged += value; remove => events.PropertyChanged -= value; }
            event EventHandler IUpDown.FocusAcquired { add => events.FocusAcquired += value; remove => events.FocusAcquired -= value; }
            event EventHandler IUpDown.MouseEnter { add => events.MouseEnter += value; remove => events.MouseEnter -= value; }
            event EventHandler IUpDown.MouseLeave { add => events.MouseLeave += value; remove => events.MouseLeave -= value; }
            event EventHandler IUpDown.MouseDown { add => events.MouseDown += value; remove => events.MouseDown -= value; }
            public ICommand SpinnerCommand => events.SpinnerCommand;
            public ICommand FocusChanged => events.FocusChanged;
            public ICommand MouseEnterCommand => events.MouseEnterCommand;
            public ICommand MouseLeaveCommand => events.MouseLeaveCommand;
            public ICommand MouseDownCommand => events.MouseDownCommand;
        }

        /// <summary>
        /// What both inputs share: reading the parameter into the control (Render), writing a typed
        /// or stepped value back, and passing focus and mouse events on as plain events.
        /// </summary>
        private sealed class UpDownEvents
        {
            private readonly Func<double> read;
            private readonly Action<double> show;
            /// <summary>
            /// True only while Render pushes a value into the control, so the ValueChanged this
            /// causes is not written back to the parameter.
            /// </summary>
            private bool rendering;

            public UpDownEvents(System.Windows.Controls.Control control, Func<double> read, Action<double> write,
                Action<double> show, Func<double> current, Action<Action> onValueChanged)
            {
                this.read = read;
                this.show = show;
                // The first read happens before the ValueChanged handler is attached.
                Render();
                onValueChanged(() =>
                {
                    if (rendering)
                        return;
                    // current maps an empty control to 0, so clearing the box stores 0.
                    write(current());
                    // The notification is raised with the control as sender, after the parameter
                    // and its dependencies are updated.
                    PropertyChanged?.Invoke(control, new PropertyChangedEventArgs("Value"));
                });
                control.GotKeyboardFocus += (s, e) => FocusAcquired?.Invoke(control, EventArgs.Empty);
                control.MouseEnter += (s, e) => MouseEnter?.Invoke(control, EventArgs.Empty);
                control.MouseLeave += (s, e) => MouseLeave?.Invoke(control, EventArgs.Empty);
                control.PreviewMouseDown += (s, e) => MouseDown?.Invoke(control, EventArgs.Empty);
                SpinnerCommand = new CallbackCommand(_ => true, _ => { });
                // The commands raise the same events as the control handlers, for bindings that
                // use commands.
                FocusChanged = new CallbackCommand(_ => true, _ => FocusAcquired?.Invoke(control, EventArgs.Empty));
                MouseEnterCommand = new CallbackCommand(_ => true, _ => MouseEnter?.Invoke(control, EventArgs.Empty));
                MouseLeaveCommand = new CallbackCommand(_ => true, _ => MouseLeave?.Invoke(control, EventArgs.Empty));
                MouseDownCommand = new CallbackCommand(_ => true, _ => MouseDown?.Invoke(control, EventArgs.Empty));
            }

            public event PropertyChangedEventHandler PropertyChanged;
            public event EventHandler FocusAcquired, MouseEnter, MouseLeave, MouseDown;
            public ICommand SpinnerCommand { get; }
            public ICommand FocusChanged { get; }
            public ICommand MouseEnterCommand { get; }
            public ICommand MouseLeaveCommand { get; }
            public ICommand MouseDownCommand { get; }

            public void Render()
            {
                // Setting the flag before show and clearing it after makes the handler skip
                // exactly the change that show causes.
                rendering = true;
                show(read());
                rendering = false;
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null name tells bindings that all properties changed.
        /// </summary>
        public void OnPropertyChanged(string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
