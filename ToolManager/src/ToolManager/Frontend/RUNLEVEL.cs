namespace toolmanager.Frontend
{
	/// <summary> Specifies the RunLevel the application runs in. </summary> 
	public enum RUNLEVEL
	{
		/// <summary> Readonly version of the app. </summary>
		EVALUATOR = 0,
		
		/// <summary> Programmers version. </summary>
		PROGRAMMER = 1,
		
		/// <summary>  Normal Operator version. </summary>
		ADMINISTRATOR = 2,
		
		/// <summary> Netadministrator version. Threre more settings available for the netadministrator. </summary>
		NET_ADMINISTRATOR = 3,
		
		/// <summary> Administrator wich handles gauging- configuration files. </summary>
		GAUGING = 4,
		
		/// <summary> Specifies special private service version. </summary>
		SERVICE = 5,
		
		/// <summary> Specifies special private version for tool manufacturer. </summary>
		MANUFACTURER = 6,
		
		/// <summary> An unknown runlevel. </summary>
		UNKNOWN = 7,

		/// <summary> The name PrintSelectionDialog uses for the read-only level. </summary>
		TOOLMANAGER = EVALUATOR
	}
}
