/*
 * Negotiates file transfers by XMPP stream initiation, then hands the byte transfer to a SOCKS
 * bytestreams or in-band provider. SendFile offers both methods, records the transfer under the
 * offer's iq ID in fileTransfersToIDs, and addresses online resources or the stored JID. When the
 * peer's result names a method, jabberClient_OnIQ passes the transfer to the matching provider. If
 * SOCKS fails, the offer is sent again with in-band only. Incoming offers are accepted through
 * StartReceivingFile, which prefers bytestreams, or refused with DeclineFile. The last* fields
 * keep the names and size of the most recent file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using jabber;
using jabber.connection;
using jabber.protocol.client;
using jabber.protocol.iq;
using jabber.protocol.x;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.IM;

namespace RenriVel.Protocols.Jabber
{
	internal class SIManager
	{
		/// <summary>
		/// Each send or receive overwrites these values; only the latest is kept.
		/// </summary>
		private string lastOriginalName;
		private string lastFileName;
		private int lastSize;
		/// <summary>
		/// Keys are iq IDs of outgoing offers, not si IDs, so that the peer's result or error iq,
		/// which echoes the iq ID, finds the transfer.
		/// </summary>
		private Dictionary<string, IMFileTransfer> fileTransfersToIDs;
		private readonly JabberManager jabberManager;
		private readonly IIMAccount account;
		private readonly SOCKSByteStreamsSIProvider socksProvider;
		private readonly InBandSIProvider ibbProvider;

		public string LastOriginalName
		{
			get
			{
				return this.lastOriginalName;
			}
		}

		public string LastFileName
		{
			get
			{
				return this.lastFileName;
			}
		}

		public int LastSize
		{
			get
			{
				return this.lastSize;
			}
		}

		public SIManager(IIMAccount account, JabberManager jabberManager)
		{
			this.fileTransfersToIDs = new Dictionary<string, IMFileTransfer>();
			this.account = account;
			this.jabberManager = jabberManager;
			this.jabberManager.JabberClient.OnIQ += jabberClient_OnIQ;
			// A SOCKS failure triggers an in-band re-offer; an in-band failure has an empty
			// handler.
			this.socksProvider = new SOCKSByteStreamsSIProvider(this.jabberManager, this);
			this.socksProvider.TransferFailed += socksProvider_TransferFailed;
			this.ibbProvider = new InBandSIProvider(this.jabberManager, this);
			this.ibbProvider.TransferFailed += ibbProvider_TransferFailed;
		}

		void ibbProvider_TransferFailed(object sender, SITransferFailedEventArgs e)
		{
		}

		/// <summary>
		/// Re-offers the failed transfer with only in-band data. It keeps the transfer's si ID, so
		/// the receiver can recognise the transfer, and maps the new iq ID to the same transfer.
		/// </summary>
		void socksProvider_TransferFailed(object sender, SITransferFailedEventArgs e)
		{
			var iq = new SIIQ(this.jabberManager.JabberClient.Document);
			iq.From = this.jabberManager.JabberClient.JID;
			iq.Type = IQType.set;

			var si = iq.Instruction;
			si.ID = e.Transfer.Id;
			si.File.FileName = Path.GetFileName(e.Transfer.FileName);
			si.File.Size = (int)new FileInfo(e.Transfer.FileName).Length;
			si.File.Desc = e.Transfer.Description;
			// Lower-case hex MD5, or an empty string if the file cannot be read.
			si.File.Hash = this.GetMD5(e.Transfer.FileName);
			try
			{
				si.File.Date = File.GetLastWriteTime(e.Transfer.FileName);
			}
			catch { }

			si.Feature.StreamMethod.AddOption("http://jabber.org/protocol/ibb");

			if (!this.fileTransfersToIDs.ContainsKey(iq.ID))
			{
				this.fileTransfersToIDs.Add(iq.ID, e.Transfer);
			}

			this.lastFileName = e.Transfer.FileName;

			// With the contact offline or without resources, the offer goes to the stored JID.
			// Otherwise it is addressed to a full JID made from the bare JID and a resource.
			var onlineStatus = this.jabberManager.GetItemOnlineStatus(e.Transfer.To);
			if (onlineStatus.Status == OnlineStatus.Offline || onlineStatus.Resources.Count == 0)
			{
				iq.To = e.Transfer.To;

				this.jabberManager.JabberClient.Tracker.BeginIQ(iq, this.OnSetSI, this.jabberManager.JabberClient.JID);
			}
			else
			{
				foreach (string s in onlineStatus.Resources)
				{
					iq.To = new JID(string.Format("{0}/{1}", new JID(e.Transfer.To).Bare, onlineStatus.Resources[0]));
					this.jabberManager.JabberClient.Tracker.BeginIQ(iq, this.OnSetSI, this.jabberManager.JabberClient.JID);
				}
			}
		}

		public void SendFile(JID to, string fullFileName, string description)
		{
			var iq = new SIIQ(this.jabberManager.JabberClient.Document);
			iq.From = this.jabberManager.JabberClient.JID;
			iq.Type = IQType.set;

			var si = iq.Instruction;
			// The si ID is a new GUID, distinct from the iq ID; the controller tracks the transfer
			// by the si ID.
			si.ID = System.Guid.NewGuid().ToString();
			si.File.FileName = Path.GetFileName(fullFileName);
			si.File.Size = (int)new FileInfo(fullFileName).Length;
			si.File.Desc = description;
			si.File.Hash = this.GetMD5(fullFileName);
			try
			{
				si.File.Date = File.GetLastWriteTime(fullFileName);
			}
			catch { }

			si.Feature.StreamMethod.AddOption("http://jabber.org/protocol/bytestreams");
			si.Feature.StreamMethod.AddOption("http://jabber.org/protocol/ibb");

			this.fileTransfersToIDs.Add(iq.ID, this.jabberManager.JabberController.AddNewOutgoingFileTransfer(this.account, 
				Path.GetFileName(fullFileName), fullFileName, (int)new FileInfo(fullFileName).Length, si.ID, si.File.Desc, to.Bare));

			this.lastFileName = fullFileName;

			var onlineStatus = this.jabberManager.GetItemOnlineStatus(to);
			if (onlineStatus.Status == OnlineStatus.Offline || onlineStatus.Resources.Count == 0)
			{
				iq.To = to;
				this.jabberManager.JabberClient.Tracker.BeginIQ(iq, this.OnSetSI, this.jabberManager.JabberClient.JID);
			}
			else
			{
				foreach (string s in onlineStatus.Resources)
				{
					iq.To = new JID(string.Format("{0}/{1}", to.Bare, onlineStatus.Resources[0]));
					this.jabberManager.JabberClient.Tracker.BeginIQ(iq, this.OnSetSI, this.jabberManager.JabberClient.JID);
				}
			}
		}

		/// <summary>
		/// BitConverter gives text such as "AB-0C-…"; dashes are removed and letters lower-cased,
		/// giving 32 hex characters for the 16-byte hash.
		/// </summary>
		private string GetMD5(string filename)
		{
			try
			{
				using (var provider = MD5.Create())
				{
					using (var stream = File.OpenRead(filename))
					{
						var hash = provider.ComputeHash(stream);
						return BitConverter.ToString(hash).Replace("-", "").ToLower();
					}
				}
			}
			catch { return string.Empty; }
		}

		#region XMPP stuff

		private void OnSetSI(object sender, IQ iq, object data)
		{
		}

		private void jabberClient_OnIQ(object sender, IQ iq)
		{
			// Proceeds if the iq answers a tracked offer, or if it is an si set or result from
			// anyone.
			if ((iq.ID == null || !this.fileTransfersToIDs.ContainsKey(iq.ID)) && (iq.Query == null || iq.Query.NamespaceURI != "http://jabber.org/protocol/si" || (iq.Type != IQType.set && iq.Type != IQType.result))) return;

			// An error reply to one of this manager's offers declines the transfer, and the iq is
			// not marked handled.
			if (iq.Error != null && this.fileTransfersToIDs.ContainsKey(iq.ID))
			{
				this.fileTransfersToIDs[iq.ID].Decline();
				return;
			}

			iq.Handled = true;

			var si = (SI)iq.Query;

			if (iq.Type == IQType.set)
			{
				if (si.File != null && !string.IsNullOrEmpty(si.File.FileName) && si.File.Size > 0)
				{
					var filesDir = this.jabberManager.JabberController.IncomingFilesDir;
					
					// An offer whose si ID matches an existing controller transfer, such as an
					// in-band re-offer, is accepted at once using that transfer's names.
					if (this.jabberManager.JabberController.GetFileTransfer(si.ID) != null)
					{
						var transfer = this.jabberManager.JabberController.GetFileTransfer(si.ID);
						this.StartReceivingFile(transfer.Name, transfer.FileName, iq);
					}
					else if (this.jabberManager.JabberController.AutoAcceptIncomingFiles && !string.IsNullOrEmpty(filesDir))
						this.StartReceivingFile(si.File.FileName, Path.Combine(filesDir, si.File.FileName), iq);
					else
					{
						ContactIM contact = this.jabberManager.GetContactIM(iq.From);
											
						jabberManager.JabberController.OnIncomingTransferRequested(new FileTransferRequestEventArgs(
							new FileTransferInfo(
							this.account, 
							contact, 
							DateTime.Now, 
							FileTransferType.SocksProxy, 
							si.File.FileName, 
							si.File.Desc, 
							iq)));
					}
				}
			}
			else if (iq.Type == IQType.result)
			{
				// The first form field holds the method the receiver chose; values other than the
				// two known methods are ignored.
				if (si.Feature.X.GetFields().Length != 0)
				{
					//если выбраны сокс`ы
					if (si.Feature.X.GetFields()[0].Val == "http://jabber.org/protocol/bytestreams")
					{
						socksProvider.SendFile(iq.From, this.fileTransfersToIDs[iq.ID]);
					}
					else if (si.Feature.X.GetFields()[0].Val == "http://jabber.org/protocol/ibb")
					{
						ibbProvider.SendFile(iq.From, this.fileTransfersToIDs[iq.ID]);
					}
				}
			}
		}

		/// <summary>
		/// Accepts an offer: it prefers bytestreams over in-band and registers the incoming
		/// transfer with a path from GenerateFilePath. It replies with a submit form naming the
		/// chosen method, under the offer's iq ID. If neither method was offered, it replies
		/// forbidden.
		/// </summary>
		public void StartReceivingFile(string originalName, string fileName, IQ iq)
		{
			bool proposedSOCKSs = false;
			bool proposedIBB = false;
			this.lastOriginalName = originalName;
			this.lastFileName = fileName;

			var si = (SI)iq.Query;
			this.lastSize = si.File.Size;
			foreach (Option option in si.Feature.StreamMethod.GetOptions())
			{
				if (option.Val == "http://jabber.org/protocol/bytestreams")
				{
					proposedSOCKSs = true;
				}
				else if (option.Val == "http://jabber.org/protocol/ibb")
				{
					proposedIBB = true;
				}
			}
			// The non-short-circuit | gives the same result as || here.
			if (proposedSOCKSs | proposedIBB)
			{
				string realFileName = jabberManager.JabberController.GenerateFilePath(Path.GetDirectoryName(fileName), Path.GetFileName(fileName), 2);

				this.jabberManager.JabberController.StartIncomingFileTransfer(
					this.account, 
					Path.GetFileName(realFileName), 
					realFileName, 
					si.File.Size, 
					si.ID, 
					si.File.Desc, 
					iq.From.Bare,
					null);

				var responseIQ = new SIIQ(this.jabberManager.JabberClient.Document);
				responseIQ.From = this.jabberManager.JabberClient.JID;
				responseIQ.To = iq.From;
				responseIQ.Type = IQType.result;
				// Reusing the offer's ID lets the sender's tracker pair this result with its
				// offer.
				responseIQ.ID = iq.ID;

				var sic = (SI)responseIQ.Query;
				sic.Feature.X.Type = XDataType.submit;

				var value = responseIQ.OwnerDocument.CreateElement("value");
				if (proposedSOCKSs)
				{
					value.InnerText = "http://jabber.org/protocol/bytestreams";
				}
				else
				{
					value.InnerText = "http://jabber.org/protocol/ibb";
				}
				sic.Feature.StreamMethod.AppendChild(value);

				this.jabberManager.JabberClient.Tracker.BeginIQ(responseIQ, null, this.jabberManager.JabberClient.JID);
			}
			else
			{
				var err = new IQError(this.jabberManager.JabberClient.Document, "forbidden");
				err.From = this.jabberManager.JabberClient.JID;
				err.To = iq.From;
				err.ID = iq.ID;

				this.jabberManager.JabberClient.Tracker.BeginIQ(err, null, this.jabberManager.JabberClient.JID);
			}
		}

		/// <summary>
		/// Refuses an offer with a not-acceptable modify error carrying the offer's ID.
		/// </summary>
		public void DeclineFile(IQ iq)
		{
			var err = new IQError(this.jabberManager.JabberClient.Document, "not-acceptable");
			err.Error.Type = ErrorType.modify;
			err.From = this.jabberManager.JabberClient.JID;
			err.To = iq.From;
			err.ID = iq.ID;

			this.jabberManager.JabberClient.Tracker.BeginIQ(err, null, null);
		}

		/// <summary>
		/// Returns null for IDs that are not tracked.
		/// </summary>
		public IMFileTransfer GetTransferFromID(string id)
		{
			if (fileTransfersToIDs.ContainsKey(id)) return fileTransfersToIDs[id];
			return null;
		}

		#endregion
	}
}
