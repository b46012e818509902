/*
 * Embeds a Windows Forms STL viewer in WPF through a WindowsFormsHost and keeps it tied to a
 * LibraryItemEdit data context. Once loaded, it creates the viewer, stores it on the view model,
 * hosts it and announces STLViewerWindowLoaded. Later STLViewerWindow changes reattach a replaced
 * viewer, and resizes push the control's size to the viewer while ShowSTLViewer is true.
 */
using ToolManager.STLViewer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;


namespace ToolManager.View
{
    /// <summary>
    /// STLViewerRender.xaml 的交互逻辑
    /// </summary>
    public partial class STLViewerRender : UserControl
    {
        public STLViewerRender()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            SizeChanged += OnSizeChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The as-cast gives null for any other data context, and the next line then throws, so
            // a LibraryItemEdit is required here.
            var libraryItemEdit = DataContext as ViewModel.Edit.LibraryItemEdit;

            // 订阅ViewModel的属性变更
            libraryItemEdit.PropertyChanged += ViewModel_PropertyChanged;

            // 初始化STLViewer
            libraryItemEdit.STLViewerWindow = new STLViewerMainControl();
            // The viewer is a Windows Forms control, the only kind of child WindowsFormsHost can
            // hold.
            STLViewerHost.Child = libraryItemEdit.STLViewerWindow;

            // 通知属性更改，确保ShowSTLViewer绑定生效
            libraryItemEdit.OnPropertyChanged(nameof(libraryItemEdit.STLViewerWindowLoaded));
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // 当STLViewerWindow属性发生变化时
            if (e.PropertyName == nameof(ViewModel.Edit.LibraryItemEdit.STLViewerWindow))
            {
                // 更新STLViewer控件
                UpdateSTLViewer();
            }
        }

        private void UpdateSTLViewer()
        {
            // 如果ViewModel中已经创建了STLViewer，且尚未挂到宿主上
            if (DataContext is ViewModel.Edit.LibraryItemEdit libraryItemEdit &&
                libraryItemEdit.STLViewerWindow != null &&
                (object)STLViewerHost.Child != (object)libraryItemEdit.STLViewerWindow)
            {
                // The reference check skips the assignment when the host already holds this
                // instance.
                STLViewerHost.Child = libraryItemEdit.STLViewerWindow;
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The int casts truncate, e.g. an actual size of 640.7 by 480.2 becomes 640 by 480.
            if (DataContext is ViewModel.Edit.LibraryItemEdit libraryItemEdit && 
                libraryItemEdit.STLViewerWindow != null && 
                libraryItemEdit.ShowSTLViewer)
            {
                // 使用ActualWidth和ActualHeight（而不是RenderSize）
                libraryItemEdit.STLViewerWindow.SetDimensions(
                    (int)ActualWidth,
                    (int)ActualHeight
                );
            }
        }
    }
}
