/*
 * Wraps a jabber-net JabberClient for one JabberAccount. The constructor wires up the roster,
 * capabilities, disco, OOB and SI managers, and ChangeIMOnlineStatus then connects on demand.
 * Incoming stanzas arrive as library callbacks. Roster items and roster pushes keep the account's
 * first contact folder in step with the server roster. Presence stanzas update a status table
 * keyed by bare JID and raise events through the controller. vCard replies fill in contact names
 * and avatars. After authentication the own vCard is fetched, a privacy list is stored and
 * activated, and presence is sent from the privacy reply callbacks. Disconnect closes the stream
 * and blocks until the disconnect callback sets the disconnected flag and pulses
 * disconnectingLock.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;
using bedrock.net;
using bedrock.util;
using jabber;
using jabber.client;
using jabber.connection;
using jabber.protocol;
using jabber.protocol.client;
using jabber.protocol.iq;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.PrivacyList;
using RenriVel.Protocols.Properties;
using Message = jabber.protocol.client.Message;
using ChatStateType = RenriVel.IM.ChatStateType;
using Jabber_base = RenriVel.Protocols.Resources.Protocols.Jabber_base;

#endregion

namespace RenriVel.Protocols.Jabber
{
    /// <summary>
    /// Manages the Jabber connection.
    /// </summary>
    public class JabberManager : IDisposable
    {
		#region Public Events

        /// <summary>
        /// Occurs when an IM notification has been passed to a manager object.
        /// </summary>
        public event EventHandler<PresenceStatusEventArgs> PresenceChanged
        {
            // Subscribing under delegatesLock matches the raising code, which also invokes
            // presenceChanged inside that lock, so a handler cannot be added or removed while the
            // event is being raised.
            add
            {
                lock (delegatesLock)
                    presenceChanged += value;
            }
            remove
            {
                lock (delegatesLock)
                    presenceChanged -= value;
            }
        } 

        /// <summary>
        /// Occurs when an IM contact changes status.
        /// </summary>
        public event EventHandler<IMContactAndStatusEventArgs> StatusChanged
        {
            // Guarded by the same delegatesLock that HandleDisconnect and the presence handler
            // hold while invoking statusChanged.
            add
            {
                lock (delegatesLock)
                    statusChanged += value;
            }
            remove
            {
                lock (delegatesLock)
                    statusChanged -= value;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the account information.
        /// </summary>
        /// <value>The account information.</value>
        public JabberAccount Account
        {
            get { return account; }
        }

        /// <summary>
        /// Gets the underlying jabber client.
        /// </summary>
        public JabberClient JabberClient
        {
            get { return jabberClient; }
        }

        /// <summary>
        /// Gets a flag specifying whether the client is available (e.g. online).
        /// </summary>
        public bool Online
        {
            // Reflects only the library's authentication state; it is false while a connect is in
            // progress and after any disconnect.
            get { 
                return jabberClient.IsAuthenticated; 
            }
        }

        /// <summary>
        /// Gets the current personal online status.
        /// </summary>
        public ExtendedOnlineStatus Status
        {
            // While not authenticated, the stored onlineStatus is ignored and Offline with empty
            // text is reported. This means a status chosen before connecting is not echoed back
            // until the server accepts the login.
            get { 
                OnlineStatus st = Online ? onlineStatus.Status : OnlineStatus.Offline;
                string text = Online ? onlineStatus.Text : string.Empty;
                
                return new ExtendedOnlineStatus(st, text); 
            }
        }
	
		/// <summary>
		/// Gets the service which represents a root node of a hierarchy tree
		/// containing the services to which the address book user is subscribed.
		/// </summary>
		public JabberService RootServiceNode
		{
            get { return rootServiceNode; }
		}

        /// <summary>
        /// Gets the services to which the caller is subscribed.
        /// </summary>
        public List<JabberService> SubscribedServices
        {
            // Returns a new list over the dictionary values, so callers can enumerate it while
            // service registrations are added or removed.
            get { return new List<JabberService>(subscribedServices.Values); }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Delegates to Dispose(bool), which disconnects at most once per instance.
        /// </summary>
        public void Dispose()
		{
			Dispose(true);
        }

        /// <summary>
        /// Disconnects from the IM server.
        /// </summary>
        public void Disconnect()
        {
            // The entry value of disconnected is logged so that the diagnostic log shows whether a
            // wait will follow.
            LoggingHelper.AppendWithLimit(this.diagnosticLog, "JabberManager.Disconnect",
                String.Format("on entry this.disconnected={0}", disconnected));

            connecting = false;

            jabberClient.Close();

            // Blocks until jabberClient_OnDisconnect (also reached from jabberClient_OnError) sets
            // disconnected and pulses this lock. Because disconnected starts true, calling this
            // before any connection returns at once. The while loop re-checks the flag after each
            // wake-up.
            lock (disconnectingLock)
            {
                while (!disconnected)
                {
                    Monitor.Wait(disconnectingLock);
                }
            }
        }

        /// <summary>
        /// Looks the contact up by the bare JID; GetContactItemForUin creates and stores a
        /// placeholder contact when none exists, so this always yields the primary IM of a stored
        /// contact.
        /// </summary>
        public ContactIM GetContactIM(JID jid)
        {
            return GetContactItemForUin(jid.Bare).PrimaryIM;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Casts the account's controller on each access; an account whose controller does not
        /// implement IJabberInteractionController fails here with InvalidCastException.
        /// </summary>
        internal IJabberInteractionController JabberController
        {
            get { return (IJabberInteractionController)account.Controller; }
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes a new instance of the JabberManager class.
        /// </summary>
        /// <param name="account">The account information to use.</param>
        /// <param name="diagnosticLog">An optional diagnostic log.</param>
        public JabberManager(JabberAccount account, StringBuilder diagnosticLog)
        {
        	// All locks and collections are created before any handler is attached, because
        	// library callbacks read them. Each handler assumes the disco, roster and caps
        	// managers are bound to this same jabberClient stream.
        	this.account = account;
            this.diagnosticLog = diagnosticLog;
            
            jabberClient = new JabberClient();
            jabberClient.SetDiagnosticLog(diagnosticLog);

            contactsLocker = new object();
            statusesLocker = new object();
            subscribedServicesLocker = new object();
            onlineStatuses = new Dictionary<JID, ExtendedOnlineStatus>();
            vCardRequests = new List<string>();
            subscribedServices = new Dictionary<JID, JabberService>();

            // This DiscoManager instance is handed to capsManager below. A second instance
            // replaces the field further down, and that one serves FetchServices.
            discoManager = new DiscoManager();
            discoManager.Stream = jabberClient;

            
            jabberClient.AutoReconnect = 30F;

            jabberClient.AutoStartCompression = false;
            jabberClient.AutoStartTLS = true;

            jabberClient.AutoLogin = true;

            // With automatic presence off, no presence is sent on login. The first presence comes
            // from SetStatusWithNoPrivacyListHandling, reached through the vCard and privacy-list
            // replies that follow authentication.
            jabberClient.AutoPresence = false;

            // keep-alive pings are sent every x seconds
            jabberClient.KeepAlive = 30;
            jabberClient.LocalCertificate = null;

            jabberClient.PlaintextAuth = true;

            
            // get the controller's application name and strip 
            // unnecessary whitespace signs from it
            var appName = this.account.Controller.ApplicationName;
            // Builds the resource from the application name with spaces removed, plus the
            // default-format GUID string minus its first five characters (36 - 5 = 31 characters).
            // For example, the name "My App" gives "MyApp-" followed by 31 GUID characters, so
            // each manager instance has its own resource.
            jabberClient.Resource = string.Format(
                "{0}-{1}",
                appName.Replace(" ", string.Empty),
                Guid.NewGuid().ToString().Substring(5)
            );


            // assign client event handlers
            jabberClient.OnError += new bedrock.ExceptionHandler(this.jabberClient_OnError);
            // All stream events are routed to this manager's handlers. Several of them (presence,
            // roster, register replies) run on library threads and take contactsLocker or
            // statusesLocker.
            jabberClient.OnInvalidCertificate += new RemoteCertificateValidationCallback(this.jabberClient_OnInvalidCertificate);
            jabberClient.OnAuthenticate += new bedrock.ObjectHandler(this.jabberClient_OnAuthenticate);
            jabberClient.OnPresence += new jabber.client.PresenceHandler(this.jabberClient_OnPresence);
            jabberClient.OnAuthError += new jabber.protocol.ProtocolHandler(this.jabberClient_OnAuthError);
            jabberClient.OnConnect += new StanzaStreamHandler(jabberClient_OnConnect);
            jabberClient.OnDisconnect += new bedrock.ObjectHandler(this.jabberClient_OnDisconnect);
            jabberClient.OnMessage += new jabber.client.MessageHandler(this.jabberClient_OnMessage);
            jabberClient.OnWriteText += new bedrock.TextHandler(jabberClient_OnWriteText);
            jabberClient.OnReadText += new bedrock.TextHandler(jabberClient_OnReadText);
            jabberClient.OnIQ += new IQHandler(jabberClient_OnIQ);
            jabberClient.OnStreamError += new jabber.protocol.ProtocolHandler(jabberClient_OnStreamError);


            // setup a roster manager and assign event handlers to it
            this.rosterManager = new RosterManager();
            // AutoSubscribe is set on the roster manager. Roster begin, item and end callbacks
            // drive the sync with the local contact folder, and the subscription callbacks hand
            // incoming requests to the controller.
            this.rosterManager.Stream = jabberClient;
            this.rosterManager.AutoSubscribe = true;
            this.rosterManager.OnRosterBegin += new bedrock.ObjectHandler(this.rosterManager1_OnRosterBegin);
            this.rosterManager.OnRosterItem += new RosterItemHandler(this.rosterManager_OnRosterItem);
            this.rosterManager.OnRosterEnd += new bedrock.ObjectHandler(this.rosterManager_OnRosterEnd);
            this.rosterManager.OnSubscription += new global::jabber.client.SubscriptionHandler(this.rosterManager_OnSubscription);
            this.rosterManager.OnUnsubscription += new global::jabber.client.UnsubscriptionHandler(this.rosterManager_OnUnsubscription);


            //setup a capabilities manager
            this.capsManager = new CapsManager();
            // The caps manager advertises a single client identity of category "client" and type
            // "pc", named after the application. It uses the first DiscoManager to answer disco
            // queries about its node.
            this.capsManager.Stream = this.jabberClient;
            Ident clientIdentity = new Ident();
            clientIdentity.Category = "client";
            clientIdentity.Lang = "en";
            clientIdentity.Name = account.Controller.ApplicationName;
            clientIdentity.Type = "pc";
            capsManager.AddIdentity(clientIdentity);
            capsManager.Node = "http://www.chatclient.example"; 
            capsManager.DiscoManager = discoManager;

            // Advertised features cover multi-user chat, disco info and items, both out-of-band
            // data namespaces, and stream-initiation file transfer over bytestreams. These are the
            // transfer methods that oobManager and siManager handle.
            capsManager.AddFeature("http://jabber.org/protocol/muc");
            capsManager.AddFeature("http://jabber.org/protocol/disco#info");
            capsManager.AddFeature("http://jabber.org/protocol/disco#items");
            capsManager.AddFeature("jabber:iq:oob");
            capsManager.AddFeature("jabber:x:oob");
            // client support the File transfer.
            capsManager.AddFeature("http://jabber.org/protocol/si");
            capsManager.AddFeature("http://jabber.org/protocol/si/profile/file-transfer");
            capsManager.AddFeature("http://jabber.org/protocol/bytestreams");

                         
            // presence manager will take care of assiging uniqu capabilities keys to our presence
            presenceManager = new PresenceManager();
            // Linking the presence manager to capsManager lets it attach the capabilities hash to
            // outgoing presence.
            presenceManager.CapsManager = capsManager;
            presenceManager.Stream = jabberClient;



            // setup a disco manager used for service discovery (XEP-0030)
            this.discoManager = new DiscoManager();
            // This is the DiscoManager kept in the field and used by FetchServices and
            // initialFeatures_received; capsManager keeps the instance assigned earlier.
            this.discoManager.Stream = this.jabberClient;

            // Both file-transfer managers receive this manager so they can reach the client and
            // account; StartReceivingIncomingFile and DeclineIncomingFile dispatch to them.
            oobManager = new OOBManager(account, this);
            siManager = new SIManager(account, this);
        }

        /// <summary>
        /// On a stream error carrying see-other-host, the session is closed (Disconnect blocks
        /// until the disconnect callback runs) and reopened against the host named in that element.
        /// Any other stream error is left to the library's own handling.
        /// </summary>
        private void jabberClient_OnStreamError(object sender, XmlElement rp)
        {
            if (rp["see-other-host"] != null)
            {
                Disconnect();
                Connect(rp["see-other-host"].InnerText);
            }
        }

        /// <summary>
        /// Searches the first contact folder for the given uin. If nothing matches, it builds and
        /// stores a placeholder contact whose nickname, IM display name, Uin and SpecificUin are
        /// all the uin, so the result is never null. Every caller, including presence and message
        /// handlers, can therefore add contacts for previously unknown JIDs.
        /// </summary>
        private ContactItem GetContactItemForUin(string useruin)
        {
            var items = account.GetHomeSet(FolderType.Contact).First().ContactItems;
            var ci = items.FindItemsByUin(useruin).FirstOrDefault();

            if (ci == null)
            {
                var contact = new ContactComposer(
                    ContactType.Contact,
                    Gender.Unspecified,
                    DateTime.MinValue,
                    new ContactName(
                        string.Empty, string.Empty, string.Empty, string.Empty,
                        string.Empty, string.Empty, useruin, string.Empty,
                        string.Empty
                    ),
                    useruin, string.Empty, string.Empty, string.Empty,
                    null, null, null, null, null, string.Empty, string.Empty,
                    string.Empty, string.Empty, null, null, null, null, string.Empty,
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                    string.Empty, DateTime.MinValue, string.Empty, string.Empty,
                    DateTime.MinValue, DateTime.MinValue,
                    string.Empty, string.Empty, string.Empty, ContactClass.None
                );

                // The ContactIM arguments run display name, IM type, Uin, Uri, SpecificUin,
                // purpose, description and group, so the uin fills the display name and both
                // identifiers, and the IM type is guessed from the uin text.
                var im = new ContactIM(useruin, Utils.GuessIMType(useruin), useruin, string.Empty, useruin, string.Empty,
                    string.Empty, string.Empty);
                contact.InstantMessengers.Add(im);

                ci = new ContactItem(contact);
                items.Add(ci);
            }

            return ci;
        }

        /// <summary>
        /// Handles three kinds of client IQ that carry a query: the messages-namespace query
        /// reporting messages sent from another session, XEP-0199 pings, and roster pushes that
        /// remove items. IQs without a query are left alone.
        /// </summary>
        private void jabberClient_OnIQ(object sender, jabber.protocol.client.IQ iq)
        {
            if (iq.NamespaceURI == "jabber:client" && iq.Query != null)
            {
                // The query must carry both "to" and "self" attributes. Entries whose "to" equals
                // the bare JID this IQ was addressed to are skipped, and the query is marked
                // handled whether or not a message is recorded.
                if (iq.Query.NamespaceURI == "http://www.facebook.com/xmpp/messages" &&
                    iq.Query.Attributes["to"] != null && iq.Query.Attributes["self"] != null)
                {
                    if (iq.Query["body"] != null && iq.To.Bare != iq.Query.Attributes["to"].Value)
                    {
                        if (iq.Query.Attributes["self"].Value == "false")
                        {

                            // For self="false", the sent message is reported unless the previous
                            // recorded entry had Self set, the same text, and a Date less than two
                            // seconds before now. For example, "hi" with self="true" followed one
                            // second later by "hi" with self="false" reports nothing the second
                            // time.
                            if (!(
                                this.lastOwnMessageInfo != null &&
                                (DateTime.Now - this.lastOwnMessageInfo.Date) < (new TimeSpan(0, 0, 2)) &&
                                this.lastOwnMessageInfo.Text == iq.Query["body"].InnerText &&
                                this.lastOwnMessageInfo.Self))
                            {
                                ContactItem ci = GetContactItemForUin(iq.Query.Attributes["to"].Value);

                                account.OnMessageSent(new ItemWithAccountEventArgs<IIMMessage>(
                                    account, new IMMessageComposer(ci, IMType.Facebook,
                                    iq.Query.Attributes["to"].Value, IMFlags.Sent, DateTime.UtcNow, string.Empty,
                                    string.Empty, iq.Query["body"].InnerText)));
                            }
                        }

                        // Overwritten for every query that carries a body, so the duplicate check
                        // above only ever compares against the most recent entry.
                        this.lastOwnMessageInfo = new OwnMessageInfo(iq.Query["body"].InnerText,
                            iq.Query.Attributes["self"].Value != "false");
                    }

                    iq.Handled = true;
                }
                else if (iq.Query.NamespaceURI == "urn:xmpp:ping")
                {
                    // Answers a server ping with a result IQ that reuses the request ID and swaps
                    // the addresses. The IQ is marked handled before the reply is queued so that
                    // no other handler responds to it.
                    IQ reply = new IQ(jabberClient.Document);
                    reply.ID = iq.ID;
                    reply.Type = IQType.result;
                    reply.From = jabberClient.JID;
                    reply.To = iq.From;

                    XmlElement ping = jabberClient.Document.CreateElement("ping", "urn:xmpp:ping");
                    reply.AppendChild(ping);

                    iq.Handled = true;

                    jabberClient.Tracker.BeginIQ(reply, null, null);
                }
                else
                {
                    // Roster pushes are processed under contactsLocker, like roster items, and are
                    // dropped once disconnected is set, so a late push cannot repopulate a folder
                    // that HandleDisconnect has just walked.
                    lock (this.contactsLocker)
                    {
                        if (disconnected)
                        {
                            return;
                        }

                        List<ContactItem> itemsToDelete = new List<ContactItem>();

                        foreach (XmlNode node in iq.Query.ChildNodes)
                        {
                            // A node whose JID fails stringprep throws
                            // ProhibitedCharacterException when JID is read; that node is skipped
                            // and the rest of the push is still processed.
                            try
                            {
                                var item = node as Item;
                                if (item != null)
                                {
                                    if (item.NamespaceURI == "jabber:iq:roster")
                                    {
                                        if (item.JID != null && item.Subscription == Subscription.remove)
                                        {
                                            itemsToDelete.AddRange(account.GetHomeSet(FolderType.Contact).First().ContactItems.FindItemsByUin(item.JID.Bare));
                                        }
                                    }
                                }
                            }
                            catch(stringprep.steps.ProhibitedCharacterException) { }
                        }

                        // Matches are collected first and removed in one RemoveRange call after
                        // the loop, so the folder is not modified while it is being searched.
                        if (itemsToDelete.Count > 0)
                            account.GetHomeSet(FolderType.Contact).First().ContactItems.RemoveRange(itemsToDelete);
                    }
                }

            }
        }

        /// <summary>
        /// Raw incoming stream text is written to the account log with an "S: " prefix, but only
        /// when the account exposes a logging stream.
        /// </summary>
        private void jabberClient_OnReadText(object sender, string txt)
        {
            StreamWriter sw = account.LoggingStream;
            if (sw != null)
            {
                sw.WriteLine("S: " + txt);
            }
        }

        /// <summary>
        /// Outgoing text is logged with a "C: " prefix. Any chunk that contains either SASL auth or
        /// legacy iq:auth markup is replaced by a fixed placeholder, so credentials never reach the
        /// log.
        /// </summary>
        private void jabberClient_OnWriteText(object sender, string txt)
        {
            StreamWriter sw = account.LoggingStream;
            if (sw != null)
            {
                if (txt != null && (txt.Contains("<auth") || txt.Contains("jabber:iq:auth")))
                {
                    txt = "[credentials hidden]";
                }
                sw.WriteLine("C: " + txt);
            }
        }

        /// <summary>
        /// The connect attempt ends here. If the controller supplies new credentials, the session
        /// is torn down (waiting for the disconnect callback) and a fresh Connect reads the updated
        /// account credentials; otherwise the client stays as the library left it.
        /// </summary>
        private void jabberClient_OnAuthError(object sender, XmlElement rp)
        {
            connecting = false;
            if (account.Controller.ReacquireCredentials(account.Credentials, account.Configuration.ProtocolName, null, CancellationToken.None))
            {
                Disconnect();
                Connect();
            }
        }

        /// <summary>
        /// Connects to the configured host. The overload with a host argument is also used for
        /// see-other-host redirects.
        /// </summary>
        private void Connect()
        {
            Connect(account.JabberConfiguration.Host);
        }

        /// <summary>
        /// Network host and port are set first. If credentials are missing and cannot be obtained,
        /// the method returns before any connect. In that case connecting stays false, and a later
        /// ChangeIMOnlineStatus can try again.
        /// </summary>
        private void Connect(string networkHost)
        {
            jabberClient.NetworkHost = networkHost;
            jabberClient.Port = account.JabberConfiguration.Port;

            // A password is requested only for accounts marked AskForCredentials that have an
            // empty password; cancelling the prompt aborts the connect.
            if (account.AskForCredentials && string.IsNullOrEmpty(account.Credentials.Password))
            {
                if (
                    !account.Controller.ReacquireCredentials(account.Credentials, account.Configuration.ProtocolName,
                                                             null, CancellationToken.None))
                {
                    return;
                }
            }

            jabberClient.Server = account.JabberConfiguration.ServerDomain;
            jabberClient.User = account.Credentials.UserName;
            jabberClient.Password = account.Credentials.Password;
            jabberClient.SSL = account.JabberConfiguration.UseSSL;

            // For OAuth credentials, the developer key becomes the API key and the stored password
            // is sent as the access token. The same value is also assigned to Password above.
            if (account.Credentials.IsOAuth)
            {
                jabberClient.OAuthApiKey = account.Credentials.DeveloperKey;
                jabberClient.OAuthAccessToken = account.Credentials.Password;
            }

            // No connect is attempted without a server domain. connecting is set before the call
            // so that ChangeIMOnlineStatus does not start a second connect while this one is
            // pending.
            if (!string.IsNullOrEmpty(jabberClient.Server))
            {
                connecting = true;
                jabberClient.Connect();
            }
        }

        /// <summary>
        /// Monitor object shared by Disconnect (Wait) and jabberClient_OnDisconnect (Pulse).
        /// </summary>
        private object disconnectingLock = new object();

        /// <summary>
        /// Starts true so that Disconnect returns immediately when nothing has connected yet; it is
        /// cleared by jabberClient_OnConnect and set again after each disconnect.
        /// </summary>
        private bool disconnected = true;

        /// <summary>
        /// Accepts the server certificate exactly when the validation found no SSL policy errors;
        /// any chain, name or availability error rejects it.
        /// </summary>
        private bool jabberClient_OnInvalidCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// After login, the own vCard is requested with the startup flag, which leads to applying a
        /// privacy list and then sending presence. Service discovery on the server domain starts in
        /// parallel.
        /// </summary>
        private void jabberClient_OnAuthenticate(object sender)
        {
            connecting = false;

            GetOwnVCard(true);
            FetchServices();
        }

        /// <summary>
        /// The startup flag only selects the callback: ownVCard_RetrievedOnStartup applies a
        /// privacy list, while ownVCard_Retrieved re-sends presence directly. Both callbacks first
        /// update avatarHash and avatar.
        /// </summary>
        private void GetOwnVCard(bool startupRequest)
        {
            VCardIQ viq = new VCardIQ(jabberClient.Document);
            viq.From = jabberClient.JID;
            viq.Type = IQType.get;
            if (startupRequest)
            {
                jabberClient.Tracker.BeginIQ(viq, ownVCard_RetrievedOnStartup, null);
            }
            else
            {
                jabberClient.Tracker.BeginIQ(viq, ownVCard_Retrieved, null);
            }
        }

        /// <summary>
        /// Error replies leave avatarHash and avatar unchanged. A vCard without a photo clears
        /// avatarHash but keeps the previous avatar bytes, and any exception during parsing clears
        /// avatarHash.
        /// </summary>
        private void HandleOwnVCardResult(IQ iq)
        {
            if (iq.Error == null)
            {
                try
                {
                    jabber.protocol.iq.VCard vcard = (jabber.protocol.iq.VCard)iq["vCard"];

                    if (vcard != null)
                    {
                        // The vCard element is copied into a new VCard of the same document so
                        // that the typed Photo accessors are available.
                        VCard properVCard = new VCard(vcard.OwnerDocument);
                        properVCard.InnerXml = vcard.InnerXml;

                        if (properVCard.Photo != null && properVCard.Photo.Bitmap != null)
                        {
                            // The hash is the SHA-1 of the raw photo bytes and is published in
                            // presence, but only when the photo decodes to a bitmap. Raw bytes are
                            // stored below even when decoding fails.
                            avatarHash = SHA1HexaHash(properVCard.Photo.RawData);
                        }
                        else
                        {
                            avatarHash = null;
                        }

                        if (properVCard.Photo != null)
                        {
                            avatar = properVCard.Photo.RawData;
                        }
                    }
                }
                catch
                {
                    avatarHash = null;
                }
            }
        }

        /// <summary>
        /// Each byte becomes two lowercase hex digits (10 becomes "0a", 255 becomes "ff"), so a
        /// 20-byte SHA-1 digest yields a 40-character string.
        /// </summary>
        private static string HexString(IEnumerable<byte> buf)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in buf)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Computes SHA-1 over the whole buffer and returns its 40-character lowercase hex form,
        /// which is the format used both for the own presence hash and for contact avatar hashes.
        /// </summary>
        private static string SHA1HexaHash(byte[] buf)
        {
            SHA1 hash = SHA1.Create();
            byte[] sha1Hash = hash.ComputeHash(buf);

            return HexString(sha1Hash);
        }

        /// <summary>
        /// Used for avatar refreshes after login: the new avatarHash is published at once by
        /// re-sending the current status without touching privacy lists.
        /// </summary>
        private void ownVCard_Retrieved(object sender, IQ iq, object data)
        {
            HandleOwnVCardResult(iq);

            SetStatusWithNoPrivacyListHandling(onlineStatus);
        }

        /// <summary>
        /// At startup, the invisibility list is chosen when the requested status is Invisible and
        /// the primary list otherwise. Presence is then sent from the privacy IQ callbacks; a null
        /// list makes ApplyPrivacyList return without sending anything.
        /// </summary>
        private void ownVCard_RetrievedOnStartup(object sender, IQ iq, object data)
        {
            HandleOwnVCardResult(iq);

            var privacyList = onlineStatus.Status == OnlineStatus.Invisible
                ? this.account.InvisibilityPrivacyList
                : this.account.PrimaryPrivacyList;

            ApplyPrivacyList(privacyList);
        }

        private void rosterManager1_OnRosterBegin(object sender)
        {
        }

        /// <summary>
        /// Roster items are processed under contactsLocker and ignored once disconnected. Items
        /// with subscription none or remove delete the local contact and any subscribed-service
        /// entry. Other items are synchronized into the contact folder, and new JIDs without a user
        /// part are probed as gateway services first.
        /// </summary>
        private void rosterManager_OnRosterItem(object sender, Item ri)
        {
            account.RunIfOnline(new Action(delegate()
            {

                lock (this.contactsLocker)
                {
                    if (disconnected)
                    {
                        return;
                    }

                    // A subscription of none is treated like remove, so only contacts with at
                    // least a one-way subscription are kept locally.
                    if (ri.Subscription == Subscription.remove ||
                        ri.Subscription == Subscription.none)
                    {
                        List<ContactItem> itemsToDelete = new List<ContactItem>();

                        itemsToDelete.AddRange(
                            account.GetHomeSet(FolderType.Contact).First().ContactItems.FindItemsByUin(ri.JID.Bare));

                        if (itemsToDelete.Count > 0)
                            account.GetHomeSet(FolderType.Contact).First().ContactItems.RemoveRange(itemsToDelete);

                        lock (this.subscribedServicesLocker)
                        {
                            if (subscribedServices.ContainsKey(ri.JID))
                            {
                                subscribedServices.Remove(ri.JID);
                            }
                        }

                        return;
                    }

                    // The check for an existing contact has to run before
                    // SynchronizeIMContactWithLocalFolder, which creates one. A JID such as
                    // "gateway.example.org" has no user part and receives a register query, and
                    // the reply decides whether it counts as a subscribed service.
                    if(
                        (account.GetHomeSet(FolderType.Contact).First().ContactItems.FindItemsByUin(ri.JID.Bare).FirstOrDefault() == null) &&
                        ri.JID.User == null
                    ){
                        
                        RegisterIQ reg = new RegisterIQ(jabberClient.Document);
                        reg.Type = IQType.get;
                        reg.From = jabberClient.JID;
                        reg.To = ri.JID;

                        jabberClient.Tracker.BeginIQ(reg, jabberClient_OnGetRegisterInfo, null);
                    }

                    // Runs for every non-removed item, creating the contact if needed and updating
                    // its display name and group.
                    SynchronizeIMContactWithLocalFolder(ri);
                }
            }), null);                    
        }

        /// <summary>
        /// A successful register reply whose query reports Registered adds the sender to
        /// subscribedServices once; error replies and replies without a Register query are ignored.
        /// </summary>
        private void jabberClient_OnGetRegisterInfo(object sender, IQ iq, object data)
        {
            if (iq.Type != IQType.error)
            {
                Register reg = iq.Query as Register;

                if (reg == null)
                {
                    return;
                }

                if (reg.Registered)
                {
                    lock (subscribedServicesLocker)
                    {
                        if (!subscribedServices.ContainsKey(iq.From))
                        {
                            JabberService svc = new JabberService(this, iq.From);
                            subscribedServices.Add(iq.From, svc);
                        }
                    }
                }
            }   
        }

        /// <summary>
        /// Copies the roster's nickname and first group onto the local contact inside
        /// BeginUpdate/EndUpdate. Items without a JID are skipped.
        /// </summary>
        private void SynchronizeIMContactWithLocalFolder(global::jabber.protocol.iq.Item item)
        {
            if (item.JID == null)
            {
                return;
            }

            string displayName;
            if (string.IsNullOrEmpty(item.Nickname))
            {
                displayName = string.IsNullOrEmpty(item.JID.User) ? item.JID.Bare : item.JID.User;
            }
            else
            {
                displayName = item.Nickname;
            }
            string group = string.Empty;
            // Only the first roster group is mapped; a contact in several groups is filed under
            // the first one returned.
            if (item.GetGroups().Length > 0)
            {
                group = item.GetGroups()[0].GroupName;
            }


            //get contact item or add new one if not exists
            ContactItem contactItem = GetContactItemForUin(item.JID.Bare);
            contactItem.BeginUpdate();

            ContactIM im = contactItem.PrimaryIM;

            // When the name or group differs, a new ContactIM with the updated values replaces the
            // primary one; all other IM fields are carried over unchanged.
            if (im.DisplayName != displayName || im.Group != group)
            {
                contactItem.InstantMessengers.Add(new ContactIM(displayName, im.IMType, im.Uin, im.Uri, im.SpecificUin,
                    im.Purpose, im.Description, group));
                contactItem.InstantMessengers.Remove(im);
            }

            contactItem.FileAs = displayName;
            contactItem.Name = new ContactName(
                contactItem.Name.Prefix,
                contactItem.Name.FirstName,
                contactItem.Name.MiddleName,
                contactItem.Name.LastName,
                contactItem.Name.Suffix,
                displayName,
                displayName,
                contactItem.Name.Initials,
                contactItem.Name.Salutation
            );

            contactItem.EndUpdate();            
        }

        /// <summary>
        /// Deletes every contact in the first contact folder none of whose IMs has a SpecificUin
        /// present in the roster. The removals are gathered first and applied in a single
        /// RemoveRange call, and nothing is removed once disconnected is set.
        /// </summary>
        private void RemoveIMContactsNotPresentInRoster()
        {
            lock (contactsLocker)
            {
                if (disconnected)
                {
                    return;
                }

                List<ContactItem> items = new List<ContactItem>();

                foreach (ContactItem item in this
                    .account.GetHomeSet(FolderType.Contact).First().ContactItems)
                {
                    if (!item.InstantMessengers.Any(im => rosterManager.Contains(new JID(im.SpecificUin))))
                    {
                        items.Add(item);
                    }
                }

                if (items.Count > 0)
                    account.GetHomeSet(FolderType.Contact).First().ContactItems.RemoveRange(items);
            }
        }

        /// <summary>
        /// The only place disconnected is cleared; roster, presence and IQ handlers check it to
        /// ignore stanzas after teardown.
        /// </summary>
        private void jabberClient_OnConnect(object sender, StanzaStream stream)
        {
            disconnected = false;
        }

        /// <summary>
        /// Once the full roster has arrived, local contacts missing from it are pruned, so contacts
        /// deleted on the server while offline disappear.
        /// </summary>
        private void rosterManager_OnRosterEnd(object sender)
        {
            this.account.RunIfOnline(new Action(delegate()
            {
                RemoveIMContactsNotPresentInRoster();
            }), null);
        }

        /// <summary>
        /// Under contactsLocker, each contact with an IM has its status entry removed, and a
        /// statusChanged event with Unknown is queued for it through the controller. The remaining
        /// status entries, pending vCard requests and subscribed services are then cleared, and
        /// presenceChanged with Offline is queued last.
        /// </summary>
        private void HandleDisconnect()
        {
            lock (contactsLocker)
            {
                connecting = false;

                rootServiceNode = null;

                foreach (ContactItem imContact in account.GetHomeSet(FolderType.Contact).First().ContactItems)
                {
                    ContactIM cim = imContact.InstantMessengers.FirstOrDefault();

                    if (cim != null)
                    {
                        lock (statusesLocker)
                        {
                            onlineStatuses.Remove(cim.Uin);
                        }

                        // Each queued delegate captures its own local variable, so every event
                        // names the contact it was created for.
                        ContactItem contactCopy = imContact;
                        JabberController.SafeBeginInvoke(new Action(delegate
                        {
                            lock (delegatesLock)
                            {
                                if (statusChanged != null)
                                {
                                    statusChanged(this,
                                        new IMContactAndStatusEventArgs(account, contactCopy,
                                            new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty)));
                                }
                            }
                        }));
                    }
                }

                // Clears everything, including entries not tied to a contact in the folder, so a
                // reconnect starts from an empty table.
                lock (statusesLocker)
                {
                    onlineStatuses.Clear();
                    vCardRequests.Clear();
                    subscribedServices.Clear();
                }
            }

            // Queued after the per-contact Unknown events, so listeners see contacts reset before
            // the own status turns Offline.
            JabberController.SafeBeginInvoke(new Action(delegate()
            {
                lock (delegatesLock)
                {
                    if (presenceChanged != null)
                    {
                        presenceChanged(this, new PresenceStatusEventArgs(new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty)));
                    }
                }
            }));            
        }

        /// <summary>
        /// Reached from the library's disconnect event and also directly from jabberClient_OnError,
        /// so it may run more than once per session.
        /// </summary>
        private void jabberClient_OnDisconnect(object sender)
        {
            LoggingHelper.AppendWithLimit(this.diagnosticLog, "jabberClient_OnDisconnect",
                String.Format("on entry this.disconnected={0}", disconnected));
            // A second disconnect while already disconnected records the current stack trace in
            // the diagnostic log.
            if (disconnected)
            {
                LoggingHelper.AppendWithLimit(this.diagnosticLog, "jabberClient_OnDisconnect",
                    Environment.StackTrace);
            }

            // The flag is set and the waiter pulsed in finally, so a Disconnect call blocked in
            // Monitor.Wait is released even if HandleDisconnect throws.
            lock (disconnectingLock)
            {
                try
                {
                    HandleDisconnect();
                }
                finally
                {
                    disconnected = true;
                    Monitor.Pulse(disconnectingLock);
                }
            }
        }

        /// <summary>
        /// Logs the error first. If the log stream is already disposed, the ObjectDisposedException
        /// is enriched and rethrown, and the rest of the handler is skipped. Otherwise the error is
        /// reported to the account's worker status, and the disconnect path runs directly.
        /// </summary>
        private void jabberClient_OnError(object sender, Exception ex)
        {
            StreamWriter log = account.LoggingStream;
            if (log != null)
            {
                //try to handle timing issues in Dispose
                String tstamp = String.Format("{0:dd.MM.yyyy hh:mm:ss.ffffff}", DateTime.UtcNow);
                try
                {
                    log.WriteLine("OnError: " + ex);
                }
                catch (ObjectDisposedException ode)
                {
                    // The original error text, a UTC timestamp (12-hour format, microseconds) and
                    // a copy of the diagnostic log are attached to the exception's Data. The log
                    // is then emptied under its own lock.
                    ode.Data["JabberManager.OriginalException"] = (((ex != null) ? ex.ToString() : null));
                    ode.Data["DisposedExceptionTimeStamp"] = tstamp;

                    if (this.diagnosticLog != null && this.diagnosticLog.Length > 0)
                    {
                        ode.Data["DiagnosticLog"] = (this.diagnosticLog.ToString());
                        lock (this.diagnosticLog)
                        {
                            this.diagnosticLog.Remove(0, this.diagnosticLog.Length);
                        }
                    }

                    throw;
                }
            }

            connecting = false;

            Exception myEx;

            // IO and socket failures are reported as a ConnectionException carrying the message;
            // all other errors become an OperationException that wraps the original.
            if (ex is IOException || ex is AsyncSocketConnectionException || ex is System.Net.Sockets.SocketException)
            {
                myEx = new ConnectionException(account, string.Empty, ex.Message);
            }
            else
            {
                myEx = new OperationException(account, ex.Message, ex);
            }

            account.WorkerStatus.ReportException(myEx);

            // Calling the disconnect handler here resets cached state and sets disconnected, so a
            // blocked Disconnect caller is released.
            jabberClient_OnDisconnect(sender);
        }

        /// <summary>
        /// Incoming subscription requests build a ContactIM from the sender's bare JID and pass it,
        /// together with the roster manager and the presence, to the controller. Nothing happens
        /// while disconnected or when the sender is missing.
        /// </summary>
        private void rosterManager_OnSubscription(RosterManager manager, Item ri, Presence pres)
        {
            if (disconnected)
            {
                return;
            }

            if (pres.From != null)
            {
                string uin = pres.From.Bare;
                ContactIM im = new ContactIM(uin, Utils.GuessIMType(uin), uin, string.Empty, uin, string.Empty, string.Empty, string.Empty);

                JabberController.AddContactAndShow(im, account, manager, pres);
            }
        }

        /// <summary>
        /// Marks the sender as Blocked in the status table. A sender not seen before gets a new
        /// entry with its resource; an existing entry is updated in place, and chat-state changes
        /// for it are raised against the sender's contact.
        /// </summary>
        private void rosterManager_OnUnsubscription(jabber.client.RosterManager manager, jabber.protocol.client.Presence pres, ref bool remove)
        {
            if (disconnected)
            {
                return;
            }

            lock (statusesLocker)
            {
                OnlineStatus status = OnlineStatus.Blocked;

                ExtendedOnlineStatus stInfo;
                // The table is keyed by the sender's bare JID, matching the keys used by
                // jabberClient_OnPresence and GetItemOnlineStatus.
                if (!onlineStatuses.TryGetValue(pres.From.Bare, out stInfo))
                {
                    stInfo = new ExtendedOnlineStatus(status, pres.Status, pres.AvatarHash);
                    if (!string.IsNullOrEmpty(pres.From.Resource))
                    {
                        stInfo.AddResource(pres.From.Resource);
                    }
                    onlineStatuses.Add(pres.From.Bare, stInfo);
                }
                else
                {
                    ExtendedOnlineStatus oldstatus = new ExtendedOnlineStatus(stInfo.Status, stInfo.Text, stInfo.AvatarHash,  stInfo.ChatState);

                    stInfo.Status = status;
                    stInfo.Text = pres.Status;
                    stInfo.AvatarHash = pres.AvatarHash;

                    ContactItem item = GetContactItemForUin(pres.From.Bare); 

                    if (!string.IsNullOrEmpty((string)pres.From) && item != null)
                    {
                        if (status == OnlineStatus.Offline)
                        {
                            // A user has been logged off in one of users resources
                            stInfo.RemoveResource(pres.From.Resource);
                            stInfo.ChatState = ChatStateType.gone;

                            account.OnChatStateChanged(new IMChatStateChangedEventArgs(
                                account, item, oldstatus.ChatState, stInfo.ChatState, stInfo));
                        }
                        else
                        {
                            stInfo.AddResource(pres.From.Resource);

                            // We wasn't tracking chat state yet (because all user's resource was offline) - 
                            // activate it
                            if (oldstatus.Status == OnlineStatus.Offline)
                            {
                                stInfo.ChatState = ChatStateType.active;

                                account.OnChatStateChanged(new IMChatStateChangedEventArgs(
                                    account, item, oldstatus.ChatState, stInfo.ChatState, stInfo));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each presence stanza to an OnlineStatus, stores it per bare JID, and queues
        /// statusChanged plus a notification through the controller. Error presence about the own
        /// account changes the own status instead. The first presence seen from a JID is stored
        /// silently.
        /// </summary>
        private void jabberClient_OnPresence(object sender, Presence pres)
        {
            this.account.RunIfOnline(new Action(() => {

                bool initialchange = false;

                if (disconnected) return;

                OnlineStatus status = OnlineStatus.Unknown;

                // An error presence with no sender, or from the own bare JID, is a rejection of
                // the presence just sent. It never updates a contact.
                if (pres.Error != null)
                {
                    if (
                        string.IsNullOrEmpty(pres.GetAttribute("from")) ||
                        pres.From.Bare == jabberClient.JID.Bare
                    ){
                        // When the rejected presence had show "invisible", the own status falls
                        // back to Online with the controller's default text; any other rejection
                        // goes to Offline, which disconnects.
                        if (string.Equals(pres.Show, "invisible"))
                        {
                            ChangeIMOnlineStatus(new ExtendedOnlineStatus(OnlineStatus.Online,
                                JabberController.GetDefaultIMStatusText(OnlineStatus.Online)));
                        }
                        else
                        {
                            ChangeIMOnlineStatus(new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty));
                        }

                        return;
                    }
                    else
                    {
                        // Error code 403 from a contact maps to Blocked; any other error code maps
                        // to Unknown.
                        status = pres.Error.Code == 403 ?
                            OnlineStatus.Blocked : OnlineStatus.Unknown;
                    }
                }
                else if (!pres.HasAttribute("type") || pres.Type == PresenceType.available)
                {
                    // A missing type attribute or type available is treated as available. A
                    // missing show value means Online, and an unrecognized show value also maps to
                    // Online.
                    if (pres.Show == null)
                    {
                        status = OnlineStatus.Online;
                    }
                    else
                    {
                        // The show values map as follows: away to Away, dnd to Busy, xa to
                        // NotAvailable, and chat to PhoneAvailable. This is the inverse of the
                        // mapping in SetStatusWithNoPrivacyListHandling.
                        switch (pres.Show.ToLower())
                        {
                            case "away": status = OnlineStatus.Away; break;
                            case "dnd": status = OnlineStatus.Busy; break;
                            case "xa": status = OnlineStatus.NotAvailable; break;
                            case "chat": status = OnlineStatus.PhoneAvailable; break;
                            default: status = OnlineStatus.Online; break;
                        }
                    }
                }
                else if (pres.Type == PresenceType.unsubscribed)
                {
                    status = OnlineStatus.Blocked;
                }
                else if (pres.Type == PresenceType.unavailable ||
                    pres.Type == PresenceType.error)
                {
                    status = OnlineStatus.Offline;
                }
                else if (pres.Type == PresenceType.subscribe ||
                    pres.Type == PresenceType.subscribed ||
                    pres.Type == PresenceType.unsubscribe)
                {
                    // Subscription handshakes are handled by the roster manager callbacks, so they
                    // leave the status table untouched.
                    return; //ignore
                }

                if (pres.From == null)
                {
                    return;
                }

                // Looked up, or created, before taking statusesLocker; the chat-state events
                // raised inside that lock need the contact.
                ContactItem contact = GetContactItemForUin(pres.From.Bare);

                ExtendedOnlineStatus prevStatus = null;
                lock (statusesLocker)
                {
                    ExtendedOnlineStatus stInfo;
                    // A first presence from a JID creates its entry and sets initialchange, which
                    // suppresses the statusChanged event and the notification below.
                    if (!onlineStatuses.TryGetValue(pres.From.Bare, out stInfo))
                    {
                        stInfo = new ExtendedOnlineStatus(status, pres.Status, pres.AvatarHash);
                        if (!string.IsNullOrEmpty(pres.From.Resource))
                        {
                            stInfo.AddResource(pres.From.Resource);
                        }
                        onlineStatuses.Add(pres.From.Bare, stInfo);
                        initialchange = true;
                    }
                    else
                    {
                        // The previous status, text, avatar hash and chat state are copied before
                        // the entry is overwritten; they decide later whether anything visible
                        // changed.
                        prevStatus = new ExtendedOnlineStatus(stInfo.Status, stInfo.Text, stInfo.AvatarHash, stInfo.ChatState);

                        stInfo.Status = status;
                        stInfo.Text = pres.Status;
                        stInfo.AvatarHash = pres.AvatarHash;

                        if (!string.IsNullOrEmpty(pres.From.Resource))
                        {
                            // Resource tracking only applies when the sender has a resource. Going
                            // offline removes that resource and sets the chat state to gone.
                            // Coming online adds it, and if the previous status was Offline the
                            // chat state is set to active, with an event raised in each case.
                            if (status == OnlineStatus.Offline)
                            {
                                // A user has been logged off in one of user's resources
                                stInfo.RemoveResource(pres.From.Resource);
                                stInfo.ChatState = ChatStateType.gone;

                                account.OnChatStateChanged(new IMChatStateChangedEventArgs(
                                    account, contact, prevStatus.ChatState, stInfo.ChatState, stInfo));
                            }
                            else
                            {
                                stInfo.AddResource(pres.From.Resource);

                                // We wasn't tracking chat state yet (because all user's resource was offline) - 
                                // activate it
                                if (prevStatus.Status == OnlineStatus.Offline)
                                {
                                    stInfo.ChatState = ChatStateType.active;

                                    account.OnChatStateChanged(new IMChatStateChangedEventArgs(
                                        account, contact, prevStatus.ChatState, stInfo.ChatState, stInfo));
                                }
                            }
                        }
                    }
                }

                lock (contactsLocker)
                {
                    if (disconnected)
                    {
                        return;
                    }

                    if (contact != null)
                    {
                        ContactIM im = contact.InstantMessengers.FirstOrDefault();
                        if (im != null && im.IMType != IMType.Unknown)
                        {
                            // If received presence from another reseource and searched presence is not my own,
                            // but contains different avatar, refresh it locally
                            if (pres.From.Bare != jabberClient.JID.Bare && pres.AvatarHash != contact.AvatarHash)
                            {
                                RefreshCachedProfileData(contact);

                                // If nothing changed from our perspective, wait for avatar being fetched
                                if (prevStatus != null && prevStatus.Status == status && prevStatus.Text == pres.Status)
                                {
                                    return;
                                }
                            }

                            // Both the event and the notification window are queued through the
                            // controller with the new status and empty text, and only for JIDs
                            // already in the table.
                            if (!initialchange)
                                JabberController.SafeBeginInvoke(new Action(delegate ()
                                {
                                    lock (delegatesLock)
                                    {
                                        if (statusChanged != null)
                                        {
                                            statusChanged(this,
                                                new IMContactAndStatusEventArgs(account, contact,
                                                    new ExtendedOnlineStatus(status, string.Empty)));
                                        }
                                    }

                                    if (initialchange == false) // Do not show the notification form on each stream start (on each online/offline change)
                                    {
                                        ShowStatusNotificationWindow(contact, status);
                                    }
                                }));
                        }
                    }
                }
            }), null);
        }

        /// <summary>
        /// Sends a presence of type subscribed to the contact's SpecificUin, accepting their
        /// subscription request.
        /// </summary>
        public void GrantAuthorization(ContactIM im)
        {
            Presence subscribedPresence = new Presence(jabberClient.Document);
            subscribedPresence.To = new JID(im.SpecificUin);
            subscribedPresence.Type = PresenceType.subscribed;

            jabberClient.Write(subscribedPresence);
        }

        /// <summary>
        /// Sends a presence of type subscribe to the contact's SpecificUin, asking to see their
        /// presence.
        /// </summary>
        public void RequestAuthorization(ContactIM im)
        {
            Presence subscribedPresence = new Presence(jabberClient.Document);
            subscribedPresence.To = new JID(im.SpecificUin);
            subscribedPresence.Type = PresenceType.subscribe;

            jabberClient.Write(subscribedPresence);
        }

        /// <summary>
        /// Sends a presence of type unsubscribed to the contact's SpecificUin, withdrawing their
        /// permission to see the own presence.
        /// </summary>
        public void RemoveAuthorization(ContactIM im)
        {
            Presence subscribedPresence = new Presence(jabberClient.Document);
            subscribedPresence.To = new JID(im.SpecificUin);
            subscribedPresence.Type = PresenceType.unsubscribed;

            jabberClient.Write(subscribedPresence);
        }


        /// <summary>
        /// Passes the contact and status, with empty text, to the controller's Notify; it is called
        /// from the delegate queued by jabberClient_OnPresence.
        /// </summary>
        private void ShowStatusNotificationWindow(IContact imContact, OnlineStatus status)
        {
            JabberController.Notify(
              new IMContactAndStatusEventArgs(account, imContact, new ExtendedOnlineStatus(status, string.Empty)), account);
        }

        /// <summary>
        /// Returns the stored status object itself when the JID has an entry, so changes to it such
        /// as a new ChatState are seen by later lookups. An unknown JID gets a fresh Unknown status
        /// that is not stored.
        /// </summary>
        public ExtendedOnlineStatus GetItemOnlineStatus(JID jid)
        {
            lock (statusesLocker)
            {
                if (onlineStatuses.ContainsKey(jid))
                {
                    return onlineStatuses[jid];
                }

                return new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty);
            }
        }

        /// <summary>
        /// Work is queued through the controller. A message with a body is reported as received,
        /// with IMType.Facebook, the message thread and subject, and a contact created if needed.
        /// Any chat-state difference is then applied and raised, whether or not the message had a
        /// body.
        /// </summary>
        private void jabberClient_OnMessage(object sender, Message msg)
        {
            JabberController.SafeBeginInvoke(new Action(delegate()
            {
                if (msg.From != null)
                {
                    string uin = msg.From.Bare;
                    ContactItem item = GetContactItemForUin(uin);
                    ExtendedOnlineStatus currentStatus;
                    ChatStateType chatState;

                    if (msg.Body != null)
                    {
                        // Error-type messages keep their body but are prefixed with the CantSend
                        // resource text and ": ".
                        string body = msg.Type != MessageType.error ? msg.Body :
                                string.Format("{0}: {1}", Jabber_base.CantSend, msg.Body);

                        account.OnMessageReceived(new ItemWithAccountEventArgs<IIMMessage>(account,
                            new IMMessageComposer(item, IMType.Facebook, uin,
                                IMFlags.Received, DateTime.UtcNow, msg.Thread, msg.Subject, body))
                        );
                    }

                    // A message without a chat-state element maps to none, so it counts as a
                    // change whenever the stored state is something else.
                    currentStatus = GetItemOnlineStatus(msg.From.Bare);
                    chatState = transformChatStateEnum(msg.ChatState);
               
                    if (currentStatus.ChatState != chatState)
                    {
                        ChatStateType oldchatstate = currentStatus.ChatState;

                        currentStatus.ChatState = chatState;

                        account.OnChatStateChanged(new IMChatStateChangedEventArgs(
                            account, item, oldchatstate, chatState, currentStatus));
                    }
                }            
            }));
        }

        /// <summary>
        /// Converts the library's chat-state enum to the application's enum by name; any value not
        /// listed becomes none.
        /// </summary>
        private ChatStateType transformChatStateEnum(global::jabber.protocol.client.ChatStateType chatState)
        {
            switch (chatState)
            {
                case global::jabber.protocol.client.ChatStateType.composing:
                    return ChatStateType.composing;
                case global::jabber.protocol.client.ChatStateType.active:
                    return ChatStateType.active;
                case global::jabber.protocol.client.ChatStateType.paused:
                    return ChatStateType.paused;
                case global::jabber.protocol.client.ChatStateType.inactive:
                    return ChatStateType.inactive;
                case global::jabber.protocol.client.ChatStateType.gone:
                    return ChatStateType.gone;             
                default:
                    return ChatStateType.none;       
            }
        }   
        
        /// <summary>
        /// The inverse of the conversion above, used for outgoing chat-state notifications;
        /// unlisted values become none.
        /// </summary>
        private global::jabber.protocol.client.ChatStateType transformChatStateEnum(ChatStateType chatState)
        {
            switch (chatState)
            {
                case ChatStateType.composing:
                    return global::jabber.protocol.client.ChatStateType.composing;
                case ChatStateType.active:
                    return global::jabber.protocol.client.ChatStateType.active;
                case ChatStateType.paused:
                    return global::jabber.protocol.client.ChatStateType.paused;
                case ChatStateType.inactive:
                    return global::jabber.protocol.client.ChatStateType.inactive;
                case ChatStateType.gone:
                    return global::jabber.protocol.client.ChatStateType.gone;
                default:
                    return global::jabber.protocol.client.ChatStateType.none;
            }
        }

        /// <summary>
        /// Sends a chat-type message to the message's UserUIN with the active chat state attached,
        /// which tells the peer that typing has ended.
        /// </summary>
        public void SendMessage(IIMMessage message)
        {
            Message msg = new Message(jabberClient.Document);
            msg.To = (JID)message.UserUIN;
            msg.From = jabberClient.JID;
            msg.Body = message.Message;
            msg.Type = MessageType.chat;
            msg.ChatState = global::jabber.protocol.client.ChatStateType.active;

            jabberClient.Write(msg);
        }

        /// <summary>
        /// Sends a body-less chat message that carries only the chat state, addressed to the IM's
        /// Uin rather than its SpecificUin.
        /// </summary>
        public void SendChatStateChangeNotification(ContactIM user, ChatStateType chatState)
        {
            Message msg = new Message(jabberClient.Document);
            msg.To = (JID)user.Uin;
            msg.From = jabberClient.JID;
            msg.Type = MessageType.chat;
            msg.ChatState = transformChatStateEnum(chatState);

            jabberClient.Write(msg);
        }

        /// <summary>
        /// Delegates to the SI manager with the contact's SpecificUin as the target JID.
        /// </summary>
        public void SendFile(ContactIM im, string fileName, string description)
        {
            siManager.SendFile((JID)im.SpecificUin, fileName, description);
        }


        /// <summary>
        /// Entering Invisible stores the status and applies the invisibility privacy list. Leaving
        /// Invisible stores the status and applies the primary list. In both cases presence is sent
        /// later from the privacy IQ callbacks. Any other change sends presence directly.
        /// </summary>
        private void SetStatus(ExtendedOnlineStatus newStatus)
        {
            if (newStatus.Status == OnlineStatus.Invisible)
            {
                this.onlineStatus = newStatus;
                ApplyPrivacyList(this.account.InvisibilityPrivacyList);
                return;
            }

            if (this.onlineStatus.Status == OnlineStatus.Invisible && newStatus.Status != OnlineStatus.Invisible)
            {
                this.onlineStatus = newStatus;
                ApplyPrivacyList(this.account.PrimaryPrivacyList);
                return;
            }

            this.onlineStatus = newStatus;
            SetStatusWithNoPrivacyListHandling(newStatus);
        }

        /// <summary>
        /// Sends presence for the stored onlineStatus, then requests missing contact avatars and
        /// raises presenceChanged synchronously under delegatesLock. Statuses without a case here,
        /// such as Offline, send no presence but still raise the event.
        /// </summary>
        private void SetStatusWithNoPrivacyListHandling(ExtendedOnlineStatus newStatus)
        {
            // The switch reads the stored field while the text comes from the argument. Every
            // caller either passes onlineStatus or has just assigned it, so both describe the same
            // status.
            switch (this.onlineStatus.Status)
            {
                case OnlineStatus.Online:
                    this.jabberClient.Presence(
                        PresenceType.available,
                        newStatus.Text,
                        null,
                        0,
                        this.avatarHash
                    );
                    break;
                case OnlineStatus.PhoneAvailable:
                    this.jabberClient.Presence(
                        PresenceType.available,
                        newStatus.Text,
                        "chat",
                        0,
                        this.avatarHash
                    );
                    break;
                case OnlineStatus.Away:
                    this.jabberClient.Presence(
                        PresenceType.available,
                        newStatus.Text,
                        "away",
                        0,
                        avatarHash
                    );

                    break;
                case OnlineStatus.NotAvailable:
                    this.jabberClient.Presence(
                        PresenceType.available,
                        newStatus.Text,
                        "xa",
                        0,
                        this.avatarHash
                    );

                    break;
                case OnlineStatus.Busy:
                    this.jabberClient.Presence(
                        PresenceType.available,
                        newStatus.Text,
                        "dnd",
                        0,
                        this.avatarHash
                    );

                    break;
                case OnlineStatus.Invisible:
                    this.jabberClient.Presence(
                        PresenceType.available,
                        newStatus.Text,
                        "invisible",
                        0,
                        this.avatarHash
                    );

                    break;
            }

            // Contacts whose AvatarHash is still null get a vCard request each time own presence
            // is sent.
            DownloadContactsAvatars();

            // Raised on the calling thread, unlike the statusChanged events, which are queued
            // through the controller.
            lock (delegatesLock)
            {
                if (presenceChanged != null)
                {
                    presenceChanged(this, new PresenceStatusEventArgs(onlineStatus));
                }
            }
        }

        /// <summary>
        /// Only null hashes trigger a request. vcard_Retrieved stores an empty string when there is
        /// no photo, so such contacts are not requested again.
        /// </summary>
        private void DownloadContactsAvatars()
        {
            foreach (ContactItem item in account.GetHomeSet(FolderType.Contact).First().ContactItems)
            {
                if (item.AvatarHash == null)
                {
                    RefreshCachedProfileData(item);
                }  
            }
        }

        /// <summary>
        /// Changes online status of personal account in IM system.
        /// </summary>
        public void ChangeIMOnlineStatus(ExtendedOnlineStatus newStatus)
        {
            // Offline is stored and then Disconnect blocks until teardown completes. Any other
            // status either starts a connection, with the status applied once login finishes, or
            // is applied directly when already authenticated.
            if (newStatus.Status == OnlineStatus.Offline)
            {
                onlineStatus = newStatus;
                Disconnect();
            }
            else
            {
                if (!jabberClient.IsAuthenticated)
                {
                    // While a connect is pending, the requested status is discarded rather than
                    // queued; the status stored when the connect began is the one applied.
                    if (!connecting)
                    {
                        onlineStatus = newStatus;
                        Connect();
                    }
                }
                else
                {
                    SetStatus(newStatus);
                }
            }
        }

        /// <summary>
        /// Toggles the online status for the specified service (e.g. add or remove it
        /// from the personal roster).
        /// </summary>
        /// <param name="jid">The jid of the service.</param>
        public void ToggleServiceOnlineStatus(JID jid)
        {
            // Only roster members can be toggled. A Priority "5" presence is sent: unavailable if
            // the service is currently Online, available otherwise. In both cases cached statuses
            // for JIDs hosted on that service are dropped first.
            if (!rosterManager.Contains(jid))
            {
                return;
            }

            Presence pres = new Presence(jabberClient.Document);
            pres.Priority = "5";
            pres.To = jid;

            // The decision uses the cached status, so a service with no entry (Unknown) is sent
            // available.
            if (GetItemOnlineStatus(jid).Status == OnlineStatus.Online)
            {
                pres.Type = PresenceType.unavailable;

                lock (statusesLocker)
                {
                    List<JID> keysToDelete = new List<JID>();

                    foreach (JID key in onlineStatuses.Keys)
                    {
                        if (key.Server == jid.Bare && key.Bare != jid.Bare)
                        {
                            keysToDelete.Add(key);
                        }
                    }

                    foreach (JID key in keysToDelete)
                    {
                        onlineStatuses.Remove(key);
                    }
                }
            }
            else
            {
                pres.Type = PresenceType.available;

                lock (statusesLocker)
                {
                    List<JID> keysToDelete = new List<JID>();

                    foreach (JID key in onlineStatuses.Keys)
                    {
                        if (key.Server == jid.Bare && key.Bare != jid.Bare)
                        {
                            keysToDelete.Add(key);
                        }
                    }

                    foreach (JID key in keysToDelete)
                    {
                        onlineStatuses.Remove(key);
                    }
                }
            }

            jabberClient.Write(pres);
        }

        /// <summary>
        /// Requires an authenticated session and throws OperationException otherwise. It subscribes
        /// to the contact's SpecificUin with the display name, sending no group when the group is
        /// empty.
        /// </summary>
        public void AddContact(ContactIM contactim)
        {
            if (!Online)
            {
                throw new OperationException(Jabber_base.CannotAddContact);
            }

            jabberClient.Subscribe(contactim.SpecificUin, contactim.DisplayName,
                (contactim.Group == string.Empty ? null : new string[] { contactim.Group }));
        }

        /// <summary>
        /// Requires an authenticated session and throws OperationException otherwise. The roster
        /// removal is sent to the server, and the local contact disappears when the resulting
        /// roster push arrives.
        /// </summary>
        public void RemoveContact(ContactIM contactim)
        {
            if (!Online)
            {
                throw new OperationException(Jabber_base.CannotAddContact);
            }

            jabberClient.RemoveRosterItem(contactim.SpecificUin);
        }

        /// <summary>
        /// Requires an authenticated session. It sends a roster set with the new nickname and keeps
        /// the existing groups and subscription by starting from the cached item. A JID not yet in
        /// the roster gets a new item with only JID and nickname.
        /// </summary>
        public void RenameContact(ContactIM contactim, string newName)
        {
            if (!Online)
            {
                throw new OperationException(Jabber_base.CannotAddContact);
            }

            RosterIQ iq = new RosterIQ(jabberClient.Document);
            iq.Type = IQType.set;

            Roster roster = iq.Instruction;

            if (rosterManager.Contains(new JID(contactim.SpecificUin)))
            {
                // The cached roster item is cloned (XmlNode.Clone copies deeply), so the roster
                // manager's copy stays unchanged until the server pushes the update.
                Item item = (Item)rosterManager[new JID(contactim.SpecificUin)].Clone();
                item.Nickname = newName;

                roster.AddChild(item);
            }
            else
            {
                Item item = roster.AddItem();
                item.JID = contactim.SpecificUin;
                item.Nickname = newName;
            }

            jabberClient.Write(iq);
        }

        /// <summary>
        /// Requires an authenticated session. It moves every roster item in the old group into the
        /// new group with one roster set IQ. Matching items are edited in place on the roster
        /// manager's cached elements.
        /// </summary>
        public void RenameGroup(string oldGroupName, string newGroupName)
        {
            if (!Online)
            {
                throw new OperationException(Jabber_base.CannotAddContact);
            }

            RosterIQ iq = new RosterIQ(jabberClient.Document);
            iq.Type = IQType.set;

            Roster roster = iq.Instruction;

            foreach (JID jid in rosterManager)
            {
                Item rosterItem = rosterManager[jid];

                if (rosterItem.HasGroup(oldGroupName))
                {
                    // All groups are stripped before the new one is added. An item in both
                    // "Friends" and "Work", renamed from "Work" to "Colleagues", ends up only in
                    // "Colleagues".
                    while (rosterItem.GetGroups().Length > 0)
                    {
                        rosterItem.RemoveGroup(rosterItem.GetGroups()[0].GroupName);
                    }

                    rosterItem.AddGroup(newGroupName);

                    roster.AddChild(rosterItem);
                }
            }

            jabberClient.Write(iq);        
        }

        /// <summary>
        /// Requires an authenticated session. Every member of the group loses all of its groups,
        /// not just this one, and stays in the roster ungrouped; all changes go out in one roster
        /// set IQ.
        /// </summary>
        public void RemoveGroup(string groupName)
        {
            if (!Online)
            {
                throw new OperationException(Jabber_base.CannotAddContact);
            }

            RosterIQ iq = new RosterIQ(jabberClient.Document);
            iq.Type = IQType.set;

            Roster roster = iq.Instruction;

            foreach (JID jid in rosterManager)
            {
                Item rosterItem = rosterManager[jid];

                if (rosterItem.HasGroup(groupName))
                {
                    while (rosterItem.GetGroups().Length > 0)
                    {
                        rosterItem.RemoveGroup(rosterItem.GetGroups()[0].GroupName);
                    }

                    roster.AddChild(rosterItem);
                }
            }

            jabberClient.Write(iq);     
        }

        /// <summary>
        /// Requires an authenticated session. It replaces every group of the contact with the
        /// single new group. A contact not yet in the roster is added with its SpecificUin as both
        /// JID and nickname.
        /// </summary>
        public void SetContactGroup(ContactIM contactim, string newGroupName)
        {
            if (!Online)
            {
                throw new OperationException(Jabber_base.CannotAddContact);
            }

            RosterIQ iq = new RosterIQ(jabberClient.Document);
            iq.Type = IQType.set;

            Roster roster = iq.Instruction;

            if (rosterManager.Contains(new JID(contactim.SpecificUin)))
            {
                Item item = (Item)rosterManager[new JID(contactim.SpecificUin)].Clone();

                while (item.GetGroups().Length > 0)
                {
                    item.RemoveGroup(item.GetGroups()[0].GroupName);
                }

                item.AddGroup(newGroupName);

                roster.AddChild(item);
            }
            else
            {
                Item item = roster.AddItem();
                item.JID = contactim.SpecificUin;
                item.Nickname = contactim.SpecificUin;
                item.AddGroup(newGroupName);
            }

            jabberClient.Write(iq);        
        }

        /// <summary>
        /// Start receiving the incoming file.
        /// </summary>
        public void StartReceivingIncomingFile(FileTransferType type, string originalName, string fileName, object data)
        {
            // The transfer data must be the IQ of the original offer, because each manager casts
            // it. Transfer types other than out-of-band and SI are ignored.
            switch (type)
            {
                case FileTransferType.OutOfBand:
                    oobManager.StartReceivingFile(originalName, fileName, (IQ)data);
                    break;
                case FileTransferType.SI:
                    siManager.StartReceivingFile(originalName, fileName, (IQ)data);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Passes the offer IQ to the matching manager; unrecognized transfer types do nothing.
        /// </summary>
        public void DeclineIncomingFile(FileTransferType type, object data)
        {
            switch (type)
            {
                case FileTransferType.OutOfBand:
                    oobManager.DeclineFile((IQ)data);
                    break;
                case FileTransferType.SI:
                    siManager.DeclineFile((IQ)data);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Set correct privacy rules on the server.
        /// </summary>
        /// <param name="privacyList">Specifies a privacy list to set up.</param>
        public void ApplyPrivacyList(PrivacyList privacyList)
        {
            // A null list returns without sending anything. Otherwise presence goes unavailable,
            // the list is stored on the server, and privacyListStore_Set activates it. Presence is
            // restored from privacyList_Set, or directly if storing fails.
            if (privacyList == null)
            {
                return;
            }

            // Going unavailable first means no presence is visible while the list is replaced;
            // SetStatusWithNoPrivacyListHandling brings it back later.
            jabberClient.Presence(PresenceType.unavailable, string.Empty, string.Empty, 0, this.avatarHash);

            // Send privacy request
            PrivacyIQ privIQ = new PrivacyIQ(jabberClient.Document);
            Privacy privacste = privIQ.Instruction;
            privacste.PrivacyListName = privacyList.Name;
            privIQ.From = jabberClient.JID;
            privIQ.Type = IQType.set;

            // The list-level flags act as defaults for normal messages, multi-user chat and group
            // chat.
            bool grantnormal = (privacyList.Flags & PrivacyItemFlags.GrantNormal) != 0;
            bool grantmu = (privacyList.Flags & PrivacyItemFlags.GrantMultiUser) != 0;
            bool grantgchat = (privacyList.Flags & PrivacyItemFlags.GrantGroupChat) != 0;

            foreach (RenriVel.IM.PrivacyItem item in privacyList.Items)
            {
                bool itemGrantNormal = (item.Flags & PrivacyItemFlags.GrantNormal) != 0;
                bool itemGrantMu = (item.Flags & PrivacyItemFlags.GrantMultiUser) != 0;
                bool itemGrantGchat = (item.Flags & PrivacyItemFlags.GrantGroupChat) != 0;

                // An item gets a rule only for rights where it differs from the list default. With
                // a list granting only normal and an item with no flags, the item receives a
                // single deny rule for normal.
                if (itemGrantNormal != grantnormal)
                {
                    privacste.AddPrivacyItem(
                        item.ResourceIdentifier, itemGrantNormal ? PrivacyItemAction.allow : PrivacyItemAction.deny, PrivacyItemRights.normal);
                }

                if (itemGrantMu != grantmu)
                {
                    privacste.AddPrivacyItem(
                        item.ResourceIdentifier, itemGrantMu ? PrivacyItemAction.allow : PrivacyItemAction.deny, PrivacyItemRights.multiUser);
                }

                if (itemGrantGchat != grantgchat)
                {
                    privacste.AddPrivacyItem(
                        item.ResourceIdentifier, itemGrantGchat ? PrivacyItemAction.allow : PrivacyItemAction.deny, PrivacyItemRights.groupChat);
                }
            }

            // These final rules without a resource apply the list defaults to everyone not matched
            // by an item rule above.
            privacste.AddPrivacyItem(grantnormal ? PrivacyItemAction.allow : PrivacyItemAction.deny, PrivacyItemRights.normal);
            privacste.AddPrivacyItem(grantmu ? PrivacyItemAction.allow : PrivacyItemAction.deny, PrivacyItemRights.multiUser);
            privacste.AddPrivacyItem(grantgchat ? PrivacyItemAction.allow : PrivacyItemAction.deny, PrivacyItemRights.groupChat);

            // The list is passed as state so that the reply handler knows which name to activate.
            jabberClient.Tracker.BeginIQ(privIQ, privacyListStore_Set, privacyList);
        }

        /// <summary>
        /// After the list is stored, a second set IQ makes it the active list, sent from the bare
        /// own JID. A failed store skips activation and restores presence immediately.
        /// </summary>
        private void privacyListStore_Set(object sender, IQ iq, object data)
        {
            if (iq.Error == null)
            {
                PrivacyList settedList = data as PrivacyList;

                if (settedList == null)
                {
                    return;
                }

                PrivacyIQ privIQ = new PrivacyIQ(jabberClient.Document);
                privIQ.Instruction.ActiveName = settedList.Name;
                privIQ.From = (JID)jabberClient.JID.Bare;
                privIQ.Type = IQType.set;

                jabberClient.Tracker.BeginIQ(privIQ, privacyList_Set, null);
            }
            else
            {
                // Presence is restored even when the list was rejected, so a failing privacy list
                // does not leave the account unavailable.
                SetStatusWithNoPrivacyListHandling(onlineStatus);
            }
        }

        /// <summary>
        /// Restores presence after activation, whether or not the server accepted the active-list
        /// change.
        /// </summary>
        private void privacyList_Set(object sender, IQ iq, object data)
        {
            SetStatusWithNoPrivacyListHandling(onlineStatus);
        }

        /// <summary>
        /// Asks the second DiscoManager for the features of the server domain's root node; the
        /// reply builds the service tree.
        /// </summary>
        private void FetchServices()
        {
            DiscoNode node = discoManager.GetNode(jabberClient.Server, null);
            discoManager.BeginGetFeatures(node, new DiscoNodeHandler(initialFeatures_received), null);
        }

        /// <summary>
        /// The root service is created from the server's disco node, and its children are requested
        /// right away. HandleDisconnect sets it back to null.
        /// </summary>
        private void initialFeatures_received(DiscoManager sender, DiscoNode node, object state)
        {
            rootServiceNode = new JabberService(this, discoManager, node);
            rootServiceNode.GetChildServices();
        }

        /// <summary>
        /// Re-reads the own vCard and then re-sends the current presence with the recomputed avatar
        /// hash.
        /// </summary>
        public void RefreshOwnAvatarHash()
        {
            GetOwnVCard(false);
        }

        /// <summary>
        /// At most one request per SpecificUin is in flight; the uin stays in vCardRequests until a
        /// successful reply or until HandleDisconnect clears the list. The contact is passed as
        /// state so the reply updates that exact item.
        /// </summary>
        private void RefreshCachedProfileData(ContactItem contact)
        {
            if (vCardRequests.Contains(contact.PrimaryIM.SpecificUin))
            {
                return;
            }

            VCardIQ viq = new VCardIQ(jabberClient.Document);
            viq.To = (JID)contact.PrimaryIM.SpecificUin;
            viq.Type = IQType.get;

            vCardRequests.Add(contact.PrimaryIM.SpecificUin);

            jabberClient.Tracker.BeginIQ(viq, vcard_Retrieved, contact);
        }

        /// <summary>
        /// Copies full name, nickname, birthday, organization, description and photo from the
        /// contact's vCard onto the contact inside BeginUpdate/EndUpdate. Any exception while doing
        /// so is swallowed.
        /// </summary>
        private void vcard_Retrieved(object sender, IQ iq, object data)
        {
            if (iq.Error != null)
            {
                return;
            }

            // Only successful replies remove the pending entry; an error reply returns earlier,
            // leaving the uin listed.
            vCardRequests.Remove(iq.From.Bare);

            try
            {
                jabber.protocol.iq.VCard vcard = (jabber.protocol.iq.VCard)iq["vCard"];

                if (vcard != null && iq.From != null)
                {
                    VCard properVCard = new VCard(vcard.OwnerDocument);
                    properVCard.InnerXml = vcard.InnerXml;

                    ContactItem contact = (ContactItem)data;
                    ContactIM im = contact.PrimaryIM;

                    contact.BeginUpdate();

                    // The vCard full name and nickname override the display name and nickname only
                    // when present; missing values keep the existing ones.
                    contact.Name = new ContactName(
                        contact.Name.Prefix,
                        contact.Name.FirstName,
                        contact.Name.MiddleName,
                        contact.Name.LastName,
                        contact.Name.Suffix,
                        properVCard.FullName ?? contact.Name.DisplayName,
                        properVCard.Nickname ?? contact.Name.NickName,
                        contact.Name.Initials,
                        contact.Name.Salutation
                    );

                    contact.Birthday = properVCard.Birthday;

                    if (properVCard.Organization != null)
                    {
                        contact.Organization = properVCard.Organization.OrgName ?? string.Empty;
                    }

                    contact.Description = properVCard.Description ?? string.Empty;

                    // A contact without a decodable photo gets an empty hash rather than null,
                    // which keeps DownloadContactsAvatars from requesting it again.
                    contact.AvatarHash = (properVCard.Photo != null && properVCard.Photo.Bitmap != null)
                        ? SHA1HexaHash(properVCard.Photo.RawData)
                        : string.Empty;
                    
                    if (properVCard.Photo != null && properVCard.Photo.Bitmap != null)
                    {
                        contact.Avatar = properVCard.Photo.Bitmap;
                    }
                    else
                    {
                        contact.Avatar = null;
                    }

                    contact.EndUpdate();
                }
            }
            catch
            {
                // Parsing failures leave the contact as it was, and because BeginUpdate may
                // already have run, EndUpdate is skipped in that case.
                return;
            }
        }

        #endregion

        #region private definitions of the aggregated objects, such as the jabberclient, rostermanager, etc.


        /// <summary>
        /// A jabber client instance to communicate with the jabber server. 
        /// </summary>
        private readonly JabberClient jabberClient;

        /// <summary>
        /// A diagnostic log.
        /// </summary>
        private readonly StringBuilder diagnosticLog;

        /// <summary>
        /// A jabber disco manager instance to track the service discoveries
        /// </summary>
        private readonly DiscoManager discoManager;

        /// <summary>
        /// a roster manager to manage the roster processes
        /// </summary>
        private readonly RosterManager rosterManager;

        /// <summary>
        /// a capability manager to facilitate xep-0115
        /// </summary>
        private readonly CapsManager capsManager;

        /// <summary>
        /// a manager to facilitate xep-0066
        /// </summary>
        private readonly OOBManager oobManager;

        /// <summary>
        /// Handles stream-initiation file transfers, both outgoing through SendFile and incoming
        /// offers.
        /// </summary>
        private readonly SIManager siManager;

        /// <summary>
        /// SHA-1 hex of the own vCard photo, sent with every presence; null when there is no
        /// decodable photo.
        /// </summary>
        private string avatarHash;

        #endregion

        #region Private Fields

        private readonly JabberAccount account;

        /// <summary>
        /// contactsLocker guards the contact-folder sync, and statusesLocker guards onlineStatuses
        /// (HandleDisconnect also uses it when clearing vCardRequests and subscribedServices).
        /// Register replies and roster removals use subscribedServicesLocker.
        /// </summary>
        private readonly object contactsLocker;
        private readonly object statusesLocker;
        private readonly object subscribedServicesLocker;

        /// <summary>
        /// True from just before jabberClient.Connect until authentication, an auth error, an error
        /// or a disconnect. ChangeIMOnlineStatus uses it to avoid overlapping connects.
        /// </summary>
        private bool connecting;

        private readonly PresenceManager presenceManager;
        /// <summary>
        /// The status the user last asked for; it is sent as presence once connected and reported
        /// by Status only while authenticated.
        /// </summary>
        private ExtendedOnlineStatus onlineStatus;

        private JabberService rootServiceNode;

        /// <summary>
        /// A collection of services to which the caller is subscribed.
        /// </summary>
        private readonly Dictionary<JID, JabberService> subscribedServices;

        /// <summary>
        /// Status per contact, keyed by bare JID and including tracked resources and chat state; it
        /// is emptied by HandleDisconnect.
        /// </summary>
        private readonly Dictionary<JID, ExtendedOnlineStatus> onlineStatuses;

        /// <summary>
        /// Single lock for both event backing fields, held while subscribing and while invoking
        /// handlers.
        /// </summary>
        private readonly object delegatesLock = new object();
        private EventHandler<PresenceStatusEventArgs> presenceChanged;
        private EventHandler<IMContactAndStatusEventArgs> statusChanged;

        /// <summary>
        /// SpecificUin values with a vCard request outstanding, used by RefreshCachedProfileData to
        /// avoid duplicate requests.
        /// </summary>
        private readonly List<string> vCardRequests;

        /// <summary>
        /// Raw photo bytes from the own vCard; kept even when they do not decode to a bitmap.
        /// </summary>
        private byte[] avatar;

        /// <summary>
        /// The last body and self flag recorded from the messages-namespace query, used to drop a
        /// repeat within two seconds.
        /// </summary>
        private OwnMessageInfo lastOwnMessageInfo;

        #endregion

        #region  Dispose

        /// <summary>
        /// Set after the first Dispose call so that later calls skip Disconnect.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// With disposing true, it blocks in Disconnect until the session is torn down. The flag is
        /// set in every case, so a call with disposing false also prevents later disconnects
        /// through Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.Disconnect();
                }
            }
            this.disposedValue = true;
        }

        #endregion

        /// <summary>
        /// Returns the own vCard photo bytes, or null before a vCard with a photo has been
        /// received.
        /// </summary>
        public byte[] Avatar 
        {
            get
            {
                if (avatar == null)
                {
                    return null;
                }

                return avatar;
            }
        }


    }
}
