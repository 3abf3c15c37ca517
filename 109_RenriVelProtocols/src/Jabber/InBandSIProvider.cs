using System;
using System.Collections.Generic;
using jabber;
using jabber.connection;
using jabber.protocol.client;
using jabber.protocol.iq;
using RenriVel.Commands;
using RenriVel.IM;
using RenriVel.Protocols.Garvovik;
using System.Threading;


namespace RenriVel.Protocols.Jabber
{
	internal class InBandSIProvider : SIProvider
	{
		#region Private members

		/// <summary>
		/// Both outgoing and incoming transfers live here, keyed by SID; Dictionary.Add throws if
		/// an open arrives for an SID already present.
		/// </summary>
		private Dictionary<string, InBandStreamTransfer> transfers;
	    private object dataLocker = new object();
	    /// <summary>
	    /// Counts only bytes that arrive in message stanzas; chunks delivered by IQ are not added.
	    /// </summary>
	    private long transferred;
		#endregion

		#region Public functions

		public InBandSIProvider(JabberManager jabberManager, SIManager siManager)
			: base(jabberManager, siManager)
		{
			transfers = new Dictionary<string, InBandStreamTransfer>();
				
			this.jabberManager.JabberClient.OnIQ += new jabber.client.IQHandler(jabberClient_OnIQ);
		    this.jabberManager.JabberClient.OnMessage += JabberClient_OnMessage;
		}

	    private void JabberClient_OnMessage(object sender, jabber.protocol.client.Message msg)
	    {
	        // Messages without an ibb data element belong to other handlers and are ignored.
	        if (msg["data"] == null || msg["data"].NamespaceURI != "http://jabber.org/protocol/ibb")
	            return;

            IBBData data = (IBBData)msg["data"];

            // Chunks for an unknown SID are dropped without any reply.
            if (transfers.ContainsKey(data.SID))
	        {
                lock (dataLocker)
	            {
	                transferred += data.Data.Length;
                    transfers[data.SID].ReceiveChunk(data.Data);
	            }
	        }
	    }

		public override void SendFile(JID to, IMFileTransfer transfer)
		{
			OpenIBBIQ open = new OpenIBBIQ(jabberManager.JabberClient.Document);
			open.From = jabberManager.JabberClient.JID;
			open.To = to;
			open.Type = IQType.set;
			// The IQ ID and the SID both reuse transfer.Id, so the result handled in OnOpenResult
			// carries that same ID.
			open.ID = transfer.Id;

			open.Open.SID = transfer.Id;
			open.Open.Stanza = "iq";
			// Outgoing blocks are 64000 bytes (InBandStreamTransfer.BUFFERSIZE), which stays under
			// the 65535 advertised here.
			open.Open.BlockSize = 65535;

            // The transfer rides along as callback state and is cast back in OnOpenResult.
            jabberManager.JabberClient.Tracker.BeginIQ(open, OnOpenResult, transfer);
		}

		#endregion

		#region Private functions
		private void OnOpenResult(object sender, IQ iq, object data)
		{
            // Any other response type ends the attempt; no transfer is registered.
            if(iq.Type == IQType.result)
            {
                InBandStreamTransfer ibbTransfer = new InBandStreamTransfer(((IMFileTransfer)data).Id, jabberManager.JabberClient.JID, iq.From, iq.ID, ((IMFileTransfer)data).FileName, jabberManager);
                transfers.Add(ibbTransfer.SID, ibbTransfer);

                // Send blocks until its worker finishes, so it runs on a pool thread rather than
                // the IQ callback thread.
                ThreadPool.QueueUserWorkItem(delegate { ibbTransfer.Send(); });
            }
		}

		private void jabberClient_OnIQ(object sender, IQ iq)
		{
			if (iq.Query == null || iq.Query.NamespaceURI != "http://jabber.org/protocol/ibb")
			{
				return;
			}

			iq.Handled = true;

			if (iq.Type == IQType.set)
			{
				if (iq["open"] != null)
				{
					// The open request is not answered here; the transfer's Receive sends the
					// result once the target file exists.
					InBandStreamTransfer ibbTransfer = new InBandStreamTransfer(((OpenIBB)iq.Query).SID, iq.From, iq.To, iq.ID, jabberManager);
					transfers.Add(ibbTransfer.SID, ibbTransfer);

					// The file name and size come from the most recent stream initiation recorded
					// by siManager.
					ibbTransfer.Receive(siManager.LastOriginalName, siManager.LastFileName, siManager.LastSize);
				}
				else if(iq["data"] != null)
				{
					IBBData data = (IBBData)iq.Query;
                    
                    // The acknowledgement echoes the request ID and is sent before the chunk is
                    // handed on, even for an unknown SID.
                    IQ responseIQ = new IQ(jabberManager.JabberClient.Document);
                    responseIQ.From = jabberManager.JabberClient.JID;
                    responseIQ.To = iq.From;
                    responseIQ.Type = IQType.result;
                    responseIQ.ID = iq.ID;

                    jabberManager.JabberClient.Tracker.BeginIQ(responseIQ, null, null);

					if (transfers.ContainsKey(data.SID))
					{
                        // Shares dataLocker with the message path so the two routes never deliver
                        // chunks concurrently.
                        lock (dataLocker)
						    transfers[data.SID].ReceiveChunk(data.Data);
					}
				}
                else if (iq["close"] != null)
                {
                    CloseIBB close = (CloseIBB)iq.Query;
                    // A close for an unknown SID is still acknowledged below.
                    if (transfers.ContainsKey(close.SID))
                        transfers[close.SID].Close();

                    IQ responseIQ = new IQ(jabberManager.JabberClient.Document);
                    responseIQ.From = jabberManager.JabberClient.JID;
                    responseIQ.To = iq.From;
                    responseIQ.Type = IQType.result;
                    responseIQ.ID = iq.ID;

                    jabberManager.JabberClient.Tracker.BeginIQ(responseIQ, null, null);

                }
			}
		}
		#endregion
	}
}
