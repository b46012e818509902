using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary> Represents a Reference object that can be used to evaluate other cells. Read-only object. </summary>
	[ComImport]
	[Guid("000208D8-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface _Worksheet
	{
		/// <summary>
		/// <para>Returns or sets the name of the object.</para>
		/// </summary>
		/// <returns>String</returns>
		[DispId(110)]
		string Name { [return: MarshalAs(UnmanagedType.BStr)][DispId(110)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In][param: MarshalAs(UnmanagedType.BStr)][DispId(110)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		/// <summary> Returns a Shapes collection that represents the shapes on the worksheet. Read-only Shapes object. </summary>
		/// <returns>Shapes</returns>
		[DispId(1377)]
		Shapes Shapes { [return: MarshalAs(UnmanagedType.Interface)][DispId(1377)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		/// <summary>
		/// <para>Returns a Range object that represents all the cells on the worksheet (not just the cells that are currently in use). Read-only Range object.</para>
		/// </summary>
		/// <returns>Range</returns>
		[DispId(238)]
		Range Cells { [return: MarshalAs(UnmanagedType.Interface)][DispId(238)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		/// <summary>
		/// <para>Returns a Range object that represents all the columns on the worksheet (not just the columns that are currently in use). Read-only object as Range.</para>
		/// </summary>
		/// <returns>Range</returns>
		[DispId(241)]
		Range Columns { [return: MarshalAs(UnmanagedType.Interface)][DispId(241)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		/// <summary>
		/// <para>Returns a Range object that represents the specified cells. Read-only Range object.</para>
		/// </summary>
		/// <param name="Cell1">Required</param>
		/// <param name="Cell2">Optional</param>
		/// <returns>Range</returns>
		[IndexerName("Range")][DispId(197)]
		Range this[[In][MarshalAs(UnmanagedType.Struct)] object Cell1, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Cell2] { [return: MarshalAs(UnmanagedType.Interface)][DispId(197)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
	}
}
