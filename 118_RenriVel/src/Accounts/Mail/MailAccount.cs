/*
 * Implements a mail account that either keeps its own folder tree or borrows the item
 * repositories, folder cache and root of the fallback mail account. It adjusts special folders,
 * account type and path checks for the Local Folders, Archive and Search Folders configurations.
 * It answers iTIP scheduling by replying through ImipProcessor, optionally after a confirmation
 * dialog. Background work goes through RunRequest, which wraps a delegate in an ActionCommand,
 * queues it on a lazily created synchronization queue and turns its completion into a Task. The
 * queue is disposed on its second idle callback and recreated by the next request.
 * ClassifyMailsAsync uses that path to classify unclassified mail in batches, with at most one run
 * per folder at a time.
 */
using RenriVel.Commands;
using RenriVel.HtmlOperations;
using RenriVel.Mail.Classification;
using RenriVel.Mail.Classification.Query;
using RenriVel.Resources;
using RenriVel.Resources.Schedule;
using RenriVel.Schedule;
using RenriVel.Schedule.Imip;
using RenriVel.Schedule.Itip;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Utils.Threading;
using System.Collections.Concurrent;
using System.ComponentModel;
using RenriVel.UI.Mail;

namespace RenriVel.Accounts.Mail
{
	public sealed class MailAccount : BindingAccountBase, ISearchViewProvider
	{
		/// <summary>
		/// Account-wide cancellation, linked into every classification run. It is never replaced,
		/// so once TerminateClassification has cancelled it, later runs start with an already
		/// cancelled linked token.
		/// </summary>
		private readonly CancellationTokenSource terminateClassificationCTS = new();
		/// <summary>
		/// Maps a folder to its running classification task so repeated calls share one task. The
		/// dictionary itself is the lock object for every access.
		/// </summary>
		private readonly Dictionary<Folder, Task> pendingClassifyOperations = new();
		/// <summary>
		/// Guards queue, workerStatus and queueCanTerminate, which are touched both from request
		/// callers and from the queue's idle callback.
		/// </summary>
		private readonly System.Threading.Lock queueLock = new();
		private IInteractionController? controller;
		private ISynchronizationQueue? queue;
		private WorkerStatus? workerStatus;
		/// <summary>
		/// Set by the first idle callback and checked by the next one, which then tears the queue
		/// down.
		/// </summary>
		private bool queueCanTerminate = false;

		public MailAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, MailAccountConfiguration config, IInteractionController interactionController) : base(localDataStore, roamingDataStore, bindingAccount, config, interactionController)
		{
			// Kept for dialogs, warnings, worker status creation and the classification setting
			// check.
			this.controller = interactionController;
		}

		protected override void InitializeStorage()
		{
			if (MailConfiguration.UseSeparateFolderTree)
			{
				base.InitializeStorage();
			}
			else
			{
				// When the tree is shared, only the account name file is written for this account.
				// The three assignments make this account use the same repository, cache and root
				// instances as the fallback account.
				var fallbackMailAccount = AccountManager.FallbackMailAccount;
				if (CreateAccountNameFile(roamingDataStore.Location, this, out var acnPath))
				{
					acnLocation = acnPath;
				}
				itemRepositories = fallbackMailAccount.itemRepositories;
				folderCache = fallbackMailAccount.folderCache;
				accountRoot = fallbackMailAccount.accountRoot;
			}
		}

		protected override void InitializeSpecialFolders()
		{
			if (MailConfiguration.UseSeparateFolderTree)
			{
				// Search Folders and Archive get no special folders. Local Folders additionally
				// gets the four default item folders, created if absent. An account that shares
				// the fallback tree creates none here.
				switch (MailConfiguration.ConfigurationUID)
				{
					case "Search Folders":
					case "Archive":
						break;
					default:
						base.InitializeSpecialFolders();
						if (MailConfiguration.ConfigurationUID == "Local Folders")
						{
							//create default calendar, contacts, tasks and memo folders
							//calendar
							GetSpecialFolder(SpecialFolderType.DefaultCalendar, create: true);
							GetSpecialFolder(SpecialFolderType.DefaultContacts, create: true);
							GetSpecialFolder(SpecialFolderType.DefaultTasks, create: true);
							GetSpecialFolder(SpecialFolderType.DefaultNotes, create: true);
						}
						break;
				}

			}
		}

