/*
 * Wraps an already connected TcpClient as a Connection named after its remote endpoint. open
 * builds the code page 1252 reader and writer and marks the connection open only if the socket is
 * connected. close clears just that flag and leaves the socket and streams as they are.
 */
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Net;

namespace toolmanager
{
	public class NetworkConnection : Connection
	{
		TcpClient tcpClient;
		bool isConnected { get; set; }

		public override bool open ()
		{
			if (tcpClient.Client.Connected) {
				tcpClient.GetStream().ReadTimeout = 3000;
				// Writes fail after 50 ms and reads after 3000 ms; keep-alive lets the stack
				// notice a peer that has gone silent.
				tcpClient.GetStream().WriteTimeout = 50;

				tcpClient.Client.SetSocketOption (SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
				streamReader = new StreamReader (tcpClient.GetStream(), Encoding.GetEncoding (1252));
				streamWriter = new StreamWriter (tcpClient.GetStream(), Encoding.GetEncoding (1252));
				isConnected = true;
				return true;
			} else {
				streamReader = null;
				streamWriter = null;
				isConnected = false;
				return false;
			}
		}
		public override bool close ()
		{
			try {
				isConnected = false;
			} catch {
			}
			return true;
		}

		/// <summary>
		/// The name comes from RemoteEndPoint, so the client passed in must already be connected.
		/// </summary>
		public NetworkConnection (TcpClient tcpClient)
		{
			_timeoutSek = 5;
			this.tcpClient = tcpClient;
			this.name = tcpClient.Client.RemoteEndPoint.ToString();
			isConnected = false;
		}
		public EndPoint getEndpoint ()
		{
			return tcpClient.Client.RemoteEndPoint;
		}
		public override bool isOpen {
			get {
				if (isConnected) {
					return true;
				}
				return false;
			}
			set{ }
		}
		public override bool DataAvailable {
			get { 
				// Until open succeeds the reader is null, so this reports false.
				if (streamReader != null) {
					if (((NetworkStream)streamReader.BaseStream).DataAvailable == true) {
						return true;
					}else{
						return false;
					}
				}
				return false;
			}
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
