// Stand-in for Microsoft.Office.Interop.Excel (Excel itself): a cell area of a worksheet.
// Values, formulas and formats go to the ClosedXML cells; positions follow the column widths
// and row heights.
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
	public class Range : IEnumerable
	{
		internal readonly Worksheet sheet;
		internal readonly int row1, column1, row2, column2;
		// Set for a Columns collection: an index picks a whole column.
		private readonly bool columns;

		internal Range(Worksheet sheet, int row1, int column1, int row2, int column2, bool columns)
		{
			this.sheet = sheet;
			this.row1 = row1;
			this.column1 = column1;
			this.row2 = row2;
			this.column2 = column2;
			this.columns = columns;
		}

		private bool EntireColumns => row1 == 1 && row2 == Worksheet.MaxRows;

		/// <summary>Cells[row, column] relative to this range, Columns[n], or Range[reference, reference].</summary>
		public dynamic this[object RowIndex, object ColumnIndex = null]
		{
			get { return Pick(RowIndex, ColumnIndex); }
			set { Pick(RowIndex, ColumnIndex).Value = value; }
		}

		private Range Pick(object rowIndex, object columnIndex)
		{
			if (rowIndex is string || rowIndex is Range)
				return sheet.get_Range(rowIndex, columnIndex);
			if (columns)
			{
				int column = column1 + Convert.ToInt32(rowIndex) - 1;
				return new Range(sheet, row1, column, row2, column, false);
			}
			int row = row1 + Convert.ToInt32(rowIndex) - 1;
			int col = Application.Given(columnIndex) ? column1 + Convert.ToInt32(columnIndex) - 1 : column1;
			return new Range(sheet, row, col, row, col, false);
		}

		public Range Cells => new Range(sheet, row1, column1, row2, column2, false);

		public Range Columns => new Range(sheet, row1, column1, row2, column2, true);

		public Range EntireColumn => new Range(sheet, 1, column1, Worksheet.MaxRows, column2, false);

		/// <summary>Each column in turn (the program enumerates Columns collections only).</summary>
		public IEnumerator GetEnumerator()
		{
			for (int column = column1; column <= column2; column++)
				yield return new Range(sheet, row1, column, row2, column, false);
		}

		public string Address
		{
			get
			{
				if (EntireColumns)
					return "$" + XLHelper.GetColumnLetterFromNumber(column1) + ":$" + XLHelper.GetColumnLetterFromNumber(column2);
				string first = "$" + XLHelper.GetColumnLetterFromNumber(column1) + "$" + row1;
				if (row1 == row2 && column1 == column2)
					return first;
				return first + ":$" + XLHelper.GetColumnLetterFromNumber(column2) + "$" + row2;
			}
		}

		/// <summary>Read from one cell (the program reads single cells). Setting an array fills the cells from the top left; any other value goes to every cell.</summary>
		public dynamic Value
		{
			get { return ToObject(sheet.xl.Cell(row1, column1)); }
			set
			{
				if (value is Array array && array.Rank == 2)
				{
					int rowBase = array.GetLowerBound(0), columnBase = array.GetLowerBound(1);
					for (int r = 0; r < array.GetLength(0) && row1 + r <= row2; r++)
						for (int c = 0; c < array.GetLength(1) && column1 + c <= column2; c++)
							SetCell(sheet.xl.Cell(row1 + r, column1 + c), array.GetValue(rowBase + r, columnBase + c));
				}
				else
				{
					for (int r = row1; r <= row2; r++)
						for (int c = column1; c <= column2; c++)
							SetCell(sheet.xl.Cell(r, c), value);
				}
			}
		}

		/// <summary>The first cell as shown, with its number format.</summary>
		public dynamic Text => sheet.xl.Cell(row1, column1).GetFormattedString();

		public void set_Value(object RangeValueDataType, object value)
		{
			Value = value;
		}

		public dynamic Formula
		{
			set { Value = value; }
		}

		public dynamic NumberFormat
		{
			set { Style.NumberFormat.Format = (string)value; }
		}

		public dynamic HorizontalAlignment
		{
			set
			{
				Style.Alignment.Horizontal = (XlHAlign)Convert.ToInt32(value) == XlHAlign.xlHAlignLeft ? XLAlignmentHorizontalValues.Left : XLAlignmentHorizontalValues.General;
			}
		}

		public Font Font => new Font(this);

		public Borders Borders => new Borders(this);

		/// <summary>Excel fits whole columns only.</summary>
		public dynamic AutoFit()
		{
			if (!EntireColumns)
				throw new COMException("AutoFit method of Range class failed");
			sheet.xl.Columns(column1, column2).AdjustToContents();
			return true;
		}

		/// <summary>Distance in points from the left edge of column A.</summary>
		public double Left
		{
			get
			{
				double left = 0;
				for (int c = 1; c < column1; c++)
					left += ColumnWidth(c);
				return left;
			}
		}

		public double Top
		{
			get
			{
				double top = 0;
				for (int r = 1; r < row1; r++)
					top += sheet.xl.Row(r).Height;
				return top;
			}
		}

		/// <summary>The reference with its sheet, as a chart series names its data.</summary>
		internal string External => "'" + sheet.Name + "'!" + Address;

		internal IXLStyle Style => EntireColumns ? sheet.xl.Columns(column1, column2).Style : sheet.xl.Range(row1, column1, row2, column2).Style;

		internal IXLRange XlRange => sheet.xl.Range(row1, column1, row2, column2);

		// A column of n characters is n * 7 + 5 pixels of the default font, 0.75 points each.
		private double ColumnWidth(int column)
		{
			return (sheet.xl.Column(column).Width * 7 + 5) * 0.75;
		}

		private static object ToObject(IXLCell cell)
		{
			XLCellValue value = cell.Value;
			switch (value.Type)
			{
				case XLDataType.Blank: return null;
				case XLDataType.Boolean: return value.GetBoolean();
				case XLDataType.Number: return value.GetNumber();
				case XLDataType.Text: return value.GetText();
				case XLDataType.DateTime: return value.GetDateTime();
				case XLDataType.TimeSpan: return value.GetTimeSpan();
				default: return value.ToString();
			}
		}

		/// <summary>
		/// As typed into Excel: a text starting with "=" is a formula, a text that reads as a number in
		/// the current culture becomes that number unless the cell is formatted as text ("@").
		/// </summary>
		private static void SetCell(IXLCell cell, object value)
		{
			switch (value)
			{
				case null:
					cell.Value = Blank.Value;
					break;
				case string text when text.StartsWith("=") && text.Length > 1:
					cell.FormulaA1 = text.Substring(1);
					break;
				case string text:
					double number;
					if (cell.Style.NumberFormat.Format != "@" && double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number))
						cell.Value = number;
					else
						cell.Value = text;
					break;
				case bool flag:
					cell.Value = flag;
					break;
				case DateTime date:
					cell.Value = date;
					break;
				case TimeSpan time:
					cell.Value = time;
					break;
				case char character:
					SetCell(cell, character.ToString());
					break;
				default:
					if (value is IConvertible)
						cell.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
					else
						cell.Value = value.ToString();
					break;
			}
		}
	}

	public class Font
	{
		private readonly Range range;

		internal Font(Range range)
		{
			this.range = range;
		}

		/// <summary>An OLE colour: red in the low byte, then green, then blue.</summary>
		public dynamic Color
		{
			set
			{
				int ole = Convert.ToInt32(value);
				range.Style.Font.FontColor = XLColor.FromArgb(ole & 0xFF, (ole >> 8) & 0xFF, (ole >> 16) & 0xFF);
			}
		}
	}

	public class Borders
	{
		private readonly Range range;

		internal Borders(Range range)
		{
			this.range = range;
		}

		public Border this[XlBordersIndex Index] => new Border(range, Index);
	}

	/// <summary>One edge, the inner lines or a diagonal of a range.</summary>
	public class Border
	{
		private readonly Range range;
		private readonly XlBordersIndex index;

		internal Border(Range range, XlBordersIndex index)
		{
			this.range = range;
			this.index = index;
		}

		public dynamic LineStyle
		{
			set
			{
				XLBorderStyleValues style = (XlLineStyle)Convert.ToInt32(value) == XlLineStyle.xlContinuous ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
				IXLRange area = range.XlRange;
				switch (index)
				{
					case XlBordersIndex.xlEdgeLeft: area.FirstColumn().Style.Border.LeftBorder = style; break;
					case XlBordersIndex.xlEdgeRight: area.LastColumn().Style.Border.RightBorder = style; break;
					case XlBordersIndex.xlEdgeTop: area.FirstRow().Style.Border.TopBorder = style; break;
					case XlBordersIndex.xlEdgeBottom: area.LastRow().Style.Border.BottomBorder = style; break;
					case XlBordersIndex.xlInsideVertical:
						for (int c = 1; c < area.ColumnCount(); c++)
						{
							area.Column(c).Style.Border.RightBorder = style;
							area.Column(c + 1).Style.Border.LeftBorder = style;
						}
						break;
					case XlBordersIndex.xlInsideHorizontal:
						for (int r = 1; r < area.RowCount(); r++)
						{
							area.Row(r).Style.Border.BottomBorder = style;
							area.Row(r + 1).Style.Border.TopBorder = style;
						}
						break;
					case XlBordersIndex.xlDiagonalUp:
						area.Style.Border.DiagonalUp = style != XLBorderStyleValues.None;
						area.Style.Border.DiagonalBorder = style;
						break;
					case XlBordersIndex.xlDiagonalDown:
						area.Style.Border.DiagonalDown = style != XLBorderStyleValues.None;
						area.Style.Border.DiagonalBorder = style;
						break;
				}
			}
		}
	}
}