		protected override void UninitializeStorage(bool deleteRepositories)
		{
			if (MailConfiguration.UseSeparateFolderTree)
			{
				base.UninitializeStorage(deleteRepositories);
			}
			else
			{
				// With a shared tree, only this account's .acn files and its repository directory
				// are removed; the shared data stays. Directory.Delete is non-recursive, so any
				// other file left there raises IOException, which is swallowed and leaves the
				// directory in place.
				if (deleteRepositories)
				{
					var repositoryPath = Path.Combine(roamingDataStore.Location, this.GetAccountRepositoryPath());
					if (Directory.Exists(repositoryPath))
					{
						try
						{
							foreach (var accountFile in Directory.EnumerateFiles(repositoryPath, "*.acn"))
							{
								File.Delete(accountFile);
							}
							Directory.Delete(repositoryPath);
						}
						catch (IOException)
						{
						}
					}
				}
			}
		}

		public override AccountType AccountType
		{
			get
			{
				switch (config.ConfigurationUID)
				{
					case "Local Folders":
					case "Search Folders":
						// Local Folders and Search Folders both handle every item type, and only
						// Local Folders adds the Local flag.
						return AccountType.Mail | AccountType.Contact | AccountType.Calendar | AccountType.Note | (config.ConfigurationUID == "Local Folders" ? AccountType.Local : 0);
					case "Archive":
						return AccountType.Mail;
					default:
						// Other accounts with their own folder tree also get calendar support; the
						// others share the fallback folder tree.
						return base.AccountType | (MailConfiguration.UseSeparateFolderTree ? AccountType.Calendar : AccountType.SharesFolders);
				}
			}
		}

		/// <summary>Only an account that handles mail may be the default account.</summary>
		public bool CanBeSetDefault() => AccountType.HasFlag(AccountType.Mail);

		protected override string? GetLocalSpecialFolderPath(SpecialFolderType type)
		{
			return type switch
			{
				SpecialFolderType.DefaultCalendar => "/Local Folders/Calendar",
				SpecialFolderType.DefaultContacts => "/Local Folders/Contacts",
				SpecialFolderType.DefaultTasks => "/Local Folders/Tasks",
				SpecialFolderType.DefaultNotes => "/Local Folders/Notes",
				SpecialFolderType.Archive => "/Local Folders/Archive",//special case for local folders - is not hidden!
				_ => base.GetLocalSpecialFolderPath(type)
			};
		}

		/// <summary>
		/// Traced with a root path "/Local Folders" and delimiter "/": personalPath is "/Local
		/// Folders/", and "/Local Folders/Calendar" leaves "Calendar". That maps to DefaultCalendar
		/// only for the Local Folders configuration and to Undefined elsewhere. The prefix test
		/// ignores case, but the segment comparison is exact.
		/// </summary>
		protected override SpecialFolderType GetLocalSpecialFolderType(string path)
		{
			if (string.IsNullOrWhiteSpace(path) || accountRoot == null)
			{
				return SpecialFolderType.Undefined;
			}

			var personalPath = $"{accountRoot.Path}{accountRoot.Delimiter}";

			if (!path.StartsWith(personalPath, StringComparison.OrdinalIgnoreCase))
			{
				return SpecialFolderType.Undefined;
			}

			var folder = path.AsSpan(personalPath.Length);

			if (folder.SequenceEqual("Calendar"))
			{
				return config.ConfigurationUID == "Local Folders"
					? SpecialFolderType.DefaultCalendar
					: SpecialFolderType.Undefined;
			}
			if (folder.SequenceEqual("Contacts"))
			{
				return config.ConfigurationUID == "Local Folders"
					? SpecialFolderType.DefaultContacts
					: SpecialFolderType.Undefined;
			}
			if (folder.SequenceEqual("Tasks"))
			{
				return config.ConfigurationUID == "Local Folders"
					? SpecialFolderType.DefaultTasks
					: SpecialFolderType.Undefined;
			}
			if (folder.SequenceEqual("Notes"))
			{
				return config.ConfigurationUID == "Local Folders"
					? SpecialFolderType.DefaultNotes
					: SpecialFolderType.Undefined;
			}

			return base.GetLocalSpecialFolderType(path);
		}

