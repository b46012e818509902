/*
 * Base class for tool connections that holds a name, tool type, text reader and writer, and a
 * read-only timeout set by subclasses through the protected field; its open, close, pack and upack
 * do nothing.
 */
using System.IO;
using System.Net.Sockets;

namespace toolmanager
{
	public class Connection
	{
		protected int _timeoutSek;

		public string name { get; set; }
		public string conToolType { get; set; }
		public StreamReader streamReader { get; set; }
		public StreamWriter streamWriter { get; set; }

		public virtual bool isOpen {   get;  set;  }
		public virtual bool DataAvailable {   get; set;  }

		public virtual bool open ()
		{
			return true;
		}
		public virtual bool close ()
		{
			return true;
		}

		public virtual void pack (ref string str, int tgNumber)
		{
		}
		public virtual bool upack (ref string str)
		{
			return true;
		}
		public int timeoutSek {
			get { return _timeoutSek; }
		}
	}
}
