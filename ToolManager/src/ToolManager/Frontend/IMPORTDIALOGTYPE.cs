namespace toolmanager.Frontend
{
	/// <summary> Specifies the importdialog  mode. </summary>
	public enum IMPORTDIALOGTYPE
	{
		/// <summary> Needed for ToolManager2 Restore Dialog. </summary>
		RESTORE = 0,

		/// <summary> Needed for standard ToolManager3 Import Dialog. </summary>
		IMPORT = 1, 

		/// <summary> Needed fo extend Import dialog. </summary>
		EXTENDED_IMPORT = 2
	}
}
