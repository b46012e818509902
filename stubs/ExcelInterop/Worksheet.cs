// Stand-in for Microsoft.Office.Interop.Excel (Excel itself): a worksheet with its cells in a
// ClosedXML worksheet and its embedded charts in memory.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
	public class Worksheet : _Worksheet
	{
		internal const int MaxRows = 1048576;
		internal const int MaxColumns = 16384;

		internal readonly Workbook workbook;
		internal readonly IXLWorksheet xl;

		internal Worksheet(Workbook workbook, string name)
		{
			this.workbook = workbook;
			xl = workbook.xl.Worksheets.Add(name);
			Shapes = new Shapes(this);
		}

		/// <summary>Excel refuses a name another sheet has (any case); ClosedXML one longer than 31 characters or with : \ / ? * [ ].</summary>
		public string Name
		{
			get { return xl.Name; }
			set
			{
				workbook.Sheets.CheckName(value, this);
				xl.Name = value;
			}
		}

		public Shapes Shapes { get; }

		public Range Cells => new Range(this, 1, 1, MaxRows, MaxColumns, false);

		public Range Columns => new Range(this, 1, 1, MaxRows, MaxColumns, true);

		/// <summary>Range["A1"], Range["A1", "B2"], Range[cell1, cell2].</summary>
		public Range Range => Cells;

		Range _Worksheet.this[object Cell1, object Cell2] => get_Range(Cell1, Cell2);

		public Range get_Range(object Cell1, object Cell2 = null)
		{
			Range first = Cell1 as Range ?? Parse((string)Cell1);
			if (!Application.Given(Cell2))
				return first;
			Range second = Cell2 as Range ?? Parse((string)Cell2);
			return new Range(this, Math.Min(first.row1, second.row1), Math.Min(first.column1, second.column1),
				Math.Max(first.row2, second.row2), Math.Max(first.column2, second.column2), false);
		}

		public void Delete()
		{
			workbook.Sheets.Remove(this);
			xl.Delete();
		}

		/// <summary>An A1 reference to one cell ($ signs allowed), as the program gives each corner.</summary>
		private Range Parse(string reference)
		{
			string cell = reference.Replace("$", "");
			int i = 0;
			while (i < cell.Length && char.IsLetter(cell[i]))
				i++;
			if (i == 0 || i == cell.Length)
				throw new COMException("Exception from HRESULT: 0x800A03EC");
			int column = XLHelper.GetColumnNumberFromLetter(cell.Substring(0, i));
			int row = int.Parse(cell.Substring(i));
			return new Range(this, row, column, row, column, false);
		}
	}

	/// <summary>The embedded charts of a worksheet.</summary>
	public class Shapes
	{
		private readonly Worksheet sheet;
		internal readonly List<Shape> list = new List<Shape>();

		internal Shapes(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		public int Count => list.Count;

		/// <summary>An embedded chart of the default type; the program gives no type or position here.</summary>
		public Shape AddChart(object XlChartType = null, object Left = null, object Top = null, object Width = null, object Height = null)
		{
			Shape shape = new Shape(new Chart(sheet));
			list.Add(shape);
			return shape;
		}
	}

	public class Shape
	{
		internal Shape(Chart chart)
		{
			Chart = chart;
		}

		public Chart Chart { get; }
	}
}