		//Overriden method to allow for Local Folders being a segment in the configuration we want to see
		//in mail server profile
		protected override bool CheckAccountPath(string? folderPath)
		{ 
			// Each test is a prefix match after the leading slash, so "/Archive" and
			// "/Archive/Old" both pass. A path shorter than the name compares unequal and falls
			// through to the base check.
			if (!string.IsNullOrEmpty(folderPath) && folderPath[0] == '/')
			{
				if(string.Compare(folderPath, 1, "Local Folders", 0, "Local Folders".Length) == 0)
				{
					return true;
				}
				if(string.Compare(folderPath, 1, "Archive", 0, "Archive".Length) == 0)
				{ 
					return true;
				}
				if(string.Compare(folderPath, 1, "Search Folders", 0, "Search Folders".Length) == 0)
				{
					return true;
				}
			}
			return base.CheckAccountPath(folderPath);
		}

		protected override FolderType GetFolderType(SpecialFolderType type)
		{
			// Deleting a contact, event, task or note in Local Folders can then move it into Trash
			// instead of being refused by folder type.
			if(type == SpecialFolderType.Trash && config.ConfigurationUID == "Local Folders")
			{
				//allow storing of all item types in trash for local folders
				return FolderType.Mail | FolderType.Contact | FolderType.Event | FolderType.Task | FolderType.Note;
			}
			return base.GetFolderType(type);
		}

		public override bool CanSchedule(IScheduleObject scheduleObject, bool newObject, ItipAction action)
		{
			// The scheduling object and action are not consulted; the only conditions are that the
			// account is not disposed and can send.
			if(IsDisposed)
			{
				return false;
			}
			return CanSend;
		}

		public override async Task<string?> PerformScheduling(IScheduleObject scheduleObject, bool newObject, ItipAction action, ItipContext context, ItipOptions options)
		{
			string? result = null;
			// With DoNotSendReply nothing is sent and null is returned. A supplied comment is sent at
			// once with no dialog and no error handling here.
			if (options.Options.HasFlag(ItipProcessingOptions.DoNotSendReply))
			{
				return result;
			}
			if (!string.IsNullOrWhiteSpace(options.Comment))
			{
				result = options.Comment;
				scheduleObject.Comment = result;
				ImipProcessor.Respond(scheduleObject, action, context, this);
				return result;
			}
			string? comment = null;
			// The dialog is shown only when ShowReplyUI is set. A declined dialog or a
			// scheduling error gives null, while a confirmed send with no comment gives an empty
			// string.
			bool confirmed = !options.Options.HasFlag(ItipProcessingOptions.ShowReplyUI);
			if (!confirmed)
			{
				(confirmed, comment) = await controller!.ShowImipActionChoiceDialog(scheduleObject, action).ConfigureAwait(true);
			}
			if (confirmed)
			{
				result = comment ?? string.Empty;
				try
				{
					scheduleObject.Comment = result;
					ImipProcessor.Respond(scheduleObject, action, context, this);
				}
				catch (OperationException ex)
				{
					controller!.DisplayWarning(Itip_base.SchedulingErrorTitle, ex.Message);
					result = null;
				}
				catch (ItipException ex)
				{
					controller!.DisplayWarning(Itip_base.SchedulingErrorTitle, ex.Message);
					result = null;
				}
			}
			else
			{
				result = null;
			}

			return result;
		}

		/// <summary>
		/// An address without a stored preset gets a new preset built from the settings defaults,
		/// and it is not saved. Only SetSigningEncryptionPreset adds entries.
		/// </summary>
		public RenriVel.Security.SigningEncryptionPreset GetSigningEncryptionPreset(string address, IEncryptionSettings settings)
		{
			if (!MailConfiguration.SigningEncryptionPresets.ContainsKey(address))
			{
				return new RenriVel.Security.SigningEncryptionPreset(settings.SignByDefault, settings.EncryptByDefault, settings.IncludeCertificatesByDefault, null, null, null);
			}
			return MailConfiguration.SigningEncryptionPresets[address];
		}

		public void SetSigningEncryptionPreset(string address, RenriVel.Security.SigningEncryptionPreset preset)
		{
			if (MailConfiguration.SigningEncryptionPresets.ContainsKey(address))
			{
				// An existing entry is rewritten only when the new preset differs by Equals, so an
				// equal preset leaves the dictionary untouched.
				if (!MailConfiguration.SigningEncryptionPresets[address].Equals(preset))
				{
					MailConfiguration.SigningEncryptionPresets[address] = preset;
				}
			}
			else
			{
				MailConfiguration.SigningEncryptionPresets[address] = preset;
			}
		}

		private void CleanupSigningEncryptionPresets()
		{
		}

