namespace RenriVel.Scheduler.Tasks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
	using System.Windows.Forms;
	using System.Threading;

    using RenriVel.Commands;
    using RenriVel.Accounts;
	using RenriVel.UI;
	using RenriVel.Storage.Application;
	using RenriVel.Storage.Query;
	using RenriVel.Storage.Application.Mail;

    /// <summary>
    /// A task that synchronizes and prefetches all mailitems, then moves them to the archive.
    /// </summary>
    public abstract class ArchivationTask : SchedulerTask
    {
		#region Protected Nested Types

		/// <summary>
		/// A trivial class containing a configuration-scope pair.
		/// </summary>
		public class ConfigurationScopePair
		{
			/// <summary>
			/// Both fields are set only in the constructor and exposed read-only, so a pair never
			/// changes after creation.
			/// </summary>
			private IAccountWithArchivationConfiguration configuration;
			private ArchivationScope scope;

			/// <summary>
			/// Initializes a new instance of the <see cref="ConfigurationScopePair"/> class.
			/// </summary>
			/// <param name="configuration">The configuration.</param>
			/// <param name="scope">The scope.</param>
			public ConfigurationScopePair(IAccountWithArchivationConfiguration configuration, ArchivationScope scope)
			{
				this.configuration = configuration;
				this.scope = scope;
			}

			/// <summary>
			/// Gets the configuration.
			/// </summary>
			/// <value>The configuration.</value>
			public IAccountWithArchivationConfiguration Configuration
			{
				get { return configuration; }
			}

			/// <summary>
			/// Gets the scope.
			/// </summary>
			/// <value>The scope.</value>
			public ArchivationScope Scope
			{
				get { return scope; }
			}
		}

		#endregion

		#region Private Nested Types

		private class FolderCount
		{
			private Folder folder;
			private int count;

			public FolderCount(Folder folder)
			{
				this.folder = folder;
			}

			public Folder Folder
			{
				get { return folder; }
			}

			public int Count
			{
				get { return count; }
				set { count = value; }
			}
		}

		#endregion

		#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivationTask"/> class.
        /// </summary>
        /// <param name="start"></param>
        protected ArchivationTask(DateTime start)
			: base(start)
        {
        }
        
		#endregion

		#region Public Methods
        
        /// <summary>
        /// Executes the task and reports progress.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="token">A cancellation token used to cancel the task.</param>
        /// <param name="scheduler"></param>
		/// <param name="reportProgress"></param>
		public override void DoWork(IWin32Window owner, CancellationToken token, IScheduler scheduler, ReportProgress reportProgress)
        {
            // Remember the current time and the date limit
            // Note that this will cause some errors in calculations at the end of the task
            DateTime completionTime = DateTime.UtcNow;
            // Both values are taken before any work starts. Example: with ArchiveAfter of 30 days
            // and a start at noon, the limit is noon 30 days earlier, and the stored completion
            // time is this start time, not the end of the run.
            DateTime dateLimit = completionTime - ArchiveAfter;

			Progress progress = new Progress();
			// One Progress instance is shared by every subtask created below, so the counters add
			// up across all accounts and folders.
			SubTasksProcessor tasksProcessor = new SubTasksProcessor();

			List<ISubTask> subtasks = new List<ISubTask>(ConfigurationScopePairs.Count);

			// Retrieve all the information about what we should archive and add it to subtasks
			foreach (ConfigurationScopePair cs in ConfigurationScopePairs)
			{
                // Each pair yields one InitAccountTask. Further subtasks come from each task's
                // Finish, so this list holds only the roots.
                subtasks.Add(new InitAccountTask(progress, cs.Configuration, cs.Scope, dateLimit));
			}

			// Perform the subtasks sequentially
			tasksProcessor.Process(subtasks, progress, token, reportProgress);

            // The stored time is not updated after cancellation and only moves forward, so a
            // cancelled run leaves the schedule unchanged and an earlier-started run cannot move
            // it back.
            if (token.IsCancellationRequested == false && completionTime > CommonSettings.LastArchivationCompleted)
            {
                CommonSettings.LastArchivationCompleted = completionTime;
            }
        }

		#endregion

		#region Public Properties

		/// <summary>
		/// Does the task execute in background.
		/// </summary>
		/// <value><c>true</c>.</value>
		public override bool ExecuteBackground
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Does the task report progress.
		/// </summary>
		/// <value><c>true</c>.</value>
		public override bool ReportProgress
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Protected Properties
        
        /// <summary>
        /// Gets the configuration-scope pairs which contain the account and what we should archive.
        /// </summary>
        /// <value>A list of configuration-scope pairs.</value>
        protected abstract IList<ConfigurationScopePair> ConfigurationScopePairs { get; }

        /// <summary>
        /// Gets the date limit after which all messages should be archived.
        /// </summary>
        protected abstract TimeSpan ArchiveAfter { get; }

		#endregion

		#region Private Nested Types
		
		/// <summary>
		/// A task concurrency class used to track progress of subtasks.
		/// </summary>
		private class Progress : IProgressTracker
		{
			#region Constants

			/// <summary>
			/// Stage weights out of P_SUM = 9. Prefetching counts for 4 of 9, so it moves the total
			/// most.
			/// </summary>
			private static readonly int P_INIT = 1;
			private static readonly int P_SYNC = 2;
			private static readonly int P_PREFETCH = 4;
			private static readonly int P_MOVE = 2;
			private static readonly int P_SUM = P_INIT + P_SYNC + P_PREFETCH + P_MOVE;

			#endregion

			#region Methods

			/// <summary>
			/// A zero divisor gives 0 instead of a DivideByZeroException, so a stage that has
			/// counted no work yet contributes nothing.
			/// </summary>
			public long SafeDiv(long x, long div)
			{
				if (div == 0)
				{
					return 0;
				}
				else
				{
					return x / div;
				}
			}

			#endregion

			#region IProgressTracker Members

			public long InitCount { get; set; }
			public long InitDone { get; set; }

			public long SyncCount { get; set; }
			public long SyncDone { get; set; }
			public long SyncEstimate { get; private set; }

			public long PrefetchCount { get; set; }
			public long PrefetchDone { get; set; }
			public long PrefetchEstimate { get; private set; }

			public long MoveCount { get; set; }
			public long MoveDone { get; set; }
			public long MoveEstimate { get; private set; }

			int IProgressTracker.Progress
			{
				get
				{
					// Later stages are estimated from earlier ones. Example: InitCount 2, InitDone
					// 1 and SyncCount 6 give SyncEstimate 6 * 1 / 2 = 3. The prefetch and move
					// estimates are chained the same way.
					SyncEstimate = SafeDiv(SyncCount * InitDone, InitCount);
					PrefetchEstimate = SafeDiv(PrefetchCount * SyncEstimate, SyncCount);
					MoveEstimate = SafeDiv(MoveCount * PrefetchEstimate, PrefetchCount);

					// Calculate the total in a weighted way so that each subtask affects progress differently.
					long progress = 100L * (
						P_INIT     * SafeDiv(InitDone,      InitCount) +
						P_SYNC     * SafeDiv(SyncDone,      SyncEstimate) +
						P_PREFETCH * SafeDiv(PrefetchDone,  PrefetchEstimate) +
						P_MOVE     * SafeDiv(MoveDone,      MoveEstimate)) / 
						P_SUM;

					// Each SafeDiv term is integer division, so a stage adds its weight only once
					// its Done reaches its estimate. Example: with only init finished, 100 * 1 / 9
					// = 11. With all four stages finished, 100 * 9 / 9 = 100.
					return (int)progress;
				}
			}

			#endregion
		}

		/// <summary>
		/// A subtask which retrieves the list of folders to archive.
		/// </summary>
		private class InitAccountTask : ISubTask
		{
			private Progress progress;
			private IAccountWithArchivationConfiguration configuration;
			private ArchivationScope scope;
			private DateTime dateLimit;
			private List<ISubTask> subtasks;

			/// <summary>
			/// Creates a new instance of the <see cref="InitAccountTask"/> class.
			/// </summary>
			/// <param name="progress"></param>
			/// <param name="configuration">A configuration specifying which account should be archived.</param>
			/// <param name="scope">Which parts of the account should be archived.</param>
			/// <param name="dateLimit">Messages sent before this date should be archived.</param>
			public InitAccountTask(Progress progress, IAccountWithArchivationConfiguration configuration, ArchivationScope scope, DateTime dateLimit)
			{
				this.progress = progress;
				this.configuration = configuration;
				this.scope = scope;
				this.dateLimit = dateLimit;

				this.subtasks = new List<ISubTask>();
			}

			/// <summary>
			/// Gets the name of the task.
			/// </summary>
			/// <value>The name.</value>
			public string Name
			{
				get
				{
					return string.Format(Resources.Scheduler_base.SynchronizingAccount, configuration.AccountName);
				}
			}
		
			/// <summary>
			/// Gets a value indicating whether the subtask should wait until task completion if cancelled.
			/// </summary>
			/// <value>False.</value>
			public bool WaitOnCancel
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Asynchronously makes a list of folders to archive and generates subtasks.
			/// </summary>
			/// <param name="token"></param>
			/// <param name="completed"></param>
			public void Init(CancellationToken token, Action<CompletionEventArgs> completed)
			{
				// Count is bumped when a subtask starts and Done when it finishes. Every stage
				// below follows the same pattern.
				progress.InitCount++;
				completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
			}

			/// <summary>
			/// Returns the subtasks generated in the <see cref="Init"/> method.
			/// </summary>
			/// <returns>An enumeration of subtasks.</returns>
			public IEnumerable<ISubTask> Finish()
			{
				progress.InitDone++;

				// Folders are enumerated only here, when Finish is iterated. An invalid scope or a
				// non-mail account therefore throws at this point rather than in the constructor.
				foreach (Folder folder in getFoldersToArchive(configuration, scope))
				{
					// Only folders whose type includes the Mail flag get a sync subtask. Other
					// folders are still traversed for their subfolders.
					if ((folder.Type & FolderType.Mail) != 0)
					{
						// The folder is filtered to items dated before dateLimit, so the sync,
						// prefetch and move stages all work on that subset.
						yield return new SynchronizeFolderTask(progress, getFilteredMailFolder(folder, dateLimit));
					}
				}
			}

			/// <summary>
			/// Enumerates all the folders to be archived by the given parameters. This method performs breadth-first search to get the desired folders.
			/// </summary>
			private IEnumerable<Folder> getFoldersToArchive(IAccountWithArchivationConfiguration configuration, ArchivationScope scope)
			{
				// we will need a queue later, let's initialize it now
				Queue<Folder> queue = new Queue<Folder>();

				// should we archive subfolders as well?
				bool recursive = false;

				Folder currentFolder;

				switch (scope)
				{
					// Yields no folders, so this account produces no sync subtasks.
					case ArchivationScope.None:
						yield break;

					// The account must be a MailAccount here and in both Inbox scopes; any other
					// type throws InvalidCastException.
					case ArchivationScope.AllFolders:
						// all of the first layer subfolders should be archived

						foreach (Folder folder in ((MailAccount)configuration.Account).GetHomeSet(FolderType.Mail))
						{
							queue.Enqueue(folder);
						}

						// and child folders will be traversed for subfolders
						recursive = true;
						break;

					case ArchivationScope.Inbox:
						// just the inbox folder will have to be archived

						currentFolder = ((MailAccount)configuration.Account).GetSpecialFolder(SpecialFolderType.Inbox, false);

						// An account without an inbox yields nothing for either Inbox scope.
						if (currentFolder != null)
						{
							queue.Enqueue(currentFolder);
						}

						// and its subfolders, which aren't in the queue, will not be traversed
						recursive = false;
						break;

					case ArchivationScope.InboxAndSubfolders:
						// as in Inbox, just the inbox folder will have to be archived

						currentFolder = ((MailAccount)configuration.Account).GetSpecialFolder(SpecialFolderType.Inbox, false);

						if (currentFolder != null)
						{
							queue.Enqueue(currentFolder);
						}

						// but here there should be subfolders also
						recursive = true;
						break;

					default:
						// Because this is an iterator, the exception is thrown on the first
						// enumeration, not when the method is called.
						throw new ArgumentOutOfRangeException("scope");
				}

				// continue searching until there are some folders to be archived
				while (queue.Count > 0)
				{
					// get other folders from queue
					currentFolder = queue.Dequeue();

					// return new folder
					yield return currentFolder;

					// A folder is yielded before its children are queued, so parents always come
					// out before their subfolders, level by level.
					if (recursive) // and their descendants
					{
						foreach (Folder folder in currentFolder.Subfolders)
						{
							queue.Enqueue(folder);
						}
					}
				}
			}

			/// <summary>
			/// Gets the filtered mail folder if supported.
			/// If filtering is not supported, the folder is NOT filtered.
			/// </summary>
			/// <param name="folder"></param>
			/// <param name="before"></param>
			/// <returns></returns>
			private Folder getFilteredMailFolder(Folder folder, DateTime before)
			{
				// Outbox, Sent and Draft items are compared by "receivedDate". Every other folder,
				// Trash included, is compared by "date". Both ranges start at DateTime.MinValue.
				switch (folder.SpecialType)
				{
					case SpecialFolderType.Outbox:
					case SpecialFolderType.Sent:
					case SpecialFolderType.Draft:
						return folder.CreateFilteredFolder(new QueryDefinition(new DateQuery("receivedDate", DateTime.MinValue, before)));
					case SpecialFolderType.Trash:
					default:
						return folder.CreateFilteredFolder(new QueryDefinition(new DateQuery("date", DateTime.MinValue, before)));
				}
			}			
		}

		/// <summary>
		/// A subtask which synchronizes all elements of a folder.
		/// </summary>
		private class SynchronizeFolderTask : ISubTask
		{
			private Progress progress;
			private Folder folder;

			/// <summary>
			/// Creates a new instance of the <see cref="SynchronizeFolderTask"/> class.
			/// </summary>
			/// <param name="progress"></param>
			/// <param name="folder">The folder that shall be synchronized.</param>
			public SynchronizeFolderTask(Progress progress, Folder folder)
			{
				this.progress = progress;
				this.folder = folder;
			}

			/// <summary>
			/// Gets the name of the task.
			/// </summary>
			/// <value>The name.</value>
			public string Name
			{
				get
				{
					return string.Format(Resources.Scheduler_base.SynchronizingFolder, folder.DisplayName);
				}
			}

			/// <summary>
			/// Gets a value indicating whether the subtask should wait until task completion if cancelled.
			/// </summary>
			/// <value>False.</value>
			public bool WaitOnCancel
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Asynchronously synchronizes all the elements of the folder.
			/// </summary>
			/// <param name="token"></param>
			/// <param name="completed"></param>
			public void Init(CancellationToken token, Action<CompletionEventArgs> completed)
			{
				// The callback is handed straight to Synchronize, so this subtask completes
				// whenever the background synchronization reports back.
				progress.SyncCount++;
				folder.MailItems.Synchronize(
					RenriVel.Storage.Synchronization.SynchronizationPriority.Background,
					completed);
			}

			/// <summary>
			/// Returns the subtasks generated in the <see cref="Init"/> method.
			/// </summary>
			/// <returns>An enumeration of subtasks.</returns>
			public IEnumerable<ISubTask> Finish()
			{
				progress.SyncDone++;

				// create new prefetch folder task
				yield return new PrefetchFolderTask(progress, folder);
			}
		}

		/// <summary>
		/// A subtask which prefetches all elements of a folder.
		/// </summary>
		private class PrefetchFolderTask : ISubTask
		{
			private Progress progress;
			private Folder folder;
			private List<MailItem> mailItems;

			/// <summary>
			/// Creates a new instance of the <see cref="PrefetchFolderTask"/> class.
			/// </summary>
			/// <param name="progress"></param>
			/// <param name="folder">The folder which should be prefetched.</param>
			public PrefetchFolderTask(Progress progress, Folder folder)
			{
				this.progress = progress;
				this.folder = folder;
			}

			/// <summary>
			/// Gets the name of the task.
			/// </summary>
			/// <value>The name.</value>
			public string Name
			{
				get
				{
					return string.Format(Resources.Scheduler_base.PrefetchingFolder, folder.DisplayName);
				}
			}

			/// <summary>
			/// Gets a value indicating whether the subtask should wait until task completion if cancelled.
			/// </summary>
			/// <value>False.</value>
			public bool WaitOnCancel
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Asynchronously prefetches all the elements of the folder.
			/// </summary>
			/// <param name="token"></param>
			/// <param name="completed"></param>
			public void Init(CancellationToken token, Action<CompletionEventArgs> completed)
			{
				// The item list is copied once here. The same snapshot is prefetched and later
				// moved, so items that arrive after this point are not archived in this run.
				mailItems = new List<MailItem>(folder.MailItems);

				// The extra 1 makes an empty folder still count as one unit of work. Finish adds
				// the same amount, so Count and Done stay equal. Example: a folder with 40 items
				// adds 41.
				progress.PrefetchCount += mailItems.Count + 1;

				folder.MailItems.Prefetch(
					mailItems, 
					RenriVel.Storage.Synchronization.PrefetchType.BodyAndAttachments,
					RenriVel.Storage.Synchronization.SynchronizationPriority.Background,
					completed);
			}

			/// <summary>
			/// Returns the subtasks generated in the <see cref="Init"/> method.
			/// </summary>
			/// <returns>An enumeration of subtasks.</returns>
			public IEnumerable<ISubTask> Finish()
			{
				// Must mirror the amount added in Init.
				progress.PrefetchDone += mailItems.Count + 1;
				yield return new ArchiveFolderTask(progress, folder, mailItems);
			}
		}

		/// <summary>
		/// A subtask which moves all elements of a folder to the archive.
		/// </summary>
		private class ArchiveFolderTask : ISubTask
		{
			private Progress progress;
			private Folder folder;
			private List<MailItem> mailItems;

			/// <summary>
			/// Creates a new instance of the <see cref="ArchiveFolderTask"/> class.
			/// </summary>
			/// <param name="progress"></param>
			/// <param name="folder">The folder which should be archived.</param>
			/// <param name="mailItems">The items of the folder to archive.</param>
			public ArchiveFolderTask(Progress progress, Folder folder, List<MailItem> mailItems)
			{
				this.progress = progress;
				this.folder = folder;
				this.mailItems = mailItems;
			}

			/// <summary>
			/// Gets the name of the task.
			/// </summary>
			/// <value>The name.</value>
			public string Name
			{
				get
				{
					return string.Format(Resources.Scheduler_base.ArchivingFolder, folder.DisplayName);
				}
			}
			
			/// <summary>
			/// Gets a value indicating whether the subtask should wait until task completion if cancelled.
			/// </summary>
			/// <value>True.</value>
			public bool WaitOnCancel
			{
				get
				{
					// Moving is the only stage that is waited for on cancellation, so a move that
					// has already started is allowed to finish.
					return true;
				}
			}

			/// <summary>
			/// Moves the folder elements to the associated archive folder.
			/// </summary>
			/// <param name="token"></param>
			/// <param name="completed"></param>
			public void Init(CancellationToken token, Action<CompletionEventArgs> completed)
			{
				// The move runs synchronously, so Count and Done are both bumped within this call
				// and completion is reported before returning.
				progress.MoveCount++;

				// once chance: don't ruin the data by moving 0 mail items (the account might become impossible to synchronize)
				if (mailItems.Count > 0)
				{
					folder.MailItems.MoveRange(mailItems, Folder.GetArchivationFolder(folder, true));
				}

				progress.MoveDone++;					

				completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
			}

			/// <summary>
			/// Returns the subtasks generated in the <see cref="Init"/> method.
			/// </summary>
			/// <returns>An enumeration of subtasks</returns>
			public IEnumerable<ISubTask> Finish()
			{
				// this subtask has no children
				yield break;
			}
		}
		
		#endregion
	}

    /// <summary>
    /// A task that archives all elements of all accounts upon request or automatically every some days.
    /// </summary>
    public class AutomaticArchivationTask : ArchivationTask
    {
		#region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="AutomaticArchivationTask"/> class.
		/// </summary>
		protected AutomaticArchivationTask(DateTime start)
			: base(start)
        {
        }

		#endregion

		#region Public Methods

		/// <summary>
		/// Executes the task and asks the user if he wants to keep going.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="token">A cancellation token used to cancel the task.</param>
		public override void DoWork(IWin32Window owner, CancellationToken token, IScheduler scheduler, ReportProgress reportProgress)
		{
			// see if anything should be archivated
			bool found = false;

			// If every scope is None there is nothing to archive. No dialog is shown and no new
			// run is scheduled.
			foreach (ConfigurationScopePair configuration in ConfigurationScopePairs)
			{
				if (configuration.Scope != ArchivationScope.None)
				{
					found = true;
					break;
				}
			}

			if (!found)
			{	// don't do anything
				return;
			}

			// ask if required
			if (CommonSettings.AskBeforeArchivation)
			{
				// this should work asynchronously so that we can catch cancellation token event.
				DialogResult result = DialogResult.None; // just for visual studio
				// Both locals are written by the dialog callback on the UI thread and read here
				// after the wait.
				bool doNotAskAgain = false;

				// we will need a wait handle
				AutoResetEvent uiCompleted = new AutoResetEvent(false);

				// The dialog is shown through BeginInvoke on the main UI control while this
				// background thread blocks, so the wait below can also react to the token.
				Marshaling.SafeBeginInvoke(UIUtils.GetMainInvokeControl(), new MethodInvoker(() =>
					{
						TaskDialog.TaskDialog taskDialog = new TaskDialog.TaskDialog();

						taskDialog.WindowTitle = Resources.Scheduler_base.AutomaticArchivation;
						taskDialog.MainIcon = MessageBoxIcon.Question;

						taskDialog.Content = Resources.Scheduler_base.AskExecuteAutomaticArchivation;
						taskDialog.MainInstruction = Resources.Scheduler_base.AskPerfromArchivationNow;

						taskDialog.VerificationText = Resources.Scheduler_base.DoNotAskAgain;
						taskDialog.VerificationFlagChangeEnabled = true;

						taskDialog.CommonButtons = TaskDialog.TaskDialogCommonButtons.Yes | TaskDialog.TaskDialogCommonButtons.No;

						// show dialog
						result = (DialogResult)taskDialog.Show(owner);

						if (taskDialog.VerificationFlagChecked)
						{
							doNotAskAgain = true;
						}

						uiCompleted.Set();
					}));

				// wait until one of the handles gets signaled
				WaitHandle.WaitAny(new WaitHandle[] { uiCompleted, token.WaitHandle });

				// On cancellation this returns even if the dialog is still open. The result and
				// doNotAskAgain are then ignored.
				if (token.IsCancellationRequested)
				{
					return;
				}

				// analyze the result
				switch (result)
				{
					case DialogResult.Yes:
						// new archivation task is active now and the task was carried out ok. 
						// save the "ok" state into settings and proceed
						if (doNotAskAgain)
						{
							// Checking the box together with Yes only stops the question. Checking
							// it with No turns automatic archiving off entirely.
							CommonSettings.AskBeforeArchivation = false;
						}
						break;

					case DialogResult.No:
						// this is pretty simple - user wants to cancel the whole process 
						// and possibly don't ask for it next time
						if (doNotAskAgain)
						{
							CommonSettings.AutomaticArchivationEnabled = false;
						}
						return;

					// Any answer other than Yes or No stops here without changing settings.
					default:
						// canceled?
						return;
				}
			}

			// On normal completion this stores the new LastArchivationCompleted that Reschedule
			// reads below.
			base.DoWork(owner, token, scheduler, reportProgress);

			if (token.IsCancellationRequested == false)
			{
				// The next run is scheduled only when this one was not cancelled, and it is
				// scheduled on the UI thread.
				Marshaling.SafeBeginInvoke(UIUtils.GetMainInvokeControl(), new MethodInvoker(() => Reschedule(scheduler)));
			}
		}

		#endregion
		
		#region Protected Properties
        
		/// <summary>
		/// Gets the configuration-scope pairs which contain the account and what we should archive.
		/// </summary>
		/// <value>A list of configuration-scope pairs.</value>
		protected override IList<ConfigurationScopePair> ConfigurationScopePairs
        {
            get
            {
                // The list is built anew on each access, so the scope check in DoWork and the base
                // run each read the current accounts.
                IList<ConfigurationScopePair> pairs = new List<ConfigurationScopePair>();

				// eenumerate accounts
				foreach (IAccount account in Program.AccountManager.LocalAccounts)
				{
					IAccountWithArchivationConfiguration configuration = account.Configuration as IAccountWithArchivationConfiguration;

					// if the configuration is present and if archivation is enabled, add it to the list
					if (configuration != null && configuration.ArchivationEnabled)
					{
						// Only configurations implementing IAccountWithArchivationConfiguration
						// with archiving enabled are included. A None scope is still added and
						// yields no folders.
						pairs.Add(new ConfigurationScopePair(configuration, configuration.ArchivationScope));
					}
				}
				
                return pairs;
            }
        }

		/// <summary>
		/// Gets the date limit after which all messages should be archived.
		/// </summary>
		protected override TimeSpan ArchiveAfter
        {
            get
            {
                // ArchiveOlderThan is taken as whole days; a value of 30 gives a 30-day span.
                return new TimeSpan(CommonSettings.ArchiveOlderThan, 0, 0, 0);
            }
        }

		#endregion

		#region Public Properties

        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        /// <value>The name of the task.</value>
        public override string Name
        {
            get 
			{
                return Resources.Scheduler_base.AutomaticArchivation; 
			}
        }

		#endregion

		#region Public Static Methods
        
        /// <summary>
        /// Reschedules the execution of automatic archivation.
        /// </summary>
        /// <param name="scheduler"></param>
        public static void Reschedule(IScheduler scheduler)
        {
            // Any pending automatic task is removed first, so at most one stays scheduled.
            Cancel(scheduler);

            // maybe the system time was changed or something was wrong
			// start at least in the current time instead of MinValue
            if (CommonSettings.LastArchivationCompleted > DateTime.UtcNow)
            {
                // A completion time in the future, for example after the clock was set back, is
                // clamped to now.
                CommonSettings.LastArchivationCompleted = DateTime.UtcNow;
            }

            if (CommonSettings.AutomaticArchivationEnabled)
            {
                // we have to do this later on, let's set the time manually
                DateTime start = CommonSettings.LastArchivationCompleted.AddDays(CommonSettings.ArchivationInterval);
                // The start is never sooner than five minutes from now. Example: a last completion
                // 10 days ago with an interval of 7 days gives a start 3 days ago, which becomes
                // now plus 5 minutes.
                if (start < DateTime.UtcNow.AddMinutes(5))
                {
                    start = DateTime.UtcNow.AddMinutes(5);
                }

                // A task is scheduled only when enabled; otherwise the Cancel above leaves nothing
                // scheduled.
                scheduler.ScheduleTask(new AutomaticArchivationTask(start));
            }
        }

        /// <summary>
        /// Cancel rescheduling of archivation.
        /// </summary>
        /// <param name="scheduler"></param>
        public static void Cancel(IScheduler scheduler)
        {
            scheduler.CancelType<AutomaticArchivationTask>();
        }
		
		#endregion
    }

    /// <summary>
    /// A task that archives all elements of the given accounts once upon request.
    /// </summary>
    public class ManualArchivationTask : ArchivationTask
    {
		#region Private Fields

		private TimeSpan archiveAfter;
		private IList<ConfigurationScopePair> configurationScopePairs; 

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="ManualArchivationTask"/> class.
		/// </summary>
		protected ManualArchivationTask(TimeSpan archiveAfter, IList<ConfigurationScopePair> configurationScopePairs)
			: base(DateTime.MinValue)
        {
			this.archiveAfter = archiveAfter;
			this.configurationScopePairs = configurationScopePairs;
        }
        
		#endregion

		#region Protected Properties
        
        /// <summary>
        /// Gets the configuration-scope pairs which contain the account and what we should archive.
        /// </summary>
        /// <value>A list of configuration-scope pairs.</value>
        protected override IList<ConfigurationScopePair> ConfigurationScopePairs
        {
            get
            {
				return configurationScopePairs;
            }
        }

		/// <summary>
		/// Gets the date limit after which all messages should be archived.
		/// </summary>
		protected override TimeSpan ArchiveAfter
        {
            get
            {
                return archiveAfter;
            }
        }

		#endregion

		#region Public Properties

        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        /// <value>The name of the task.</value>
        public override string Name
        {
            get 
			{
				return Resources.Scheduler_base.ManualArchivation;
			}
        }

		#endregion
		
		#region Public Static Methods
        
        /// <summary>
        /// Schedules a new archivation task now.
        /// </summary>
        /// <param name="scheduler">The scheduler to use for scheduling.</param>
        /// <param name="archiveAfter">The age of the oldest message not to archive.</param>
        /// <param name="configurationScopePairs">A list of configuration-scope pairs.</param>
        public static void ScheduleTask(IScheduler scheduler, TimeSpan archiveAfter, IList<ConfigurationScopePair> configurationScopePairs)
        {
            // Any pending manual task is cancelled first, so a new request replaces an earlier one
            // that is still waiting.
            scheduler.CancelType<ManualArchivationTask>();
            scheduler.ScheduleTask(new ManualArchivationTask(archiveAfter, configurationScopePairs));
        }
		
		#endregion
    }
}
