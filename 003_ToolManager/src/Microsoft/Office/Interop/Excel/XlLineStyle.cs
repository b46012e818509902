using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// <para>SeeAlso : line_style_id xlLineStyle_constant xlLineStyle_constant</para>
	/// </summary>
	[TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlLineStyle")]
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
