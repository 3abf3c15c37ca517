/*
 * Implements file exchange over XMPP out-of-band data, where a file is offered as a URL and the
 * recipient downloads it over HTTP. To send, SendFile maps a unique URL name to a local path, both
 * in filesToPaths and in the embedded HTTP server, and sends an iq set carrying the URL. When the
 * peer starts downloading, server_OnSendStarted registers an outgoing transfer whose worker relays
 * the server's progress and completion events. To receive, jabberClient_OnIQ either auto-accepts
 * an offer or raises a request event. StartReceivingFile then downloads with WebClient and answers
 * with a result or error iq, and DeclineFile answers with a 406 error. filesToPaths is shared
 * across threads under listLocker, and the server is closed once its last mapping fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RenriVel.Protocols.Jabber.HTTPServer;
using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.Contact;
using System.Diagnostics;
using System.Xml;
using jabber;
using jabber.connection;
using jabber.protocol.iq;
using jabber.protocol.client;

namespace RenriVel.Protocols.Jabber
{
	/// <summary>
	/// Implements the XEP-0066: Out of Band Data (www.xmpp.org/extensions/xep-0066.html)
	/// </summary>
	internal class OOBManager
	{
		/// <summary>
		/// The same port is used to listen and is written into every offered URL, so changing it
		/// changes both.
		/// </summary>
		private const int Port = 1536;
		private readonly HTTPServer.HTTPServer server;
		private readonly JabberManager jabberManager;
		private readonly IIMAccount account;
		/// <summary>
		/// Keys are lower-cased, URL-escaped file names as they appear in offered URLs; values are
		/// full local paths. Writes happen under listLocker.
		/// </summary>
		private readonly Dictionary<string, string> filesToPaths;
		private readonly object listLocker;

		public OOBManager(IIMAccount account, JabberManager jabberManager)
		{
			this.account = account;
			this.jabberManager = jabberManager;
			// Receives every incoming iq; jabberClient_OnIQ ignores all except jabber:iq:oob.
			this.jabberManager.JabberClient.OnIQ += jabberClient_OnIQ;

			this.listLocker = new object();
			this.filesToPaths = new Dictionary<string, string>();

			// Created but not yet listening; SendFile starts it lazily on the first offer.
			this.server = new HTTPServer.HTTPServer(Port, jabberManager.JabberController);
			this.server.Error += server_OnError;
			this.server.SendStarted += server_OnSendStarted;
		}

		/// <summary>
		/// Fires when the HTTP server begins serving a file. The transfer worker registered here
		/// does no I/O itself: it blocks until the server reports completion or the user cancels,
		/// and it turns server progress into worker progress reports.
		/// </summary>
		void server_OnSendStarted(object sender, HTTPServerSendEventArgs e)
		{
			Exception error = null;
			// Serializes this transfer's progress and completion handlers, so a cancel and a
			// completion cannot run on the same event at once.
			var callbackLocker = new object();
			jabberManager.JabberController.StartOutgoingFileTransfer(e.FileName, this.filesToPaths[e.FileName], 0, 
				(sender2, ew) => 
				{
					try
					{
						var worker = (BackgroundWorker)sender2;
						var evnt = new AutoResetEvent(false);
						
						this.server.SendProgressChanged += delegate(object sender3, HTTPServerSendProgressChangedEventArgs ep)
						{
							lock (callbackLocker)
							{
								// Server events fire for every file being served, so the file name
								// comparison picks out this transfer, and IsBusy ignores events
								// after the worker has ended.
								if (worker.IsBusy && e.FileName == ep.FileName)
								{
									if (worker.CancellationPending)
									{
										this.server.CancelSending(ep.FileName);
										evnt.Set();
									}
									else
									{
										// The float cast avoids integer division; for example, 512
										// of 2048 bytes gives 0.25 * 100 = 25.
										worker.ReportProgress((int)((float)ep.Transferred / ep.Total * 100), new FileTransferProgressInfo(ep.Transferred, ep.Total, string.Empty));
									}
								}
							}
						};
						this.server.SendCompleted += delegate(object sender3, HTTPServerSendEventArgs ec)
						{
							Trace.WriteLine("onsendcompleted-beforelock");
							lock (callbackLocker)
							{
								Trace.WriteLine("onsendcompleted-afterlock");
								if (worker.IsBusy && e.FileName == ec.FileName)
								{
									Trace.WriteLine("onsendcompleted-beforeset");
									evnt.Set();
								}
							}
						};

						// Holds the worker thread until the completion handler or the cancel path
						// sets the event.
						evnt.WaitOne();
						if (error != null) throw error;
					}
					catch (SystemException ex)
					{
						error = ex;
					}
				});
		}

		/// <summary>
		/// Does nothing, and sends nothing, when the host has no IPv4 address. The recipient must
		/// be able to reach the first IPv4 address found.
		/// </summary>
		public void SendFile(JID to, string fullFileName, string description)
		{
			var iq = new OobIQ(this.jabberManager.JabberClient.Document);

			var oob = iq.Instruction;
			oob.Desc = description;

			if (Dns.GetHostEntry(Dns.GetHostName()).AddressList.Length > 0)
			{
				string host = string.Empty;
				foreach (var address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
				{
					if (address.AddressFamily == AddressFamily.InterNetwork)
					{
						host = address.ToString();
						break;
					}
				}

				if (host != string.Empty)
				{
					lock (this.listLocker)
					{
						// The name is checked against lower-cased keys, so "A.txt" and "a.txt"
						// collide. On a collision, the first five characters of a new GUID are
						// appended, for example "report.pdf" becomes "report-3f2a1.pdf", and this
						// repeats until the name is unused.
						var fileName = Uri.EscapeUriString(Path.GetFileName(fullFileName));
						while (this.filesToPaths.ContainsKey(fileName.ToLower()))
						{
							fileName = Uri.EscapeUriString(string.Format("{0}-{1}{2}", Path.GetFileNameWithoutExtension(fullFileName), 
								Guid.NewGuid().ToString().Substring(0, 5), Path.GetExtension(fullFileName)));
						}

						oob.Url = string.Format("http://{0}:{1}/{2}", host, Port, fileName);
						
						iq.Type = IQType.set;
						iq.From = this.jabberManager.JabberClient.JID;
						iq.To = to;

						this.filesToPaths.Add(fileName.ToLower(), fullFileName);
						this.server.AddFileMapping(fileName, fullFileName);
						// The iq ID is stored with the transfer; the size is cast from long to
						// int.
						this.jabberManager.JabberController.AddNewOutgoingFileTransfer(this.account, 
							fileName, fullFileName, (int)new FileInfo(fullFileName).Length, iq.ID, description, to.Bare);
					}

					// Listening starts only after the mapping exists, so the first request can
					// find its file.
					if (!this.server.Listening) 
						this.server.Listen();
					this.jabberManager.JabberClient.Tracker.BeginIQ(iq, OnSetOOB, this.jabberManager.JabberClient.JID);
				}
			}
		}

		/// <summary>
		/// Drops the failed file's mapping, and stops listening when no mappings remain. The lookup
		/// is exact, so the event name must match the lower-cased key.
		/// </summary>
		private void server_OnError(object sender, HTTPServerErrorEventArgs e)
		{
			lock (this.listLocker)
			{
				if (this.filesToPaths.ContainsKey(e.FileName))
				{
					this.filesToPaths.Remove(e.FileName);
					if (this.filesToPaths.Count == 0 && this.server.Listening)
						this.server.Close();
				}
			}
		}

		#region XMPP stuff

		/// <summary>
		/// The tracker needs callbacks, but replies to these iqs need no handling.
		/// </summary>
		private void OnSetOOB(object sender, IQ iq, object data) { }

		private void OnResultOOB(object sender, IQ iq, object data) { }

		/// <summary>
		/// Claims set and result iqs in the oob namespace. Only a set with a non-empty URL leads to
		/// any action; a result is marked handled and dropped.
		/// </summary>
		private void jabberClient_OnIQ(object sender, IQ iq)
		{
			if (iq.Query == null || iq.Query.NamespaceURI != "jabber:iq:oob") return;
			if (iq.Type != IQType.set && iq.Type != IQType.result) return;

			iq.Handled = true;

			var oob = (OOB)iq.Query;
			if (!string.IsNullOrEmpty(oob.Url))
			{
				if (iq.Type == IQType.set)
				{
					// The file name is the last URL segment, unescaped and with any query removed;
					// for example, ".../my%20file.txt?v=1" becomes "my file.txt".
					var urlParts = oob.Url.Split('/');
					var fileName = Uri.UnescapeDataString(urlParts[urlParts.Length - 1]);
					if (fileName.Contains("?"))
						fileName = fileName.Substring(0, fileName.IndexOf("?", StringComparison.OrdinalIgnoreCase));

					var filesDir = this.jabberManager.JabberController.IncomingFilesDir;
					
					// Auto-accept needs both the flag and a non-empty directory. Otherwise the iq
					// travels inside the request event, so a later StartReceivingFile or
					// DeclineFile can answer it.
					if (this.jabberManager.JabberController.AutoAcceptIncomingFiles && !string.IsNullOrEmpty(filesDir))
						StartReceivingFile(fileName, Path.Combine(filesDir, fileName), iq);
					else
					{
						ContactIM contact = this.jabberManager.GetContactIM(iq.From);

						jabberManager.JabberController.OnIncomingTransferRequested(new FileTransferRequestEventArgs(
							new FileTransferInfo(
							this.account, 
							contact, 
							DateTime.Now, 
							FileTransferType.OutOfBand, 
							fileName, 
							oob.Desc, 
							iq)));
					}
				}
			}
		}

		/// <summary>
		/// Registers an incoming transfer whose worker downloads the offered URL to fileName,
		/// creating the directory if needed. It then reuses the request iq as the reply: a result
		/// on success, or a 404 item-not-found cancel error on failure or cancellation.
		/// </summary>
		public void StartReceivingFile(string originalName, string fileName, IQ iq)
		{
			// These flags are captured by the worker lambda and the WebClient callbacks, then read
			// in finally.
			bool canceledInTheMiddle = false;
			bool error = false;
			Exception exception = null;

			var oobQuery = (OOB)iq.Query;

			jabberManager.JabberController.StartIncomingFileTransfer(this.account, originalName, fileName.ToLower(), 0, iq.ID, oobQuery.Desc, iq.From.Bare, (sender2, e) =>
			{
				var worker = (BackgroundWorker)sender2;
				try
				{
					if (!Directory.Exists(Path.GetDirectoryName(fileName)))
						Directory.CreateDirectory(Path.GetDirectoryName(fileName));

					var client = new WebClient();
					var evnt = new AutoResetEvent(false);
					
					client.DownloadFileCompleted += delegate(object token, AsyncCompletedEventArgs ea)
					{
						exception = ea.Error;
						canceledInTheMiddle = ea.Cancelled;
						evnt.Set();
					};
					client.DownloadProgressChanged += delegate(object token, DownloadProgressChangedEventArgs ea)
					{
						// Cancellation is checked only when a progress event arrives.
						if (worker.CancellationPending)
						{
							client.CancelAsync();
							canceledInTheMiddle = true;
						}
						else
						{
							worker.ReportProgress(ea.ProgressPercentage, new FileTransferProgressInfo(ea.BytesReceived, ea.TotalBytesToReceive, string.Empty));
						}
					};

					client.DownloadFileAsync(new Uri(oobQuery.Url), fileName);

					evnt.WaitOne();
					// Rethrowing a download error sends control to catch, which flags it so
					// finally replies with an error.
					if (exception != null) throw exception;
					
					// The request's ID is kept, so the sender can match this reply to its offer.
					iq.To = iq.From;
					iq.From = this.jabberManager.JabberClient.JID;
					iq.Type = IQType.result;

					this.jabberManager.JabberClient.Tracker.BeginIQ(iq, OnResultOOB, this.jabberManager.JabberClient.JID);
				}
				catch (SystemException ex)
				{
					error = true;
					exception = ex;
				}
				finally
				{
					if (error || canceledInTheMiddle)
					{
						iq.To = iq.From;
						iq.From = this.jabberManager.JabberClient.JID;
						iq.Type = IQType.error;
						iq.Error.Code = 404;
						iq.Error.SetAttribute("type", "cancel");

						var element = iq.OwnerDocument.CreateElement("item-not-found", "urn:ietf:params:xml:ns:xmpp-stanzas");
						iq.Error.AppendChild(element);

						this.jabberManager.JabberClient.Tracker.BeginIQ(iq, this.OnResultOOB, this.jabberManager.JabberClient.JID);
						worker.CancelAsync();
						if (error)
						{
							worker.CancelAsync();
						}
					}
				}
			});
		}

		/// <summary>
		/// Answers an offer with a 406 modify error. The reply carries a copy of the original
		/// query, and the not-acceptable condition is appended to a cloned error element that is
		/// then set on the iq.
		/// </summary>
		public void DeclineFile(IQ iq)
		{
			iq.To = iq.From;
			iq.From = this.jabberManager.JabberClient.JID;

			var clonedQuery = (XmlNode)iq.Query.Clone();

			iq.Type = IQType.error;
			iq.Error.Code = 406;
			iq.Error.SetAttribute("type", "modify");
			var clonedError = (XmlNode)iq.Error.Clone();
			iq.Query = (XmlElement)clonedQuery;

			var element = iq.OwnerDocument.CreateElement("not-acceptable", "urn:ietf:params:xml:ns:xmpp-stanzas");
			clonedError.AppendChild(element);
			iq.Error = (Error)clonedError;

			this.jabberManager.JabberClient.Tracker.BeginIQ(iq, this.OnResultOOB, this.jabberManager.JabberClient.JID);
		}

		#endregion
	}
}
