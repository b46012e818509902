// Stand-in for Microsoft.Office.Interop.Excel (Excel itself): plain types without COM; see README "Stand-ins".
using System;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// <para>Represents a chart either as an embedded chart on a worksheet or as a separate chart sheet in a workbook. To activate an embedded chart, use the Activate method of the ChartObject object.</para> <para>If you want to work with an embedded chart without activating it, use the Chart property of the ChartObject object.</para></summary>
	public interface _Chart
	{
		/// <summary>
		/// <para>Returns the specified axis. Can be used only with charts that have two axes (all charts except pie charts and 3-D pie charts).</para>
		/// </summary>
		/// <param name="Type">Identifies the axis you want to return. Can be one of the following XlAxisType constants: xlCategory, xlSeries, or xlValue.</param>
		/// <param name="AxisGroup">Identifies the axis you want to return. Can be one of the following XlAxisGroup constants: xlPrimary or xlSecondary.</param>
		/// <returns>Axis</returns>
		dynamic Axes(object Type = null, XlAxisGroup AxisGroup = XlAxisGroup.xlPrimary);

		/// <summary>
		/// <para>Returns a ChartArea object that represents the chart area.</para>
		/// </summary>
		/// <returns>ChartArea</returns>
		ChartArea ChartArea { get; }

		/// <summary>
		/// <para>Creates a chart based on the specified source range and then displays the Chart Wizard (Office Assistant) to prompt the user for any settings not specified by the optional arguments.</para> <para>If this method is used without specifying any arguments, the Chart Wizard dialog box appears and prompts the user for remaining chart settings, and then the method creates a new chart based on the specified source data. You can define the default values the Chart Wizard uses by calling the method and setting the desired properties before using the ChartWizard method.</para> <para>Optional arguments can be omitted unless you want to specify arguments farther down in the list. You must enter a placeholder comma for any omitted arguments.</para></summary>
		/// <param name="Source">The range of data for the new chart. Specify a range by using the A1 reference style and include the sheet name (for example, "Sheet1!Al:B10"). If this argument is omitted, the selection is used as the default.</param>
		/// <param name="Gallery">Determines the chart type. Can be one of the following XlChartType constants: xlArea, xlBar, xlColumn, xlCombination, xlDoughnut, xlLine, xlPie, xlRadar, xlXYScatter.</param>
		/// <param name="Format">An integer value.</param>
		/// <param name="PlotBy">Determines whether a series should be plotted across rows or down columns. Can be one of the following XlRowCol constants: xlRows or xlColumns.</param>
		/// <param name="CategoryLabels">The number of leading columns or the number of top rows to be treated as labels on a category axis (the horizontal category axis for most charts).</param>
		/// <param name="SeriesLabels">The number of leading columns or the number of top rows to be treated as value axis labels (the vertical value axis for most charts).</param>
		/// <param name="HasLegend">True to include a legend.</param>
		/// <param name="Title">The chart title.</param>
		/// <param name="CategoryTitle">The category axis title. For most charts, this would be the horizontal axis title.</param>
		/// <param name="ValueTitle">The value axis title. For most charts, this would be the vertical axis title.</param>
		/// <param name="ExtraTitle">The series axis title for three-dimensional charts.</param>
		void ChartWizard(object Source = null, object Gallery = null, object Format = null, object PlotBy = null, object CategoryLabels = null, object SeriesLabels = null, object HasLegend = null, object Title = null, object CategoryTitle = null, object ValueTitle = null, object ExtraTitle = null);

		/// <summary>Moves the chart to a new location. Returns the new Chart object.</summary>
		/// <param name="Where">Where</param>
		/// <param name="Name">Optional</param>
		/// <returns>Chart</returns>
		Chart Location(XlChartLocation Where, object Name = null);

		/// <summary>
		/// <para>Returns a SeriesCollection object that represents a collection of all the series in the chart group.</para>
		/// </summary>
		/// <param name="Index">The series number (a one-based integer).</param>
		/// <returns>SeriesCollection</returns>
		dynamic SeriesCollection(object Index = null);
	}
}
