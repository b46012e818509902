// Stand-in for Microsoft.Office.Interop.Excel (Excel itself): plain types without COM; see README "Stand-ins".
using System;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// <para>SeeAlso : line_style_id xlLineStyle_constant xlLineStyle_constant</para>
	/// </summary>
	public enum XlLineStyle
	{
		/// <summary>A solid line</summary>
		xlContinuous = 1,
		/// <summary>Dashed line</summary>
		xlDash = -4115,
		/// <summary>Alternating dashes and dots</summary>
		xlDashDot = 4,
		/// <summary>An alternating dash followed by two dots</summary>
		xlDashDotDot = 5,
		/// <summary>Dotted line</summary>
		xlDot = -4118,
		/// <summary>Double line</summary>
		xlDouble = -4119,
		/// <summary>Slanted dashes</summary>
		xlSlantDashDot = 13,
		/// <summary>No line</summary>
		xlLineStyleNone = -4142
	}
}
