using System.IO.Ports;
using System.Threading;
using System.Windows;
using toolmanager.Parameter;
using ComPort = System.IO.Ports.SerialPort;

namespace toolmanager.Threads
{
	/// <summary> Specifies the different com-thread-states. </summary>
	public enum COM_THREAD_STATE
	{
		/// <summary> Thread conncted to device. </summary>
		CONNECTED = 0,

		/// <summary> Thread disconncted to device. </summary>
		DISCONNECTED = 1,

		/// <summary> Failure, got error frame from device. </summary>
		FAILURE = 2,

		/// <summary> current-action, reset automatically. </summary>
		BUSY = 3
	}
}
