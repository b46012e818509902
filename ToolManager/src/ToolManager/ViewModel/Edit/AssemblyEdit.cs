using System;
using System.Collections.Generic;
using System.Windows;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Data;

namespace ToolManager.ViewModel.Edit
{
    /// <summary>
    /// Editor of an assembly: its component tree and its orientation angle (whole degrees,
    /// 0 to 359), set by typing, by the buttons, by the wheel or by pointing on the dial.
    /// </summary>
    public class AssemblyEdit : LibraryItemEdit
    {
        public AssemblyEdit(AssemblyVM assemblyVm) : base(assemblyVm)
        {
            Render.RenderItemClickedEvent += OnRenderItemSelected;
        }

        public Assembly Assembly => (Assembly)CloneVM.Item;

        public IList<AssemblyVM.ComponentNodeVM> Root => ((AssemblyVM)CloneVM).Root;

        public override string ViewTitle => OriginalItemVM.Item.Name;

        public double SmallIncrement => 1;

        public double LargeIncrement => 15;

        /// <summary>True while the angle is being typed in the text box.</summary>
        public bool TextChangedByTextBox { get; set; }

        public double Angle
        {
            get => Assembly.Parameters.Has<AssemblyOrientation>() ? Assembly.Parameters.Get<AssemblyOrientation>(0) : 0;
            set
            {
                if (!Assembly.Parameters.Has<AssemblyOrientation>())
                    return;
                int angle = (int)Math.Round(value) % 360;
                if (angle < 0)
                    angle += 360;
                if (angle == Assembly.Parameters.Get<AssemblyOrientation>(0))
                    return;
                Assembly.Parameters.Set<AssemblyOrientation>(angle);
                ChangesDetected = true;
                OnPropertyChanged(nameof(Angle));
                RenderUpdate();
            }
        }

        public void IncrementAngle(double step) => Angle += step;

        public void DecrementAngle(double step) => Angle -= step;

        /// <summary>
        /// The angle of the pointer seen from the middle of the dial, counter-clockwise from the
        /// right (screen y runs down).
        /// </summary>
        public void ComputeAngle(Point position, Size size)
        {
            double dx = position.X - size.Width / 2, dy = size.Height / 2 - position.Y;
            if (dx == 0 && dy == 0)
                return;
            Angle = Math.Atan2(dy, dx) * 180 / Math.PI;
        }

        protected override void Save()
        {
            OriginalItemVM.Item.AbsorbAsBase(CloneVM.Item);
            if (OriginalItemVM.LibraryVM == null)
                Main.Instance.FocusedPanelViewModel.SelectedLibrary.Add(OriginalItemVM);
            OriginalItemVM.ForceUpdate();
            base.Save();
        }

        protected override void SaveAs()
        {
            CloneVM.Item.Parameters.Set<ItemGuid>(Guid.NewGuid());
            OriginalItemVM.LibraryVM.Add(CloneVM);
            base.SaveAs();
        }
    }
}
