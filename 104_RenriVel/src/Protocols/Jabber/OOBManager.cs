/*
 * Offers and receives files over the XMPP out-of-band scheme ("jabber:iq:oob"). For outgoing
 * files, a local HTTP server publishes the file and a set IQ announces its URL. For incoming set
 * IQs, the file is either downloaded at once or passed on as a transfer request. SendFile
 * registers the file in filesToPaths and the server mapping, starts listening and sends the IQ.
 * When the server starts serving, server_OnSendStarted hands the transfer to the shared
 * file-transfer manager, whose worker relays the server's progress and completion events.
 * StartReceivingFile downloads on a worker and answers with a result or error IQ; DeclineFile
 * answers with a not-acceptable error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using jabber;
using jabber.client;
using jabber.connection;
using jabber.protocol.client;
using jabber.protocol.iq;
using RenriVel.IM;
using RenriVel.Jabber;
using RenriVel.Protocols.Jabber.HTTPServer;
using RenriVel.Utils;

namespace RenriVel.Protocols.Jabber
{
	public class OOBManager
	{
		#region Variables

		private readonly HTTPServer.HTTPServer server;
		/// <summary>
		/// Port the HTTP server listens on, which is also written into every URL that SendFile
		/// announces.
		/// </summary>
		private const int Port = 1536;
		private readonly JabberClient jabberClient;
		private readonly JabberManager manager;
		/// <summary>
		/// Maps the lowercased, escaped file name used in a URL to its full local path; every
		/// change to it in SendFile and server_OnError is made under listLocker.
		/// </summary>
		private readonly Dictionary<string, string> filesToPaths; 
		private readonly object listLocker;
	    
		#endregion

		#region Ctor

		public OOBManager(JabberClient jabberClient, JabberManager manager)
		{
			this.jabberClient = jabberClient;
			jabberClient.OnIQ += jabberClient_OnIQ;
			this.manager = manager;

			listLocker = new object();
			filesToPaths = new Dictionary<string, string>();
			server = new HTTPServer.HTTPServer(Port);
			server.Error += server_OnError;
			server.SendStarted += server_OnSendStarted;
		}
		
		#endregion

		#region Event Handlers

		/// <summary>
		/// Its worker body subscribes to the server's progress and completion events, filtered by
		/// file name, then blocks until completion or a cancellation sets the event.
		/// </summary>
		private void server_OnSendStarted(object sender, HTTPServerSendEventArgs e)
		{
			Exception error = null;
			// Makes this transfer's progress and completion handlers run one at a time, so a
			// cancel check and a completion signal cannot interleave.
			object callbackLocker = new object();
			IMManager.Instance.FileTransferManager.StartOutgoingFileTransfer(e.FileName, filesToPaths[e.FileName], 0,
				(sender2, ew) =>
					{
						try
						{
							var worker = (BackgroundWorker)sender2;
							var evnt = new AutoResetEvent(false);

							server.SendProgressChanged += (sender3, ep) =>
								{
									lock (callbackLocker)
									{
										if (worker.IsBusy && e.FileName == ep.FileName)
										{
											// Cancellation is only noticed when a progress event
											// arrives; otherwise progress is reported as a
											// percentage, e.g. 250 of 1000 bytes gives 25.
											if (worker.CancellationPending)
											{
												server.CancelSending(ep.FileName);
												evnt.Set();
											}
											else
												worker.ReportProgress((int)(((float)ep.Transferred) / ep.Total * 100), new FileTransferProgressInfo(ep.Transferred, ep.Total, string.Empty));
										}
									}
								};

							server.SendCompleted += (sender3, ec) =>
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

							// Keeps the worker busy until the send ends or is cancelled, so
							// worker.IsBusy stays true for the handlers above.
							evnt.WaitOne();
							if (error != null)
								throw error;
						}
						catch (SystemException ex)
						{
							error = ex;
						}
					});
		}

		/// <summary>
		/// Drops the failed file's entry; once the last one is gone the listening server is closed,
		/// and the next SendFile reopens it.
		/// </summary>
		private void server_OnError(object sender, HTTPServerErrorEventArgs e)
		{
			lock (listLocker)
			{
				if (filesToPaths.ContainsKey(e.FileName))
				{
					filesToPaths.Remove(e.FileName);
					if (filesToPaths.Count == 0 && server.Listening)
						server.Close();
				}
			}
		}

		private void OnSetOOB(object sender, IQ iq, object data)
		{}

		private void OnResultOOB(object sender, IQ iq, object data)
		{}

		#endregion

		#region Private methods

		private void jabberClient_OnIQ(object sender, IQ iq)
		{
			// Only OOB queries of type result or set are taken here; others are left for other
			// listeners, and result IQs are marked handled but not acted on.
			if (iq.Query == null || iq.Query.NamespaceURI != "jabber:iq:oob" || (iq.Type != IQType.result && iq.Type != IQType.set))
                return;

			iq.Handled = true;
			var oob = (OOB)iq.Query;
			if (string.IsNullOrEmpty(oob.Url))
				return;

			if (iq.Type == IQType.set)
			{
				string[] parts = oob.Url.Split('/');
				string fileName = Uri.UnescapeDataString(parts[parts.Length - 1]);
				if (fileName.Contains("?"))
					fileName = fileName.Substring(0, fileName.IndexOf("?", StringComparison.Ordinal));
				fileName = Path.GetFileName(fileName);

				// With auto-accept on and a non-empty directory, the download starts at once;
				// otherwise the request goes to the file-transfer manager with the IQ attached.
				string incomingFilesPath = Settings.Instance.GetValue("IncomingFilesDir", Utils.Utils.GetDownloadsPath());
				if (Settings.Instance.GetBoolValue("AutoAcceptIncomingFiles", false) && !string.IsNullOrEmpty(incomingFilesPath))
				{
					StartReceivingFile(fileName, Path.Combine(incomingFilesPath, fileName), iq);
					return;
				}

				Contact.IContactIM contact = manager.GetContactIM(iq.From);
				IMManager.Instance.FileTransferManager.OnIncomingTransferRequested(
					new FileTransferRequestEventArgs(contact,
                                            FileTransferType.OutOfBand, fileName, oob.Desc, iq));
			}
		}

		public void SendFile(JID to, string fullFileName, string description)
		{
			var iq = new OobIQ(jabberClient.Document);
			OOB oob = iq.Instruction;
			oob.Desc = description;

			// Uses the first IPv4 address of the local host; if there is none, nothing is
			// registered or sent.
			if (Dns.GetHostEntry(Dns.GetHostName()).AddressList.Length > 0)
			{
				string localIP = string.Empty;
				foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
					if (ip.AddressFamily == AddressFamily.InterNetwork)
					{
						localIP = ip.ToString();
						break;
					}
				if (localIP != string.Empty)
				{
					string fileName;

					lock (listLocker)
					{
						fileName = Uri.EscapeUriString(Path.GetFileName(fullFileName));
						// On a clash, the first five characters of a new GUID go before the
						// extension, e.g. "report.pdf" becomes "report-3f2a1.pdf", repeated until
						// the lowercased name is unused.
						while (filesToPaths.ContainsKey(fileName.ToLower()))
							fileName = Uri.EscapeUriString(string.Format("{0}-{1}{2}", Path.GetFileNameWithoutExtension(fullFileName), Guid.NewGuid().ToString().Substring(0, 5), Path.GetExtension(fullFileName)));
						oob.Url = string.Format("http://{0}:{1}/{2}", localIP, Port, fileName);
						iq.Type = IQType.set;
						iq.From = jabberClient.JID;
						iq.To = to;
						filesToPaths.Add(fileName.ToLower(), fullFileName);
						server.AddFileMapping(fileName, fullFileName);
						IMManager.Instance.FileTransferManager.AddNewOutgoingFileTransfer(fileName, fullFileName, (int)new FileInfo(fullFileName).Length, iq.ID);
					}

					if (!server.Listening)
						server.Listen();
					// The server is listening before the IQ goes out, so the peer can fetch the
					// URL as soon as it gets it.
					jabberClient.Tracker.BeginIQ(iq, OnSetOOB, jabberClient.JID);
				}
			}
		}

		/// <summary>
		/// originalName is the announced file name and fileName the local target path; the download
		/// runs on the file-transfer manager's worker.
		/// </summary>
		public void StartReceivingFile(string originalName, string fileName, IQ iq)
		{
			bool canceledInTheMiddle = false;
			bool error = false;
			Exception exception = null;
			var oobQuery = (OOB)iq.Query;

			IMManager.Instance.FileTransferManager.StartIncomingFileTransfer(originalName, fileName.ToLower(), 0, iq.ID, (sender2, e) =>
				{
					var worker = (BackgroundWorker)sender2;
					try
					{
						if (!Directory.Exists(Path.GetDirectoryName(fileName)))
							Directory.CreateDirectory(Path.GetDirectoryName(fileName));
						var client = new WebClient();
						var evnt = new AutoResetEvent(false);

						client.DownloadFileCompleted += (token, ea) =>
							{
								exception = ea.Error;
								canceledInTheMiddle = ea.Cancelled;
								evnt.Set();
							};

						client.DownloadProgressChanged += (token, ea) =>
							{
								if (worker.CancellationPending)
								{
									client.CancelAsync();
									canceledInTheMiddle = true;
									return;
								}
								
								worker.ReportProgress(ea.ProgressPercentage, new FileTransferProgressInfo(ea.BytesReceived, ea.TotalBytesToReceive, string.Empty));
							};

						client.DownloadFileAsync(new Uri(oobQuery.Url), fileName);
						// Blocks the worker until DownloadFileCompleted fires; a cancel from the
						// progress handler calls CancelAsync, which ends in that same event with
						// Cancelled set.
						evnt.WaitOne();

						if (exception != null)
							throw exception;

						// On success the received IQ is turned around into a result addressed to
						// the sender.
						iq.To = iq.From;
						iq.From = jabberClient.JID;
						iq.Type = IQType.result;
						jabberClient.Tracker.BeginIQ(iq, OnResultOOB, jabberClient.JID);
					}
					catch (SystemException ex)
					{
						error = true;
						exception = ex;
					}
					finally
					{
						// On failure or cancellation, the IQ becomes a 404 error of type cancel
						// with an item-not-found condition, and the worker is cancelled.
						if (error || canceledInTheMiddle)
						{
							iq.To = iq.From;
							iq.From = jabberClient.JID;
							iq.Type = IQType.error;
							iq.Error.Code = 404;
							((XmlElement)iq.Error).SetAttribute("type", "cancel");
							XmlElement notFound = iq.OwnerDocument.CreateElement("item-not-found", "urn:ietf:params:xml:ns:xmpp-stanzas"); 
							iq.Error.AppendChild(notFound);
							jabberClient.Tracker.BeginIQ(iq, OnResultOOB, jabberClient.JID);

							worker.CancelAsync();
							if (error)
								worker.CancelAsync();
						}
					}
				});
		}

		public void DeclineFile(IQ iq)
		{
			// Turns the request into a 406 error of type modify. The query is cloned before the
			// type change and reassigned after, so the reply carries the original OOB query with a
			// not-acceptable condition added to the error.
			iq.To = iq.From;
			iq.From = jabberClient.JID;
			XmlNode queryElement = iq.Query.Clone();
			iq.Type = IQType.error;
			iq.Error.Code = 406;
			((XmlElement)iq.Error).SetAttribute("type", "modify");
			XmlNode oldErrorElement = iq.Error.Clone();
			iq.Query = (XmlElement)queryElement;
			XmlElement notAcceptable = iq.OwnerDocument.CreateElement("not-acceptable", "urn:ietf:params:xml:ns:xmpp-stanzas");
			oldErrorElement.AppendChild(notAcceptable);
			iq.Error = (Error)oldErrorElement;
			jabberClient.Tracker.BeginIQ(iq, OnResultOOB, jabberClient.JID);
		}

		#endregion

	}
}
