/*
 * Connects one Jabber account to its server through a single JabberClient and mirrors the
 * account's roster, presences, chat states and messages into the account's first Chat home-set
 * folder. Status requests enter through ChangeIMOnlineStatus. Offline disconnects. When the client
 * is not authenticated and no connect is under way, the requested status is stored and Connect
 * runs. Once authentication succeeds, the chain GetOwnVCard, ownVCard_RetrievedOnStartup,
 * ApplyPrivacyList, privacyListStore_Set and privacyList_Set ends by sending the stored status as
 * presence. The roster, IQ and presence handlers share the onlineStatuses cache and the contact
 * folder under contactsLocker and statusesLocker, and they stop working once the disconnected flag
 * is set. Disconnect closes the client and blocks until jabberClient_OnDisconnect sets that flag
 * and pulses disconnectingLock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;
using bedrock;
using bedrock.net;
using bedrock.util;
using jabber;
using jabber.client;
using jabber.connection;
using jabber.protocol;
using jabber.protocol.client;
using jabber.protocol.iq;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Jabber.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.PrivacyList;
using ChatStateType = RenriVel.IM.ChatStateType;
using Message = jabber.protocol.client.Message;

namespace RenriVel.Protocols.Jabber
{
    /// <summary>
    /// Keeps track of a Jabber accounts IM status and communication with the server
    /// </summary>
    public class JabberManager : IDisposable
    {
        #region Private members
        /// <summary>
        /// Supplies the configuration, credentials, logging stream, UI controller, privacy lists
        /// and home folders that every handler below reads.
        /// </summary>
        private readonly JabberAccount account;
		/// <summary>
		/// Guards adding, removing and raising presenceChanged and statusChanged, so a handler list
		/// is never changed while it is being invoked.
		/// </summary>
		private object delegatesLock = new object();
		/// <summary>
		/// Serializes changes to the Chat folder's contacts made by the roster, IQ and presence
		/// handlers and by HandleDisconnect, each of which rechecks disconnected inside it.
		/// </summary>
		private readonly object contactsLocker;
		/// <summary>
		/// Guards onlineStatuses against concurrent presence handling, status lookups and cleanup.
		/// </summary>
		private readonly object statusesLocker;
		/// <summary>
		/// Guards subscribedServices while roster items and register replies add or remove entries.
		/// </summary>
		private readonly object subscribedServicesLocker;
		/// <summary>
		/// The one connection; the roster, caps, presence and disco managers all use it as their
		/// Stream, and every stanza is written through it.
		/// </summary>
		private readonly jabber.client.JabberClient jabberClient;
		/// <summary>
		/// Shared log text, handed to the client, appended to on Disconnect and
		/// jabberClient_OnDisconnect, and copied into exception data in jabberClient_OnError.
		/// </summary>
		private readonly StringBuilder diagnosticLog;
        private readonly DiscoManager discoManager;
		private readonly RosterManager rosterManager;
		private readonly CapsManager capsManager;
		private readonly OOBManager oobManager;
		private readonly SIManager siManager;
		private readonly WebDAVStreamManager webDAVStreamManager;
		/// <summary>
		/// Lowercase hex SHA-1 of our own vCard photo, attached to every presence we send; null
		/// when the photo has no decodable bitmap or the vCard could not be read.
		/// </summary>
		private string avatarHash;
		/// <summary>
		/// True from the moment Connect calls jabberClient.Connect until authentication, an auth
		/// error, a client error or a disconnect; ChangeIMOnlineStatus checks it so that no second
		/// connect is started.
		/// </summary>
		private bool connecting;
		private readonly PresenceManager presenceManager;
		/// <summary>
		/// The status the user last asked for. It is kept while offline, so that the privacy-list
		/// and presence steps after authentication can apply it.
		/// </summary>
		private ExtendedOnlineStatus onlineStatus;
        /// <summary>
        /// Set when the server's disco features arrive and cleared by HandleDisconnect; SendFile
        /// inspects its features.
        /// </summary>
        private JabberService rootServiceNode;
        /// <summary>
        /// Services whose register query answered Registered, keyed by the service JID.
        /// </summary>
        private readonly Dictionary<JID, JabberService> subscribedServices;
        /// <summary>
        /// Last known status per bare JID; entries are live objects that handlers update in place.
        /// </summary>
        private readonly Dictionary<JID, ExtendedOnlineStatus> onlineStatuses;
		/// <summary>
		/// Bare JIDs with a vCard request in flight, so RefreshCachedProfileData sends at most one
		/// request per contact until the reply removes the entry.
		/// </summary>
		private readonly List<string> vCardRequests;
		private byte[] avatar;
		/// <summary>
		/// Monitor object that Disconnect waits on and jabberClient_OnDisconnect pulses.
		/// </summary>
		private readonly object disconnectingLock = new object();
		/// <summary>
		/// Starts true, becomes false in jabberClient_OnConnect and true again when disconnect
		/// handling finishes; most handlers return early while it is true.
		/// </summary>
		private bool disconnected = true;
		/// <summary>
		/// Body text and self flag of the last vendor-namespace message IQ, compared against the
		/// next one to drop a repeat that arrives within 2 seconds.
		/// </summary>
		private OwnMessageInfo lastOwnMessageInfo;
		#endregion

		#region Public properties
		/// <summary>
		/// The jabber account associated with this object
		/// </summary>
		public JabberAccount Account
		{
			get { return account; }
		}

		/// <summary>
		/// The Jabber client object used to communicate with the Jabber server
		/// </summary>
		public JabberClient JabberClient
		{
			get { return jabberClient; }
        }

        /// <summary>
        /// The status of the account
        /// </summary>
        public ExtendedOnlineStatus Status
        {
            // Reports Offline with empty text whenever the client is not authenticated, whatever
            // status was requested; a new instance is built on each read.
            get { return new ExtendedOnlineStatus(Online ? onlineStatus.Status : OnlineStatus.Offline, Online ? onlineStatus.Text : string.Empty); }
        }

		/// <summary>
		/// A root service node for the jabber server. Can browse the available services and its features.
		/// </summary>
		public JabberService RootServiceNode
		{
			get { return rootServiceNode; }
		}
		/// <summary>
		/// A list of subscribed IM services
		/// </summary>
		public List<JabberService> SubscribedServices
		{
			// Returns a copy of the values, so callers can enumerate it while handlers change the
			// dictionary.
			get { return new List<JabberService>(subscribedServices.Values); }
		}
		#endregion

		#region Public events

		/// <summary>
		/// Raised with our own status after presence is sent, and with Offline after disconnect
		/// handling.
		/// </summary>
		private event EventHandler<PresenceStatusEventArgs> presenceChanged;
		/// <summary>
		/// Raised when a presence status changes
		/// </summary>
		public event EventHandler<PresenceStatusEventArgs> PresenceChanged
		{
			// Explicit accessors take delegatesLock, the same lock held while the event is raised.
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
		/// Raised per contact with Unknown when the connection drops, and on each status change
		/// after a contact's first presence.
		/// </summary>
		private event EventHandler<IMContactAndStatusEventArgs> statusChanged;
		/// <summary>
		/// Raised when someone on the roster has his status changed
		/// </summary>
		public event EventHandler<IMContactAndStatusEventArgs> StatusChanged
		{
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

		#region Public properties
		/// <summary>
		/// Information whether we are logged onto the server
		/// </summary>
		public bool Online
		{
			// True only after authentication succeeds; a connected but unauthenticated client
			// reports false.
			get { return jabberClient.IsAuthenticated; }
		}

		/// <summary>
		/// Own avatar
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

		//The interface that handles special UI events
		internal IJabberInteractionController JabberController
		{
			// The cast throws InvalidCastException if the account's controller does not implement
			// IJabberInteractionController.
			get { return (IJabberInteractionController)account.Controller; }
        }
		#endregion

		#region Constructor

		//handles communication with a jabber server
		public JabberManager(JabberAccount account, StringBuilder diagnosticLog)
		{
			// Everything is wired here once; the client is reused across connects, and Connect
			// only refreshes host, port, server, credential and SSL before each attempt.
			this.account = account;
			this.diagnosticLog = diagnosticLog;

			jabberClient = new JabberClient(account.LoggingStream);
			jabberClient.SetDiagnosticLog(diagnosticLog);

			contactsLocker = new object();
			statusesLocker = new object();
			subscribedServicesLocker = new object();
			onlineStatuses = new Dictionary<JID, ExtendedOnlineStatus>();
			vCardRequests = new List<string>();
			subscribedServices = new Dictionary<JID, JabberService>();
			discoManager = new DiscoManager();
			discoManager.Stream = jabberClient;

			// AutoPresence is false so that logging in announces nothing; our presence goes out
			// only at the end of the vCard and privacy-list steps. AutoLogin makes authentication
			// start by itself after connecting, ending in OnAuthenticate or OnAuthError.
			jabberClient.AutoReconnect = 30;
			jabberClient.AutoStartCompression = false;
			jabberClient.AutoStartTLS = true;
			jabberClient.AutoLogin = true;
			jabberClient.AutoPresence = false;
			jabberClient.KeepAlive = 30;
			jabberClient.LocalCertificate = null;
            
            string appName = account.Controller.ApplicationName;
            // The resource is the application name without spaces plus the GUID text from index 5
            // on. For example "RenriVel" and a 36-character GUID give "RenriVel-" followed by
            // 31 GUID characters, so each instance logs in with its own resource.
            jabberClient.Resource = string.Format("{0}-{1}", appName.Replace(" ", string.Empty), Guid.NewGuid().ToString().Substring(5)); 
			// These handlers run on the client library's threads; the ones that reach the UI post
			// their work through JabberController.SafeBeginInvoke.
			jabberClient.OnError += jabberClient_OnError;
			jabberClient.OnInvalidCertificate += jabberClient_OnInvalidCertificate;
			jabberClient.OnAuthenticate += jabberClient_OnAuthenticate;
			jabberClient.OnPresence += jabberClient_OnPresence;
			jabberClient.OnAuthError += jabberClient_OnAuthError;
			jabberClient.OnConnect += jabberClient_OnConnect;
			jabberClient.OnDisconnect += jabberClient_OnDisconnect;
			jabberClient.OnMessage += jabberClient_OnMessage;
			jabberClient.OnWriteText += jabberClient_OnWriteText;
			jabberClient.OnReadText += jabberClient_OnReadText;
			jabberClient.OnIQ += jabberClient_OnIQ;
            jabberClient.OnStreamError += jabberClient_OnStreamError;

			// The roster manager's item events keep the local folder in sync, its end event prunes
			// contacts missing from the roster, and its subscription events go to the controller.
			rosterManager = new RosterManager();
			rosterManager.Stream = jabberClient;
			rosterManager.AutoSubscribe = true;
			rosterManager.OnRosterBegin += rosterManager1_OnRosterBegin;
			rosterManager.OnRosterItem += rosterManager_OnRosterItem;
			rosterManager.OnRosterEnd += rosterManager_OnRosterEnd;
			rosterManager.OnSubscription += rosterManager_OnSubscription;
			rosterManager.OnUnsubscription += rosterManager_OnUnsubscription;

			// The caps manager publishes this identity and feature list, and the presence manager
			// uses it when presence goes out.
			capsManager = new CapsManager();
			capsManager.Stream = jabberClient;

			Ident ident = new Ident();
			ident.Category = "client";
			ident.Lang = "en";
			ident.Name = account.Controller.ApplicationName;
			ident.Type = "pc";

			capsManager.AddIdentity(ident);
			// The caps node string identifies this client in entity-capabilities data; the
			// features below match what the OOB and SI helpers handle.
			capsManager.Node = "http://www.client.example";
			capsManager.DiscoManager = discoManager;

			capsManager.AddFeature("http://jabber.org/protocol/muc");
			capsManager.AddFeature("http://jabber.org/protocol/disco#info");
			capsManager.AddFeature("http://jabber.org/protocol/disco#items");
			capsManager.AddFeature("jabber:iq:oob");
			capsManager.AddFeature("jabber:x:oob");
			capsManager.AddFeature("http://jabber.org/protocol/si");
			capsManager.AddFeature("http://jabber.org/protocol/si/profile/file-transfer");
			capsManager.AddFeature("http://jabber.org/protocol/bytestreams");

			// The presence manager shares the caps manager and the same client stream.
			presenceManager = new PresenceManager();
			presenceManager.CapsManager = capsManager;
			presenceManager.Stream = jabberClient;

			discoManager = new DiscoManager();
			discoManager.Stream = jabberClient;

			// The file-transfer helpers get the account and this manager; SendFile,
			// StartReceivingIncomingFile and DeclineIncomingFile dispatch to them.
			oobManager = new OOBManager(account, this);
			siManager = new SIManager(account, this);
			webDAVStreamManager = new WebDAVStreamManager(account, this);
		}

        /// <summary>
        /// Handles only a redirect. Disconnect blocks until disconnect handling completes, then
        /// Connect reuses port and credentials with the host named in the element's text. Any other
        /// stream error is only logged, and only when STATUS_LOGGING is defined.
        /// </summary>
        private void jabberClient_OnStreamError(object sender, XmlElement rp)
        {
            LogMethodCall(MethodBase.GetCurrentMethod().Name);
            if (rp["see-other-host"] != null)
            {
                Disconnect();
                Connect(rp["see-other-host"].InnerText);
            }
        }

        #endregion

        #region Private helper methods
        /// <summary>
        /// Looks the uin up in the first Chat home-set folder, and First throws if there is none.
        /// With create true, a missing uin yields a new contact that carries the uin in its name
        /// and a single ContactIM whose type is guessed from the uin; with create false it yields
        /// null.
        /// </summary>
        private ContactItem GetContactItemForUin(string useruin, bool create = true)
        {
            Folder home = account.GetHomeSet(FolderType.Chat).First();
            var contact = home.ContactItems.FindItemsByUin(useruin).FirstOrDefault();
            if (contact == null && create)
            {
                //let's silently add a new contact in local folder
                ContactComposer item = new ContactComposer(RenriVel.Contact.ContactType.Contact, Gender.Unknown, DateTime.MinValue,
                    new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, useruin, string.Empty, string.Empty),
                    useruin, string.Empty, string.Empty, string.Empty,
                    null, null, null, null, null,
                    string.Empty, string.Empty, string.Empty, string.Empty,
                    null, null, null, null,
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                    DateTime.MinValue, string.Empty, string.Empty, DateTime.MinValue, DateTime.MinValue,
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, ContactClass.None);
                ContactIM im = new ContactIM(useruin, global::RenriVel.IM.Utils.GuessIMType(useruin), useruin, string.Empty, useruin, string.Empty, string.Empty, string.Empty, null);
                item.InstantMessengers.Add(im);
                contact = new ContactItem(item);
                home.ContactItems.Add(contact);
            }

            return contact;
        }

		/// <summary>
		/// Three kinds of IQ with a query reach this code: vendor message echoes, pings, and
		/// everything else, which is scanned for roster items with subscription remove. IQs outside
		/// the jabber:client namespace or without a query are left alone.
		/// </summary>
		private void jabberClient_OnIQ(object sender, IQ iq)
		{
			if (iq.NamespaceURI == "jabber:client" && iq.Query != null) 
			{
                // Only echoes that carry both a to and a self attribute are handled. A body is
                // processed only when its to attribute differs from our own bare JID.
                if (iq.Query.NamespaceURI == "http://www.facebook.com/xmpp/messages" && iq.Query.Attributes["to"] != null && iq.Query.Attributes["self"] != null)
                {
                    if (iq.Query["body"] != null && iq.To.Bare != iq.Query.Attributes["to"].Value)
                    {
                        if (iq.Query.Attributes["self"].Value == "false")
                        {
                            // Reports the echo as a sent message unless the last recorded echo is
                            // younger than 2 seconds, has the same text and had self true. For
                            // example, "hi" with self true at 0 s and then "hi" with self false at
                            // 1 s reports nothing.
                            if (lastOwnMessageInfo == null ||
                                !(DateTime.Now - lastOwnMessageInfo.Date < new TimeSpan(0, 0, 2))
                                || lastOwnMessageInfo.Text != iq.Query["body"].InnerText
                                || lastOwnMessageInfo.Self == false)
                            {
                                var contact = GetContactItemForUin(iq.Query.Attributes["to"].Value);
                                account.OnMessageSent(new ItemWithAccountEventArgs<IIMMessage>(account,
                                    new IMMessageComposer(contact?.DataObject.Oid ?? 0, contact, contact, IMType.Jabber,
                                        iq.Query.Attributes["to"].Value, IMFlags.Outgoing, DateTime.UtcNow,
                                        string.Empty,
                                        string.Empty, iq.Query["body"].InnerText, RenriVel.IM.MessageType.Standard)));
                            }
                        }

                        // Recorded for every echo with a body; any self value other than "false"
                        // counts as true.
                        lastOwnMessageInfo = new OwnMessageInfo(iq.Query["body"].InnerText, iq.Query.Attributes["self"].Value == "false" ? false : true);
                    }
                    // Marked handled and returned even without a body, so the roster scan below
                    // never sees these IQs.
                    iq.Handled = true;
                    return;
                }

                // Answers a ping with a result carrying the same ID and addressed back to the
                // sender. No callback is registered for it.
                if (iq.Query.NamespaceURI == "urn:xmpp:ping")
                {
                    IQ t = new IQ(jabberClient.Document);
                    t.ID = iq.ID;
                    t.Type = IQType.result;
                    t.From = jabberClient.JID;
                    t.To = iq.From;
                    XmlNode p = jabberClient.Document.CreateElement("ping", "urn:xmpp:ping");
                    t.AppendChild(p);
                    iq.Handled = true;
                    jabberClient.Tracker.BeginIQ(t, null, null);
                    return;
                }

                // Under contactsLocker, and only while connected, local contacts matching each
                // removed roster item's bare JID are collected, then deleted in a single
                // RemoveRange.
                lock (contactsLocker)
                {
                    if (disconnected)
                        return;

                    List<ContactItem> contactsToRemove = new List<ContactItem>();
                    foreach (XmlNode node in iq.Query.ChildNodes)
                    {
                        try
                        {
                            // A JID that fails string preparation throws
                            // ProhibitedCharacterException; the catch skips only that node and the
                            // scan continues.
                            if (node is jabber.protocol.iq.Item && node.NamespaceURI == "jabber:iq:roster")
                            {
                                var i = (jabber.protocol.iq.Item)node;
                                if (i.JID != null && i.Subscription == Subscription.remove)
                                {
                                    contactsToRemove.AddRange(account.GetHomeSet(FolderType.Chat).First().ContactItems.FindItemsByUin(i.JID.Bare));
                                }
                            }
                        }
                        catch(stringprep.steps.ProhibitedCharacterException)
                        {
                            //ignore jabber.JID exceptions
                        }
                    }
                    if (contactsToRemove.Count > 0)
                    {
                        account.GetHomeSet(FolderType.Chat).First().ContactItems.RemoveRange(contactsToRemove);
                    }
                }
			}
		}

        /// <summary>
        /// Both wire hooks write raw XML to the account's log, prefixed "S: " for text from the
        /// server and "C: " for text the client sends; nothing is written when there is no log
        /// stream.
        /// </summary>
        private void jabberClient_OnReadText(object sender, string txt)
        {
            StreamWriter logstream = account.LoggingStream;
            if (logstream != null)
                logstream.WriteLine("S: " + txt);
        }

        private void jabberClient_OnWriteText(object sender, string txt)
        {
            StreamWriter logstream = account.LoggingStream;
            if (logstream != null)
                logstream.WriteLine("C: " + txt);
        }

        /// <summary>
        /// If the controller supplies new credentials, the connection is torn down (Disconnect
        /// waits for it) and rebuilt against the configured host. If it does not, connecting stays
        /// false and the client is left as it is.
        /// </summary>
        private void jabberClient_OnAuthError(object sender, XmlElement rp)
        {
            connecting = false;

			//reask for account password

            if (account.Controller.ReacquireCredentials(account.Credentials, null, CancellationToken.None, false))
            {
                Disconnect();
                Connect();
            }
        }

		/// <summary>
		/// Uses the host from the account's Jabber configuration; a redirect calls the overload
		/// below with another host.
		/// </summary>
		private void Connect()
		{
			Connect(account.JabberConfiguration.Host);
		}

		/// <summary>
		/// Configures the client for one attempt. If credentials are required and no password is
		/// stored, the controller is asked for them, and the attempt is dropped when it declines.
		/// </summary>
		private void Connect(string networkHost)
		{
			jabberClient.NetworkHost = networkHost;
			jabberClient.Port = account.JabberConfiguration.Port;
            if (account.AskForCredentials && string.IsNullOrEmpty(account.Credentials.Password))
            {
                if (!account.Controller.ReacquireCredentials(account.Credentials, null, CancellationToken.None, false))
                {
                    //no password retrieved, stop connecting
                    return;
                }
            }

			jabberClient.Server = account.JabberConfiguration.ServerDomain;
			jabberClient.Credential = account.Credentials.GetClientCredential();
			jabberClient.SSL = account.JabberConfiguration.UseSSL;

			LogMethodCall(MethodBase.GetCurrentMethod().Name + " jabberClient.Server=" + jabberClient.Server);
			// With an empty server domain nothing is started and connecting stays false, so a
			// later status change will try again.
			if (!string.IsNullOrEmpty(jabberClient.Server))
			{
				connecting = true;
				jabberClient.Connect();
			}
		}

        /// <summary>
        /// Disconnects from the jabber server
        /// </summary>
        public void Disconnect()
        {
            LoggingHelper.AppendWithLimit(diagnosticLog, "JabberManager.Disconnect", $"on entry this.disconnected={disconnected}");
            LogMethodCall($"JabberManager.Disconnect, on entry this.disconnected={disconnected}");
            // connecting is cleared before Close so that ChangeIMOnlineStatus can start a fresh
            // connect later.
            connecting = false;
            jabberClient.Close();
            // Blocks until jabberClient_OnDisconnect, reached directly or through
            // jabberClient_OnError, sets disconnected and pulses; if already disconnected it
            // returns at once after Close.
            lock (disconnectingLock)
            {
                while (!disconnected)
                    Monitor.Wait(disconnectingLock);
            }
        }

        /// <summary>
        /// Returns the IM contact for the specified jid
        /// </summary>
        /// <param name="jid">a Jabber id</param>
        /// <returns></returns>
        public ContactIM GetContactIM(JID jid)
        {
            // Goes through GetContactItemForUin with create true, so a JID with no local contact
            // gets one added to the folder before its primary IM is returned.
            return GetContactItemForUin(jid.Bare).PrimaryIM;
        }
		#endregion

		#region JabberClient events handling

		/// <summary>
		/// Returns true only when there are no SSL policy errors; any error rejects the server
		/// certificate.
		/// </summary>
		private bool jabberClient_OnInvalidCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == SslPolicyErrors.None;
		}

		/// <summary>
		/// Runs after login: our vCard is fetched first, and its startup callback goes on to the
		/// privacy list and presence; service discovery starts alongside.
		/// </summary>
		private void jabberClient_OnAuthenticate(object sender)
		{
			connecting = false;

			GetOwnVCard(true);

			//fetch services
			FetchServices();
		}

		/// <summary>
		/// Only the callback differs. The startup variant applies a privacy list, which ends by
		/// sending presence, while the refresh variant sends presence straight away, so a new
		/// avatarHash gets announced.
		/// </summary>
		private void GetOwnVCard(bool startupRequest)
		{
			//get our own vcard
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
		/// An error reply changes nothing. The vCard content is copied into a new VCard element,
		/// and the avatar hash is set only when the photo decodes to a bitmap.
		/// </summary>
		private void HandleOwnVCardResult(IQ iq)
		{
			if (iq.Error == null)
			{
				try
				{
					jabber.protocol.iq.VCard nvc = (jabber.protocol.iq.VCard)iq["vCard"];
					if (nvc != null)
					{
						VCard vc = new VCard(nvc.OwnerDocument);
						vc.InnerXml = nvc.InnerXml;
						if (vc.Photo != null && vc.Photo.Bitmap != null)
						{
							avatarHash = SHA1HexaHash(vc.Photo.RawData);
						}
						else
						{
							avatarHash = null;
						}
						// The raw photo bytes are kept whenever a photo element exists, even if it
						// does not decode. An exception clears the hash but leaves the previous
						// avatar bytes.
						if (vc.Photo != null)
						{
							avatar = vc.Photo.RawData;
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
		/// Writes two lowercase hex digits per byte: bytes 0x0A, 0xFF give "0aff", so a 20-byte
		/// SHA-1 digest becomes 40 characters.
		/// </summary>
		private static string HexString(IEnumerable<byte> buf)
		{
			StringBuilder s = new StringBuilder();
			foreach (byte b in buf)
				s.Append(b.ToString("x2"));

			return s.ToString();
		}

		private static string SHA1HexaHash(byte[] buf)
		{
			return HexString(SHA1.Create().ComputeHash(buf));
		}

		/// <summary>
		/// Resends presence with the current status so that contacts receive the refreshed
		/// avatarHash.
		/// </summary>
		private void ownVCard_Retrieved(object sender, IQ iq, object data)
		{
			HandleOwnVCardResult(iq);
			SetStatusWithNoPrivacyListHandling(onlineStatus);
		}

		/// <summary>
		/// Startup continuation. The list is chosen from the status stored before connecting, and
		/// ApplyPrivacyList's callbacks send that status as presence.
		/// </summary>
		private void ownVCard_RetrievedOnStartup(object sender, IQ iq, object data)
		{
			HandleOwnVCardResult(iq);

			//we get the privacy list only now. If the user has "invisibility" set as his online status we will
			//apply the invisibility privacy list at this point        
            PrivacyList pl = onlineStatus.Status == OnlineStatus.Invisible ? account.InvisibilityPrivacyList : account.PrimaryPrivacyList;
			ApplyPrivacyList(pl);
		}

		private void rosterManager1_OnRosterBegin(object sender)
		{
			//new roster is being retrieved from the server
		}
        
        /// <summary>
        /// Handles one pushed or fetched roster item under contactsLocker, ignoring it while
        /// disconnected. An item with subscription none or remove deletes the matching local
        /// contacts and any subscribed service entry, then stops.
        /// </summary>
        private void rosterManager_OnRosterItem(object sender, jabber.protocol.iq.Item ri)
        {
			lock (contactsLocker)
			{
				if (disconnected)
					return;

				//item has not been authorized anymore. remove from the local cache
				if (ri.Subscription == Subscription.none || ri.Subscription == Subscription.remove)
				{
					List<ContactItem> ctc = new List<ContactItem>();
					ctc.AddRange(account.GetHomeSet(FolderType.Chat).First().ContactItems.FindItemsByUin(ri.JID.Bare));
					if (ctc.Count > 0)
					{
						account.GetHomeSet(FolderType.Chat).First().ContactItems.RemoveRange(ctc);
					}

					lock (subscribedServicesLocker)
					{
						if (subscribedServices.ContainsKey(ri.JID))
						{
							subscribedServices.Remove(ri.JID);
						}
						return;
					}
				}

				//direct user contacts does not have user field set
				if (account.GetHomeSet(FolderType.Chat).First().ContactItems.FindItemsByUin(ri.JID.Bare).FirstOrDefault() == null && ri.JID.User == null)
				{
					//no user field, contact is in a group which is actually a service. query this service's registration
					RegisterIQ registerQuery = new RegisterIQ(jabberClient.Document);
					// Sent only when the JID has no user part and no local contact exists yet,
					// which marks it as a service; the reply is handled by
					// jabberClient_OnGetRegisterInfo. The synchronization that follows creates the
					// contact, so each service is queried only on first appearance.
					registerQuery.Type = IQType.get;
					registerQuery.From = jabberClient.JID;
					registerQuery.To = ri.JID;
					jabberClient.Tracker.BeginIQ(registerQuery, jabberClient_OnGetRegisterInfo, null);
				}

                //check whether contacts' nickname or group has changed or is not the same in our local folder
                SynchronizeIMContactWithLocalFolder(ri);
            }
        }

		/// <summary>
		/// Error replies and replies without a register query are ignored. A Registered service is
		/// added once, keyed by the replying JID.
		/// </summary>
		private void jabberClient_OnGetRegisterInfo(object sender, IQ iq, object data)
		{
			if (iq.Type != IQType.error)
			{
				jabber.protocol.iq.Register register = iq.Query as jabber.protocol.iq.Register;
				if (register == null)
					return;

				if (register.Registered)
				{
					lock (subscribedServicesLocker)
					{
						//service is registered, add it to the register and start tracking its users
						if (!subscribedServices.ContainsKey(iq.From))
						{
							JabberService jid = new JabberService(this, iq.From);
							subscribedServices.Add(iq.From, jid);
						}
					}
				}
			}
		}

        /// <summary>
        /// Picks the display name in this order: the roster nickname, then the JID's user part,
        /// then the whole bare JID for a domain-only JID. Only the first roster group is kept as
        /// the group name.
        /// </summary>
        private void SynchronizeIMContactWithLocalFolder(jabber.protocol.iq.Item item)
        {
            if (item.JID != null)
            {
                string userName;
                if (!string.IsNullOrEmpty(item.Nickname))
                {
                    userName = item.Nickname;
                }
                else
                {
                    userName = string.IsNullOrEmpty(item.JID.User) ? item.JID.Bare : item.JID.User;
                }
                string groupName = string.Empty;
                if (item.GetGroups().Length > 0)
                {
                    groupName = item.GetGroups()[0].GroupName;
                }
                ContactItem contact = GetContactItemForUin(item.JID.Bare);
                contact.BeginUpdate();

                ContactIM im = contact.PrimaryIM;
                // ContactIM is replaced rather than edited: a copy with the new name and group is
                // added, then the old one is removed.
                if (im.DisplayName != userName || im.Group != groupName)
                {
                    contact.InstantMessengers.Add(new ContactIM(userName, im.IMType, im.Uin, im.Uri, im.SpecificUin, im.Purpose, im.Description, groupName, null));
                    contact.InstantMessengers.Remove(im);
                }

                //update fileAs, too
                contact.FileAs = userName;
                // The roster name becomes both the display-name and nickname fields; the other
                // name parts are kept as they were.
                contact.Name = new ContactName(contact.Name.Prefix, contact.Name.FirstName, contact.Name.MiddleName, contact.Name.LastName, contact.Name.Suffix, userName, userName, contact.Name.Initials, contact.Name.Salutation);
                contact.EndUpdate();
            }
        }

        /// <summary>
        /// Runs when roster retrieval ends, under contactsLocker and only while connected. It
        /// deletes every local contact that has no IM whose SpecificUin is in the roster, so a
        /// contact with no IMs at all is removed as well.
        /// </summary>
        private void RemoveIMContactsNotPresentInRoster()
        {
			lock (contactsLocker)
			{
				if (disconnected)
					return;

				// remove all uins we have in our contact folder and that are not present in the rostermanager's collection
				List<ContactItem> contactsToRemove = new List<ContactItem>();
				foreach (ContactItem ci in account.GetHomeSet(FolderType.Chat).First().ContactItems)
				{
					if (!ci.InstantMessengers.Any(im => rosterManager.Contains(new JID(im.SpecificUin))))
					{
						contactsToRemove.Add(ci);
					}
				}

				if (contactsToRemove.Count > 0)
				{
					account.GetHomeSet(FolderType.Chat).First().ContactItems.RemoveRange(contactsToRemove);
				}
			}
        }

        /// <summary>
        /// Clearing the flag here lets the roster, IQ and presence handlers start processing.
        /// </summary>
        private void jabberClient_OnConnect(object sender, StanzaStream stream)
        {
			LogMethodCall(MethodBase.GetCurrentMethod().Name);
			disconnected = false;
        }

        private void rosterManager_OnRosterEnd(object sender)
        {
            RemoveIMContactsNotPresentInRoster();
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void HandleDisconnect()
        {
            // Under contactsLocker, each cached contact that has an IM loses its status entry and
            // gets an Unknown status event queued to the UI. The caches are then emptied, and an
            // Offline presence event is queued once the lock is released.
            lock (contactsLocker)
            {
                connecting = false;
                rootServiceNode = null;

                //report all the contacts we have cached with an unknown status
                IEnumerable<Folder> homeSet = account.GetHomeSet(FolderType.Chat);
                if (homeSet.Any())
                {
                    foreach (var contact in homeSet.First().ContactItems)
                    {
                        if (contact != null)
                        {
                            ContactIM im = contact.InstantMessengers.FirstOrDefault();
                            if (im != null)
                            {
								lock (statusesLocker)
								{
									onlineStatuses.Remove(im.Uin);
								}
								// Each queued action captures its own contact reference, so every
								// UI callback reports the contact it was built for.
								var contactCopy = contact;
								this.JabberController.SafeBeginInvoke(new Action(() =>
                                {
                                    lock (delegatesLock)
                                    {
                                        if (statusChanged != null)
                                        {
                                            statusChanged(this, new IMContactAndStatusEventArgs(account, contactCopy, new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty)));
                                        }
                                    }
                                }));
                            }
                        }
                    }
                }

                // vCardRequests and subscribedServices are emptied here too, so requests left
                // pending at disconnect do not block the next session.
                lock (statusesLocker)
                {
                    onlineStatuses.Clear();
                    vCardRequests.Clear();
                    subscribedServices.Clear();
                }
            }

            JabberController.SafeBeginInvoke(new Action(() =>
            {
				lock (delegatesLock)
				{
					if (this.presenceChanged != null)
					{
						this.presenceChanged(this, new PresenceStatusEventArgs(new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty)));
					}
				}
            }));
        }

        /// <summary>
        /// Reached from the client library and directly from jabberClient_OnError. When
        /// disconnected is already true on entry, the stack trace is logged so a repeated call can
        /// be traced.
        /// </summary>
        private void jabberClient_OnDisconnect(object sender)
        {
            LoggingHelper.AppendWithLimit(diagnosticLog, "jabberClient_OnDisconnect",
                $"on entry this.disconnected={disconnected}");
            if (disconnected)
            {
                LoggingHelper.AppendWithLimit(diagnosticLog, "jabberClient_OnDisconnect", Environment.StackTrace);
            }

            LogMethodCall(MethodBase.GetCurrentMethod().Name + $"on entry this.disconnected={disconnected}"); 
            // Holding disconnectingLock makes a concurrent Disconnect wait; the finally sets the
            // flag and pulses even if HandleDisconnect throws, so Disconnect always wakes.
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
        /// With STATUS_LOGGING undefined, calls to this method and the evaluation of their
        /// arguments are removed at compile time. Write failures are swallowed.
        /// </summary>
        [Conditional("STATUS_LOGGING")]
        private void LogMethodCall(string method)
        {
            try
            {
                account.LoggingStream?.WriteLine(method);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Logs the error, reports it to the account, takes the account offline, then runs
        /// disconnect handling directly.
        /// </summary>
        private void jabberClient_OnError(object sender, Exception ex)
        {
            LogMethodCall(MethodBase.GetCurrentMethod().Name);

            var logStream = account.LoggingStream;
            if (logStream != null)
            {
                var timeStamp = DateTime.UtcNow.ToString("dd.MM.yyyy hh:mm:ss.ffffff");
                try
                {
                    // If the log stream is already disposed, the original exception, a timestamp
                    // and the diagnostic log text are attached to the ObjectDisposedException's
                    // Data. The log is cleared and the exception rethrown, so the steps below do
                    // not run.
                    logStream.WriteLine("OnError: " + ex);
                }
                catch (ObjectDisposedException e)
                {
                    //DevNote: we are run inside Jabber-Net thread. Data persisted in the exception will be stored in crash report
                    e.Data["JabberManager.OriginalException"] = ex?.ToString();
                    e.Data["DisposedExceptionTimeStamp"] = timeStamp;
                    if (diagnosticLog != null && diagnosticLog.Length > 0)
                    {
                        e.Data["DiagnosticLog"] = diagnosticLog.ToString();
                        lock (diagnosticLog)
                            diagnosticLog.Clear();

                    }
                    throw;
                }
            }

			connecting = false;

            Exception trueException;
            // I/O, socket and async-connect failures become a ConnectionException carrying the
            // message; anything else becomes an OperationException wrapping the original.
            if (ex is IOException || ex is AsyncSocketConnectionException || ex is System.Net.Sockets.SocketException)
            {
                trueException = new ConnectionException(account, string.Empty, ex.Message);
            }
            else
            {
                trueException = new OperationException(account, ex.Message, ex);
            }
            account.WorkerStatus.ReportException(trueException);
            account.GoOffline(OfflineReason.BrokenConnection);

            jabberClient_OnDisconnect(sender);
        }

        /// <summary>
        /// Ignored while disconnected. A subscription request becomes a ContactIM keyed by the
        /// requester's bare JID and is handed to the controller together with the roster manager
        /// and the presence.
        /// </summary>
        private void rosterManager_OnSubscription(RosterManager manager, jabber.protocol.iq.Item ri, Presence pres)
        {
            if (disconnected)
                return;

            //a simple contact subscription request
            if (pres.From != null)
            {
                string jid = pres.From.Bare;
                ContactIM im = new ContactIM(jid, global::RenriVel.IM.Utils.GuessIMType(jid), jid, string.Empty, jid, string.Empty, string.Empty, string.Empty, null);
                JabberController.AddContactAndShow(im, account, manager, pres);
            }
        }

        /// <summary>
        /// Ignored while disconnected. The remove flag is never changed here, and the cached status
        /// for the JID is set to Blocked.
        /// </summary>
        private void rosterManager_OnUnsubscription(RosterManager manager, Presence pres, ref bool remove)
		{
			if (disconnected)
				return;

			//contact removed its authorization, its online status updated accordingly
			lock (statusesLocker)
			{
				// status is always Blocked here. A first sighting creates a cache entry with the
				// presence text, avatar hash and resource; an existing entry is overwritten in
				// place.
				OnlineStatus status = OnlineStatus.Blocked;
				ExtendedOnlineStatus oldOnlineStatus;
				if (!onlineStatuses.TryGetValue(pres.From.Bare, out oldOnlineStatus))
				{
					oldOnlineStatus = new ExtendedOnlineStatus(status, pres.Status, pres.AvatarHash);
                    if (!string.IsNullOrEmpty(pres.From.Resource))
                    {
                        oldOnlineStatus.AddResource(pres.From.Resource);
                    }

                    onlineStatuses.Add(pres.From.Bare, oldOnlineStatus);
				}
				else
				{
					// The snapshot keeps the pre-update values, so chat-state events can report
					// the old state.
					ExtendedOnlineStatus previousStatus = new ExtendedOnlineStatus(oldOnlineStatus.Status, oldOnlineStatus.Text, oldOnlineStatus.AvatarHash, oldOnlineStatus.ChatState);
                    oldOnlineStatus.Status = status;
					oldOnlineStatus.Text = pres.Status;
					oldOnlineStatus.AvatarHash = pres.AvatarHash;
                    ContactItem contactItem = GetContactItemForUin(pres.From.Bare, false);
                    if (!string.IsNullOrEmpty((string)pres.From) && contactItem != null)
                    {
                        if (status == OnlineStatus.Offline)
                        {
                            oldOnlineStatus.RemoveResource(pres.From.Resource);
                            oldOnlineStatus.ChatState = ChatStateType.Gone;
                            account.OnChatStateChanged(new IMChatStateChangedEventArgs(account, contactItem, previousStatus.ChatState, oldOnlineStatus.ChatState, oldOnlineStatus));
                        }
                        else
                        {
                            oldOnlineStatus.AddResource(pres.From.Resource);
                            if (previousStatus.Status == OnlineStatus.Offline)
							{
                                oldOnlineStatus.ChatState = ChatStateType.Active;
								account.OnChatStateChanged(new IMChatStateChangedEventArgs(account, contactItem, previousStatus.ChatState, oldOnlineStatus.ChatState, oldOnlineStatus));
							}
                        }
                    }
				}
			}
		}

		/// <summary>
		/// Maps a presence to a status, updates the cache, and tells the UI. While disconnected
		/// nothing is done.
		/// </summary>
		private void jabberClient_OnPresence(object sender, Presence pres)
		{
			if (disconnected)
				return;

			//status change message
			OnlineStatus status = OnlineStatus.Unknown;
			// An error on our own presence, or one with no from attribute, is answered by changing
			// our status. A rejected "invisible" show falls back to Online with the default text,
			// and any other rejection goes Offline. An error on someone else's presence maps code
			// 403 to Blocked and all other codes to Unknown.
			if (pres.Error != null)
			{
				//error on our own presence
				if (String.IsNullOrEmpty(pres.GetAttribute("from")) || pres.From.Bare == jabberClient.JID.Bare)
				{
					if (String.Equals(pres.Show, "invisible"))
					{
						ChangeIMOnlineStatus(new ExtendedOnlineStatus(OnlineStatus.Online, JabberController.GetDefaultIMStatusText(OnlineStatus.Online)));
					}
					else
					{
						ChangeIMOnlineStatus(new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty));
					}
					return;
				}

				//somebody else's presence errored
				status = pres.Error.Code == 403 ? OnlineStatus.Blocked : OnlineStatus.Unknown;
			}
			else
			{
				//presence received with no type attribute or as available, which means online presence
				if (!pres.HasAttribute("type") || pres.Type == PresenceType.available)
				{
					// A missing show means Online. Show values are lowercased first, so "AWAY"
					// maps to Away, and unrecognised values also map to Online.
					if (pres.Show == null)
					{
						status = OnlineStatus.Online;
					}
					else
					{
                        switch (pres.Show.ToLower())
                        {
                            case "away":
                                status = OnlineStatus.Away;
                                break;

                            case "dnd":
                                status = OnlineStatus.DoNotDisturb;
                                break;

                            case "xa":
                                status = OnlineStatus.NotAvailable;
                                break;

                            case "chat":
                                status = OnlineStatus.FreeForChat;
                                break;

                            default:
                                status = OnlineStatus.Online;
                                break;
                        }
					}
				}
				else
				{
					// unsubscribed maps to Blocked, unavailable and error to Offline, and the
					// subscription types return early. Any other type, such as a probe, keeps
					// Unknown.
					if (pres.Type == PresenceType.unsubscribed)
					{
						status = OnlineStatus.Blocked;
					}
					else if (pres.Type == PresenceType.unavailable || pres.Type == PresenceType.error)
					{
						status = OnlineStatus.Offline;
					}
					else if (pres.Type == PresenceType.subscribe || pres.Type == PresenceType.subscribed || pres.Type == PresenceType.unsubscribe)
					{
						//ignore
						return;
					}
				}
			}

            if (pres.From == null)
            {
                return;
            }

            // A Blocked presence never creates a local contact; any presence whose contact is
            // still missing stops here.
            ContactItem contact = GetContactItemForUin(pres.From.Bare, status != OnlineStatus.Blocked);
            if (contact == null)
            {
                return;
            }

            // The first presence for a JID only seeds the cache and raises no status event
            // (initialchange true).
            ExtendedOnlineStatus previousStatus = null;
			bool initialchange;
			lock (statusesLocker)
			{
				ExtendedOnlineStatus oldOnlineStatus;
				if (!onlineStatuses.TryGetValue(pres.From.Bare, out oldOnlineStatus))
				{
					oldOnlineStatus = new ExtendedOnlineStatus(status, pres.Status, pres.AvatarHash);
                    if (!string.IsNullOrEmpty(pres.From.Resource))
                    {
                        oldOnlineStatus.AddResource(pres.From.Resource);
                    }
                    onlineStatuses.Add(pres.From.Bare, oldOnlineStatus);

					initialchange = true;
				}
				else
				{
					previousStatus = new ExtendedOnlineStatus(oldOnlineStatus.Status, oldOnlineStatus.Text, oldOnlineStatus.AvatarHash, oldOnlineStatus.ChatState);
                    oldOnlineStatus.Status = status;
					oldOnlineStatus.Text = pres.Status;
					oldOnlineStatus.AvatarHash = pres.AvatarHash;
                    // Resources are tracked only when the presence names one. Going Offline
                    // removes it and sets chat state Gone, and coming back from Offline sets
                    // Active; both raise a chat-state event.
                    if (!string.IsNullOrEmpty(pres.From.Resource))
                    {
                        if (status == OnlineStatus.Offline)
                        {
                            oldOnlineStatus.RemoveResource(pres.From.Resource);
                            oldOnlineStatus.ChatState = ChatStateType.Gone;
                            account.OnChatStateChanged(new IMChatStateChangedEventArgs(account, contact, previousStatus.ChatState, oldOnlineStatus.ChatState, oldOnlineStatus));
                        }
                        else
                        {
                            oldOnlineStatus.AddResource(pres.From.Resource);
                            if (previousStatus.Status == OnlineStatus.Offline)
							{
                                oldOnlineStatus.ChatState = ChatStateType.Active;
								account.OnChatStateChanged(new IMChatStateChangedEventArgs(account, contact, previousStatus.ChatState, oldOnlineStatus.ChatState, oldOnlineStatus));
							}
                        }
                    }


					initialchange = false;
				}
			}

            // UI updates happen under contactsLocker, only while connected, and only for contacts
            // whose first IM has a known type.
            lock (contactsLocker)
			{
				if (disconnected)
					return;

                //we already have this contact in folders, update its online status
                if (contact != null && contact.InstantMessengers.FirstOrDefault() != null
                    && contact.InstantMessengers.First().IMType != IMType.Unknown)
                {
                    //update its avatar if neccessary
                    if (pres.From.Bare != jabberClient.JID.Bare && pres.AvatarHash != contact.AvatarHash)
                    {
                        // A changed avatar hash from someone other than ourselves triggers a vCard
                        // fetch. If status and text are unchanged, that is the whole update, and
                        // no status event is raised.
                        RefreshCachedProfileData(contact);
                        if (previousStatus != null && previousStatus.Status == status && previousStatus.Text == pres.Status)
                        {
                            return;
                        }
                    }

                    //inform window manager if initial status notification window should be displayed
                    if (!initialchange)
                    {
                        // Posted to the UI thread. The event always carries empty status text, and
                        // the notification window is shown for the same change.
                        this.JabberController.SafeBeginInvoke(new Action(() =>
                        {
                            lock (delegatesLock)
                            {
                                if (statusChanged != null)
                                {
                                    statusChanged(this, new IMContactAndStatusEventArgs(account, contact, new ExtendedOnlineStatus(status, string.Empty)));
                                }
                            }

                            if (!initialchange)
                            {
                                ShowStatusNotificationWindow(contact, status);
                            }
                        }));
                    }
                }
            }
		}

		#endregion

		#region Roster handling

		/// <summary>
		/// Grants authorization to another contact who has requested our authorization
		/// </summary>
		/// <param name="im"></param>
		public void GrantAuthorization(ContactIM im)
		{
			// Each authorization method writes a single presence to the contact's SpecificUin:
			// subscribed grants, subscribe asks and unsubscribed revokes. No reply is tracked.
			jabber.protocol.client.Presence retro = new jabber.protocol.client.Presence(jabberClient.Document);
			retro.To = new jabber.JID(im.SpecificUin);
			retro.Type = PresenceType.subscribed;
			jabberClient.Write(retro);
		}

		/// <summary>
		/// Sends a request for authorization to another contact
		/// </summary>
		/// <param name="im"></param>
		public void RequestAuthorization(ContactIM im)
		{
			jabber.protocol.client.Presence retro = new jabber.protocol.client.Presence(jabberClient.Document);
			retro.To = new jabber.JID(im.SpecificUin);
			retro.Type = PresenceType.subscribe;
			jabberClient.Write(retro);
		}

		/// <summary>
		/// Removes authorization from the contact
		/// </summary>
		/// <param name="im"></param>
		public void RemoveAuthorization(ContactIM im)
		{
			jabber.protocol.client.Presence retro = new jabber.protocol.client.Presence(jabberClient.Document);
			retro.To = new jabber.JID(im.SpecificUin);
			retro.Type = PresenceType.unsubscribed;
			jabberClient.Write(retro);
		}

        private void ShowStatusNotificationWindow(IContact imContact, OnlineStatus status)
        {
            // Passes the status with empty text to the controller's Notify.
            JabberController.Notify(new IMContactAndStatusEventArgs(account, imContact, new ExtendedOnlineStatus(status, string.Empty)), account);
        }

        #endregion

        /// <summary>
		/// Returns the online status for the specified JID, if known
		/// </summary>
		/// <param name="jid"></param>
		/// <returns></returns>
		public ExtendedOnlineStatus GetItemOnlineStatus(JID jid)
		{
			// Returns the cached object itself, so setting its ChatState, as
			// jabberClient_OnMessage does, updates the cache. An unknown JID gets a new Unknown
			// instance that is not stored.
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
		/// Handles messages received from other contacts
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="msg"></param>
		private void jabberClient_OnMessage(object sender, Message msg)
		{
			// All processing is posted to the UI thread. A message without a sender is dropped,
			// and a sender with no local contact gets one created.
			JabberController.SafeBeginInvoke(new Action(() =>
			{
				if (msg.From != null)
				{
					string uin = msg.From.Bare;

					ContactItem contact = GetContactItemForUin(uin);
					if (msg.Body != null)
					{
						// A message with a body and no OOB attachment is reported as received. An
						// error-type message has the CantSend text put before its body as "text:
						// body".
						if (msg.XOOB == null) //we do not want to display received pictures from yahoo as incoming messages yet
						{
							string msgtext = msg.Type != jabber.protocol.client.MessageType.error ? msg.Body : string.Format("{0}: {1}", RenriVel.Protocols.Jabber.Resources.Jabber_base.CantSend, msg.Body);

							account.OnMessageReceived(new ItemWithAccountEventArgs<IIMMessage>(account,
								new IMMessageComposer(contact?.DataObject.Oid ?? 0, contact, contact, IMType.Jabber, uin, IMFlags.Incoming,
									DateTime.UtcNow, msg.Thread, msg.Subject, msgtext, RenriVel.IM.MessageType.Standard)));
						}
					}

					ExtendedOnlineStatus oldStatus = GetItemOnlineStatus(msg.From.Bare);
                    ChatStateType chatState = transformChatStateEnum(msg.ChatState);

                    // A message without a chat state maps to Unknown, so a plain message after
                    // "composing" still changes the state and raises an event.
                    if (oldStatus.ChatState != chatState)
                    {
                        ChatStateType oldChatState = oldStatus.ChatState;
                        oldStatus.ChatState = chatState;

                        account.OnChatStateChanged(
                            new IMChatStateChangedEventArgs(account, contact, oldChatState, chatState, oldStatus));
                    }
				}
			}));
        }

        /// <summary>
        /// A message without a chat state maps to Unknown.
        /// </summary>
        private ChatStateType transformChatStateEnum(jabber.protocol.client.ChatStateType? chatState)
        {
            switch (chatState)
            {
                case jabber.protocol.client.ChatStateType.active: return ChatStateType.Active;
                case jabber.protocol.client.ChatStateType.composing: return ChatStateType.Composing;
                case jabber.protocol.client.ChatStateType.gone: return ChatStateType.Gone;
                case jabber.protocol.client.ChatStateType.inactive: return ChatStateType.Inactive;
                case jabber.protocol.client.ChatStateType.paused: return ChatStateType.Paused;
                default: return ChatStateType.Unknown;
            }
        }

        /// <summary>
        /// Reverse mapping; Unknown and any unlisted value become BLANK.
        /// </summary>
        private jabber.protocol.client.ChatStateType transformChatStateEnum(ChatStateType chatState)
        {
            switch (chatState)
            {
                case ChatStateType.Active: return jabber.protocol.client.ChatStateType.active;
                case ChatStateType.Composing: return jabber.protocol.client.ChatStateType.composing;
                case ChatStateType.Gone: return jabber.protocol.client.ChatStateType.gone;
                case ChatStateType.Inactive: return jabber.protocol.client.ChatStateType.inactive;
                case ChatStateType.Paused: return jabber.protocol.client.ChatStateType.paused;
                default: return jabber.protocol.client.ChatStateType.BLANK;

            }
        }

        /// <summary>
        /// Same mapping as the nullable overload, for a non-nullable chat state.
        /// </summary>
        private ChatStateType transformChatStateEnum(jabber.protocol.client.ChatStateType chatState)
        {
            switch (chatState)
            {
                case jabber.protocol.client.ChatStateType.active: return ChatStateType.Active;
                case jabber.protocol.client.ChatStateType.composing: return ChatStateType.Composing;
                case jabber.protocol.client.ChatStateType.gone: return ChatStateType.Gone;
                case jabber.protocol.client.ChatStateType.inactive: return ChatStateType.Inactive;
                case jabber.protocol.client.ChatStateType.paused: return ChatStateType.Paused;
                default: return ChatStateType.Unknown;

            }
        }

        /// <summary>
        /// Sends a message to another contact
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(IIMMessage message)
		{

			// Written directly without checking Online. The recipient comes from UserUIN, and
			// every sent message carries the active chat state.
			Message msg = new Message(jabberClient.Document);
			msg.To = (JID)message.UserUIN;
			msg.From = jabberClient.JID;
			msg.Body = message.Message;
			msg.Type = jabber.protocol.client.MessageType.chat;
            msg.ChatState = jabber.protocol.client.ChatStateType.active;
			jabberClient.Write(msg);
		}


		/// <summary>
		/// Sends a chat state notification to another contact
		/// </summary>
		/// <param name="user"></param>
		/// <param name="chatState"></param>
		public void SendChatStateChangeNotification(ContactIM user, RenriVel.IM.ChatStateType chatState)
		{
			// A chat-type message with no body, carrying only the chat state. It is addressed
			// through Uin, whereas most other methods here use SpecificUin.
			Message msg = new Message(jabberClient.Document);
			msg.To = (JID)user.Uin;
			msg.From = jabberClient.JID;
			msg.Type = jabber.protocol.client.MessageType.chat;
            msg.ChatState = transformChatStateEnum(chatState);

			jabberClient.Write(msg);
		}

		/// <summary>
		/// Sends a file to another contact
		/// </summary>
		/// <param name="im"></param>
		/// <param name="fileName"></param>
		/// <param name="description"></param>
		public void SendFile(ContactIM im, string fileName, string description)
		{
			// When the server root advertises the webdavstream feature, the WebDAV stream helper
			// is used; otherwise SI is used. Before discovery completes, rootServiceNode is null,
			// so SI is chosen.
			if (rootServiceNode != null && rootServiceNode.DiscoNode != null && rootServiceNode.DiscoNode.Features != null && rootServiceNode.DiscoNode.Features.Contains("http://icewarp.com/protocol/webdavstream"))
			{
				//IceWarp based transfer
				webDAVStreamManager.SendFile((JID)im.SpecificUin, fileName, description);
			}
			else
			{
				//general OOB SI protocol
				siManager.SendFile((JID)im.SpecificUin, fileName, description);
			}
		}

		#region Status handling

		private void SetStatus(ExtendedOnlineStatus newStatus)
		{
			//invisibility mode or coming from invisibility mode, apply a privacy list first
			if (newStatus.Status == OnlineStatus.Invisible)
			{
				// onlineStatus is stored before ApplyPrivacyList because its callbacks send
				// presence from this field. Entering invisibility applies the invisibility list.
				onlineStatus = newStatus;
				ApplyPrivacyList(account.InvisibilityPrivacyList);
			}
			else if (onlineStatus.Status == OnlineStatus.Invisible && newStatus.Status != OnlineStatus.Invisible)
			{
				// Leaving invisibility restores the primary list; the presence for the new status
				// is again sent by the privacy callbacks.
				onlineStatus = newStatus;
				ApplyPrivacyList(account.PrimaryPrivacyList);
			}
			else
			{
				// Without a privacy-list change, presence goes out at once.
				onlineStatus = newStatus;
				SetStatusWithNoPrivacyListHandling(newStatus);
			}
		}

		private void SetStatusWithNoPrivacyListHandling(ExtendedOnlineStatus newStatus)
		{
			// The show value comes from the stored onlineStatus and the text from newStatus.
			// Statuses with no case here send no presence, but avatars are still requested and the
			// event is still raised. Priority is always 0, and Invisible is sent as the show value
			// "invisible".
			switch (onlineStatus.Status)
			{
				case OnlineStatus.Online:

					jabberClient.Presence(PresenceType.available, newStatus.Text, null, 0, avatarHash);
					break;

				case OnlineStatus.FreeForChat:

					jabberClient.Presence(PresenceType.available, newStatus.Text, "chat", 0, avatarHash);
					break;

				case OnlineStatus.Away:

					jabberClient.Presence(PresenceType.available, newStatus.Text, "away", 0, avatarHash);
					break;

				case OnlineStatus.NotAvailable:

					jabberClient.Presence(PresenceType.available, newStatus.Text, "xa", 0, avatarHash);
					break;

				case OnlineStatus.DoNotDisturb:

					jabberClient.Presence(PresenceType.available, newStatus.Text, "dnd", 0, avatarHash);
					break;

				case OnlineStatus.Invisible:

					jabberClient.Presence(PresenceType.available, newStatus.Text, "invisible", 0, avatarHash);
					break;
			}

            // The event is raised on the calling thread while delegatesLock is held, not posted to
            // the UI.
            DownloadContactsAvatars();

			lock (delegatesLock)
			{
				if (this.presenceChanged != null)
				{
					this.presenceChanged(this, new PresenceStatusEventArgs(onlineStatus));
				}
			}
        }

        /// <summary>
        /// Requests a vCard only for contacts whose AvatarHash is null. vcard_Retrieved stores an
        /// empty string when there is no photo, so such contacts are not asked again.
        /// </summary>
        private void DownloadContactsAvatars()
        {
            //request vcards for contacts
            foreach (ContactItem item in account.GetHomeSet(FolderType.Chat).First().ContactItems)
            {
                if (item.AvatarHash == null)
                {
                    RefreshCachedProfileData(item);
                }
            }
        }

        /// <summary>
        /// Changes and notifies others our online status
        /// </summary>
        /// <param name="newStatus"></param>
		public void ChangeIMOnlineStatus(ExtendedOnlineStatus newStatus)
		{
			LogMethodCall($"{MethodBase.GetCurrentMethod().Name} new status {newStatus.Status}, IsAuthenticated: {jabberClient.IsAuthenticated}, connecting {connecting}, disconnected {disconnected}");

			// Offline stores the status and blocks in Disconnect until disconnect handling
			// completes.
			if (newStatus.Status == OnlineStatus.Offline)
			{
				//disconnect
				onlineStatus = newStatus;
				Disconnect();
			}
            else
            {
                //are we logged onto the server?
                if (!jabberClient.IsAuthenticated)
                {
                    // While a connect is already under way the request is dropped and onlineStatus
                    // keeps its earlier value. Otherwise the status is stored and applied after
                    // login.
                    if (!connecting)
                    {
                        onlineStatus = newStatus;
                        Connect();
                    }
                }
                else
                {
                    //set new status
                    this.SetStatus(newStatus);
                }
                
			}
		}

		/// <summary>
		/// Changes online status for the specified IM service contact
		/// </summary>
		/// <param name="jid"></param>
		public void ToggleServiceOnlineStatus(JID jid)
		{
			//don't handle announcements via presence subscription
			if (!rosterManager.Contains(jid))
				return;

			// Toggles presence to a roster service: available at priority 5 unless the service's
			// cached status is Online, unavailable otherwise. Either way the cached statuses of
			// that service's users are dropped.
			Presence retro = new Presence(jabberClient.Document);
			retro.Priority = "5";

			retro.To = jid;
			if (GetItemOnlineStatus(jid).Status != OnlineStatus.Online)
			{
				//join a chatroom we haven't entered yet
				retro.Type = PresenceType.available;

				//clean up presences from service users
				lock (statusesLocker)
				{
					// Removes JIDs whose server part equals the service's bare JID but which are
					// not the service itself; for a service JID s, an entry u@s goes and s stays.
					List<JID> toRemove = new List<JID>();
					foreach (JID ejid in onlineStatuses.Keys)
					{
						if (ejid.Server == jid.Bare && ejid.Bare != jid.Bare)
						{
							toRemove.Add(ejid);
						}
					}
					foreach (JID k in toRemove)
					{
						onlineStatuses.Remove(k);
					}
				}
			}
			else
			{
				//leave
				retro.Type = PresenceType.unavailable;
				lock (statusesLocker)
				{
					//clean up presences from service users
					List<JID> toRemove = new List<JID>();
					foreach (JID ejid in onlineStatuses.Keys)
					{
						if (ejid.Server == jid.Bare && ejid.Bare != jid.Bare)
						{
							toRemove.Add(ejid);
						}
					}
					foreach (JID k in toRemove)
					{
						onlineStatuses.Remove(k);
					}
				}
			}
			jabberClient.Write(retro);
		}

		#endregion

		#region Server stuff handling

		/// <summary>
		/// Adds a contact to the server roster
		/// </summary>
		/// <param name="contactim"></param>
		public void AddContact(ContactIM contactim)
		{
			// Every roster-editing method throws OperationException when not authenticated.
			if (!Online)
			{
				throw new OperationException(Jabber_base.CannotAddContact);
			}

			// An empty group is sent as no group at all.
			jabberClient.Subscribe(contactim.SpecificUin, contactim.DisplayName, contactim.Group == string.Empty ? null : new string[]{contactim.Group});
		}

		/// <summary>
		/// Attempts to remove the contact from server's roster
		/// </summary>
		/// <param name="contactim"></param>
		public void RemoveContact(ContactIM contactim)
		{
			if (!Online)
			{
				throw new OperationException(Jabber_base.CannotAddContact);
			}

			// The local contact disappears only when the server pushes the remove back through
			// jabberClient_OnIQ or rosterManager_OnRosterItem.
			jabberClient.RemoveRosterItem((JID)contactim.SpecificUin);
		}

		/// <summary>
		/// Attempts to renames a contact with the specified username
		/// </summary>
		/// <param name="contactim"></param>
		/// <param name="newName"></param>
		public void RenameContact(ContactIM contactim, string newName)
		{
			if (!Online)
			{
				throw new OperationException(Jabber_base.CannotAddContact);
			}

			// Builds a roster set. A known contact is sent as a clone of its cached item, which
			// keeps its groups and leaves the cache untouched; an unknown one gets a new item with
			// only the JID and the nickname.
			RosterIQ iq = new RosterIQ(jabberClient.Document);
			iq.Type = IQType.set;
			jabber.protocol.iq.Roster data = iq.Instruction;
			if (rosterManager.Contains(new JID(contactim.SpecificUin)))
			{
				jabber.protocol.iq.Item item = (jabber.protocol.iq.Item)rosterManager[new JID(contactim.SpecificUin)].Clone();
				item.Nickname = newName;
				data.AddChild(item);
			}
			else
			{
				jabber.protocol.iq.Item item = data.AddItem();
				item.JID = (JID)contactim.SpecificUin;
				item.Nickname = newName;
			}
			jabberClient.Write(iq);
		}

		/// <summary>
		/// Renames a group of contacts to a new group name
		/// </summary>
		/// <param name="oldGroupName"></param>
		/// <param name="newGroupName"></param>
		public void RenameGroup(string oldGroupName, string newGroupName)
		{
			if (!Online)
			{
				throw new OperationException(Jabber_base.CannotAddContact);
			}

			// Every roster item in the old group has all its groups removed and gets only the new
			// one, so a contact in several groups ends up in newGroupName alone. The items are
			// edited in place, not cloned, and all of them go out in one roster set.
			RosterIQ iq = new RosterIQ(jabberClient.Document);
			iq.Type = IQType.set;
			jabber.protocol.iq.Roster data = iq.Instruction;

			foreach (JID jid in rosterManager)
			{
				jabber.protocol.iq.Item item = rosterManager[jid];

				if (item.HasGroup(oldGroupName))
				{
					//retrieve list of groups - modification invalidates enumeration
					while (item.GetGroups().Length > 0)
					{
						item.RemoveGroup(item.GetGroups()[0].GroupName);
					}

					item.AddGroup(newGroupName);
					data.AddChild(item);
				}
			}

			jabberClient.Write(iq);
		}

		/// <summary>
		/// Removes a group from the contact list
		/// </summary>
		/// <param name="groupName"></param>
		public void RemoveGroup(string groupName)
		{
			if (!Online)
			{
				throw new OperationException(Jabber_base.CannotAddContact);
			}

			// Items in the group lose all their groups and stay in the roster ungrouped; nobody is
			// removed.
			RosterIQ iq = new RosterIQ(jabberClient.Document);
			iq.Type = IQType.set;
			jabber.protocol.iq.Roster data = iq.Instruction;

			foreach (JID jid in rosterManager)
			{
				jabber.protocol.iq.Item item = rosterManager[jid];

				if (item.HasGroup(groupName))
				{
					//retrieve list of groups - modification invalidates enumeration
					while (item.GetGroups().Length > 0)
					{
						item.RemoveGroup(item.GetGroups()[0].GroupName);
					}
					
					data.AddChild(item);
				}
			}

			jabberClient.Write(iq);
		}

		/// <summary>
		/// Changes the specified contact's group
		/// </summary>
		/// <param name="contactim"></param>
		/// <param name="newGroupName"></param>
		public void SetContactGroup(ContactIM contactim, string newGroupName)
		{
			if (!Online)
			{
				throw new OperationException(Jabber_base.CannotAddContact);
			}

			// A known contact's groups are all replaced by newGroupName. An unknown one is added
			// with its SpecificUin as nickname and that single group.
			RosterIQ iq = new RosterIQ(jabberClient.Document);
			iq.Type = IQType.set;
			jabber.protocol.iq.Roster data = iq.Instruction;
			if (rosterManager.Contains(new JID(contactim.SpecificUin)))
			{
				jabber.protocol.iq.Item item = (jabber.protocol.iq.Item)rosterManager[new JID(contactim.SpecificUin)].Clone();

				//retrieve list of groups - modification invalidates enumeration
				while (item.GetGroups().Length > 0)
				{
					item.RemoveGroup(item.GetGroups()[0].GroupName);
				}
				
				item.AddGroup(newGroupName);
				data.AddChild(item);
			}
			else
			{
				jabber.protocol.iq.Item item = data.AddItem();
				item.JID = (JID)contactim.SpecificUin;
				item.Nickname = contactim.SpecificUin;
				item.AddGroup(newGroupName);
			}
			jabberClient.Write(iq);
		}

		#endregion

		#region File transfer handling

		/// <summary>
		/// Attempts to accept an incoming file transfer
		/// </summary>
		/// <param name="type"></param>
		/// <param name="originalName"></param>
		/// <param name="fileName"></param>
		/// <param name="data"></param>
		public void StartReceivingIncomingFile(FileTransferType type, string originalName, string fileName, object data)
		{
			// OOB offers may arrive as an IQ or a Message, and any other data is ignored. SOCKS
			// offers are cast to IQ, which throws InvalidCastException for any other object. Other
			// transfer types do nothing.
			switch (type)
			{
				case FileTransferType.OutOfBand:

					if (data is IQ)
					{
						oobManager.StartReceivingFile(originalName, fileName, (IQ)data);
					}
					else if (data is Message)
					{
						oobManager.StartReceivingFile(originalName, fileName, (Message)data);
					}
					break;

				case FileTransferType.SocksProxy:

					siManager.StartReceivingFile(originalName, fileName, (IQ)data);

					break;
			}
		}

		/// <summary>
		/// Attempts to decline an incoming file transfer
		/// </summary>
		/// <param name="type"></param>
		/// <param name="data"></param>
		public void DeclineIncomingFile(FileTransferType type, object data)
		{
			switch (type)
			{
				case FileTransferType.OutOfBand:
					// Only IQ-based OOB offers are declined; a Message-based offer gets no reply.
					if (data is IQ)
					{
						oobManager.DeclineFile((IQ)data);
					}
					break;

				case FileTransferType.SocksProxy:
					siManager.DeclineFile((IQ)data);
					break;
			}
		}

		#endregion

		#region Privacy lists

		public void ApplyPrivacyList(PrivacyList privacyList)
		{
			// A null list returns before anything is sent.
			if (privacyList == null)
				return;

			//apply the list to cached active privacy list
			jabberClient.Presence(PresenceType.unavailable, string.Empty, string.Empty, 0, avatarHash);
			// Unavailable presence has just gone out; the final presence is sent by the callbacks
			// once the list is stored and activated.
			PrivacyIQ piq = new PrivacyIQ(jabberClient.Document);
			jabber.protocol.iq.Privacy priv = piq.Instruction;
			priv.PrivacyListName = privacyList.Name;
			piq.From = jabberClient.JID;
			piq.Type = IQType.set;
			// Each list flag sets a default for one right: messages, subscription and incoming
			// presence. A per-JID item is written only where the item differs from that default.
			bool msgBlockedIn = (privacyList.Flags & PrivacyListFlags.DenyMessagesAsDefaultAction) != 0;
			bool subscriptionBlockedIn = (privacyList.Flags & PrivacyListFlags.DenyPresenceOutAsDefaultAction) != 0;
			bool statusBlockedIn = (privacyList.Flags & PrivacyListFlags.DenyPresenceInAsDefaultAction) != 0;
			foreach (RenriVel.IM.PrivacyItem pi in privacyList.Items)
			{
				bool msgBlockedOnItem = (pi.Flags & PrivacyItemFlags.IgnoreMessages) != 0;
				bool subscriptionBlockedOnItem = (pi.Flags & PrivacyItemFlags.BecomeInvisible) != 0;
				bool statusBlockedOnItem = (pi.Flags & PrivacyItemFlags.IgnoreUsersStatus) != 0;

				// For example, with messages denied by default, an item with IgnoreMessages adds
				// nothing and an item without it adds an allow-message rule for its JID.
				if (msgBlockedOnItem != msgBlockedIn)
				{
					priv.AddPrivacyItem((JID)pi.ResourceIdentifier, msgBlockedOnItem ? PrivacyItemAction.block : PrivacyItemAction.allow, PrivacyItemRights.message);
				}
				if (subscriptionBlockedOnItem != subscriptionBlockedIn)
				{
					priv.AddPrivacyItem((JID)pi.ResourceIdentifier, subscriptionBlockedOnItem ? PrivacyItemAction.block : PrivacyItemAction.allow, PrivacyItemRights.subscription);
				}
				if (statusBlockedOnItem != statusBlockedIn)
				{
					priv.AddPrivacyItem((JID)pi.ResourceIdentifier, statusBlockedOnItem ? PrivacyItemAction.block : PrivacyItemAction.allow, PrivacyItemRights.presenceIn);
				}
			}

			//block everyone else now
			priv.AddPrivacyItem(msgBlockedIn ? PrivacyItemAction.block : PrivacyItemAction.allow, PrivacyItemRights.message);
			priv.AddPrivacyItem(subscriptionBlockedIn ? PrivacyItemAction.block : PrivacyItemAction.allow, PrivacyItemRights.subscription);
			priv.AddPrivacyItem(statusBlockedIn ? PrivacyItemAction.block : PrivacyItemAction.allow, PrivacyItemRights.presenceIn);
			// The per-JID rules come before the three catch-all rules; the list travels as
			// callback state to privacyListStore_Set.
			jabberClient.Tracker.BeginIQ(piq, privacyListStore_Set, privacyList);
        }

		/// <summary>
		/// On success, a second IQ makes the stored list active by name. On error, presence is sent
		/// directly with the current status.
		/// </summary>
		private void privacyListStore_Set(object sender, IQ iq, object data)
		{
			if (iq.Error == null)
			{
				PrivacyList privacyList = data as PrivacyList;
				if (privacyList == null)
					return;

				PrivacyIQ piq = new PrivacyIQ(jabberClient.Document);
				piq.Instruction.ActiveName = privacyList.Name;
				piq.From = (JID)jabberClient.JID.Bare;
				piq.Type = IQType.set;
				jabberClient.Tracker.BeginIQ(piq, privacyList_Set, null);
			}
			else
            {
                SetStatusWithNoPrivacyListHandling(onlineStatus);
			}
		}

		/// <summary>
		/// Presence follows activation whether or not the activation IQ failed.
		/// </summary>
		private void privacyList_Set(object sender, IQ iq, object data)
		{
			SetStatusWithNoPrivacyListHandling(onlineStatus);
		}

		#endregion

		#region Services and profile data

		/// <summary>
		/// Requests the server domain's disco features; the reply builds the root service node,
		/// which then asks for child services.
		/// </summary>
		private void FetchServices()
        {
			DiscoNode node = discoManager.GetNode(jabberClient.Server, null);
			discoManager.BeginGetFeatures(node, initialFeatures_received, null);
        }

		private void initialFeatures_received(DiscoManager sender, DiscoNode node, object state)
		{
			rootServiceNode = new JabberService(this, discoManager, node);
			rootServiceNode.GetChildServices();
		}

        /// <summary>
        /// Refreshes the cached avatar image
        /// </summary>
		public void RefreshOwnAvatarHash()
        {
			// Uses the refresh callback, which resends presence carrying the new hash.
			GetOwnVCard(false);
        }

        /// <summary>
        /// The SpecificUin is recorded before the request goes out, so a second call for the same
        /// contact returns early until the reply arrives.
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

        private void vcard_Retrieved(object sender, IQ iq, object data)
        {
            // An error reply returns before removing the entry, so that contact gets no new
            // request until HandleDisconnect clears the list.
            if (iq.Error != null)
                return;

			// A reply without a from attribute is treated as our own vCard and removes our bare
			// JID from the pending list.
			if (iq.From == null)
			{
				if (vCardRequests.Contains(jabberClient.JID.Bare))
				{
					vCardRequests.Remove(jabberClient.JID.Bare);
				}
				return;
			}

			// Removes the replying bare JID, which matches the stored SpecificUin when that is a
			// bare JID.
			vCardRequests.Remove(iq.From.Bare);

			try
			{
				jabber.protocol.iq.VCard nvc = (jabber.protocol.iq.VCard)iq["vCard"];
				if (nvc != null)
				{
					VCard vc = new VCard(nvc.OwnerDocument);
					vc.InnerXml = nvc.InnerXml;
					ContactItem item = (ContactItem)data;

					ContactIM im = item.PrimaryIM;
					item.BeginUpdate();
					
					// Full name and nickname from the vCard replace the contact's display name and
					// nickname only when present; other name parts are kept.
					item.Name = new ContactName(item.Name.Prefix, item.Name.FirstName, item.Name.MiddleName, item.Name.LastName, item.Name.Suffix, vc.FullName ?? item.Name.DisplayName, vc.Nickname ?? item.Name.NickName, item.Name.Initials, item.Name.Salutation);
                   
                    item.Birthday = vc.Birthday;
					if (vc.Organization != null)
					{
						item.Organization = vc.Organization.OrgName ?? string.Empty;
					}
					item.Description = vc.Description ?? string.Empty;
					// AvatarHash becomes an empty string, not null, when there is no decodable
					// photo, which stops DownloadContactsAvatars from asking again. Any exception
					// while applying the card is swallowed.
					item.AvatarHash = vc.Photo != null && vc.Photo.Bitmap != null ? SHA1HexaHash(vc.Photo.RawData) : string.Empty;

					if (vc.Photo != null && vc.Photo.Bitmap != null)
					{
						item.Avatar = vc.Photo.Bitmap;
					}
					else
					{
						item.Avatar = null;
					}

					item.EndUpdate();
				}
			}
			catch
			{
				//do nothing
			}
        }
		#endregion

		#region Dispose pattern

		/// <summary>
		/// Set after the first call, so repeated Dispose calls do nothing.
		/// </summary>
		private bool disposedValue; // To detect redundant calls

		/// <summary>
		/// Managed cleanup is just Disconnect, which blocks until disconnect handling completes.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					Disconnect();
				}

				disposedValue = true;
			}
		}

		/// <summary>
		/// There is no finalizer, so only this explicit call triggers the cleanup.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}
		#endregion
    }
}
