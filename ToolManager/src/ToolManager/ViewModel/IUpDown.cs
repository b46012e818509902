/*
 * Combines rendering, property-change notification and the spinner command for an up-down control,
 * and adds focus and mouse events with a matching command for each. The new modifiers redeclare
 * PropertyChanged and SpinnerCommand and hide the inherited ones; a single public member of each
 * name implements both the new declaration and the inherited one.
 */
using System;
using System.ComponentModel;
using ToolManager.ViewModel.Commands;
using ToolManager.ViewModel.Rendering;

namespace ToolManager.ViewModel
{
    internal interface IUpDown : IRender, INotifyPropertyChanged, IHasSpinnerCommand
    {
        new event PropertyChangedEventHandler PropertyChanged;
        event EventHandler FocusAcquired;
        event EventHandler MouseEnter;
        event EventHandler MouseLeave;
        event EventHandler MouseDown;

        new System.Windows.Input.ICommand SpinnerCommand { get; }
        System.Windows.Input.ICommand FocusChanged { get; }
        System.Windows.Input.ICommand MouseEnterCommand { get; }
        System.Windows.Input.ICommand MouseLeaveCommand { get; }
        System.Windows.Input.ICommand MouseDownCommand { get; }
    }

}
