/*
 * Negotiates XMPP stream-initiation file transfers over a JabberClient, both offering files and
 * answering offers. SendFile builds an SI set request, records the outgoing transfer under that
 * IQ's id in fileTransfersToIDs, and sends it. The shared OnIQ handler matches replies by that id:
 * it declines on an error, and on a result choosing bytestreams it hands the transfer to a new
 * SOCKSByteStreamsManager. Incoming SI offers are either accepted at once by StartReceivingFile or
 * raised to the file transfer manager. StartReceivingFile records the last name, path and size,
 * which the bytestream side reads when data arrives.
 */
using System;
using System.Collections.Generic;
using jabber;
using jabber.connection;
using jabber.protocol.x;
using jabber.client;
using jabber.protocol.iq;
using jabber.protocol.client;
using System.IO;
using RenriVel.IM;

namespace RenriVel.Protocols.Jabber
{
    public class SIManager
    {
        private JabberClient jabberClient;

        /// <summary>
        /// These Last* fields hold only the most recently accepted offer; SOCKSByteStreamsManager
        /// reads them when an incoming stream opens, so an accept made before that replaces the
        /// earlier values.
        /// </summary>
        private string lastOriginalName;
        private string lastFileName;
        private int lastSize;
        /// <summary>
        /// Keyed by the SI request's IQ id rather than the SI session id, so replies to an offer
        /// can be matched back to its outgoing transfer.
        /// </summary>
        private Dictionary<string, IMFileTransfer> fileTransfersToIDs;
        RenriVel.Jabber.JabberManager manager;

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

        public SIManager(JabberClient jabberClient, RenriVel.Jabber.JabberManager manager)
        {
            fileTransfersToIDs = new Dictionary<string, IMFileTransfer>();
            this.jabberClient = jabberClient;
            // Subscribed at construction, so the results of every later SendFile request can reach
            // jabberClient_OnIQ.
            this.jabberClient.OnIQ += new IQHandler(jabberClient_OnIQ);
            this.manager = manager;
        }

        public void SendFile(JID to, string fullFileName, string description)
        {
            SIIQ siIQ = new SIIQ(jabberClient.Document);
            siIQ.From = jabberClient.JID;
            siIQ.Type = IQType.set;
            SI si = siIQ.Instruction;
            si.ID = Guid.NewGuid().ToString();
            si.File.FileName = Path.GetFileName(fullFileName);
            si.File.Size = (int)new FileInfo(fullFileName).Length;
            si.File.Desc = description;

            // The transfer is registered before the request goes out, so the reply handler can
            // find it by IQ id.
            fileTransfersToIDs.Add(siIQ.ID, IMManager.Instance.FileTransferManager.AddNewOutgoingFileTransfer(Path.GetFileName(fullFileName), 
                fullFileName, (int)new FileInfo(fullFileName).Length, si.ID));            
            lastFileName = fullFileName;
            ExtendedOnlineStatus status = manager.GetItemOnlineStatus(to);
            // An offline contact, or one with no known resources, gets the request at the JID as
            // given; otherwise the request goes to a full JID built as bare/resource.
            if (status.Status == OnlineStatus.Offline || status.Resources.Count == 0)
            {
                siIQ.To = to;
                jabberClient.Tracker.BeginIQ(siIQ, new IqCB(OnSetSI), jabberClient.JID);
            }
            else
            { 
                foreach (string resource in status.Resources)
                { 
                    siIQ.To = new JID(string.Format("{0}/{1}", to.Bare, status.Resources[0]));
                    jabberClient.Tracker.BeginIQ(siIQ, new IqCB(OnSetSI), jabberClient.JID);
                }               
            }
        }

        void OnSetSI(object sender, IQ iq, object data)
        {
        }

