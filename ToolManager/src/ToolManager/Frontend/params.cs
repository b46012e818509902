namespace toolmanager.Frontend
{
	/// <summary> Delegate function for adding an output text message to the output log panel. </summary>
	public delegate void delAddLogEntry(string text);

	/// <summary> Delegate function signature for setting the ProgressIndicator. </summary>
	public delegate void delChangeText(string text);
}
