// Stand-in for Microsoft.Office.Interop.Excel (Excel itself): the enumerations the program uses, with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlAxisType
	{
		xlCategory = 1,
		xlValue = 2
	}

	public enum XlAxisGroup
	{
		xlPrimary = 1,
		xlSecondary = 2
	}

	public enum XlChartType
	{
		xlColumnClustered = 51,
		xlXYScatterSmoothNoMarkers = 73,
		xlXYScatterLinesNoMarkers = 75
	}

	public enum XlRowCol
	{
		xlColumns = 2
	}

	public enum XlChartLocation
	{
		xlLocationAsNewSheet = 1
	}

	public enum XlBordersIndex
	{
		xlDiagonalDown = 5,
		xlDiagonalUp = 6,
		xlEdgeLeft = 7,
		xlEdgeTop = 8,
		xlEdgeBottom = 9,
		xlEdgeRight = 10,
		xlInsideVertical = 11,
		xlInsideHorizontal = 12
	}
}
