/*
 * Code-behind for a cutter parameter editor: it exposes the numeric input wrappers that are direct
 * children of the Parameters panel and forwards window resizes to a CutterEdit view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ToolManager.View.Edit.Design
{
    public partial class CutterDesign : UserControl, ParameterEditDesignBase
    {
        public CutterDesign()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 所有参数输入控件
        /// </summary>
        public IEnumerable<DoubleUpDownWrapper> DoubleUpDownWrappers => Parameters.Children.OfType<DoubleUpDownWrapper>().Select(parameter => parameter);

        /// <summary>
        /// 窗口大小变动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Any other data context, null included, makes the resize a no-op.
            if (DataContext is ViewModel.Edit.CutterEdit editInstance)
            {
                var previousHeight = e.PreviousSize.Height;
                var currentHeight = e.NewSize.Height;
                // Order is old width, old height, new width, new height, e.g. 800, 600, 1024, 768.
                editInstance.SetNewWindowSize(e.PreviousSize.Width, previousHeight, e.NewSize.Width, currentHeight);
            }
        }
    }

}
