/*
 * Edits a mount through a clone of its view model and builds one numeric spinner per valid
 * parameter. Each non-position spinner's focus and mouse events set the parameter the renderer
 * highlights, and those spinners are stored by name in Parameters. The three mount-position
 * parameters get dedicated spinners whose getters move the STL viewer's marker when values change.
 * Cancel and Save run the base operation on a worker thread, then hide and close the viewer. A
 * Filename change reloads the viewer with the mount file at the current position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ToolManager.Commands;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.Parameters;
using ToolManager.Render;
using ToolManager.View.Edit;
using ToolManager.ViewModel.Data;
using Xceed.Wpf.Toolkit;
using static ToolManager.ViewModel.Edit.CutterEdit;

namespace ToolManager.ViewModel.Edit
{
    public class MountEdit : Edit.ComponentEdit
    {
        /// <summary>
        /// Spinners for each non-position parameter, keyed by the parameter type's name.
        /// </summary>
        public IDictionary<string, object> Parameters { get; }

        /// <summary>
        /// Last position value seen by the getter or setter, used to detect that the parameter
        /// changed since the previous read; the Y and Z pairs work the same way.
        /// </summary>
        private double _mountPositionX;
        private DoubleUpDown mountPositionX;

        private double _mountPositionY;
        private DoubleUpDown mountPositionY;

        private double _mountPositionZ;
        private DoubleUpDown mountPositionZ;

        public MountEdit(MountVM mountVM, bool partOfAssemblyEdit) : base(mountVM, partOfAssemblyEdit)
        {
            // Render clicks and hovers on shapes are mapped back to parameters by the handlers
            // below.
            Render.RenderItemClickedEvent += OnRenderItemSelected;
            Render.RenderItemMouseOverEvent += OnRenderItemMouseOver;

            var paramsProvider = new ForgivingDictionary<string, object>();
            // The three position parameters are caught first and skip the rest of the loop. As a
            // result they get no entry in Parameters and none of the render hooks.
            foreach (var validPm in CloneVM.Item.ValidParameters.Keys)
            {
                if (CloneVM.Item.Parameters.GetByType(validPm) is MountPositionX)
                {
                    this.MountPositionX = CreateDoubleUpDown(validPm);
                    continue;
                }
                if (CloneVM.Item.Parameters.GetByType(validPm) is MountPositionY)
                {
                    this.MountPositionY = CreateDoubleUpDown(validPm);
                    continue;
                }
                if (CloneVM.Item.Parameters.GetByType(validPm) is MountPositionZ)
                {
                    this.MountPositionZ = CreateDoubleUpDown(validPm);
                    continue;
                }
                IUpDown upDown;
                // Integer values get an integer spinner; doubles and any other value type fall
                // back to a double spinner.
                if (CloneVM.Item.Parameters.GetByType(validPm).ObjectValue is double)
                {
                    upDown = CreateDoubleUpDown(validPm);
                }
                else if (CloneVM.Item.Parameters.GetByType(validPm).ObjectValue is int)
                {
                    upDown = CreateIntegerUpDown(validPm);
                }
                else
                {
                    upDown = CreateDoubleUpDown(validPm);
                }
                paramsProvider.Add(validPm.Name, upDown);
                // Focus, hover and press on a spinner tell the renderer which parameter to
                // emphasize. Leaving the spinner clears only the hover state.
                upDown.FocusAcquired += (s, e) =>
                {
                    Render.FocusedParameter = validPm;
                };
                upDown.MouseEnter += (s, e) =>
                {
                    Render.MouseOverParameter = validPm;
                };
                upDown.MouseLeave += (s, e) =>
                {
                    Render.MouseOverParameter = null;
                };
                upDown.MouseDown += (s, e) =>
                {
                    Render.MouseDownParameter = validPm;
                };
            }
            // Starts every non-position parameter as not hovered.
            MouseOverParameters = new ForgivingDictionary<string, bool>(paramsProvider.AsEnumerable().Select(p => (p.Key, false)));
            Parameters = paramsProvider;

            // Cancel is always allowed. When HasWarning is set, it hides the viewer and asks for a
            // decision. Confirming pops the screen and closes the viewer; declining shows the
            // viewer again, sized to the view's visualizer area.
            CancelCommand = new CallbackCommand(
                _ => { return true; },
                _ =>
                {
                    if (HasWarning)
                    {
                        ShowSTLViewer = false;
                        Base.Instance.Push(Decision, result =>
                        {
                            if (result)
                            {
                                Base.Instance.Pop(true);
                                STLViewerWindow.CloseViewer();
                            }
                            else
                            {
                                ShowSTLViewer = true;
                                var view = View as ItemEdit;
                                STLViewerWindow.SetDimensions(Convert.ToInt32(view.STLVisualize.ActualWidth), Convert.ToInt32(view.STLVisualize.ActualHeight));
                                OnPropertyChanged("STLViewerWindow");
                            }
                        });
                    }
                    else
                    {
                        // Without a warning, cancel runs on a worker thread and the viewer then
                        // closes.
                        CloseSTLViewerAsync(CancelOperation);
                    }
                }
            );
            // A new file name reloads the viewer with the mount model at the three position
            // spinners' values. Each of those spinners must therefore have been created by the
            // constructor loop.
            this.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "Filename" && this.STLViewerWindow != null)
                {
                    ShowSTLViewer = true;
                    var view = View as ItemEdit;
                    STLViewerWindow.InitializeMount(FilenameAbsolute(), (float)this.mountPositionX.ValueD, (float)this.mountPositionY.ValueD, (float)this.mountPositionZ.ValueD);
                }
            };
        }
        /// <summary>
        /// Awaits the operation on the thread pool, then hides the viewer. A separate pool task
        /// closes the viewer at least 100 ms after the hide.
        /// </summary>
        public async void CloseSTLViewerAsync(Func<System.Threading.Tasks.Task> operation)
        {
            await System.Threading.Tasks.Task.Run(operation);

            ShowSTLViewer = false;
            _ = System.Threading.Tasks.Task.Run(async () => {
                await System.Threading.Tasks.Task.Delay(100);
                STLViewerWindow.CloseViewer();
            });
        }
        /// <summary>
        /// Wraps base.Cancel in a thread-pool task so CloseSTLViewerAsync can await it.
        /// </summary>
        public async System.Threading.Tasks.Task CancelOperation() =>
            await System.Threading.Tasks.Task.Run(() => base.Cancel());
        public async System.Threading.Tasks.Task SaveOperation() =>
            await System.Threading.Tasks.Task.Run(() => base.Save());
        /// <summary>
        /// Save is run on a worker thread and followed by hiding and closing the viewer.
        /// </summary>
        protected override void Save()
        {
            CloseSTLViewerAsync(SaveOperation);
        }
        /// <summary>
        /// Save As runs synchronously, then closes the viewer at once without the delay Save uses.
        /// </summary>
        protected override void SaveAs()
        {
            base.SaveAs();
            STLViewerWindow.CloseViewer();
            ShowSTLViewer = false;
        }

        public ForgivingDictionary<string, bool> MouseOverParameters { get; }
        /// <summary>
        /// Expands the clicked item's shape input into (parameter type, index) pairs. A parameter
        /// list maps each entry with index 0, a single parameter keeps its own index, and the third
        /// form throws NotSupportedException. The hover flags for those parameters are cleared
        /// before the click is forwarded.
        /// </summary>
        protected override void OnRenderItemSelected(object sender, IRenderItem ir)
        {
            var parameterTuples = ir.ShapeInput.Match(pp => pp.Select(pr => (pr, 0)).ToList(), (p, i) => new List<(Type, int)> { (p, i) }, _ => throw new NotSupportedException());
            foreach (var parameter in parameterTuples)
            {
                MouseOverParameters[parameter.Item1.Name] = false;
            }
            OnRenderItemClicked(parameterTuples);
        }
        /// <summary>
        /// Sets the hover flag of every parameter behind the hovered shape to the tuple's bool. It
        /// then raises one change notification for the whole dictionary so bindings re-read it.
        /// </summary>
        protected override void OnRenderItemMouseOver(object sender, (IRenderItem, bool) tuple)
        {
            foreach(var parameter in tuple.Item1.ShapeInput.Match(pp => pp.Select(pr => (pr, 0)).ToList(), (p, i) => new List<(Type, int)> { (p, i) }, _ => throw new NotSupportedException()).Select(pp => pp.Item1))
            {
                MouseOverParameters[parameter.Name] = tuple.Item2;
            }
            OnPropertyChanged(nameof(MouseOverParameters));
        }
        /// <summary>
        /// Double-clicks on render items are ignored.
        /// </summary>
        protected override void OnRenderItemDoubleClicked(object sender, IRenderItem ir)
        {
        }

        /// <summary>
        /// The getter compares the clone's X parameter with the last seen value. On a change it
        /// moves the viewer's marker while the viewer is shown, taking Y and Z from the parameters
        /// with 0 as default, and records the new value. For example, X going from 10 to 12 with Y
        /// 5 and no Z moves the marker to (12, 5, 0). The setter stores the spinner and seeds the
        /// last seen value from it.
        /// </summary>
        public DoubleUpDown MountPositionX
        { 
            get
            {
                var mpx = CloneVM.Item.Parameters.GetParameter<MountPositionX>();
                if (mpx.Value != _mountPositionX)
                {
                    if (ShowSTLViewer && STLViewerWindow != null)
                    {
                        STLViewerWindow.SetMountPositionMarker((float)mpx.Value, (float)CloneVM.Item.Parameters.Get<MountPositionY>(0), (float)CloneVM.Item.Parameters.Get<MountPositionZ>(0));
                    }
                    _mountPositionX = mpx.Value;
                }
                return mountPositionX;
            }
            set
            {
                mountPositionX = value;
                _mountPositionX = value.ValueD;
            }
        }
        /// <summary>
        /// Same change check as MountPositionX, with Y as the moving coordinate.
        /// </summary>
        public DoubleUpDown MountPositionY
        { 
            get
            {
                var mpx = CloneVM.Item.Parameters.GetParameter<MountPositionY>();
                if (mpx.Value != _mountPositionY)
                {
                    if (ShowSTLViewer && STLViewerWindow != null)
                    {
                        STLViewerWindow.SetMountPositionMarker((float)CloneVM.Item.Parameters.Get<MountPositionX>(0), (float)mpx.Value, (float)CloneVM.Item.Parameters.Get<MountPositionZ>(0));
                    }
                    _mountPositionY = mpx.Value;
                }
                return mountPositionY;
            }
            set
            {
                mountPositionY = value;
                _mountPositionY = value.ValueD;
            }
        }
        /// <summary>
        /// Same change check as MountPositionX, with Z as the moving coordinate.
        /// </summary>
        public DoubleUpDown MountPositionZ
        { 
            get
            {
                var mpx = CloneVM.Item.Parameters.GetParameter<MountPositionZ>();
                if (mpx.Value != _mountPositionZ)
                {
                    if (ShowSTLViewer && STLViewerWindow != null)
                    {
                        STLViewerWindow.SetMountPositionMarker((float)CloneVM.Item.Parameters.Get<MountPositionX>(0), (float)CloneVM.Item.Parameters.Get<MountPositionY>(0), (float)mpx.Value);
                    }
                    _mountPositionZ = mpx.Value;
                }
                return mountPositionZ;
            }
            set
            {
                mountPositionZ = value;
                _mountPositionZ = value.ValueD;
            }
        }
        /// <summary>
        /// Fills the holder-editing title resource with the original item's name.
        /// </summary>
        public override string ViewTitle => string.Format(Resources.EditingHolderX, OriginalItemVM.Item.Name);

        /// <summary>
        /// Ignores window size changes.
        /// </summary>
        public override void SetNewWindowSize(double prevWindowWidth, double prevWindowHeight, double newWindowWidth, double newWindowHeight)
        {
        }

        /// <summary>
        /// Fixed design height of 750 for the parameter panel.
        /// </summary>
        public double ParameterDesignHeight => 750;
    }
}