		public MailAccountConfiguration MailConfiguration
		{
			get
			{
				// Assumes config is a MailAccountConfiguration; otherwise the as-cast yields null
				// despite the non-nullable type.
				return (config as MailAccountConfiguration)!;
			}
		}

		#region ISearchViewProvider

		IViewProvider ISearchViewProvider.CreateViewProvider(Folder searchFolder)
		{
			// The aggregated provider is built over the account manager and starts with only the
			// search folder.
			var viewProvider = new AggregatedViewProvider(AccountManager);
			viewProvider.Add(searchFolder);
			return viewProvider;
		}

		void ISearchViewProvider.UpdateViewProvider(IViewProvider viewProvider, Folder searchFolder)
		{
			((AggregatedViewProvider)viewProvider).ClearAndAdd(searchFolder);
		}

		Folder? ISearchViewProvider.ResolvePath(string? folderPath)
		{
			return bindingAccount.GetFolder(folderPath);
		}

		IAccountWithFolder? ISearchViewProvider.ResolveAccount(string accountId)
		{
			return AccountUtils.GetAccountWithFolderById(AccountManager, accountId);
		}

		#endregion ISearchViewProvider

		#region Config Properties

		public bool CatchAllEnabled
		{
			get
			{
				return MailConfiguration.CatchAllEnabled;
			}
		}

		private AccountManager AccountManager
		{
			get
			{
				// Requires the binding account to be the AccountManager itself.
				return (AccountManager)bindingAccount;
			}
		}

		public List<string> ListAdvancedParameters()
		{
			return controller!.AdvancedParameters;
		}

		public long? MaximumSendingSize
		{
			get
			{
				// Takes the smallest limit among the configurations that set one, or null if none
				// do. For limits of 10485760 and 26214400 plus one unset configuration, the result
				// is 10485760. The two properties below follow the same rule.
				var values = Accounts
						.Select(a => a.Configuration)
						.OfType<IAccountConfigurationWithSendingSizeLimit>()
						.Where(c => c.MaximumMailSendingSize.HasValue);
				if (!values.Any())
				{
					return null;
				}
				return values.Min(a => a.MaximumMailSendingSize);
			}
		}

		public long? MaximumTotalAttachmentsSize
		{
			get
			{
				var values = Accounts
						.Select(a => a.Configuration)
						.OfType<IAccountConfigurationWithSendingSizeLimit>()
						.Where(c => c.MaximumTotalAttachmentsSize.HasValue);
				if (!values.Any())
				{
					return null;
				}
				return values.Min(a => a.MaximumTotalAttachmentsSize);
			}
		}

		public int? MaximumAttachments
		{
			get
			{
				var values = Accounts
						.Select(a => a.Configuration)
						.OfType<IAccountConfigurationWithSendingSizeLimit>()
						.Where(c => c.MaximumAttachments.HasValue);
				if (!values.Any())
				{
					return null;
				}
				return values.Min(a => a.MaximumAttachments);
			}
		}

		public IServerProfileAccount? ProfileAccount
		{
			get
			{
				return Accounts.OfType<IServerProfileAccount>().SingleOrDefaultNoThrow();
			}
		}

		#endregion Config Properties

