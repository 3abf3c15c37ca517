using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using jabber;
using jabber.connection;
using jabber.protocol.client;
using jabber.protocol.iq;
using RenriVel.Commands;
using RenriVel.IM;

namespace RenriVel.Protocols.Jabber
{
	internal class SOCKSByteStreamsSIProvider : SIProvider
	{
		#region Private members

		/// <summary>
		/// Keyed by SID; Add throws on a duplicate SID.
		/// </summary>
		private Dictionary<string, SocksByteStreamTransfer> transfers;
		private DiscoManager discoManager;
		private JabberService rootServiceNode;
		/// <summary>
		/// Shared by all outgoing transfers; null when no listener is running.
		/// </summary>
		private TcpListener localProxyServerListener;
		private int localProxyServerPort;
		#endregion

		#region Public functions

		public SOCKSByteStreamsSIProvider(JabberManager jabberManager, SIManager siManager)
			: base(jabberManager, siManager)
		{
			transfers = new Dictionary<string, SocksByteStreamTransfer>();
				
			this.jabberManager.JabberClient.OnIQ += new jabber.client.IQHandler(jabberClient_OnIQ);

			discoManager = new DiscoManager();
            discoManager.Stream = (XmppStream)this.jabberManager.JabberClient;
            // Discovery starts from the server's own node, captured once at construction.
            DiscoNode serviceNode = discoManager.GetNode(this.jabberManager.JabberClient.Server, null);
            rootServiceNode = new JabberService(jabberManager, discoManager, serviceNode);
			rootServiceNode.ChildServicesRetrieved += new EventHandler(rootServiceNode_ChildServicesRetrieved);
		}

		/// <summary>
		/// Left empty; child-service results take no action.
		/// </summary>
		private void rootServiceNode_ChildServicesRetrieved(object sender, EventArgs e)
		{

		}

		private void proxyFindServiceResult(DiscoManager manager, DiscoNode node, object state)
		{
			// A null node means no bytestreams service was found; nothing is sent and the transfer
			// never proceeds.
			if (node != null)
			{
				ByteStreamIQ proxyRequest = new ByteStreamIQ(jabberManager.JabberClient.Document);
				proxyRequest.Type = IQType.get;
				proxyRequest.From = jabberManager.JabberClient.JID;
				proxyRequest.To = node.JID;
				// A get request asks the service for its stream host; the transfer is forwarded as
				// state.
				jabberManager.JabberClient.Tracker.BeginIQ(proxyRequest, new IqCB(OnGetProxyHost), state);
			}
		}

		private void OnGetProxyHost(object sender, IQ iq, object data)
		{
			if (iq.Type == IQType.result)
			{
				ByteStreamIQ streaminit = new ByteStreamIQ(jabberManager.JabberClient.Document);
				streaminit.Type = IQType.set;
				streaminit.From = ((SocksByteStreamTransfer)data).From;
				streaminit.To = ((SocksByteStreamTransfer)data).To;

				jabber.protocol.iq.ByteStream returnedBytestream = (jabber.protocol.iq.ByteStream)iq.Query;

				((SocksByteStreamTransfer)data).Host = returnedBytestream.GetStreamHosts()[0].Host;
				((SocksByteStreamTransfer)data).Proxy = returnedBytestream.GetStreamHosts()[0].JID;
				((SocksByteStreamTransfer)data).Port = returnedBytestream.GetStreamHosts()[0].Port;

				jabber.protocol.iq.ByteStream newByteStream = streaminit.Instruction;
				newByteStream.SID = ((SocksByteStreamTransfer)data).SID;

				// Add our own proxy along with the proxy from the client to allow negotiation for the 
				// best proxy to be used.
				if(localProxyServerListener != null)
					newByteStream.AddStreamHost(getOwnIP(), jabberManager.JabberClient.JID, localProxyServerPort);
				newByteStream.AddStreamHost(((SocksByteStreamTransfer)data).Host, ((SocksByteStreamTransfer)data).Proxy, ((SocksByteStreamTransfer)data).Port);
				
				jabberManager.JabberClient.Tracker.BeginIQ(streaminit, new IqCB(OnSetProxyHost), data);
			}
		}

