namespace toolmanager.Frontend
{
	/// <summary> States what button in message box clicked. </summary>
	public enum DIALOGRESULT
	{
		/// <summary> OK button clicked. </summary>
		OK = 0, 
		
		/// <summary> Abort button clicked. </summary>
		OK_ABBR = 1
	}
}