		public Task ClassifyMailsAsync(Folder folder)
		{
			// A shared-tree account classifies only when the folder's owning account is
			// synchronizable and allows offline classification. After that, only physical mail
			// folders with a mail repository qualify.
			if(!MailConfiguration.UseSeparateFolderTree)
			{
				if(folder.Account is not ISynchronizableMailAccount synchronizableAccount)
				{
					return Task.CompletedTask;
				}

				if(!synchronizableAccount.ClassifyOffline)
				{
					return Task.CompletedTask;
				}
			}

			if (!folder.Type.HasFlag(FolderType.Mail))
			{
				return Task.CompletedTask;
			}
			if (folder.ItemRepositories.MailRepository == null)
			{
				return Task.CompletedTask;
			}
			if(!folder.IsPhysical)
			{
				return Task.CompletedTask;
			}

			CancellationTokenSource? linkedCTS = null;
			CancellationTokenSource? cts = null;

			async Task Classify()
			{
				try
				{
					var query = BooleanQuery.MatchAll(
							new FolderIdQuery(folder.dataObject.Oid),
							new MailClassificationQuery(MailClassification.Missing)
					);
					// The count covers only mails in this folder whose classification is missing.
					// It is read again inside the request because mail may have been classified
					// while the request waited in the queue.
					var count = (int)folder.ItemRepositories.MailRepository!.GetCount(query);
					if (count == 0)
					{
						return;
					}
					// Progress starts at the already classified share. For a folder of 5000 mails
					// with 1200 missing, the bar starts at 3800 of 5000.
					var initialProgress = Math.Max(0, folder.MailItems.Count - count);
					var cancellationToken = linkedCTS!.Token;
					await RunRequest(async (ws, ct) =>
					{
						//update item count;
						count = (int)folder.ItemRepositories.MailRepository!.GetCount(query);
						ws.InitStatus(initialProgress, count + initialProgress, WorkerStatus.WorkerStatusType.Sync, WorkerStatus.WorkerProgressType.Percent,
							string.Format(Resources.Classification.ClassifyingMessages, folder.DisplayPathWithoutRoot), string.Empty);
						ClassifyProgress progress = new(ws);
						List<IMailRepositoryItem> storageItems = new();
						foreach (var itemId in folder.ItemRepositories.MailRepository!.FindOids(new FolderIdQuery(folder.Oid),
																								cancellationToken,
																								ConversationSort.ReceivedDate.WithDirection(SortField.SortOrder.Descending),
																								new SortField("conversationId", SortField.SortOrder.Ascending)))
						{
							cancellationToken.ThrowIfCancellationRequested();
							// The second key of each found item is parsed as the conversation id.
							// Gathering all unclassified mails of that conversation, oldest first,
							// keeps a conversation together within one batch.
							ConversationId conversationId = ConversationId.FromString((string)itemId.Keys[1]);
							var conversationMails = folder.CreateFilteredFolder(BooleanQuery.MatchAll(
								new ConversationIdQuery(conversationId),
								new MailClassificationQuery(MailClassification.Missing))).MailItems
								.OrderBy(new OrderModifier(MailSort.ReceivedDate.WithDirection(SortField.SortOrder.Ascending)));
							foreach (var mail in conversationMails)
							{
								cancellationToken.ThrowIfCancellationRequested();
								storageItems.Add(mail.DataObject);
							}
							// The size check happens after a whole conversation has been added, so
							// a batch can exceed 1000. With 998 collected and a five-mail
							// conversation, 1003 are classified at once. Task.Yield lets other
							// work run between batches.
							if (storageItems.Count >= 1000)
							{
								BaseCommonOperations.Classify(folder.ItemRepositories.MailRepository!, storageItems, progress, ct);
								storageItems.Clear();
								await Task.Yield();
							}
						}
						if (storageItems.Count > 0)
						{
							BaseCommonOperations.Classify(folder.ItemRepositories.MailRepository!, storageItems, progress, ct);
						}
						// Raised only after the final partial batch, so listeners see a single
						// change per run.
						folder.InvokeMailClassificationChanged();
					}, cancellationToken, OperationPriority.Background).ConfigureAwait(false);
				}
				finally
				{
					// Runs after success, cancellation or failure alike, so a later call for the
					// same folder can start a new run.
					lock (pendingClassifyOperations)
					{
						folder.PropertyChanged -= FolderPropertyChanged;
						pendingClassifyOperations.Remove(folder);
					}
				}
			}

			lock (pendingClassifyOperations)
			{
				if (pendingClassifyOperations.TryGetValue(folder, out var pending))
				{
					//already classifying
					return pending;
				}
				// Both token sources are created before Task.Run, inside the lock, so Classify and
				// FolderPropertyChanged never see them unset.
				cts = new CancellationTokenSource();
				linkedCTS = CancellationTokenSource.CreateLinkedTokenSource(cts.Token, terminateClassificationCTS.Token);
				folder.PropertyChanged += FolderPropertyChanged;
				return pendingClassifyOperations[folder] = Task.Run(() => Classify());
			}

			void FolderPropertyChanged(object? sender, PropertyChangedEventArgs args)
			{
				// Cancels only this folder's run, and only when a folder property change leaves
				// classification disabled. TerminateClassification reaches every run through the
				// linked token.
				if (args.PropertyName == "properties")
				{
					if (!controller!.IsMailClassificationEnabled(folder))
					{
						//terminate classification silently
						cts.CancelSafely();
					}
				}
			}
		}

		public void TerminateClassification()
		{
			terminateClassificationCTS.CancelSafely();
		}

		private class ClassifyProgress(WorkerStatus status) : IProgress<int>
		{
			private readonly WorkerStatus status = status;

			public void Report(int processedCount)
			{
				// Clamped so that over-reporting never pushes progress past the maximum set by
				// InitStatus.
				status.Progress = Math.Min(status.Progress + processedCount, status.ProgressMaximum);
			}
		}