		private void OnSetProxyHost(object sender, IQ iq, object data)
		{
			if (iq.Type == IQType.result)
			{
				// Accepted transfers send over the local connection, after which the listener is
				// stopped and cleared so the next SendFile opens a new one; otherwise the proxy
				// route is used.
				if (((SocksByteStreamTransfer)data).Accepted)
				{
					((SocksByteStreamTransfer)data).Send();

					((SocksByteStreamTransfer)data).CloseConnection();
					localProxyServerListener.Stop();
					localProxyServerListener = null;
				}
				else
				{
					// When Connect fails nothing further is sent for this transfer.
					if (((SocksByteStreamTransfer)data).Connect())
					{
						ByteStreamIQ activate = new ByteStreamIQ(jabberManager.JabberClient.Document){Type = IQType.set};

						activate.From = ((SocksByteStreamTransfer)data).From;
						activate.To = ((SocksByteStreamTransfer)data).Proxy;

						jabber.protocol.iq.ByteStream newElem = activate.Instruction;
						newElem.SID = ((SocksByteStreamTransfer)data).SID;
						// Activate names the recipient, so the proxy joins the two connections for
						// this SID.
						newElem.Activate = ((SocksByteStreamTransfer)data).To;

                        jabberManager.JabberClient.Tracker.BeginIQ(activate, new IqCB(OnActivateProxy), data);
					};
				}
			}
			else
				if (iq.Type == IQType.error)
				{
					// Only these three conditions raise TransferFailed; other errors are ignored.
					if(iq.Error.Condition == "item-not-found" || iq.Error.Condition == "remote-server-not-found" || 
                        iq.Error.Condition == "remote-server-timeout")
					{
					    IMFileTransfer transfer = jabberManager.JabberController.GetFileTransfer(((SocksByteStreamTransfer) data).SID);
                        if(transfer != null)
                            OnTransferFailed(new SITransferFailedEventArgs(transfer));
					}
				}
		}

		private void OnActivateProxy(object sender, IQ iq, object data)
		{
		    jabber.protocol.iq.ByteStream bytestream = (jabber.protocol.iq.ByteStream)iq.Query;

			// Data is sent only after the proxy confirms activation with a result.
			if (iq.Type == IQType.result)
			{
				((SocksByteStreamTransfer)data).Send();
			}
		}

		public override void SendFile(JID to, RenriVel.IM.IMFileTransfer transfer)
		{
            SocksByteStreamTransfer socksTransfer = new SocksByteStreamTransfer(transfer.Id, jabberManager.JabberClient.JID, to, transfer.FileName, jabberManager.JabberController);
            transfers.Add(socksTransfer.SID, socksTransfer);

            // The result is ignored; if no port could be opened, OnGetProxyHost offers only the
            // proxy.
            startLocalProxyServer(socksTransfer);

		    // The discovery search carries socksTransfer through to proxyFindServiceResult.
		    discoManager.BeginFindServiceWithFeature("http://jabber.org/protocol/bytestreams", new DiscoNodeHandler(proxyFindServiceResult), socksTransfer);
		}

		private bool startLocalProxyServer(SocksByteStreamTransfer socksTransfer)
		{
			// A running, bound listener is reused; otherwise a new one is opened.
			if (localProxyServerListener == null || !localProxyServerListener.Server.IsBound)
			{
				localProxyServerListener = null;
				// Tries ports 1080 through 1090 inclusive and keeps the first one that starts.
				for (int i = 1080; i <= 1090; i++)
				{
					try
					{
						localProxyServerListener = new TcpListener(IPAddress.Any, i);
						localProxyServerListener.Start();
						localProxyServerPort = i;

						break;
					}
					catch (SocketException se)
					{
						// A port already in use moves on to the next.
						continue;
					}
				}
			}

			if (localProxyServerListener != null)
			{
				// Begin listening for clients sending File Data
				localProxyServerListener.BeginAcceptTcpClient(new AsyncCallback(AcceptClient), socksTransfer);
				return true;
			}
			else
				return false;
		}

