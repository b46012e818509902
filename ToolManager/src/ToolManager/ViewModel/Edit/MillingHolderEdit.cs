/*
 * Backs an editor for a milling holder's list of segments, keeping an observable row list, the
 * holder's HolderSegments parameter and the render in step. Rows are either established segments,
 * whose values are converted from interface units to internal units and written to the parameter,
 * or new segments that start at zero and stay out of the parameter until their view model has no
 * errors, when they swap themselves for an established row. Batched edits set
 * suppressHolderCollectionChanged so the collection handler skips its own parameter write, then
 * call HolderSegmentsToParameter once. Render items count established rows only, so selection and
 * hover translate indices between the two numberings. HolderToInterface rebuilds the rows from the
 * parameter at construction and whenever the unit system changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ToolManager.Commands;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using ToolManager.Render;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel.Modal;

namespace ToolManager.ViewModel.Edit
{
    public class MillingHolderEdit : ComponentEdit
    {
        /// <summary>
        /// Formats the resource title with the name of the item being edited.
        /// </summary>
        public override string ViewTitle => string.Format(Resources.EditingHolderX, this.OriginalItemVM.Item.Name);

        public ICommand NewSegmentCommand { get; protected set; }
        public ICommand DeleteSegmentCommand { get; protected set; }
        public ICommand DeleteAllSegmentsCommand { get; protected set; }

        // This event is fired when a new Holder segment is added.
        public event EventHandler ItemAdded;

        /// <summary>
        /// Height left for the segment list after a fixed offset is subtracted from the window
        /// height; a 600 pixel window with the default offset of 120 gives 480.
        /// </summary>
        public double SegmentListHeight
        {
            get
            {
                return NewWindowHeight - pixelOffset;
            }
        }

        /// <summary>
        /// Stores both sizes but raises a change only for SegmentListHeight, the one value here
        /// derived from them.
        /// </summary>
        public override void SetNewWindowSize(double prevWindowWidth, double prevWindowHeight, double newWindowWidth, double newWindowHeight)
        {
            NewWindowHeight = newWindowHeight;
            NewWindowWidth = newWindowWidth;

            PrevWindowHeight = prevWindowHeight;
            PrevWindowWidth = prevWindowWidth;

            OnPropertyChanged(nameof(SegmentListHeight));
        }

        /// <summary>
        /// Pixels reserved for the rest of the view above or below the segment list.
        /// </summary>
        public int pixelOffset = 120;
        public ObservableCollection<Segment> HolderSegments { get; } = new ObservableCollection<Segment>();

        /// <summary>
        /// Both null and -1 mean no row is selected; the commands and setters check for a value of
        /// zero or more.
        /// </summary>
        private int? selectedIndex = -1;

        public MillingHolderEdit(MillingHolderVM millingHolderVm, bool partOfAssemblyEdit) : base(millingHolderVm, partOfAssemblyEdit)
        {
            // subscribe for click event of rendered item to manage selection
            this.Render.RenderItemClickedEvent += this.OnRenderItemSelected;

            // subscribe for mouse over event of rendered item to manage highlighting
            this.Render.RenderItemMouseOverEvent += this.OnRenderItemMouseOver;

            // The limit counts new and established rows alike, so incomplete rows also use up the
            // maximum.
            NewSegmentCommand = new CallbackCommand
            (
                _ => HolderSegments.Count() < MillingHolder.MaxHolderSegments,
                _ =>
                {
                    // Suppressed because a new row adds nothing to the parameter; the write below
                    // then only refreshes the render.
                    suppressHolderCollectionChanged = true;
                    var newVm = new HolderSegmentVM(this, new HolderSegment(0, 0, 0), Context);
                    HolderSegments.Add(new NewSegment(this, newVm));
                    // Selecting a new row clears the render selection, since a new segment has no
                    // render item.
                    SelectedIndex = HolderSegments.Count() - 1;
                    suppressHolderCollectionChanged = false;
                    HolderSegmentsToParameter();
                    ItemAdded?.Invoke(this, EventArgs.Empty);
                }
            );

            DeleteSegmentCommand = new CallbackCommand
            (
                _ => selectedIndex >= 0,
                _ =>
                {
                    // Acts on the selected row; with no selection nothing is removed.
                    if (!(selectedIndex >= 0))
                        return;
                    suppressHolderCollectionChanged = true;
                    // Removal is suppressed and the parameter is written once afterwards, so the
                    // render updates after the selection has been cleared.
                    HolderSegments.RemoveAt(selectedIndex.GetValueOrDefault());
                    SelectedIndex = null;
                    suppressHolderCollectionChanged = false;
                    HolderSegmentsToParameter();
                }
            );

            DeleteAllSegmentsCommand = new CallbackCommand
            (
                _ => HolderSegments.Count() > 0,
                _ =>
                {
                    // The segments are cleared only after the user confirms in the modal choice;
                    // declining leaves the list and the parameter unchanged.
                    var choice = new Choice(Resources.AreYouSureYouWantToDeleteAllHolderSegments, Resources.DeleteAllHolderSegments);
                    Base.Instance.Push(choice, result =>
                    {
                        if (result)
                        {
                            suppressHolderCollectionChanged = true;
                            HolderSegments.Clear();
                            SelectedIndex = null;
                            suppressHolderCollectionChanged = false;
                            HolderSegmentsToParameter();
                        }
                    });
                }
            );

            // Fills the rows before the CollectionChanged handler is attached, so the initial fill
            // neither marks changes nor writes the parameter.
            HolderToInterface();

            // From here on, every add, remove or move updates first and last flags and, unless
            // suppressed, the parameter.
            HolderSegments.CollectionChanged += HolderSegments_CollectionChanged;

            PropertyChanged += (s, e) =>
            {
                // A unit system change rebuilds every established row so its values appear in the
                // new interface unit.
                if (e.PropertyName == nameof(UnitSystem))
                {
                    HolderToInterface();
                }
            };

            // Needed because the handler was not attached during the initial fill, so IsFirst and
            // IsLast are still unset.
            UpdateIndexMonitoring();
        }

        /// <summary>
        /// Runs the save at once when every row is established; otherwise it asks first, because
        /// new segments are not in the parameter and would be left out of the saved item.
        /// </summary>
        private void PreSaveCheck(Action saveAction)
        {
            if (HolderSegments.OfType<NewSegment>().Any())
            {
                var choice = new Choice(Resources.YouHaveIncompleteHolderSegments, Resources.IncompleteHolderSegment);
                Base.Instance.Push(choice, result =>
                {
                    if (result)
                    {
                        saveAction.Invoke();
                    }
                });
            }
            else
            {
                saveAction.Invoke();
            }
        }

        /// <summary>
        /// Rounds each row's values to three decimals, so 12.34567 is stored as 12.346, then writes
        /// the rounded established rows to the parameter.
        /// </summary>
        private void SaveHolderSegments()
        {
            // Round display values to to .001
            // Since Holder "New Segments" are set to zero, this will only affect Established Segments
            foreach (var holderSegment in HolderSegments)
            {
                holderSegment.HolderSegmentVM.Segment.UpperDiameter = Math.Round(holderSegment.HolderSegmentVM.Segment.UpperDiameter, 3);
                holderSegment.HolderSegmentVM.Segment.LowerDiameter = Math.Round(holderSegment.HolderSegmentVM.Segment.LowerDiameter, 3);
                holderSegment.HolderSegmentVM.Segment.Length = Math.Round(holderSegment.HolderSegmentVM.Segment.Length, 3);
            }
            HolderSegmentsToParameter();
        }

        /// <summary>
        /// Rounding and the parameter write happen inside the confirmed action, so a declined save
        /// changes nothing.
        /// </summary>
        protected override void Save()
        {
            PreSaveCheck(() =>
            {
                SaveHolderSegments();
                base.Save();
            });
        }

        protected override void SaveAs()
        {
            PreSaveCheck(() =>
            {
                SaveHolderSegments();
                base.SaveAs();
            });
        }

        /// <summary>
        /// Raised after a render click has been turned into a row selection; carries the new
        /// SelectedIndex.
        /// </summary>
        public event EventHandler<int?> RenderItemClicked;

        /// <summary>
        /// Converts a render-item index, which counts only established segments, into a position in
        /// HolderSegments that skips new segments. Example: for [New, Est, New, Est], index 1 stops
        /// at i = 3 with establishedCount = 2 and newCount = 2, so it returns 3. The index must be
        /// below the number of established segments, or the loop reads past the end.
        /// </summary>
        private int MapIndex(int index)
        {
            // The loop stops right after counting an established row, so the returned position
            // always holds an established segment.
            var establishedCount = 0;
            var newCount = 0;
            var i = 0;
            do
            {
                if (HolderSegments[i] is NewSegment)
                    newCount++;
                else
                    establishedCount++;
                i++;
            } while (establishedCount <= index);
            return establishedCount + newCount - 1;
        }

        /// <summary>
        /// Takes the index from the render item's shape input: a list form gives 0, the indexed
        /// form gives its own index, and any other form throws NotSupportedException. Only the
        /// first index is used.
        /// </summary>
        protected override void OnRenderItemSelected(object sender, IRenderItem ir)
        {
            var index = ir.ShapeInput.Match(
                p => p.Select(pr => (pr, 0)),
                (p, idx) => new List<(Type, int)> {(p, idx)},
                _ => throw new NotSupportedException()
            ).Select(pp => pp.Item2).First();

            SelectedIndex = MapIndex(index);

            RenderItemClicked?.Invoke(this, SelectedIndex);
        }

        /// <summary>
        /// Double clicks on render items do nothing in this editor.
        /// </summary>
        protected override void OnRenderItemDoubleClicked(object sender, IRenderItem ir)
        {
            return;
        }

        /// <summary>
        /// Uses the same index extraction as a click, clears hover on every established row, then
        /// sets it on the one under the mouse. The cast cannot fail because MapIndex lands on an
        /// established row.
        /// </summary>
        protected override void OnRenderItemMouseOver(object sender, (IRenderItem, bool) tuple)
        {
            var index = tuple.Item1.ShapeInput.Match(
                p => p.Select(pr => (pr, 0)), 
                (p, idx)=>new List<(Type, int)>{(p, idx)}, 
                _ => throw new NotSupportedException())
                .Select(pp => pp.Item2).First();

            var selectedHolder = HolderSegments[MapIndex(index)] as EstablishedSegment;

            foreach (var hvc in HolderSegments.OfType<EstablishedSegment>())
            {
                hvc.IsMouseOver = false;
            }
            selectedHolder.IsMouseOver = tuple.Item2;
        }

        /// <summary>
        /// Marks only the row at position 0 as first and only the last row as last; the view can
        /// use these flags for the move commands.
        /// </summary>
        private void UpdateIndexMonitoring()
        {
            for (var i = 0; i < HolderSegments.Count(); i++)
            {
                HolderSegments[i].IsFirst = i == 0;
                HolderSegments[i].IsLast = i == HolderSegments.Count() - 1;
            }
        }

        private void HolderSegments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            UpdateIndexMonitoring();
            // Once any new segment is present, the change flag is set and stays set; removing the
            // new row later does not clear it.
            ChangesDetected = ChangesDetected || HolderSegments.OfType<NewSegment>().Any();

            // Batched edits set this flag and write the parameter themselves, so the write here
            // would only repeat the work.
            if (suppressHolderCollectionChanged)
            {
                return;
            }

            HolderSegmentsToParameter();
        }

        private bool suppressHolderCollectionChanged = false;

        /// <summary>
        /// Writes only established rows, each converted from the parameter's interface unit to its
        /// internal unit, replacing the whole list, then redraws the render. New segments never
        /// reach the parameter.
        /// </summary>
        public void HolderSegmentsToParameter()
        {
            var par = CloneVM.Item.Parameters.GetParameter<HolderSegments>();
            par.Value = HolderSegments.OfType<EstablishedSegment>().Select(v =>
                Helpers.UnitConverter.Convert(v.HolderSegmentVM.Segment, Context.GetInterfaceUnit(par.Measurement), par.Measurement.GetInternalUnit())).ToList();

            this.RenderUpdate();
        }

        private void HolderToInterface()
        {
            // Keeps a copy of the current rows so new segments can be put back in their positions
            // after the list is cleared.
            var _segments = new Segment[HolderSegments.Count()];
            HolderSegments.CopyTo(_segments, 0);

            var holderSegmentsPar = CloneVM.Item.Parameters.GetParameter<HolderSegments>();
            var parameterSegments = holderSegmentsPar?.Value;

            suppressHolderCollectionChanged = true;
            HolderSegments.Clear();

            // Without a parameter value the list is left empty.
            if (parameterSegments is null)
                return;

            // no segments shown yet, build them all from the parameter
            if (_segments.Length == 0)
            {
                parameterSegments.ForEach(seg =>
                    HolderSegments.Add(new EstablishedSegment(this,
                        new HolderSegmentVM(this,
                            Helpers.UnitConverter.Convert(seg, holderSegmentsPar.Measurement.GetInternalUnit(), Context.GetInterfaceUnit(holderSegmentsPar.Measurement)),
                            Context))));
            }
            else
            {
                // Established rows take the parameter's values in order, one per established row,
                // and new rows keep their place. For rows [Est, New, Est] and parameter values [A,
                // B] the result is [A, New, B], with A and B converted to the interface unit.
                var index = 0;
                foreach (var segment in _segments)
                {
                    if (segment is EstablishedSegment)
                    {
                        var hsvm = new HolderSegmentVM(this, Helpers.UnitConverter.Convert(parameterSegments[index++], holderSegmentsPar.Measurement.GetInternalUnit(), Context.GetInterfaceUnit(holderSegmentsPar.Measurement)), Context);
                        // Rounds the freshly converted values for display, for example after a
                        // switch between unit systems.
                        hsvm.TryRoundAll();
                        HolderSegments.Add(new EstablishedSegment(this, hsvm));
                    }
                    else
                    {
                        HolderSegments.Add(segment);
                    }
                }
            }

            // Shows the interface unit of the parameter's measurement, wrapped by the Unit getter.
            Unit = Context.GetInterfaceUnit(CloneVM.Item.Parameters.GetParameter<HolderSegments>().Measurement).FormatUnit();

            suppressHolderCollectionChanged = false;
            // Asks the default collection view to re-read the rows after they were replaced while
            // notifications were suppressed.
            CollectionViewSource.GetDefaultView(HolderSegments)?.Refresh();

            RenderUpdate();
            OnPropertyChanged(nameof(HolderToInterface));
        }

        private string unit;

        public string Unit
        {
            // Wraps the stored unit, so a unit of mm reads as "(mm)" followed by two spaces; the
            // equality check in the setter compares the bare unit.
            get { return "(" + unit + ")  "; }
            set
            {
                if (unit == value)
                {
                    return;
                }
                unit = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting a row also selects its render item; setting null, a negative value or a new
        /// segment clears the render selection. A non-negative value must be a valid row position.
        /// </summary>
        public int? SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                if (value == selectedIndex)
                {
                    return;
                }
                selectedIndex = value;
                // Counts the new segments up to and including the selected row; a null value takes
                // no rows and counts zero.
                var holderSegmentOffset = HolderSegments.Take((value ?? -1) + 1).OfType<NewSegment>().Count();
                if (value > -1 && HolderSegments[value.GetValueOrDefault()] is EstablishedSegment established)
                {

                    // Render indices count established rows from the end of the list. For rows
                    // [Est, New, Est] with row 2 selected: 2 established, offset 1, so the index
                    // is 2 - 1 - 2 + 1 = 0; selecting row 0 gives 2 - 1 - 0 + 0 = 1.
                    Render.SetRenderItemSelectedWithIdx(HolderSegments.OfType<EstablishedSegment>().Count() - 1 - selectedIndex + holderSegmentOffset);
                }
                else
                {
                    if (!value.HasValue || value < 0 || HolderSegments[value.GetValueOrDefault()] is NewSegment)
                        Render.SetRenderItemSelectedWithComponent(null);
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Uses the same reversed numbering as SelectedIndex to pass a row's hover state to the
        /// render; negative indices and new segments are ignored because they have no render item.
        /// </summary>
        public void SetHolderSegmentMouseOver(int index, bool mouseOver)
        {
            if (index < 0) return;
            if (HolderSegments[index] is NewSegment) return;
            var newSegmentCount = HolderSegments.Take(index+1).OfType<NewSegment>().Count();
            Render.SetRenderItemMouseOver(HolderSegments.OfType<EstablishedSegment>().Count() - 1 - index + newSegmentCount, mouseOver);
        }

        /// <summary>
        /// Moves the given row and selects it at its new position. The position comes from the
        /// item itself. Only the insert is left unsuppressed, so the parameter is written
        /// once with the new order.
        /// </summary>
        public void MoveHolderSegment(int direction, Segment item)
        {
            // For an item at position 2 moved with direction -1, it is removed at 2, inserted at 1
            // and row 1 is selected.
            var currentIndex = HolderSegments.IndexOf(item);

            suppressHolderCollectionChanged = true;
            HolderSegments.RemoveAt(currentIndex);

            suppressHolderCollectionChanged = false;
            HolderSegments.Insert(currentIndex + direction, item);
            SelectedIndex = currentIndex + direction;
        }

        /// <summary>
        /// Base row that wraps one HolderSegmentVM, forwards its error state to the view and gives
        /// each row its own move and focus-lost commands.
        /// </summary>
        public abstract class Segment : INotifyPropertyChanged
        {
            private bool isFirst;
            private bool isLast;

            // Used to update subscribers with property value.
            public event PropertyChangedEventHandler PropertyChanged;


            public HolderSegmentVM HolderSegmentVM { get; set; }

            public ICommand UpCommand { get; protected set; }
            public ICommand DownCommand { get; protected set; }

            public ICommand UpperFocusLostCommand { get; protected set; }
            public ICommand LowerFocusLostCommand { get; protected set; }
            public ICommand LengthFocusLostCommand { get; protected set; }



            /// <summary>
            /// These flags are read from the view model and are raised again only when its
            /// HasErrors property changes.
            /// </summary>
            public bool HasErrors => HolderSegmentVM.HasErrors;
            public bool LessThanZero => HolderSegmentVM.HasLessThanZeroErrors;
            public bool LargerThanHugeValue => HolderSegmentVM.HasLargerThanHugeValueErrors;
            /// <summary>
            /// Formats the resource message with a limit of 1e6.
            /// </summary>
            public string LargerThanHugeValueMessage => string.Format(Resources.AllValuesMustBeLessThanHugeValue, 1e6);

            public Segment(MillingHolderEdit parent, HolderSegmentVM hsvm)
            {
                HolderSegmentVM = hsvm;
                HolderSegmentVM.PropertyChanged += (o, e) =>
                {
                    // Raises all three error flags together, because HasErrors is the only view
                    // model change that is forwarded.
                    if (e.PropertyName == nameof(HolderSegmentVM.HasErrors))
                    {
                        OnPropertyChanged(nameof(HasErrors));
                        OnPropertyChanged(nameof(LessThanZero));
                        OnPropertyChanged(nameof(LargerThanHugeValue));
                    }
                };

                // Moves are delegated to the parent so suppression, the parameter write and
                // selection stay in one place; up is -1 and down is +1.
                UpCommand = new CallbackCommand
                (
                    _ => true,
                    _ => parent.MoveHolderSegment(-1, this)
                );
                DownCommand = new CallbackCommand
                (
                    _ => true,
                    _ => parent.MoveHolderSegment(1, this)
                );

                // The command parameter must be the TextBox that lost focus, since the queued
                // action writes the rounded text back into it.
                UpperFocusLostCommand = new CallbackCommand
                (
                    _ => true,
                    obj =>
                    {
                        // This will run after OnTextChanged and OnPropertyChanged
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke
                        (
                            new Action
                            (
                                () =>
                                {
                                    // Runs at SystemIdle priority so the binding has already
                                    // pushed the typed text into the view model before it is
                                    // rounded.
                                    HolderSegmentVM.TryRoundUpper();

                                    (obj as TextBox).Text = HolderSegmentVM.UpperDiameterString;
                                }
                            ),
                            System.Windows.Threading.DispatcherPriority.SystemIdle
                        );
                    }
                );
                LowerFocusLostCommand = new CallbackCommand
                (
                    _ => true,
                    obj =>
                    {
                        // This will run after OnTextChanged and OnPropertyChanged
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke
                        (
                            new Action
                            (
                                () =>
                                {
                                    // Same queued rounding as for the upper diameter, applied to
                                    // the lower diameter.
                                    HolderSegmentVM.TryRoundLower();
                                    (obj as TextBox).Text = HolderSegmentVM.LowerDiameterString;
                                }
                            ),
                            System.Windows.Threading.DispatcherPriority.SystemIdle
                        );
                    }
                );
                LengthFocusLostCommand = new CallbackCommand
                (
                    _ => true,
                    obj =>
                    {
                        // This will run after OnTextChanged and OnPropertyChanged
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke
                        (
                            new Action
                            (
                                () =>
                                {
                                    // Same queued rounding as for the upper diameter, applied to
                                    // the length.
                                    HolderSegmentVM.TryRoundLength();
                                    (obj as TextBox).Text = HolderSegmentVM.LengthString;
                                }
                            ),
                            System.Windows.Threading.DispatcherPriority.SystemIdle
                        );
                    }
                );
            }

            /// <summary>
            /// Raises a change only when the value really changes, so the pass over all rows after
            /// each collection change notifies only rows whose position flag changed.
            /// </summary>
            public bool IsFirst
            {
                get => isFirst;
                set
                {
                    if (isFirst == value)
                        return;
                    isFirst = value;
                    OnPropertyChanged();
                }
            }

            public bool IsLast
            {
                get => isLast;
                set
                {
                    if (isLast == value)
                        return;
                    isLast = value;
                    OnPropertyChanged();
                }
            }

            // Used to notify subscribers that a property has been changed.
            public void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            public void LostFocusUpper()
            {
                // Rounds to three decimals and writes the result as a string, which goes back
                // through the view model's string property.
                HolderSegmentVM.UpperDiameterString = Math.Round(HolderSegmentVM.UpperDiameter, 3).ToString();
            }

            public void LostFocusLower()
            {
                HolderSegmentVM.LowerDiameterString = Math.Round(HolderSegmentVM.LowerDiameter, 3).ToString();
            }

            public void LostFocusLength()
            {
                HolderSegmentVM.LengthString = Math.Round(HolderSegmentVM.Length, 3).ToString();
            }
        }

        /// <summary>
        /// A row whose values are in the parameter and that has a render item, so it can show hover
        /// state.
        /// </summary>
        public class EstablishedSegment : Segment
        {
            public ErrorMessage[] Errors { get; }
            public ErrorMessage[] NonActives { get; }

            private bool isMouseOver;

            public bool IsMouseOver
            {
                get => isMouseOver;
                set
                {
                    if (value == isMouseOver)
                        return;
                    isMouseOver = value;
                    OnPropertyChanged();
                }
            }

            public EstablishedSegment(MillingHolderEdit parent, HolderSegmentVM hsvm) : base(parent, hsvm)
            {
                // Starts with hover off; the setter ignores an unchanged value, so no change is
                // raised.
                IsMouseOver = false;
            }
        }

        /// <summary>
        /// A row being typed in; it stays out of the parameter until its values are valid.
        /// </summary>
        public class NewSegment : Segment
        {
            public NewSegment(MillingHolderEdit parent, HolderSegmentVM hsvm) : base(parent, hsvm)
            {
                // Can not manually add HolderSegments, only verified ones
                // Watches errors of the VM and commits new valid parameter when it gets set
                PropertyChangedEventHandler handler = null;
                // Runs on any property change of the view model and does the swap the first time
                // it reports no errors.
                handler = (o, e) =>
                {
                    // Only convert once
                    if (!HolderSegmentVM.HasErrors)
                    {
                        // Depends on this segment being the selected row, since the delete command
                        // removes whatever row is selected and then clears the selection.
                        var index = parent.SelectedIndex ?? -1;
                        parent.DeleteSegmentCommand.Execute(this);
                        // The insert is not suppressed, so the collection handler writes the
                        // parameter with the new established row included.
                        parent.HolderSegments.Insert(index, new EstablishedSegment(parent, HolderSegmentVM));
                        parent.SelectedIndex = index;
                        // Once we have managed to convert this item, stop watching
                        HolderSegmentVM.PropertyChanged -= handler;
                    }
                };
                // The handler refers to itself so it can unsubscribe after the single conversion.
                HolderSegmentVM.PropertyChanged += handler;
            }
        }
    }
}
