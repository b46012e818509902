/*
 * A rendered item with click, double-click and hover events, selection and hover flags, and its
 * shape, shape input and component. The alias keeps Component from clashing with
 * System.ComponentModel.Component.
 */
using System;
using System.ComponentModel;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Shapes;
using Component = ToolManager.Model.LibraryItems.Component;

namespace ToolManager.Render
{
    
    public interface IRenderItem 
    {
        event EventHandler Clicked;
        event EventHandler DoubleClicked;
        event EventHandler MouseOver; 

        bool IsSelected { get; set; }
        bool IsMouseOver { get; set; }
        bool IsInteractable { get; }

        IShapeInput ShapeInput { get; }
        Component Component { get; }
        IShape Shape { get; }
    }
}
