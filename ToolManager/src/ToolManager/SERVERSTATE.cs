namespace toolmanager
{
	/// <summary> Specifies the current state of the server. </summary>
	public enum SERVERSTATE
	{
		/// <summary> Server is running. </summary>
		RUN,

		/// <summary> The name Networking reads for RUN. </summary>
		SERVING = RUN,

		/// <summary> Server is stopped. </summary>
		STOPPED
	}
}
