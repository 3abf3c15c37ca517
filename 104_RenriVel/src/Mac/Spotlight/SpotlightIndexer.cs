/*
 * Keeps the system Spotlight index in step with mail stored in account repositories by queuing
 * work items and draining them on a background activity scheduler. One shared instance is created
 * through Initialize, and its constructor hooks mail repository events. Those events turn new
 * items, download-state changes and removals into Step objects on a shared list or into a removal
 * queue. DoWork, called by the scheduler, pops steps from the front and runs them until the list
 * is empty, the indexer is disabled, or the scheduler or a step asks to defer. Steps waiting on an
 * asynchronous index call put themselves back at the front until their callback fires, and several
 * re-append themselves so indexing continues batch by batch. Progress such as the highest indexed
 * oid and pending update ids is kept in a scratchpad so later runs continue from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using CoreSpotlight;
using RenriVel.Storage;
using RenriVel.Storage.Query;
using RenriVel.Storage.Data;
using System.Threading.Tasks;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail;
using System.IO;
using System.Windows.Forms.Mac;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using MobileCoreServices;

namespace RenriVel.Mac.Spotlight
{
	public class SpotlightIndexer
	{
		/// <summary>
		/// Key read from both Program.Settings and Utils.RegistrySettings; when the two values
		/// differ, the constructor rebuilds the whole index.
		/// </summary>
		private const string ApplicationGuidKey = "ApplicationGUID";

		internal const string MessagesPrefix = "msg";
		internal const string EventsPrefix = "evt";
		internal const string ContactsPrefix = "con";
		internal const string TasksPrefix = "tsk";
		internal const string NotesPrefix = "not";

		/// <summary>
		/// Set only by Initialize and cleared only by Uninitialize, both under instanceLock.
		/// </summary>
		public static SpotlightIndexer Instance { get; private set; }

		private static object instanceLock = new object();

		/// <summary>
		/// Every message item starts with these keywords before subject words are added in
		/// GetKeywords.
		/// </summary>
		readonly string[] DefaultMessageKeywords = new string[] { "mail", "e-mail", "message", "zaltavik", "zaltaVik", "renrilio" };
		private SpotlightDelegate appDelegate = null;
		private AccountRepositoryHelper repositoryHelper = null;
		/// <summary>
		/// Runs DoWork repeatedly; its Interval switches between Interval and ShortInterval.
		/// </summary>
		private NSBackgroundActivityScheduler scheduler = null;
		protected IScratchPad scratchpad = null;
		/// <summary>
		/// Guards the removed queue, which the RemovingItems handler fills and
		/// GetIdsOfItemsToRemove drains in batches.
		/// </summary>
		private object itemsLock = new object();
		private Queue<string> removed = new Queue<string>();
		/// <summary>
		/// Ordered work list, locked on itself; steps waiting for a callback go back to index 0 so
		/// they run before anything else.
		/// </summary>
		private List<Step> Steps = new List<Step>();
		private bool initialized;
		/// <summary>
		/// Starts true; Resume clears it, and DoWork stops with Deferred after the current step
		/// whenever it is set.
		/// </summary>
		private bool paused = true;
		/// <summary>
		/// Comes from user defaults, is set by UninitializeInternal, and is set after
		/// DeleteIndexStep runs out of attempts; DoWork then ends with Finished.
		/// </summary>
		private bool disabled;
		private string logPath;
		private const string logSep = "---";
		private bool logEnabled;
		/// <summary>
		/// Round-robin cursor for NextAccount; it is incremented before use.
		/// </summary>
		private int accountIndex;

		protected static readonly QueryCondition NotDeletedQuery = new NotQuery(
			new ItemFlagsQuery(ItemFlags.FlagsEnabled)
		);

		/// <summary>
		/// Fully downloaded or local-attachments-only mail; IndexAllMessagesStep runs one chain for
		/// this set and one for its complement.
		/// </summary>
		protected static readonly QueryCondition DownloadedQuery = BooleanQuery.MatchAny
			(
				new DownloadStateQuery(MailDownloadState.Full),
				new DownloadStateQuery(MailDownloadState.LocalAttachmentsOnly)
			);

		protected static readonly QueryCondition NotDownloadedQuery = new NotQuery(DownloadedQuery);

		/// <summary>
		/// Ascending order means the highest oid in each batch is a safe high-water mark for
		/// IndexAllMessagesStep.
		/// </summary>
		protected static readonly OrderModifier OrderByOidAsc = new OrderModifier(new SortField[]
		{
			new SortField("oid", SortField.SortOrder.Ascending)
		});

		protected static readonly OrderModifier OrderByOidDesc = new OrderModifier(new SortField[]
		{
			new SortField("oid", SortField.SortOrder.Descending)
		});

		/// <summary>
		/// Caps how many messages a single Index call receives in both index steps.
		/// </summary>
		protected int BatchSize = 50;
		private readonly int unmarkBatchSize = 500;

		/// <summary>
		/// Seconds between scheduler runs; DoWork restores Interval each run, and Resume drops it
		/// to ShortInterval so queued work starts soon.
		/// </summary>
		public double Interval = 60;
		public double ShortInterval = 2;

		/// <summary>
		/// Only the first call constructs the indexer; later calls return the existing instance and
		/// ignore their arguments.
		/// </summary>
		public static SpotlightIndexer Initialize(AccountManager accountManager, string[] arguments)
		{
			lock (instanceLock)
			{
				if (Instance == null)
				{
					Instance = new SpotlightIndexer(accountManager, arguments);
				}
			}
			return Instance;
		}

		/// <summary>
		/// The instance is detached under the lock, but teardown runs outside it so instanceLock is
		/// not held during cleanup.
		/// </summary>
		public static void Uninitialize()
		{
			SpotlightIndexer si = null;
			lock (instanceLock)
			{
				si = Instance;
				Instance = null;
			}
			if (si != null)
			{
				si.UninitializeInternal();
			}
		}

		/// <summary>
		/// Order matters: the scratchpad must exist before ScheduleDeletingIndex saves to it, and
		/// user defaults must be loaded before any work is scheduled.
		/// </summary>
		protected SpotlightIndexer(AccountManager accountManager, string[] arguments)
		{
			var scratchPath = System.IO.Path.Combine(MacApi.FoundationStatic.CachesDirectory(true), NSBundle.MainBundle.BundleIdentifier);
			this.scratchpad = new ScratchPad(scratchPath);

			LoadUserDefaults();

			var queueName = NSBundle.MainBundle.BundleIdentifier + ".SpotlightIndexer";
			this.scheduler = new NSBackgroundActivityScheduler(queueName);
			this.scheduler.QualityOfService = NSQualityOfService.Utility;
			this.scheduler.Interval = Interval;
			this.scheduler.Repeats = true;
			// Either spelling of the reindex switch forces a rebuild.
			var shouldReindex = arguments.Contains("/reindex") || arguments.Contains("-reindex");
			// The GUID is copied after the delete is queued, so the next launch sees matching
			// values and does not rebuild again.
			if (shouldReindex || HasDatabaseChanged())
			{
				ScheduleDeletingIndex();
				CopyAppGuidToUserDefaults();
			}

			// Handlers are attached here for accounts already present; accounts added later go
			// through RegisterRepository.
			this.repositoryHelper = new AccountRepositoryHelper(accountManager, RegisterRepository, UnregisterRepository);
			foreach (IAccountWithFolder account in this.repositoryHelper.Accounts)
			{
				AddHandlers(account.ItemRepositories.MailRepository);
			}
			appDelegate = new SpotlightDelegate(this);
			appDelegate.Install();

			scheduler.Schedule(completion => DoWork(completion));
			// Until this is set, UnregisterRepository does not queue domain deletion.
			this.initialized = true;
		}

		/// <summary>
		/// Records a RebuildIndex flag of 1 in the scratchpad (the existing record is loaded
		/// first), then appends a DeleteIndexStep.
		/// </summary>
		private void ScheduleDeletingIndex()
		{
			var scratch = new SimpleScratch { scratchType = ScratchType.RebuildIndex };
			scratch.Load(scratchpad);
			scratch.value = 1;
			scratch.Save(scratchpad);

			PushBack(new DeleteIndexStep(this));
		}

		/// <summary>
		/// Writes one Update scratch per item, keyed by account and oid, in a single Add call, then
		/// queues one IndexMessagesStep per distinct account; for example, three items from two
		/// accounts give three rows and two steps.
		/// </summary>
		private void ScheduleUpdatingItems(IReadOnlyList<IMailRepositoryItem> items)
		{
			var accountsToScheduleUpdate = new HashSet<string>();
			var updateScratches = new List<ScratchPadItem>(items.Count);
			foreach (var item in items)
			{
				var scratch = new ScratchPadItem();
				scratch.ScratchType = ScratchType.Items;
				scratch.AccountId = item.AccountId;
				scratch.SubType = SubType.Update;
				scratch.ItemType = ItemType.Mail;
				scratch.UlongValue = item.Oid;
				updateScratches.Add(scratch);

				accountsToScheduleUpdate.Add(item.AccountId);
			}
			scratchpad.Repository.Add(this, updateScratches);

			foreach (var accountId in accountsToScheduleUpdate)
			{
				PushBack(new IndexMessagesStep(this, accountId));
			}
		}

		/// <summary>
		/// BoolForKey returns false for missing keys, so by default the indexer is enabled and
		/// logging is off.
		/// </summary>
		private void LoadUserDefaults()
		{
			var defaults = NSUserDefaults.StandardUserDefaults;
			disabled = defaults.BoolForKey("SpotlightIndexer Disabled");
			logEnabled = defaults.BoolForKey("SpotlightIndexer Logging Enabled");
		}

		/// <summary>
		/// The initialized guard makes repeated calls harmless. Setting disabled lets a DoWork
		/// already in progress finish at its next check. Handlers are removed before the helper is
		/// disposed because the helper supplies the account list.
		/// </summary>
		protected void UninitializeInternal()
		{
			if (!initialized)
			{
				return;
			}
			initialized = false;
			appDelegate.Uninstall();
			disabled = true;
			scheduler.Invalidate();
			foreach (IAccountWithFolder account in this.repositoryHelper.Accounts)
			{
				RemoveHandlers(account.ItemRepositories.MailRepository);
			}
			this.repositoryHelper.Dispose();
			this.repositoryHelper = null;
			scratchpad.Dispose();
		}

		#region Repository Handling

		private void AddHandlers(IMailRepository repo)
		{
			if (repo != null)
			{
				repo.AddedItems += MailRepo_AddedItems;
				repo.ModifiedItems += MailRepo_ModifiedItems;
				repo.RemovingItems += MailRepo_RemovingItems;
			}
		}

		private void RemoveHandlers(IMailRepository repo)
		{
			if (repo != null)
			{
				repo.AddedItems -= MailRepo_AddedItems;
				repo.ModifiedItems -= MailRepo_ModifiedItems;
				repo.RemovingItems -= MailRepo_RemovingItems;
			}
		}

		/// <summary>
		/// Only a change from paused to running shortens the interval; calls while already running
		/// do nothing.
		/// </summary>
		public void Resume()
		{
			if (this.paused == false)
			{
				return;
			}
			this.paused = false;
			this.scheduler.Interval = ShortInterval;
		}

		/// <summary>
		/// Only raises the flag; DoWork notices it after the current step finishes.
		/// </summary>
		public void Suspend()
		{
			if (this.paused)
			{
				return;
			}
			this.paused = true;
		}
		#endregion

		#region DatabaseReset
		/// <summary>
		/// True when the stored GUIDs differ or the settings GUID is missing or empty; for example,
		/// "A" with a null registry value gives true, while "A" and "A" give false.
		/// </summary>
		private bool HasDatabaseChanged()
		{
			var guid_zaltavik = Program.Settings.GetValue<string>(ApplicationGuidKey, null);
			var guid_other = Utils.RegistrySettings.GetValue<string>(ApplicationGuidKey, null);
			return guid_zaltavik != guid_other || string.IsNullOrEmpty(guid_zaltavik);
		}

		/// <summary>
		/// Only a non-empty GUID is copied, so while settings lack one, HasDatabaseChanged keeps
		/// returning true.
		/// </summary>
		private void CopyAppGuidToUserDefaults()
		{
			string appGuid = Program.Settings.GetValue<string>(ApplicationGuidKey, string.Empty);
			if (string.IsNullOrEmpty(appGuid) == false)
			{
				Utils.RegistrySettings.SetValue(ApplicationGuidKey, appGuid, null);
			}
		}
		#endregion

		/// <summary>
		/// Callback from AccountRepositoryHelper; only accounts flagged CompanyAccount get handlers
		/// and two full-index chains, first for downloaded mail and then for mail that is not
		/// downloaded. Resume runs in every case.
		/// </summary>
		private void RegisterRepository(IAccountWithFolder account, Folder folder)
		{
			var accountId = account.Configuration.ConfigurationUID;
			if (account.AccountType.HasFlag(AccountType.CompanyAccount))
			{
				AddHandlers(account.ItemRepositories.MailRepository);
				this.PushBack(new IndexAllMessagesStep(this, accountId, true));
				this.PushBack(new IndexAllMessagesStep(this, accountId, false));
			}
			Resume();
		}
		
		/// <summary>
		/// Handlers are detached first; the account's five Spotlight domains are queued for
		/// deletion only once construction has finished.
		/// </summary>
		private void UnregisterRepository(IAccountWithFolder account, Folder folder)
		{
			RemoveHandlers(account.ItemRepositories.MailRepository);
			if (this.initialized)
			{
				this.PushBack(new DeleteDomainsStep(this, new string[]
				{
					account.SpotlightDomainId_Mail(),
					account.SpotlightDomainId_Events(),
					account.SpotlightDomainId_Contacts(),
					account.SpotlightDomainId_Tasks(),
					account.SpotlightDomainId_Notes()
				}));
			}
			Resume();
		}


		/// <summary>
		/// Queues one pair of full-index steps per distinct account; these start from the saved
		/// maximum oid, so newly added mail with higher oids is picked up. Ten new mails in one
		/// account give two steps.
		/// </summary>
		private void MailRepo_AddedItems(object sender, RenriVel.Storage.ItemEventArgs<IMailRepositoryItem> e)
		{
			var accountsToUpdate = new HashSet<string>();
			foreach (var item in e.Items)
			{
				accountsToUpdate.Add(item.AccountId);
			}
			foreach (var accountId in accountsToUpdate)
			{
				PushBack(new IndexAllMessagesStep(this, accountId, true));
				PushBack(new IndexAllMessagesStep(this, accountId, false));
			}
		}

		/// <summary>
		/// Only changes that touch downloadState schedule a reindex; other property changes are
		/// ignored.
		/// </summary>
		private void MailRepo_ModifiedItems(object sender, ItemPropertyChangedEventArgs<IMailRepositoryItem> e)
		{
			if (e.PropertyNames.Contains("downloadState"))
			{
				ScheduleUpdatingItems(e.Items);
			}
		}

		/// <summary>
		/// Spotlight ids are taken here while the items are still available and are queued under
		/// itemsLock for RemoveMessagesStep.
		/// </summary>
		private void MailRepo_RemovingItems(object sender, ItemEventArgs<IMailRepositoryItem> e)
		{
			lock (itemsLock)
			{
				foreach (var mail in e.Items)
				{
					removed.Enqueue(mail.SpotlightId());
				}
			}
			this.Resume();
		}

		/// <summary>
		/// Appends steps and resumes; PushFront does not resume, because its callers are already
		/// inside DoWork and about to return Deferred.
		/// </summary>
		private void PushBack(params Step[] steps)
		{
			lock (Steps)
			{
				Steps.AddRange(steps);
			}
			Resume();
		}

		private void PushFront(params Step[] steps)
		{
			lock (Steps)
			{
				Steps.InsertRange(0, steps);
			}
		}
		/// <summary>
		/// Removes and returns the first step under the lock; returns false with a null step when
		/// the list is empty.
		/// </summary>
		private bool PopFront(out Step step)
		{
			lock (Steps)
			{
				if (Steps.Count > 0)
				{
					step = Steps[0];
					Steps.RemoveAt(0);
					return true;
				}
			}
			step = null;
			return false;
		}

		/// <summary>
		/// Every path calls completion exactly once and returns. Finished means disabled or nothing
		/// left to do; Deferred means the scheduler asked to defer, the indexer is paused, a step
		/// is waiting, or an exception was thrown.
		/// </summary>
		protected void DoWork(NSBackgroundActivityCompletionHandler completion)
		{
			this.scheduler.Interval = Interval;
			while (true)
			{
				try
				{
					if (disabled)
					{
						completion(NSBackgroundActivityResult.Finished);
						return;
					}
					if (PopFront(out var step))
					{
						Log(step.ToString());
						var result = Execute(step);
						// A step that returns Deferred has already pushed itself to the front, so
						// the next run starts with it.
						if (scheduler.ShouldDefer || paused || result == NSBackgroundActivityResult.Deferred)
						{
							completion(NSBackgroundActivityResult.Deferred);
							return;
						}
					}
					else
					{
						completion(NSBackgroundActivityResult.Finished);
						return;
					}
				}
				catch (Exception)
				{
					completion(NSBackgroundActivityResult.Deferred);
					return;
				}
			}
		}

		/// <summary>
		/// Exceptions from a step are swallowed and reported as null, so DoWork moves on. A step
		/// that throws leaves the list unless it had already re-queued itself.
		/// </summary>
		private NSBackgroundActivityResult? Execute(Step step)
		{
			NSBackgroundActivityResult? result = null;
			try
			{
				result = step.Execute();
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// Dequeues up to batchSize ids; with 120 queued and the default of 50, it returns 50 and
		/// leaves 70. An empty queue gives an empty array.
		/// </summary>
		private string[] GetIdsOfItemsToRemove(int batchSize = 50)
		{
			lock (itemsLock)
			{
				int count = Math.Min(removed.Count, batchSize);
				var array = new string[count];
				for (int i = 0; i < count; i++)
				{
					array[i] = removed.Dequeue();
				}
				return array;
			}
		}

		#region Repository Getters
		/// <summary>
		/// Returns null when no tracked account matches the item's account id.
		/// </summary>
		internal IMailRepository RepositoryFromItem(IMailRepositoryItem item)
		{
			var account = FindAccountWithIdentifier(item.AccountId);
			return account?.ItemRepositories.MailRepository;
		}

		internal IAccountWithFolder AccountFromRepository(IMailRepository repo)
		{
			return repositoryHelper.Accounts.FirstOrDefault(account => account.ItemRepositories.MailRepository == repo);
		}

		internal IAccountWithFolder FindAccountWithIdentifier(string identifier)
		{
			return repositoryHelper.Accounts.FirstOrDefault(account => account.Configuration.ConfigurationUID == identifier);
		}

		/// <summary>
		/// Only accounts that have a mail repository are included.
		/// </summary>
		private List<IAccountWithFolder> GetAccounts()
		{
			return repositoryHelper.Accounts.Where(account => account.ItemRepositories.MailRepository != null).ToList();
		}

		/// <summary>
		/// Because of the pre-increment, three accounts with accountIndex 0 are returned as
		/// accounts[1], then [2], then [0]; an empty list gives null.
		/// </summary>
		private IAccountWithFolder NextAccount(List<IAccountWithFolder> accounts)
		{
			if (accounts.Count > 0)
			{
				return accounts[++accountIndex % accounts.Count];
			}
			return null;
		}
		#endregion

		#region CSSearchableItem Creation
		/// <summary>
		/// One searchable item per mail, in input order.
		/// </summary>
		private List<CSSearchableItem> CreateSearchableItems(IEnumerable<IMailRepositoryItem> items)
		{
			var searchableItems = new List<CSSearchableItem>();
			foreach (var item in items)
			{
				searchableItems.Add(CreateSearchableItem(item));
			}
			return searchableItems;
		}

		/// <summary>
		/// The same SpotlightId becomes both the attribute identifier and the item identifier,
		/// which lets RemoveMessagesStep delete the item by that id later. Recipient lists merge
		/// To, CC and Bcc in that order.
		/// </summary>
		private CSSearchableItem CreateSearchableItem(IMailRepositoryItem mail)
		{
			var id = mail.SpotlightId();
			var domainId = mail.SpotlightDomainId();
			var attrs = new CSSearchableItemAttributeSet((string)MobileCoreServices.UTType.Data)
			{
				Identifier = id,
				DomainIdentifier = domainId,
				Title = mail.Envelope.Subject,
				Subject = mail.Envelope.Subject,
				ContentType = (string)MobileCoreServices.UTType.EmailMessage,
				ContentDescription = $"E-mail message",
				ContentCreationDate = mail.Envelope.OriginationDate.ToNSDate(),
				Creator = BrandingUtils.BrandName
			};
			var content = mail.DownloadedContentAsPlainText();
			attrs.TextContent = content;

			string[] keywords = GetKeywords(mail, content);
			new List<string>().AddAttachmentNames(mail.Structure);
			attrs.Keywords = keywords;

			attrs.DownloadedDate = mail.ReceivedDate.ToNSDate();
			attrs.FileSize = new NSNumber(mail.Size);

			attrs.RecipientNames = new List<string>()
				.AddNames(mail.Envelope.To)
				.AddNames(mail.Envelope.CC)
				.AddNames(mail.Envelope.Bcc)
				.ToArray();

			attrs.RecipientEmailAddresses = new List<string>()
				.AddAddresses(mail.Envelope.To)
				.AddAddresses(mail.Envelope.CC)
				.AddAddresses(mail.Envelope.Bcc)
				.ToArray();

			attrs.ThumbnailUrl = NSBundle.MainBundle.GetUrlForResource("AppIcon", "icns");

			var from = mail.Envelope.From?.Address;
			// Author address is set only when a sender address exists.
			if (from != null)
			{
				attrs.AuthorEmailAddresses = new string[] { from };
			}

			// Optional Advanced Properties
			attrs.Information = $"{mail.Envelope.From?.Name} on {mail.ReceivedDate}";
			Log(attrs);
			return new CSSearchableItem(id, domainId, attrs);
		}

		/// <summary>
		/// Starts from the default keywords, adds subject words that pass the Trim filter, and
		/// removes duplicates with a HashSet.
		/// </summary>
		private string[] GetKeywords(IMailRepositoryItem mail, string content)
		{
			var keywords = new HashSet<string>(
					new List<string>(DefaultMessageKeywords)
					.AddWords(mail.Envelope.Subject, Trim)
				);
			return keywords.ToArray();
		}

		/// <summary>
		/// Leaves the word unchanged and accepts only words longer than three characters; "Invoice"
		/// passes, "for" does not.
		/// </summary>
		private static bool Trim(string value, out string result)
		{
			result = value;
			return result.Length > 3;
		}

		private void AddKeyword(ref List<string> keywords, string word)
		{
			if (word.Length < 3)
			{
				return;
			}
			keywords.Add(word);
		}
		#endregion

		#region Logging
		/// <summary>
		/// Computed on first use, then cached in logPath.
		/// </summary>
		private string LogPath()
		{
			return logPath ?? (logPath = Path.Combine(UI.CommonSettings.LogLocation, "SpotlightIndexer.log"));
		}

		/// <summary>
		/// Appends identifier, subject and description, each followed by a "---" line, and only
		/// when logging is enabled.
		/// </summary>
		private void Log(CSSearchableItemAttributeSet attrs)
		{
			if (logEnabled)
			{
				File.AppendAllLines(LogPath(), new string[]
				{
					attrs.Identifier,
					logSep,
					attrs.Subject,
					logSep,
					attrs.ContentDescription ?? string.Empty,
					logSep
				});
			}
		}

		private void Log(params string[] args)
		{
			if (logEnabled)
			{
				File.AppendAllLines(LogPath(), args);
			}
		}
		#endregion

		/// <summary>
		/// Base unit of work. executed marks that the asynchronous call has started, and completed
		/// is set by its callback. Returning null lets DoWork continue, while Deferred ends the
		/// run. Reset clears both flags so a re-appended step starts fresh.
		/// </summary>
		private class Step
		{
			protected SpotlightIndexer indexer;
			protected bool executed = false;
			protected bool completed = false;

			public Step(SpotlightIndexer indexer)
			{
				this.indexer = indexer;

			}
			public virtual NSBackgroundActivityResult? Execute()
			{
				return null;
			}

			public virtual void Reset()
			{
				executed = completed = false;
			}

			public override string ToString()
			{
				return GetType().Name;
			}
		}

		/// <summary>
		/// Starts asynchronous deletion of every indexed item in the given domains; a task
		/// continuation sets completed.
		/// </summary>
		private class DeleteDomainsStep : Step
		{
			private string[] ids;
			private Task task;

			public DeleteDomainsStep(SpotlightIndexer indexer, string[] ids) : base(indexer)
			{
				this.ids = ids;
			}
			public override NSBackgroundActivityResult? Execute()
			{
				if (executed == false)
				{
					executed = true;
					try
					{
						task = CSSearchableIndex.DefaultSearchableIndex.DeleteWithDomainAsync(ids);
					}
					catch (Exception)
					{
						completed = true;
					}
					task.ContinueWith(param =>
					{
						completed = true;
					});
				}
				else
				{
					if (completed == false)
					{
						indexer.PushFront(this);
						return NSBackgroundActivityResult.Deferred;
					}
					Reset();
				}
				return null;
			}

			public override string ToString()
			{
				return GetType().Name + " - ids:" + string.Join(", ", ids);
			}
		}

		/// <summary>
		/// Clears the entire index. On an error it retries up to maxAttempts runs in total: errors
		/// leave attempts at 2, then 1, then 0, and at 0 the indexer is disabled. While the
		/// callback is pending, the step returns to the front and defers.
		/// </summary>
		private class DeleteIndexStep : Step
		{
			NSError error = null;

			const int maxAttempts = 3;
			int attempts = maxAttempts;

			public DeleteIndexStep(SpotlightIndexer indexer) : base(indexer)
			{
			}

			public override NSBackgroundActivityResult? Execute()
			{
				if (executed == false)
				{
					executed = true;
					CSSearchableIndex.DefaultSearchableIndex.DeleteAll(error =>
					{
						this.error = error;
						completed = true;
					});
				}
				if (completed == false)
				{
					indexer.PushFront(this);
					return NSBackgroundActivityResult.Deferred;
				}
				if (this.error != null)
				{
					Console.WriteLine("Deleting spotlight index failed. Disabling SpotlightUpdater for this session");
					attempts--;
					if (attempts > 0)
					{
						this.error = null;
						executed = completed = false;
						indexer.PushFront(this);
						return NSBackgroundActivityResult.Deferred;
					}
					indexer.disabled = true;
				}
				Reset();
				return null;
			}

			public override void Reset()
			{
				error = null;
				// Restores the full retry budget so a later reuse starts with three attempts.
				attempts = maxAttempts;
				base.Reset();
			}

			public override string ToString()
			{
				string status = executed ? "Waiting for completion" : "Executing";
				return $"{GetType().Name} - status:{status}, attempts:{attempts}/{maxAttempts}";
			}
		}

		/// <summary>
		/// Indexes one account's mail in oid order, one chain for downloaded mail and one for the
		/// rest, each keeping its high-water oid in a MaxId scratch whose subtype tells the chains
		/// apart.
		/// </summary>
		private class IndexAllMessagesStep : Step
		{
			private string accountId;

			private bool downloaded;
			private SimpleScratch scratch;
			private List<IMailRepositoryItem> messages;
			private NSError error = null;
			private ulong maxOid;

			public IndexAllMessagesStep(SpotlightIndexer indexer, string accountId, bool downloaded) : base(indexer)
			{
				this.accountId = accountId;
				this.downloaded = downloaded;
			}

			public override NSBackgroundActivityResult? Execute()
			{
				if (executed == false)
				{
					executed = true;
					var subType = downloaded ? SubType.ApplicationDefinedSubType1 : SubType.ApplicationDefinedSubType2;
					scratch = new SimpleScratch();
					scratch.scratchType = ScratchType.MaxId;
					scratch.accountId = accountId;
					scratch.itemType = ItemType.Mail;
					scratch.subType = subType;
					scratch.Load(indexer.scratchpad);

					var account = indexer.FindAccountWithIdentifier(accountId);
					var repo = account?.ItemRepositories?.MailRepository;
					if (repo == null)
					{
						return null;
					}
					// Takes the next BatchSize messages above the saved value; if the saved value
					// is 100 and the batch holds oids 101 to 180, then 180 is saved on success.
					var query = new QueryDefinition(BooleanQuery.MatchAll(
						downloaded ? SpotlightIndexer.DownloadedQuery : SpotlightIndexer.NotDownloadedQuery,
						new UlongQuery("id", scratch.value, QueryMatchType.GreaterThan)),
						indexer.BatchSize,
						SpotlightIndexer.OrderByOidAsc);

					messages = repo.Find(query).ToList();
					if (messages == null || messages.Count == 0)
					{
						// An empty batch or a missing repository returns null without
						// re-appending, which ends this chain until new items queue it again.
						return null;
					}
					maxOid = messages.Max(x => x.Oid);
					var searchableItems = indexer.CreateSearchableItems(messages);
					CSSearchableIndex.DefaultSearchableIndex.Index(searchableItems.ToArray(), delegate (NSError error)
					{
						this.error = error;
						completed = true;
					});
				}
				if (completed == false)
				{
					indexer.PushFront(this);
					return NSBackgroundActivityResult.Deferred;
				}
				// On error the high-water mark stays where it was, so the next pass queries the
				// same batch again.
				if (this.error == null)
				{
					scratch.value = maxOid;
					scratch.Save(indexer.scratchpad);
				}
				Reset();
				// Re-appends itself so the next batch is indexed on a later loop turn.
				indexer.PushBack(this);
				return null;
			}
		}

		/// <summary>
		/// Reindexes mail whose oids were recorded as Update scratches by ScheduleUpdatingItems, at
		/// most BatchSize per pass.
		/// </summary>
		private class IndexMessagesStep : Step
		{
			private string accountId;

			private ItemsScratch scratch;
			private NSError error = null;

			public IndexMessagesStep(SpotlightIndexer indexer, string accountId) : base(indexer)
			{
				this.accountId = accountId;
			}

			public override NSBackgroundActivityResult? Execute()
			{
				if (executed == false)
				{
					executed = true;

					scratch = new ItemsScratch();
					scratch.accountId = accountId;
					scratch.itemType = ItemType.Mail;
					scratch.subType = SubType.Update;
					scratch.Load(indexer.scratchpad);
					// With no pending ids the step leaves the list, and the chain ends.
					if (scratch.IDs == null || scratch.IDs.Length == 0)
					{
						return null;
					}

					var account = indexer.FindAccountWithIdentifier(accountId);
					var repo = account?.ItemRepositories?.MailRepository;
					if (repo == null)
					{
						return SetComplete();
					}
					var query = new QueryDefinition(
						new OidQuery(scratch.IDs),
						indexer.BatchSize,
						null);

					var messages = repo.Find(query);
					var searchableItems = indexer.CreateSearchableItems(messages);
					CSSearchableIndex.DefaultSearchableIndex.Index(searchableItems.ToArray(), delegate (NSError error)
					{
						this.error = error;
						completed = true;
					});
				}
				if (completed == false)
				{
					indexer.PushFront(this);
					return NSBackgroundActivityResult.Deferred;
				}
				return SetComplete();
			}

			public override void Reset()
			{
				base.Reset();
				this.scratch = null;
				this.error = null;
			}

			/// <summary>
			/// Marks the loaded scratch processed, saves it, resets, and re-appends; the next pass
			/// loads the scratch again and stops when it yields no ids.
			/// </summary>
			private NSBackgroundActivityResult? SetComplete()
			{
				this.scratch.processed = true;
				this.scratch.Save(indexer.scratchpad);
				Reset();
				indexer.PushBack(this);
				return null;
			}

			public override string ToString()
			{
				string status = this.executed ? "Waiting for completion" : "Executing";
				return GetType().Name + " - " + accountId + ", " + status;
			}
		}

		/// <summary>
		/// Drains up to 50 queued Spotlight ids per pass, deletes them from the index, waits for
		/// the callback, then re-appends to take the next batch. An empty queue resets the step and
		/// drops it from the list.
		/// </summary>
		private class RemoveMessagesStep : Step
		{
			public RemoveMessagesStep(SpotlightIndexer indexer) : base(indexer)
			{
			}

			public override NSBackgroundActivityResult? Execute()
			{
				if (executed == false)
				{
					executed = true;
					var array = indexer.GetIdsOfItemsToRemove();
					if (array.Length == 0)
					{
						Reset();
						return null;
					}
					CSSearchableIndex.DefaultSearchableIndex.Delete(array, delegate (NSError error)
					{
						completed = true;
					});
				}
				if (completed == false)
				{
					indexer.PushFront(this);
					return NSBackgroundActivityResult.Deferred;
				}
				Reset();
				indexer.PushBack(this);
				return null;
			}
		}
	}
}
