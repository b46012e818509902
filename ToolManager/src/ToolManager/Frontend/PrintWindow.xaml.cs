/*
 * Turns a tool's configuration screens into a printed fixed document. Constructing the window with
 * a tool shows it minimized. When it loads, it asks for a printer, prepares an empty FixedDocument
 * sized to the printable area, and queues one worker routine on the thread pool. The worker builds
 * every control on the UI thread through the dispatcher, stages each wrapped control in the hidden
 * window until WPF has loaded it, and has addFixedPages pack the staged controls into scaled
 * pages. The accumulated document is then printed as one job and the window closes. Two static
 * helpers print a barcode image or a calibration header directly as a visual.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Documents;
using System.ComponentModel;
using toolmanager.Frontend.CustomControls;
using toolmanager.Frontend.MV3;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Drawing.Imaging;
using System.Windows;
using toolmanager.Parameter;
using toolmanager.Frontend.RENRILOR;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Window for printing.
    /// </summary>
    public partial class PrintWindow : Window
    {
        /// <summary>
        /// List of FrameworkElements to print
        /// </summary>
        private List<FrameworkElement> elements;

        /// <summary>
        /// invoked tool
        /// </summary>
        private Tool tool { get; set; }

        /// <summary>
        /// instance of the print background thread
        /// </summary>
        public Thread printThreadInstance { get; set; }

        /// <summary>
        /// true = background print
        /// false = actual view print
        /// </summary>
        public bool backGroundPrint { get; set; }

        /// <summary>
        /// Initialize the window
        /// </summary>
        public PrintWindow()
        {
            // The main window's merged dictionaries are added to this window so that FindResource
            // here resolves the same localized labels and styles. createPrintElement later hands
            // this window's resources to every control it wraps, so printed controls look up the
            // same dictionaries as on screen.
            InitializeComponent();
            foreach (ResourceDictionary rd in App.mainWindow.Resources.MergedDictionaries)
            {
                this.Resources.MergedDictionaries.Add(rd);
            }
        }

        /// <summary>
        /// Initialize the window
        /// </summary>
        /// <param name="newTool">tool that should be printed</param>
        public PrintWindow(Tool newTool, bool backGroundPrint)
            : this()
        {
            // Window_Loaded reads this flag to choose between the full-tool workers and the
            // current-view worker, so it is assigned before the window is shown.
            this.backGroundPrint = backGroundPrint;
            // The static worker routines read the tool back through the window instance they
            // receive as their state object, so it must be set before Show.
            this.tool = newTool;

            // The window starts minimized and Window_Loaded hides it, so its staging area never
            // appears on screen. It still stays open, which the workers need so the controls they
            // add to mainPanel can load.
            this.WindowState = System.Windows.WindowState.Minimized;

            // Showing the window lets it load, and the rest of the print run continues from
            // Window_Loaded. Nothing is printed by the constructor itself.
            this.Show();
            // The application keeps a reference to the newest print window; constructing another
            // one replaces it.
            App.printWindow = this;
        }

        /// <summary>
        /// Gets or sets the print dialog.
        /// </summary>
        /// <value>
        /// The print dialog.
        /// </value>
        public PrintDialog printDialog { get; set; }

        /// <summary>
        /// Gets or sets the creation time.
        /// </summary>
        /// <value>
        /// The creation time.
        /// </value>
        private static DateTime creationTime { get; set; }

        /// <summary>
        /// Gets or sets the toolSN.
        /// </summary>
        /// <value>
        /// The toolSN.
        /// </value>
        private static string toolSN { get; set; }

        /// <summary>
        /// Creates a print element/container for a UserControl.
        /// </summary>
        /// <param name="control">UserControl that should be added to the container.</param>
        /// <param name="path">The path of the UserControl.</param>
        #region createPrintElement
        private FrameworkElement createPrintElement(FrameworkElement control, String path)
        {
            // Each printed item is a vertical stack: a header line with the breadcrumb path first,
            // then the control itself below it.
            StackPanel container = new StackPanel() { Orientation = Orientation.Vertical };
            // The path is the breadcrumb the caller built from localized labels; it becomes an
            // 18-point header with a 5-unit margin.
            TextBlock tb = new TextBlock(new Run(path));
            tb.Margin = new Thickness(5.0);
            tb.FontSize = 18;

            // The control gets this window's resources so its styles and localized strings resolve
            // while it is hosted here rather than in the main window. UpdateLayout then measures
            // and arranges it with those resources in place, before it is added to the stack.
            control.Resources = this.Resources;
            control.UpdateLayout();
            control.Margin = new Thickness(5.0);

            // The check uses exact type equality, so a class derived from either barcode control
            // keeps the plain 5-unit margin. The two barcode types are pulled up and left by 5
            // units and get 25 units of space below.
            if (control.GetType() == typeof(BarcodeEnhanced) || control.GetType() == typeof(Barcode))
            {
                control.Margin = new Thickness(-5.0, -5.0, 5.0, 25.0);
            }

            // Adding the control makes this stack its parent, so it must not already sit in
            // another panel. Every caller in this class passes a control it has just constructed.
            container.Children.Add(tb);
            container.Children.Add(control);

            return container;
        }
        #endregion

        /// <summary>
        ///  Adds FixedPages which are the container for a page.
        /// </summary>
        /// <param name="elements">FrameworkElements to add to the FiwedPages.</param>
        /// <param name="elementsOnPage">Number of Elements per FixedPage.</param>  
        /// 
        #region addFixedPages
        private void addFixedPages(List<FrameworkElement> elements, int elementsOnPage, bool IsBarcode)
        {
            // page, wp and viewBox carry over from one iteration to the next: they are created
            // when a group starts and finished when the group ends, and the elements in between
            // are added to the current wrap panel.
            FixedPage page = null;
            WrapPanel wp = null;
            Viewbox viewBox = null;
            

            // Elements are taken in runs of elementsOnPage. A count of zero makes the modulo below
            // throw, so callers pass a positive value. An empty list adds no page at all.
            for (int i = 0; i < elements.Count; i++)
            {
                // A remainder of zero marks the first element of a new page, so a new page,
                // viewbox and wrap panel are set up here.
                if (i % elementsOnPage == 0)
                {
                    page = new FixedPage();
                    // The page size is the printer's printable area, set in Window_Loaded. Every
                    // margin below is a fraction of it, and it also decides portrait or landscape.
                    Size docSize = App.fixedDocumentToPrint.DocumentPaginator.PageSize;
                    // staticSize is the layout box assumed for one element before the viewbox
                    // scales the whole page down to fit. Barcode pages use a narrower box of 770
                    // units.
                    Size staticSize = new Size(820, 530);
                    if (IsBarcode) { staticSize = new Size(770, 530); }


                    viewBox = new Viewbox();
                    wp = new WrapPanel();
                    // Barcode callers pass twice the configured count, so halving it gives back
                    // the configured layout. Example: configured 4 means barcodes are passed 8;
                    // the switch sees 4, and the wrap panel becomes 1540 by 1080, that is 770
                    // times 2 by 530 times 2 plus 20. For 3 or any count not listed, no size is
                    // set and the panel sizes itself to its content.
                    switch (IsBarcode? elementsOnPage/2 : elementsOnPage)
                    {
                        // One element per page gets one box, plus 40 units of height for the title
                        // row.
                        case 1: 
                            wp.Width = staticSize.Width;
                            wp.Height = staticSize.Height + 40;
                            break;
                        // Two elements stack in a single column, two boxes high plus 20 for the
                        // title.
                        case 2: 
                            wp.Width = staticSize.Width; 
                            wp.Height = staticSize.Height * 2 + 20;
                            break;
                        // Four elements form a 2 by 2 grid. For plain elements this is 1640 by
                        // 1080.
                        case 4: 
                            wp.Width = staticSize.Width * 2; 
                            wp.Height = staticSize.Height * 2 + 20; 
                            break;
                        // Eight elements form two columns of four rows each.
                        case 8: 
                            wp.Width = staticSize.Width * 2; 
                            wp.Height = staticSize.Height *4 + 20; 
                            break;
                        case 3: break;
                    }
                    


                    double offsetSetupTitle;
                    double offsetLeftGlobal;
                    double offsetTopGlobal;
                    double offsetBottomGlobal;

                    // Portrait page: all margins are fractions of the narrower width. Example: an
                    // 800 by 1100 page gives a title offset of 20, a left margin of 40, a top
                    // margin of 20 and a bottom margin of 80.
                    if (docSize.Width < docSize.Height)
                    {
                        offsetSetupTitle = docSize.Width / 40;
                        offsetLeftGlobal = docSize.Width / 20;
                        offsetTopGlobal = docSize.Width / 40;
                        offsetBottomGlobal = docSize.Width / 10;

                        // This switch uses the count as passed, not halved. Configured 1 or 4
                        // turns plain pages -90 degrees. Barcode pages are turned when the passed
                        // count is 2 or 8, which is again a configured 1 or 4. For a configured 2
                        // or 8, both kinds stay upright.
                        switch (elementsOnPage)
                        {
                            case 1:
                            case 4:
                                if (!IsBarcode)
                                {
                                    wp.LayoutTransform = new RotateTransform(-90);
                                }
                                break;
                            case 2:
                            case 8:
                                if (IsBarcode)
                                {
                                    wp.LayoutTransform = new RotateTransform(-90);
                                }
                                break;
                        }
                       
                    }
                    else
                    {
                        // Landscape or square page: the same fractions are taken of the height,
                        // which is the shorter side here.
                        offsetSetupTitle = docSize.Height / 40;
                        offsetLeftGlobal = docSize.Height / 20;
                        offsetTopGlobal = docSize.Height / 40;
                        offsetBottomGlobal = docSize.Height / 10;

                        // Every landscape page gets an explicit transform. Configured 1: plain
                        // pages hit the default and barcodes (passed 2) hit the first case, both
                        // -90. Configured 2 or 8: plain pages get 0, and barcodes (passed 4 or 16)
                        // get 0. Configured 4: plain -90, barcodes (passed 8) -90. For 1, 2, 4 and
                        // 8 this matches the portrait branch. Any other count falls to -90.
                        switch (elementsOnPage)
                        {
                            case 2:
                            case 8:
                                wp.LayoutTransform = new RotateTransform(IsBarcode ? -90 : 0);
                                break;
                            case 4:
                            case 16:
                                wp.LayoutTransform = new RotateTransform(IsBarcode ? 0 : -90);
                                break;
                            default:
                                wp.LayoutTransform = new RotateTransform(-90);
                                break;
                        }
                    }

                    // A FixedPage positions children absolutely, so the viewbox is placed at the
                    // left and top margins.
                    FixedPage.SetLeft(viewBox, offsetLeftGlobal);
                    FixedPage.SetTop(viewBox, offsetTopGlobal);

                    
                    if (docSize.Width < docSize.Height)
                    {
                        // The viewbox fills what is left after the margins and scales the wrap
                        // panel, rotation included, to fit inside it. Example: an 800 by 1100 page
                        // gives 800 minus 20 minus 40 = 740 wide and 1100 minus 20 minus 80 = 1000
                        // high.
                        viewBox.Width = docSize.Width - offsetSetupTitle - offsetLeftGlobal;
                        viewBox.Height = docSize.Height - offsetTopGlobal - offsetBottomGlobal;
                    }
                    else
                    {
                        // In landscape, the box likewise fills the page minus the margins, so it
                        // stays inside the shorter height.
                        viewBox.Height = docSize.Height - offsetTopGlobal - offsetBottomGlobal;
                        viewBox.Width = docSize.Width - offsetSetupTitle - offsetLeftGlobal;
                    }

                   

                    // Each page begins with a header row that holds the serial number on the left
                    // and the creation time on the right.
                    StackPanel title = new StackPanel();
                    title.Orientation = Orientation.Horizontal;
                    // The row width follows the wrap panel, less the row's own 10-unit margin on
                    // each side. Barcode pages take 40 off instead of 20.
                    title.Width = wp.Width - 20;
                    if (IsBarcode)
                    {
                        title.Width = wp.Width - 40;
                    }
                                       
                    title.Margin = new Thickness(10.0);                    
                    // The label is a resource of this window followed by the serial number
                    // captured at the start of the run. A missing resource key makes FindResource
                    // throw, which ends the run in the worker's catch.
                    TextBlock tbSN = new TextBlock(new Run((string)FindResource("MainFrame_Label_0") + " " + toolSN));
                    tbSN.FontSize = 18;
                    // Each text block takes half of the row, so the two texts never overlap.
                    tbSN.Width = title.Width / 2;
                    // The time is formatted as short date and long time in the current culture. It
                    // is captured once per run, so every page of the run shows the same value.
                    TextBlock tbCreationTime = new TextBlock(new Run(creationTime.ToString("d") + "  " + creationTime.ToString("T")));
                    tbCreationTime.FontSize = 18;
                    tbCreationTime.Width = title.Width / 2;
                    tbCreationTime.TextAlignment = TextAlignment.Right;                  

                    title.Children.Add(tbSN);
                    title.Children.Add(tbCreationTime);

                    // The title is the wrap panel's first child, so it heads the page and the
                    // elements flow after it.
                    wp.Children.Add(title);
                    viewBox.Child = wp;
                }

                // This margin goes on the wrapper stack from createPrintElement; the inner control
                // keeps the margin given to it there.
                elements[i].Margin = new Thickness(5.0);
                // The element must already be detached from mainPanel, because an element can have
                // only one parent. Every caller clears mainPanel before calling this method.
                wp.Children.Add(elements[i]);

                // A page is closed after every full group and after the last element, so a short
                // final group still gets a page of its own. Example: 10 elements at 4 per page
                // give pages of 4, 4 and 2.
                if ((i + 1) % elementsOnPage == 0 || i == (elements.Count - 1))
                {
                    // UpdateLayout measures and arranges the finished page so its content is laid
                    // out before it goes into the document.
                    page.Children.Add(viewBox);
                    page.UpdateLayout();

                    // A FixedPage reaches a FixedDocument only inside a PageContent; the IAddChild
                    // call sets the page as its child.
                    PageContent pageContent = new PageContent();
                    ((IAddChild)pageContent).AddChild(page);

                    // Pages build up in the shared document across calls. Each call appends after
                    // the earlier sections, and nothing is printed here.
                    App.fixedDocumentToPrint.Pages.Add(pageContent);
                }
            }
        }
        #endregion

        /// <summary>
        /// Invokes the print dialog.
        /// </summary>
        #region printDocument
        public static void printDocument()
        {
            // Sends every page gathered so far to the printer chosen in Window_Loaded, as one job
            // named 'toolmanager'. Every caller in this class runs it inside a dispatcher call, on
            // the UI thread that built the pages.
            App.printDialog.PrintDocument(App.fixedDocumentToPrint.DocumentPaginator, "toolmanager");
        }
        #endregion

        /// <summary>
        /// Shows and invokes the print window for the actual view print.
        /// </summary>
        /// <param name="param">param with tool that should be printed.</param>
        #region printActualView
        public static void printActualView(object param)
        {
            // param must be a Tool; any other object makes the cast throw.
            Tool tool = (Tool)param;
            // The one-second sleep blocks whichever thread calls this method. Called on the UI
            // thread, it would stall the interface for that second.
            System.Threading.Thread.Sleep(1000);
            App.mainWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
            {
                // false selects the current-view worker in Window_Loaded. The window registers
                // itself in App.printWindow, so the new instance need not be kept here. It is
                // built through the main window's dispatcher, on that dispatcher's thread.
                new PrintWindow(tool, false);
            }));
        }
        #endregion

        #region printThread
        /// <summary>
        /// Worker-thread routine for every tool type except the RENRILOR family. Each section
        /// builds a fresh control on the dispatcher, loads it in the hidden window, and polls until
        /// it is loaded. Groups are then moved into pages with addFixedPages, and the finished
        /// document is printed and the window closed.
        /// </summary>
        public static void printThread(object param)
        {
            // param is the window that Window_Loaded queued. Its elements list and its staging
            // panel exist by the time this runs.
            PrintWindow printWindow = (PrintWindow)param;
            Tool tool = printWindow.tool;
            try
            {
                // Any exception from this type lookup is ignored and the print carries on.
                ToolInfo.calcType(tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue);
            }
            catch { }

            // Records the thread-pool thread that is running this print on the window.
            printWindow.printThreadInstance = Thread.CurrentThread;
            // Overwrites the values set in Window_Loaded, so page headers show the start of this
            // run. Both values are static and shared by every print window.
            creationTime = DateTime.Now;
            toolSN = tool.toolSerienNumber;
            // The per-page count from the configuration drives every flush below; barcode pages
            // use twice this count.
            int elementsOnPage = App.configuration.printElementsOnPage;


            try
            {
                #region ToolInfo
                // Each section follows one pattern. It builds a breadcrumb, creates the control
                // through Invoke so it belongs to the UI thread, stages it in mainPanel, and waits
                // until it has loaded. Flag 9 of App.printSetupElements gates the tool info page.
                if (App.printSetupElements[9])
                {
                    // The breadcrumb ends in '> ' and becomes the header line above the control on
                    // the printed page.
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> ";

                    // Invoke is synchronous, so the element it returns, and its additions to
                    // elements and mainPanel, exist before the next line runs.
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement ti;
                        // IXLELIN tools have their own control classes; every other tool type
                        // handled by this routine uses the general ones.
                        if (tool.toolType == TOOL_TYPE.IXLELIN)
                        {
                            ti = new Frontend.IXLELIN.ToolInfo(tool);
                        }
                        else
                        {
                            ti = new ToolInfo(tool);
                        }

                        // The element goes into elements, which addFixedPages pages later, and
                        // into mainPanel, which puts it into a live tree where WPF can load it.
                        FrameworkElement element = printWindow.createPrintElement(ti, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    // Each check runs through Invoke, on the UI thread that owns the element. The
                    // 10 ms sleep leaves the dispatcher time for layout and for the lower-priority
                    // Loaded work between checks. If the element never loads, this loop keeps
                    // waiting.
                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    // The trace only records progress; the stars added in later sections tell
                    // sub-pages apart in the log.
                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion

                #region Setup
                // Flag 0 gates the general setup. A throwaway Setup is built only to learn whether
                // its common tab holds a nested TabControl, and the answer decides between three
                // sub-pages and one page.
                if (App.printSetupElements[0])
                {
                    // The probe constructs its control on the UI thread and discards it. IXLELIN
                    // tools probe their own Setup class.
                    if ((bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (tool.toolType != TOOL_TYPE.IXLELIN ? new Setup(tool).CommonTabItem.Content.GetType() == typeof(TabControl) : new Frontend.IXLELIN.Setup(tool).CommonTabItem.Content.GetType() == typeof(TabControl)); })))
                    {
                        #region Common Setup With Tabs
                        {
                            #region Page 0
                            {
                                // Sub-page breadcrumbs add the general label and a per-tab label
                                // (1a, 1b or 1c) after the setup label.
                                string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("General_Label_1") + ">" + (string)printWindow.FindResource("General_Label_1a") + ">";
                                // A new Setup is built for each sub-page, because a control can
                                // sit in only one parent and each printed copy must keep its own
                                // selected tab.
                                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                {
                                    FrameworkElement setup;
                                    
                                    // Selecting item 0 of the nested TabControl makes that sub-tab
                                    // the content shown on this copy. The casts rely on the common
                                    // tab holding a TabControl, which the probe has confirmed.
                                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                                    {
                                        setup = new Frontend.IXLELIN.Setup(tool);
                                        ((TabItem)((TabControl)((Frontend.IXLELIN.Setup)setup).CommonTabItem.Content).Items[0]).IsSelected = true;
                                    }
                                    else
                                    {
                                        setup = new Setup(tool);
                                        ((TabItem)((TabControl)((Setup)setup).CommonTabItem.Content).Items[0]).IsSelected = true;
                                    }

                                    FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                                    printWindow.elements.Add(element);
                                    printWindow.mainPanel.Children.Add(element);
                                    return element;
                                }));

                                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                                {
                                    Thread.Sleep(10);
                                }

                                Trace.WriteLine("Print " + pathSetup);
                            }
                            #endregion
                            #region Page 1
                            {
                                // Same as the first sub-page, but with nested item 1 selected and
                                // the 1b label in the breadcrumb.
                                string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("General_Label_1") + ">" + (string)printWindow.FindResource("General_Label_1b") + ">";
                                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                {
                                    FrameworkElement setup;

                                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                                    {
                                        setup = new Frontend.IXLELIN.Setup(tool);
                                        ((TabItem)((TabControl)((Frontend.IXLELIN.Setup)setup).CommonTabItem.Content).Items[1]).IsSelected = true;
                                    }
                                    else
                                    {
                                        setup = new Setup(tool);
                                        ((TabItem)((TabControl)((Setup)setup).CommonTabItem.Content).Items[1]).IsSelected = true;
                                    }

                                    FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                                    printWindow.elements.Add(element);
                                    printWindow.mainPanel.Children.Add(element);
                                    return element;
                                }));

                                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                                {
                                    Thread.Sleep(10);
                                }

                                Trace.WriteLine("Print " + pathSetup);
                            }
                            #endregion
                            #region Page 2
                            {
                                // Nested item 2 is selected here. With fewer than three nested
                                // tabs the indexer throws, and the outer catch ends the whole
                                // print before anything is sent to the printer.
                                string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("General_Label_1") + ">" + (string)printWindow.FindResource("General_Label_1c") + ">";
                                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                {
                                    FrameworkElement setup;

                                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                                    {
                                        setup = new Frontend.IXLELIN.Setup(tool);
                                        ((TabItem)((TabControl)((Frontend.IXLELIN.Setup)setup).CommonTabItem.Content).Items[2]).IsSelected = true;
                                    }
                                    else
                                    {
                                        setup = new Setup(tool);
                                        ((TabItem)((TabControl)((Setup)setup).CommonTabItem.Content).Items[2]).IsSelected = true;
                                    }

                                    FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                                    printWindow.elements.Add(element);
                                    printWindow.mainPanel.Children.Add(element);
                                    return element;
                                }));

                                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                                {
                                    Thread.Sleep(10);
                                }

                                Trace.WriteLine("Print " + pathSetup);
                            }
                            #endregion
                        }
                        #endregion
                    }
                    else
                    {
                        #region Common Setup
                        // Without nested tabs, the whole common tab is printed as one page.
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("General_Label_1") + ">";
                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            FrameworkElement setup;

                            // Selecting the common tab makes it the visible page of this copy
                            // before it is wrapped.
                            if (tool.toolType == TOOL_TYPE.IXLELIN)
                            {
                                setup = new Frontend.IXLELIN.Setup(tool);
                                ((Frontend.IXLELIN.Setup)setup).CommonTabItem.IsSelected = true;
                            }
                            else
                            {
                                setup = new Setup(tool);
                                ((Setup)setup).CommonTabItem.IsSelected = true;
                            }

                            FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));

                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        Trace.WriteLine("Print " + pathSetup);
                        #endregion
                    }
                }
                #region Indicationg
                // Flag 1 gates the management tab, printed as one page.
                if (App.printSetupElements[1])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Managment_Label_1") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;

                        if (tool.toolType == TOOL_TYPE.IXLELIN)
                        {
                            setup = new Frontend.IXLELIN.Setup(tool);
                            ((Frontend.IXLELIN.Setup)setup).ManagmentTabItem.IsSelected = true;
                        }
                        else
                        {
                            setup = new Setup(tool);
                            ((Setup)setup).ManagmentTabItem.IsSelected = true;
                        }

                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                // Flag 2 gates the indicating group: display, LED, sound and vibration, each as
                // its own page.
                if (App.printSetupElements[2])
                {
                    #region Indicationg/Display
                    {
                        // The display, LED, sound and vibration pages all use the same indicating
                        // breadcrumb; only the trace suffix tells them apart.
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Indicating_Label_1") + ">";
                        
                            FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                            {
                                FrameworkElement setup;
                                // print records whether the display tab is visible for this tool.
                                // A hidden tab means the page is left out.
                                bool print = false;

                                if (tool.toolType == TOOL_TYPE.IXLELIN)
                                {
                                    setup = new Frontend.IXLELIN.Setup(tool);
                                    // When the display tab is visible, both the outer indicating
                                    // tab and the nested display tab are selected, so the nested
                                    // page is what this copy shows.
                                    if (((Frontend.IXLELIN.Setup)setup).DisplayTabItem.Visibility == System.Windows.Visibility.Visible)
                                    {
                                        print = true;
                                        ((Frontend.IXLELIN.Setup)setup).IndicatingTabItem.IsSelected = true;
                                        ((Frontend.IXLELIN.Setup)setup).DisplayTabItem.IsSelected = true;
                                    }
                                }
                                else
                                {
                                    setup = new Setup(tool);
                                    if (((Setup)setup).DisplayTabItem.Visibility == System.Windows.Visibility.Visible)
                                    {
                                        print = true;
                                        ((Setup)setup).IndicatingTabItem.IsSelected = true;
                                        ((Setup)setup).DisplayTabItem.IsSelected = true;
                                    }
                                }

                                // The wrapper is built even when the tab is hidden, but it is then
                                // dropped: nothing goes into elements or mainPanel, and null is
                                // returned.
                                FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);

                                if (print)
                                {
                                    printWindow.elements.Add(element);
                                    printWindow.mainPanel.Children.Add(element);
                                    return element;
                                }
                                else
                                {
                                    return null;
                                }
                            }));


                            // A null result counts as loaded, so a skipped page ends the wait at
                            // once.
                            while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (page != null ? page.IsLoaded : true); })))
                            {
                                Thread.Sleep(10);
                            }
                      

                        // The trace is written whether or not the page was kept.
                        Trace.WriteLine("Print " + pathSetup + "*");
                    }
                    #endregion
                    #region Indicationg/LED
                    {
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Indicating_Label_1") + ">";
                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            FrameworkElement setup;

                            // The LED tab has no visibility check, so its page is added whenever
                            // the indicating group is printed.
                            if (tool.toolType == TOOL_TYPE.IXLELIN)
                            {
                                setup = new Frontend.IXLELIN.Setup(tool);
                                ((Frontend.IXLELIN.Setup)setup).IndicatingTabItem.IsSelected = true;
                                ((Frontend.IXLELIN.Setup)setup).LEDTabItem.IsSelected = true;
                            }
                            else
                            {
                                setup = new Setup(tool);
                                ((Setup)setup).IndicatingTabItem.IsSelected = true;
                                ((Setup)setup).LEDTabItem.IsSelected = true;
                            }

                            FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));

                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        Trace.WriteLine("Print " + pathSetup + "**");
                    }
                    #endregion
                    #region Indicationg/Sound
                    {
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Indicating_Label_1") + ">";
                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            FrameworkElement setup;

                            // The sound page is likewise added without a visibility check.
                            if (tool.toolType == TOOL_TYPE.IXLELIN)
                            {
                                setup = new Frontend.IXLELIN.Setup(tool);
                                ((Frontend.IXLELIN.Setup)setup).IndicatingTabItem.IsSelected = true;
                                ((Frontend.IXLELIN.Setup)setup).SoundTabItem.IsSelected = true;
                            }
                            else
                            {
                                setup = new Setup(tool);
                                ((Setup)setup).IndicatingTabItem.IsSelected = true;
                                ((Setup)setup).SoundTabItem.IsSelected = true;
                            }

                            FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));

                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        Trace.WriteLine("Print " + pathSetup + "***");
                    }
                    #endregion
                    #region Indicating/Vibro Signals
                    {
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Indicating_Label_1") + ">";
                            FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                            {
                                FrameworkElement setup;
                                bool print = false;

                                // Vibration is optional, like the display page: a hidden vibro tab
                                // returns null and adds no page.
                                if (tool.toolType == TOOL_TYPE.IXLELIN)
                                {
                                    setup = new Frontend.IXLELIN.Setup(tool);
                                    if (((Frontend.IXLELIN.Setup)setup).VibroTabItem.Visibility == System.Windows.Visibility.Visible)
                                    {
                                        print = true;
                                        ((Frontend.IXLELIN.Setup)setup).IndicatingTabItem.IsSelected = true;
                                        ((Frontend.IXLELIN.Setup)setup).VibroTabItem.IsSelected = true;
                                    }
                                }
                                else
                                {
                                    setup = new Setup(tool);
                                    if (((Setup)setup).VibroTabItem.Visibility == System.Windows.Visibility.Visible)
                                    {
                                        print = true;
                                        ((Setup)setup).IndicatingTabItem.IsSelected = true;
                                        ((Setup)setup).VibroTabItem.IsSelected = true;
                                    }
                                }


                                FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);

                                if (print)
                                {
                                    printWindow.elements.Add(element);
                                    printWindow.mainPanel.Children.Add(element);
                                    return element;
                                }
                                else
                                {
                                    return null;
                                }
                            }));

                            while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (page != null ? page.IsLoaded : true); })))
                            {
                                Thread.Sleep(10);
                            }
                        

                        Trace.WriteLine("Print " + pathSetup + "***");
                    }
                    #endregion
                }
                #endregion
                #region Communication
                // Flag 3 gates communication. The WLAN, IP and RF868 pages appear only when their
                // tabs are visible; the telegram page always appears.
                if (App.printSetupElements[3])
                {
                    #region Communication/WLAN
                    {
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Communication_Label_1") + ">";
                        
                            FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                            {
                                FrameworkElement setup;
                                bool print = false;

                                if (tool.toolType == TOOL_TYPE.IXLELIN)
                                {
                                    setup = new Frontend.IXLELIN.Setup(tool);
                                    // When the WLAN tab is visible, the communication and WLAN
                                    // tabs are both selected so the nested WLAN page shows;
                                    // otherwise null is returned below.
                                    if (((Frontend.IXLELIN.Setup)setup).WlanTabItem.Visibility == System.Windows.Visibility.Visible)
                                    {
                                        print = true;
                                        ((Frontend.IXLELIN.Setup)setup).CommunicationTabItem.IsSelected = true;
                                        ((Frontend.IXLELIN.Setup)setup).WlanTabItem.IsSelected = true;
                                    }
                                }
                                else
                                {
                                    setup = new Setup(tool);
                                    if (((Setup)setup).WlanTabItem.Visibility == System.Windows.Visibility.Visible)
                                    {
                                        print = true;
                                        ((Setup)setup).CommunicationTabItem.IsSelected = true;
                                        ((Setup)setup).WlanTabItem.IsSelected = true;
                                    }
                                }

                                FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);

                                if (print)
                                {
                                    printWindow.elements.Add(element);
                                    printWindow.mainPanel.Children.Add(element);
                                    return element;
                                }
                                else
                                {
                                    return null;
                                }
                            }));

                            while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (page != null ? page.IsLoaded : true); })))
                            {
                                Thread.Sleep(10);
                            }
                      

                        Trace.WriteLine("Print " + pathSetup + "*");
                    }
                    #endregion
                    #region Communication/IP
                    {
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Communication_Label_1") + ">";
                            FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                            {
                                FrameworkElement setup;
                                bool print = false;

                                if (tool.toolType == TOOL_TYPE.IXLELIN)
                                {
                                    setup = new Frontend.IXLELIN.Setup(tool);
                                    // The same visibility rule applies to the IP tab.
                                    if (((Frontend.IXLELIN.Setup)setup).IPTabItem.Visibility == System.Windows.Visibility.Visible)
                                    {
                                        print = true;
                                        ((Frontend.IXLELIN.Setup)setup).CommunicationTabItem.IsSelected = true;
                                        ((Frontend.IXLELIN.Setup)setup).IPTabItem.IsSelected = true;
                                    }
                                }
                                else
                                {
                                    setup = new Setup(tool);
                                    if (((Setup)setup).IPTabItem.Visibility == System.Windows.Visibility.Visible)
                                    {
                                        print = true;
                                        ((Setup)setup).CommunicationTabItem.IsSelected = true;
                                        ((Setup)setup).IPTabItem.IsSelected = true;
                                    }
                                }

                                FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);

                                if (print)
                                {
                                    printWindow.elements.Add(element);
                                    printWindow.mainPanel.Children.Add(element);
                                    return element;
                                }
                                else
                                {
                                    return null;
                                }
                            }));

                            while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (page != null ? page.IsLoaded : true); })))
                            {
                                Thread.Sleep(10);
                            }
                        

                        Trace.WriteLine("Print " + pathSetup + "*");
                    }
                    #endregion
                    #region Communication/RF868
                    {
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Communication_Label_1") + ">";
                            FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                            {
                                FrameworkElement setup;
                                bool print = false;

                                if (tool.toolType == TOOL_TYPE.IXLELIN)
                                {
                                    setup = new Frontend.IXLELIN.Setup(tool);
                                    // The same visibility rule applies to the RF868 tab.
                                    if (((Frontend.IXLELIN.Setup)setup).RF868TabItem.Visibility == System.Windows.Visibility.Visible)
                                    {
                                        print = true;
                                        ((Frontend.IXLELIN.Setup)setup).CommunicationTabItem.IsSelected = true;
                                        ((Frontend.IXLELIN.Setup)setup).RF868TabItem.IsSelected = true;
                                    }
                                }
                                else
                                {
                                    setup = new Setup(tool);
                                    if (((Setup)setup).RF868TabItem.Visibility == System.Windows.Visibility.Visible)
                                    {
                                        print = true;
                                        ((Setup)setup).CommunicationTabItem.IsSelected = true;
                                        ((Setup)setup).RF868TabItem.IsSelected = true;
                                    }
                                }

                                FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);

                                if (print)
                                {
                                    printWindow.elements.Add(element);
                                    printWindow.mainPanel.Children.Add(element);
                                    return element;
                                }
                                else
                                {
                                    return null;
                                }
                            }));

                            while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (page != null ? page.IsLoaded : true); })))
                            {
                                Thread.Sleep(10);
                            }
                        

                        Trace.WriteLine("Print " + pathSetup + "*");
                    }
                    #endregion
                    #region Communication/Telegram
                    {
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Communication_Label_1") + ">";
                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            FrameworkElement setup;

                            // The telegram page is added without a visibility check.
                            if (tool.toolType == TOOL_TYPE.IXLELIN)
                            {
                                setup = new Frontend.IXLELIN.Setup(tool);
                                ((Frontend.IXLELIN.Setup)setup).CommunicationTabItem.IsSelected = true;
                                ((Frontend.IXLELIN.Setup)setup).TelegramTabItem.IsSelected = true;
                            }
                            else
                            {
                                setup = new Setup(tool);
                                ((Setup)setup).CommunicationTabItem.IsSelected = true;
                                ((Setup)setup).TelegramTabItem.IsSelected = true;
                            }

                            FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));

                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        Trace.WriteLine("Print " + pathSetup + "**");
                    }
                    #endregion
                }
                #endregion
                #region Diagram
                // Flag 4 gates the diagram tab.
                if (App.printSetupElements[4])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Diagram_Label_1") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;

                        if (tool.toolType == TOOL_TYPE.IXLELIN)
                        {
                            setup = new Frontend.IXLELIN.Setup(tool);
                            ((Frontend.IXLELIN.Setup)setup).DiagramTabItem.IsSelected = true;
                        }
                        else
                        {
                            setup = new Setup(tool);
                            ((Setup)setup).DiagramTabItem.IsSelected = true;
                        }

                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion
                #region BasicSettings
                // In this routine, flag 7 gates basic settings and flag 5 gates adjustment.
                // printThreadRenriLor assigns those two flags the other way round, so a flag's
                // meaning depends on the tool family.
                if (App.printSetupElements[7])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("BasicSettings_Label_1") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;
                        
                        if(tool.toolType == TOOL_TYPE.IXLELIN)
                        {
                            setup = new Frontend.IXLELIN.Setup(tool);
                            ((Frontend.IXLELIN.Setup)setup).BasisTabItem.IsSelected = true;
                        }
                        else {
                            setup = new Setup(tool);
                            ((Setup)setup).BasisTabItem.IsSelected = true;
                        }
                        
                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion
                #region Monitoring
                // Flag 6 gates the monitoring tab.
                if (App.printSetupElements[6])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Monitoring_Label_1") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;

                        if (tool.toolType == TOOL_TYPE.IXLELIN)
                        {
                            setup = new Frontend.IXLELIN.Setup(tool);
                            ((Frontend.IXLELIN.Setup)setup).MonitoringTabItem.IsSelected = true;
                        }
                        else
                        {
                            setup = new Setup(tool);
                            ((Setup)setup).MonitoringTabItem.IsSelected = true;
                        }

                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion
                #region Adjustment
                // Flag 5 gates the adjustment tab in this routine.
                if (App.printSetupElements[5])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Adjustment_Label_1") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;

                        if (tool.toolType == TOOL_TYPE.IXLELIN)
                        {
                            setup = new Frontend.IXLELIN.Setup(tool);
                            ((Frontend.IXLELIN.Setup)setup).AdjustmentTabItem.IsSelected = true;
                        }
                        else
                        {
                            setup = new Setup(tool);
                            ((Setup)setup).AdjustmentTabItem.IsSelected = true;
                        }

                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion
                #region Service
                // Flag 8 gates the service tab, the last setup page.
                if (App.printSetupElements[8])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Service_Label_0") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;

                        if (tool.toolType == TOOL_TYPE.IXLELIN)
                        {
                            setup = new Frontend.IXLELIN.Setup(tool);
                            ((Frontend.IXLELIN.Setup)setup).ServiceTabItem.IsSelected = true;
                        }
                        else
                        {
                            setup = new Setup(tool);
                            ((Setup)setup).ServiceTabItem.IsSelected = true;
                        }

                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion



                /////////////////////////////////////////////////Print the current elements////////////////////////////////////
                printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                {
                    // All setup pages so far are flushed together. mainPanel is emptied first so
                    // the staged wrappers are free to move into the wrap panels of the pages. The
                    // list is then cleared so the next flush holds only new elements.
                    printWindow.mainPanel.Children.Clear();
                    printWindow.addFixedPages(printWindow.elements, elementsOnPage, false);
                    printWindow.elements.Clear();
                }));


                #endregion
                #region Programs
                // Up to 100 program slots are scanned. Each recorded program gets its own pages
                // and its own flush, so a program always starts on a fresh page.
                for (int i = 0; i < 100; i++)
                {
                    // For IXLELIN tools, program 0 is skipped.
                    if (i != 0 || tool.toolType != TOOL_TYPE.IXLELIN)
                    {
                        // A record value of exactly 1 marks the slot as present; any other value
                        // skips it.
                        if (tool.program_record[i].numberValue == 1)
                        {
                            // Program numbers in the breadcrumb are the zero-based slot index.
                            string pathProgram = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("ProgramList_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Program_Nav_Element_Label") + " " + i.ToString() + "> ";
                            // The program's flow data comes from the tool's struct table, under
                            // 'PROGFLOW:' followed by the slot number.
                            DataStruct dataStruct = (DataStruct)tool.dataStructsHash["PROGFLOW:" + i];


                            #region General
                            {
                                // The general page shows the program page with its default tab.
                                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                {
                                    FrameworkElement pp;

                                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                                    {
                                        new Frontend.IXLELIN.ProgramPage(tool, dataStruct);
                                        pp = printWindow.createPrintElement(new Frontend.IXLELIN.ProgramPage(tool, dataStruct), pathProgram);
                                    }
                                    else
                                    {
                                        new ProgramPage(tool, dataStruct);
                                        pp = printWindow.createPrintElement(new ProgramPage(tool, dataStruct), pathProgram);
                                    }

                                    printWindow.elements.Add(pp);
                                    printWindow.mainPanel.Children.Add(pp);
                                    return pp;
                                }));
                                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                                {
                                    Thread.Sleep(10);
                                }
                            }

                            Trace.WriteLine("Print " + pathProgram + "*");
                            #endregion
                            #region Option
                            {
                                // The option tab page is added only when that tab is visible;
                                // otherwise null is returned and the wait ends at once.
                                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                {
                                    FrameworkElement op;

                                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                                    {
                                        Frontend.IXLELIN.ProgramPage pp = new Frontend.IXLELIN.ProgramPage(tool, dataStruct);
                                        if (pp.OptionTabItem.Visibility == System.Windows.Visibility.Visible) {
                                            pp.OptionTabItem.IsSelected = true;
                                            op = printWindow.createPrintElement(pp, pathProgram);
                                        }else{
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        ProgramPage pp = new ProgramPage(tool, dataStruct);
                                        if (pp.OptionTabItem.Visibility == System.Windows.Visibility.Visible)
                                        {
                                            pp.OptionTabItem.IsSelected = true;
                                            op = printWindow.createPrintElement(pp, pathProgram);
                                        }
                                        else
                                        {
                                            return null;
                                        }
                                    }

                                    printWindow.elements.Add(op);
                                    printWindow.mainPanel.Children.Add(op);
                                    return op;
                                }));

                                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (page != null ? page.IsLoaded : true); })))
                                {
                                    Thread.Sleep(10);
                                }
                            }

                            Trace.WriteLine("Print " + pathProgram + "**");
                            #endregion
                            #region Double Hit
                            {
                                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                {

                                    ProgramPage pp = new ProgramPage(tool, dataStruct);


                                    // Double-hit pages are never printed for IXLELIN tools. The
                                    // non-IXLELIN ProgramPage is built either way to test
                                    // visibility.
                                    if (pp.DoubleHitTabItem.Visibility == System.Windows.Visibility.Visible && tool.toolType != TOOL_TYPE.IXLELIN)
                                    {
                                        pp.DoubleHitTabItem.IsSelected = true;
                                        FrameworkElement op = printWindow.createPrintElement(pp, pathProgram);

                                        printWindow.elements.Add(op);
                                        printWindow.mainPanel.Children.Add(op);
                                        return op;
                                    }
                                    else
                                    {
                                        return null;
                                    }
                                }));

                                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (page != null ? page.IsLoaded : true); })))
                                {
                                    Thread.Sleep(10);
                                }

                                Trace.WriteLine("Print " + pathProgram + "**");
                            }
                            #endregion
                            #region Steps
                            {
                                // Up to six steps per program are checked. Each step's presence
                                // flag is read from the flow struct.
                                for (int j = 0; j < 6; j++)
                                {
                                    int present = 0;

                                    // Only program 0 on firmware older than releaseProgramsVersion
                                    // (compareFWVersion below zero) reads the names ending in
                                    // PRESENT1; every other case reads the names ending in
                                    // PRESENT.
                                    if (i == 0 && tool.compareFWVersion(tool.releaseProgramsVersion) < 0)
                                    {
                                        switch (j)
                                        {
                                            case 0: present = tool.getParameter("PROGFLOW:" + i, "STEP0_PRESENT1").numberValue; break;
                                            case 1: present = tool.getParameter("PROGFLOW:" + i, "STEP1_PRESENT1").numberValue; break;
                                            case 2: present = tool.getParameter("PROGFLOW:" + i, "STEP2_PRESENT1").numberValue; break;
                                            case 3: present = tool.getParameter("PROGFLOW:" + i, "STEP3_PRESENT1").numberValue; break;
                                            case 4: present = tool.getParameter("PROGFLOW:" + i, "STEP4_PRESENT1").numberValue; break;
                                            case 5: present = tool.getParameter("PROGFLOW:" + i, "STEP5_PRESENT1").numberValue; break;
                                        }
                                    }
                                    else
                                    {
                                        switch (j)
                                        {
                                            case 0: present = tool.getParameter("PROGFLOW:" + i, "STEP0_PRESENT").numberValue; break;
                                            case 1: present = tool.getParameter("PROGFLOW:" + i, "STEP1_PRESENT").numberValue; break;
                                            case 2: present = tool.getParameter("PROGFLOW:" + i, "STEP2_PRESENT").numberValue; break;
                                            case 3: present = tool.getParameter("PROGFLOW:" + i, "STEP3_PRESENT").numberValue; break;
                                            case 4: present = tool.getParameter("PROGFLOW:" + i, "STEP4_PRESENT").numberValue; break;
                                            case 5: present = tool.getParameter("PROGFLOW:" + i, "STEP5_PRESENT").numberValue; break;
                                        }
                                    }
                                    // Only a flag of exactly 1 prints the step. The breadcrumb
                                    // shows the step as j plus 1, so step index 0 reads as step 1.
                                    if (present == 1)
                                    {
                                        string pathStep = pathProgram + (string)printWindow.FindResource("Step_Nav_Element_Label") + " " + (j + 1) + "> ";
                                        // Step data lives under 'PROGSTEP:', the slot and the step
                                        // index; for example 'PROGSTEP:3:2' is program 3, shown as
                                        // step 3. A missing entry skips the step with no page.
                                        DataStruct dataStructStep = (DataStruct)tool.dataStructsHash["PROGSTEP:" + i + ":" + j];

                                        if (dataStructStep != null)
                                        {
                                            #region S > M
                                            {
                                                // A present step yields five pages, one StepPage for
                                                // each page index from 0 to 4, each a fresh control
                                                // built with its index.
                                                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                                {
                                                    FrameworkElement op;

                                                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                                                    {
                                                        Frontend.IXLELIN.StepPage sp = new Frontend.IXLELIN.StepPage(tool, dataStructStep, 0);
                                                        op = printWindow.createPrintElement(sp, pathStep);
                                                    }
                                                    else
                                                    {
                                                        StepPage sp = new StepPage(tool, dataStructStep, 0);
                                                        op = printWindow.createPrintElement(sp, pathStep);
                                                    }

                                                    printWindow.elements.Add(op);
                                                    printWindow.mainPanel.Children.Add(op);
                                                    return op;
                                                }));

                                                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                                                {
                                                    Thread.Sleep(10);
                                                }

                                                Trace.WriteLine("Print " + pathStep + "*");
                                            }
                                            #endregion
                                            #region M > E
                                            {
                                                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                                {

                                                    FrameworkElement op;

                                                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                                                    {
                                                        Frontend.IXLELIN.StepPage sp = new Frontend.IXLELIN.StepPage(tool, dataStructStep, 1);
                                                        op = printWindow.createPrintElement(sp, pathStep);
                                                    }
                                                    else
                                                    {
                                                        StepPage sp = new StepPage(tool, dataStructStep, 1);
                                                        op = printWindow.createPrintElement(sp, pathStep);
                                                    }

                                                    printWindow.elements.Add(op);
                                                    printWindow.mainPanel.Children.Add(op);
                                                    return op;
                                                }));

                                                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                                                {
                                                    Thread.Sleep(10);
                                                }

                                                Trace.WriteLine("Print " + pathStep + "**");
                                            }
                                            #endregion
                                            #region E > Power
                                            {
                                                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                                {

                                                    FrameworkElement op;

                                                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                                                    {
                                                        Frontend.IXLELIN.StepPage sp = new Frontend.IXLELIN.StepPage(tool, dataStructStep, 2);
                                                        op = printWindow.createPrintElement(sp, pathStep);
                                                    }
                                                    else
                                                    {
                                                        StepPage sp = new StepPage(tool, dataStructStep, 2);
                                                        op = printWindow.createPrintElement(sp, pathStep);
                                                    }

                                                    printWindow.elements.Add(op);
                                                    printWindow.mainPanel.Children.Add(op);
                                                    return op;
                                                }));

                                                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                                                {
                                                    Thread.Sleep(10);
                                                }

                                                Trace.WriteLine("Print " + pathStep + "***");
                                            }
                                            #endregion
                                            #region Speed
                                            {
                                                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                                {
                                                    FrameworkElement op;

                                                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                                                    {
                                                        Frontend.IXLELIN.StepPage sp = new Frontend.IXLELIN.StepPage(tool, dataStructStep, 3);
                                                        op = printWindow.createPrintElement(sp, pathStep);
                                                    }
                                                    else
                                                    {
                                                        StepPage sp = new StepPage(tool, dataStructStep, 3);
                                                        op = printWindow.createPrintElement(sp, pathStep);
                                                    }

                                                    printWindow.elements.Add(op);
                                                    printWindow.mainPanel.Children.Add(op);
                                                    return op;
                                                }));

                                                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                                                {
                                                    Thread.Sleep(10);
                                                }

                                                Trace.WriteLine("Print " + pathStep + "****");
                                            }
                                            #endregion
                                            #region Option
                                            {
                                                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                                {

                                                    FrameworkElement op;

                                                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                                                    {
                                                        Frontend.IXLELIN.StepPage sp = new Frontend.IXLELIN.StepPage(tool, dataStructStep, 4);
                                                        op = printWindow.createPrintElement(sp, pathStep);
                                                    }
                                                    else
                                                    {
                                                        StepPage sp = new StepPage(tool, dataStructStep, 4);
                                                        op = printWindow.createPrintElement(sp, pathStep);
                                                    }

                                                    printWindow.elements.Add(op);
                                                    printWindow.mainPanel.Children.Add(op);
                                                    return op;
                                                }));

                                                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                                                {
                                                    Thread.Sleep(10);
                                                }

                                                Trace.WriteLine("Print " + pathStep + "****");
                                            }
                                            #endregion
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region Print Program
                            //////////////////////////////////////print////////////////////////////////
                            printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                            {
                                // Each program is flushed on its own. Example: at 4 per page, a
                                // program with its general page, a visible option tab, no double
                                // hit and two present steps gives 1 + 1 + 0 + 2 x 5 = 12 elements,
                                // so three full pages.
                                printWindow.mainPanel.Children.Clear();
                                printWindow.addFixedPages(printWindow.elements, elementsOnPage, false);
                                printWindow.elements.Clear();
                            }));
                            #endregion
                        }
                    }
                }
                #endregion
                #region Barcodes
                // Barcode slots start at 1, so slot 0 is never printed here. The display number is
                // the slot index itself.
                for (int i = 1; i < 100; i++)
                {
                    if (tool.barcode_record[i].numberValue == 1)
                    {
                        string pathProgram = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("ProgramList_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Barcode_Element_Label_1") + " " + i + "> ";
                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            UserControl barcode;
                            // Firmware at or above barcodeEnhancedVersion gets the enhanced
                            // control, older firmware the basic one. The delegate captures the
                            // loop variable, which holds its current value because Invoke runs the
                            // delegate before i changes.
                            if (tool.compareFWVersion(tool.barcodeEnhancedVersion) >= 0)
                            {
                                barcode = new BarcodeEnhanced(tool, null, (byte)i);
                            }
                            else
                            {
                                barcode = new Barcode(tool, null, (byte)i);
                            }


                            FrameworkElement element = printWindow.createPrintElement(barcode, pathProgram);
                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));
                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        Trace.WriteLine("Print " + pathProgram);
                    }
                }


                printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                {
                    printWindow.mainPanel.Children.Clear();
                    // All barcodes are flushed together, with twice the per-page count and the
                    // barcode layout, so they start on a new page after the last program. Example:
                    // configured 4 puts 8 barcodes on a page.
                    printWindow.addFixedPages(printWindow.elements, elementsOnPage * 2, true);
                    printWindow.elements.Clear();
                }));
                #endregion
                #region Chains
                // Ten chain slots, 0 to 9, each with its struct under 'CHAIN:' followed by the
                // slot number.
                for (int i = 0; i < 10; i++)
                {
                    if (tool.chain_record[i].numberValue == 1)
                    {
                        string pathProgram = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("ProgramList_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Chain_Nav_Element_Label") + " " + i + "> ";
                        DataStruct dataStruct = (DataStruct)tool.dataStructsHash["CHAIN:" + i];

                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            ChainPage cp = new ChainPage(tool, dataStruct);
                            FrameworkElement element = printWindow.createPrintElement(cp, pathProgram);
                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));
                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        Trace.WriteLine("Print " + pathProgram);
                    }
                }
                #endregion

                /////////////////////////////////////////////////Print the current elements////////////////////////////////////
                printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                {
                    printWindow.mainPanel.Children.Clear();
                    // The chains share one flush, so they are packed together after the barcode
                    // pages.
                    printWindow.addFixedPages(printWindow.elements, elementsOnPage, false);
                    printWindow.elements.Clear();
                }));

                #region Powerswitch
                // Flag 13 prints the current-switch table in ten slices of ten rows each. Each
                // slice is a separate ProgramList whose grid starts further down the table.
                if (App.printSetupElements[13])
                {
                    for (int i = 0; i < 10; i++)
                    {
                        // The breadcrumb names the slice's row range; for example i = 2 reads
                        // 21-30.
                        string pathProgram = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("ProgramList_Nav_Element_Label") + "> " + (string)printWindow.FindResource("ProgramList_Label_PRIV_5") + " " + (i*10+1) + "-" + (i * 10 + 10) + "> ";
                        ProgramList tempProgrammList = null;
                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            ProgramList cp = new ProgramList(tool);
                            cp.CurrentSwitchDataGrid.UpdateLayout();
                            // ItemsSource is cleared before the new collection is built, so the
                            // grid ends up showing only the rows assembled below.
                            cp.CurrentSwitchDataGrid.ItemsSource = null;
                            var observableCurrentSwitchDataSource = new ObservableCollection<Frontend.RENRILOR.ProgramList.CurrentSwitchWrapper>();
                            // Ten current tables of ten rows each give 100 rows. Row numbers
                            // restart at 1 for each table, because they come from k plus 1.
                            for (byte j = 0; j < 10; j++)
                            {
                                // The tables are read from 'CURTAB:0' to 'CURTAB:9'. Each must
                                // exist: a missing one leaves currentTable null, the first
                                // getGuiParameter call throws, and the outer catch ends the print.
                                DataStruct currentTable = (DataStruct)tool.dataStructsHash["CURTAB:" + j];
                                for (byte k = 0; k < 10; k++)
                                {
                                    observableCurrentSwitchDataSource.Add(new Frontend.RENRILOR.ProgramList.CurrentSwitchWrapper(k + 1,
                                            currentTable.getGuiParameter("HEX_START_RAMP_" + k),
                                            currentTable.getGuiParameter("HEX_END_SPEED_" + k),
                                            currentTable.getGuiParameter("HEX_MIN_SPEED_" + k),
                                            currentTable.getGuiParameter("HEX_VALUE_SA_" + k),
                                            currentTable.getGuiParameter("HEX_VALUE_WA_" + k),
                                            currentTable.getGuiParameter("HEX_VALUE_MA_" + k),
                                            currentTable.getGuiParameter("HEX_VALUE_IA_" + k)));
                                }
                            }

                            // The offset equals the number of rows removed below, the index of the
                            // first row of this slice.
                            cp.offsetForPowerSwitch = 10 * i;

                            // The collection is bound through its default view. Rows removed
                            // afterwards leave the grid through the collection's change
                            // notifications.
                            cp.CurrentSwitchDataGrid.ItemsSource = CollectionViewSource.GetDefaultView(observableCurrentSwitchDataSource);
                            // Removing the first 10 times i rows leaves the slice at the top.
                            // Example: i = 3 removes 30 rows, so the grid starts with the first
                            // row of CURTAB:3.
                            for(int h = 0;h<10*i;h++){
                                observableCurrentSwitchDataSource.RemoveAt(0);
                            }
                            cp.CurrentSwitchDataGrid.UpdateLayout();
                            // The control is kept so that its current-switch tab can be selected
                            // once it has loaded.
                            tempProgrammList = cp;
                            FrameworkElement element = printWindow.createPrintElement(cp, pathProgram);

                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));
                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        /////////////////////////////////////////////////PowerSwitch Table selecten/////////////////////
                        printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                        {
                            // The tab is selected only after the element has loaded, in a separate
                            // dispatcher call.
                            tempProgrammList.CurrentSwitchTabItem.IsSelected = true;
                        }));
                        Trace.WriteLine("Print " + pathProgram);
                    }
                    /////////////////////////////////////////////////Print the current elements////////////////////////////////////
                    printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                    {
                        printWindow.mainPanel.Children.Clear();
                        // All ten slices are flushed together in one group.
                        printWindow.addFixedPages(printWindow.elements, elementsOnPage, false);
                        printWindow.elements.Clear(); 
                    }));
                }
                #endregion

                // Printing runs on the UI thread. An error there is ignored, and the window still
                // closes below.
                printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                {
                    try
                    {
                        Trace.WriteLine("Print document");
                        printDocument();
                    }
                    catch { }
                }));
            }
            catch
            {
                // Any exception in the sections above ends the print at that point: later sections
                // are not built and printDocument is not reached, so pages already added stay
                // unprinted.
                Trace.WriteLine("Ups");
            }
            // The window closes after success and after failure; an exception from Close is only
            // traced.
            printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
            {
                try
                {
                    printWindow.Close();
                }
                catch { Trace.WriteLine("Print document, Ausnahme in der Funktion printWindow.Close()"); }
            }));

            return;
        }
#endregion
        #region PhowerRiv

        /// <summary>
        /// Worker-thread routine for RENRILOR and NIET2 tools. It follows the same build, load-wait
        /// and flush pattern as printThread, but with the RENRILOR controls and data structs.
        /// </summary>
        public static void printThreadRenriLor(object param)
        {
            // param is the window that Window_Loaded queued for a RENRILOR or NIET2 tool.
            PrintWindow printWindow = (PrintWindow)param;
            
            Tool tool = printWindow.tool;

            // Same start-up as printThread without the tool type lookup: the thread is recorded
            // and the shared header values are reset.
            printWindow.printThreadInstance = Thread.CurrentThread;
            creationTime = DateTime.Now;
            toolSN = tool.toolSerienNumber;
            int elementsOnPage = App.configuration.printElementsOnPage;

            try 
            {
                #region ToolInfo
                // Flag 9 gates the tool info page. Every section in this routine uses the RENRILOR
                // controls and no other tool family.
                if (App.printSetupElements[9])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> ";

                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement ti = new Frontend.RENRILOR.ToolInfo(tool);

                        FrameworkElement element = printWindow.createPrintElement(ti, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion
                #region Setup
                // Flag 0 prints the common tab as one page; this routine has no nested-tab
                // variant.
                if (App.printSetupElements[0])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("General_Label_1") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup = new Frontend.RENRILOR.Setup(tool);

                        ((Frontend.RENRILOR.Setup)setup).CommonTabItem.IsSelected = true;

                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #region Indicationg/Display
                // Flag 2 prints the display and sound pages, both without a visibility check.
                // There are no LED or vibration pages in this routine.
                if (App.printSetupElements[2])
                {
                    {
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Indicating_Label_1") + ">";

                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            FrameworkElement setup = new Frontend.RENRILOR.Setup(tool);

                            ((Frontend.RENRILOR.Setup)setup).IndicatingTabItem.IsSelected = true;
                            ((Frontend.RENRILOR.Setup)setup).DisplayTabItem.IsSelected = true;

                            FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);

                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));


                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }


                        Trace.WriteLine("Print " + pathSetup + "*");

                    }
                    #endregion
                    #region Indicationg/Sound
                    {
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Indicating_Label_1") + ">";
                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            FrameworkElement setup;


                            setup = new Frontend.RENRILOR.Setup(tool);
                            ((Frontend.RENRILOR.Setup)setup).IndicatingTabItem.IsSelected = true;
                            ((Frontend.RENRILOR.Setup)setup).SoundTabItem.IsSelected = true;


                            FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));

                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        Trace.WriteLine("Print " + pathSetup + "***");
                    }
                    #endregion
                }
                #region Communication
                // Flag 3 prints the WLAN and telegram pages, both without a visibility check.
                if (App.printSetupElements[3])
                {
                    #region Communication/WLAN
                    {
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Communication_Label_1") + ">";

                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            FrameworkElement setup;
                            
                            setup = new Frontend.RENRILOR.Setup(tool);
                            ((Frontend.RENRILOR.Setup)setup).CommunicationTabItem.IsSelected = true;
                            ((Frontend.RENRILOR.Setup)setup).WlanTabItem.IsSelected = true;


                            FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);

                            
                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));

                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (page != null ? page.IsLoaded : true); })))
                        {
                            Thread.Sleep(10);
                        }


                        Trace.WriteLine("Print " + pathSetup + "*");
                    }
                    #endregion
                    #region Communication/Telegram
                    {
                        string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Communication_Label_1") + ">";
                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            FrameworkElement setup;


                            setup = new Frontend.RENRILOR.Setup(tool);
                            ((Frontend.RENRILOR.Setup)setup).CommunicationTabItem.IsSelected = true;
                            ((Frontend.RENRILOR.Setup)setup).TelegramTabItem.IsSelected = true;


                            FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));

                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        Trace.WriteLine("Print " + pathSetup + "**");
                    }
                    #endregion
                }
                #endregion
                #region Diagram
                // Flag 4 gates the diagram tab.
                if (App.printSetupElements[4])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Diagram_Label_1") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;



                        setup = new Frontend.RENRILOR.Setup(tool);
                        ((Frontend.RENRILOR.Setup)setup).DiagramTabItem.IsSelected = true;


                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion
                #region BasicSettings
                // Here flag 5 gates basic settings and flag 7 gates adjustment below, the reverse
                // of printThread.
                if (App.printSetupElements[5])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("BasicSettings_Label_1") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;



                        setup = new Frontend.RENRILOR.Setup(tool);
                        ((Frontend.RENRILOR.Setup)setup).BasisTabItem.IsSelected = true;


                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion
                #region Monitoring
                // Flag 6 gates monitoring, as in printThread.
                if (App.printSetupElements[6])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Monitoring_Label_1") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;



                        setup = new Frontend.RENRILOR.Setup(tool);
                        ((Frontend.RENRILOR.Setup)setup).MonitoringTabItem.IsSelected = true;


                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion
                #region Adjustment
                if (App.printSetupElements[7])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Adjustment_Label_1") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;



                        setup = new Frontend.RENRILOR.Setup(tool);
                        ((Frontend.RENRILOR.Setup)setup).AdjustmentTabItem.IsSelected = true;


                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion
                #region Service
                // Flag 8 gates the service tab.
                if (App.printSetupElements[8])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Service_Label_0") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;



                        setup = new Frontend.RENRILOR.Setup(tool);
                        ((Frontend.RENRILOR.Setup)setup).ServiceTabItem.IsSelected = true;


                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion
                #region Regulation
                // Flag 11 gates the regulation tab, and flag 12 the spindle tab below. Only this
                // routine reads either flag.
                if (App.printSetupElements[11])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Control_Label_1") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;
                        setup = new Frontend.RENRILOR.Setup(tool);
                        ((Frontend.RENRILOR.Setup)setup).RegulationTabItem.IsSelected = true;

                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion
                #region Spindle
                if (App.printSetupElements[12])
                {
                    string pathSetup = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Setup_Label_00") + "> " + (string)printWindow.FindResource("Spindle_Label_PRIV_0") + ">";
                    FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                    {
                        FrameworkElement setup;
                        setup = new Frontend.RENRILOR.Setup(tool);

                        ((Frontend.RENRILOR.Setup)setup).SpindleTabItem.IsSelected = true;

                        FrameworkElement element = printWindow.createPrintElement(setup, pathSetup);
                        printWindow.elements.Add(element);
                        printWindow.mainPanel.Children.Add(element);
                        return element;
                    }));

                    while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                    {
                        Thread.Sleep(10);
                    }

                    Trace.WriteLine("Print " + pathSetup);
                }
                #endregion


                /////////////////////////////////////////////////Print the current elements////////////////////////////////////
                printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                {
                    // The setup pages flush as one group, after they have been released from
                    // mainPanel.
                    printWindow.mainPanel.Children.Clear();
                    printWindow.addFixedPages(printWindow.elements, elementsOnPage, false);
                    printWindow.elements.Clear();
                }));
                #endregion
                #region Presets Renrilor
                // Program slots 0 to 99 are scanned. The breadcrumb shows the slot plus 1, so slot
                // 0 appears as program 1.
                for (int i = 0; i < 100; i++)
                {
                    if (tool.program_record[i].numberValue == 1)
                    {
                        string pathProgram = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("ProgramList_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Program_Nav_Element_Label") + " " + (i+1) + "> ";
                        // Each program draws on three structs keyed by its slot: program
                        // selection, measure data and window B. All three go to every ProgramPage
                        // built for it.
                        DataStruct program = (DataStruct)tool.dataStructsHash["PROGRAM_SELECT_PRIV:" + i];
                        DataStruct measure = (DataStruct)tool.dataStructsHash["MEASURE_DATA_PRIV:" + i];

                        DataStruct windowB = (DataStruct)tool.dataStructsHash["WINDOWB_PRIV:" + i];

                        #region General
                        {
                            FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                            {
                                FrameworkElement pp;

                                pp = printWindow.createPrintElement(new Frontend.RENRILOR.ProgramPage(tool, program, measure, windowB), pathProgram);

                                printWindow.elements.Add(pp);
                                printWindow.mainPanel.Children.Add(pp);
                                return pp;
                            }));
                            while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                            {
                                Thread.Sleep(10);
                            }
                        }

                        Trace.WriteLine("Print " + pathProgram + "*");
                        #endregion
                        #region Count function
                        {
                            FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                            {
                                Frontend.RENRILOR.ProgramPage pp = new Frontend.RENRILOR.ProgramPage(tool, program, measure, windowB);


                                // The count-function page is kept only when that tab is visible;
                                // otherwise null ends the wait at once.
                                if (pp.CountFunction.Visibility == System.Windows.Visibility.Visible)
                                {
                                    pp.CountFunction.IsSelected = true;
                                    FrameworkElement op1 = printWindow.createPrintElement(pp, pathProgram);

                                    printWindow.elements.Add(op1);
                                    printWindow.mainPanel.Children.Add(op1);
                                    return op1;
                                }
                                else
                                {
                                    return null;
                                }
                            }));

                            while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (page != null ? page.IsLoaded : true); })))
                            {
                                Thread.Sleep(10);
                            }
                        }

                        Trace.WriteLine("Print " + pathProgram + "**");
                        #endregion
                        #region Window Measures
                        {
                            FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                            {

                                Frontend.RENRILOR.ProgramPage pp = new Frontend.RENRILOR.ProgramPage(tool, program, measure, windowB);

                                // The measuring-window page depends on Window0TabItem being
                                // visible.
                                if (pp.Window0TabItem.Visibility == System.Windows.Visibility.Visible)
                                {
                                    pp.Window0TabItem.IsSelected = true;
                                    FrameworkElement op = printWindow.createPrintElement(pp, pathProgram);

                                    printWindow.elements.Add(op);
                                    printWindow.mainPanel.Children.Add(op);
                                    return op;
                                }
                                else
                                {
                                    return null;
                                }
                            }));

                            while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (page != null ? page.IsLoaded : true); })))
                            {
                                Thread.Sleep(10);
                            }
                        }

                        Trace.WriteLine("Print " + pathProgram + "**");
                        #endregion
                        #region Options
                        {
                            FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                            {

                                Frontend.RENRILOR.ProgramPage pp = new Frontend.RENRILOR.ProgramPage(tool, program, measure, windowB);


                                // The options page depends on OptionsTabItem being visible.
                                if (pp.OptionsTabItem.Visibility == System.Windows.Visibility.Visible)
                                {
                                    pp.OptionsTabItem.IsSelected = true;
                                    FrameworkElement op = printWindow.createPrintElement(pp, pathProgram);

                                    printWindow.elements.Add(op);
                                    printWindow.mainPanel.Children.Add(op);
                                    return op;
                                }
                                else
                                {
                                    return null;
                                }
                            }));

                            while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return (page != null ? page.IsLoaded : true); })))
                            {
                                Thread.Sleep(10);
                            }
                        }

                        Trace.WriteLine("Print " + pathProgram + "**");
                        #endregion
                        #region Steps
                        {
                            // Up to five steps per program. Steps 0 and 4 always count as present.
                            // Steps 1 to 3 count only when the previous step's SWITCH_END is 0.
                            for (int j = 0; j < 5; j++)
                            {
                                int present = 0;
                                if (j > 0 && j < 4)
                                {
                                    // Each of steps 1 to 3 looks only at its immediate
                                    // predecessor. Example: step 0 with SWITCH_END 1 and step 1
                                    // with SWITCH_END 0 drop step 1 but keep step 2. The
                                    // predecessor struct must exist, or the call on it throws.
                                    if (((DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV:" + i + ":" + (j - 1)]).getGuiParameter("SWITCH_END").numberValue == 0)
                                    { present = 1; }
                                }
                                else
                                {
                                    present = 1;
                                }
                                if (present == 1)
                                {
                                    string pathStep = pathProgram + (string)printWindow.FindResource("Step_Nav_Element_Label") + " " + (j + 1) + "> ";
                                    // Step data lives under 'PROGRAM_STEP_PRIV:', the slot and the
                                    // step; a missing entry skips the step.
                                    DataStruct dataStructStep = (DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV:" + i + ":" + j];

                                    if (dataStructStep != null)
                                    {
                                        #region S > M
                                        {
                                            // Each present step yields two pages, built with
                                            // StepPage indices 0 and 1.
                                            FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                            {
                                                FrameworkElement op;

                                                Frontend.RENRILOR.StepPage sp = new Frontend.RENRILOR.StepPage(tool, dataStructStep, 0);
                                                op = printWindow.createPrintElement(sp, pathStep);

                                                printWindow.elements.Add(op);
                                                printWindow.mainPanel.Children.Add(op);
                                                return op;
                                            }));

                                            while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                                            {
                                                Thread.Sleep(10);
                                            }

                                            Trace.WriteLine("Print " + pathStep + "*");
                                        }
                                        #endregion
                                        #region M > E
                                        {
                                            FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                                            {

                                                FrameworkElement op;

                                                Frontend.RENRILOR.StepPage sp = new Frontend.RENRILOR.StepPage(tool, dataStructStep, 1);
                                                op = printWindow.createPrintElement(sp, pathStep);


                                                printWindow.elements.Add(op);
                                                printWindow.mainPanel.Children.Add(op);
                                                return op;
                                            }));

                                            while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                                            {
                                                Thread.Sleep(10);
                                            }

                                            Trace.WriteLine("Print " + pathStep + "**");
                                        }
                                        #endregion
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Print Program
                        //////////////////////////////////////print////////////////////////////////
                        printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                        {
                            // Each program is flushed alone, so each one starts on a new page.
                            printWindow.mainPanel.Children.Clear();
                            printWindow.addFixedPages(printWindow.elements, elementsOnPage, false);
                            printWindow.elements.Clear();
                        }));
                        #endregion
                    }
                }
                #endregion
                #region Chains Renrilor
                // Ten chain slots are checked; each recorded one adds a ChainPage.
                for (int i = 0; i < 10; i++)
                {
                    if (tool.chain_record[i].numberValue == 1)
                    {
                        string pathProgram = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("ProgramList_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Chain_Nav_Element_Label") + "> ";

                        // The page is built from the JOB_PRIV struct, and the breadcrumb carries
                        // no chain number.
                        DataStruct dataStruct = (DataStruct)tool.dataStructsHash["JOB_PRIV"];

                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            Frontend.RENRILOR.ChainPage cp = new Frontend.RENRILOR.ChainPage(tool, dataStruct);
                            FrameworkElement element = printWindow.createPrintElement(cp, pathProgram);
                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));
                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        Trace.WriteLine("Print " + pathProgram);
                    }
                }
                printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                {
                    printWindow.mainPanel.Children.Clear();
                    printWindow.addFixedPages(printWindow.elements, elementsOnPage, false);
                    printWindow.elements.Clear();
                }));
                #endregion
                #region Barcodes Renrilor
                // Barcode slots 0 to 99 are scanned and shown as slot plus 1.
                for (int i = 0; i < 100; i++)
                {
                    if (tool.barcode_record[i].numberValue == 1)
                    {
                        string pathProgram = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("ProgramList_Nav_Element_Label") + "> " + (string)printWindow.FindResource("Barcode_Element_Label_1") + " " + (i + 1) + "> ";
                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            // Firmware older than barcodeVersion gets the Barcode control, newer
                            // firmware gets Barcode64. Both receive the slot as a byte, which fits
                            // because it stays below 100.
                            if (tool.compareFWVersion(tool.barcodeVersion) < 0)
                            {
                                Frontend.RENRILOR.CustomControls.Barcode barcode;
                                barcode = new Frontend.RENRILOR.CustomControls.Barcode(tool, null, (byte)i);
                                FrameworkElement element = printWindow.createPrintElement(barcode, pathProgram);
                                printWindow.elements.Add(element);
                                printWindow.mainPanel.Children.Add(element);
                                return element;
                            }
                            else
                            {
                                Frontend.RENRILOR.CustomControls.Barcode64 barcode;
                                barcode = new Frontend.RENRILOR.CustomControls.Barcode64(tool, null, (byte)i);
                                FrameworkElement element = printWindow.createPrintElement(barcode, pathProgram);
                                printWindow.elements.Add(element);
                                printWindow.mainPanel.Children.Add(element);
                                return element;
                            }
                        }));
                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        Trace.WriteLine("Print " + pathProgram);
                    }
                }


                printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                {
                    printWindow.mainPanel.Children.Clear();
                    // The barcodes flush at twice the per-page count with the barcode layout, so
                    // they start on a new page.
                    printWindow.addFixedPages(printWindow.elements, elementsOnPage * 2, true);
                    printWindow.elements.Clear();
                }));
                #endregion
                #region Powerswitch RenriLor
                // Flag 13 prints ten row slices of the current-switch table, as in printThread,
                // but here the rows come from 25 tables of four rows each.
                if (App.printSetupElements[13])
                {
                    for (int i = 0; i < 10; i++)
                    {
                        string pathProgram = (string)printWindow.FindResource("ToolInfo_Nav_Element_Label") + "> " + (string)printWindow.FindResource("ProgramList_Nav_Element_Label") + "> " + (string)printWindow.FindResource("ProgramList_Label_PRIV_5") + " " + (i * 10 + 1) + "-" + (i * 10 + 10) + "> ";
                        Frontend.RENRILOR.ProgramList tempProgrammList = null;
                        FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                        {
                            Frontend.RENRILOR.ProgramList cp = new Frontend.RENRILOR.ProgramList(tool);
                            cp.CurrentSwitchDataGrid.UpdateLayout();
                            cp.CurrentSwitchDataGrid.ItemsSource = null;
                            // Every row also receives the RADIO_NET parameter of TOOLDATAC_PRIV as
                            // its last argument.
                            var observableCurrentSwitchDataSource = new ObservableCollection<Frontend.RENRILOR.ProgramList.CurrentSwitchWrapper>();
                            ///////// fill observableCurrentSwitchDataSource with 1-4 Switch Values for the Power switch View////
                            ToolParameter readonlyTorque = tool.getParameter("TOOLDATAC_PRIV", "RADIO_NET");
                            //////////////////////////////////////max 25 tabels Power Switch Current tables/////////
                            for (int j = 0; j < 25; j++)
                            {
                                // The tables 'CURRENT_DATA_PRIV:0' to 'CURRENT_DATA_PRIV:24' are
                                // read. A missing one is passed to addNewStruct and then looked up
                                // again before its rows are read.
                                DataStruct dataStruct = (DataStruct)tool.dataStructsHash["CURRENT_DATA_PRIV:" + j];
                                if (dataStruct == null)
                                {
                                    tool.addNewStruct("CURRENT_DATA_PRIV:" + j, null);
                                    dataStruct = (DataStruct)tool.dataStructsHash["CURRENT_DATA_PRIV:" + j];
                                }



                                // Each table gives four rows, numbered j times 4 plus 1 to 4.
                                // Table 0 gives rows 1 to 4, and table 24 gives rows 97 to 100.
                                observableCurrentSwitchDataSource.Add(new Frontend.RENRILOR.ProgramList.CurrentSwitchWrapper(j * 4 + 1,
                                        dataStruct.getGuiParameter("START_UP_TIME_00"),
                                        dataStruct.getGuiParameter("SPEED_00"),
                                        dataStruct.getGuiParameter("TICKS_VALUE_00"),
                                        dataStruct.getGuiParameter("CURRENT_VALUE_00"),
                                        dataStruct.getGuiParameter("END_SPEED_00"), readonlyTorque));

                                observableCurrentSwitchDataSource.Add(new Frontend.RENRILOR.ProgramList.CurrentSwitchWrapper(j * 4 + 2,
                                        dataStruct.getGuiParameter("START_UP_TIME_01"),
                                        dataStruct.getGuiParameter("SPEED_01"),
                                        dataStruct.getGuiParameter("TICKS_VALUE_01"),
                                        dataStruct.getGuiParameter("CURRENT_VALUE_01"),
                                        dataStruct.getGuiParameter("END_SPEED_01"), readonlyTorque));

                                observableCurrentSwitchDataSource.Add(new Frontend.RENRILOR.ProgramList.CurrentSwitchWrapper(j * 4 + 3,
                                        dataStruct.getGuiParameter("START_UP_TIME_02"),
                                        dataStruct.getGuiParameter("SPEED_02"),
                                        dataStruct.getGuiParameter("TICKS_VALUE_02"),
                                        dataStruct.getGuiParameter("CURRENT_VALUE_02"),
                                        dataStruct.getGuiParameter("END_SPEED_02"), readonlyTorque));

                                observableCurrentSwitchDataSource.Add(new Frontend.RENRILOR.ProgramList.CurrentSwitchWrapper(j * 4 + 4,
                                        dataStruct.getGuiParameter("START_UP_TIME_03"),
                                        dataStruct.getGuiParameter("SPEED_03"),
                                        dataStruct.getGuiParameter("TICKS_VALUE_03"),
                                        dataStruct.getGuiParameter("CURRENT_VALUE_03"),
                                        dataStruct.getGuiParameter("END_SPEED_03"), readonlyTorque));
                            }

                            cp.offsetForPowerSwitch = 10 * i;
                            ///////10 times each 25 tables

                            cp.CurrentSwitchDataGrid.ItemsSource = CollectionViewSource.GetDefaultView(observableCurrentSwitchDataSource);
                            // Removing 10 times i rows lets slice i start at row 10i plus 1.
                            // Example: i = 2 removes rows 1 to 20, so the grid begins with row 21,
                            // the first row of table 5.
                            for (int h = 0; h < 10 * i; h++)
                            {
                                observableCurrentSwitchDataSource.RemoveAt(0);
                            }
                            cp.CurrentSwitchDataGrid.UpdateLayout();
                            tempProgrammList = cp;
                            FrameworkElement element = printWindow.createPrintElement(cp, pathProgram);

                            printWindow.elements.Add(element);
                            printWindow.mainPanel.Children.Add(element);
                            return element;
                        }));
                        while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                        {
                            Thread.Sleep(10);
                        }

                        /////////////////////////////////////////////////PowerSwitch Table selecten/////////////////////
                        printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                        {
                            // As in printThread, the tab is selected only after the element has
                            // loaded.
                            tempProgrammList.CurrentSwitchTabItem.IsSelected = true;
                        }));
                        Trace.WriteLine("Print " + pathProgram);
                    }
                    /////////////////////////////////////////////////Print the current elements////////////////////////////////////
                    printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                    {
                        printWindow.mainPanel.Children.Clear();
                        // All ten slices flush together.
                        printWindow.addFixedPages(printWindow.elements, elementsOnPage, false);
                        printWindow.elements.Clear(); 
                    }));
                }
                #endregion

                // Printing runs on the UI thread, and errors there are ignored.
                printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                {
                    try
                    {
                        Trace.WriteLine("Print document");
                        printDocument();
                    }
                    catch { }
                }));
            }catch(Exception e) { Trace.WriteLine("Ups");}
            // The window closes whether or not the print succeeded.
            printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
            {
                printWindow.Close();
            }));
        }
        #endregion

        #region Window_Loaded
        /// <summary>
        /// Handles the Loaded event of the Window control and shows the window.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Hiding keeps the staging area off screen while the worker builds controls in it.
            this.Hide();
            // The printer dialog is modal to this window. Cancelling closes the window before any
            // document, list or worker exists.
            ThreadSafePrintDialog printThreadSafeDialog = new ThreadSafePrintDialog();
            if (!printThreadSafeDialog.ShowDialog(this))
            {
                this.Close();
                return;
            }

            // The staging list is created only here, after a printer is chosen, so every worker
            // finds it ready.
            elements = new List<FrameworkElement>();
            // The header values are set here, and the full-tool workers set them again when they
            // start.
            creationTime = DateTime.Now;
            toolSN = tool.toolSerienNumber;

            // printDocument later prints through this dialog.
            App.printDialog = printThreadSafeDialog;

            // A new document replaces any earlier one, so pages from a previous run are not
            // carried over.
            App.fixedDocumentToPrint =
                new FixedDocument();

            // The page size equals the printable area; addFixedPages derives orientation and
            // margins from it.
            App.fixedDocumentToPrint.DocumentPaginator.PageSize
                = new Size(App.printDialog.PrintableAreaWidth, App.printDialog.PrintableAreaHeight);

            App.fixedDocumentToPrint.BringIntoView();

            Trace.WriteLine("Druckbereich B: " + App.printDialog.PrintableAreaWidth + "  H:" + App.printDialog.PrintableAreaHeight);


            // Background printing picks a worker by tool family. A tool type not listed in either
            // group gets no worker queued.
            if (backGroundPrint)
            {
                switch (tool.toolType)
                {
                    case TOOL_TYPE.PROG3:
                    case TOOL_TYPE.TORQBEE:
                    case TOOL_TYPE.ACCUTOOL:
                    case TOOL_TYPE.PROG5:
                    case TOOL_TYPE.IXLELIN:
                    case TOOL_TYPE.TORQUEFOX2:
                    case TOOL_TYPE.OPTIBLIND:
                    case TOOL_TYPE.PANASONIC:
                        // The window itself is passed as the work-item state, which gives the
                        // static worker its tool, elements and mainPanel.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(printThread), this);
                        break;
                    case TOOL_TYPE.RENRILOR:
                    case TOOL_TYPE.NIET2:
                        ThreadPool.QueueUserWorkItem(new WaitCallback(printThreadRenriLor), this);
                        break;
                }
            }
            else
            {
                // Without background printing, only the current view is printed, whatever the tool
                // type.
                ThreadPool.QueueUserWorkItem(new WaitCallback(PrintActualViewThread), this);
            }

            // The clock starts once the worker is queued; Window_Unloaded stops it.
            App.mainFrame.printClock.Controller.Begin();
        }
        #endregion

        /// <summary>
        /// Prints the barcode.
        /// </summary>
        /// <param name="image">The image (barcode).</param>
        #region PrintBarcode
        public static void PrintBarcode(Image image)
        {
            // The breadcrumb is rebuilt from the navigation bar: each element's localized label
            // and its number text, each followed by '> '.
            String tempPath = "";

            foreach (NavigationElement element in App.mainFrame.NavigationBar.Children)
            {
                tempPath += (String)App.mainWindow.FindResource(element.pageLabel) + element.elementNumberTextBlock.Text + "> ";
            }

            // A plain PrintDialog is used here, separate from the one stored for full prints.
            // Nothing is printed if it is cancelled.
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                #region Formatted Text
                // The header texts use Segoe UI at size 16 in black with en-us culture. The serial
                // number text wraps at the printable width, and its height then grows.
                FormattedText SNText = new FormattedText((String)App.mainWindow.FindResource("MainFrame_Label_0") + App.ccurrentTool.toolSerienNumber,
                    System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                    FlowDirection.LeftToRight,
                    new Typeface("Segoe UI"),
                    16,
                    Brushes.Black);

                SNText.MaxTextWidth = printDialog.PrintableAreaWidth;

                // The date comes from DateTime.ToString, formatted in the current culture.
                FormattedText dateText = new FormattedText(DateTime.Now.ToString(),
                    System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                    FlowDirection.LeftToRight,
                    new Typeface("Segoe UI"),
                    16,
                    Brushes.Black);

                FormattedText pathText = new FormattedText(tempPath,
                    System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                    FlowDirection.LeftToRight,
                    new Typeface("Segoe UI"),
                    16,
                    Brushes.Black);

                // The scale fits the image, plus 30 units of border on each side, onto the page,
                // with the header lines taken off the height. Example: a 400 by 300 image on a 768
                // by 1056 area with 21-unit text lines gives min(768 / 460, (1056 minus 62) / 360)
                // = min(1.67, 2.76), so 1.67.
                double scale = System.Math.Min(printDialog.PrintableAreaWidth / (image.Source.Width + 60),
              (printDialog.PrintableAreaHeight - (SNText.Height + 10 + pathText.Height + 10)) / (image.Source.Height + 60));
                #endregion
                #region Drawing Visual
                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext drawingContext = visual.RenderOpen())
                {
                    // A VisualBrush paints the live image element into the drawing.
                    VisualBrush visualBrush = new VisualBrush(image);


                    // The image is drawn at half its source size and offset by a quarter on each
                    // axis, so it sits centred within a full-size box below the header lines.
                    drawingContext.DrawRectangle(visualBrush, new Pen(Brushes.Black, 0), new Rect(
                        new Point(30 + image.Source.Width / 4, 30 + SNText.Height + 10 + pathText.Height + 10 + image.Source.Height / 4),
                        new System.Windows.Size(image.Source.Width / 2, image.Source.Height / 2)
                        ));

                    drawingContext.DrawText(SNText, new Point(30, 30));
                    // The date's right edge lines up with x = 30 plus the image width, the right
                    // edge of that box.
                    drawingContext.DrawText(dateText, new Point(image.Source.Width - dateText.Width + 30, 30));
                    drawingContext.DrawText(pathText, new Point(30, 30 + SNText.Height + 10));
                }
                #endregion

                // Scaling the whole visual applies the fit computed above to the text and the
                // image alike.
                visual.Transform = new ScaleTransform(scale, scale);
                printDialog.PrintVisual(visual, "toolmanager");

            }
        }
        #endregion
        #region Print MV3

        public static void PrintMV3CalibraionResults(toolmanager.Frontend.MV3.SimpleCalibration calibration)
        {
            // The dialog comes first; on cancel nothing else is built.
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() != true)
            {
                return;
            }

            String path = "";

            // The same breadcrumb as in PrintBarcode.
            foreach (NavigationElement element in App.mainFrame.NavigationBar.Children)
            {
                path += (String)App.mainWindow.FindResource(element.pageLabel) + element.elementNumberTextBlock.Text + "> ";
            }




            #region Formatted Text
            FormattedText SNText = new FormattedText((String)App.mainWindow.FindResource("MainFrame_Label_0") + App.ccurrentTool.toolSerienNumber,
                System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                FlowDirection.LeftToRight,
                new Typeface("Segoe UI"),
                16,
                Brushes.Black);

            SNText.MaxTextWidth = printDialog.PrintableAreaWidth;

            FormattedText pathText = new FormattedText(path,
                System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                FlowDirection.LeftToRight,
                new Typeface("Segoe UI"),
                16,
                Brushes.Black);
            #endregion
            #region Drawing Visual
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext drawingContext = visual.RenderOpen())
            {

                // The visual holds two lines: the serial number at (30, 30) and the breadcrumb 10
                // units below it. No scaling is applied.
                drawingContext.DrawText(SNText, new Point(30, 30));
                drawingContext.DrawText(pathText, new Point(30, 30 + SNText.Height + 10));
            }
            #endregion

            printDialog.PrintVisual(visual, "toolmanager");
        }
        #endregion


        #region Actual Thread
        /// <summary>
        /// Prints the actual view thread.
        /// </summary>
        /// <param name="param">The parameter.</param>
        #region PrintActualViewThread
        public static void PrintActualViewThread(object param)
        {
            // param is the window queued when backGroundPrint is false.
            PrintWindow printWindow = (PrintWindow)param;
            try
            {


                Grid newMainGrid = null;
                // The main area's content is moved into the print and moved back afterwards.
                Grid mainGrid = App.mainFrame.MainArea;

                List<UserControl> controls = null;

                FrameworkElement page = (FrameworkElement)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<FrameworkElement>(delegate()
                {
                    String pathSetup = "";
                    newMainGrid = new Grid();

                    #region Draw chart into image
                    controls = new List<UserControl>();

                    // An empty main area makes Children[0] throw. The catch below then only closes
                    // the window, and the main area is still untouched.
                    if (mainGrid.Children[0].GetType() == typeof(Chart))
                    {
                        Chart chart = (Chart)mainGrid.Children[0];

                        ChartContainer chartContainer = chart.ChartControl;

                        // A Windows Forms chart draws outside WPF's own rendering, so it is drawn
                        // into a bitmap at its current pixel size and shown as a WPF image for the
                        // print.
                        System.Windows.Forms.DataVisualization.Charting.Chart chartControl = chart.ChartControl.mainChart;


                        System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(chartControl.Width, chartControl.Height);
                        chartControl.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, chartControl.Width, chartControl.Height));

                        // The bitmap is saved as BMP into memory and read back by a BitmapImage.
                        // The stream is rewound first, because saving leaves its position at the
                        // end.
                        MemoryStream stream = new MemoryStream();

                        bmp.Save(stream, ImageFormat.Bmp);

                        BitmapImage bi = new BitmapImage();
                        bi.BeginInit();

                        stream.Seek(0, SeekOrigin.Begin);

                        bi.StreamSource = stream;

                        bi.EndInit();

                        // The hosted chart is hidden and the image is shown in its place. Both
                        // changes are reversed after printing.
                        chartContainer.Visibility = Visibility.Hidden;
                        chart.chartControlImage.Source = bi;
                        chart.chartControlImage.Visibility = Visibility.Visible;
                    }
                    #endregion

                    // Every child must be a UserControl; any other element makes the cast throw,
                    // and the catch below ends the print with nothing printed.
                    foreach (UserControl userControl in mainGrid.Children)
                    {
                        // Every child must be a UserControl, as the comment above notes.
                        controls.Add(userControl);
                    }

                    // The children are detached from the main area before they are added to the
                    // new grid, because an element can have only one parent.
                    mainGrid.Children.Clear();
                    foreach (UserControl userControl in controls)
                    {
                        newMainGrid.Children.Add(userControl);
                    }

                    // The breadcrumb is rebuilt from the navigation bar, as in PrintBarcode.
                    foreach (NavigationElement element in App.mainFrame.NavigationBar.Children)
                    {
                        pathSetup += (string)App.mainWindow.FindResource(element.pageLabel) + element.elementNumberTextBlock.Text + "> ";
                    }

                    // The whole moved grid becomes a single print element.
                    FrameworkElement FriendlyPage = printWindow.createPrintElement(newMainGrid, pathSetup);

                    printWindow.mainPanel.Children.Add(FriendlyPage);
                    return FriendlyPage;
                }));

                while (!(bool)printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<bool>(delegate() { return page.IsLoaded; })))
                {
                    Thread.Sleep(10);
                }

                printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                {


                    try
                    {
                        // The one element is added to the list, so addFixedPages makes exactly one
                        // page.
                        printWindow.elements.Add(page);
                        int elementsOnPage = App.configuration.printElementsOnPage;

                        printWindow.mainPanel.Children.Clear();
                        printWindow.addFixedPages(printWindow.elements, elementsOnPage, false);
                        printDocument();
                    }
                    catch (Exception printEx)
                    {
                        // A print failure is only traced; the restore below still runs.
                        Trace.WriteLine("Print actual view: " + printEx.Message);
                    }

                    // The grid is emptied before the controls go back to the main area in their
                    // original order.
                    newMainGrid.Children.Clear();

                    foreach (UserControl userControl in controls)
                    {
                        mainGrid.Children.Add(userControl);
                    }
                    // Chart visibility is restored; ChartControl is the same container that was
                    // hidden before printing.
                    if (mainGrid.Children[0].GetType() == typeof(Chart))
                    {
                        Chart chart = (Chart)mainGrid.Children[0];
                        chart.ChartControl.Visibility = Visibility.Visible;
                        chart.chartControlImage.Visibility = Visibility.Hidden;
                    }

                    // The window closes only after the main area has been restored.
                    printWindow.Close();
                }));
            }
            catch (Exception ex)
            {
                // Errors outside the print step are traced, and the window is closed if possible;
                // a failure while closing is ignored.
                Trace.WriteLine("Print actual view: " + ex.Message);
                try
                {
                    printWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
                    {
                        printWindow.Close();
                    }));
                }
                catch { }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Handles the Unloaded event of the Window control and stops the clock.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        #region Window_Unloaded
        private void Window_Unloaded(object sender, CancelEventArgs e)
        {
            // Stops the clock that Window_Loaded started.
            App.mainFrame.printClock.Controller.Stop();
        }
        #endregion
    }
}