		public Task RunRequest(Func<WorkerStatus, CancellationToken, Task> action, CancellationToken cancellationToken, OperationPriority priority)
		{
			try
			{
				// RunContinuationsAsynchronously keeps awaiting code from running inline inside
				// the Completed handler on the queue's thread. Aborted maps to cancellation, and
				// any other failure maps to a fault with the command's exception or a generic one.
				var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
				var command = new ActionCommand(action, cancellationToken);
				command.Completed += (s, e) =>
				{
					if (e.CompletionStatus == CompletionStatus.RanToCompletion)
					{
						tcs.TrySetResult();
					}
					else if (e.CompletionStatus == CompletionStatus.Aborted)
					{
						tcs.TrySetHandledCanceled();
					}
					else
					{
						tcs.TrySetHandledException(e.Exception ?? new Exception("Request action failed"));
					}
				};
				// The returned command is discarded; callers observe the outcome only through the
				// task. A failure while queuing is returned as a faulted task rather than thrown.
				_ = RunRequestInt(command, priority);
				return tcs.Task;
			}
			catch (Exception ex)
			{
				return Task.FromException(ex);
			}
		}

		public Task<T> RunRequest<T>(Func<WorkerStatus, CancellationToken, Task<T>> action, CancellationToken cancellationToken, OperationPriority priority)
		{
			try
			{
				var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
				T? result = default;
				// The result is captured in a local when the action finishes and read in
				// Completed, which fires only after Execute has returned.
				var command = new ActionCommand(async (ws, ct) => result = await action(ws, ct).ConfigureAwait(false), cancellationToken);
				command.Completed += (s, e) =>
				{
					if (e.CompletionStatus == CompletionStatus.RanToCompletion)
					{
						tcs.TrySetResult(result!);
					}
					else if (e.CompletionStatus == CompletionStatus.Aborted)
					{
						tcs.TrySetHandledCanceled();
					}
					else
					{
						tcs.TrySetHandledException(e.Exception ?? new Exception("Request action failed"));
					}
				};
				_ = RunRequestInt(command, priority);
				return tcs.Task;
			}
			catch (Exception ex)
			{
				return Task.FromException<T>(ex);
			}
		}

		private Command RunRequestInt(Command command, OperationPriority priority)
		{
			using (queueLock.EnterScope())
			{
				// The queue and its worker status are created lazily on the first request, or on
				// the first request after an idle shutdown. The Idle handler is attached once per
				// queue.
				if (queue == null)
				{
					workerStatus = controller!.CreateWorkerStatus(this);
					queue = SynchronizationQueueSource.CreateQueue(Configuration.ConfigurationUID,
																		Configuration.ConfigurationUID,
																		(int)AccountType,
																		workerStatus,
																		Configuration.AccountName,
																		controller.CurrentCulture);
					queue.Idle += Queue_Idle;
				}
				queue.AddCommand(command, priority);
			}
			return command;
		}

		private int Queue_Idle(WaitHandle[] waitHandles)
		{
			using (queueLock.EnterScope())
			{
				// Idle callbacks alternate: the first sets the flag and waits on the handles,
				// returning the index WaitAny reports. The next one disposes the queue, clears the
				// fields and returns 1, which ends the queue.
				if (queueCanTerminate)
				{
					queueCanTerminate = false;
					queue?.Dispose();
					queue = null;
					workerStatus = null;
					return 1; //terminate
				}
				else
				{
					queueCanTerminate = true;
				}
			}
			return WaitHandle.WaitAny(waitHandles);
		}

		private class ActionCommand : Command
		{
			public bool Interruptible { get; private set; } = true;
			private readonly Func<WorkerStatus, CancellationToken, Task> func;

			public ActionCommand(Func<WorkerStatus, CancellationToken, Task> func, CancellationToken cancellationToken) : base(cancellationToken)
			{
				this.func = func;
				this.Interruptible = true;
			}

			public override void Execute(WorkerStatus status)
			{
				// Blocks the queue's worker thread until the delegate's task completes, so
				// commands run one after another on that worker.
				func(status, CancellationToken).GetAwaiter().GetResult();
			}
		}

		public override void Dispose()
		{
			if (!disposed)
			{
				// Only the queue is released here; the base class handles the rest of the
				// disposal.
				queue?.Dispose();
			}
			base.Dispose();
		}
	}
}
