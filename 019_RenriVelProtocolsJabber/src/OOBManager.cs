/*
 * Sends and receives files by out-of-band URL for a Jabber account. Outgoing files are published
 * by an embedded HTTP server on a fixed port and announced with a jabber:iq:oob set IQ whose URL
 * points at the machine's first IPv4 address. The server's send events then drive a progress
 * worker created by the controller. Incoming offers arrive as oob IQs or as messages with an
 * out-of-band payload; they are downloaded at once when auto-accept is on and an incoming folder
 * is set, and otherwise handed to the controller as a transfer request. Downloads run on
 * controller-created background workers that block until a WebClient finishes, and IQ offers get a
 * result or error reply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Accounts;
using RenriVel.Protocols.Common;
using Message = jabber.protocol.client.Message;

namespace RenriVel.Protocols.Jabber
{
    class OOBManager
    {
        /// <summary>
        /// Guards filesToPaths in SendFile and server_OnError, which can run on different threads.
        /// </summary>
        readonly Object listLocker;
        /// <summary>
        /// The HTTP server listens on this port, and every announced URL includes it.
        /// </summary>
        const int Port = 1536;
        readonly HTTPServer.HTTPServer server;
        /// <summary>
        /// Maps lower-cased escaped URL names to full local paths. An entry is removed when the
        /// server reports an error for it, and the server closes once the map is empty.
        /// </summary>
        readonly Dictionary<String, String> filesToPaths;
        readonly JabberManager jabberManager;
        readonly IIMAccount account;

        /// <summary>
        /// Only subscribes to events and builds the server; nothing listens until the first
        /// SendFile.
        /// </summary>
        public OOBManager(IIMAccount account, JabberManager jabberManager)
        {
            this.account = account;
            this.jabberManager = jabberManager;
            this.jabberManager.JabberClient.OnIQ += this.jabberClient_OnIQ;
            this.jabberManager.JabberClient.OnMessage += JabberClient_OnMessage;

            listLocker = new Object();
            filesToPaths = new Dictionary<string, string>();
            server = new HTTPServer.HTTPServer(Port, jabberManager.JabberController);
            server.Error += server_OnError;
            server.SendStarted += server_OnSendStarted;
        }

        /// <summary>
        /// Messages without an out-of-band payload, or with an empty URL, are ignored. The local
        /// name is the URL's last path segment, and the auto-accept rule matches jabberClient_OnIQ.
        /// </summary>
        void JabberClient_OnMessage(object sender, jabber.protocol.client.Message msg)
        {
            if (msg.XOOB != null)
            {
                var oob = msg.XOOB;
                if (!String.IsNullOrEmpty(oob.Url))
                {
                    var fileName = GetFilenameFromUrl(oob.Url);
                    var folder = jabberManager.JabberController.IncomingFilesDir;
                    if (jabberManager.JabberController.AutoAcceptIncomingFiles
                        && (!String.IsNullOrEmpty(folder)))
                    {
                        StartReceivingFile(fileName, Path.Combine(folder, fileName), msg);
                    }
                    else
                    {
                        var contact = jabberManager.GetContactIM(msg.From);
                        jabberManager.JabberController
                            .OnIncomingTransferRequested(new FileTransferRequestEventArgs(
                                new FileTransferInfo(account, contact, DateTime.Now, FileTransferType.OutOfBand, fileName, oob.Desc, msg)));
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the local path for the file the server started sending; a name missing from
        /// filesToPaths throws KeyNotFoundException. The worker body subscribes to the server's
        /// progress and completion events and blocks until this file completes or is cancelled.
        /// </summary>
        private void server_OnSendStarted(object sender, HTTPServer.HTTPServerSendEventArgs e)
        {
            Exception exception = null;
            var callbackLocker = new Object();
            jabberManager.JabberController.StartOutgoingFileTransfer(e.FileName, filesToPaths[e.FileName], 0,
                (sender2, ew) =>
                {
                    try
                    {
                        var worker = (BackgroundWorker)sender2;
                        var evnt = new AutoResetEvent(false);
                        server.SendProgressChanged += (sender3, ep) =>
                        {
                            // callbackLocker serialises progress and completion handling for this
                            // one transfer.
                            lock (callbackLocker)
                            {
                                // The server raises these events for every file it serves, so only
                                // events for this file name are acted on.
                                if (worker.IsBusy && e.FileName == ep.FileName)
                                {
                                    if (worker.CancellationPending)
                                    {
                                        // Cancellation is seen only when a progress event arrives;
                                        // it stops the server's send and releases the waiting
                                        // worker.
                                        server.CancelSending(ep.FileName);
                                        evnt.Set();
                                    }
                                    else
                                    {
                                        // Percentage of bytes sent, for example 250 of 1000 bytes
                                        // gives 25.
                                        worker.ReportProgress((int)(((Single)ep.Transferred / (Single)ep.Total) * 100f),
                                                                 new FileTransferProgressInfo(ep.Transferred, ep.Total, String.Empty));
                                    }
                                }
                            }
                        };
                        server.SendCompleted += (sender3, ec) =>
                        {
                            System.Diagnostics.Trace.WriteLine("onsendcompleted-beforelock");
                            lock (callbackLocker)
                            {
                                System.Diagnostics.Trace.WriteLine("onsendcompleted-afterlock");
                                if (worker.IsBusy && e.FileName == ec.FileName)
                                {
                                    System.Diagnostics.Trace.WriteLine("onsendcompleted-beforeset");
                                    evnt.Set();
                                }
                            }
                        };
                        // Holds the worker thread until the completion or cancellation handler
                        // sets the event.
                        evnt.WaitOne();
                        if (exception != null)
                            throw exception;
                    }
                    catch (SystemException ex)
                    {
                        exception = ex;
                    }
                });
        }

        /// <summary>
        /// Announces a local file to a contact. If the host has no IPv4 address, nothing is sent
        /// and no error is raised. While listLocker is held, it picks a free name, registers it
        /// with both the map and the server, and tells the controller about the outgoing transfer.
        /// It then starts the server if needed and sends the IQ; OnSetOOB ignores the reply.
        /// </summary>
        public void SendFile(JID to, String fullFileName, String description)
        {
            var iq = new OobIQ(jabberManager.JabberClient.Document);
            var oob = iq.Instruction;
            oob.Desc = description;
            var len = Dns.GetHostEntry(Dns.GetHostName()).AddressList.Length;
            if (len > 0)
            {
                var ip = String.Empty;
                foreach (var t in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {
                    if (t.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ip = t.ToString();
                        break;
                    }
                }
                if (ip != String.Empty)
                {
                    lock (listLocker)
                    {
                        var url = Uri.EscapeUriString(Path.GetFileName(fullFileName));
                        // Name clashes are checked case-insensitively; a taken "report.txt" is
                        // retried as "report-xxxxx.txt", with the first five characters of a new
                        // GUID, until it is unique.
                        while (filesToPaths.ContainsKey(url.ToLower()))
                        {
                            url = Uri.EscapeUriString(String.Format("{0}-{1}{2}", Path.GetFileNameWithoutExtension(fullFileName), Guid.NewGuid().ToString().Substring(0, 5),
                                                           Path.GetExtension(fullFileName)));
                        }
                        oob.Url = String.Format("http://{0}:{1}/{2}", ip, Port, url);
                        iq.Type = IQType.set;
                        iq.From = jabberManager.JabberClient.JID;
                        iq.To = to;

                        // The map key is lower-cased, while the server gets the escaped name
                        // unchanged.
                        filesToPaths.Add(url.ToLower(), fullFileName);
                        server.AddFileMapping(url, fullFileName);

                        // The file length is cast to Int32 for the controller, and the IQ's ID
                        // serves as the transfer id.
                        jabberManager.JabberController.AddNewOutgoingFileTransfer(account, url, fullFileName, (Int32)new FileInfo(fullFileName).Length, iq.ID, description, to.Bare);
                    }
                    if (!server.Listening)
                        server.Listen();
                    jabberManager.JabberClient.Tracker.BeginIQ(iq, OnSetOOB, jabberManager.JabberClient.JID);
                }
            }
        }

        /// <summary>
        /// Drops the failed file's mapping and stops the server once no files remain.
        /// </summary>
        private void server_OnError(object sender, HTTPServer.HTTPServerErrorEventArgs e)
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

        private void OnSetOOB(object sender, jabber.protocol.client.IQ iq, object data)
        {
        }

        private void OnResultOOB(object sender, jabber.protocol.client.IQ iq, object data)
        {
        }

        string GetFilenameFromUrl(String url)
        {
            var urlParts = url.Split('/');
            var fileName = Uri.UnescapeDataString(urlParts[urlParts.Length - 1]);
            if (fileName.Contains("?"))
                fileName = fileName.Substring(0, fileName.IndexOf("?", StringComparison.Ordinal));
            return Path.GetFileName(fileName);
        }
        /// <summary>
        /// Takes every oob 'set' or 'result' IQ and marks it handled. Results are only consumed; a
        /// set with a non-empty URL starts an automatic download or raises a transfer request, as
        /// messages do.
        /// </summary>
        private void jabberClient_OnIQ(object sender, jabber.protocol.client.IQ iq)
        {
            if (iq.Query != null && iq.Query.NamespaceURI == "jabber:iq:oob" &&
                (iq.Type == IQType.result || iq.Type == IQType.set))
            {
                iq.Handled = true;
                var oob = (OOB)iq.Query;
                if (!String.IsNullOrEmpty(oob.Url))
                {
                    if (iq.Type == IQType.set)
                    {
                        var fileName = GetFilenameFromUrl(oob.Url);
                        var folder = jabberManager.JabberController.IncomingFilesDir;
                        if (jabberManager.JabberController.AutoAcceptIncomingFiles
                            && (!String.IsNullOrEmpty(folder)))
                        {
                            StartReceivingFile(fileName, Path.Combine(folder, fileName), iq);
                        }
                        else
                        {
                            var contact = jabberManager.GetContactIM(iq.From);
                            jabberManager.JabberController
                                .OnIncomingTransferRequested(new FileTransferRequestEventArgs(
                                    new FileTransferInfo(account, contact, DateTime.Now, FileTransferType.OutOfBand, fileName, oob.Desc, iq)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Downloads an offer that came as an IQ and answers the sender. The controller gets the
        /// lower-cased target path and the IQ's ID. The worker body creates the target directory,
        /// starts an asynchronous WebClient download and blocks until it completes. On success the
        /// same IQ is sent back as a result.
        /// </summary>
        public void StartReceivingFile(String originalName, String fileName, jabber.protocol.client.IQ iq)
        {
            var canceledInTheMiddle = false;
            var error = false;
            Exception exception = null;
            var oobQuery = (OOB) iq.Query;
            jabberManager.JabberController.StartIncomingFileTransfer(account, originalName, fileName.ToLower(), 0, iq.ID, oobQuery.Desc, iq.From.Bare,
                (sender2, e) =>
                {
                    var worker = (BackgroundWorker)sender2;

                    try
                    {
                        var directory = Path.GetDirectoryName(fileName);
                        if (!Directory.Exists(directory))
                            Directory.CreateDirectory(directory);

                        var client = new WebClient();
                        var evnt = new AutoResetEvent(false);
                        client.DownloadFileCompleted += (token, ea) =>
                        {
                            // Copies the download error and cancelled flag so the waiting worker
                            // can act on them after the event is set.
                            exception = ea.Error;
                            canceledInTheMiddle = ea.Cancelled;
                            evnt.Set();
                        };
                        client.DownloadProgressChanged += (token, ea) =>
                        {
                            // Cancellation is checked only when a progress event fires.
                            if (worker.CancellationPending)
                            {
                                client.CancelAsync();
                                canceledInTheMiddle = true;
                            }
                            else
                            {
                                worker.ReportProgress(ea.ProgressPercentage, new FileTransferProgressInfo(ea.BytesReceived, ea.TotalBytesToReceive, String.Empty));
                            }
                        };
                        client.DownloadFileAsync(new Uri(oobQuery.Url), fileName);

                        evnt.WaitOne();

                        if (exception != null)
                            throw exception;

                        // Swaps the addresses so the reply goes back to the entity that offered
                        // the file.
                        iq.To = iq.From;
                        iq.From = jabberManager.JabberClient.JID;
                        iq.Type = IQType.result;
                        jabberManager.JabberClient.Tracker.BeginIQ(iq, OnResultOOB, jabberManager.JabberClient.JID);
                    }
                    catch (SystemException ex)
                    {
                        error = true;
                        exception = ex;
                    }
                    finally
                    {
                        // On failure or cancellation the sender gets a 404 error of type cancel
                        // with an item-not-found condition. Then the caught exception is rethrown
                        // so the worker ends in error, or the worker is cancelled.
                        if (error || canceledInTheMiddle)
                        {
                            iq.To = iq.From;
                            iq.From = jabberManager.JabberClient.JID;
                            iq.Type = IQType.error;
                            iq.Error.Code = 404;
                            iq.Error.SetAttribute("type", "cancel");
                            var error1 = iq.OwnerDocument.CreateElement("item-not-found", "urn:ietf:params:xml:ns:xmpp-stanzas");
                            iq.Error.AppendChild(error1);
                            jabberManager.JabberClient.Tracker.BeginIQ(iq, OnResultOOB, jabberManager.JabberClient.JID);
                            if (error)
                                throw exception;
                            else
                                worker.CancelAsync();
                        }
                    }
                });
        }

        /// <summary>
        /// Variant for offers carried in messages. A new GUID stands in for the transfer id because
        /// a message has no IQ id, and the sender gets no reply. Download errors are rethrown to
        /// the worker.
        /// </summary>
        public void StartReceivingFile(String originalName, String fileName, Message msg)
        {
            var canceledInTheMiddle = false;
            Exception exception = null;
            var oob = msg.XOOB;
            jabberManager.JabberController.StartIncomingFileTransfer(account, originalName, fileName.ToLower(), 0, Guid.NewGuid().ToString(), oob.Desc, msg.From.Bare,
                (sender2, e) =>
                {
                    var worker = (BackgroundWorker)sender2;

                    try
                    {
                        var directory = Path.GetDirectoryName(fileName);
                        if (!Directory.Exists(directory))
                            Directory.CreateDirectory(directory);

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
                            }
                            else
                            {
                                try
                                {
                                    // An InvalidOperationException from ReportProgress is
                                    // swallowed so it cannot escape the WebClient progress
                                    // callback.
                                    worker.ReportProgress(ea.ProgressPercentage, new FileTransferProgressInfo(ea.BytesReceived, ea.TotalBytesToReceive, String.Empty));
                                }
                                catch (InvalidOperationException)
                                {
                                }
                            }
                        };
                        client.DownloadFileAsync(new Uri(oob.Url), fileName);

                        evnt.WaitOne();

                        if (exception != null)
                            throw exception;
                    }
                    finally
                    {
                        if (canceledInTheMiddle)
                            worker.CancelAsync();
                    }
                });
        }

        /// <summary>
        /// Rejects an IQ offer with a 406 error of type modify and a not-acceptable condition. The
        /// query is cloned before the type change and reattached afterwards. The error element is
        /// cloned, given the condition child and set back, so the reply carries both the original
        /// query and the error.
        /// </summary>
        public void DeclineFile(jabber.protocol.client.IQ iq)
        {
            iq.To = iq.From;
            iq.From = jabberManager.JabberClient.JID;
            var query = iq.Query.Clone();
            iq.Type = IQType.error;
            iq.Error.Code = 406;
            iq.Error.SetAttribute("type", "modify");
            var error = iq.Error.Clone();
            iq.Query = (XmlElement)query;
            var noAccept = iq.OwnerDocument.CreateElement("not-acceptable", "urn:ietf:params:xml:ns:xmpp-stanzas");
            error.AppendChild(noAccept);
            iq.Error = (Error)error;
            jabberManager.JabberClient.Tracker.BeginIQ(iq, OnResultOOB, jabberManager.JabberClient.JID);
        }
    }
}
