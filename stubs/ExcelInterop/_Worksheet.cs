// Stand-in for Microsoft.Office.Interop.Excel (Excel itself): plain types without COM; see README "Stand-ins".
using System;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary> Represents a Reference object that can be used to evaluate other cells. Read-only object. </summary>
	public interface _Worksheet
	{
		/// <summary>
		/// <para>Returns or sets the name of the object.</para>
		/// </summary>
		/// <returns>String</returns>
		string Name { get; set; }

		/// <summary> Returns a Shapes collection that represents the shapes on the worksheet. Read-only Shapes object. </summary>
		/// <returns>Shapes</returns>
		Shapes Shapes { get; }

		/// <summary>
		/// <para>Returns a Range object that represents all the cells on the worksheet (not just the cells that are currently in use). Read-only Range object.</para>
		/// </summary>
		/// <returns>Range</returns>
		Range Cells { get; }

		/// <summary>
		/// <para>Returns a Range object that represents all the columns on the worksheet (not just the columns that are currently in use). Read-only object as Range.</para>
		/// </summary>
		/// <returns>Range</returns>
		Range Columns { get; }

		/// <summary>
		/// <para>Returns a Range object that represents the specified cells. Read-only Range object.</para>
		/// </summary>
		/// <param name="Cell1">Required</param>
		/// <param name="Cell2">Optional</param>
		/// <returns>Range</returns>
		[IndexerName("Range")]
		Range this[object Cell1, object Cell2 = null] { get; }
	}
}
