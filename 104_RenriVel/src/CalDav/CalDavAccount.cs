/*
 * Runs a CalDAV/CardDAV account that syncs calendars, tasks and address books through a
 * Synchronizer and a Connector, and manages a list of local accounts bound to it. LoadInt rebuilds
 * that bound list from the configured ids, and Save writes it back. Online and offline transitions
 * fan out to the bound accounts. Default-folder paths and their priorities live in the
 * configuration and change only through UpdateDefaultPath. Scheduling is done by the server when
 * it advertises auto-scheduling and the item lives in this account; otherwise it falls back to the
 * bound mail account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

using RenriVel.Collections;
using RenriVel.CalDav.Db;
using RenriVel.CalDav.ProtocolCommands;
using RenriVel.CalDav.UI;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Common;
using RenriVel.Licensing;
using RenriVel.Licensing.Restrictions;
using RenriVel.Helpers;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Schedule.Itip;
using RenriVel.Schedule.Freebusy;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.File;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.UI;
using RenriVel.UI.Forms;
using RenriVel.UI.Properties;
using RenriVel.Utils;

using JID = jabber.JID;
using jabber.client;
using jabber.connection;
using jabber.protocol;
using jabber.protocol.client;
using jabber.protocol.iq;

namespace RenriVel.CalDav
{
	#region Account
	
	/// <summary>
	/// Also serves as the binding parent for other local accounts. Its AccountList sets and clears
	/// each child's BindingAccount as it is added or removed.
	/// </summary>
	internal class CalDavAccount : SynchronizableAccount, IStandaloneAccount, ISchedulingAccount, IAccountWithFolder, IAddressLookupAccount, IBindingAccount
	{
		/// <summary>
		/// The account imposes no limit on reminders per event or per task, so both report
		/// int.MaxValue.
		/// </summary>
		int global::RenriVel.Accounts.ISchedulingAccount.MaximumEventReminders => int.MaxValue;
		int global::RenriVel.Accounts.ISchedulingAccount.MaximumTaskReminders => int.MaxValue;
		bool global::RenriVel.Accounts.ISchedulingAccount.SearchForAttendeeInOtherAccounts => true;
		/// <summary>
		/// Null here means the account declares no restricted set of transparency values.
		/// </summary>
		IEnumerable<ScheduleTransparency>? global::RenriVel.Accounts.ISchedulingAccount.SupportedTransparency => null;
		bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingCancellationForward(IScheduleObject item) => true;
		bool global::RenriVel.Accounts.ISchedulingAccount.SupportsThisAndFutureChange => true;

		/// <summary>
		/// Removing a looked-up address needs no server work for this account, so it completes
		/// immediately.
		/// </summary>
		Task global::RenriVel.Accounts.IAddressLookupAccount.RemoveAddressAsync(AddressLookup address, CancellationToken cancellationToken) => Task.CompletedTask;

		/// <summary>
		/// Assumes the concrete configuration object also implements IBindingAccountConfiguration;
		/// the cast throws if it does not.
		/// </summary>
		IBindingAccountConfiguration global::RenriVel.Accounts.IBindingAccount.BindingConfiguration => (IBindingAccountConfiguration)Configuration;

		private ICalDavAccountConfiguration config;
		private Synchronizer synchronizer;
		private Connector connector;
		private AccountList accounts;
		private bool accountVerified;
		private bool accountRestricted;
		
		/// <summary>
		/// Cache of the user's calendar addresses, filled lazily by UserAddresses and also used as
		/// that property's lock object.
		/// </summary>
		internal List<Uri> userAddresses = new List<Uri>();

		internal CalDavAccount(ICalDavAccountConfiguration config)
		{
			this.config = config;
			accounts = new AccountList(this);
			synchronizer = new Synchronizer(this);
		}

		/// <summary>
		/// Re-exposes the base AccountFolder as the internal Folder type for callers in this
		/// assembly.
		/// </summary>
		internal new Folder AccountFolder
		{
			get {return base.AccountFolder;}
		}
		
		#region ISchedulingAccount
		
		public bool SupportsDelegation
		{
			get
			{
				// An account that is itself bound under another CalDAV account never offers
				// delegation.
				if (BindingAccount is CalDavAccount)
					return false;
				
				// The server options and the configured mask must both contain
				// CalendarAutoSchedule; if either lacks it, the AND yields zero.
				if ((CalDavConfiguration.DavOptions & CalDavConfiguration.DavOptionsMask & DavOptions.CalendarAutoSchedule) == 0)
					return false;
				
				return true;
			}
		}
		
		#endregion

		public override IAccountConfiguration Configuration
		{
			get {return config;}
		}
		
		/// <summary>
		/// A fresh Connector is created on every load. Bound accounts are resolved by id from the
		/// local account list and then loaded in list order.
		/// </summary>
		protected override void LoadInt()
		{
			connector = new Connector();
			accounts.Clear();
			var lca = AccountManager.Instance.LocalAccounts;
			foreach (var id in CalDavConfiguration.AccountIds)
				accounts.Add(lca.GetAccountById(id));
			
			foreach (var account in Accounts)
				account.Load();
		}

		/// <summary>
		/// When this account's configuration is marked deleted, each bound account is marked
		/// deleted too and removed from the allowed list. It is unloaded before it is taken out of
		/// LocalAccounts.
		/// </summary>
		protected override void UnloadInt()
		{
			var deleted = ((CalDavAccountConfiguration)CalDavConfiguration).Deleted;
			foreach (var account in Accounts)
			{
				if (deleted)
				{
					((AccountConfiguration)account.Configuration).Deleted = true;
					AccountManager.Instance.RemoveAllowedAccount(account);
				}
				account.Unload();
				if (deleted)
					AccountManager.Instance.LocalAccounts.Remove(account);
			}
		}

		protected override void GoOnlineInt()
		{
			// Clearing these flags makes ServerIdentityVerification run its licence check again on
			// the first server response of each online session.
			accountVerified = false;
			accountRestricted = false;
			
			synchronizer.GoOnline();

			// Children inherit this account's logging setting before they go online, so a change
			// to it takes effect on every reconnect.
			foreach (IAccount account in Accounts)
			{
				account.Configuration.EnableLog = Configuration.EnableLog;
				account.GoOnline();
			}
		}

		protected override void GoOfflineInt(OfflineReason reason)
		{
			// Child accounts go offline first. Any pending connector request is then aborted
			// before the synchronizer stops.
			foreach (IAccount account in Accounts)
				account.GoOffline(reason);
			
			if (connector != null)
				connector.Abort();
			
			synchronizer.GoOffline();
		}
		
		/// <summary>
		/// Checks the server header against the licence's server pattern once per session. A match
		/// takes the account offline unless the response URI matches the exception pattern. The
		/// offline switch is queued on the thread pool and the warning is marshalled to the UI
		/// thread, so the calling network thread is not blocked.
		/// </summary>
		internal void ServerIdentityVerification(string serverHeader, string responseUri)
		{
			if (accountVerified)
				return;
			
			accountVerified = true;
			var caldavRestriction = LicensingManager.Instance.Source.GetRestriction<CalDavServerRestriction>();
			if (caldavRestriction == null)
				return;

			var rg = new Regex(caldavRestriction.ServerAddressRegExp);
			// The pattern comes from the licence restriction. Any match anywhere in the header
			// marks the account as restricted.
			accountRestricted = rg.Matches(serverHeader).Count > 0;
			if (accountRestricted)
			{
				// check for exception
				if (string.IsNullOrEmpty(caldavRestriction.ExceptionServerAddressRegExp) ||
					!Regex.Match(responseUri, caldavRestriction.ExceptionServerAddressRegExp).Success)
				{
					ThreadPool.QueueUserWorkItem(delegate { GoOffline(OfflineReason.Restriction); });
					var invokeControl = UIUtils.GetMainInvokeControl();
					Marshaling.SafeBeginInvoke(invokeControl, new MethodInvoker(delegate
						{
							string message;
							// The message depends only on the restriction pattern: one particular
							// literal in it selects a licensing message, and any other pattern
							// gives a generic incompatibility message naming the account.
							if (caldavRestriction.ServerAddressRegExp.ToLower().Contains("icewarp"))
								message = string.Format(Resources.Licensing_base.YourVersionOfProductIsNotDedicatedForIceWarp, Application.ProductName);
							else
								message = string.Format(Resources.Protocols.CalDav_base.Server0IsIncompatible, config.AccountName, Application.ProductName);

							MessageBox.Show(message, Resources.Protocols.CalDav_base.ConnectionToServerWasTerminated);
						}));
				}
			}
		}
		
		#region Notifications
		
		/// <summary>
		/// Methods marked Conditional are kept, but calls to them are dropped unless the symbol
		/// USE_XMPP_NOTIFY is defined at the call site.
		/// </summary>
		[Conditional("USE_XMPP_NOTIFY")]
		void GoOnlineNotifications()
		{
		}
		
		[Conditional("USE_XMPP_NOTIFY")]
		void GoOfflineNotifications()
		{
			// Closes and drops the push-notification client so a later connect starts a new one.
			if (client != null)
			{
				client.Close();
				client = null;
			}
		}

		[Conditional("USE_XMPP_NOTIFY")]
		void accountRootFolder_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
		}
		
		/// <summary>
		/// Connection used to receive server push notifications.
		/// </summary>
		JabberClient client;
		
		/// <summary>
		/// Logs in automatically; the pubsub subscription is made in client_OnAuthenticate once
		/// authentication succeeds.
		/// </summary>
		[Conditional("USE_XMPP_NOTIFY")]
		void JabberConnect()
		{
			client = new JabberClient();
			client.Server = string.Empty;
			client.User = string.Empty;
			client.Password = string.Empty;
			client.Resource = "CalDAVNotify";
			client.AutoLogin = true;
			client.OnAuthenticate += new bedrock.ObjectHandler(client_OnAuthenticate);
			client.OnInvalidCertificate += client_OnInvalidCertificate;
			client.Connect();
		}
		
		bool client_OnInvalidCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
		{
			// The certificate is accepted only when the TLS layer reported no policy errors at
			// all.
			return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
		}
		
		void client_OnAuthenticate(object sender)
		{
			object xmppUri;
			// The account folder may carry an xmppUri property. Only URIs whose query starts with
			// "?pubsub;node=" are used; the 13 characters of that prefix are stripped to get the
			// node name, and the URI's LocalPath is the JID of the pubsub service.
			if (AccountFolder.dataObject.Properties.TryGetValue("xmppUri", out xmppUri))
			{
				var uri = new Uri(xmppUri as string);
				if (uri.Query.StartsWith("?pubsub;node="))
				{
					var pubSub = new PubSubManager();
					pubSub.Stream = client as XmppStream;
					var node = pubSub.GetNode(new JID(uri.LocalPath), uri.Query.Substring(13), 1);
					node.OnItemAdd += node_OnItemAdd;
					node.Subscribe();
				}
			}
		}
		
		void node_OnItemAdd(PubSubNode node, PubSubItem item)
		{
			// On each pushed item the folder list is refreshed first. Only after that completes is
			// every subfolder's content synced, so newly created folders are included.
			RunIfOnline(delegate
			            {
			            	synchronizer.SynchronizeSubfolders(AccountFolder, SynchronizationPriority.ForegroundForced, delegate(CompletionEventArgs args) {
									foreach (Folder subFolder in AccountFolder.Subfolders)
										synchronizer.SynchronizeItems(subFolder);
								});
			            });
		}
		#endregion
		
		#region Account implementation
		/// <summary>
		/// All three types together, or none at all, report the combined name. Event or task alone
		/// reports CalDAV, and contacts alone report CardDAV.
		/// </summary>
		public override string ProtocolName
		{
			get
			{
				FolderType at = AllowedFolderTypes;
				if ((at & (FolderType.Contact | FolderType.Event | FolderType.Task)) == (FolderType.Contact | FolderType.Event | FolderType.Task))
					return "CalDAV / CardDAV";
				if ((at & (FolderType.Event | FolderType.Task)) != 0)
					return "CalDAV";
				if ((at & FolderType.Contact) != 0)
					return "CardDAV";
					
				return "CalDAV / CardDAV";
			}
		}

		/// <summary>
		/// Follows the same mapping as ProtocolName: an account with no allowed types is treated as
		/// both contact and calendar.
		/// </summary>
		public override AccountType AccountType
		{
			get
			{
				FolderType at = AllowedFolderTypes;
				if ((at & (FolderType.Contact | FolderType.Event | FolderType.Task)) == (FolderType.Contact | FolderType.Event | FolderType.Task))
					return AccountType.Contact | AccountType.Calendar;
				if ((at & (FolderType.Event | FolderType.Task)) != 0)
					return AccountType.Calendar;
				if ((at & FolderType.Contact) != 0)
					return AccountType.Contact;
					
				return AccountType.Contact | AccountType.Calendar;
			}
		}

		public override RenriVel.Accounts.OptionsControl CreateOptionsControl()
		{
			return new OptionsControl(this);
		}
		
		/// <summary>
		/// A lazy sequence. Deleted or unloaded accounts yield nothing, and a Root request yields
		/// only the account folder. Otherwise subfolders marked rootType come first, then the
		/// remaining home folders, with the account folder last.
		/// </summary>
		public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
		{
			if (((AccountConfiguration)Configuration).Deleted)
				yield break;
			
			if (AccountFolder == null)
				yield break;
			
			if ((folderType & FolderType.Root) != 0)
			{
				yield return AccountFolder;
				yield break;
			}
			
			if ((AllowedFolderTypes & folderType) == 0)
				yield break;
			
			// Copies the subfolders once so that every pass below walks the same set in the same
			// order.
			var homeSet = new List<Folder>(AccountFolder.Subfolders);
			foreach (var subfolder in homeSet)
				if (subfolder.dataObject.Properties.ContainsKey("rootType"))
					yield return subfolder;
			
			// With SRV bootstrap, only subfolders recognised as the user's home root are listed.
			// Without it, every non-rootType subfolder is.
			if (CalDavConfiguration.UseSrvBootstrap)
			{
				foreach (var subfolder in homeSet)
				{
					if (subfolder.dataObject.Properties.ContainsKey("rootType"))
						continue;

					if (subfolder.SpecialType == SpecialFolderType.UserRoot)
						yield return subfolder;
				}
				
				yield return AccountFolder;
				
				yield break;
			}
			
			foreach (var subfolder in homeSet)
			{
				if (subfolder.dataObject.Properties.ContainsKey("rootType"))
					continue;
				
				yield return subfolder;
			}
			
			yield return AccountFolder;
		}
		#endregion

		/// <summary>
		/// Maps server capabilities to folder types. CalendarAccess enables events and tasks, and
		/// Addressbook enables contacts.
		/// </summary>
		public FolderType AllowedFolderTypes
		{
			get
			{
				FolderType t = 0;
				
				var options = CalDavConfiguration.DavOptions;
				
				// Options of zero mean the server capabilities are not known yet, so everything
				// the mask allows is assumed. For example, a mask holding only CalendarAccess
				// gives Event | Task.
				if (options == 0)
					options = (DavOptions)~0 & CalDavConfiguration.DavOptionsMask;
				
				if ((options & DavOptions.CalendarAccess) != 0)
					t |= FolderType.Event | FolderType.Task;
				
				if ((options & DavOptions.Addressbook) != 0)
					t |= FolderType.Contact;
				
				return t;
			}
		}

		/// <summary>
		/// Default paths come straight from the configuration. The invitation box path is built
		/// from the account folder, and only when SRV bootstrap is on and the server reported a
		/// schedule inbox.
		/// </summary>
		public override string GetSpecialFolderPath(SpecialFolderType type)
		{
			if (((AccountConfiguration)Configuration).Deleted || AccountFolder == null)
				return null;
			
			switch (type)
			{
				case SpecialFolderType.DefaultCalendar:
					return CalDavConfiguration.DefaultCalendarPath;

				case SpecialFolderType.DefaultTasks:
					return CalDavConfiguration.DefaultTasksPath;

				case SpecialFolderType.DefaultContacts:
					return CalDavConfiguration.DefaultContactsPath;
				
				case SpecialFolderType.InvitationBox:
					if (CalDavConfiguration.UseSrvBootstrap && CalDavConfiguration.ScheduleInboxUri != null)
						return AccountFolder.Path + AccountFolder.Delimiter + "inbox";
					else
						break;					
			}
			return null;
		}

		/// <summary>
		/// An existing folder is returned only if its type matches the requested default.
		/// Otherwise, when create is true, a folder is made at that path. The invitation box is
		/// never created here.
		/// </summary>
		public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
		{
			var fullPath = GetSpecialFolderPath(type);
			if (fullPath == null)
				return null;

			var folder = Folder.GetFolder(fullPath);
			switch (type)
			{
				case SpecialFolderType.DefaultCalendar:
					if (folder != null && (folder.Type & FolderType.Event) != 0)
						return folder;
					
					if (create)
						return AccountUtils.CreateSpecialFolder(fullPath, '/', FolderType.Event);
					
					break;

				case SpecialFolderType.DefaultContacts:
					if (folder != null && (folder.Type & FolderType.Contact) != 0)
						return folder;
					
					if (create)
						return AccountUtils.CreateSpecialFolder(fullPath, '/', FolderType.Contact);
					
					break;

				case SpecialFolderType.DefaultTasks:
					if (folder != null && (folder.Type & FolderType.Task) != 0)
						return folder;
					
					if (create)
						return AccountUtils.CreateSpecialFolder(fullPath, '/', FolderType.Task);

					break;
				
				case SpecialFolderType.InvitationBox:
					if (folder != null)
						return folder;
					
					break;
			}
			return null;
		}
		
		/// <summary>
		/// The checks run in order. A bound CalDAV root counts as shared, then the configured
		/// default paths are matched, then second-level inbox and home-set folders, and finally
		/// folders whose custom type contains account-root.
		/// </summary>
		public override SpecialFolderType GetSpecialFolderType(Folder folder)
		{
			if (AccountFolder == null)
				return SpecialFolderType.Undefined;

			if (object.Equals(folder, AccountFolder) && BindingAccount is CalDavAccount)
				return SpecialFolderType.SharedAccountRoot;
			
			var accountPath = AccountFolder.Path + AccountFolder.Delimiter;
			// The path has to start with the account path plus its delimiter, so the account
			// folder itself and same-prefixed siblings fall through as Undefined.
			if (!folder.Path.StartsWith(accountPath))
				return SpecialFolderType.Undefined;	// Not part of this account
			
			if (folder.Path.Equals(CalDavConfiguration.DefaultCalendarPath, StringComparison.OrdinalIgnoreCase))
				return SpecialFolderType.DefaultCalendar;
			
			if (folder.Path.Equals(CalDavConfiguration.DefaultTasksPath, StringComparison.OrdinalIgnoreCase))
				return SpecialFolderType.DefaultTasks;
			
			if (folder.Path.Equals(CalDavConfiguration.DefaultContactsPath, StringComparison.OrdinalIgnoreCase))
				return SpecialFolderType.DefaultContacts;
			
			if (folder.ParentFolder == AccountFolder)
			{
				// Only for level 2 folders
				
				if (CalDavConfiguration.UseSrvBootstrap && folder.Name == "inbox")
					return SpecialFolderType.InvitationBox;

				var hs = CalDavConfiguration.HomeSet;
				// A second-level folder is the user root when its full server URI equals any
				// configured home-set entry resolved to an absolute URI.
				if (Array.Find(hs, delegate(string homeset) {
				                                	var homesetUri = Synchronizer.GetAbsolutePath(this, homeset);
				                                	var folderUri = Synchronizer.GetFullPath(this, folder);
				                                	return UriCompare.Equals(homesetUri, folderUri);
				                                }) != null)
					return SpecialFolderType.UserRoot;
			}

			if (folder.CustomType != null && folder.CustomType.Contains("account-root"))
				return SpecialFolderType.SharedAccountRoot;
			
			return SpecialFolderType.Undefined;
		}
		
		/// <summary>
		/// Decides whether a new default path replaces the saved one. An identical path is never
		/// replaced and a missing one always is. A lower priority never overrides a higher one. At
		/// equal priority only UserSet may replace, so the first automatic default found stays
		/// until the user picks another.
		/// </summary>
		private bool ShouldUpdateDefaultPath(DefaultFolderPriority defaultFolderPriority, string path, DefaultFolderPriority savedPriority, string savedPath)
		{
			if (string.Equals(path, savedPath))
				return false;
			if (savedPath == null)
				return true;
			if (savedPriority > defaultFolderPriority)
				return false;
			if ((savedPriority == defaultFolderPriority) && (defaultFolderPriority < DefaultFolderPriority.UserSet))
				return false;
			return true;
		}
		
		/// <summary>
		/// After the configuration is updated, listeners are told the old and new paths. For the
		/// invitation box nothing is stored and old and new are both the given path. Other folder
		/// types are ignored without notification.
		/// </summary>
		internal void UpdateDefaultPath(SpecialFolderType specialFolderType, DefaultFolderPriority defaultFolderPriority, string path)
		{
			string oldPath;
			switch (specialFolderType)
			{
				case SpecialFolderType.DefaultCalendar:
					if (!ShouldUpdateDefaultPath(defaultFolderPriority, path, CalDavConfiguration.DefaultCalendarPriority, CalDavConfiguration.DefaultCalendarPath))
						return;
					
					oldPath = CalDavConfiguration.DefaultCalendarPath;
					CalDavConfiguration.DefaultCalendarPath = path;
					CalDavConfiguration.DefaultCalendarPriority = defaultFolderPriority;
					break;

				case SpecialFolderType.DefaultTasks:
					if (!ShouldUpdateDefaultPath(defaultFolderPriority, path, CalDavConfiguration.DefaultTasksPriority, CalDavConfiguration.DefaultTasksPath))
						return;
					
					oldPath = CalDavConfiguration.DefaultTasksPath;
					CalDavConfiguration.DefaultTasksPath = path;
					CalDavConfiguration.DefaultTasksPriority = defaultFolderPriority;
					break;

				case SpecialFolderType.DefaultContacts:
					if (!ShouldUpdateDefaultPath(defaultFolderPriority, path, CalDavConfiguration.DefaultContactsPriority, CalDavConfiguration.DefaultContactsPath))
						return;
					
					oldPath = CalDavConfiguration.DefaultContactsPath;
					CalDavConfiguration.DefaultContactsPath = path;
					CalDavConfiguration.DefaultContactsPriority = defaultFolderPriority;
					break;
				
				case SpecialFolderType.InvitationBox:
					oldPath = path;
					break;
				
				default:
					return;
			}

			OnSpecialFolderPathChanged(specialFolderType, oldPath, path);
		}
		
		internal Connector Connector
		{
			get {return connector;}
		}

		/// <summary>
		/// The same configuration object as Configuration, typed for CalDAV-specific settings.
		/// </summary>
		public ICalDavAccountConfiguration CalDavConfiguration
		{
			get {return config;}
		}

		public override string ToString()
		{
			return Configuration.AccountName;
		}

		#region IStandaloneAccount Members

		/// <summary>
		/// The account receives through synchronization only. Send is a no-op and CanSend is false.
		/// </summary>
		public bool CanReceive
		{
			get {return true;}
		}

		public bool CanSend
		{
			get {return false;}
		}

		public bool CanSynchronize
		{
			get {return false;}
		}

		#region IReceiveAsyncProvider Members

		public void Receive()
		{
			ReceiveAsync();
		}

		/// <summary>
		/// Syncs activated folders, default folders and folder lists only while online. It then
		/// cascades to bound accounts, casting each one to CalDavAccount, so the bound list is
		/// expected to hold only CalDAV accounts.
		/// </summary>
		public void ReceiveAsync()
		{
			RunIfOnline(delegate
			            {
			            	synchronizer.SynchronizeActivatedFolders();
			            	synchronizer.ResynchronizeDefaultFolders();
			            	synchronizer.ResynchronizeFolderLists();
			            });

		    foreach (CalDavAccount account in Accounts)
				account.ReceiveAsync();
		}

		#endregion

		#region ISendAsyncProvider Members

		public void Send()
		{
		}

		public void SendAsync()
		{
		}

		#endregion
		#endregion

		#region IAppFolderProvider
		/// <summary>
		/// A single synchronizer serves every folder and item type of the account.
		/// </summary>
		public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
		{
			return synchronizer;
		}

		public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
		{
			return synchronizer.GetItemSynchronizer<T>(resourceType);
		}
		#endregion

		#region ISchedulingAccount implementation
		
		/// <summary>
		/// Re-shows the picker until the user cancels or picks an acceptable folder. A folder is
		/// acceptable if it belongs to this account and has the requested type. An empty selection
		/// is also accepted and reported as success with a null folder.
		/// </summary>
		public static bool ShowDefaultFolderDialog(IWin32Window owner, IAccount account, Folder currentFolder, FolderType type, string error, out Folder folder)
		{
			using (var form = new formSelectFolder(currentFolder, type))
				while (form.ShowDialog(owner) == DialogResult.OK)
				{
					// Check if selected folder is in account
					if (form.SelectedFolder == null || form.SelectedFolder.AccountFolder != null && form.SelectedFolder.AccountFolder.Account == account && (form.SelectedFolder.Type & type) != 0)
					{
						folder = form.SelectedFolder;
						return true;
					}
				
					MessageBox.Show(error, Resources.Protocols.CalDav_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			
			folder = null;
			return false;
		}

		/// <summary>
		/// Explains the missing default calendar, lets the user choose one and stores it at UserSet
		/// priority, so later automatic discovery cannot replace it.
		/// </summary>
		public static void AskForDefaultCalendarFolder(CalDavAccount account)
		{
			MessageBox.Show(string.Format(Resources.Protocols.CalDav_base.NoDefaultCalendarFolder, account.CalDavConfiguration.AccountName),
				Resources.Protocols.CalDav_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Information);

			Folder folder;
			ShowDefaultFolderDialog(null, account, null, FolderType.Event, Resources.Protocols.CalDav_base.TheFolderYouSelectedDoesnt, out folder);
			
			if (folder == null)
			{
				MessageBox.Show(Resources.Protocols.CalDav_base.NoFolderSelected, Resources.Protocols.CalDav_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			
			account.UpdateDefaultPath(SpecialFolderType.DefaultCalendar, DefaultFolderPriority.UserSet, folder.Path);
		}

		/// <summary>
		/// Same flow as AskForDefaultCalendarFolder, for the task default.
		/// </summary>
		public static void AskForDefaultTaskFolder(CalDavAccount account)
		{
			// Ask user for default task folder
			MessageBox.Show(string.Format(Resources.Protocols.CalDav_base.NoDefaultTaskFolder, account.CalDavConfiguration.AccountName),
				Resources.Protocols.CalDav_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Information);
			
			Folder folder;
			ShowDefaultFolderDialog(null, account, null, FolderType.Task, Resources.Protocols.CalDav_base.TheFolderYouSelectedDoesntTask, out folder);
			if (folder == null)
			{
				MessageBox.Show(Resources.Protocols.CalDav_base.NoFolderSelectedTask, Resources.Protocols.CalDav_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			
			account.UpdateDefaultPath(SpecialFolderType.DefaultTasks, DefaultFolderPriority.UserSet, folder.Path);
		}
		
		/// <summary>
		/// Same flow as AskForDefaultCalendarFolder, for the contacts default.
		/// </summary>
		public static void AskForDefaultContactFolder(CalDavAccount account)
		{
			MessageBox.Show(string.Format(Resources.Protocols.CalDav_base.NoDefaultContactFolder, account.CalDavConfiguration.AccountName), 
				Resources.Protocols.CalDav_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Information);
			
			Folder folder;
			ShowDefaultFolderDialog(null, account, null, FolderType.Contact, Resources.Protocols.CalDav_base.TheFolderYouSelectedDoesntContact, out folder);
			if (folder == null)
			{
				MessageBox.Show(Resources.Protocols.CalDav_base.NoFolderSelectedContact, Resources.Protocols.CalDav_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			
			account.UpdateDefaultPath(SpecialFolderType.DefaultContacts, DefaultFolderPriority.UserSet, folder.Path);
		}
		

		/// <summary>
		/// Fills the cache once under lock, taking only mailto: and urn: entries from the
		/// configured calendar user address set. If none qualify, it falls back to the bound mail
		/// account, or the default local account, and uses its primary address followed by its
		/// aliases. A copy of the list is returned.
		/// </summary>
		public Uri[] UserAddresses
		{
			get
			{
				lock (userAddresses)
				{
					if (CalDavConfiguration.CalendarUserAddressSet != null && userAddresses.Count == 0)
						foreach (string s in CalDavConfiguration.CalendarUserAddressSet)
							if (s.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ||
							    s.StartsWith("urn:", StringComparison.OrdinalIgnoreCase))
								userAddresses.Add(new Uri(s));
					
					if (userAddresses.Count == 0)
					{
						var boundMailAccount = AccountUtils.GetBindingMailAccount(this) ?? AccountManager.Instance.DefaultLocalAccount;
						userAddresses.Add(new Uri("mailto:" + boundMailAccount.MailConfiguration.EmailAddress.Address));
						
						if (boundMailAccount.MailConfiguration.Aliases.Length > 0)
							userAddresses.AddRange(boundMailAccount.MailConfiguration.Aliases.Select(address => new Uri("mailto:" + address.Address)));
					}
					
					return userAddresses.ToArray();
				}
			}
		}
		
		public string UserDisplayName
		{
			get
			{
				var displayName = CalDavConfiguration.DisplayName;
				if (displayName != null)
					return displayName;
				
				var boundMailAccount = AccountUtils.GetBindingMailAccount(this);
				if (boundMailAccount != null)
					return boundMailAccount.UserDisplayName;
				
				return string.Empty;
			}
		}

		public Uri SentByAddress
		{
			get
			{
				// When bound under another CalDAV account, scheduling messages carry that
				// account's first address as the sender-on-behalf address.
				var boundAccount = BindingAccount as CalDavAccount;
				if (boundAccount != null)
					return boundAccount.UserAddresses[0];
				
				return null;
			}
		}
		
		/// <summary>
		/// Invites and counter-proposals are mutually exclusive here: exactly one is reported,
		/// depending on whether the server auto-schedules.
		/// </summary>
		public bool SupportsInvites
		{
			get {return (CalDavConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) != 0;}
		}

		public bool SupportsCounterProposal
		{
			get {return (CalDavConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) == 0;}
		}

		public bool SupportsAttachments(RenriVel.Storage.Application.FolderType itemType)
		{
			return true;
		}
		
		public bool SupportsTaskDelegation
		{
			get {return true;}	// CalDAV supports much more than tasks, but this is the best we can get
		}

		/// <summary>
		/// Without server scheduling support or a schedule outbox, an empty result is returned.
		/// Otherwise the query is sent as the first user address.
		/// </summary>
		public IFreebusyInfo GetFreebusyInfo(params Uri[] attendees)
		{
			if ((CalDavConfiguration.DavOptions & (DavOptions.CalendarSchedule | DavOptions.CalendarAutoSchedule)) == 0 ||
				CalDavConfiguration.ScheduleOutboxUri == null)
				return new FreebusyInfo();
			
			var userAddresses = new List<Uri>(this.UserAddresses);
			if (userAddresses.Count == 0)
				return new FreebusyInfo();
			
			return new Synchronizer.FreebusyInfo(synchronizer, userAddresses[0], attendees);
		}


		/// <summary>
		/// With server auto-scheduling, items stored in this account's own folders are scheduled by
		/// the server. Anything else is scheduled only if a bound mail account exists and can
		/// schedule it.
		/// </summary>
		public bool CanSchedule(IScheduleObject scheduleObject, bool newObject, ItipAction action)
		{
			if ((CalDavConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) != 0)
			{
				if (scheduleObject is EventItem)
				{
					var eventItem = scheduleObject as EventItem;
					if (eventItem.Folder != null && eventItem.Folder.AccountFolder != null && eventItem.Folder.AccountFolder.Account == this)
						return true;
				}
				else if (scheduleObject is TaskItem)
				{
					var taskItem = scheduleObject as TaskItem;
					if (taskItem.Folder != null && taskItem.Folder.AccountFolder != null && taskItem.Folder.AccountFolder.Account == this)
						return true;
				}
			}
			
			var boundMailAccount = AccountUtils.GetBindingMailAccount(this);
			return (boundMailAccount != null && boundMailAccount.CanSchedule(scheduleObject, newObject, action));
		}
		
		/// <summary>
		/// Reply actions make the received copies in the invitation box obsolete. These are found
		/// by component UID and recurrence id, excluding items flagged Inbox. If the filtered view
		/// is empty, the folder is synced first and the removal is tried once more when the sync
		/// completes.
		/// </summary>
		void RemoveInvitations(IScheduleObject scheduleObject, ItipAction action)
		{
			// Remove invitation from invitation folder if sending reply and the option to use CalDAV scheduling is enabled
			
			if (action.Type == ItipActionType.ReplyAccept ||
				action.Type == ItipActionType.ReplyCompleted ||
				action.Type == ItipActionType.ReplyDecline ||
				action.Type == ItipActionType.ReplyDelegate ||
				action.Type == ItipActionType.ReplyInProcess ||
				action.Type == ItipActionType.ReplyTentative)
			{
				var folder = GetSpecialFolder(SpecialFolderType.InvitationBox, false);
				if (folder != null)
				{
					var query = new QueryDefinition(new BooleanQuery(true,
					                                                 new FieldQuery("componentUid", scheduleObject.ComponentUid),
					                                                 new DateQuery("recurrenceIdUtc", scheduleObject.RecurrenceIdUtc),
					                                                 new NotQuery(new FlagsQuery(MailFlags.Inbox))));
					
					var invitationBoxFiltered = folder.CreateFilteredFolder(query);
						
					if (scheduleObject is EventItem)
					{
						// Remove all received invitations
						
						EventItem[] items = invitationBoxFiltered.EventItems.ToArray<EventItem>();
						if (items.Length != 0)
						{
							invitationBoxFiltered.EventItems.RemoveRange(items);
							return;
						}
						
						folder.EventItems.Synchronize(delegate(CompletionEventArgs args1)
						                         {
						                         	EventItem[] items1 = invitationBoxFiltered.EventItems.ToArray<EventItem>();
						                         	if (items1.Length != 0)
						                         		invitationBoxFiltered.EventItems.RemoveRange(items1);
						                         });
					}
					else if (scheduleObject is TaskItem)
					{
						TaskItem[] items = invitationBoxFiltered.TaskItems.ToArray<TaskItem>();
						if (items.Length != 0)
						{
							invitationBoxFiltered.TaskItems.RemoveRange(items);
							return;
						}
						
						folder.EventItems.Synchronize(delegate(CompletionEventArgs args1)
						                         {
						                         	TaskItem[] items1 = invitationBoxFiltered.TaskItems.ToArray<TaskItem>();
						                         	if (items1.Length != 0)
						                         		invitationBoxFiltered.TaskItems.RemoveRange(items1);
						                         });
					}
				}
			}
		}

		/// <summary>
		/// With auto-scheduling, stale invitations are removed first. Items in this account then
		/// need nothing more, because the server delivers them. Everything else is passed to the
		/// bound mail account, if there is one.
		/// </summary>
		public void PerformScheduling(IScheduleObject scheduleObject, bool newObject, ItipAction action, ItipContext context, bool showUI)
		{
			if ((CalDavConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) != 0)
			{
				RemoveInvitations(scheduleObject, action);

				if (scheduleObject is EventItem)
				{
					var eventItem = scheduleObject as EventItem;
					if (eventItem.Folder != null && eventItem.Folder.AccountFolder != null && eventItem.Folder.AccountFolder.Account == this)
						return;
				}
				else if (scheduleObject is TaskItem)
				{
					var taskItem = scheduleObject as TaskItem;
					if (taskItem.Folder != null && taskItem.Folder.AccountFolder != null && taskItem.Folder.AccountFolder.Account == this)
						return;
				}
			}
			
			var boundMailAccount = AccountUtils.GetBindingMailAccount(this);
			if (boundMailAccount != null)
				boundMailAccount.PerformScheduling(scheduleObject, newObject, action, context, showUI);
		}

		/// <summary>
		/// Both overloads ignore their argument and return the first cached user address, or null
		/// if there is none.
		/// </summary>
		public Uri GetPrimaryUserAddress(IScheduleObject scheduleObject)
		{
			return UserAddresses.FirstOrDefault();
		}
		
		public Uri GetPrimaryUserAddress(Folder folder)
		{
			return UserAddresses.FirstOrDefault();
		}

		#endregion
		
		#region IAddressLookupAccount implementation
		
		public void LookupAddressesAsync(AddressType addressType, string searchText, CancellationToken cancellationToken, Action<CompletionEventArgs, AddressLookup[]> completed)
		{
			synchronizer.LookupAddressesAsync(addressType, searchText, cancellationToken, completed);
		}
		#endregion

		#region IBindingAccount Members

		public IBindableList<IBindableAccount> Accounts
		{
			get {return accounts;}
		}

		public void Save()
		{
			// Persists bound accounts by configuration UID; LoadInt resolves the same ids back
			// through GetAccountById.
			CalDavConfiguration.AccountIds = Accounts.Select(a => ((AccountConfiguration)a.Configuration).ConfigurationUID).ToArray();
		}

		/// <summary>
		/// Add and remove are empty, so subscribers are never stored or raised.
		/// </summary>
		public event EventHandler<StateChangeEventArgs> OnlineChanging
		{
			add { }
			remove { }
		}

		#endregion

		private class AccountList : BindableList<IBindableAccount>
		{
			private CalDavAccount account;

			public AccountList(CalDavAccount account)
			{
				this.account = account;
			}

			/// <summary>
			/// Only accounts with a local AccountConfiguration may be bound. Binding is set before
			/// the item enters the list.
			/// </summary>
			protected override void InsertItem(int index, IBindableAccount item)
			{
				AccountConfiguration accCfg = item.Configuration as AccountConfiguration;

				if (null == accCfg)
					throw new ArgumentException(Resources.Accounts.Mail.Db.TheAddedAccountIsNotLocal);

				item.BindingAccount = account;
				base.InsertItem(index, item);
			}

			protected override void RemoveItem(int index)
			{
				// Clears the binding before the item leaves the list, while it can still be
				// reached by index.
				base[index].BindingAccount = null;
				base.RemoveItem(index);
			}

			/// <summary>
			/// Replacing an entry in place is rejected; callers must remove and then insert, so the
			/// binding is updated on both accounts.
			/// </summary>
			protected override void SetItem(int index, IBindableAccount item)
			{
				throw new NotSupportedException();
			}
		}
	}

	#endregion
}
