// Stand-in for Microsoft.Office.Interop.Excel (Excel itself): plain types without COM; see README "Stand-ins".

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// <para>Specifies the horizontal alignment of the specified object. Can be one of the following XlHAlign constants: xlHAlignCenter, xlHAlignCenterAcrossSelection, xlHAlignDistributed, xlHAlignFill, xlHAlignGeneral, xlHAlignJustify, xlHAlignLeft, or xlHAlignRight.</para> <para>SeeAlso : appearance_enums AlignmentEnums Enums AlignmentEnums Enums</para>
	/// </summary>
	public enum XlHAlign
	{
		/// <summary>Center</summary>
		xlHAlignCenter = -4108,
		/// <summary>Center text across multiple selected cells horizontally</summary>
		xlHAlignCenterAcrossSelection = 7,
		/// <summary>Distribute</summary>
		xlHAlignDistributed = -4117,
		/// <summary>Fill the cell with text until it is full</summary>
		xlHAlignFill = 5,
		/// <summary>General</summary>
		xlHAlignGeneral = 1,
		/// <summary>Justify</summary>
		xlHAlignJustify = -4130,
		/// <summary>Left</summary>
		xlHAlignLeft = -4131,
		/// <summary>Right</summary>
		xlHAlignRight = -4152
	}
}
