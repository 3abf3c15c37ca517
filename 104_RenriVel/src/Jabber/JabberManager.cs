/*
 * Connects one Jabber account to its XMPP server and mirrors the server roster, presence and
 * vCards into the account's local contact folder. The constructor configures a JabberClient and
 * wires its events, and the roster, disco, caps and presence managers, to the private handlers
 * below. Signing in goes ChangeIMOnlineStatus → Connect → jabberClient_OnAuthenticate → own vCard
 * → privacy list → SetStatusWithNoPrivacyListHandling, which is the step that finally sends
 * presence. The roster dictionary, the per-JID status cache and the subscribed services each have
 * their own lock object. The disconnected flag and disconnectingLock let Disconnect block until
 * the client's disconnect handler has finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using bedrock;
using bedrock.net;
using jabber;
using jabber.client;
using jabber.connection;
using jabber.protocol;
using jabber.protocol.client;
using jabber.protocol.iq;
using stringprep.steps;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Contact;
using RenriVel.Interop;
using RenriVel.IM;
using RenriVel.Protocols.Jabber;
using RenriVel.Schedule;
using RenriVel.UI;
using RenriVel.Utils;
using MailExceptions;
using Exception = System.Exception;
using RenriVel.Licensing;
using RenriVel.Licensing.Restrictions;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.PrivacyList;
using RenriVel.UI.Forms;
using RenriVel.UI.Notifications;
using Marshaling = RenriVel.Common.UI.Marshalling;
using Microsoft.Experimental.IO;

using ContactIM = RenriVel.Contact.ContactIM;

namespace RenriVel.Jabber
{
	public class JabberManager
	{
		#region Fields

		/// <summary>
		/// Account whose configuration, credentials, logging stream, contact folder and locks this
		/// manager reads and updates.
		/// </summary>
		private readonly JabberAccount account;

		/// <summary>
		/// Monitor on which Disconnect waits and which jabberClient_OnDisconnect pulses once
		/// disconnected is true.
		/// </summary>
		private readonly object disconnectingLock = new object();

		/// <summary>
		/// Guards contacts, and the disconnected checks made alongside it. Where a handler also
		/// takes account.onlineLock, that lock is taken first.
		/// </summary>
		private readonly object contactsLocker;
		/// <summary>
		/// Guards onlineStatuses. HandleDisconnect also holds it while clearing vCardRequests and
		/// subscribedServices.
		/// </summary>
		private readonly object statusesLocker;
		/// <summary>
		/// Guards subscribedServices while roster items and register replies add or remove entries.
		/// </summary>
		private readonly object subscribedServicesLocker;

		private readonly JabberClient jabberClient;

		private readonly DiscoManager discoManager;
		private readonly RosterManager rosterManager;
		private readonly CapsManager capsManager;

		private readonly OOBManager oobManager;
		private readonly SIManager siManager;
		private readonly SOCKSByteStreamsManager socksManager;

		/// <summary>
		/// SHA-1 hex hash of the account's own vCard photo. Every presence this class sends carries
		/// it; it is null when there is no photo or the vCard could not be read.
		/// </summary>
		private string avatarHash;
		/// <summary>
		/// True from the moment Connect starts the client until authentication, an auth error, an
		/// error or a disconnect. While it is true, ChangeIMOnlineStatus does not start a second
		/// connection.
		/// </summary>
		private bool connecting;

		/// <summary>
		/// Starts true. jabberClient_OnConnect sets it false and jabberClient_OnDisconnect sets it
		/// back to true. Handlers check it so they ignore events that arrive after the connection
		/// has dropped.
		/// </summary>
		private bool disconnected = true;

		private Control invokeControl;

		private readonly PresenceManager presenceManager;

		/// <summary>
		/// Status the user asked for. SetStatusWithNoPrivacyListHandling reads this field, not its
		/// argument, to choose the presence it sends, so callers assign it first.
		/// </summary>
		private ExtendedOnlineStatus onlineStatus;

		/// <summary>
		/// Current roster keyed by bare JID string. It is cleared at roster begin and on
		/// disconnect.
		/// </summary>
		private readonly Dictionary<string, Item> contacts;

		/// <summary>
		/// Service tree discovered from the server after login. It is null until
		/// initialFeatures_received runs, and reset to null on disconnect.
		/// </summary>
		private JabberService rootServiceNode;

		/// <summary>
		/// Domain-only roster entries whose register query reported them as registered.
		/// </summary>
		private readonly Dictionary<JID, JabberService> subscribedServices;

		/// <summary>
		/// Last presence seen per contact, including the resources announced for it.
		/// </summary>
		private readonly Dictionary<JID, ExtendedOnlineStatus> onlineStatuses;

		/// <summary>
		/// Bare JIDs with a vCard request in flight, so RefreshCachedProfileData does not send
		/// duplicates.
		/// </summary>
		private readonly List<string> vCardRequests;

		#endregion

		#region Properties

		public JabberClient JabberClient
		{
			get { return jabberClient; }
		}

		public Control InvokeControl
		{
			get { return invokeControl; }
			set { invokeControl = value; }
		}

		/// <summary>
		/// When the client is not authenticated, reports Offline with empty text whatever
		/// onlineStatus holds.
		/// </summary>
		public ExtendedOnlineStatus Status
		{
			get
			{
				OnlineStatus status = Online ? onlineStatus.Status : OnlineStatus.Offline;
				string text = Online ? onlineStatus.Text : string.Empty;
				return new ExtendedOnlineStatus(status, text);
			}
		}

		/// <summary>
		/// Returns a new dictionary with the same entries, so callers can enumerate it while roster
		/// events change the original. The Item objects themselves are shared.
		/// </summary>
		public Dictionary<string, Item> Contacts
		{
			get { return new Dictionary<string, Item>(contacts); }
		}

		public JabberService RootServiceNode
		{
			get { return rootServiceNode; }
		}

		public List<JabberService> SubscribedServices
		{
			get { return new List<JabberService>(subscribedServices.Values); }
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised with the account's own status: on disconnect through invokeControl, and after
		/// each presence update directly on the thread that sent it.
		/// </summary>
		public event EventHandler<PresenceStatusEventArgs> PresenceChanged;

		/// <summary>
		/// Raised through invokeControl each time a contact's status or properties change, carrying
		/// whether this was the first presence seen for that contact.
		/// </summary>
		public event EventHandler<ContactPropertiesChangeEventArgs> ContactPropertiesChanged;

		#endregion

		/// <summary>
		/// Online means authenticated, not just connected. Connection and TLS alone leave it false.
		/// </summary>
		public bool Online
		{
			get { return jabberClient.IsAuthenticated; }
		}

		#region Constructors

		/// <summary>
		/// Builds the client, its managers and the caches, and wires all handlers. Nothing connects
		/// until ChangeIMOnlineStatus is called with a status other than Offline.
		/// </summary>
		public JabberManager(JabberAccount account)
		{
			this.account = account;

			jabberClient = new JabberClient();

			contacts = new Dictionary<string, Item>();

			contactsLocker = new object();
			statusesLocker = new object();
			subscribedServicesLocker = new object();

			onlineStatuses = new Dictionary<JID, ExtendedOnlineStatus>();
			vCardRequests = new List<string>();
			subscribedServices = new Dictionary<JID, JabberService>();

			discoManager = new DiscoManager();
			discoManager.Stream = jabberClient;

			// AutoPresence is off because presence is sent only after the privacy list has been
			// applied, in SetStatusWithNoPrivacyListHandling. AutoLogin lets the client
			// authenticate by itself once the stream is up.
			jabberClient.AutoReconnect = 30;
			jabberClient.AutoStartCompression = false;
			jabberClient.AutoStartTLS = true;
			jabberClient.AutoLogin = true;
			jabberClient.AutoPresence = false;
			jabberClient.KeepAlive = 30;
			jabberClient.LocalCertificate = null;

			// the server is compatible w/ jabber:iq:auth for clear text.
			jabberClient.PlaintextAuth = true;
			// use an automatically-generated unique resource

			jabberClient.Resource = string.Format("{0}-{1}", Application.ProductName.Replace(" ", string.Empty), Guid.NewGuid().ToString().Substring(5));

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

			jabberClient.OnStreamFeatures += jabberClient_OnStreamFeatures;
			jabberClient.OnStreamError += jabberClient_OnStreamError;

			// Roster events drive the local contact folder: begin clears the cache, each item
			// updates or creates a local contact, and end deletes local contacts the roster no
			// longer has.
			rosterManager = new RosterManager();
			rosterManager.Stream = jabberClient;
			rosterManager.AutoSubscribe = true;
			//use auto subscribe = user responses to
			// subscribe requests with a subscribed presence
			// and a request in the other direction.
			rosterManager.OnRosterBegin += rosterManager1_OnRosterBegin;
			rosterManager.OnRosterItem += rosterManager_OnRosterItem;
			rosterManager.OnRosterEnd += rosterManager_OnRosterEnd;
			rosterManager.OnSubscription += rosterManager_OnSubscription;
			rosterManager.OnUnsubscription += rosterManager_OnUnsubscription;

			// The identity and feature list set up below are what other clients discover through
			// entity capabilities and disco#info. They cover MUC, disco, OOB, stream initiation
			// file transfer and SOCKS5 bytestreams.
			capsManager = new CapsManager();
			capsManager.Stream = jabberClient;

			Ident ident = new Ident();
			ident.Category = "client";
			ident.Lang = "en";
			ident.Name = Application.ProductName;
			ident.Type = "pc";

			capsManager.AddIdentity(ident);
			capsManager.Node = "http://www.zaltavik.com";
			capsManager.DiscoManager = discoManager;
			capsManager.AddFeature("http://jabber.org/protocol/muc");
			capsManager.AddFeature("http://jabber.org/protocol/disco#info");
			capsManager.AddFeature("http://jabber.org/protocol/disco#items");
			capsManager.AddFeature("jabber:iq:oob");
			capsManager.AddFeature("jabber:x:oob");
			capsManager.AddFeature("http://jabber.org/protocol/si");
			capsManager.AddFeature("http://jabber.org/protocol/si/profile/file-transfer");
			capsManager.AddFeature("http://jabber.org/protocol/bytestreams");

			// The presence manager is linked to the caps manager so capability hashes in incoming
			// presence can be resolved.
			presenceManager = new PresenceManager();
			presenceManager.CapsManager = capsManager;
			presenceManager.Stream = jabberClient;

			discoManager = new DiscoManager();
			discoManager.Stream = jabberClient;

			// The file-transfer managers are given this instance so that incoming offers can be
			// passed back to StartReceivingIncomingFile and DeclineIncomingFile. The SOCKS manager
			// works through the SI manager.
			oobManager = new OOBManager(jabberClient, this);
			siManager = new SIManager(jabberClient, this);
			socksManager = new SOCKSByteStreamsManager(jabberClient, siManager);
		}

		#endregion

		/// <summary>
		/// A see-other-host stream error redirects the connection. The client is closed and waited
		/// for, then reconnected to the named host with the same port, domain and credentials.
		/// </summary>
		void jabberClient_OnStreamError(object sender, XmlElement rp)
		{
			if ((rp["see-other-host"]) != null)
			{
				Disconnect();
				Connect(rp["see-other-host"].InnerText);
			}
		}

		#region Methods for Handling XMPP Server restrictions

		/// <summary>
		/// Enforces a licensing restriction on which servers may be used. If the restriction
		/// pattern matches anything in the server's stream features, and the configured host does
		/// not match the optional exception pattern, the account is taken offline on a pool thread
		/// and a message box is shown on the main UI control.
		/// </summary>
		void jabberClient_OnStreamFeatures(object sender, XmlElement rp)
		{
			// Check XMPP Server restrictions
			var xmppRestriction = LicensingManager.Instance.Source.GetRestriction<XMPPServerRestriction>();
			if (xmppRestriction == null)
				return;

			var reXmlNode = new Regex(xmppRestriction.ServerAddressRegExp);
			// The match runs over the raw inner XML of the features element, so it can hit any
			// advertised mechanism, host or namespace text.
			bool restrictionPresentInXmlNode = reXmlNode.Matches(rp.InnerXml).Count > 0;
			if (!restrictionPresentInXmlNode)
				return;

			bool isExceptionalXmppAddress = !string.IsNullOrEmpty(xmppRestriction.ExceptionServerAddressRegExp) && Regex.Match(account.JabberConfiguration.Host, xmppRestriction.ExceptionServerAddressRegExp).Success;
			if (isExceptionalXmppAddress)
				return;

			ThreadPool.QueueUserWorkItem(param => account.GoOffline(OfflineReason.Restriction));
			Marshaling.SafeBeginInvoke(UIUtils.GetMainInvokeControl(),
				new MethodInvoker(() =>
				{
					// The message text depends on whether the restriction pattern contains a
					// particular substring.
					var msg = xmppRestriction.ServerAddressRegExp.ToLower().Contains("zaltavex") ? string.Format(Resources.Licensing_base.YourVersionOfProductIsNotDedicatedForZaltaVex, Application.ProductName) : string.Format(Resources.Protocols.Jabber_base.Server0IsIncompatible, account.Configuration.AccountName, Application.ProductName);
					MessageBox.Show(msg, Resources.Protocols.Jabber_base.ConnectionToServerWasTerminated);
				})
			);
		}
		#endregion

		/// <summary>
		/// Handles IQs that the library does not consume, by query namespace: message copies in
		/// FACEBOOK_MESSAGE_NAMESPACE are logged as the user's own outgoing messages, urn:xmpp:ping
		/// gets a result reply, and roster pushes with subscription "remove" delete local contacts.
		/// </summary>
		void jabberClient_OnIQ(object sender, IQ iq)
		{
			const string JABBER_CLIENT_NAMESPACE = "jabber:client";

			// Message received - This message type of stanza (top node) is not implemented in the client
			// This method workaround the type of message sent by facebook
			const string FACEBOOK_MESSAGE_NAMESPACE = "http://www.facebook.com/xmpp/messages";

			if ((iq.NamespaceURI == JABBER_CLIENT_NAMESPACE) && (iq.Query != null))
			{
				if ((iq.Query.NamespaceURI == FACEBOOK_MESSAGE_NAMESPACE) && (iq.Query.Attributes["to"]) != null && (iq.Query.Attributes["self"]) != null)
				{
					// Only copies that come from the account's own server, have a body, and have a
					// "to" that is not the account itself are logged.
					if (IsFromOwnServer(iq) && iq.Query["body"] != null && iq.To.Bare != iq.Query.Attributes["to"].Value)
					{
						// Suppresses echoes. A self="false" copy is logged unless the previous
						// copy was a self copy with the same text less than two seconds earlier.
						// Example: "hi" with self="true" at t=0 and then "hi" with self="false" at
						// t=1s gives one entry; if the second arrives at t=3s it is logged too.
						if (iq.Query.Attributes["self"].Value == "false" && (lastOwnMessageInfo == null ||
						                                                     (DateTime.Now - lastOwnMessageInfo.Date) >= new TimeSpan(0, 0, 2) ||
						                                                     lastOwnMessageInfo.Text != iq.Query["body"].InnerText ||
						                                                     !lastOwnMessageInfo.Self))
						{
							// If the recipient has no local contact, one is created in the account
							// folder with status Online so the outgoing message has a contact to
							// attach to.
							var im = ContactItem.FindContactIMBySpecificUin(iq.Query.Attributes["to"].Value).FirstOrDefault();
							if (im == null)
							{
								string uin = iq.Query.Attributes["to"].Value;

								ContactComposer c = new ContactComposer(ContactType.Contact, Gender.Unknown,
								                                        DateTime.MinValue, new ContactName(string.Empty,
								                                                                           string.Empty, string.Empty,
								                                                                           string.Empty, string.Empty,
								                                                                           string.Empty,
								                                                                           uin,
								                                                                           string.Empty,
								                                                                           string.Empty), uin, string.Empty,
								                                        string.Empty, string.Empty, null, null, null, null, null,
								                                        string.Empty, string.Empty, string.Empty, string.Empty, null,
								                                        null, null, null, string.Empty, string.Empty, string.Empty,
								                                        string.Empty, string.Empty, string.Empty, string.Empty,
								                                        DateTime.MinValue, string.Empty, string.Empty,
								                                        DateTime.MinValue, DateTime.MinValue, string.Empty,
								                                        string.Empty, string.Empty, ScheduleClass.None);
								RenriVel.Contact.ContactIM cim = new RenriVel.Contact.ContactIM(Common.GetDisplayName(uin), Common.GuessIMType(uin), uin,
								                              string.Empty, uin, account,
								                              IM.OnlineStatus.Online, string.Empty, string.Empty, null,
								                              string.Empty);
								c.InstantMessengers.Add(cim);

								ContactItem ci = new ContactItem(c);

								account.AccountFolder.ContactItems.Add(ci);
								im = new ContactIM(cim, ci);
							}

							IMMessageComposer imMessageComposer = new IMMessageComposer(account, im, IMType.Jabber,
							                                                            iq.Query.Attributes["to"].Value, IMFlags.Outgoing,
							                                                            IM.MessageType.ChatMessage, DateTime.Now,
							                                                            string.Empty, string.Empty,
							                                                            iq.Query["body"].InnerText);
							IMManager.Instance.ProcessOwnOutgoingIMMessage(imMessageComposer);
						}

						// Recorded for every copy, logged or not, so the next copy can be compared
						// with it.
						lastOwnMessageInfo = new OwnMessageInfo(iq.Query["body"].InnerText, iq.Query.Attributes["self"].Value != "false");
					}

					// Marked handled for every query in this namespace, even when nothing was
					// logged, so the IQ is not answered elsewhere.
					iq.Handled = true;
				}
				else if (iq.Query.NamespaceURI == "urn:xmpp:ping")
				{
					IQ pingReply = new IQ(jabberClient.Document);
					pingReply.ID = iq.ID;
					pingReply.Type = IQType.result;
					pingReply.From = jabberClient.JID;
					pingReply.To = iq.From;
					XmlElement pingElement = jabberClient.Document.CreateElement("ping", "urn:xmpp:ping");
					pingReply.AppendChild(pingElement);
					// set handled so iqhandler doesnt send back empty ping reply from client
					iq.Handled = true;
					jabberClient.Tracker.BeginIQ(pingReply, null, null);
				}
				else
				{
					// Roster pushes are acted on only when they come from the account's own server
					// or bare JID. Pushes from any other sender are ignored.
					if (!IsFromOwnServer(iq))
						return;

					List<ContactItem> removedItems;
					lock (contactsLocker)
					{
						// After a disconnect the contacts cache has already been cleared, so a
						// late push is dropped.
						if (disconnected)
							return;

						removedItems = new List<ContactItem>();
						foreach (XmlNode xmlNode in iq.Query.ChildNodes)
						{
							try
							{
								Item item = xmlNode as Item;
								if ((item != null) && (item.NamespaceURI == "jabber:iq:roster"))
								{
									// Remove item from the roster
									// http://etree.org/xmppguide/#roster:remove
									if (item.JID != null && item.Subscription == Subscription.remove)
									{
										// Every local contact item holding this bare JID is queued
										// for removal, and the items are removed in one call after
										// the loop.
										var localIMContactItems = ContactItem.FindContactIMBySpecificUin(item.JID.Bare, account.AccountFolder).ToList();
										foreach (var localIMContactItem in localIMContactItems)
											removedItems.Add(localIMContactItem.parentItem);

										if (contacts.ContainsKey(item.JID.Bare))
											contacts.Remove(item.JID.Bare);
									}
								}
							}
							catch (ProhibitedCharacterException e)
							{
							}
						}

						if (removedItems.Count > 0)
							account.AccountFolder.ContactItems.RemoveRange(removedItems);
					}
				}
			}
		}

		private OwnMessageInfo lastOwnMessageInfo;

		/// <summary>
		/// Decides whether an IQ counts as coming from the account itself. It is true for a missing
		/// sender, the account's own bare JID, or the server domain, each compared
		/// case-insensitively.
		/// </summary>
		private bool IsFromOwnServer(IQ iq)
		{
			// Stanzas without a sender come from the server on behalf of the account
			if (string.IsNullOrEmpty(iq.GetAttribute("from")) || iq.From == null)
				return true;

			string fromBare = iq.From.Bare;
			if (jabberClient.JID != null && string.Equals(fromBare, jabberClient.JID.Bare, StringComparison.OrdinalIgnoreCase))
				return true;

			return !string.IsNullOrEmpty(jabberClient.Server) && string.Equals(fromBare, jabberClient.Server, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Writes every received stanza text to the account's protocol log with an "S: " prefix.
		/// Sent text gets "C: " in the handler below.
		/// </summary>
		void jabberClient_OnReadText(object sender, string txt)
		{
			lock (account.loggingLock)
			{
				if (account.LoggingStream != null)
					account.LoggingStream.WriteLine("S: " + txt);
			}
		}

		void jabberClient_OnWriteText(object sender, string txt)
		{
			lock (account.loggingLock)
			{
				if (account.LoggingStream != null)
					account.LoggingStream.WriteLine("C: " + txt);
			}
		}

		/// <summary>
		/// After an authentication failure the user is asked for credentials again. If new ones are
		/// given, the client is closed and waited for, then reconnected from the configured host.
		/// </summary>
		void jabberClient_OnAuthError(object sender, XmlElement rp)
		{
			connecting = false;

			if (account.Credentials.ReacquireCredentials(invokeControl, Resources.Protocols.Jabber_base.JabberAccount, null))
			{
				Disconnect();
				Connect();
			}
		}

		private void Connect()
		{
			Connect(account.JabberConfiguration.Host);
		}

		/// <summary>
		/// networkHost is where the socket connects, which can differ from the XMPP domain after a
		/// see-other-host redirect. The domain always comes from ServerDomain.
		/// </summary>
		private void Connect(string networkHost)
		{
			jabberClient.NetworkHost = networkHost;
			jabberClient.Port = account.JabberConfiguration.Port;

			// When the account prompts for credentials and no password is stored, a cancelled
			// prompt leaves the account disconnected and connecting stays false.
			if (account.AskForCredentials && string.IsNullOrEmpty(account.Credentials.Password))
				if (!account.Credentials.ReacquireCredentials(invokeControl, "Jabber", null))
					return;

			jabberClient.Server = account.JabberConfiguration.ServerDomain;
			jabberClient.User = account.Credentials.UserName;
			jabberClient.Password = account.Credentials.Password;
			jabberClient.SSL = account.JabberConfiguration.UseSSL;

			// For OAuth credentials the stored password is the access token, so it is passed both
			// as the password and as OAuthAccessToken.
			if (account.Credentials.IsOAuth)
			{
				jabberClient.OAuthApiKey = account.Credentials.OAuthHelper.DeveloperKey;
				jabberClient.OAuthAccessToken = account.Credentials.Password;
			}

			// Without a server domain nothing is started, and connecting stays false so a later
			// status change can try again.
			if (!string.IsNullOrEmpty(jabberClient.Server))
			{
				connecting = true;
				jabberClient.Connect();
			}
		}

		/// <summary>
		/// Closes the client and blocks the caller until jabberClient_OnDisconnect (also reached
		/// through jabberClient_OnError) has cleared the caches and set disconnected. Monitor.Wait
		/// releases disconnectingLock so that handler can take it.
		/// </summary>
		public void Disconnect()
		{
			connecting = false;

			jabberClient.Close();
			lock (disconnectingLock)
			{
				while (!disconnected)
					Monitor.Wait(disconnectingLock);
			}
		}

		public void Unload()
		{
		}

		/// <summary>
		/// Returns the first local contact for the bare JID. If there is none, it builds a
		/// temporary Online entry that is not added to the folder.
		/// </summary>
		public IContactIM GetContactIM(JID jid)
		{
			foreach (ContactIM im in ContactItem.FindContactIMBySpecificUin(jid.Bare, account.AccountFolder))
				return im;
			return new RenriVel.Contact.ContactIM(Common.GetDisplayName(jid), Common.GuessIMType((string) jid), jid.Bare, string.Empty, jid.Bare,
			                     account, IM.OnlineStatus.Online, string.Empty, string.Empty, null, string.Empty);
		}

		/// <summary>
		/// A certificate is accepted only when SslPolicyErrors is None. Any chain, name or
		/// availability error rejects it.
		/// </summary>
		private bool jabberClient_OnInvalidCertificate(object sender, X509Certificate certificate, X509Chain chain,
		                                               SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == SslPolicyErrors.None;
		}

		/// <summary>
		/// Authentication is followed by the own vCard request, whose startup callback applies a
		/// privacy list and then sends presence, and by service discovery on the server domain.
		/// </summary>
		private void jabberClient_OnAuthenticate(object sender)
		{
			connecting = false;

			GetOwnVCard(true);
			FetchServices();
		}

		/// <summary>
		/// startupRequest picks the callback. The startup callback applies a privacy list before
		/// presence; the other callback only resends presence with the updated avatar hash.
		/// </summary>
		private void GetOwnVCard(bool startupRequest)
		{
			VCardIQ vcardIQ = new VCardIQ(jabberClient.Document);
			vcardIQ.From = jabberClient.JID;
			vcardIQ.Type = IQType.get;

			if (startupRequest)
				jabberClient.Tracker.BeginIQ(vcardIQ, new IqCB(ownVCard_RetrievedOnStartup), null);
			else
				jabberClient.Tracker.BeginIQ(vcardIQ, new IqCB(ownVCard_Retrieved), null);
		}

		/// <summary>
		/// On an error reply avatarHash keeps its previous value. A parse failure, or a vCard
		/// without a bitmap photo, clears it to null.
		/// </summary>
		private void HandleOwnVCardResult(IQ iq)
		{
			if (iq.Error == null)
			{
				try
				{
					jabber.protocol.iq.VCard vcard = ((jabber.protocol.iq.VCard) iq["vCard"]);
					if (vcard != null)
					{
						VCard vc = new VCard(vcard.OwnerDocument);
						vc.InnerXml = vcard.InnerXml;

						if ((vc.Photo != null) && (vc.Photo.Bitmap != null))
						{
							avatarHash = SHA1HexaHash(vc.Photo.RawData);
						}
						else
						{
							avatarHash = null;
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
		/// Lower-case hex, two digits per byte. Example: bytes 0x0A, 0xFF give "0aff".
		/// </summary>
		private static string HexString(IEnumerable<byte> buf)
		{
			var sb = new StringBuilder();
			foreach (byte b in buf)
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}

		/// <summary>
		/// A SHA-1 hash is 20 bytes, so the result is always a 40-character hex string. It is used
		/// for both the own avatar hash and contact avatar hashes.
		/// </summary>
		private static string SHA1HexaHash(byte[] buf)
		{
			return HexString(SHA1.Create().ComputeHash(buf));
		}

		private void ownVCard_Retrieved(object sender, IQ iq, object data)
		{
			HandleOwnVCardResult(iq);

			SetStatusWithNoPrivacyListHandling(onlineStatus);
		}

		private void ownVCard_RetrievedOnStartup(object sender, IQ iq, object data)
		{
			HandleOwnVCardResult(iq);

			// Picks the invisibility list when the requested status is Invisible, otherwise the
			// primary list. ApplyPrivacyList's callbacks then send the initial presence, or skip
			// the list entirely when it is null.
			PrivacyList privacyList = (PrivacyList) ((onlineStatus.Status == OnlineStatus.Invisible) ? account.InvisibilityPrivacyList : account.PrimaryPrivacyList);
			ApplyPrivacyList(privacyList);
		}

		private void rosterManager1_OnRosterBegin(object sender)
		{
			lock (contactsLocker)
				contacts.Clear();
		}

		/// <summary>
		/// Applies one roster item to the cache and the local folder. Items arriving while the
		/// account is offline or disconnected are ignored.
		/// </summary>
		private void rosterManager_OnRosterItem(object sender, Item ri)
		{
			lock (account.onlineLock)
			{
				lock (contactsLocker)
				{
					if (disconnected || !account.IsOnline)
						return;

					// A "remove" item drops the cached entry and any subscribed service for the
					// same JID. Local contact items are left to the roster-push and roster-end
					// handlers.
					if (ri.Subscription == Subscription.remove)
					{
						if (contacts.ContainsKey(ri.JID.Bare))
						{
							contacts.Remove(ri.JID.Bare);
							lock (subscribedServicesLocker)
							{
								if (subscribedServices.ContainsKey(ri.JID))
									subscribedServices.Remove(ri.JID);
							}
						}
					}
					else
					{
						if (contacts.ContainsKey(ri.JID.Bare))
						{
							contacts[ri.JID.Bare] = ri;
						}
						else
						{
							contacts.Add(ri.JID.Bare, ri);
							// A JID without a user part is a bare domain such as a gateway, so a
							// register query is sent to find out whether the account is registered
							// with it.
							if (ri.JID.User == null)
							{
								RegisterIQ registerIQ = new RegisterIQ(jabberClient.Document);
								registerIQ.Type = IQType.get;
								registerIQ.From = jabberClient.JID;
								registerIQ.To = ri.JID;

								jabberClient.Tracker.BeginIQ(registerIQ, new IqCB(jabberClient_OnGetRegisterInfo), null);
							}
						}
						SynchronizeIMContactWithLocalFolder(ri);							
					}			
				}
			}
		}

		/// <summary>
		/// Adds the service to subscribedServices only when the reply is not an error, carries a
		/// Register query and reports Registered. A duplicate JID is not added again.
		/// </summary>
		private void jabberClient_OnGetRegisterInfo(object sender, IQ iq, object data)
		{
			if (iq.Type != IQType.error)
			{
				Register register = iq.Query as Register;
				if (register == null)
					return;

				if (register.Registered)
				{
					lock (subscribedServicesLocker)
					{
						if (!subscribedServices.ContainsKey(iq.From))
						{
							JabberService service = new JabberService(jabberClient, iq.From);
							subscribedServices.Add(iq.From, service);
						}
					}
				}
			}
		}

		/// <summary>
		/// Makes the local folder match one roster item. The display name is the roster nickname,
		/// else the JID's user part, else the bare JID; the group is the item's first group or
		/// empty.
		/// </summary>
		private void SynchronizeIMContactWithLocalFolder(Item item)
		{
			// http://etree.org/xmppguide/#roster:bad
			if (item.JID == null)
				return;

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
			if (item.GetGroups().Length > 0)
				group = item.GetGroups()[0].GroupName;

			var localContacts = ContactItem.FindContactIMBySpecificUin(item.JID.Bare, account.AccountFolder).ToList();

			// Update cached contact information
			foreach (ContactIM localContact in localContacts)
			{
				// Updates the first local entry found and returns, so a new contact item is
				// created below only when no local entry matched.
				localContact.DisplayName = displayName;
				localContact.parentItem.FileAs = displayName;
				localContact.Group = group;

				if (localContact.parentItem != null)
				{
					localContact.parentItem.Name.NickName = displayName;
					localContact.parentItem.Name.DisplayName = displayName;
				}
				return;

			}
			// Add new contact item
			{
				// New contacts start Offline. Presence handling sets their real status later.
				ContactComposer c = new ContactComposer(ContactType.Contact, Gender.Unknown, DateTime.MinValue, new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, displayName, string.Empty, string.Empty), displayName, string.Empty, string.Empty, string.Empty, null, null, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, null,
				                                        null, null, null, string.Empty, string.Empty, string.Empty,
				                                        string.Empty, string.Empty, string.Empty, string.Empty,
				                                        DateTime.MinValue, string.Empty, string.Empty,
				                                        DateTime.MinValue, DateTime.MinValue, string.Empty,
				                                        string.Empty, string.Empty, ScheduleClass.None);

				{
					RenriVel.Contact.ContactIM cim = new RenriVel.Contact.ContactIM(displayName, Common.GuessIMType(item.JID.Bare), item.JID.Bare, "", item.JID.Bare, account, IM.OnlineStatus.Offline, string.Empty, string.Empty,
					                              null, group);			
					c.InstantMessengers.Add(cim);
					{
						ContactItem ci = new ContactItem(c);
						account.AccountFolder.ContactItems.Add(ci);
					}					
				}
			}
		}

		/// <summary>
		/// Runs at roster end. Each local contact item whose messengers have no SpecificUin in the
		/// roster is deleted; for example, an empty roster deletes every item in the account
		/// folder.
		/// </summary>
		private void RemoveIMContactsNotPresentInRoster()
		{
			lock (contactsLocker)
			{
				if (disconnected)
					return;

				List<ContactItem> contactItemsToRemove = new List<ContactItem>();
				foreach (ContactItem contactItem in account.AccountFolder.ContactItems)
				{
					bool hasJID = contactItem.InstantMessengers.Any(im => contacts.ContainsKey(im.SpecificUin));
					if (!hasJID)
						contactItemsToRemove.Add(contactItem);
				}

				if (contactItemsToRemove.Count > 0)
					account.AccountFolder.ContactItems.RemoveRange(contactItemsToRemove);
			}
		}

		/// <summary>
		/// Runs when the stream connects, before authentication, which re-enables the handlers that
		/// check disconnected.
		/// </summary>
		private void jabberClient_OnConnect(object sender, StanzaStream stream)
		{
			disconnected = false;
		}

		private void rosterManager_OnRosterEnd(object sender)
		{
			lock (account.onlineLock)
			{
				RemoveIMContactsNotPresentInRoster();
			}
		}

		/// <summary>
		/// Marks each roster contact's local entries Unknown and raises ContactPropertiesChanged
		/// for them. JIDs with no local entry get a temporary unbound entry instead. It then clears
		/// all caches and reports the account Offline.
		/// </summary>
		private void HandleDisconnect()
		{
			lock (contactsLocker)
			{
				connecting = false;
				rootServiceNode = null;

				foreach (string jid in contacts.Keys)
				{
					bool foundMyself = false;
					var localContacts = ContactItem.FindContactIMBySpecificUin(jid).ToList();
					lock (statusesLocker)
						onlineStatuses.Remove((JID) jid);
					foreach (ContactIM im in localContacts)
					{
						if (im.IMType != IMType.Unknown)
						{
							im.Status = IM.OnlineStatus.Unknown;

							if (ContactPropertiesChanged != null)
							{
								// Copied into a local so each queued delegate raises the event for
								// its own contact rather than the loop variable.
								IContactIM imCopy = im;
								Marshaling.SafeBeginInvoke(invokeControl,
									new MethodInvoker(()
									=> ContactPropertiesChanged(this, new ContactPropertiesChangeEventArgs(imCopy, false))));
							}

							foundMyself = true;
						}
					}

					if (!foundMyself)
					{
						if (ContactPropertiesChanged != null)
						{
							string group = string.Empty;
							if (contacts[jid].GetGroups().Length > 0)
								group = contacts[jid].GetGroups()[0].GroupName;

							var unknownIM = new RenriVel.Contact.ContactIM(
								contacts[jid].JID.User ?? contacts[jid].JID.Bare,
								Common.GuessIMType(contacts[jid].JID.Bare), string.Empty, string.Empty,
								contacts[jid].JID.Bare, null, IM.OnlineStatus.Unknown, string.Empty,
								string.Empty, null, group);

							Marshaling.SafeBeginInvoke(invokeControl, 
								new MethodInvoker(() => ContactPropertiesChanged(this, new ContactPropertiesChangeEventArgs(unknownIM, false))));
						}
					}
				}

				lock (statusesLocker)
				{
					onlineStatuses.Clear();
					vCardRequests.Clear();
					subscribedServices.Clear();
				}

				contacts.Clear();
			}

			if (PresenceChanged != null)
				Marshaling.SafeBeginInvoke(invokeControl,
				                           new MethodInvoker(() =>
				                           PresenceChanged(this,
				                                           new PresenceStatusEventArgs(new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty)))));
		}

		/// <summary>
		/// Always sets disconnected and pulses in finally, even if HandleDisconnect throws, so a
		/// Disconnect caller never waits forever.
		/// </summary>
		private void jabberClient_OnDisconnect(object sender)
		{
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
		/// Logs the exception, reports it through GUIStatus on the UI control, then runs the
		/// disconnect handler directly so caches are cleared and a waiting Disconnect returns. IO
		/// and socket failures become ConnectionException; anything else becomes
		/// OperationException.
		/// </summary>
		private void jabberClient_OnError(object sender, Exception ex)
		{
			lock (account.loggingLock)
			{
				if (account.LoggingStream != null)
					account.LoggingStream.WriteLine("OnError: " + ex);
			}

			connecting = false;

			Exception statusException;
			if (ex is IOException || ex is AsyncSocketConnectionException || ex is SocketException)
			{
				statusException = new ConnectionException(account, string.Empty, ex.Message);
			}
			else
			{
				statusException = new OperationException(account, ex.Message);
			}

			Marshaling.SafeBeginInvoke(invokeControl,
			                           new MethodInvoker(() => GUIStatus.Instance.ReportException(statusException, account)));

			jabberClient_OnDisconnect(sender);
		}

		/// <summary>
		/// An incoming subscription request opens the subscription form on the UI control with a
		/// temporary contact built from the requester's bare JID.
		/// </summary>
		private void rosterManager_OnSubscription(RosterManager manager, Item ri, Presence pres)
		{
			if (disconnected)
				return;

			if (pres.From != null)
			{
				string uin = pres.From.Bare;
				RenriVel.Contact.ContactIM im = new RenriVel.Contact.ContactIM(Common.GetDisplayName(uin), Common.GuessIMType(uin), uin, string.Empty,
				                             uin, account, IM.OnlineStatus.Unknown, string.Empty, string.Empty, null,
				                             string.Empty);

				Marshaling.SafeBeginInvoke(invokeControl,
				                           new MethodInvoker(() =>
				                           FormIMContactSubscription.Instance.AddContactAndShow(im, account, manager, pres)));
			}
		}

		/// <summary>
		/// Marks every local entry for the sender NotAuthorized. The remove flag is left as the
		/// roster manager set it.
		/// </summary>
		private void rosterManager_OnUnsubscription(RosterManager manager, Presence pres, ref bool remove)
		{
			if (disconnected)
				return;

			var im = ContactItem.FindContactIMBySpecificUin(pres.From.Bare).ToList();
			foreach (IContactIM imm in im)
			{
				if (imm.IMType != IMType.Unknown)
					imm.Status = IM.OnlineStatus.NotAuthorized;
			}
		}

		/// <summary>
		/// Converts one presence stanza into a status, updates the per-JID cache and notifies
		/// listeners. It takes account.onlineLock, then statusesLocker, then contactsLocker, the
		/// same order the roster handler uses.
		/// </summary>
		private void jabberClient_OnPresence(object sender, Presence pres)
		{
			lock (account.onlineLock)
			{
				if (!account.IsOnline || disconnected)
					return;

				OnlineStatus status = OnlineStatus.Unknown;

				if (pres.Error != null)
				{
					// A presence error with no sender, or from the account itself, refers to
					// presence this client sent. A rejected "invisible" show falls back to plain
					// Online; any other rejected presence takes the account offline.
					if (string.IsNullOrEmpty(pres.GetAttribute("from")) || pres.From.Bare == jabberClient.JID.Bare)
					{
						// We sent the error message
						if (string.Equals(pres.Show, "invisible"))
						{
							ChangeIMOnlineStatus(new ExtendedOnlineStatus(OnlineStatus.Online,
							                                              Common.GetDefaultOnlineStatusText(OnlineStatus.Online)));
						}
						else
						{
							ChangeIMOnlineStatus(new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty));
						}
						return;
					}
					// Errors about contacts map to NotAuthorized for code 403 and to Unknown
					// otherwise.
					status = (pres.Error.Code == 403) ? OnlineStatus.NotAuthorized : OnlineStatus.Unknown;
				}
				else if (!pres.HasAttribute("type") || (pres.Type == PresenceType.available))
				{
					if (pres.Show == null)
					{
						status = OnlineStatus.Online;
					}
					else
					{
						// The show value is matched case-insensitively. Unknown values, including
						// "invisible", count as Online.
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
				else if (pres.Type == PresenceType.unsubscribed)
				{
					status = OnlineStatus.NotAuthorized;
				}
				else if (pres.Type == PresenceType.unavailable || pres.Type == PresenceType.error)
				{
					status = OnlineStatus.Offline;
				}
				else if (pres.Type == PresenceType.subscribe || pres.Type == PresenceType.subscribed || pres.Type == PresenceType.unsubscribe)
				{
					return;
				}

				if (pres.From == null)
					return;

				var localContacts = ContactItem.FindContactIMBySpecificUin(pres.From.Bare).ToList();

				bool initialchange;

				ExtendedOnlineStatus oldItemStatus;
				ExtendedOnlineStatus newItemStatus;
				lock (statusesLocker)
				{
					// The first presence for a JID creates the cache entry and counts as an
					// initial change, which updates listeners but does not show a notification
					// window.
					if (!onlineStatuses.TryGetValue(pres.From.Bare, out oldItemStatus))
					{
						newItemStatus = new ExtendedOnlineStatus(status, pres.Status, pres.AvatarHash);
						if (!string.IsNullOrEmpty(pres.From.Resource))
							newItemStatus.AddResource(pres.From.Resource);
						onlineStatuses.Add(pres.From.Bare, newItemStatus);
						initialchange = true;
					}
					else
					{
						// A presence identical in status, text and avatar hash to the cached one
						// is dropped before anything is updated.
						if (oldItemStatus.Status == status && oldItemStatus.Text == pres.Status && oldItemStatus.AvatarHash == pres.AvatarHash)
							return;						
							// No changes, return...
							

						newItemStatus = onlineStatuses[pres.From.Bare];
						newItemStatus.Status = status;
						newItemStatus.Text = pres.Status;
						newItemStatus.AvatarHash = pres.AvatarHash;
						// Resources are tracked per full JID: an Offline presence removes its
						// resource, and any other status adds it.
						if (!string.IsNullOrEmpty(pres.From.Resource))
						{
							if (status == OnlineStatus.Offline)
								newItemStatus.RemoveResource(pres.From.Resource);
							else
								newItemStatus.AddResource(pres.From.Resource);
						}
						initialchange = false;
					}
				}

				lock (contactsLocker)
				{
					if (disconnected)
						return;

					bool foundMyself = false;
					foreach (ContactIM im in localContacts)
					{
						if (im.IMType != IMType.Unknown)
						{
							// Entries bound to another account are skipped. Unbound entries take
							// the status but raise no event from this loop.
							if (im.BoundAccount == null || im.BoundAccount == this.account)
							{
								im.Status = status;
							}

							if (im.BoundAccount != null && im.BoundAccount == account)
							{
								// When a third-party contact owned by this account announces a
								// different avatar hash, its vCard is requested again. If only the
								// avatar changed, the method returns here without notifying
								// listeners.
								if ((pres.From.Bare != jabberClient.JID.Bare)
								    && (pres.AvatarHash != im.AvatarHash)
									// THIRD PARTY CONTACT
									&& ((ContactIM)im).parentItem.Account == account)
								{
									RefreshCachedProfileData(im);

									if (oldItemStatus != null && oldItemStatus.Status == status && oldItemStatus.Text == pres.Status)
										return;
										// No changes, return...
										
								}

								if ((ContactPropertiesChanged != null) || !initialchange)
								{
									IContactIM imCopy = im;
									Marshaling.SafeBeginInvoke(invokeControl,
										new MethodInvoker(() =>
										{
											if (ContactPropertiesChanged != null)
												ContactPropertiesChanged(this,
													new ContactPropertiesChangeEventArgs(imCopy, initialchange));

											if (!initialchange)
												ShowStatusNotificationWindow(imCopy);
										}));
								}

								foundMyself = true;
							}
						}
					}

					// If no local entry was bound to this account, listeners still get a temporary
					// entry carrying the new status.
					if (!foundMyself && ((ContactPropertiesChanged != null) || !initialchange))
					{
						RenriVel.Contact.ContactIM im = new RenriVel.Contact.ContactIM(pres.From.User ?? pres.From.Bare, Common.GuessIMType(pres.From.Bare),
						                             string.Empty, string.Empty, pres.From.Bare, account, status, string.Empty,
						                             string.Empty, null, string.Empty);
						Marshaling.SafeBeginInvoke(invokeControl,
							new MethodInvoker(() =>
							{
								if (ContactPropertiesChanged != null)
									ContactPropertiesChanged(this, new ContactPropertiesChangeEventArgs(im, initialchange));
								if (!initialchange)
									ShowStatusNotificationWindow(im);
							}));
					}
				}
			}
		}

		/// <summary>
		/// Sends presence type "subscribed" to allow the contact to see this account's presence.
		/// RequestAuthorization sends "subscribe" and RemoveAuthorization sends "unsubscribed".
		/// </summary>
		public void GrantAuthorization(IContactIM im)
		{
			Presence pres = new Presence(jabberClient.Document);
			pres.To = new JID(im.SpecificUin);
			pres.Type = PresenceType.subscribed;
			jabberClient.Write(pres);
		}

		public void RequestAuthorization(IContactIM im)
		{
			Presence pres = new Presence(jabberClient.Document);
			pres.To = new JID(im.SpecificUin);
			pres.Type = PresenceType.subscribe;
			jabberClient.Write(pres);
		}

		public void RemoveAuthorization(IContactIM im)
		{
			Presence pres = new Presence(jabberClient.Document);
			pres.To = new JID(im.SpecificUin);
			pres.Type = PresenceType.unsubscribed;
			jabberClient.Write(pres);
		}

		/// <summary>
		/// A notification is queued only while none of this application's forms is active and the
		/// contact has a Uin.
		/// </summary>
		private void ShowStatusNotificationWindow(IContactIM im)
		{
			if ((im.Uin != null) && Form.ActiveForm == null)
			{
				Notifier.Instance.AddNotification(im, im.BoundAccount);
			}
		}

		/// <summary>
		/// Untracked JIDs report Unknown with empty text. Returned entries are the cached objects,
		/// not copies.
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
		/// Incoming messages are handed to IMManager on the UI control. Error-type messages are
		/// logged too, with the body prefixed by the "can't send" text.
		/// </summary>
		private void jabberClient_OnMessage(object sender, jabber.protocol.client.Message msg)
		{
			Marshaling.SafeBeginInvoke(invokeControl,
				new MethodInvoker(() =>
				{
					if (msg.Type != jabber.protocol.client.MessageType.error)
					{
						IMManager.Instance.ProcessIncomingIMMessage(account,
							msg.From == null ? string.Empty : msg.From.Bare,
							msg.Thread, msg.Subject, msg.Body);
					}
					else
					{
						IMManager.Instance.ProcessIncomingIMMessage(account,
							msg.From == null ? string.Empty : msg.From.Bare,
							msg.Thread, msg.Subject, string.Format("{0}: {1}", Resources.Protocols.Jabber_base.CantSend, msg.Body));
					}
				}));
		}

		/// <summary>
		/// Always sends as type "chat" to the contact's SpecificUin, with this client's full JID as
		/// sender.
		/// </summary>
		public void SendMessage(IIMMessage message)
		{
			jabber.protocol.client.Message msg = new jabber.protocol.client.Message(jabberClient.Document);
			msg.To = new JID(message.UserIM.SpecificUin);
			msg.From = jabberClient.JID;

			msg.Body = message.Message;
			msg.Type = jabber.protocol.client.MessageType.chat;
			jabberClient.Write(msg);
		}

		public void SendFile(IContactIM im, string fileName, string description)
		{
			siManager.SendFile(new JID(im.SpecificUin), fileName, description);
		}

		/// <summary>
		/// Switching to or from Invisible applies the matching privacy list, whose callbacks resend
		/// presence afterwards. Any other status change sends presence at once.
		/// </summary>
		private void SetStatus(ExtendedOnlineStatus newStatus)
		{
			if (newStatus.Status == OnlineStatus.Invisible)
			{
				onlineStatus = newStatus;
				ApplyPrivacyList((PrivacyList) account.InvisibilityPrivacyList);
			}
			else
			{
				if (onlineStatus.Status == OnlineStatus.Invisible)
				{
					// Revert from invisible status, apply normal privacy list for other account status
					onlineStatus = newStatus;
					ApplyPrivacyList((PrivacyList) account.PrimaryPrivacyList);
				}
				else
				{
					onlineStatus = newStatus;
					SetStatusWithNoPrivacyListHandling(newStatus);
				}
			}
		}

		/// <summary>
		/// Maps onlineStatus to a show value: Online sends none, FreeForChat "chat", Away "away",
		/// NotAvailable "xa", DoNotDisturb "dnd", Invisible "invisible". Other statuses send no
		/// presence but still refresh avatars and raise PresenceChanged.
		/// </summary>
		private void SetStatusWithNoPrivacyListHandling(ExtendedOnlineStatus newStatus)
		{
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

			// Download avatars already in contacts folder
			DownloadContactsAvatars();

			if (PresenceChanged != null)
				PresenceChanged(this, new PresenceStatusEventArgs(onlineStatus));
		}

		/// <summary>
		/// Requests a vCard for each contact whose primary messenger has no avatar yet.
		/// RefreshCachedProfileData skips JIDs already pending.
		/// </summary>
		private void DownloadContactsAvatars()
		{
			// Download avatars already in contacts folder
			foreach (ContactItem contactItem in account.AccountFolder.ContactItems)
			{
				if (!contactItem.PrimaryIM.AvatarRetrieved)
					RefreshCachedProfileData(contactItem.PrimaryIM);
			}
		}

		/// <summary>
		/// Offline disconnects and blocks until disconnect handling finishes. While not
		/// authenticated, the status is only stored and a connection started unless one is already
		/// in progress; the stored status is sent after login.
		/// </summary>
		public void ChangeIMOnlineStatus(ExtendedOnlineStatus newStatus)
		{
			if (newStatus.Status == OnlineStatus.Offline)
			{
				onlineStatus = newStatus;
				Disconnect();
				return;
			}

			if (!jabberClient.IsAuthenticated)
			{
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

		/// <summary>
		/// Turns a transport service on or off by sending it available or unavailable presence with
		/// priority 5. In both cases cached statuses of JIDs hosted on that service are dropped;
		/// for example, for service g, u@g is removed but g itself is kept.
		/// </summary>
		public void ToggleServiceOnlineStatus(JID jid)
		{
			Presence pres = new Presence(jabberClient.Document);
			pres.Priority = "5";
			pres.To = jid;

			if (GetItemOnlineStatus(jid).Status == OnlineStatus.Online)
			{
				pres.Type = PresenceType.unavailable;

				List<JID> removedStatusList;
				lock (statusesLocker)
				{
					removedStatusList = new List<JID>();
					foreach (JID key in onlineStatuses.Keys)
					{
						if (key.Server == jid.Bare && key.Bare != jid.Bare)
						{
							removedStatusList.Add(key);
						}
					}
					foreach (JID key in removedStatusList)
					{
						onlineStatuses.Remove(key);
					}
				}
			}
			else
			{
				pres.Type = PresenceType.available;

				List<JID> removedStatusList;
				lock (statusesLocker)
				{
					removedStatusList = new List<JID>();
					foreach (JID key in onlineStatuses.Keys)
					{
						if (key.Server == jid.Bare && key.Bare != jid.Bare)
						{
							removedStatusList.Add(key);
						}
					}
					foreach (JID key in removedStatusList)
					{
						onlineStatuses.Remove(key);
					}
				}
			}
			jabberClient.Write(pres);
		}

		/// <summary>
		/// An empty group is sent as no groups rather than a group with an empty name.
		/// </summary>
		public void AddContact(IContactIM contactim)
		{
			jabberClient.Subscribe(contactim.SpecificUin,
			                       contactim.DisplayName, contactim.Group == string.Empty ? null : new string[] {contactim.Group});
		}

		public void RemoveContact(IContactIM contactim)
		{
			jabberClient.RemoveRosterItem(contactim.SpecificUin);
		}

		/// <summary>
		/// Edits a clone of the cached roster item so the cache changes only when the server pushes
		/// the update back. Unknown JIDs are sent as a new item with just JID and nickname.
		/// </summary>
		public void RenameContact(IContactIM contactim, string newName)
		{
			RosterIQ rosterIQ = new RosterIQ(jabberClient.Document);
			rosterIQ.Type = IQType.set;
			Roster roster = rosterIQ.Instruction;
			if (contacts.ContainsKey(contactim.SpecificUin))
			{
				Item item = (Item) contacts[contactim.SpecificUin].Clone();
				item.Nickname = newName;
				roster.AddChild(item);
			}
			else
			{
				Item item = roster.AddItem();
				item.JID = contactim.SpecificUin;
				item.Nickname = newName;
			}
			jabberClient.Write(rosterIQ);
		}

		/// <summary>
		/// Each item in the old group loses every group it has and gets only the new one. Example:
		/// an item in "A" and "B" renamed from "A" to "C" ends up only in "C". Items are edited in
		/// the cache directly.
		/// </summary>
		public void RenameGroup(string oldGroupName, string newGroupName)
		{
			RosterIQ rosterIQ = new RosterIQ(jabberClient.Document);
			rosterIQ.Type = IQType.set;
			Roster iqRoster = rosterIQ.Instruction;

			foreach (Item item in contacts.Values)
			{
				if (item.HasGroup(oldGroupName))
				{
					while (item.GetGroups().Length > 0)
					{
						item.RemoveGroup(item.GetGroups()[0].GroupName);
					}
					item.AddGroup(newGroupName);
					iqRoster.AddChild(item);
				}
			}
			jabberClient.Write(rosterIQ);
		}

		/// <summary>
		/// Each item in the group loses all its groups, not only this one, and is sent back to the
		/// server.
		/// </summary>
		public void RemoveGroup(string groupName)
		{
			RosterIQ rosterIQ = new RosterIQ(jabberClient.Document);
			rosterIQ.Type = IQType.set;
			Roster iqRoster = rosterIQ.Instruction;
			foreach (Item item in contacts.Values)
			{
				if (item.HasGroup(groupName))
				{
					while (item.GetGroups().Length > 0)
					{
						item.RemoveGroup(item.GetGroups()[0].GroupName);
					}
					iqRoster.AddChild(item);
				}
			}

			jabberClient.Write(rosterIQ);
		}

		/// <summary>
		/// Replaces all groups of the contact with newGroupName. A JID not in the roster is added
		/// with its own JID as nickname.
		/// </summary>
		public void SetContactGroup(IContactIM contactim, string newGroupName)
		{
			RosterIQ rosterIQ = new RosterIQ(jabberClient.Document);
			rosterIQ.Type = IQType.set;
			Roster roster = rosterIQ.Instruction;

			if (contacts.ContainsKey(contactim.SpecificUin))
			{
				Item item = (Item) contacts[contactim.SpecificUin].Clone();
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

			jabberClient.Write(rosterIQ);
		}

		/// <summary>
		/// Creates the target directory if needed. If that fails, the file goes to the downloads
		/// folder under the same file name. data must be the offer IQ from the transfer manager of
		/// the matching type.
		/// </summary>
		public void StartReceivingIncomingFile(FileTransferType type, string originalName, string fileName, object data)
		{
			// Make sure the directory exists
			var directory = Path.GetDirectoryName(fileName);
			if (!LongPathDirectory.Exists(directory))
				try
				{
					Directory.CreateDirectory(directory);
				}
				catch (Exception)
				{
					// Failed to create directory; use the default download location
					var downloadsPath = Utils.Utils.GetDownloadsPath();
					string filename = Path.GetFileName(fileName);
					fileName = Path.Combine(downloadsPath, filename);
				}

			switch (type)
			{
				case FileTransferType.OutOfBand:
					oobManager.StartReceivingFile(originalName, fileName, (IQ) data);
					break;

				case FileTransferType.SocksProxy:
					siManager.StartReceivingFile(originalName, fileName, (IQ) data);
					break;
			}
		}

		/// <summary>
		/// Out-of-band offers are declined through the OOB manager and stream-initiation offers
		/// through the SOCKS manager. data is the offer IQ.
		/// </summary>
		public void DeclineIncomingFile(FileTransferType type, object data)
		{
			switch (type)
			{
				case FileTransferType.OutOfBand:
					oobManager.DeclineFile((IQ) data);
					break;

				case FileTransferType.SocksProxy:
					socksManager.DeclineFile((IQ) data);
					break;
			}
		}

		/// <summary>
		/// Sends unavailable presence, then stores privacyList on the server. An entry is written
		/// only where an item's flag differs from the list default; three catch-all entries holding
		/// the defaults close the list. The callback then activates the list and resends presence.
		/// </summary>
		public void ApplyPrivacyList(PrivacyList privacyList)
		{
			if (privacyList == null)
				return;

			jabberClient.Presence(PresenceType.unavailable, string.Empty, string.Empty, 0, avatarHash);

			PrivacyIQ iq = new PrivacyIQ(jabberClient.Document);
			Privacy privacy = iq.Instruction;
			privacy.PrivacyListName = privacyList.Name;
			iq.From = jabberClient.JID;
			iq.Type = IQType.set;

			// Example: defaults allow inbound presence and messages but deny outbound. An item
			// allowing inbound and outbound presence but not messages yields outbound allow and
			// messages deny, and no inbound entry.
			bool defaultIn = (privacyList.Flags & PrivacyListFlags.AllowPresenceInAsDefaultAction) != 0;
			bool defaultOut = (privacyList.Flags & PrivacyListFlags.AllowPresenceOutAsDefaultAction) != 0;
			bool defaultMessages = (privacyList.Flags & PrivacyListFlags.AllowMessagesAsDefaultAction) != 0;

			foreach (PrivacyItem item in privacyList.Items)
			{
				bool allowIn = (item.Flags & PrivacyItemFlags.AllowPresenceIn) != 0;
				bool allowOut = (item.Flags & PrivacyItemFlags.AllowPresenceOut) != 0;
				bool allowMessages = (item.Flags & PrivacyItemFlags.AllowMessages) != 0;

				if (allowIn != defaultIn)
				{
					privacy.AddPrivacyItem(item.ResourceIdentifier, allowIn ? PrivacyItemAction.allow : PrivacyItemAction.deny,
					                       PrivacyItemRights.Inbound);
				}

				if (allowOut != defaultOut)
				{
					privacy.AddPrivacyItem(item.ResourceIdentifier, allowOut ? PrivacyItemAction.allow : PrivacyItemAction.deny,
					                       PrivacyItemRights.Outbound);
				}

				if (allowMessages != defaultMessages)
				{
					privacy.AddPrivacyItem(item.ResourceIdentifier, allowMessages ? PrivacyItemAction.allow : PrivacyItemAction.deny,
					                       PrivacyItemRights.Messages);
				}
			}

			privacy.AddPrivacyItem(defaultIn ? PrivacyItemAction.allow : PrivacyItemAction.deny, PrivacyItemRights.Inbound);
			privacy.AddPrivacyItem(defaultOut ? PrivacyItemAction.allow : PrivacyItemAction.deny, PrivacyItemRights.Outbound);
			privacy.AddPrivacyItem(defaultMessages ? PrivacyItemAction.allow : PrivacyItemAction.deny, PrivacyItemRights.Messages);

			jabberClient.Tracker.BeginIQ(iq, new IqCB(privacyListStore_Set), privacyList);
		}

		/// <summary>
		/// After a successful store the list is made active, and presence is sent in
		/// privacyList_Set. If the store fails, presence is sent at once without the list.
		/// </summary>
		private void privacyListStore_Set(object sender, IQ iq, object data)
		{
			if (iq.Error == null)
			{
				PrivacyList privacyList = data as PrivacyList;
				if (privacyList == null)
					return;

				PrivacyIQ piq = new PrivacyIQ(jabberClient.Document);
				Privacy p = piq.Instruction;
				p.ActiveName = privacyList.Name;
				piq.From = jabberClient.JID.Bare;
				piq.Type = IQType.set;
				jabberClient.Tracker.BeginIQ(piq, new IqCB(privacyList_Set), null);
			}
			else
			{
				SetStatusWithNoPrivacyListHandling(onlineStatus);
			}
		}

		/// <summary>
		/// Sends presence whether or not activation succeeded, so the account always comes back
		/// online after a privacy change.
		/// </summary>
		private void privacyList_Set(object sender, IQ iq, object data)
		{
			SetStatusWithNoPrivacyListHandling(onlineStatus);
		}

		/// <summary>
		/// Discovery starts at the server domain. The result becomes rootServiceNode, which then
		/// loads its child services.
		/// </summary>
		private void FetchServices()
		{
			DiscoNode disconode = discoManager.GetNode(jabberClient.Server, null);
			discoManager.BeginGetFeatures(disconode, new DiscoNodeHandler(initialFeatures_received), null);
		}

		private void initialFeatures_received(DiscoManager sender, DiscoNode node, object state)
		{
			rootServiceNode = new JabberService(jabberClient, discoManager, node);
			rootServiceNode.GetChildServices();
		}

		public void RefreshOwnAvatarHash()
		{
			GetOwnVCard(false);
		}

		/// <summary>
		/// Requests a contact's vCard, once per bare JID at a time. Entries that are not ContactIM
		/// are ignored; entries bound to another account throw InvalidOperationException.
		/// </summary>
		public void RefreshCachedProfileData(IContactIM im)
		{
			if (vCardRequests.Contains(im.SpecificUin))
			{
				return; // Request for this contact already in progress
			}

			ContactIM cim = im as ContactIM;
			if (cim == null)
			{
				return;
				// Probably friend status request, ignore, otherwise NullPointerException
			}
			if (cim.BoundAccount != this.account)
			{
				throw new InvalidOperationException(Resources.Protocols.Jabber_base.ProfileDataRequestPassedToInvalidAccount);
			}

			// XEP - 0153 : vCard-Based Avatars
			// http://xmpp.org/extensions/xep-0153.html

			VCardIQ vcardp = new VCardIQ(jabberClient.Document);
			vcardp.To = new JID(im.SpecificUin);
			vcardp.Type = IQType.get;

			vCardRequests.Add(im.SpecificUin);
			jabberClient.Tracker.BeginIQ(vcardp, new IqCB(vcard_Retrieved), im);
		}

		/// <summary>
		/// On success clears the pending request, copies name, nickname, birthday, organization and
		/// description into the contact item, and stores the avatar hash and image on every local
		/// entry bound to this account. Any exception while reading the vCard is discarded.
		/// </summary>
		private void vcard_Retrieved(object sender, IQ iq, object data)
		{
			if (iq.Error != null)
			{
				return;
			}
			vCardRequests.Remove(iq.From.Bare);

			try
			{
				jabber.protocol.iq.VCard vcard = ((jabber.protocol.iq.VCard) iq["vCard"]);
				if (vcard != null && iq.From != null)
				{
					VCard vc = new VCard(vcard.OwnerDocument);
					vc.InnerXml = vcard.InnerXml;

					ContactIM contactIM = (ContactIM) data;
					ContactItem contactItem = contactIM.parentItem;

					if (!string.IsNullOrEmpty(vc.FullName))
					{
						contactItem.Name.DisplayName = vc.FullName;
					}

					if (!string.IsNullOrEmpty(vc.Nickname))
					{
						contactItem.Name.NickName = vc.Nickname;
					}

					contactItem.Birthday = vc.Birthday;

					if (vc.Organization != null)
						contactItem.Organization = vc.Organization.OrgName ?? string.Empty;

					contactItem.Description = vc.Description ?? string.Empty;

					// The local avatarHash shadows the own-avatar field; it is empty rather than
					// null when the contact has no photo.
					string avatarHash;
					if ((vc.Photo != null) && (vc.Photo.Bitmap != null))
					{
						avatarHash = SHA1HexaHash(vc.Photo.RawData);
					}
					else
					{
						avatarHash = string.Empty;
					}

					var imList = ContactItem.FindContactIMBySpecificUin(iq.From.Bare).ToList();
					foreach (ContactIM im in imList)
					{
						MethodInvoker invoker = null;
						if (im.BoundAccount != null && im.BoundAccount == account)
						{
							im.AvatarHash = avatarHash;
							im.AvatarRetrieved = true;
							// The avatar image is set through SafeInvoke on invokeControl, unlike
							// the queued calls elsewhere in this class.
							Marshaling.SafeInvoke(invokeControl, invoker ?? (invoker = (
								() => im.Avatar = ((vc.Photo != null) && (vc.Photo.Bitmap != null)) ? vc.Photo.Bitmap : null)));
						}
					}
				}
			}
			catch
			{
			}
		}
	}
}
