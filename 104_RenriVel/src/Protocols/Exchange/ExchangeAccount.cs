/*
 * Connects an account to an Exchange server through EWS and synchronizes its mail, contacts,
 * calendar and tasks into local folders under AccountFolder. A single folder synchronizer serves
 * every folder, and one item synchronizer per item kind is handed out by folder type. Going online
 * clears the cached ExchangeService, starts the synchronizers and then the accounts in Accounts;
 * going offline stops them in the reverse order. The ExchangeService property builds the EWS
 * client lazily, choosing its version from server information probed once and cached in
 * serverInfo. Special folders are kept as paths relative to AccountFolder in the configuration and
 * joined to its path on demand. The child accounts, including one made for public-folder
 * subscriptions, are recorded in the configuration through Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Exchange.WebServices.Data;
using Task = System.Threading.Tasks.Task;
using System.Configuration;
using System.Reflection;
using RenriVel.Schedule;
using RenriVel.Schedule.Freebusy;
using RenriVel.Accounts;
using RenriVel.UI.Schedule;
using RenriVel.Schedule.Itip;
using System.Threading;
using RenriVel.Storage;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Note;
using System.Globalization;
using System.Windows.Forms;
using RenriVel.Storage.Application.Mail;
using RenriVel.Protocols.Common;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Protocols.Exchange
{
	/// <summary>
	/// Besides its own mailbox, the account owns an AccountList of further accounts that follow it
	/// online and offline and are disposed with it.
	/// </summary>
	public class ExchangeAccount : SynchronizableAccount, ISendAccount<MailItem>, IReceiveAccount<MailItem>, ISchedulingEmailAccount, ISchedulingAccount, IAccountWithFolder, IAddressLookupAccount, IBindingAccount, IAccount
	{
		/// <summary>
		/// Reminders per event are given no practical limit.
		/// </summary>
		int global::RenriVel.Accounts.ISchedulingAccount.MaximumEventReminders => int.MaxValue;
		int global::RenriVel.Accounts.ISchedulingAccount.MaximumTaskReminders => int.MaxValue;
		bool global::RenriVel.Accounts.ISchedulingAccount.SearchForAttendeeInOtherAccounts => true;
		RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions global::RenriVel.Accounts.ISchedulingAccount.SupportedResponseOptions => RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions.AllowCounter | RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions.Delegate;
		/// <summary>
		/// A null list here means no set of supported transparency values is declared.
		/// </summary>
		IEnumerable<ScheduleTransparency>? global::RenriVel.Accounts.ISchedulingAccount.SupportedTransparency => null;
		bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingCancellationForward(IScheduleObject item) => true;
		bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingInvitationForward(IScheduleObject item) => false;
		bool global::RenriVel.Accounts.ISchedulingAccount.SupportsThisAndFutureChange => true;

		/// <summary>
		/// Completes at once without contacting the server, so removing an address from lookup has
		/// no effect for this account.
		/// </summary>
		Task global::RenriVel.Accounts.IAddressLookupAccount.RemoveAddressAsync(AddressLookup address, CancellationToken cancellationToken) => Task.CompletedTask;

		/// <summary>
		/// The configuration is cast, so it must implement IBindingAccountConfiguration for this
		/// property to work.
		/// </summary>
		IBindingAccountConfiguration global::RenriVel.Accounts.IBindingAccount.BindingConfiguration => (IBindingAccountConfiguration)Configuration;

		private readonly ExchangeAccountConfiguration configuration;
		/// <summary>
		/// One instance serves every folder of the account, as GetFolderSynchronizer shows.
		/// </summary>
		private readonly ExchangeFolderSynchronizer folderSynchronizer;
		private ExchangeContactSynchronizer contactSynchronizer;
		private ExchangeMailSynchronizer mailSynchronizer;
		private ExchangeCalendarSynchronizer calendarSynchronizer;
		private ExchangeTaskSynchronizer taskSynchronizer;
		/// <summary>
		/// Null for an account whose binding account is itself an ExchangeAccount, because
		/// CreateSynchronizers then skips it.
		/// </summary>
		private ExchangeInboxWatcher inboxWatcher;
		private ExchangeAddressResolver addressResolver;
		internal ExchangeFreeBusyResolver freeBusyResolver;

		/// <summary>
		/// Cached once the probe in ExchangeService succeeds and kept across GoOnlineInt, so the
		/// version probe runs once per account instance.
		/// </summary>
		internal ExchangeServerInfo serverInfo;
		/// <summary>
		/// Built lazily by the ExchangeService property and reset to null on every GoOnlineInt.
		/// </summary>
		internal ExchangeService exchangeService;

		private AccountList accounts;

		/// <summary>A server product that speaks EWS with its own quirks (an open task recurrence ends after one count on SmarterMail).</summary>
		public enum EwsKnownServerType { Unknown, SmarterMail }

		/// <summary>Whether only the mail of a limited time span is kept, as the configuration says.</summary>
		public bool LimitedTimeSyncEnabled => ExchangeConfiguration.LimitedSyncEnabled;

		/// <summary>A delegated mailbox may not change the owner's category list.</summary>
		public bool ReadOnlyCategoryAccount => ExchangeConfiguration.MailboxId != null;

		/// <summary>The kind of Exchange server the account talks to.</summary>
		public enum EwsAccountType { Default, Basic, AutoDiscover, Online, Office365, OutlookRPC }

		/// <summary>Office 365 when the EWS server is Microsoft's online service, otherwise Default.</summary>
		public EwsAccountType ExchangeAccountType =>
			Uri.TryCreate(ExchangeConfiguration.Server, UriKind.Absolute, out Uri serverUri) && serverUri.Host.EndsWith("office365.com", StringComparison.OrdinalIgnoreCase)
				? EwsAccountType.Office365 : EwsAccountType.Default;

		/// <summary>
		/// The child account list is made before the synchronizers, and both are ready before the
		/// account ever goes online.
		/// </summary>
		public ExchangeAccount(Storage.Data.DataStore localDataStore, Storage.Data.DataStore roamingDataStore, IBindingAccount bindingAccount, ExchangeAccountConfiguration configuration, IInteractionController interactionController)
			: base(localDataStore, roamingDataStore, bindingAccount, configuration, interactionController)
		{
			this.configuration = configuration;
			accounts = new AccountList(localDataStore, roamingDataStore, configuration.AccountConfigurations, this, interactionController);
			this.folderSynchronizer = new ExchangeFolderSynchronizer(this);
			CreateSynchronizers();
		}

		/// <summary>
		/// The folder argument is ignored, and every folder gets the same synchronizer.
		/// </summary>
		public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
		{
			return folderSynchronizer;
		}

		/// <summary>
		/// The `as` cast also yields null when T does not match the item type of the chosen
		/// synchronizer.
		/// </summary>
		public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
		{
			// Each server folder holds one kind of item under one sync state: a folder's views of other kinds are not synchronized.
			if ((folder.Type & resourceType) == 0)
			{
				// For example, a mail-only folder asked for FolderType.Event gets null here.
				return null;
			}

			if (resourceType == FolderType.Contact)
			{
				return contactSynchronizer as IItemSynchronizer<T>;
			}
			else if (resourceType == FolderType.Mail)
			{
				return mailSynchronizer as IItemSynchronizer<T>;
			}
			else if (resourceType == FolderType.Event)
			{
				return calendarSynchronizer as IItemSynchronizer<T>;
			}
			else if (resourceType == FolderType.Task)
			{
				return taskSynchronizer as IItemSynchronizer<T>;
			}

			return null;
		}

		/// <summary>
		/// Yields only the account folder, whatever the folder type, and yields nothing before it
		/// exists.
		/// </summary>
		public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
		{
			if (AccountFolder != null)
			{
				yield return AccountFolder;
			}
		}

		/// <summary>
		/// Returns the configured path relative to the account folder, or null for any type that is
		/// not one of these eight.
		/// </summary>
		private string GetSpecialFolderAccountPath(SpecialFolderType type)
		{
			switch (type)
			{
				case SpecialFolderType.Inbox:
					return this.ExchangeConfiguration.InboxPath;
				case SpecialFolderType.Sent: 
					return this.ExchangeConfiguration.SentPath;
				case SpecialFolderType.Draft:
					return this.ExchangeConfiguration.DraftsPath;
				case SpecialFolderType.Trash:
					return this.ExchangeConfiguration.TrashPath;
				case SpecialFolderType.Spam:
					return this.ExchangeConfiguration.SpamPath;
				case SpecialFolderType.DefaultContacts:
					return this.ExchangeConfiguration.ContactsPath;
				case SpecialFolderType.DefaultCalendar:
					return this.ExchangeConfiguration.CalendarPath;
				case SpecialFolderType.DefaultTasks:
					return this.ExchangeConfiguration.TasksPath;
				default:
					return null;
			}
		}

		/// <summary>
		/// For example, account path "Work", delimiter "/" and SentPath "Sent Items" give
		/// "Work/Sent Items". The result is null while there is no account folder or when the type
		/// has no configured path.
		/// </summary>
		public override string GetSpecialFolderPath(SpecialFolderType type)
		{
			if (AccountFolder == null)
			{
				return null;
			}

			string accountPath = AccountFolder.Path + AccountFolder.Delimiter;
			string spec = GetSpecialFolderAccountPath(type);
			if (spec == null)
			{
				return null;
			}

			return accountPath + spec;
		}

		public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
		{
			// Null here covers both a missing account folder and an unsupported type, so nothing
			// further is looked up.
			string specPath = GetSpecialFolderPath(type);
			if (specPath == null)
			{
				return null;
			}

			// Looked up in the account's own folders: the accounts are asked for their special folders while the
			// account manager is still being made.
			Folder specFolder = FolderCache.GetFolder(GetSpecialFolderAccountPath(type));
			switch (type)
			{
				case SpecialFolderType.Inbox:
				case SpecialFolderType.Sent:
				case SpecialFolderType.Trash:
				case SpecialFolderType.Draft:
				case SpecialFolderType.Spam:
					// A cached folder is reused only when its type includes the expected item
					// kind; otherwise a folder is created only if the caller asked for it.
					if (specFolder != null && (specFolder.Type & FolderType.Mail) != 0)
					{
						return specFolder;
					}
					else if (create)
					{
						// The full path is used for creation, while the cache lookup above used
						// the account-relative path.
						return BindingAccountBase.CreateSpecialFolder(specPath, AccountFolder.Delimiter, FolderType.Mail, FolderCache.GetFolder);
					}
					break;
				case SpecialFolderType.DefaultContacts:
					if (specFolder != null && (specFolder.Type & FolderType.Contact) != 0)
					{
						return specFolder;
					}
					else if (create)
					{
						return BindingAccountBase.CreateSpecialFolder(specPath, AccountFolder.Delimiter, FolderType.Contact, FolderCache.GetFolder);
					}
					break;
				case SpecialFolderType.DefaultCalendar:
					if (specFolder != null && (specFolder.Type & FolderType.Event) != 0)
					{
						return specFolder;
					}
					else if (create)
					{
						return BindingAccountBase.CreateSpecialFolder(specPath, AccountFolder.Delimiter, FolderType.Event, FolderCache.GetFolder);
					}
					break;
				case SpecialFolderType.DefaultTasks:
					if (specFolder != null && (specFolder.Type & FolderType.Task) != 0)
					{
						return specFolder;
					}
					else if (create)
					{
						return BindingAccountBase.CreateSpecialFolder(specPath, AccountFolder.Delimiter, FolderType.Task, FolderCache.GetFolder);
					}
					break;
			}

			// Reached when the folder is missing or of the wrong kind and create is false, or when
			// the type has no case here.
			return null;
		}

		/// <summary>
		/// This is the reverse of GetSpecialFolderPath, matching the part of the path after the
		/// account prefix against each configured path without regard to letter case.
		/// </summary>
		public override SpecialFolderType GetSpecialFolderType(Folder folder)
		{
			if (AccountFolder == null)
			{
				return SpecialFolderType.Undefined;
			}

			string folderPath = folder.Path;
			string accountPath = AccountFolder.Path + AccountFolder.Delimiter;
			if (!folderPath.StartsWith(accountPath))
			{
				return SpecialFolderType.Undefined;
			}

			// For example, with account path "Work/" the folder "Work/inbox" leaves "inbox", which
			// matches an InboxPath of "Inbox".
			folderPath = folderPath.Substring(accountPath.Length);

			foreach (SpecialFolderType type in new[] { SpecialFolderType.Inbox, SpecialFolderType.Sent, SpecialFolderType.Draft, SpecialFolderType.Trash, SpecialFolderType.Spam, SpecialFolderType.DefaultContacts, SpecialFolderType.DefaultCalendar, SpecialFolderType.DefaultTasks })
			{
				string spec = GetSpecialFolderAccountPath(type);
				if (folderPath.Equals(spec, StringComparison.OrdinalIgnoreCase))
				{
					// The first matching type wins, so when two configured paths are equal the
					// earlier type in the array is returned.
					return type;
				}
			}

			return SpecialFolderType.Undefined;
		}

		/// <summary>
		/// newPath must not be null, and AccountFolder must exist, because both are dereferenced
		/// here.
		/// </summary>
		internal void ChangeSpecialFolder(SpecialFolderType type, string newPath)
		{
			string oldPath = GetSpecialFolderAccountPath(type);
			if (newPath.Equals(oldPath))
			{
				// An unchanged path returns early, so listeners are not told about changes that
				// did not happen.
				return;
			}

			switch (type)
			{
				case SpecialFolderType.Inbox:
					ExchangeConfiguration.InboxPath = newPath;
					break;
				case SpecialFolderType.Sent:
					ExchangeConfiguration.SentPath = newPath;
					break;
				case SpecialFolderType.Draft:
					ExchangeConfiguration.DraftsPath = newPath;
					break;
				case SpecialFolderType.Trash:
					ExchangeConfiguration.TrashPath = newPath;
					break;
				case SpecialFolderType.Spam:
					ExchangeConfiguration.SpamPath = newPath;
					break;
				case SpecialFolderType.DefaultContacts:
					ExchangeConfiguration.ContactsPath = newPath;
					break;
				case SpecialFolderType.DefaultCalendar:
					ExchangeConfiguration.CalendarPath = newPath;
					break;
				case SpecialFolderType.DefaultTasks:
					ExchangeConfiguration.TasksPath = newPath;
					break;
			}

			string accountPath = AccountFolder.Path + AccountFolder.Delimiter;
			// Listeners receive full paths, including the account prefix, for both the old and the
			// new location.
			OnSpecialFolderPathChanged(type, accountPath + oldPath, accountPath + newPath);
		}

		public ExchangeAccountConfiguration ExchangeConfiguration
		{
			get { return configuration; }
		}

		private void CreateSynchronizers()
		{
			contactSynchronizer = new ExchangeContactSynchronizer(this);
			calendarSynchronizer = new ExchangeCalendarSynchronizer(this);
			taskSynchronizer = new ExchangeTaskSynchronizer(this);
			mailSynchronizer = new ExchangeMailSynchronizer(this);

			// Only an account not bound to another ExchangeAccount watches its inbox.
			if (!(BindingAccount is ExchangeAccount))
			{
				inboxWatcher = new ExchangeInboxWatcher(this);
			}
			addressResolver = new ExchangeAddressResolver(this);
			freeBusyResolver = new ExchangeFreeBusyResolver(this);
		}

		public override void Dispose()
		{
			// The child accounts are disposed before the base releases this account's own
			// resources.
			accounts.Dispose();
			base.Dispose();
		}

		protected override void DeleteInt()
		{
			accounts.Dispose();
			base.DeleteInt();
		}

		protected override void GoOnlineInt()
		{
			// Clearing the client makes the next ExchangeService access build a new one with the
			// current server and credentials; serverInfo is kept, so no new probe is made.
			exchangeService = null;
			// The folder synchronizer is bracketed around the item synchronizers, with its Pre
			// step before them and its Post step after them.
			folderSynchronizer.GoOnlinePre();

			contactSynchronizer.GoOnline();
			mailSynchronizer.GoOnline();
			calendarSynchronizer.GoOnline();
			taskSynchronizer.GoOnline();

			folderSynchronizer.GoOnlinePost();

			if (inboxWatcher != null)
			{
				inboxWatcher.GoOnline();
			}

			// Starts a full folder and item synchronization without waiting for it to finish.
			ReceiveAsync(null, null, CancellationToken.None);

			// notify accounts
			foreach (RenriVel.Accounts.IAccount acc in this.Accounts)
			{
				// Each child account takes on this account's logging setting before it goes
				// online.
				acc.Configuration.EnableLog = Configuration.EnableLog;

				acc.GoOnline();
			}
		}

		/// <summary>
		/// This undoes GoOnlineInt in the reverse order: child accounts first, then the watcher,
		/// the item synchronizers and finally the folder synchronizer.
		/// </summary>
		protected override void GoOfflineInt(OfflineReason reason)
		{
			// notify accounts
			foreach (RenriVel.Accounts.IAccount acc in this.Accounts)
			{
				acc.GoOffline(reason);
			}

			if (inboxWatcher != null)
			{
				inboxWatcher.GoOffline();
			}

			taskSynchronizer.GoOffline();
			calendarSynchronizer.GoOffline();
			mailSynchronizer.GoOffline();
			contactSynchronizer.GoOffline();
			folderSynchronizer.GoOffline();
		}

		public override string ProtocolName
		{
			get { return "Exchange Web Services"; }
		}

		public override AccountType AccountType
		{
			get { return AccountType.Mail | AccountType.Contact | AccountType.Calendar; }
		}

		public override RenriVel.Common.UI.OptionsControl CreateOptionsControl()
		{
			return new ExchangeOptionsControl(this);
		}

		public bool CanSend => true;

		/// <summary>
		/// Sending is handled entirely by the mail synchronizer, which reports each sent item and
		/// the completion through the callbacks.
		/// </summary>
		public void SendAsync(IEnumerable<MailItem> items, Action<ItemEventArgs<MailItem>> sentItem, Action<CompletionEventArgs> completed, CancellationToken cancellationToken)
		{
			mailSynchronizer.SendAsync(items, sentItem, completed, cancellationToken);
		}

		/// <summary>
		/// Yields every descendant once: first all direct subfolders, then the descendants of each
		/// subfolder in turn, recursing depth-first.
		/// </summary>
		private IEnumerable<Folder> AllFolders(Folder topFolder)
		{
			foreach (Folder f in topFolder.Subfolders)
			{
				yield return f;
			}
			foreach (Folder f in topFolder.Subfolders)
			{
				foreach (Folder ff in AllFolders(f))
				{
					yield return ff;
				}
			}
		}

		/// <summary>
		/// The subfolder list is refreshed first; only when that runs to completion are the inbox
		/// and then every descendant folder synchronized. The completion callback receives the
		/// folder synchronization result either way.
		/// </summary>
		public void ReceiveAsync(Action<ItemEventArgs<MailItem>> receivedItem, Action<CompletionEventArgs> completed, CancellationToken cancellationToken)
		{
			RunIfOnline(() =>
			{
				((IFolderSynchronizer)folderSynchronizer).SynchronizeSubfolders(AccountFolder, SynchronizationPriority.BackgroundForced, e =>
				{
					if (e.CompletionStatus == CompletionStatus.RanToCompletion)
					{
						Folder inbox = GetSpecialFolder(SpecialFolderType.Inbox, false);
						if (inbox != null)
						{
							inbox.Synchronize(true, false);
						}
						foreach (Folder f in AllFolders(AccountFolder))
						{
							f.Synchronize(true, false);
						}
					}
					completed?.Invoke(e);
				});
			}, new Action(() => completed?.Invoke(new CompletionEventArgs(CompletionStatus.Aborted))));
		}

		public string UserDisplayName
		{
			get
			{
				// The binding account must implement ISchedulingAccount.
				return ((ISchedulingAccount)this.BindingAccount).UserDisplayName;
			}
		}

		public Uri[] UserAddresses
		{
			get
			{
				IMailIdentityAccount bindingAcc = (IMailIdentityAccount)this.BindingAccount;
				// Holds exactly one address, built from the first identity of the binding account,
				// which must implement IMailIdentityAccount and have at least one identity.
				return new[] { new Uri("mailto:" + bindingAcc.Identities.First().Address) };
			}
		}

		public Uri SentByAddress
		{
			get { return null; }
		}

		public bool SupportsInvites { get { return true; } }

		public bool SupportsCounterProposal { get { return false; } }

		public bool SupportsAttachments(FolderType itemType) { return false; }

		public bool SupportsTaskDelegation { get { return false; } }

		public bool SupportsDelegationViaSentBy => false;

		public bool SupportsYearlyInterval => true;

		public Schedule.Event.UnsupportedFields UnsupportedEventFields => Schedule.Event.UnsupportedFields.Attachments;

		public Schedule.Task.UnsupportedFields UnsupportedTaskFields => Schedule.Task.UnsupportedFields.Attachments;

		public Schedule.Task.TaskOccurrenceMode TaskOccurrenceMode => Schedule.Task.TaskOccurrenceMode.None;

		public IFreebusyInfo GetFreebusyInfo(params Uri[] attendees)
		{
			return new ExchangeFreeBusyInfo(this, attendees);
		}

		public bool CanSchedule(IScheduleObject scheduleObject, bool newObject, ItipAction action)
		{
			return true;
		}

		/// <summary>
		/// Acts only on events stored in this account's own folders; other schedule objects pass
		/// through unchanged. The result is always null.
		/// </summary>
		public async System.Threading.Tasks.Task<string?> PerformScheduling(IScheduleObject scheduleObject, bool newObject, ItipAction action, ItipContext context, ItipOptions options)
		{
			EventItem eventItem = scheduleObject as EventItem;
			if (eventItem != null && eventItem.Folder != null && eventItem.Folder.AccountFolder != null && eventItem.Folder.AccountFolder.Account == this)
			{
				if (options.Options.HasFlag(ItipProcessingOptions.ShowReplyUI))
				{
					if (!(await Controller.ShowImipActionChoiceDialog(scheduleObject, action)).Item1)
					{
						// Bit value 2 in SynchronizationFlags marks the event for scheduling by
						// the server; declining the dialog clears it, and accepting it or passing
						// no ShowReplyUI option sets it.
						eventItem.SynchronizationFlags &= ~2UL;
						return null;
					}
				}
				eventItem.SynchronizationFlags |= 2UL;
			}
			return null;
		}

		public Uri GetPrimaryUserAddress(IScheduleObject scheduleObject)
		{
			// The schedule object is ignored, and the single user address is returned.
			return this.UserAddresses.FirstOrDefault();
		}

		public Uri GetPrimaryUserAddress(Folder folder)
		{
			return this.UserAddresses.FirstOrDefault();
		}

		public void PerformImport(ItipMessage result, ItipAction action, ItipOptions options, MailItem mail)
		{
			// Starts the import without waiting for it, and the empty callback discards its
			// completion.
			calendarSynchronizer.PerformImportAsync(result, action, mail, c => { });
		}

		public void LookupAddressesAsync(AddressType addressType, string searchText, CancellationToken cancellationToken, Action<CompletionEventArgs, AddressLookup[]> completed)
		{
			// A delegated mailbox (MailboxId set) or an offline account fails at once with Aborted
			// and a null result array.
			if (ExchangeConfiguration.MailboxId != null || !this.IsOnline)
			{
				completed(new CompletionEventArgs(CompletionStatus.Aborted), null);
				return;
			}

			RunIfOnline(() =>
			{
				addressResolver.LookupAddressesAsync(addressType, searchText, cancellationToken, completed);
			},
			() =>
			{
				completed(new CompletionEventArgs(CompletionStatus.Aborted), null);
			});
		}


		#region Exchange Integration

		/// <summary>
		/// The configured server must be an absolute URI; otherwise a ConnectionException is thrown
		/// before any client is built.
		/// </summary>
		internal ExchangeService GetExchangeService(ExchangeVersion version)
		{
			Uri serverUri = null;
			if (!Uri.TryCreate(ExchangeConfiguration.Server, UriKind.Absolute, out serverUri))
			{
				throw new RenriVel.Accounts.ConnectionException(this, RenriVel.Resources.Protocols.CalDav.Synchronizer.InvalidHostOrPath);
			}

			// The client works in UTC, so times exchanged with the server are treated as UTC.
			ExchangeService service = new ExchangeService(version, TimeZoneInfo.Utc);
			UpdateCredentials(service);
			service.Url = serverUri;
			service.PreAuthenticate = true;
			service.UserAgent = Application.ProductName + "/" + Application.ProductVersion;

			if (ExchangeConfiguration.EnableLog)
			{
				// With logging enabled, EWS requests and responses are written in pretty-printed
				// form to the account's log stream.
				service.TraceListener = new EwsTraceListener(LoggingStream);
				service.TraceEnablePrettyPrinting = true;
				service.TraceEnabled = true;
			}

			// Reflection sets the client's non-public HttpWebRequestFactory property to
			// ExchangeHttpWebRequestFactory, so HTTP requests are created through that factory.
			typeof(ExchangeService).GetProperty("HttpWebRequestFactory", BindingFlags.NonPublic | BindingFlags.Instance)
				.SetValue(service, new ExchangeHttpWebRequestFactory(), null);

			return service;
		}

		private void UpdateCredentials(ExchangeService exchangeService)
		{
			// The client credential must be a NetworkCredential for this cast to succeed.
			exchangeService.Credentials = (System.Net.NetworkCredential)Credentials.GetClientCredential();
		}

		/// <summary>
		/// Only an already built client is updated; before it exists, GetExchangeService applies
		/// the current credentials when it builds one.
		/// </summary>
		internal void UpdateCredentials()
		{
			if (exchangeService != null)
			{
				UpdateCredentials(exchangeService);
			}
		}

		internal ExchangeService ExchangeService
		{
			get
			{
				if (exchangeService == null)
				{
					// The server tells its version with its first answer: the mailbox root is asked for
					// with the newest version this client speaks; without an answer the access throws
					// instead of guessing.
					if (serverInfo == null)
					{
						ExchangeService probe = GetExchangeService(ExchangeVersion.Exchange2013);
						// Binding the mailbox root is just a request that makes the server report
						// its version into the probe's ServerInfo.
						Microsoft.Exchange.WebServices.Data.Folder.Bind(probe, WellKnownFolderName.MsgFolderRoot);
						serverInfo = probe.ServerInfo ?? throw new RenriVel.Accounts.ConnectionException(this, "Couldn't get server version.");
					}
					#region version switch
					// For example, a null version or "Exchange2007_SP1" gives Exchange2007_SP1,
					// "Exchange2010_SP2" gives Exchange2010_SP1, "Exchange2010" gives
					// Exchange2010, and any other value, such as "Exchange2016", gives
					// Exchange2013.
					if (serverInfo.VersionString == null || serverInfo.VersionString == "Exchange2007_SP1")
					{
						exchangeService = GetExchangeService(ExchangeVersion.Exchange2007_SP1);
					}
					else if (serverInfo.VersionString.StartsWith("Exchange2010_"))
					{
						exchangeService = GetExchangeService(ExchangeVersion.Exchange2010_SP1);
					}
					else if (serverInfo.VersionString == "Exchange2010")
					{
						exchangeService = GetExchangeService(ExchangeVersion.Exchange2010);
					}
					else
					{
						exchangeService = GetExchangeService(ExchangeVersion.Exchange2013);
					}
					#endregion
				}
				return exchangeService;
			}
		}

		/// <summary>
		/// Writes each EWS trace message straight to a text writer, by default Console.Out.
		/// </summary>
		private class EwsTraceListener : Microsoft.Exchange.WebServices.Data.ITraceListener
		{
			private System.IO.TextWriter writer;

			internal EwsTraceListener() : this(Console.Out) { }
			internal EwsTraceListener(System.IO.TextWriter writer)
				{ this.writer = writer; }

			public void Trace(string traceType, string traceMessage)
			{
				try
				{
					writer.Write(traceMessage);
					// Flushing after each message keeps the log complete even if the process
					// stops.
					writer.Flush();
				}
				catch (ObjectDisposedException) { }
			}
		}

		#endregion

		public AccountList Accounts
		{
			get { return accounts; }
		}

		/// <summary>
		/// This account's own ID is checked first, then the child accounts; the result is null when
		/// nothing matches.
		/// </summary>
		public IAccount GetAccountById(string accountId)
		{
			if (Configuration.ConfigurationUID == accountId)
			{
				return this;
			}

			return Accounts.FirstOrDefault(a => a.Configuration.ConfigurationUID == accountId);
		}

		public Folder GetFolder(string path) => BindingAccount.GetFolder(path);

		public IAccountWithCategoriesManagement? CategoriesManagementAccount => null;

		public bool EnableAuthLog => this.BindingAccount?.EnableAuthLog ?? false;

		public void Save()
		{
			// Only the IDs of the current child accounts are written; the configurations
			// themselves are kept in AccountConfigurations.
			ExchangeConfiguration.AccountIds = this.Accounts.Select(a => a.Configuration.ConfigurationUID).ToArray();
		}

		/// <summary>
		/// Handlers are discarded, so subscribers of this event are never called.
		/// </summary>
		public event EventHandler<StateChangeEventArgs> OnlineChanging
		{
			add { }
			remove { }
		}

		public bool SupportsPublicFolders
		{
			// Only an account not bound to another ExchangeAccount offers public folders, matching
			// the rule used for the inbox watcher.
			get { return !(this.BindingAccount is ExchangeAccount); }
		}

		public void GetPublicFoldersAsync(ExchangePublicFolder parentFolder, CancellationToken cancellationToken, Action<CompletionEventArgs, ExchangePublicFolder[]> completed)
		{
			folderSynchronizer.GetPublicFoldersAsync(parentFolder, cancellationToken, completed);
		}

		/// <summary>Adds the delegator's mailbox to the share list kept in the user's own mailbox; false when the server refused.</summary>
		public System.Threading.Tasks.Task<bool> AddDelegationShareAsync(string mailboxId, CancellationToken cancellationToken)
		{
			return UpdateDelegationSharesAsync(shares =>
			{
				// A delegator already listed, compared without regard to case, is not added again.
				if (!shares.Delegators.Any(d => string.Equals(d.Email, mailboxId, StringComparison.OrdinalIgnoreCase)))
				{
					shares.Delegators.Add(new ShareDelegator { Email = mailboxId });
				}
			}, cancellationToken);
		}

		/// <summary>Removes the delegator's mailbox from the share list kept in the user's own mailbox; false when the server refused.</summary>
		public System.Threading.Tasks.Task<bool> RemoveDelegationShareAsync(string mailboxId, CancellationToken cancellationToken)
		{
			// Removes every entry that matches without regard to case; when none matches, the
			// unchanged list is still written back.
			return UpdateDelegationSharesAsync(shares => shares.Delegators.RemoveAll(d => string.Equals(d.Email, mailboxId, StringComparison.OrdinalIgnoreCase)), cancellationToken);
		}

		/// <summary>Reads the "Shares" user configuration of the mailbox root, changes it and writes it back (creating it when missing).</summary>
		private System.Threading.Tasks.Task<bool> UpdateDelegationSharesAsync(Action<SharesConfiguration> change, CancellationToken cancellationToken)
		{
			// The blocking EWS calls run on the thread pool, and the token only stops the work if
			// it is cancelled before the task starts.
			return System.Threading.Tasks.Task.Run(() =>
			{
				try
				{
					UserConfiguration userConfiguration;
					bool exists = true;
					try
					{
						// An ErrorItemNotFound reply means the "Shares" entry does not exist yet,
						// so an empty unsaved one is used instead.
						userConfiguration = UserConfiguration.Bind(ExchangeService, "Shares", WellKnownFolderName.Root, UserConfigurationProperties.XmlData);
					}
					catch (ServiceResponseException ex) when (ex.ErrorCode == ServiceError.ErrorItemNotFound)
					{
						userConfiguration = new UserConfiguration(ExchangeService);
						exists = false;
					}

					SharesConfiguration shares = SharesConfiguration.Deserialize(userConfiguration.XmlData);
					change(shares);
					userConfiguration.XmlData = shares.Serialize();
					if (exists)
					{
						// An existing entry is updated, while a new one is created at the mailbox
						// root under the name "Shares".
						userConfiguration.Update();
					}
					else
					{
						userConfiguration.Save("Shares", WellKnownFolderName.Root);
					}
					return true;
				}
				catch (ServiceRemoteException)
				{
					// Any other server-side error becomes a false result; other exceptions fault
					// the task.
					return false;
				}
			}, cancellationToken);
		}

		public void SubscribeAsync(ExchangePublicFolder publicFolder, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
		{
			// Public folders are held by the first child ExchangeAccount that has no MailboxId,
			// and it is made on first use.
			ExchangeAccount acc = Accounts.OfType<ExchangeAccount>().Where(a => a.ExchangeConfiguration.MailboxId == null).FirstOrDefault();
			if (acc == null)
			{
				ExchangeAccountConfiguration config = new ExchangeAccountConfiguration("Public Folders", new CredentialsConfiguration(), true, ExchangeConfiguration.Server, 0)
				{
					AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount,
					MailboxId = null,
				};
				// The account list creates the account for a configuration added to the bound list.
				ExchangeConfiguration.AccountConfigurations.Add(config);
				// This requires the list to have created the account for config, since First
				// throws when nothing matches.
				acc = (ExchangeAccount)Accounts.First(a => a.Configuration == config);
				if (this.IsOnline)
				{
					// The new account goes online only if this account already is, keeping it in
					// step with its parent.
					acc.GoOnline();
				}
				Save();
			}

			// The folder ID is added once, even when subscribing twice.
			acc.ExchangeConfiguration.ListedFolderIds = acc.ExchangeConfiguration.ListedFolderIds.Union(new[] { publicFolder.UniqueId }).Distinct().ToArray();
			acc.ReceiveAsync(null, null, cancellationToken);

			if (completed != null)
			{
				// Completion is reported right away and does not wait for the receive started
				// above.
				completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
			}
		}

		public void UnsubscribeAsync(ExchangePublicFolder publicFolder, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
		{
			ExchangeAccount acc = Accounts.OfType<ExchangeAccount>().Where(a => a.ExchangeConfiguration.MailboxId == null).FirstOrDefault();
			if (acc != null)
			{
				// Unsubscribing a folder that is not listed leaves the ID list unchanged.
				acc.ExchangeConfiguration.ListedFolderIds = acc.ExchangeConfiguration.ListedFolderIds.Except(new[] { publicFolder.UniqueId }).ToArray();
				// When the last subscription is removed, the helper account goes offline, its
				// configuration is dropped from the bound list (the account list then deletes it),
				// and the ID list is saved.
				if (acc.ExchangeConfiguration.ListedFolderIds.Length == 0)
				{
					acc.GoOffline(OfflineReason.ConfigurationChanged);
					ExchangeConfiguration.AccountConfigurations.Remove(acc.Configuration);
					Save();
				}
				else
				{
					acc.ReceiveAsync(null, null, cancellationToken);
				}
			}

			if (completed != null)
			{
				// RanToCompletion is reported even when there is no helper account to remove the
				// folder from.
				completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
			}
		}
	}
}
