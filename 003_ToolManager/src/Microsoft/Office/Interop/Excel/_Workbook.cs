using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// <para>Returns a Workbook object that represents the workbook. Read-only Application object.</para>
	/// </summary>
	[ComImport]
	[Guid("000208DA-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface _Workbook
	{
		/// <summary>
		/// <para>Closes the workbook. This method is equivalent to the Close method of the Workbook object.</para>
		/// </summary>
		/// <param name="SaveChanges">True to save either the workbook's changes or the add-in's changes. False to close the workbook or the add-in without saving.</param>
		/// <param name="Filename">The name of the file where the workbook is to be saved.</param>
		/// <param name="RouteWorkbook">True to route the workbook to the next recipient on its routing slip. False to save within the local copy of the workbook.</param>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[LCIDConversion(3)]
		[DispId(277)]
		void Close([In][Optional][MarshalAs(UnmanagedType.Struct)] object SaveChanges, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Filename, [In][Optional][MarshalAs(UnmanagedType.Struct)] object RouteWorkbook);

		/// <summary>
		/// <para>Returns a collection that represents all the sheets in the specified or active workbook (the Sheet objects can be chart or worksheets). Read-only object.</para>
		/// </summary>
		/// <returns>Sheets</returns>
		[DispId(485)]
		Sheets Sheets { [return: MarshalAs(UnmanagedType.Interface)][DispId(485)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
	}
}
