// Stand-in for Microsoft.Office.Interop.Excel (Excel itself): plain types without COM; see README "Stand-ins".

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// <para>Specifies the type of the sheet. Read/write.
	/// </para>
	/// <para>Can be one of the following XlSheetType constants: xlChart, xlDialogSheet, xlExcel4IntlMacroSheet, xlExcel4MacroSheet, or xlWorksheet.</para> <para>If the sheet type is xlChart, xlDialogSheet, xlExcel4IntlMacroSheet, or xlExcel4MacroSheet, this property works only on sheets contained in an open workbook object.</para>xlExcel4IntlMacroSheet and xlExcel4MacroSheet are available for backward compatibility and are not listed in the type library. They correspond to the values 4 and 3.<para>SeeAlso : worksheet_type xlSheetType_constant xlSheetType_constant</para>
	/// </summary>
	public enum XlSheetType
	{
		/// <summary>Chart sheet</summary>
		xlChart = -4109,
		/// <summary>Dialog sheet</summary>
		xlDialogSheet = -4116,
		/// <summary>4&#170;International macro sheet</summary>
		xlExcel4IntlMacroSheet = 4,
		/// <summary>4&#170;macro sheet</summary>
		xlExcel4MacroSheet = 3,
		/// <summary>Worksheet</summary>
		xlWorksheet = -4167
	}
}
