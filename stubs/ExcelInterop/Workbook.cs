// Stand-in for Microsoft.Office.Interop.Excel (Excel itself): a workbook kept in memory in a
// ClosedXML workbook; Close(true, name) writes it as a real .xlsx file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
	public class Workbook : _Workbook
	{
		internal readonly XLWorkbook xl = new XLWorkbook();
		internal readonly Application application;
		internal object activeSheet;
		private int sheetCounter;

		internal Workbook(Application application)
		{
			this.application = application;
			Sheets = new Sheets(this);
			// Excel's default template: three empty worksheets.
			for (int i = 0; i < 3; i++)
				Sheets.list.Add(new Worksheet(this, NewSheetName()));
			activeSheet = Sheets.list[0];
		}

		public Sheets Sheets { get; }

		public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
		{
			if (Application.Given(SaveChanges) && Convert.ToBoolean(SaveChanges) && Application.Given(Filename))
				Save((string)Filename);
			application.Workbooks.list.Remove(this);
		}

		internal string NewSheetName()
		{
			string name;
			do
			{
				name = "Sheet" + (++sheetCounter);
			}
			while (Sheets.Find(name) != null);
			return name;
		}

		/// <summary>
		/// Writes the sheets in their order. A chart sheet becomes a worksheet of its name that lists
		/// the chart's axes and series (ClosedXML writes no charts).
		/// </summary>
		private void Save(string fileName)
		{
			List<IXLWorksheet> chartSheets = new List<IXLWorksheet>();
			int position = 1;
			foreach (object sheet in Sheets.list)
			{
				if (sheet is Worksheet worksheet)
					worksheet.xl.Position = position;
				else
				{
					IXLWorksheet chartSheet = xl.Worksheets.Add(((Chart)sheet).Name, position);
					((Chart)sheet).WriteTo(chartSheet);
					chartSheets.Add(chartSheet);
				}
				position++;
			}
			using (FileStream stream = File.Create(fileName))
				xl.SaveAs(stream);
			foreach (IXLWorksheet chartSheet in chartSheets)
				chartSheet.Delete();
		}
	}

	/// <summary>The worksheets and chart sheets of a workbook, numbered from 1.</summary>
	public class Sheets
	{
		private readonly Workbook workbook;
		internal readonly List<object> list = new List<object>();

		internal Sheets(Workbook workbook)
		{
			this.workbook = workbook;
		}

		public int Count => list.Count;

		public dynamic this[object Index]
		{
			get
			{
				if (Index is string name)
					return Find(name) ?? throw new COMException("Invalid index.");
				int i = Convert.ToInt32(Index);
				if (i < 1 || i > list.Count)
					throw new COMException("Invalid index.");
				return list[i - 1];
			}
		}

		/// <summary>Adds one worksheet after After (the program always adds one after the last sheet); it becomes active.</summary>
		public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
		{
			object added = new Worksheet(workbook, workbook.NewSheetName());
			list.Insert(list.IndexOf(After) + 1, added);
			workbook.activeSheet = added;
			return added;
		}

		internal object Find(string name)
		{
			foreach (object sheet in list)
			{
				string sheetName = sheet is Worksheet worksheet ? worksheet.Name : ((Chart)sheet).Name;
				if (string.Equals(sheetName, name, StringComparison.OrdinalIgnoreCase))
					return sheet;
			}
			return null;
		}

		internal void Remove(object sheet)
		{
			if (list.Count == 1)
				throw new COMException("A workbook must contain at least one visible worksheet.");
			list.Remove(sheet);
			if (workbook.activeSheet == sheet)
				workbook.activeSheet = list[0];
		}

		/// <summary>Excel refuses a name another sheet has (any case).</summary>
		internal void CheckName(string name, object sheet)
		{
			object other = Find(name);
			if (other != null && other != sheet)
				throw new COMException("That name is already taken. Try a different one.");
		}
	}
}
