using System;

namespace toolmanager.Threads
{
	/// <summary> Delegate function onsignature for outputting an log entry. </summary>
	/// <param name="text"> text to log. </param>
	public delegate void DelAddLogEntry(String text);

	/// <summary> Delegate function signature for output and compress an text-value. </summary>
	/// <param name="text"> text to input. </param>
	public delegate void DelOutputText(string text);
}
