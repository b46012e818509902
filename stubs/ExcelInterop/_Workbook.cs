// Stand-in for Microsoft.Office.Interop.Excel (Excel itself): plain types without COM; see README "Stand-ins".
using System;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// <para>Returns a Workbook object that represents the workbook. Read-only Application object.</para>
	/// </summary>
	public interface _Workbook
	{
		/// <summary>
		/// <para>Closes the workbook. This method is equivalent to the Close method of the Workbook object.</para>
		/// </summary>
		/// <param name="SaveChanges">True to save either the workbook's changes or the add-in's changes. False to close the workbook or the add-in without saving.</param>
		/// <param name="Filename">The name of the file where the workbook is to be saved.</param>
		/// <param name="RouteWorkbook">True to route the workbook to the next recipient on its routing slip. False to save within the local copy of the workbook.</param>
		void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);

		/// <summary>
		/// <para>Returns a collection that represents all the sheets in the specified or active workbook (the Sheet objects can be chart or worksheets). Read-only object.</para>
		/// </summary>
		/// <returns>Sheets</returns>
		Sheets Sheets { get; }
	}
}
