using System;
using System.Net.Sockets;

namespace toolmanager
{
	public class FileConnection : Connection
	{
		public FileConnection (String name)
		{
			// Reported through timeoutSek, same as the network connection.
			_timeoutSek = 5;
			this.name = name;
			streamReader = null;
			streamWriter = null;
		}

		public override bool open ()
		{
			return true;
		}
		public override bool close ()
		{
			return true;
		}
		public override bool isOpen {
			get{ return false;}
			set {}
		}
		public override bool DataAvailable {
			get{ return false;}
			set {}
		}

		public override void pack (ref string str, int tgNumber)
		{
		}
		public override bool upack (ref string str)
		{
			return true;
		}
	}
}
