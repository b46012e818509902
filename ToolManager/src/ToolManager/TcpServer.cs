/*
 * A WPF element holds a server state as a dependency property and routes its reads and writes
 * through its Dispatcher, so a background thread can use it. StartServer runs on such a thread and
 * listens on all interfaces at the configured port while the state is RUN. Each accepted client is
 * read until CRLF or a timeout. A semicolon-separated request starting with RMSG gets an AMSG
 * acknowledgement. The client then replaces any same-endpoint entry in the main frame's connection
 * list. On exit the listener and the listed network connections are closed.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;

namespace toolmanager
{
	public class TcpServer: FrameworkElement
	{
		
		public static readonly DependencyProperty serverStateProperty =
			DependencyProperty.Register("serverState", 
				typeof(SERVERSTATE), typeof(TcpServer), 
				new UIPropertyMetadata(SERVERSTATE.STOPPED)
			);
		public SERVERSTATE serverState{
			get
			{
				try {
					return (SERVERSTATE) this.Dispatcher.Invoke(
						DispatcherPriority.DataBind,
						new DispatcherOperationCallback(delegate {
							return (SERVERSTATE)GetValue(serverStateProperty); }),
						serverStateProperty
					);
				} catch {
					// If the dispatcher call throws, the registered default STOPPED is returned,
					// which also ends the server loop.
					return (SERVERSTATE) serverStateProperty.DefaultMetadata.DefaultValue;
				}
			}
			set
			{
				// The write is queued, not awaited, so the new value is visible only once the UI
				// thread processes it.
				this.Dispatcher.BeginInvoke(
					DispatcherPriority.DataBind,
					(SendOrPostCallback) delegate {
						SetValue(serverStateProperty, value);
					},
					value
				);
			}
		}

		public TcpServer()
		{
			serverState = SERVERSTATE.STOPPED;
		}

		public static void StartServer(Object param)
		{
			toolmanager.Threads.ThreadingHelper threadParam=(toolmanager.Threads.ThreadingHelper)param;
			
			threadParam.threadName="SERVER-THREAD";
			
			TcpListener listener=null;
			try
			{
				Int32					port=App.configurationEtc.tMServerPortLocal;
				
				listener=new TcpListener(IPAddress.Parse("0.0.0.0"),port);
				listener.Start();
				
				App.server.serverState=SERVERSTATE.RUN;
				threadParam.addLog("gestartet");

				while(App.server.serverState==SERVERSTATE.RUN)
				{
					// Polling Pending instead of blocking in AcceptTcpClient lets the loop
					// re-check serverState about every 500 ms.
					if(listener.Pending()==false)
					{
						Thread.Sleep(500);
						continue;
					}
					
					TcpClient tcpClient=listener.AcceptTcpClient();
					
					NetworkConnection nc=new NetworkConnection(tcpClient);
					if(nc.open()==false)
					{
						nc.close();
						continue;
					}
					
					String read="";
					// Counts 100 ms ticks, so reading waits about 500 ms at most; a read exception
					// sets it to 1, so the loop ends right after that tick.
					Int32 timeout=5;
					while(read.Contains("\r\n")==false)
					{
						try
						{
							if(((NetworkStream)nc.streamReader.BaseStream).DataAvailable)
							{
								Char[] buffer=new Char[1024];
								Int32 iRead=nc.streamReader.Read(buffer,0,buffer.Length);
								read+=new String(buffer,0,iRead);
							}
						}
						catch{
							timeout=1;
						}
						Thread.Sleep(100);
						timeout--;
						if(timeout==0)break;
					}
					
					if(nc.isOpen==false)
					{
						nc.close();
						continue;
					}

					threadParam.addLog("Receive: "+read);
					
					String[] reads=read.Split(';');
					// Needs at least five fields, e.g. "RMSG;a;b;c;d" yields the reply
					// "AMSG;01;b;c;OK;CCCC;\r\n".
					if(reads.Length>4 && reads[0]=="RMSG")
					{
						String send="AMSG;01;"+reads[2]+";"+reads[3]+";OK;CCCC;\r\n";
						try{
							nc.streamWriter.Write(send);
							nc.streamWriter.Flush();

							threadParam.addLog("Send: "+send);
						}
						catch
						{
							nc.close();
						}
					}
					
					Thread.Sleep(10);//Balanced Processinguse!
					
					if(nc.isOpen==false)
					{
						nc.close();
						continue;
					}

					try {
						//New Clients to the main list
						List<Connection> rems=new List<Connection>();
						EndPoint ep = tcpClient.Client.RemoteEndPoint;
						// Entries of exactly type NetworkConnection whose endpoint matches, or
						// whose endpoint lookup throws, are gathered first and removed in the next
						// loop, since changing the list while enumerating it throws.
						foreach(Connection c in App.mainFrame.connections)
						{
							if(c.GetType()==typeof(NetworkConnection))
							{
								try {
									if(((NetworkConnection)c).getEndpoint().Equals(ep))
									{
										rems.Add(c);//durch new Connection ersetzt werden
									}
								}
								catch {
									rems.Add(c);//endpoint probleme
								}
							}
						}
						
						foreach(Connection rem in rems)
						{
							try {
								rem.close();
							}
							catch{}
							
							App.mainFrame.connections.Remove(rem);
						}
						
						App.mainFrame.connections.Add(nc);
						threadParam.addLog("Neuer Client an " + nc.name + " gefunden");
					}
					catch {}
				}
			}
			catch
			{
				// Reached only when an exception escapes; a normal loop exit leaves the state as
				// it is and logs nothing here.
				App.server.serverState=SERVERSTATE.STOPPED;
				
				threadParam.addLog("beendet");
			}
			finally
			{
				if(listener!=null)
				{
					try {
						try{listener.Server.Shutdown(SocketShutdown.Both);}catch{}
						try{listener.Server.Close();}catch{}
						try{listener.Server.Dispose();}catch{}
					}catch{}
				}
				
				if(App.mainFrame!=null && App.mainFrame.connections!=null)
				{
					foreach(Connection nc in App.mainFrame.connections)
					{
						try
						{
							if(nc.GetType()==typeof(NetworkConnection))
							{
								nc.close();
								int i=10;
								// Waits at most 10 × 100 ms = 1 s per connection for it to report
								// closed.
								while(nc.isOpen && i!=0)
								{
									i--;
									Thread.Sleep(100);
								}
							}
						}
						catch{}
					}
				}
			}
			
			GC.Collect();
			GC.WaitForFullGCComplete();
		}
	}
}
