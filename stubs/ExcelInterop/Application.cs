// Stand-in for Microsoft.Office.Interop.Excel (Excel itself): the application with its open
// workbooks. Nothing is shown; a workbook is written as .xlsx when it is closed with saving.
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
	public interface _Application
	{
		void Quit();
	}

	public class Application : _Application
	{
		public Application()
		{
			Workbooks = new Workbooks(this);
			ActiveWindow = new Window(this);
		}

		public bool Visible { get; set; }
		public bool ScreenUpdating { get; set; } = true;
		public bool DisplayAlerts { get; set; } = true;
		public Workbooks Workbooks { get; }
		public Window ActiveWindow { get; }

		/// <summary>Closes every open workbook without saving, as Excel does when it is quit from code.</summary>
		public void Quit()
		{
			Workbooks.list.Clear();
		}

		internal static bool Given(object argument)
		{
			return argument != null && !(argument is Missing);
		}
	}

	public class Workbooks
	{
		private readonly Application application;
		internal readonly List<Workbook> list = new List<Workbook>();

		internal Workbooks(Application application)
		{
			this.application = application;
		}

		public int Count => list.Count;

		public Workbook Add(object Template = null)
		{
			Workbook workbook = new Workbook(application);
			list.Add(workbook);
			return workbook;
		}
	}

	/// <summary>The window of the active workbook: freezing panes keeps the rows above SplitRow of its active worksheet in view.</summary>
	public class Window
	{
		private readonly Application application;
		private bool freezePanes;

		internal Window(Application application)
		{
			this.application = application;
		}

		public int SplitRow { get; set; }

		public bool FreezePanes
		{
			get { return freezePanes; }
			set
			{
				freezePanes = value;
				List<Workbook> open = application.Workbooks.list;
				Worksheet sheet = open.Count > 0 ? open[open.Count - 1].activeSheet as Worksheet : null;
				if (sheet != null)
					sheet.xl.SheetView.FreezeRows(value ? SplitRow : 0);
			}
		}
	}
}