		private void AcceptClient(IAsyncResult asyncResult)
		{
			// Once the listener has been stopped and cleared, a completing accept is ignored.
			if (localProxyServerListener != null && localProxyServerListener.Server.IsBound)
			{
			    TcpClient ftClient = localProxyServerListener.EndAcceptTcpClient(asyncResult);
				try
				{
	                // When the transfer rejects the connection, another accept is queued for the
	                // same transfer.
	                if(!((SocksByteStreamTransfer)asyncResult.AsyncState).AcceptConnection(ftClient))
	                    localProxyServerListener.BeginAcceptTcpClient(new AsyncCallback(AcceptClient), asyncResult.AsyncState);
				}
				catch (SocketException)
				{
					// A socket failure closes the client and tears down the shared listener.
					ftClient.Close();
					localProxyServerListener.Stop();
					localProxyServerListener = null;
				}
			}
		}
		#endregion

		#region Private functions
		private void jabberClient_OnIQ(object sender, IQ iq)
		{
			if (iq.Query == null || iq.Query.NamespaceURI != "http://jabber.org/protocol/bytestreams")
			{
				return;
			}

			iq.Handled = true;

			if (iq.Type == IQType.set)
			{
				// A set request either offers stream hosts or asks for activation.
				jabber.protocol.iq.ByteStream bs = (jabber.protocol.iq.ByteStream)iq.Query;
				jabber.protocol.iq.StreamHost[] remoteProxyHosts = bs.GetStreamHosts();
				
				if (remoteProxyHosts.Length > 0)
				{
				    jabber.protocol.iq.StreamHost acceptedHost = null;
					// Hosts are tried in the order offered; the first successful Connect wins and
					// the rest are skipped.
					foreach (jabber.protocol.iq.StreamHost proxy in remoteProxyHosts)
					{
						SocksByteStreamTransfer ftSocksTransfer = new SocksByteStreamTransfer(bs.SID, proxy.Host, proxy.Port, iq.From, iq.To, jabberManager.JabberController);
						if (ftSocksTransfer.Connect())
						{   // Successfully connected to one of the streams in the client.  End the loop now.
							acceptedHost = proxy;
							transfers.Add(bs.SID, ftSocksTransfer);
							break;
						}
					}
				
					if (acceptedHost != null)
				{
					    ByteStreamIQ response = new ByteStreamIQ(jabberManager.JabberClient.Document);
				    response.From = jabberManager.JabberClient.JID;
				    response.To = iq.From;
				    response.Type = IQType.result;
				    response.ID = iq.ID;
				    response.Instruction.SID = bs.SID;
				    // streamhost-used tells the sender which offered host was chosen.
				    response.Instruction.StreamHostUsed = (JID)acceptedHost.JID.ToString();
                    jabberManager.JabberClient.Tracker.BeginIQ(response, null, null);

					    // The file name and size come from siManager's most recent stream
					    // initiation.
					    transfers[bs.SID].Receive(siManager.LastOriginalName, siManager.LastFileName, siManager.LastSize);
                }
                else
                {
							// We didn't succeed in connecting to any of the streams requested by the client.
                    IQError errorResponse = new IQError(jabberManager.JabberClient.Document, "item-not-found");
                    errorResponse.From = jabberManager.JabberClient.JID;
                    errorResponse.To = iq.From;
                    errorResponse.ID = iq.ID;
                    jabberManager.JabberClient.Tracker.BeginIQ(errorResponse, null, jabberManager.JabberClient.JID);
                }
				}
                else if (bs.Activate != null)
				{
					// Check for valid transfer
				    if (transfers.ContainsKey(bs.SID))
					{
					    ByteStreamIQ response = new ByteStreamIQ(jabberManager.JabberClient.Document);
						response.From = jabberManager.JabberClient.JID;
						response.To = iq.From;
						response.Type = IQType.error;
						response.ID = iq.ID;
						response.Instruction.SID = bs.SID;
						jabberManager.JabberClient.Tracker.BeginIQ(iq, null, null);

					    // Starts receiving on the already connected transfer.
					    transfers[bs.SID].Receive(siManager.LastOriginalName, siManager.LastFileName, siManager.LastSize);
				}
				}
			}
		}

		/// <summary>
		/// Returns the last IPv4 address in this host's DNS entry, or an empty string if there is
		/// none.
		/// </summary>
		private string getOwnIP()
		{
			string ip = string.Empty; 

			IPAddress[] hostAddresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
			
			foreach(IPAddress addr in hostAddresses)
            {
				if (addr.AddressFamily == AddressFamily.InterNetwork)
				{
					ip = addr.ToString();
				}
			}

            return ip;
		}
		#endregion
	}
}
