/*
 * Sends a file to a contact in three steps: an IQ get asks the XMPP server for an upload address,
 * an HTTP PUT puts the file there, and a message hands the contact that address as an out-of-band
 * URL. SendFile starts the request, and the tracker calls OnUploadAddress with the contact, path
 * and description carried in a tuple. That callback starts an outgoing transfer whose background
 * worker runs Upload and then SendAddress. The address is only sent when no cancellation was
 * requested by the time the upload returns.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Xml;
using jabber;
using jabber.client;
using jabber.protocol;
using jabber.protocol.client;
using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using Message = jabber.protocol.client.Message;

namespace RenriVel.Protocols.Jabber
{
    /// <summary>
    /// Sends files over the IceWarp WebDAV stream: the server hands out an upload address for the
    /// file, the file is put there over HTTP, and the contact gets a message with the address
    /// (jabber:x:oob), which the OOB receiving side opens.
    /// </summary>
    class WebDAVStreamManager
    {
        /// <summary>
        /// Both the request's query and file elements use this namespace, and the answer's url
        /// elements are looked up in it too.
        /// </summary>
        const string Namespace = "http://icewarp.com/protocol/webdavstream";
        readonly JabberManager jabberManager;
        readonly IIMAccount account;

        public WebDAVStreamManager(IIMAccount account, JabberManager jabberManager)
        {
            this.account = account;
            this.jabberManager = jabberManager;
        }

        public void SendFile(JID to, string fullFileName, string description)
        {
            var client = jabberManager.JabberClient;
            var iq = new IQ(client.Document);
            iq.Type = IQType.get;
            iq.From = client.JID;
            iq.To = client.Server;
            var query = client.Document.CreateElement("query", Namespace);
            var file = (XmlElement)query.AppendChild(client.Document.CreateElement("file", Namespace));
            file.SetAttribute("name", Path.GetFileName(fullFileName));
            file.SetAttribute("size", new FileInfo(fullFileName).Length.ToString());
            file.SetAttribute("to", to.ToString());
            iq.Query = query;
            // The tuple is the callback's state: Item1 is the recipient, Item2 the full path and
            // Item3 the description, and OnUploadAddress unpacks it by position.
            client.Tracker.BeginIQ(iq, OnUploadAddress, new Tuple<JID, string, string>(to, fullFileName, description));
        }

        private void OnUploadAddress(object sender, IQ iq, object data)
        {
            // Error answers and answers without a query are dropped silently, so no transfer
            // starts and the contact gets nothing.
            if (iq.Type != IQType.result || iq.Query == null)
                return;
            var request = (Tuple<JID, string, string>)data;
            var urlElement = iq.Query["url", Namespace] ?? (iq.Query["file", Namespace]?["url", Namespace]);
            var url = urlElement != null ? urlElement.InnerText : (iq.Query["file", Namespace]?.GetAttribute("url") ?? iq.Query.GetAttribute("url"));
            if (string.IsNullOrEmpty(url))
                return;

            var fullFileName = request.Item2;
            jabberManager.JabberController.StartOutgoingFileTransfer(Path.GetFileName(fullFileName), fullFileName, (int)new FileInfo(fullFileName).Length,
                (sender2, e) =>
                {
                    var worker = (BackgroundWorker)sender2;
                    Upload(url, fullFileName, worker);
                    // Upload returns normally after aborting on cancel, so cancellation is checked
                    // again here; e.Cancel marks the worker cancelled and the address is not sent.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    SendAddress(request.Item1, url, request.Item3);
                });
        }

        private void Upload(string url, string fullFileName, BackgroundWorker worker)
        {
            var client = jabberManager.JabberClient;
            var web = (HttpWebRequest)WebRequest.Create(url);
            web.Method = "PUT";
            // The HTTP login is user@server with the same password the XMPP client uses.
            web.Credentials = new NetworkCredential(client.User + "@" + client.Server, client.Password);
            // With buffering off the file is streamed, not held in memory, which needs
            // ContentLength set before GetRequestStream is called.
            web.AllowWriteStreamBuffering = false;
            using (var input = File.OpenRead(fullFileName))
            {
                web.ContentLength = input.Length;
                using (var output = web.GetRequestStream())
                {
                    var buffer = new byte[64 * 1024];
                    long sent = 0;
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (worker.CancellationPending)
                        {
                            web.Abort();
                            return;
                        }
                        output.Write(buffer, 0, read);
                        sent += read;
                        // The percentage is computed in long from bytes sent: for a 3,000,000-byte
                        // file, 1,000,000 bytes sent gives 100,000,000 / 3,000,000 = 33.
                        worker.ReportProgress(input.Length == 0 ? 100 : (int)(sent * 100 / input.Length),
                            new FileTransferProgressInfo(sent, input.Length, string.Empty));
                    }
                }
            }
            // Reading the response completes the PUT; an HTTP error status raises WebException
            // here, inside the worker.
            using (web.GetResponse())
            {
            }
        }

        private void SendAddress(JID to, string url, string description)
        {
            var client = jabberManager.JabberClient;
            var msg = new Message(client.Document);
            msg.To = to;
            msg.From = client.JID;
            // The body also holds the address, while the jabber:x:oob element carries it with the
            // optional description.
            msg.Body = url;
            var x = (XmlElement)msg.AppendChild(client.Document.CreateElement("x", URI.XOOB));
            x.AppendChild(client.Document.CreateElement("url", URI.XOOB)).InnerText = url;
            if (!string.IsNullOrEmpty(description))
                x.AppendChild(client.Document.CreateElement("desc", URI.XOOB)).InnerText = description;
            client.Write(msg);
        }
    }
}
