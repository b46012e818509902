using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Shapes;
using ToolManager.Render;
using Point = ToolManager.Model.Geometry.Point;
using Component = ToolManager.Model.LibraryItems.Component;

namespace ToolManager.ViewModel.Rendering
{
    /// <summary>
    /// The 2D profile of one library item, fitted into the area the view gives it (SetDimensions).
    /// Items holds the drawn shapes; clicks and hovers on them are passed on as events, and the
    /// parameter an input has the focus of, the mouse over or the mouse down on is kept for the
    /// view to highlight.
    /// </summary>
    public class ItemRender : IRender, INotifyPropertyChanged
    {
        private readonly Func<LibraryItem> item;
        private double width = 400, height = 400;
        private int? selectedItemIndex;
        private Type focusedParameter, mouseOverParameter, mouseDownParameter;

        public ItemRender(Func<LibraryItem> item, bool isInteractable)
        {
            this.item = item;
            IsInteractable = isInteractable;
        }

        public event EventHandler<IRenderItem> RenderItemClickedEvent;
        public event EventHandler<IRenderItem> RenderItemDoubleClickedEvent;
        public event EventHandler<(IRenderItem, bool)> RenderItemMouseOverEvent;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsInteractable { get; }

        public ObservableCollection<IRenderItem> Items { get; } = new ObservableCollection<IRenderItem>();

        public double Width => width;
        public double Height => height;

        /// <summary>The drawn leaves, in drawing order.</summary>
        public IList<IRenderItem> Leaves => Items.SelectMany(Flatten).ToList();

        public int? SelectedItemIndex
        {
            get => selectedItemIndex;
            set { selectedItemIndex = value; OnPropertyChanged(nameof(SelectedItemIndex)); }
        }

        public Type FocusedParameter
        {
            get => focusedParameter;
            set { focusedParameter = value; OnPropertyChanged(nameof(FocusedParameter)); }
        }

        public Type MouseOverParameter
        {
            get => mouseOverParameter;
            set { mouseOverParameter = value; OnPropertyChanged(nameof(MouseOverParameter)); }
        }

        public Type MouseDownParameter
        {
            get => mouseDownParameter;
            set { mouseDownParameter = value; OnPropertyChanged(nameof(MouseDownParameter)); }
        }

        public void SetDimensions(double width, double height)
        {
            if (width <= 0 || height <= 0)
                return;
            this.width = width;
            this.height = height;
            Update();
        }

        void IRender.Render() => Update();

        /// <summary>
        /// Regenerates the item's shape and fits it, kept in proportion, into the area less the
        /// canvas margin. An item whose shape cannot be generated (for example while a value is
        /// out of range) shows nothing.
        /// </summary>
        public void Update()
        {
            Items.Clear();
            OnPropertyChanged(nameof(Leaves));
            var libraryItem = item();
            if (libraryItem == null)
                return;
            IShape shape;
            try
            {
                shape = libraryItem.GenerateShape();
            }
            catch (Exception)
            {
                return;
            }
            if (shape == null)
                return;

            var (min, max) = shape.GetBounds();
            double margin = ShapeRenderer.CanvasMargin;
            double w = Math.Max(max.X - min.X, 1e-9), h = Math.Max(max.Y - min.Y, 1e-9);
            double scale = Math.Min((width - 2 * margin) / w, (height - 2 * margin) / h);
            if (scale <= 0 || double.IsInfinity(scale) || double.IsNaN(scale))
                return;
            double offsetX = (width - w * scale) / 2, offsetY = (height - h * scale) / 2;

            var rendered = ShapeRenderer.Render(shape,
                p => new System.Windows.Point(offsetX + (p.X - min.X) * scale, height - offsetY - (p.Y - min.Y) * scale),
                d => d * scale, width, height, IsInteractable);
            foreach (var leaf in Flatten(rendered))
            {
                leaf.Clicked += (s, e) => RenderItemClickedEvent?.Invoke(this, (IRenderItem)s);
                leaf.DoubleClicked += (s, e) => RenderItemDoubleClickedEvent?.Invoke(this, (IRenderItem)s);
                leaf.MouseOver += (s, e) => RenderItemMouseOverEvent?.Invoke(this, ((IRenderItem)s, ((IRenderItem)s).IsMouseOver));
            }
            Items.Add(rendered);
            OnPropertyChanged(nameof(Items));
            OnPropertyChanged(nameof(Leaves));
        }

        /// <summary>Selects the drawn leaf at the index (or none).</summary>
        public void SetRenderItemSelectedWithIdx(int? index)
        {
            var leaves = Leaves;
            for (int i = 0; i < leaves.Count; i++)
                leaves[i].IsSelected = i == index;
            SelectedItemIndex = index;
        }

        /// <summary>Selects the leaves drawn for the component (none for null).</summary>
        public void SetRenderItemSelectedWithComponent(Component component)
        {
            foreach (var leaf in Leaves)
                leaf.IsSelected = component != null && leaf.Component == component;
            SelectedItemIndex = null;
        }

        public void SetRenderItemMouseOver(int index, bool mouseOver)
        {
            var leaves = Leaves;
            if (index >= 0 && index < leaves.Count)
                leaves[index].IsMouseOver = mouseOver;
        }

        private static IEnumerable<IRenderItem> Flatten(IRenderItem item) =>
            item is IEnumerable<IRenderItem> composite ? composite.SelectMany(Flatten) : new[] { item };

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
