/*
 * Runs in-band bytestream file transfers over the Jabber client by listening to IQ and message
 * stanzas and keeping one InBandStreamTransfer per stream ID. For an outgoing file, SendFile sends
 * an open request, and a successful reply registers a transfer and starts its Send on a pool
 * thread. For an incoming file, an open IQ registers a transfer and starts Receive with the file
 * details the SI manager last recorded. Data chunks, whether carried in an IQ or a message, reach
 * the matching transfer through ReceiveChunk only when the sender is one of its endpoints. A close
 * IQ calls Close, and data and close IQs are both answered with an empty result IQ.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Protocols.Jabber
{
    using System.Threading;
    using jabber.protocol.client;
    using jabber.protocol.iq;
    using jabber.protocol.x;
    using jabber;
    using RenriVel.IM;

    class InBandSIProvider : SIProvider
    {
        /// <summary>
        /// Keyed by stream ID; Dictionary.Add throws if the same SID is registered twice.
        /// </summary>
        Dictionary<String, InBandStreamTransfer> transfers;
        /// <summary>
        /// Counts only bytes that arrive in message stanzas; chunks delivered by IQ are not added
        /// here.
        /// </summary>
        long transferred;                                          // total bytes transferred
        /// <summary>
        /// Serializes chunk delivery between the message handler and the IQ handler.
        /// </summary>
        private object dataLocker = new object();

        public InBandSIProvider(JabberManager jabberManager,SIManager siManager)
            : base(jabberManager,siManager)
        {
            this.transfers = new Dictionary<String, InBandStreamTransfer>();

            this.jabberManager.JabberClient.OnIQ += new jabber.client.IQHandler(jabberClient_OnIQ);                         
            this.jabberManager.JabberClient.OnMessage+=new jabber.client.MessageHandler(JabberClient_OnMessage);
        }

        private void JabberClient_OnMessage(object sender, Message msg)
        {                        
            // Message-borne chunks are accepted only when the data element is in the in-band
            // bytestream namespace.
            if (msg["data"] != null && msg["data"].NamespaceURI == "http://jabber.org/protocol/ibb")
            {
                IBBData iBBData = (IBBData) msg["data"];
                
                // Chunks are dropped with no reply when the SID is unknown or the sender is
                // neither endpoint of that transfer.
                if (transfers.ContainsKey(iBBData.SID) && IsTransferPeer(transfers[iBBData.SID], msg.From))
                {
                    lock (dataLocker)
                    {
                        this.transferred += iBBData.Data.Length;

                        transfers[iBBData.SID].ReceiveChunk(iBBData.Data);
                     }
                }                
            }        
        }

        public override void SendFile(jabber.JID to, IMFileTransfer transfer)
        {            
            OpenIBBIQ openIQ = new OpenIBBIQ(jabberManager.JabberClient.Document);
            openIQ.From = jabberManager.JabberClient.JID;
            openIQ.To = to;
            openIQ.Type = IQType.set;
            // The IQ ID and the SID both reuse the transfer's Id; OnOpenResult later passes the
            // reply's ID as the transfer's openID.
            openIQ.ID = transfer.Id;
            openIQ.Open.SID = transfer.Id;
            openIQ.Open.Stanza = "iq";
            // Advertises 65535-byte blocks, while the sender reads at most 64000 bytes per chunk.
            openIQ.Open.BlockSize = 0xffff;
            // The IMFileTransfer travels as callback state so OnOpenResult can recover its Id and
            // file name.
            jabberManager.JabberClient.Tracker.BeginIQ(openIQ, new jabber.connection.IqCB(OnOpenResult),transfer);
        }

        private void OnOpenResult(object sender, IQ iq, object data)
        {
            // Any reply other than a result, such as an error, registers nothing, so no data is
            // ever sent.
            if (iq.Type == IQType.result)
            {                
                InBandStreamTransfer transfer = new InBandStreamTransfer(((IMFileTransfer)data).Id, this.jabberManager.JabberClient.JID, iq.From, iq.ID,((IMFileTransfer)data).FileName, jabberManager);
                this.transfers.Add(transfer.SID, transfer);
                // Send blocks until its background worker finishes, so it runs on a pool thread
                // rather than inside the IQ callback.
                ThreadPool.QueueUserWorkItem(a => { transfer.Send(); });
            }            
        }           

        /// <summary>
        /// Both endpoints are checked because the remote peer is From for an incoming transfer and
        /// To for an outgoing one.
        /// </summary>
        private static bool IsTransferPeer(InBandStreamTransfer transfer, JID sender)
        {
            if (sender == null)
            {
                return false;
            }
            return (transfer.From != null && transfer.From.Equals(sender))
                || (transfer.To != null && transfer.To.Equals(sender));
        }

        private void jabberClient_OnIQ(object sender, IQ iq)
        {
            if (iq.Query != null)
            {
                if (iq.Query.NamespaceURI != "http://jabber.org/protocol/ibb")
                {
                    return;
                }

                // Every IQ in this namespace is marked handled, including ones whose SID matches
                // nothing below.
                iq.Handled = true;
                if (iq.Type == IQType.set)
                {
                    if (iq["open"] != null)
                    {
                        // Incoming side: From is the remote requester, To is this client, and the
                        // open IQ's ID is kept so Receive can answer it later.
                        InBandStreamTransfer transfer = new InBandStreamTransfer(((OpenIBB)iq.Query).SID, iq.From, iq.To, iq.ID, jabberManager);
                        this.transfers.Add(transfer.SID, transfer);
                        // Relies on SI negotiation having stored the name, path and size
                        // beforehand; the size is what ends the receive loop.
                        transfer.Receive(this.siManager.LastOriginalName,this.siManager.LastFileName,this.siManager.LastSize);
                    }
                    else
                    {
                        if (iq["data"] != null)
                        {
                            IBBData iBBData = (IBBData)iq.Query;


                            // The acknowledgement goes out before the SID check, so even chunks
                            // for unknown streams get a result.
                            var result = new IQ(jabberManager.JabberClient.Document);
                            result.From = jabberManager.JabberClient.JID;
                            result.To = iq.From;
                            result.Type = IQType.result;
                            result.ID = iq.ID;
                            jabberManager.JabberClient.Tracker.BeginIQ(result,null, null);


                            if (transfers.ContainsKey(iBBData.SID) && IsTransferPeer(transfers[iBBData.SID], iq.From))
                            {
                                lock (dataLocker)
                                {
                                    // signal that chunk is available
                                    transfers[iBBData.SID].ReceiveChunk(iBBData.Data);
                                }
                            }                                                                                                                 
                        } 
                        else
                            if (iq["close"] != null)
                            {
                                CloseIBB closeIBB = (CloseIBB)iq.Query;
                                if (transfers.ContainsKey(closeIBB.SID) && IsTransferPeer(transfers[closeIBB.SID], iq.From))
                                {
                                    transfers[closeIBB.SID].Close();
                                }

                                // The close is acknowledged even when no matching transfer exists.
                                var result = new IQ(jabberManager.JabberClient.Document);
                                result.From = jabberManager.JabberClient.JID;
                                result.To = iq.From;
                                result.Type = IQType.result;
                                result.ID = iq.ID;
                                jabberManager.JabberClient.Tracker.BeginIQ(result, null, null);
                            }
                    }
                }
            }
        }
    }
}