        void jabberClient_OnIQ(object sender, IQ iq)
        {
            // IQs with ids not tracked here go on only if they carry an SI query and are a result
            // or set; tracked ids skip this filter so that error replies to them can be caught.
            if (iq.ID == null || !fileTransfersToIDs.ContainsKey(iq.ID))
            {
                if (iq.Query == null || !iq.Query.NamespaceURI.Equals("http://jabber.org/protocol/si") || (iq.Type != IQType.result && iq.Type != IQType.set))
                    return;
            }
            // An error answering one of our offers declines that outgoing transfer.
            if (iq.Error != null && fileTransfersToIDs.ContainsKey(iq.ID))
            {
                fileTransfersToIDs[iq.ID].Decline();
                return;
            }

            iq.Handled = true;

            SI si = (SI)iq.Query;

            if (iq.Type == IQType.set)
            {
                // Offers without a file name, or with size zero or less, are ignored.
                if (si.File != null && !string.IsNullOrEmpty(si.File.FileName) && si.File.Size > 0)
                {
                    // The downloads path is the default when no incoming-files directory is set.
                    string fileDir = Settings.Instance.GetValue("IncomingFilesDir", RenriVel.Utils.Utils.GetDownloadsPath());
                    string localFileName = Path.GetFileName(si.File.FileName);
                    // Auto-accept needs the setting plus a non-empty directory and file name;
                    // otherwise the original IQ is passed with the request so it can be answered
                    // later.
                    if(Settings.Instance.GetBoolValue("AutoAcceptIncomingFiles", false) && !string.IsNullOrEmpty(fileDir) && !string.IsNullOrEmpty(localFileName))
                        StartReceivingFile(si.File.FileName, Path.Combine(fileDir, localFileName), iq);
                    else
                    {
                        RenriVel.Contact.IContactIM contact = manager.GetContactIM(((jabber.protocol.Packet)iq).From);
                        IMManager.Instance.FileTransferManager.OnIncomingTransferRequested(new FileTransferRequestEventArgs(contact,
                            FileTransferType.SocksProxy, si.File.FileName, si.File.Desc, iq));
                    }
                }
            }
            else if (iq.Type == IQType.result)
            {
                // Only the first form field's value is checked; when it names SOCKS5 bytestreams,
                // a new manager sends the file to the accepting JID, using the transfer found by
                // the IQ id.
                if (si.Feature.X.GetFields().Length > 0 && si.Feature.X.GetFields()[0].Val == "http://jabber.org/protocol/bytestreams")
                {
                    SOCKSByteStreamsManager socksManager = new SOCKSByteStreamsManager(jabberClient, this);
                    socksManager.SendFile((JID)iq.From, fileTransfersToIDs[iq.ID]);
                }
            }
        }

        /// <summary>
        /// Rewrites the received SI set in place into the acceptance reply: addresses are swapped,
        /// the type becomes result, and the feature form is resubmitted choosing bytestreams.
        /// </summary>
        public void StartReceivingFile(string originalName, string fileName, IQ iq)
        {
            lastOriginalName = originalName;
                lastFileName = fileName;

                ((jabber.protocol.Packet)iq).To = ((jabber.protocol.Packet)iq).From;
                ((jabber.protocol.Packet)iq).From = jabberClient.JID;
                iq.Type = IQType.result;
                
                SI si = (SI)iq.Query;
                lastSize = si.File.Size;

                si.Feature.X.Type = XDataType.submit;

                // The first form field loses its offered options and is rebuilt with a single
                // stream-method value; a field that listed several methods ends up with one value
                // element naming bytestreams.
                si.Feature.X.GetFirstChildElement().RemoveAll();
                si.Feature.X.GetFirstChildElement().SetAttribute("var", "stream-method");
                System.Xml.XmlElement newAttr = iq.OwnerDocument.CreateElement("value");
                newAttr.InnerText = "http://jabber.org/protocol/bytestreams";
                si.Feature.X.GetFirstChildElement().AppendChild(newAttr);

                // Sent without a callback; the sender then offers stream hosts, which
                // SOCKSByteStreamsManager handles.
                jabberClient.Tracker.BeginIQ(iq, null, jabberClient.JID);
        }

        public void DeclineFile(IQ iq)
        {
        }
    }
}
