/*
 * Carries file data over SOCKS5 bytestreams, as sender and as receiver. As sender, SendFile
 * records a SocksByteStreamTransfer, starts a local listener on the first free port from 1080 to
 * 1090, and asks service discovery for a bytestreams proxy. The callbacks proxyFindServiceResult,
 * OnGetProxyHost, OnSetProxyHost and OnActivateProxy then run in that order, with the transfer
 * passed along as tracker state. They ask the proxy for its address, offer the local host and the
 * proxy to the peer, and then send over the direct connection or activate the proxy and send
 * through it. As receiver, jabberClient_OnIQ connects to the first offered host that connects,
 * confirms that host, and writes the data into the file that SIManager last accepted.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using RenriVel.IM;
using RenriVel.Utils;
using jabber;
using jabber.connection;
using jabber.protocol.client;
using jabber.protocol.iq;
using jabber.client;
using System.IO;

namespace RenriVel.Protocols.Jabber
{
    public class SOCKSByteStreamsManager
    {
        private JabberClient jabberClient;
        private Dictionary<string, SocksByteStreamTransfer> transfers;
        private AutoResetEvent eventAcknowledgeConnection = new AutoResetEvent(false);
        private SIManager siManager;
        private DiscoManager discoManager;
        private RenriVel.Jabber.JabberService rootServiceNode;
        /// <summary>
        /// One listener is shared by every transfer this instance starts; AcceptClient and
        /// OnSetProxyHost stop it and set it to null.
        /// </summary>
        private TcpListener localProxyServerListener;
        private int localProxyServerPort;

        public SOCKSByteStreamsManager(JabberClient jabberClient, SIManager siManager)
        {
            transfers = new Dictionary<string, SocksByteStreamTransfer>();
            this.jabberClient = jabberClient;
            // Each instance subscribes its own handler, so every manager created by SIManager also
            // sees incoming bytestream requests.
            this.jabberClient.OnIQ += new IQHandler(jabberClient_OnIQ);
            this.siManager = siManager;

            discoManager = new DiscoManager();
            discoManager.Stream = jabberClient;
            //Populate the service tree
            DiscoNode rootNode = discoManager.GetNode(jabberClient.Server, null);
            // The server's disco node is wrapped as the root of the service tree used for lookups.
            rootServiceNode = new RenriVel.Jabber.JabberService(jabberClient, discoManager, rootNode);
            rootServiceNode.ChildServicesRetrieved += new EventHandler(rootServiceNode_ChildServicesRetrieved);            
        }

        private void rootServiceNode_ChildServicesRetrieved(object sender, EventArgs e)
        {            
        }

        private void proxyFindServiceResult(DiscoManager manager, DiscoNode node, object state)
        {
            // A null node means no bytestreams service was found; the transfer then goes no
            // further and sends no more stanzas.
            if (node == null) return;
            // Asks the found proxy for its network address, with the transfer passed as state.
            ByteStreamIQ iq = new ByteStreamIQ(jabberClient.Document);                
            iq.Type = IQType.get;
            iq.From = jabberClient.JID;
            iq.To = node.JID;
            jabberClient.Tracker.BeginIQ(iq, new IqCB(OnGetProxyHost), state);
        }

        void OnGetProxyHost(object sender, IQ iq, object data)
        {
            if (iq.Type == IQType.result)
            {
                ByteStreamIQ response = new ByteStreamIQ(jabberClient.Document);
                response.Type = IQType.set;                
                response.From = ((SocksByteStreamTransfer)data).From;
                response.To = ((SocksByteStreamTransfer)data).To;
                // Only the first stream host the proxy reports is used; its host, JID and port are
                // stored on the transfer for the later activate step.
                ByteStream bs = (ByteStream)iq.Query;
                ((SocksByteStreamTransfer)data).Host = bs.GetStreamHosts()[0].Host;
                ((SocksByteStreamTransfer)data).Proxy = bs.GetStreamHosts()[0].JID;
                ((SocksByteStreamTransfer)data).Port = bs.GetStreamHosts()[0].Port;

                // The local listener is listed first when it exists, then the proxy. A receiver
                // that tries hosts in order, as jabberClient_OnIQ does, attempts the direct
                // connection first.
                ByteStream reply = response.Instruction;
                reply.SID = ((SocksByteStreamTransfer)data).SID;
                //Add local stream host
                if (localProxyServerListener != null)
                   reply.AddStreamHost(getOwnIP(), jabberClient.JID, localProxyServerPort);

                reply.AddStreamHost(((SocksByteStreamTransfer)data).Host, ((SocksByteStreamTransfer)data).Proxy, ((SocksByteStreamTransfer)data).Port);

                jabberClient.Tracker.BeginIQ(response, new IqCB(OnSetProxyHost), data);
            }
        }

        void OnSetProxyHost(object sender, IQ iq, object data)
        {
            if (iq.Type == IQType.result)
            {
                // If the transfer reports Accepted, the file is sent and both the connection and
                // the listener are closed. Otherwise, if connecting to the proxy succeeds, an
                // activate request follows.
                if (((SocksByteStreamTransfer)data).Accepted == true)
                {
                    ((SocksByteStreamTransfer)data).Send();
                    ((SocksByteStreamTransfer)data).CloseConnection();
                    localProxyServerListener.Stop();
                    localProxyServerListener = null;
                }
                else if (((SocksByteStreamTransfer)data).Connect())
                {                    
                    ByteStreamIQ response = new ByteStreamIQ(jabberClient.Document);
                    response.Type = IQType.set;
                    response.From = ((SocksByteStreamTransfer)data).From;
                    // The activate request is addressed to the proxy and names the target JID in
                    // Activate, so the proxy can join the two sides' connections.
                    response.To = ((SocksByteStreamTransfer)data).Proxy;


                    ByteStream reply = response.Instruction;
                    reply.SID = ((SocksByteStreamTransfer)data).SID;
                    reply.Activate = ((SocksByteStreamTransfer)data).To;

                    jabberClient.Tracker.BeginIQ(response, new IqCB(OnActivateProxy), data);
                }
            }
        }

        void OnActivateProxy(object sender, IQ iq, object data)
        {
            ByteStream bs = (ByteStream)iq.Query;
            // Data is sent only once the proxy confirms activation; an error reply leaves the
            // transfer unsent.
            if (iq.Type == IQType.result)
            {
                ((SocksByteStreamTransfer)data).Send();
            }
        }

        public void SendFile(JID to, IMFileTransfer transfer)
        {
            SocksByteStreamTransfer sbt = new SocksByteStreamTransfer(transfer.Id, jabberClient.JID, to, transfer.FileName);
            // Dictionary.Add throws if a transfer with the same SID is already recorded.
            transfers.Add(sbt.SID, sbt);
            // The listener starts before discovery so its port can be offered to the peer; a false
            // return only means no local host is offered.
            startLocalProxyServer(sbt);
            discoManager.BeginFindServiceWithFeature("http://jabber.org/protocol/bytestreams", proxyFindServiceResult, sbt);
        }

        private bool startLocalProxyServer(SocksByteStreamTransfer socksTransfer)
        {
            // A listener that is still bound is reused. Otherwise ports 1080 to 1090 are tried in
            // order and the first that starts is kept; for example, with 1080 and 1081 busy, the
            // port becomes 1082.
            if (localProxyServerListener == null || !localProxyServerListener.Server.IsBound)
            {
                localProxyServerListener = null;

                for (int port = 1080; port <= 1090; port++)
                {
                    try
                    {
                        localProxyServerListener = new TcpListener(IPAddress.Any, port);
                        localProxyServerListener.Start();
                        localProxyServerPort = port;
                    }
                    catch (SocketException)
                    {
                        continue;
                    }
                    break;
                }
            }
            if (localProxyServerListener != null)
            {
                // One accept is pending per call, tied to this transfer as its state.
                localProxyServerListener.BeginAcceptTcpClient(new AsyncCallback(AcceptClient), socksTransfer);
                return true;
            }
            return false;
        }

        private void AcceptClient(IAsyncResult asyncResult)
        {
            if (localProxyServerListener.Server.IsBound)
            {
                TcpClient clientSocket = localProxyServerListener.EndAcceptTcpClient(asyncResult);
                try
                {
                    // If the transfer refuses the connection, another accept is queued for the
                    // same transfer; a socket error instead closes the client and shuts the
                    // listener down.
                    if(!((SocksByteStreamTransfer)asyncResult.AsyncState).AcceptConnection(clientSocket))
                        localProxyServerListener.BeginAcceptTcpClient(new AsyncCallback(AcceptClient), asyncResult.AsyncState);                    
                }
                catch (SocketException)
                {
                    clientSocket.Close();
                    localProxyServerListener.Stop();
                    localProxyServerListener = null;
                }
            }
        }

        void jabberClient_OnIQ(object sender, IQ iq)
        {
            // Only bytestreams set requests are taken here; everything else is left to other
            // handlers.
            if (iq.Query == null || !iq.Query.NamespaceURI.Equals("http://jabber.org/protocol/bytestreams") || iq.Type != IQType.set)
                return;

            iq.Handled = true;

            ByteStream bs = (ByteStream)iq.Query;
            if (iq.Type == IQType.set)
            {
                // A list of stream hosts is a sender's offer. Hosts are tried in order until one
                // connects; for example, with the direct host unreachable and the proxy reachable,
                // the proxy is chosen.
                if (bs.GetStreamHosts().Length > 0)
                {
                    ByteStream.StreamHost bsh = null;
                    foreach (ByteStream.StreamHost h in bs.GetStreamHosts())
                    {
                        SocksByteStreamTransfer sbt = new SocksByteStreamTransfer(bs.SID, h.Host, h.Port, iq.From, iq.To);
                        if (sbt.Connect())
                        {
                            bsh = h;
                            transfers.Add(bs.SID, sbt);
                            break;
                        }
                    }

                    // If no host connects, no reply is sent.
                    if (bsh != null)
                    {
                        // The result reuses the request id and names the JID of the host used, so
                        // the sender knows which path was taken. Receiving then starts with
                        // SIManager's last accepted name, path and size.
                        ByteStreamIQ response = new ByteStreamIQ(jabberClient.Document);
                        response.From = jabberClient.JID;
                        response.To = iq.From;
                        response.Type = IQType.result;
                        response.ID = iq.ID;
                        response.ByteStream.SID = bs.SID;
                        response.ByteStream.StreamHostUsed = (string)bsh.JID;
                        jabberClient.Tracker.BeginIQ(response, null, null);
                        transfers[bs.SID].Receive(siManager.LastOriginalName, siManager.LastFileName, siManager.LastSize);
                    }
                }
                else if (bs.Activate != null && transfers.ContainsKey(bs.SID))
                { 
                    // A set carrying Activate for a known SID gets an empty result, and receiving
                    // starts on the stored transfer.
                    ByteStreamIQ response = new ByteStreamIQ(jabberClient.Document);
                    response.From = jabberClient.JID;
                    response.To = iq.From;
                    response.Type = IQType.result;
                    response.ID = iq.ID;

                    jabberClient.Tracker.BeginIQ(response, null, null);
                    transfers[bs.SID].Receive(siManager.LastOriginalName, siManager.LastFileName, siManager.LastSize);
                }
            }
        }

        public void StartReceivingFile(string originalName, string fileName, IQ iq)
        {
        }


        public void DeclineFile(IQ iq)
        {
            // Rejects a request with a not-acceptable error of type modify, answering the
            // request's id.
            IQError response = new IQError(jabberClient.Document, "not-acceptable");
            response.Error.ErrorType = ErrorType.modify;
            response.From = jabberClient.JID;
            response.To = iq.From;
            response.ID = iq.ID;
            jabberClient.Tracker.BeginIQ(response, null, null);
        }

        /// <summary>
        /// Resolves the local host name and returns the last IPv4 address listed, or an empty
        /// string when there is none; IPv6 addresses are skipped.
        /// </summary>
        private string getOwnIP()
        {
            IPHostEntry host;
            string ip = string.Empty;
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress hostip in host.AddressList)
            {
                if (hostip.AddressFamily == AddressFamily.InterNetwork)
                    ip = hostip.ToString();
            }
            return ip;
        }
    }
}
