namespace toolmanager.Frontend
{
	/// <summary> Specifies efferent message box characteristics. </summary>
    public enum DIALOGTYPE
	{
		/// <summary> Determins message box with OK button.</summary>
		OK = 0,

		/// <summary> Determins message box with OK and Abort buttons. </summary>
		OK_ABBR = 1, 
		
		/// <summary> Determins message box with Abort button. </summary>
		ABBR = 2,

		/// <summary> Determins message box with OK and Abort buttons. </summary>
		OK_NOK = 3
	}
}
