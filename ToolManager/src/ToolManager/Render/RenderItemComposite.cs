using System;
using System.Collections;
using System.Collections.Generic;
using ToolManager.Model.Shapes;
using Component = ToolManager.Model.LibraryItems.Component;

namespace ToolManager.Render
{
    /// <summary>
    /// The drawn parts of a <see cref="ShapeComposite"/>. Events of the parts are passed on with
    /// the part as sender, so a view subscribing to the composite hears every part.
    /// </summary>
    public class RenderItemComposite : IRenderItem, IEnumerable<IRenderItem>
    {
        public event EventHandler Clicked;
        public event EventHandler DoubleClicked;
        public event EventHandler MouseOver;

        private readonly List<IRenderItem> items = new List<IRenderItem>();

        public RenderItemComposite(ShapeComposite composite, bool isInteractable)
        {
            Composite = composite;
            IsInteractable = isInteractable;
        }

        public ShapeComposite Composite { get; }

        public void Add(IRenderItem item)
        {
            items.Add(item);
            item.Clicked += (sender, e) => Clicked?.Invoke(sender, e);
            item.DoubleClicked += (sender, e) => DoubleClicked?.Invoke(sender, e);
            item.MouseOver += (sender, e) => MouseOver?.Invoke(sender, e);
        }

        /// <summary>Selecting the composite selects all of its parts.</summary>
        public bool IsSelected
        {
            get => items.Count > 0 && items.TrueForAll(i => i.IsSelected);
            set => items.ForEach(i => i.IsSelected = value);
        }

        public bool IsMouseOver
        {
            get => items.Exists(i => i.IsMouseOver);
            set => items.ForEach(i => i.IsMouseOver = value);
        }

        public bool IsInteractable { get; }

        public IShapeInput ShapeInput => Composite.ShapeInput;

        public Component Component => Composite.Component;

        public IShape Shape => Composite;

        public IEnumerator<IRenderItem> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
