/*
 * TCP client that connects to an endpoint within one second and exposes code page 1252 text reader
 * and writer over the socket stream. Connect discards any previous client first, so each call
 * starts on a fresh socket. Connected and DataIsAvailable report state, and return false when
 * there is no client or reader.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.IO;
using toolmanager.Threads;

namespace toolmanager
{
	/// <summary>
	/// Bietet die Funktionalität eines TCP-Clients
	/// </summary>
	public class ETCClient
	{
		public TcpClient tcpClient { get; set; }
		public StreamReader streamReader { get; set; }
		public StreamWriter streamWriter { get; set; }
		public string name { get; set; }

		public ETCClient ()
		{
			tcpClient = new TcpClient ();  //Client erzeugen
		}

		public bool Connect (IPEndPoint ipEndPoint)
		{
			// The old client is closed first, and errors from closing are ignored so that a
			// reconnect still proceeds.
			try {
				tcpClient.Close ();
			} catch {
			}

			try {
				tcpClient = new TcpClient ();
				IAsyncResult ar = tcpClient.BeginConnect (ipEndPoint.Address, ipEndPoint.Port, null, null);

				// Waits up to 1000 ms for the connect; on success the stream gets a 3000 ms read
				// and 1000 ms write timeout.
				if (ar.AsyncWaitHandle.WaitOne (1000, true)) {
					tcpClient.EndConnect (ar);
					tcpClient.GetStream().ReadTimeout = 3000;
					tcpClient.GetStream().WriteTimeout = 1000;
					streamReader = new StreamReader (tcpClient.GetStream(), Encoding.GetEncoding (1252));
					streamWriter = new StreamWriter (tcpClient.GetStream(), Encoding.GetEncoding (1252));
					name = ipEndPoint.ToString ();
					return true;
				} else {
					tcpClient.Close ();
					new ThreadingHelper("ETCClient:Connect()").addLog("SocketException ausgelöst");
					// The handler below catches this exception, so callers only see false.
					throw new SocketException ((int)SocketError.TimedOut);
				}
			} catch (Exception) {
				tcpClient.Close ();		//Verbindungsaufbau fehlgeschlagen
				return false;
			}
		}
		public void Disconnect ()
		{
			try {
				tcpClient.Close ();
			} catch {
			}
		}
		/// <summary>
		/// Setzt und liefert ob eine Verbindung besteht
		/// </summary>
		public bool Connected {
			get {
				if ((tcpClient != null) && (tcpClient.Client != null) && (tcpClient.Connected)) {
					return true;
				} else {
					return false;
				}
			}
			// Assignments are ignored; the value always comes from the client state.
			set {
			}
		}
		/// <summary>
		/// Liefert ob Daten empfangen wurden und im Stream zur verfügung stehen
		/// </summary>
		public bool DataIsAvailable {

			get {
				if (streamReader == null) {
					return false;
				} else {
					try {
						// After Disconnect the stream is disposed, and this reports false instead
						// of throwing.
						return ((NetworkStream)streamReader.BaseStream).DataAvailable;
					} catch (ObjectDisposedException) {
						return false;
					}
				}
			}
		}
	}
	//class
}
//namespace
