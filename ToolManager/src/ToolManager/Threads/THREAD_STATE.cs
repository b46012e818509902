namespace toolmanager.Threads
{
	/// <summary> Every thread has this enumerables thread state flag. </summary>
	public enum THREAD_STATE : byte
	{
		/// <summary> Ready to start. </summary>
		READY = 0x00,
		
		/// <summary> Thread running. </summary>
		RUN = 0x01,
		
		/// <summary> Thread suspended. </summary>
		SUSPENDED = 0x02,
		
		/// <summary> Thread terminated. </summary>
		TERMINATED = 0x03,
		
		/// <summary> Data have been readed completely. </summary>
		COMPLETE = 0x04,

		/// <summary> Names other parts of the program use for READY and TERMINATED. </summary>
		INIT = READY, UNKNOWN = READY, UNDEFINED = READY, IDLE = READY, NOT_ACTIVE = READY, SINGLE_SHOT = READY,
		DISCONNECTED = TERMINATED, FINISHED = TERMINATED
	}
}
