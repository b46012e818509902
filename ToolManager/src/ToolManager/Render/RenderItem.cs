using System;
using System.Windows.Media;
using ToolManager.Model.Shapes;
using Component = ToolManager.Model.LibraryItems.Component;

namespace ToolManager.Render
{
    /// <summary>
    /// One drawn shape: its path figures in canvas coordinates and the shape and parameters it
    /// stands for. The view raises Clicked, DoubleClicked and MouseOver through the On* methods;
    /// an item that is not interactable raises none of them.
    /// </summary>
    public class RenderItem : IRenderItem
    {
        public event EventHandler Clicked;
        public event EventHandler DoubleClicked;
        public event EventHandler MouseOver;

        public RenderItem(Shape shape, PathFigure[] figures, bool isInteractable)
        {
            Shape = shape;
            IsInteractable = isInteractable;
            Geometry = new PathGeometry(figures);
        }

        /// <summary>The outline to draw.</summary>
        public PathGeometry Geometry { get; }

        public bool IsSelected { get; set; }

        private bool isMouseOver;

        /// <summary>Setting a new value raises MouseOver.</summary>
        public bool IsMouseOver
        {
            get => isMouseOver;
            set
            {
                if (isMouseOver == value)
                    return;
                isMouseOver = value;
                if (IsInteractable)
                    MouseOver?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsInteractable { get; }

        public IShape Shape { get; }

        public IShapeInput ShapeInput => Shape.ShapeInput;

        public Component Component => Shape.Component;

        public void OnClicked()
        {
            if (IsInteractable)
                Clicked?.Invoke(this, EventArgs.Empty);
        }

        public void OnDoubleClicked()
        {
            if (IsInteractable)
                DoubleClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
