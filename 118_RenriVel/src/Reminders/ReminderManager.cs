/*
 * Tracks reminder state for every attached account and drives it with one-shot timers. It covers
 * calendar and task reminders, reply-watch mail reminders, snoozed mail, delayed outbox sending
 * and the clearing of replied watch entries. An AccountRepositoryHelper attaches each account's
 * event, task and mail collections, and their new, removed and refreshed item events update
 * per-account "next due" entries; the earliest entry across accounts arms the matching timer,
 * whose handler shows or sends what is due and then loads the next entry. Schedule state is
 * guarded by scheduleLock, reply-watch state by watchForReplyLock and snooze state by snoozeLock,
 * while reminders of a mail account that is coming online are parked in postponedReminders until
 * it has synchronized or 30 seconds pass. Conversation updates are queued to one background
 * consumer, so they run one at a time in order, and subclasses supply the UI side: reminder
 * windows, notifications, special folder visibility and date formatting.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Views;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using static System.Timers.Timer;
using RenriVel.Schedule;
using RenriVel.Storage.Synchronization;
using RenriVel.Settings;
using RenriVel.Schedule.Recurrence;
using RenriVel.Utils.Threading;
using RenriVel.Schedule.TimeZone;
using EventItem = RenriVel.Storage.Application.Event.EventItem;
using TaskItem = RenriVel.Storage.Application.Task.TaskItem;

namespace RenriVel.Reminders;
#nullable enable

public abstract partial class ReminderManager : IDisposable
{
    /// <summary>
    /// A per-thread stack of flags. Constructing an instance makes it the current context for this
    /// thread and remembers the one it replaced, and Dispose puts that one back, so instances must
    /// be disposed on the thread that created them and in reverse order of creation.
    /// LoadMailReminders reads SkipRecalculation and returns at once when it is called again on the
    /// same thread while its own context is active.
    /// </summary>
    public class ReminderSynchronizerContext : IDisposable
    {
        /// <summary>
        /// ThreadStatic gives each thread its own current context, starting as null, so a context
        /// opened on one thread never affects timer callbacks or the queue consumer running on
        /// other threads.
        /// </summary>
        [ThreadStatic]
        private static ReminderSynchronizerContext? currentContext;
        private readonly ReminderSynchronizerContext? previousContext;

        public static ReminderSynchronizerContext? CurrentContext => currentContext;

        public bool SkipRecalculation
        {
            get;
            private set;
        }

        public ReminderSynchronizerContext(bool skipRecalculation)
        {
            previousContext = currentContext;
            currentContext = this;
            SkipRecalculation = skipRecalculation;
        }

        public void Dispose() => currentContext = previousContext;
    }

    /// <summary>
    /// Set first thing in Dispose and checked by background tasks, event handlers and reload
    /// methods, so work that arrives after disposal returns early. It is a plain field, read
    /// without any lock.
    /// </summary>
    private bool disposing;

    /// <summary>
    /// Checked at the start of every timer handler here; when it is true the handler returns
    /// without doing its work and without re-arming its timer.
    /// </summary>
    protected abstract bool IsShuttingDown
    {
        get;
    }

    /// <summary>
    /// Optional sink for diagnostic lines. Every call goes through ?., so a null logger simply
    /// turns logging off.
    /// </summary>
    protected abstract Action<string>? Logger
    {
        get;
    }

    /// <summary>
    /// When true, ShowScheduleItem collects items and scheduleGroupTimer shows them together a
    /// little later; when false, each item is shown and notified as soon as it is due.
    /// </summary>
    protected virtual bool GroupScheduleReminders => true;

    /// <summary>
    /// When true, past event reminders (see IsPastReminder) are dropped instead of shown, and in
    /// grouped mode they are also dismissed.
    /// </summary>
    protected virtual bool ReminderDismissPastReminders => settings.ReminderDismissPastReminders;

    private readonly AccountManager accountManager;
    private readonly Settings.Settings settings;
    private readonly IInteractionController interactionController;
    /// <summary>
    /// Assigned by AttachCallbacks, which the constructor calls; Dispose disposes it along with the
    /// rest of the manager's subscriptions.
    /// </summary>
    private AccountRepositoryHelper repositoryEventHelper;

    /// <summary>
    /// Read under scheduleLock because shownReminders is changed from timer threads and repository
    /// event threads.
    /// </summary>
    public int NumberOfShownItems
    {
        get
        {
            using var lockScope = scheduleLock.EnterScope();
            return shownReminders.Count;
        }
    }
    /// <summary>
    /// Keyed by the ConfigurationUID of an account's root mail account. While a key is present,
    /// ShowScheduleItem puts that account's due items into the set instead of showing them;
    /// StopPostponingReminders removes the key and replays the set through ShowScheduleItem.
    /// Guarded by scheduleLock.
    /// </summary>
    protected readonly Dictionary<string, HashSet<IScheduleObject>> postponedReminders = new Dictionary<string, HashSet<IScheduleObject>>();
    /// <summary>
    /// Items currently shown in the reminder window or waiting in groupedReminders. Used to skip
    /// duplicates, and to exclude their Oids when the next reminder is queried so that they are not
    /// scheduled again.
    /// </summary>
    protected readonly HashSet<IScheduleObject> shownReminders = new HashSet<IScheduleObject>();
    /// <summary>
    /// Items waiting for scheduleGroupTimer to fire. The list is locked on itself in addition to
    /// scheduleLock.
    /// </summary>
    private readonly List<IScheduleObject> groupedReminders = new List<IScheduleObject>();
    /// <summary>
    /// Guards shownReminders, postponedReminders, nextReminder and nextReminderForAccount. It is a
    /// System.Threading.Lock, which the same thread may enter again, and several paths depend on
    /// that: ScheduleTimerTrigger, for example, calls SetNextReminder and LoadNextReminder, which
    /// enter it again.
    /// </summary>
    protected readonly Lock scheduleLock = new Lock();
    /// <summary>
    /// The earliest reminder across all accounts, together with the account it came from in
    /// nextReminderAccount; timerScheduleReminder is armed for this pair.
    /// </summary>
    protected IScheduleObject? nextReminder;
    protected IAccountWithFolder? nextReminderAccount;
    /// <summary>
    /// Set when the due time is at least Int32.MaxValue ms (about 24.8 days) away, because a timer
    /// interval cannot be longer than that. The interval is capped, and when the timer fires the
    /// handler only re-arms instead of showing anything. Example: 40 days is 3,456,000,000 ms, so
    /// the timer first fires after 2,147,483,646 ms and is then set for the remaining 1,308,516,354
    /// ms.
    /// </summary>
    private bool overflowScheduleReminder;
    protected readonly System.Timers.Timer timerScheduleReminder;
    /// <summary>
    /// The earliest future reminder per account, or null when the account has none; SetNextReminder
    /// picks the overall earliest from here. An account gets an entry when its event or task folder
    /// is attached and loses it when detached.
    /// </summary>
    protected readonly Dictionary<IAccountWithFolder, IScheduleObject?> nextReminderForAccount;
    /// <summary>
    /// Reminder queries are built in pairs: floating items are compared against a local time and
    /// non-floating items against the same time converted to UTC.
    /// </summary>
    private readonly QueryCondition floatingStart = new FloatingStartQuery();
    private readonly QueryCondition nonFloatingStart = new NotQuery(new FloatingStartQuery());
    private readonly QueryCondition excludeFromReminders = new NotQuery(new FolderFlagsQuery(FolderFlags.ExcludeFromReminders));
    /// <summary>
    /// Ascending by the stored nextReminder field, so OrderByAndLimit(order, 1) returns each
    /// query's earliest item.
    /// </summary>
    private readonly OrderModifier order = new OrderModifier(new SortField("nextReminder", SortField.SortOrder.Ascending));
    private readonly QueryCondition notCompleted = new NotQuery(new StatusQuery(ScheduleStatus.Completed));

    /// <summary>
    /// The same capping rule as overflowScheduleReminder, applied to timerMail.
    /// </summary>
    private bool overflowMailReminder;
    protected readonly System.Timers.Timer timerMail;

    /// <summary>
    /// When a group fire holds more than this many items (four or more), one group notification is
    /// sent; three or fewer get one notification each.
    /// </summary>
    private const Int32 MAX_SINGLE_REMINDERS = 3;
    /// <summary>
    /// Created without a due time, so it stays idle until ShowScheduleItem calls Change; it fires
    /// once per Change, on a pool thread.
    /// </summary>
    private readonly System.Threading.Timer scheduleGroupTimer;

    /// <summary>
    /// For each account, the reply-watch mail whose NotifyWhenNotReplied is the next one in the
    /// future. Guarded by watchForReplyLock.
    /// </summary>
    protected readonly Dictionary<IAccountWithFolder, MailItem?> nextMailReminderForAccount;
    protected MailItem? nextMailReminder;
    protected readonly Lock watchForReplyLock = new Lock();
    protected IAccountWithFolder? nextMailReminderAccount;

    /// <summary>
    /// Cancelled by Dispose to end ProcessConversationCallbackUpdates, which then drains the queue
    /// before exiting.
    /// </summary>
    private readonly CancellationTokenSource conversationUpdatesCancellationToken;
    private readonly object watchForReplyFolderRemoveLock = new object();
    /// <summary>
    /// Work queued by the conversation-updated handlers. The single consumer started in the
    /// constructor runs the items one at a time, in arrival order, off the thread that raised the
    /// event.
    /// </summary>
    private readonly BlockingCollection<Action> conversationUpdates = new BlockingCollection<Action>();

    /// <summary>
    /// The same capping rule as overflowScheduleReminder, applied to timerSnooze.
    /// </summary>
    private bool overflowSnooze;
    protected readonly System.Timers.Timer timerSnooze;
    protected readonly Lock snoozeLock = new Lock();
    /// <summary>
    /// For each account, the earliest snoozed mail that is still in the future. Guarded by
    /// snoozeLock.
    /// </summary>
    protected readonly Dictionary<IAccountWithFolder, MailItem?> nextSnoozeTriggerForAccount;
    protected MailItem? nextSnoozeItem;

    /// <summary>
    /// The same capping rule as overflowScheduleReminder, applied to timerSendLater.
    /// </summary>
    private bool overflowSendLaterTimer;
    protected readonly System.Timers.Timer timerSendLater;
    /// <summary>
    /// Armed by RecalculateWatchForReplyRemoveFromFolder for the moment the next replied entry
    /// reaches the cleanup cutoff.
    /// </summary>
    protected readonly System.Timers.Timer timerWatchForReplyRemoveFromFolder;

    /// <summary>
    /// Every System.Timers timer here is one-shot (AutoReset false), so each handler or
    /// recalculation method sets Interval and Enabled again itself. Work added to
    /// conversationUpdates during AttachCallbacks, before the consumer task is started at the end,
    /// waits in the queue until the consumer takes it.
    /// </summary>
    protected ReminderManager(AccountManager accountManager, Settings.Settings settings, IInteractionController interactionController)
    {
        this.accountManager = accountManager;
        this.settings = settings;
        this.interactionController = interactionController;

        timerScheduleReminder = new System.Timers.Timer { AutoReset = false };
        timerScheduleReminder.Elapsed += ScheduleTimerTrigger;
        nextReminderForAccount = new Dictionary<IAccountWithFolder, IScheduleObject?>();

        timerMail = new System.Timers.Timer { AutoReset = false };
        timerMail.Elapsed += TimerMailTrigger;
        nextMailReminderForAccount = new Dictionary<IAccountWithFolder, MailItem?>();

        timerSnooze = new System.Timers.Timer { AutoReset = false };
        timerSnooze.Elapsed += TimerSnoozeTrigger;
        nextSnoozeTriggerForAccount = new Dictionary<IAccountWithFolder, MailItem?>();

        timerSendLater = new System.Timers.Timer { AutoReset = false };
        timerSendLater.Elapsed += TimerSendLaterTrigger;

        scheduleGroupTimer = new System.Threading.Timer(TimerScheduleGroupTrigger);

        timerWatchForReplyRemoveFromFolder = new System.Timers.Timer { AutoReset = false };
        timerWatchForReplyRemoveFromFolder.Elapsed += TimerWatchForReplyRemoveFromFolder_Elapsed;

        AttachCallbacks();
        accountManager.SentMessages += AccountManager_SentMessages;
        settings.ValueStored += Settings_ValueStored;

        conversationUpdatesCancellationToken = new CancellationTokenSource();
        // The consumer's Task is not kept, so the only way to end it is the cancellation token.
        Task.Run(ProcessConversationCallbackUpdates);
    }

    /// <summary>
    /// The item's Oid for the log, with "E" for an event and "T" for a task in front.
    /// </summary>
    private static string GetTypedItemOid(IScheduleObject obj) => obj switch
    {
        EventItem eventItem => $"E{eventItem.DataObject?.Oid}",
        TaskItem taskItem => $"T{taskItem.DataObject?.Oid}",
        _ => string.Empty
    };

    /// <summary>
    /// Builds a log line for a schedule item: its summary, its Oid (0 when obj is neither an event
    /// nor a task or has no data object), its reminder, start and end times in invariant format,
    /// and the account name and protocol when the AccountId resolves. A null obj yields a line with
    /// empty values.
    /// </summary>
    protected string GetScheduleObjectInfo(IScheduleObject? obj)
    {
        ulong scheduleOid = (obj as RenriVel.Storage.Application.Event.EventItem)?.DataObject?.Oid ??
            (obj as RenriVel.Storage.Application.Task.TaskItem)?.DataObject?.Oid ??
            default;
        string? accountId = (obj as EventItem)?.AccountId ??
            (obj as TaskItem)?.AccountId ??
            default;
        var account = accountId != null ? accountManager.GetAccountById(accountId) : null;
        string accountInfo = account != null ?
            $" ({account.Configuration.AccountName} [{account.Configuration.ProtocolName}])" :
            string.Empty;
        return $"{obj?.Summary}, Oid:{scheduleOid}, NextReminderLocal:{obj?.NextReminderLocal.ToString(CultureInfo.InvariantCulture)}, StartLocal:{obj?.StartLocal.ToString(CultureInfo.InvariantCulture)}, EndLocal:{obj?.EndLocal.ToString(CultureInfo.InvariantCulture)}, AccountId: {accountId}{accountInfo}";
    }

    /// <summary>
    /// Creates the helper with an attach callback and a detach callback, each run for an account
    /// and its all-items folder. Each callback tests the folder's Event, Task and Mail flags
    /// separately, so a mixed folder gets every matching kind of handling. MemberNotNull tells the
    /// compiler that repositoryEventHelper is set after this call, which the constructor relies on.
    /// </summary>
    [MemberNotNull(nameof(repositoryEventHelper))]
    protected void AttachCallbacks()
    {
        repositoryEventHelper = new AccountRepositoryHelper(accountManager, (account, allItems) =>
        {
            Logger?.Invoke("Reminders - ReminderManager.AttachCallbacks(account:" + account.Configuration.AccountName);
            if (allItems.Type.HasFlag(FolderType.Event) ||
                allItems.Type.HasFlag(FolderType.Task))
            {
                // Gives the account an entry with no next reminder before its item events are
                // wired, so the lookups in SetNextReminder and the Process handlers find it.
                nextReminderForAccount[account] = null;
            }
            if (allItems.Type.HasFlag(FolderType.Event))
            {
                allItems.EventItems.NewItems += ProcessNewScheduleItems;
                allItems.EventItems.RemoveItems += ProcessRemovedScheduleItems;
                allItems.EventItems.RefreshItems += ProcessRefreshedScheduleItems;
                allItems.EventItems.Activate();
            }
            if (allItems.Type.HasFlag(FolderType.Task))
            {
                allItems.TaskItems.NewItems += ProcessNewScheduleItems;
                allItems.TaskItems.RemoveItems += ProcessRemovedScheduleItems;
                allItems.TaskItems.RefreshItems += ProcessRefreshedScheduleItems;
                allItems.TaskItems.Activate();
            }
            if (allItems.Type.HasFlag(FolderType.Mail))
            {
                allItems.MailItems.NewItems += mailReminder_NewItems;
                allItems.MailItems.RemoveItems += mailReminder_RemoveChangeItems;
                allItems.MailItems.RefreshItems += mailReminder_RemoveChangeItems;
                allItems.MailItems.Activate();

                account.ItemRepositories.MailRepository.ReplyNotificationConversationUpdated += ReplyNotificationConversationUpdated;
                account.ItemRepositories.MailRepository.SnoozedConversationUpdated += snoozedConversationUpdated;

                // Initial loads for this account: its reply-watch reminders and due or upcoming
                // snoozes, then the send-later and replied-cleanup timers, which query the global
                // folders of all accounts.
                LoadMailReminders(account);
                LoadSnoozeReminders(account);
                RecalculateSendLaterTime();
                RecalculateWatchForReplyRemoveFromFolder();
            }
            if (allItems.Type.HasFlag(FolderType.Event) ||
                allItems.Type.HasFlag(FolderType.Task))
            {
                // Postponing starts before LoadReminders, so for an account that qualifies, items
                // that are already due at load time are parked in postponedReminders instead of
                // being shown before the account has synchronized.
                StartPostponingRemindersForNewAccount(account);
                LoadReminders(account, allItems);
            }
        }, (account, allItems) =>
        {
            Logger?.Invoke("Reminders - ReminderManager.DetachCallbacks(account:" + account.Configuration.AccountName);
            if (allItems.Type.HasFlag(FolderType.Event))
            {
                allItems.EventItems.NewItems -= ProcessNewScheduleItems;
                allItems.EventItems.RemoveItems -= ProcessRemovedScheduleItems;
                allItems.EventItems.RefreshItems -= ProcessRefreshedScheduleItems;
                allItems.EventItems.Deactivate();
            }
            if (allItems.Type.HasFlag(FolderType.Task))
            {
                allItems.TaskItems.NewItems -= ProcessNewScheduleItems;
                allItems.TaskItems.RemoveItems -= ProcessRemovedScheduleItems;
                allItems.TaskItems.RefreshItems -= ProcessRefreshedScheduleItems;
                allItems.TaskItems.Deactivate();
            }
            if (allItems.Type.HasFlag(FolderType.Mail))
            {
                account.ItemRepositories.MailRepository.ReplyNotificationConversationUpdated -= ReplyNotificationConversationUpdated;

                // The account's mail and snooze entries are dropped and both timers recomputed
                // from the remaining accounts; SetMailReminders(false) hides the
                // reply-notification folder when no other account still has a pending reminder.
                using (watchForReplyLock.EnterScope())
                {
                    nextMailReminderForAccount.Remove(account);
                }
                nextSnoozeTriggerForAccount.Remove(account);

                SetMailReminders(false);
                SetSnoozeReminders();
            }
            if (allItems.Type.HasFlag(FolderType.Event) ||
                allItems.Type.HasFlag(FolderType.Task))
            {
                // StartPostponingRemindersForNewAccount subscribed this handler when the account
                // was attached.
                if (account is ISynchronizableAccount syncAccount)
                {
                    syncAccount.OnlineChanged -= Account_OnlineChanged;
                }

                // Clearing the entry first lets SetNextReminder rescan the other accounts and
                // re-arm the global timer; the entry itself is removed on the next line.
                SetNextReminder(account, null);
            }
            nextReminderForAccount.Remove(account);

            List<EventItem> eventsToHide;
            List<TaskItem> tasksToHide;
            // This account's shown items are collected under the lock and hidden after leaving it;
            // HideScheduleItem takes the lock again for each item.
            using (scheduleLock.EnterScope())
            {
                eventsToHide = shownReminders
                    .OfType<EventItem>()
                    .Where(e => e.Folder.Account == account).ToList();
                tasksToHide = shownReminders
                    .OfType<TaskItem>()
                    .Where(e => e.Folder.Account == account).ToList();
            }
            foreach (var eventItem in eventsToHide)
            {
                HideScheduleItem(eventItem);
            }
            foreach (var taskItem in tasksToHide)
            {
                HideScheduleItem(taskItem);
            }
        });
    }

    /// <summary>
    /// Only synchronizable accounts whose root account is a mail account other than the fallback
    /// account take part. If the user is online, not forced offline and the network is available,
    /// reminders are parked and a background wait gives the account 30 seconds to come online.
    /// Every qualifying account also gets Account_OnlineChanged, so each later switch to online
    /// parks reminders until a synchronization finishes.
    /// </summary>
    private void StartPostponingRemindersForNewAccount(IAccountWithFolder account)
    {
        if (account is ISynchronizableAccount syncAccount)
        {
            if (AccountUtils.GetRootAccount(account) is MailAccount mailAccount &&
                mailAccount != accountManager.FallbackMailAccount)
            {
                if (accountManager.UserOnline && !accountManager.ForcedOffline && interactionController.IsNetworkAvailable)
                {
                    using (scheduleLock.EnterScope())
                    {
                        postponedReminders.TryAdd(mailAccount.Configuration.ConfigurationUID, new HashSet<IScheduleObject>());
                        Logger?.Invoke("Reminders - ReminderManager.StartPostponingRemindersForNewAccount started postponing reminders for account " + mailAccount.Configuration.AccountName);
                    }
                    _ = Task.Run(async () =>
                    {
                        await WaitForAccountToGoOnlineAsync(account, mailAccount);
                    });
                }
                else
                {
                    Logger?.Invoke($"Reminders - ReminderManager.StartPostponingRemindersForNewAccount, account {mailAccount.Configuration.AccountName} was offline but online mode is unavailable (UserOnline == {accountManager.UserOnline}, ForcedOffline == {accountManager.ForcedOffline}, IsNetworkAvailable == {interactionController.IsNetworkAvailable})");
                }

                // IsOnline is read before and after subscribing, and the handler is called by hand
                // only when both reads are true. An account that was already online still gets its
                // sync-and-resume pass, while a change in between is left to the subscribed
                // handler.
                var wasOnline = account.IsOnline;
                account.OnlineChanged += Account_OnlineChanged;
                if (wasOnline && account.IsOnline)
                {
                    Logger?.Invoke("Reminders - ReminderManager.StartPostponingRemindersForNewAccount, account " + mailAccount.Configuration.AccountName + " was already online, wait for account synchronization");
                    Account_OnlineChanged(account, new OnlineStatusEventArgs());
                }
            }
        }
    }

    /// <summary>
    /// Called when a schedule reminder fires. For a qualifying account that is offline while online
    /// mode is possible, it parks reminders, asks the account manager to bring the root mail
    /// account online and starts the 30-second wait. Accounts that are online or do not qualify are
    /// left alone.
    /// </summary>
    private void StartPostponingRemindersForOfflineAccount(IAccountWithFolder account)
    {
        if (account is ISynchronizableAccount && !account.IsOnline &&
            AccountUtils.GetRootAccount(account) is MailAccount mailAccount &&
            mailAccount != accountManager.FallbackMailAccount)
        {
            Logger?.Invoke("Reminders - ReminderManager.StartPostponingRemindersForOfflineAccount, account " + mailAccount.Configuration.AccountName);

            if (accountManager.UserOnline && !accountManager.ForcedOffline && interactionController.IsNetworkAvailable)
            {
                using (scheduleLock.EnterScope())
                {
                    postponedReminders.TryAdd(mailAccount.Configuration.ConfigurationUID, new HashSet<IScheduleObject>());
                    Logger?.Invoke("Reminders - ReminderManager.StartPostponingRemindersForOfflineAccount started postponing reminders for offline account " + mailAccount.Configuration.AccountName);
                }

                accountManager.SetAccountOnline(mailAccount);

                _ = Task.Run(async () =>
                {
                    await WaitForAccountToGoOnlineAsync(account, mailAccount);
                });
            }
            else
            {
                Logger?.Invoke($"Reminders - ReminderManager.StartPostponingRemindersForOfflineAccount, account {mailAccount.Configuration.AccountName} was offline but online mode is unavailable (UserOnline == {accountManager.UserOnline}, ForcedOffline == {accountManager.ForcedOffline}, IsNetworkAvailable == {interactionController.IsNetworkAvailable})");
            }
        }
    }

    /// <summary>
    /// Resumes the parked reminders only if the account is still offline after 30 seconds. If the
    /// account goes online first, the delay is cancelled and the resulting exception swallowed,
    /// leaving the resume to the synchronize path in Account_OnlineChanged. An account that is
    /// already online at the check returns at once for the same reason.
    /// </summary>
    private async Task WaitForAccountToGoOnlineAsync(IAccountWithFolder account, MailAccount mailAccount)
    {
        if (disposing) return;
        using var cts = new CancellationTokenSource();

        void accountOnlineChanged(object? sender, OnlineStatusEventArgs e)
        {
            if (e.Online)
            {
                Logger?.Invoke("Reminders - ReminderManager.WaitForAccountToGoOnlineAsync account " + mailAccount.Configuration.AccountName + " went online");
                cts.CancelSafely();
            }
        }

        // The local handler is subscribed before IsOnline is checked, so a switch to online
        // between the check and the delay still cancels the wait; the finally removes it on every
        // exit.
        account.OnlineChanged += accountOnlineChanged;
        try
        {
            if (account.IsOnline) return;
            await Task.Delay(TimeSpan.FromSeconds(30), cts.Token);
            if (disposing) return;
            Logger?.Invoke("Reminders - ReminderManager.WaitForAccountToGoOnlineAsync account " + mailAccount.Configuration.AccountName + " did not go online in 30s, resuming reminders");
            StopPostponingReminders(mailAccount);
        }
        catch
        {
            // ignored
        }
        finally
        {
            account.OnlineChanged -= accountOnlineChanged;
        }
    }

    /// <summary>
    /// When a qualifying account switches to online, a background task parks its reminders, starts
    /// a background-priority synchronization and resumes the reminders once that ends, fails, or
    /// the account goes offline again. Switches to offline are ignored here.
    /// </summary>
    private void Account_OnlineChanged(object? sender, OnlineStatusEventArgs e)
    {
        if (disposing) return;

        if (sender is ISynchronizableAccount account)
        {
            if (e.Online)
            {
                if (AccountUtils.GetRootAccount(account) is not MailAccount mailAccount ||
                    mailAccount == accountManager.FallbackMailAccount)
                {
                    return;
                }

                Logger?.Invoke("Reminders - ReminderManager.Account_OnlineChanged START");
                _ = Task.Run(async () =>
                {
                    if (disposing) return;
                    Logger?.Invoke("Reminders - ReminderManager.Account_OnlineChanged.Task START");

                    try
                    {
                        using (scheduleLock.EnterScope())
                        {
                            postponedReminders.TryAdd(mailAccount.Configuration.ConfigurationUID, new HashSet<IScheduleObject>());
                            Logger?.Invoke("Reminders - ReminderManager.Account_OnlineChanged account " + mailAccount.Configuration.AccountName + " went online, started postponing reminders");
                        }
                        using var cts = new CancellationTokenSource();
                        // Cancels the wait for synchronization when the account goes offline, so
                        // reminders are not held back for an account that can no longer sync.
                        void accountOnlineChanged(object? sender, OnlineStatusEventArgs e)
                        {
                            if (!e.Online)
                            {
                                Logger?.Invoke("Reminders - ReminderManager.Account_OnlineChanged account " + mailAccount.Configuration.AccountName + " went offline, resuming reminders");
                                cts.CancelSafely();
                            }
                        }
                        try
                        {
                            account.OnlineChanged += accountOnlineChanged;
                            try
                            {
                                if (!account.IsOnline)
                                {
                                    Logger?.Invoke("Reminders - ReminderManager.Account_OnlineChanged account " + mailAccount.Configuration.AccountName + " is offline again before synchronization could start, resuming reminders");
                                    // Returning here still runs the finally below, so the
                                    // reminders parked just above are resumed.
                                    return;
                                }

                                Logger?.Invoke("Reminders - ReminderManager.Account_OnlineChanged starting synchronization of account " + mailAccount.Configuration.AccountName);
                                // WaitAsync stops only the waiting when the token is cancelled;
                                // the synchronization task itself keeps running.
                                await account.SynchronizeAsync(SynchronizationPriority.Background).WaitAsync(cts.Token);
                                Logger?.Invoke("Reminders - ReminderManager.Account_OnlineChanged account " + mailAccount.Configuration.AccountName + " was synchronized, resuming reminders");
                            }
                            catch
                            {
                            }
                            finally
                            {
                                account.OnlineChanged -= accountOnlineChanged;
                                // StopPostponingReminders runs after success, failure,
                                // cancellation or an early return, unless the manager is being
                                // disposed.
                                if (!disposing)
                                {
                                    StopPostponingReminders(mailAccount);
                                }
                            }
                        }
                        finally
                        {
                            cts?.Dispose();
                        }
                    }
                    catch
                    {
                        return;
                    }
                });
            }
        }
    }

    /// <summary>
    /// A send changes the outbox, so the send-later timer is recomputed from the earliest delayed
    /// mail that remains.
    /// </summary>
    private void AccountManager_SentMessages(object? sender, ItemWithAccountEventArgs<MailItemActionPair> e)
    {
        RecalculateSendLaterTime();
    }

    /// <summary>
    /// Only a change of RemoveWatchForReplyFromUnrepliedFolder reschedules the replied cleanup;
    /// other keys are ignored.
    /// </summary>
    private void Settings_ValueStored(object? sender, RenriVel.Storage.Data.KeyValueStore.ValueStoredEventArgs e)
    {
        if (e.Key == nameof(Settings.Settings.RemoveWatchForReplyFromUnrepliedFolder))
        {
            RecalculateWatchForReplyRemoveFromFolder();
        }
    }

    /// <summary>
    /// Sets disposing before anything else so handlers already running can see it, then detaches
    /// the events and the account helper, stops and disposes the five System.Timers timers, and
    /// calls CancelSafelyAndDispose on the consumer's token source. Once cancelled, the consumer
    /// runs any queued callbacks and exits.
    /// </summary>
    public virtual void Dispose()
    {
        disposing = true;
        accountManager.SentMessages -= AccountManager_SentMessages;
        settings.ValueStored -= Settings_ValueStored;
        repositoryEventHelper.Dispose();

        timerScheduleReminder.Stop();
        timerMail.Stop();
        timerSnooze.Stop();
        timerSendLater.Stop();
        timerWatchForReplyRemoveFromFolder.Stop();

        timerScheduleReminder.Dispose();
        timerMail.Dispose();
        timerSnooze.Dispose();
        timerSendLater.Dispose();
        timerWatchForReplyRemoveFromFolder.Dispose();

        conversationUpdatesCancellationToken.CancelSafelyAndDispose();
    }

    /// <summary>
    /// An item already shown gets its window updated in place; otherwise it goes through
    /// ShowScheduleItem, which may also park it or group it.
    /// </summary>
    protected virtual void ShowOrUpdateRefreshedScheduleItem(IScheduleObject item)
    {
        if (shownReminders.Contains(item))
        {
            UpdateItemInReminderWindow(item);
        }
        else
        {
            ShowScheduleItem(item);
        }
    }

    /// <summary>
    /// Handles changed events and tasks. An item that has a reminder, is not in an excluded folder
    /// and is due now is shown or has its window updated; a future reminder, no reminder or an
    /// excluded folder hides it. The account's next reminder is reconsidered only when the
    /// nextReminder or folder property changed.
    /// </summary>
    public void ProcessRefreshedScheduleItems<TItem>(object sender, ItemPropertyChangedEventArgs<TItem> e) where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
    {
        Logger?.Invoke($"Reminders - ReminderManager.ProcessRefreshedScheduleItems(count: {e.Items.Count}) START");
        var soronDelovodaEventItems = e.Items;
        // The account is taken from the first item, and the whole batch is treated as belonging to
        // that one account.
        var acc = e.Items.Select(i => i.Folder.Account).FirstOrDefault();
        using (scheduleLock.EnterScope())
        {
            foreach (var item in e.Items)
            {
                Logger?.Invoke("Reminders - ReminderManager.ProcessRefreshedScheduleItems() item " + GetScheduleObjectInfo(item));

                if (item.HasReminder && !item.Folder.ExcludeFromReminders)
                {
                    Logger?.Invoke("Reminders - ReminderManager.ProcessRefreshedScheduleItems() item has reminder");
                    if (item.NextReminderLocal < DateTime.Now)
                    {
                        Logger?.Invoke("Reminders - ReminderManager.ProcessRefreshedScheduleItems() update item");
                        ShowOrUpdateRefreshedScheduleItem(item);
                    }
                    else
                    {
                        Logger?.Invoke("Reminders - ReminderManager.ProcessRefreshedScheduleItems() item's reminder is in the future");
                        HideScheduleItem(item);
                    }
                }
                else
                {
                    if (item.HasReminder && item.Folder.ExcludeFromReminders)
                    {
                        Logger?.Invoke("Reminders - ReminderManager.ProcessRefreshedScheduleItems() item has reminder but folder " + item.Folder.DisplayPath + " is excluded from reminders");
                    }
                    else
                    {
                        Logger?.Invoke("Reminders - ReminderManager.ProcessRefreshedScheduleItems() item does not have reminder");
                    }
                    HideScheduleItem(item);
                }
            }

            if (e.PropertyNames.Contains("nextReminder") ||
                e.PropertyNames.Contains("folder"))
            {
                IScheduleObject? currentNextReminder = null;
                if (acc != null)
                {
                    nextReminderForAccount.TryGetValue(acc, out currentNextReminder);
                }

                // If the current next reminder is in this batch and its folder is now excluded, it
                // is dropped so that a later item can take its place.
                if (e.Items.Where(item => item.Folder.ExcludeFromReminders).Any(item => item == currentNextReminder))
                {
                    currentNextReminder = null;
                }

                TItem? soonestItem = null;
                // Only future reminders count here; items whose NextReminderLocal is
                // DateTime.MaxValue are skipped.
                foreach (var item in soronDelovodaEventItems.Where(item =>
                    item.HasReminder &&
                    !item.Folder.ExcludeFromReminders &&
                    item.NextReminderLocal != DateTime.MaxValue &&
                    item.NextReminderLocal > DateTime.Now))
                {
                    if (soonestItem == null || item.NextReminderLocal < soonestItem.NextReminderLocal)
                    {
                        soonestItem = item;
                    }
                }

                Logger?.Invoke("Reminders - ReminderManager.ProcessRefreshedScheduleItems soonestItem: " + GetScheduleObjectInfo(soonestItem));

                // Example: with a current next reminder at 10:00, a soonest batch item at 09:30 is
                // passed on, while one at 11:00 leaves 10:00 in place. In both cases
                // SetNextReminder re-arms the timer.
                if (soonestItem != null && (currentNextReminder == null || soonestItem.NextReminderLocal < currentNextReminder.NextReminderLocal))
                {
                    Logger?.Invoke("Reminders - ReminderManager.ProcessRefreshedScheduleItems soonestItem reminder is before currentNextReminder");
                    currentNextReminder = soonestItem;
                }
                else
                {
                    Logger?.Invoke("Reminders - ReminderManager.ProcessRefreshedScheduleItems soonestItem reminder is NOT before currentNextReminder");
                }

                SetNextReminder(acc, currentNextReminder);
            }
        }
        Logger?.Invoke("Reminders - ReminderManager.ProcessRefreshedScheduleItems() END");
    }

    /// <summary>
    /// Hides each removed item. When the account's next reminder is among the removed items, a new
    /// next reminder is queried, starting from the removed item's reminder time.
    /// </summary>
    public void ProcessRemovedScheduleItems<TItem>(object sender, ItemEventArgs<TItem> e) where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
    {
        Logger?.Invoke($"Reminders - ReminderManager.ProcessRemovedScheduleItems(count: {e.Items.Count}) START");
        var acc = e.Items.Select(i => i.Folder.Account).FirstOrDefault();
        using (scheduleLock.EnterScope())
        {
            foreach (var item in e.Items)
            {
                Logger?.Invoke("Reminders - ReminderManager.ProcessRemovedScheduleItems() item " + GetScheduleObjectInfo(item));
                HideScheduleItem(item);
            }
            IScheduleObject? currentNextReminderItem = null;
            if (acc != null)
            {
                nextReminderForAccount.TryGetValue(acc, out currentNextReminderItem);
            }
            if (currentNextReminderItem is TItem currentNextReminderTypedItem &&
                e.Items.Contains(currentNextReminderTypedItem))
            {
                Logger?.Invoke("Reminders - ReminderManager.ProcessRemovedScheduleItems currentNextReminderItem removed");
                LoadNextReminder(acc!, acc!.FolderCache.AllItemFolder, currentNextReminderTypedItem.NextReminderLocal);
            }
        }
        Logger?.Invoke("Reminders - ReminderManager.ProcessRemovedScheduleItems() END");
    }

    /// <summary>
    /// Shows new items whose reminder is already due, and lets the soonest future one replace the
    /// account's next reminder when it comes earlier. Items without a reminder or in excluded
    /// folders are ignored.
    /// </summary>
    public void ProcessNewScheduleItems<TItem> (object sender, ItemEventArgs<TItem> e) where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
    {
        Logger?.Invoke($"Reminders - ReminderManager.ProcessNewScheduleItems(count: {e.Items.Count}) START");
        var events = e.Items.Where(i => i.NextReminderLocal.Ticks <= DateTime.MaxValue.Ticks);
        // soronDelovodaEventItems is a deferred query; it is enumerated twice below, both times
        // inside the lock.
        var soronDelovodaEventItems = events.Where(item => item.HasReminder && !item.Folder.ExcludeFromReminders);
        var acc = events.Select(i => i.Folder.Account).FirstOrDefault();

        using (scheduleLock.EnterScope())
        {
            foreach (var item in soronDelovodaEventItems)
            {
                Logger?.Invoke("Reminders - ReminderManager.ProcessNewScheduleItems() item " + GetScheduleObjectInfo(item));
                if (item.NextReminderLocal < DateTime.Now)
                {
                    Logger?.Invoke("Reminders - ReminderManager.ProcessNewScheduleItems() item's reminder is in the past");
                    ShowScheduleItem(item);
                }
            }

            // Example: new items due at 09:00 and 08:30, both still in the future, with a current
            // next reminder of 10:00, make 08:30 the account's next reminder.
            TItem? soonestItem = null;
            foreach (var item in soronDelovodaEventItems.Where(item => item.NextReminderLocal > DateTime.Now))
            {
                if (soonestItem == null || item.NextReminderLocal < soonestItem.NextReminderLocal)
                {
                    soonestItem = item;
                }
            }

            Logger?.Invoke("Reminders - ReminderManager.ProcessNewScheduleItems soonestItem: " + GetScheduleObjectInfo(soonestItem));

            IScheduleObject? currentNextReminderItem = null;
            if (acc != null)
            {
                nextReminderForAccount.TryGetValue(acc, out currentNextReminderItem);
            }
            if (soonestItem != null && (currentNextReminderItem == null || soonestItem.NextReminderLocal < currentNextReminderItem.NextReminderLocal))
            {
                Logger?.Invoke("Reminders - ReminderManager.ProcessNewScheduleItems soonestItem reminder is before currentNextReminder");
                SetNextReminder(acc, soonestItem);
            }
            else
            {
                Logger?.Invoke("Reminders - ReminderManager.ProcessNewScheduleItems soonestItem reminder is NOT before currentNextReminder");
            }
        }
        Logger?.Invoke("Reminders - ReminderManager.ProcessNewScheduleItems() END");
    }

    /// <summary>
    /// Fires for nextReminder. A capped (overflow) fire only re-arms. Otherwise it first starts
    /// postponing for an offline account, shows the item unless its folder is excluded, and loads
    /// the next reminder from this one's time with this item's Oid excluded. Exceptions are logged
    /// and rethrown.
    /// </summary>
    protected void ScheduleTimerTrigger(object? sender, EventArgs e)
    {
        if (IsShuttingDown) return;
        Logger?.Invoke("Reminders - ReminderManager.ScheduleTimerTrigger START");
        try
        {
            using (scheduleLock.EnterScope())
            {
                Logger?.Invoke("Reminders - ReminderManager.ScheduleTimerTrigger nextReminder = " + GetScheduleObjectInfo(nextReminder));
                timerScheduleReminder.Enabled = false;
                if (nextReminder == null || nextReminderAccount == null)
                {
                    Logger?.Invoke("Reminders - ReminderManager.ScheduleTimerTrigger ERROR nextReminder is null");
                    return;
                }
                else if (overflowScheduleReminder)
                {
                    SetNextReminder(nextReminderAccount, nextReminder);
                    return;
                }

                if (nextReminderAccount == null)
                {
                    Logger?.Invoke("Reminders - ReminderManager.ScheduleTimerTrigger ERROR nextReminderAccount is null");
                    return;
                }

                // Runs before ShowScheduleItem, so when postponing starts here this item goes into
                // the parked set instead of the window.
                StartPostponingRemindersForOfflineAccount(nextReminderAccount);

                ulong scheduleOid = 0;
                if (nextReminder is RenriVel.Storage.Application.Task.TaskItem taskItem)
                {
                    if (!taskItem.Folder.ExcludeFromReminders)
                    {
                        ShowScheduleItem(taskItem);
                        scheduleOid = taskItem.DataObject.Oid;
                    }
                    else
                    {
                        Logger?.Invoke("Reminders - ReminderManager.ScheduleTimerTrigger taskItem is excluded from reminders");
                    }
                }
                else if (nextReminder is RenriVel.Storage.Application.Event.EventItem eventItem)
                {
                    if (!eventItem.Folder.ExcludeFromReminders)
                    {
                        ShowScheduleItem(eventItem);
                        scheduleOid = eventItem.DataObject.Oid;
                    }
                    else
                    {
                        Logger?.Invoke("Reminders - ReminderManager.ScheduleTimerTrigger eventItem is excluded from reminders");
                    }
                }
                else
                {
                    Logger?.Invoke($"Reminders - ReminderManager.ScheduleTimerTrigger ERROR nextReminder is not a TaskItem or EventItem, type: {nextReminder.GetType()}");
                    // Other IScheduleObject types are still shown; their Oid stays 0, so nothing
                    // extra is excluded in the reload below.
                    ShowScheduleItem(nextReminder);
                }

                // Searching from this reminder's own time, with its Oid and every shown or parked
                // Oid excluded, finds the following reminder without returning this one again.
                var nextReminderTime = nextReminder.NextReminderLocal;

                LoadNextReminder(nextReminderAccount, nextReminderAccount.FolderCache.AllItemFolder, nextReminderTime, scheduleOid);
            }
        }
        catch (Exception ex)
        {
            Logger?.Invoke($"Reminders - ReminderManager.ScheduleTimerTrigger Exception: {ex}");
            throw;
        }
        finally
        {
            Logger?.Invoke("Reminders - ReminderManager.ScheduleTimerTrigger END");
        }
    }

    /// <summary>
    /// Records reminder as the account's next reminder and re-arms timerScheduleReminder for the
    /// earliest reminder across accounts. If this account held the global next reminder, all
    /// entries are rescanned, since the new value may be later or null; otherwise the new value
    /// replaces the global one only when it is earlier. Example: A at 10:00 (global) and B at
    /// 11:00; setting A to 12:00 rescans and picks B at 11:00, while setting B to 09:00 makes B
    /// global directly.
    /// </summary>
    private void SetNextReminder(IAccountWithFolder account, IScheduleObject? reminder, [CallerMemberName] string? callerMethod = default)
    {
        Logger?.Invoke($"Reminders - ReminderManager.SetNextReminder(account:'{account.Configuration.AccountName}', reminder:{GetScheduleObjectInfo(reminder)}) from {callerMethod}");
        using (scheduleLock.EnterScope())
        {

            timerScheduleReminder.Enabled = false;

            if (nextReminderForAccount.TryGetValue(account, out var currentNextReminderForAccount) && nextReminder == currentNextReminderForAccount)
            {
                Logger?.Invoke("Reminders - ReminderManager.SetNextReminder currentNextReminderForAccount == nextReminder - resetting nextReminder");
                nextReminder = null;
                nextReminderAccount = null;
            }

            nextReminderForAccount[account] = reminder;

            // A null reminder, or no global reminder left after the reset above, forces a full
            // scan of all accounts.
            if (reminder == null || nextReminder == null)
            {
                Logger?.Invoke("Reminders - ReminderManager.SetNextReminder finding nextReminder from nextReminderForAccount");
                nextReminder = null;
                foreach (var nextReminderPair in nextReminderForAccount.Where(r => r.Value != null).Cast<KeyValuePair<IAccountWithFolder, IScheduleObject>>())
                {
                    Logger?.Invoke("Reminders - ReminderManager.SetNextReminder nextReminderPair '" + nextReminderPair.Key.Configuration.AccountName + "' " + GetScheduleObjectInfo(nextReminderPair.Value));
                    if (nextReminder == null || nextReminder.NextReminderLocal > nextReminderPair.Value.NextReminderLocal)
                    {
                        Logger?.Invoke("Reminders - ReminderManager.SetNextReminder setting nextReminder");
                        nextReminder = nextReminderPair.Value;
                        nextReminderAccount = nextReminderPair.Key;
                    }
                }
            }
            else if (reminder.NextReminderLocal < nextReminder.NextReminderLocal)
            {
                Logger?.Invoke("Reminders - ReminderManager.SetNextReminder reminder before nextReminder, changing nextReminder");
                nextReminder = reminder;
                nextReminderAccount = account;
            }

            if (nextReminder != null)
            {
                // A due time already in the past gives a negative span, which Math.Max turns into
                // 1 ms, so the timer fires almost at once.
                var timeSpan = (nextReminder.NextReminderLocal - DateTime.Now);
                overflowScheduleReminder = timeSpan.TotalMilliseconds >= Int32.MaxValue;
                timerScheduleReminder.Interval = Convert.ToInt32(Math.Max(1, Math.Min(timeSpan.TotalMilliseconds, (Int32.MaxValue - 1))));
                Logger?.Invoke($"Reminders - ReminderManager.SetNextReminder timer.Interval = {timerScheduleReminder.Interval}");
                timerScheduleReminder.Enabled = true;

                // Subclass hook, called each time the timer is armed, with the item it is armed
                // for.
                NextReminderWasSet(nextReminder);
            }
            Logger?.Invoke("Reminders - ReminderManager.SetNextReminder nextReminder = " + GetScheduleObjectInfo(nextReminder));
        }
    }

    /// <summary>
    /// Re-arms the schedule, snooze and reply-watch mail timers from their current next items,
    /// measured from now. An item due within one second, or already overdue, has its handler run
    /// directly on this thread instead. The send-later and replied-cleanup timers are not touched.
    /// </summary>
    public void ResetTimers()
    {
        Logger?.Invoke("Reminders - ReminderManager.ResetTimers() START");

        // Schedule items
        using (scheduleLock.EnterScope())
        {
            timerScheduleReminder.Enabled = false;
            if (nextReminder != null)
            {
                var timeSpan = nextReminder.NextReminderLocal - DateTime.Now;
                if (timeSpan > TimeSpan.FromSeconds(1))
                {
                    overflowScheduleReminder = timeSpan.TotalMilliseconds >= Int32.MaxValue;
                    timerScheduleReminder.Interval = Convert.ToInt32(Math.Max(1, Math.Min(timeSpan.TotalMilliseconds, (Int32.MaxValue - 1))));
                    Logger?.Invoke($"Reminders - ReminderManager.ResetTimers timerScheduleReminder.Interval = {timerScheduleReminder.Interval}");
                    timerScheduleReminder.Enabled = true;
                }
                else
                {
                    Logger?.Invoke($"Reminders - ReminderManager.ResetTimers nextReminder is overdue {nextReminder.NextReminderLocal}");
                    // This runs with scheduleLock held; ScheduleTimerTrigger enters it again on
                    // the same thread.
                    ScheduleTimerTrigger(timerScheduleReminder, EventArgs.Empty);
                }
            }
            else
            {
                Logger?.Invoke("Reminders - ReminderManager.ResetTimers nextReminder is null");
            }
        }

        // Snooze items
        using (snoozeLock.EnterScope())
        {
            timerSnooze.Enabled = false;
            if (nextSnoozeItem != null)
            {
                var timeSpan = (nextSnoozeItem.ShowAfterDate.ToLocalTime() - DateTime.Now);
                if (timeSpan > TimeSpan.FromSeconds(1))
                {
                    overflowSnooze = timeSpan.TotalMilliseconds >= Int32.MaxValue;
                    timerSnooze.Interval = Convert.ToInt32(Math.Max(1, Math.Min(timeSpan.TotalMilliseconds, (Int32.MaxValue - 1))));
                    Logger?.Invoke($"Reminders - ReminderManager.ResetTimers timerSnooze.Interval = {timerSnooze.Interval}");
                    timerSnooze.Enabled = true;
                }
                else
                {
                    Logger?.Invoke($"Reminders - ReminderManager.ResetTimers nextSnoozeItem is overdue {nextSnoozeItem.ShowAfterDate.ToLocalTime()}");
                    TimerSnoozeTrigger(timerSnooze, EventArgs.Empty);
                }
            }
            else
            {
                Logger?.Invoke("Reminders - ReminderManager.ResetTimers nextSnoozeItem is null");
            }
        }

        // Reply notification mail items
        using (watchForReplyLock.EnterScope())
        {
            timerMail.Enabled = false;
            if (nextMailReminder != null)
            {
                // A mail reminder without NotifyWhenNotReplied leaves timerMail off.
                if (nextMailReminder.NotifyWhenNotReplied.HasValue)
                {
                    var timeSpan = (nextMailReminder.NotifyWhenNotReplied.Value.ToLocalTime() - DateTime.Now);
                    if (timeSpan > TimeSpan.FromSeconds(1))
                    {
                        overflowMailReminder = timeSpan.TotalMilliseconds >= Int32.MaxValue;
                        timerMail.Interval = Convert.ToInt32(Math.Max(1, Math.Min(timeSpan.TotalMilliseconds, (Int32.MaxValue - 1))));
                        Logger?.Invoke($"Reminders - ReminderManager.ResetTimers nextMailReminder.Interval = {timerMail.Interval}");
                        timerMail.Enabled = true;
                    }
                    else
                    {
                        Logger?.Invoke($"Reminders - ReminderManager.ResetTimers nextMailReminder is overdue {nextMailReminder.NotifyWhenNotReplied.Value.ToLocalTime()}");
                        // TimerMailTrigger takes watchForReplyLock again on this thread, which the
                        // Lock allows.
                        TimerMailTrigger(timerMail, EventArgs.Empty);
                    }
                }
            }
            else
            {
                Logger?.Invoke("Reminders - ReminderManager.ResetTimers nextMailReminder is null");
            }
        }
        Logger?.Invoke("Reminders - ReminderManager.ResetTimers() END");
    }

    /// <summary>
    /// Empty by default; subclasses can react to the item the schedule timer was just armed for.
    /// </summary>
    protected virtual void NextReminderWasSet(IScheduleObject nextReminder)
    {
    }

    /// <summary>
    /// Finds the account's earliest reminder from lastNextReminderLocal onward and passes it, or
    /// null, to SetNextReminder. Four queries run: events and not-completed tasks, each split into
    /// floating and non-floating, all outside excluded folders. Each query returns its first item
    /// by reminder time, and the four results are merged and sorted. Shown and parked items are
    /// excluded by Oid so that they are not scheduled again.
    /// </summary>
    private void LoadNextReminder(IAccountWithFolder account, RenriVel.Storage.Application.Folder allItems, DateTime lastNextReminderLocal, ulong excludeOid = 0)
    {
        using (scheduleLock.EnterScope())
        {
            Logger?.Invoke($"Reminders - ReminderManager.LoadNextReminder(account:{account.Configuration.AccountName}, lastNextReminderLocal:{lastNextReminderLocal}");
            var floatingQuery = new NextReminderQuery(lastNextReminderLocal, DateTime.MaxValue.AddTicks(-1));
            var nonFloatingQuery = new NextReminderQuery(lastNextReminderLocal.ToUniversalTime(), DateTime.MaxValue.AddTicks(-1));

            var ignoredEventOids = GetShownAndPostponedReminderEventsOids(account).ToList();

            // excludeOid, when nonzero, is added to the list used by the two event queries.
            if (excludeOid > 0 && !ignoredEventOids.Contains(excludeOid))
            {
                ignoredEventOids.Add(excludeOid);
            }
            Logger?.Invoke("Reminders - ReminderManager.LoadNextReminder shown reminder oids:" + ignoredEventOids.Aggregate("", (t, o) => $"{t} {o}"));
            QueryCondition? ignoreOidsEvents = ignoredEventOids.Count > 0 ? new NotQuery(new OidQuery(ignoredEventOids)) : null;

            var events = allItems.CreateFilteredFolder(BooleanQuery.MatchAll(floatingStart, excludeFromReminders, floatingQuery, ignoreOidsEvents), false);
            var nonFloatingEvents = allItems.CreateFilteredFolder(BooleanQuery.MatchAll(nonFloatingStart, excludeFromReminders, nonFloatingQuery, ignoreOidsEvents), false);

            var ignoredTaskOids = GetShownAndPostponedReminderTasksOids(account).ToList();
            QueryCondition? ignoreOidsTasks = ignoredTaskOids.Count > 0 ? new NotQuery(new OidQuery(ignoredTaskOids)) : null;

            var tasks = allItems.CreateFilteredFolder(BooleanQuery.MatchAll(notCompleted, floatingStart, excludeFromReminders, floatingQuery, ignoreOidsTasks), false);
            var nonFloatingTasks = allItems.CreateFilteredFolder(BooleanQuery.MatchAll(notCompleted, nonFloatingStart, excludeFromReminders, nonFloatingQuery, ignoreOidsTasks), false);

            var list = events.EventItems.OrderByAndLimit(order, 1)
                .Cast<IScheduleObject>()
                .Union(nonFloatingEvents.EventItems.OrderByAndLimit(order, 1))
                .Union(tasks.TaskItems.OrderByAndLimit(order, 1))
                .Union(nonFloatingTasks.TaskItems.OrderByAndLimit(order, 1))
                .OrderBy(item => item.NextReminderLocal)
                .ToList();

            if (list.Count > 0)
            {
                Logger?.Invoke($"Reminders - ReminderManager.LoadNextReminder list upcoming {list.Count} items:" + list.Aggregate("", (t, r) => $"{t} '{r.NextReminderLocal}'-'{r.Summary}' Oid {GetTypedItemOid(r)}"));
            }
            else
            {
                Logger?.Invoke("Reminders - ReminderManager.LoadNextReminder no upcoming items");
            }

            if (list.Count > 0)
            {
                SetNextReminder(account, list[0]);
            }
            else
            {
                SetNextReminder(account, null);
            }
        }
    }

    /// <summary>
    /// Initial load for an account. It shows every event and not-completed task whose reminder is
    /// already past, hides the rest of that list, then looks for the next reminder starting at the
    /// latest past reminder, or at now when none is past. The timer is disabled first and is
    /// re-armed by SetNextReminder through LoadNextReminder.
    /// </summary>
    protected void LoadReminders(IAccountWithFolder account, RenriVel.Storage.Application.Folder allItems)
    {
        using (scheduleLock.EnterScope())
        {
            Logger?.Invoke($"Reminders - ReminderManager.LoadReminders(account:{account.Configuration.AccountName}");
            timerScheduleReminder.Enabled = false;

            var now = DateTime.Now;

            var floatingPastQuery = new NextReminderQuery(DateTime.MinValue.AddTicks(1), now);
            var nonFloatingPastQuery = new NextReminderQuery(DateTime.MinValue.AddTicks(1), now.ToUniversalTime());
            var events = allItems.CreateFilteredFolder(BooleanQuery.MatchAll(floatingStart, excludeFromReminders, floatingPastQuery), false);
            var nonFloatingEvents = allItems.CreateFilteredFolder(BooleanQuery.MatchAll(nonFloatingStart, excludeFromReminders, nonFloatingPastQuery), false);

            var list = events.EventItems.Cast<IScheduleObject>()
                .Union(nonFloatingEvents.EventItems)
                .Union(events.CreateFilteredFolder(notCompleted, false).TaskItems)
                .Union(nonFloatingEvents.CreateFilteredFolder(notCompleted, false).TaskItems)
                .OrderBy(item => item.NextReminderLocal)
                .ToList();

            foreach (var item in list)
            {
                if (item.HasReminder)
                {
                    if (item.NextReminderLocal < DateTime.Now)
                    {
                        ShowScheduleItem(item);
                    }
                    else
                    {
                        HideScheduleItem(item);
                    }
                }
                else
                {
                    HideScheduleItem(item);
                }
            }

            DateTime lastNextReminderLocal;
            if (list.Count > 0)
            {
                // Example: past reminders at 08:00 and 09:15 make the search for the next reminder
                // start at 09:15.
                lastNextReminderLocal = list.Last().NextReminderLocal;
            }
            else
            {
                lastNextReminderLocal = now;
            }
            LoadNextReminder(account, allItems, lastNextReminderLocal);
        }
    }

    /// <summary>
    /// By default an item is shown only when it is not already in shownReminders; subclasses may
    /// add conditions.
    /// </summary>
    protected virtual bool ShouldShowScheduleItem(IScheduleObject item)
    {
        return !shownReminders.Contains(item);
    }

    /// <summary>
    /// Entry point for every schedule reminder. An item whose account's root mail account is parked
    /// goes into that set. Otherwise, if it is not already shown, it is marked shown and either
    /// queued for the group timer or shown and notified at once, unless past reminders are
    /// dismissed and this one is past. A past item dropped this way still stays in shownReminders.
    /// </summary>
    protected void ShowScheduleItem(IScheduleObject item)
    {
        Logger?.Invoke("Reminders - ReminderManager.ShowItem(item:" + GetScheduleObjectInfo(item));
        // Ghost events and tasks are neither shown nor parked.
        if (item is EventItem { IsGhost: true } || item is TaskItem { IsGhost: true })
        {
            return;
        }

        using (scheduleLock.EnterScope())
        {
            if (disposing) return;
            var account = (item as EventItem)?.Folder.Account ??
                (item as TaskItem)?.Folder.Account;
            if ((account != null ? AccountUtils.GetRootAccount(account) : null) is MailAccount mailAccount &&
                postponedReminders.TryGetValue(mailAccount.Configuration.ConfigurationUID, out var pendingList))
            {
                Logger?.Invoke($"Reminders - ReminderManager.ShowItem(item:{GetScheduleObjectInfo(item)} for account {mailAccount.Configuration.AccountName} postponed");
                pendingList.Add(item);
            }
            else if (ShouldShowScheduleItem(item))
            {
                shownReminders.Add(item);
                if (GroupScheduleReminders)
                {
                    lock (groupedReminders)
                    {
                        groupedReminders.Add(item);
                        // Each added item restarts the one-shot timer at 2 seconds times the group
                        // size, so a burst waits longer: the first item sets 2 s, and the third
                        // sets 6 s from its own arrival.
                        scheduleGroupTimer.Change(2000 * groupedReminders.Count, -1);
                    }
                }
                else if (!ReminderDismissPastReminders || !IsPastReminder(item, out _))
                {
                    ShowItemInReminderWindow(item);
                    SendNotification(ReminderItem.CreateFromScheduleObject(item, FormatAllDayDateTime, FormatScheduleDateTime), AccountUtils.GetBindingAccount<MailAccount>((item as IItemWithFolder)?.Folder.Account));
                }
                else
                {
                    Logger?.Invoke("Reminders - ReminderManager.ShowItem(item:" + GetScheduleObjectInfo(item) + " past reminder, ignored");
                }
            }
        }
    }

    /// <summary>
    /// Removes the item from shownReminders and returns true only if it was there, so only shown
    /// items go on to the window.
    /// </summary>
    protected virtual bool ShouldHideScheduleItem(IScheduleObject item)
    {
        return shownReminders.Remove(item);
    }

    /// <summary>
    /// Removes the item from any parked set, and when it was shown also from the pending group and
    /// the reminder window. An item that was never shown only leaves the parked set.
    /// </summary>
    public void HideScheduleItem(IScheduleObject item)
    {
        using (scheduleLock.EnterScope())
        {

            var account = (item as EventItem)?.Folder.Account ??
                (item as TaskItem)?.Folder.Account;
            if ((account != null ? AccountUtils.GetRootAccount(account) : null) is MailAccount mailAccount &&
                mailAccount != accountManager.FallbackMailAccount &&
                postponedReminders.TryGetValue(mailAccount.Configuration.ConfigurationUID, out var pendingList))
            {
                pendingList.Remove(item);
            }

            Logger?.Invoke("Reminders - ReminderManager.HideItem(item:" + GetScheduleObjectInfo(item));

            if (ShouldHideScheduleItem(item))
            {
                lock (groupedReminders)
                {
                    groupedReminders.Remove(item);
                }
                HideItemInReminderWindow(item);
            }
        }
    }

    /// <summary>
    /// Runs on a pool thread once the grouping delay ends. Every pending item is shown in the
    /// window and notified, after past events are split off when ReminderDismissPastReminders is
    /// set. The pending list is cleared under both locks, and past items are hidden and dismissed
    /// after the locks are released.
    /// </summary>
    private void TimerScheduleGroupTrigger(object? state)
    {
        if (IsShuttingDown) return;
        List<IScheduleObject>? pastItems = null;
        using (scheduleLock.EnterScope())
        {
            lock (groupedReminders)
            {
                // When past reminders are not dismissed, this is the pending list itself; it is
                // cleared only after every item has been shown and notified.
                var remindersToShow = groupedReminders;
                if (ReminderDismissPastReminders)
                {
                    remindersToShow = new List<IScheduleObject>(groupedReminders.Count);
                    pastItems = new List<IScheduleObject>(groupedReminders.Count);
                    foreach (var item in groupedReminders)
                    {
                        if (IsPastReminder(item, out var recurring))
                        {
                            if (!recurring)
                            {
                                Logger?.Invoke("Reminders - ReminderManager.TimerScheduleGroupTrigger dismissed non recurring item(item:" + GetScheduleObjectInfo(item));
                                pastItems.Add(item);
                            }
                            else
                            {
                                // remindedStartLocal is computed only for the log line; both
                                // branches dismiss the item the same way.
                                var remindedStartLocal = item.StartTimeZone.ConvertTimeToLocalTimeZone(item.RemindedStart);
                                Logger?.Invoke($"Reminders - ReminderManager.TimerScheduleGroupTrigger dismissed recurring item (item:{GetScheduleObjectInfo(item)}, remindedStartLocal {remindedStartLocal}");
                                pastItems.Add(item);
                            }
                        }
                        else
                        {
                            remindersToShow.Add(item);
                        }
                    }
                }

                foreach (var item in remindersToShow)
                {
                    ShowItemInReminderWindow(item);
                }

                // Example: five pending items get one group notification sent with no account; two
                // items get two notifications, each bound to its item's mail account.
                if (remindersToShow.Count > MAX_SINGLE_REMINDERS)
                {
                    SendNotification(ReminderItem.CreateGroupFromScheduleObjects([.. remindersToShow]), null);
                }
                else
                {
                    foreach (var item in remindersToShow)
                    {
                        SendNotification(ReminderItem.CreateFromScheduleObject(item, FormatAllDayDateTime, FormatScheduleDateTime), AccountUtils.GetBindingAccount<MailAccount>((item as IItemWithFolder)?.Folder.Account));
                    }
                }
                groupedReminders.Clear();
            }
        }

        if (pastItems != null)
        {
            // HideScheduleItem removes the item from shownReminders and the window. An
            // OperationException from DismissReminder is ignored, so the remaining items are still
            // dismissed.
            foreach (var item in pastItems)
            {
                HideScheduleItem(item);
                try
                {
                    item.DismissReminder();
                }
                catch (OperationException)
                {
                }
            }
        }
    }

    /// <summary>
    /// Only events can be past; tasks and other types return false. A non-recurring event is past
    /// one minute after EndLocal, and an EndLocal of DateTime.MinValue never counts. A recurring
    /// event uses the reminded occurrence's start, converted to local time, plus the recurrence
    /// duration. Both cases need HasReminder, and any exception yields false. Example: an
    /// occurrence reminded for 14:00 with a 30-minute duration is past after 14:31.
    /// </summary>
    private bool IsPastReminder(IScheduleObject item, out bool recurring)
    {
        recurring = false;
        try
        {
            if (item is EventItem)
            {
                if (item.Type != RenriVel.Schedule.Recurrence.RecurringItemType.Recurring)
                {
                    if (item.EndLocal != DateTime.MinValue && item.EndLocal.AddMinutes(1) < DateTime.Now && item.HasReminder)
                    {
                        return true;
                    }
                }
                else
                {
                    var endTime = item.StartTimeZone.ConvertTimeToLocalTimeZone(item.RemindedStart) + item.Recurrence.RecurrenceDuration;
                    if (endTime.AddMinutes(1) < DateTime.Now && item.HasReminder)
                    {
                        recurring = true;
                        return true;
                    }
                }
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Resumes every parked account. Each key is removed before its items are replayed through
    /// ShowScheduleItem, so they are shown rather than parked again.
    /// </summary>
    public void StopPostponingReminders()
    {
        using (scheduleLock.EnterScope())
        {
            Logger?.Invoke($"Reminders - ReminderManager.StopPostponingReminders() - {postponedReminders.Sum(kvp => kvp.Value.Count)} pending");
            // The keys are copied because entries are removed inside the loop.
            foreach (var accountUID in postponedReminders.Keys.ToList())
            {
                if (postponedReminders.Remove(accountUID, out var postponedItems))
                {
                    foreach (var postponedItem in postponedItems)
                    {
                        ShowScheduleItem(postponedItem);
                    }
                }
                else
                {
                    Logger?.Invoke("Reminders - ReminderManager.StopPostponingReminders() ERROR failed to remove postponed reminders for account " + accountUID);
                }
            }
            postponedReminders.Clear();
        }
    }

    /// <summary>
    /// Resumes a single account. Accounts whose root is not a mail account, or is the fallback
    /// account, are ignored, and an account with no parked set does nothing.
    /// </summary>
    public void StopPostponingReminders(IAccount account)
    {
        if ((account != null ? AccountUtils.GetRootAccount(account) : null) is not MailAccount mailAccount || mailAccount == accountManager.FallbackMailAccount)
        {
            return;
        }
        using (scheduleLock.EnterScope())
        {
            Logger?.Invoke($"Reminders - ReminderManager.StopPostponingReminders(account: {mailAccount.Configuration.AccountName}) - {postponedReminders.GetValueOrDefault(mailAccount.Configuration.ConfigurationUID)?.Count ?? 0} pending");
            if (postponedReminders.Remove(mailAccount.Configuration.ConfigurationUID, out var postponedItems))
            {
                foreach (var postponedItem in postponedItems)
                {
                    ShowScheduleItem(postponedItem);
                }
            }
        }
    }

    /// <summary>
    /// Oids of this account's shown events, as a list snapshot; subclasses may report a different
    /// set.
    /// </summary>
    protected virtual IEnumerable<ulong> GetShownEventsOids(IAccountWithFolder account) => shownReminders
                        .OfType<EventItem>()
                        .Where(e => e.Account == account)
                        .Select(e => e.DataObject.Oid).ToList();

    protected virtual IEnumerable<ulong> GetShownTasksOids(IAccountWithFolder account) => shownReminders
                        .OfType<TaskItem>()
                        .Where(t => t.Account == account)
                        .Select(t => t.DataObject.Oid).ToList();

    /// <summary>
    /// Lazy iterator that yields the account's shown event Oids, then its parked ones. An
    /// overridden occurrence maps to its parent item, so the parent's Oid is the one excluded. The
    /// caller in LoadNextReminder materializes it with ToList while holding scheduleLock.
    /// </summary>
    private IEnumerable<ulong> GetShownAndPostponedReminderEventsOids(IAccountWithFolder account)
    {
        foreach (var oid in GetShownEventsOids(account))
        {
            yield return oid;
        }

        if (AccountUtils.GetRootAccount(account) is MailAccount mailAccount &&
            postponedReminders.TryGetValue(mailAccount.Configuration.ConfigurationUID, out var postponedList))
        {
            foreach (var postponedScheduleItem in postponedList.ToList())
            {
                if ((postponedScheduleItem.Type == RenriVel.Schedule.Recurrence.RecurringItemType.Overridden ? postponedScheduleItem.ParentItem : postponedScheduleItem)
                    is EventItem postponedEventItem && postponedEventItem.Account == account)
                {
                    yield return postponedEventItem.DataObject.Oid;
                }
            }
        }
    }

    private IEnumerable<ulong> GetShownAndPostponedReminderTasksOids(IAccountWithFolder account)
    {
        foreach (var oid in GetShownTasksOids(account))
        {
            yield return oid;
        }

        if (AccountUtils.GetRootAccount(account) is MailAccount mailAccount &&
            postponedReminders.TryGetValue(mailAccount.Configuration.ConfigurationUID, out var postponedList))
        {
            foreach (var postponedScheduleItem in postponedList.ToList())
            {
                if ((postponedScheduleItem.Type == RenriVel.Schedule.Recurrence.RecurringItemType.Overridden ? postponedScheduleItem.ParentItem : postponedScheduleItem)
                    is TaskItem postponedTaskItem && postponedTaskItem.Account == account)
                {
                    yield return postponedTaskItem.DataObject.Oid;
                }
            }
        }
    }

    /// <summary>
    /// Shared handler for removed and refreshed mail, with the account taken from the first item.
    /// It reloads reply-watch reminders when any item carries NotifyWhenNotReplied or the SendAfter
    /// flag. Snoozes are reloaded on a showAfterDate change, or for removals when any item's
    /// ShowAfterDate is later than its ReceivedDate. Send-later is recomputed when any item is
    /// still scheduled to send.
    /// </summary>
    private void mailReminder_RemoveChangeItems(object? sender, ItemEventArgs<MailItem> e)
    {
        if (disposing) return;
        if (e.Items.Any(mi => mi.NotifyWhenNotReplied.HasValue || mi.Flags.HasFlag(MailFlags.SendAfter)))
        {
            LoadMailReminders(e.Items.First().Folder.Account);
        }

        if (e is ItemPropertyChangedEventArgs<MailItem> pce)
        {
            if (pce.PropertyNames.Contains("showAfterDate"))
            {
                LoadSnoozeReminders(e.Items.First().Folder.Account);
            }
        }
        else if (e.Items.Any(mi => mi.ShowAfterDate > mi.ReceivedDate))
        {
            LoadSnoozeReminders(e.Items.First().Folder.Account);
        }

        if (e.Items.Any(m => m.Flags.HasFlag(MailFlags.SendAfter) && m.SendAfter >= DateTime.UtcNow))
        {
            RecalculateSendLaterTime();
        }
    }

    /// <summary>
    /// For new mail, a NotifyWhenNotReplied on any item reloads reply-watch reminders; otherwise a
    /// NotifyWhenReplied only shows the reply-notification folder. Likewise, a ShowAfterDate later
    /// than ReceivedDate reloads snoozes; otherwise any snoozed item only shows the snoozed folder.
    /// </summary>
    private void mailReminder_NewItems(object? sender, ItemEventArgs<MailItem> e)
    {
        if (e.Items.Any(mi => mi.NotifyWhenNotReplied.HasValue))
        {
            LoadMailReminders(e.Items.First().Folder.Account);
        }
        else if (e.Items.Any(mi => mi.NotifyWhenReplied.HasValue))
        {
            ShowHideSpecialFolder(SpecialFolderType.ReplyNotification, true);
        }

        if (e.Items.Any(mi => mi.ShowAfterDate > mi.ReceivedDate))
        {
            LoadSnoozeReminders(e.Items.First().Folder.Account);
        }
        else if (e.Items.Any(mi => mi.IsSnoozed))
        {
            ShowHideSpecialFolder(SpecialFolderType.Snoozed, true);
        }

        if (e.Items.Any(m => m.Flags.HasFlag(MailFlags.SendAfter) && m.SendAfter >= DateTime.UtcNow))
        {
            RecalculateSendLaterTime();
        }
    }

    /// <summary>
    /// Arms timerSendLater for the earliest outbox mail whose SendAfter lies in the range from the
    /// reference time to DateTime.MaxValue, sorted by send-after date, and leaves the timer off
    /// when nothing is pending. It locks on the timer object itself.
    /// </summary>
    protected void RecalculateSendLaterTime(DateTime? existingUtcNow = default)
    {
        lock (timerSendLater)
        {
            timerSendLater.Enabled = false;
            if (disposing) return;

            // The trigger passes the instant its send pass used. Mail that fell due while the
            // sends were running is then still inside this range and fires after 1 ms.
            var sendAfterTime = existingUtcNow ?? DateTime.UtcNow;
            var sendAfterQuery = new SendAfterQuery(sendAfterTime, DateTime.MaxValue);
            using var mailView = accountManager.GlobalFolders[SpecialFolderType.Outbox]
                .CreateFilteredFolder(sendAfterQuery, false)
                .CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.NoServerSearch, RenriVel.Storage.Mail.Query.MailSort.SendAfterDate);
            var item = mailView.FirstOrDefault();
            if (item != null)
            {
                var timeSpan = item.SendAfter - sendAfterTime;
                overflowSendLaterTimer = timeSpan.TotalMilliseconds >= Int32.MaxValue;
                timerSendLater.Interval = Convert.ToInt32(Math.Max(1, Math.Min(timeSpan.TotalMilliseconds, (Int32.MaxValue - 1))));
                timerSendLater.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Declared async void, so nothing awaits it and nothing outside sees its errors; the send pass
    /// runs inside a catch that ignores failures. An overflow fire only re-arms.
    /// </summary>
    private async void TimerSendLaterTrigger(object? sender, ElapsedEventArgs e)
    {
        if (IsShuttingDown) return;
        timerSendLater.Enabled = false;

        if (overflowSendLaterTimer)
        {
            RecalculateSendLaterTime();
            return;
        }

        var now = DateTime.UtcNow;
        try
        {
            var sendAfterQuery = new SendAfterQuery(DateTime.MinValue, now);
            using var mailView = accountManager.GlobalFolders[SpecialFolderType.Outbox]
                .CreateFilteredFolder(sendAfterQuery, false)
                .CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.NoServerSearch);
            // Sends once per account that has due mail, with all accounts running in parallel.
            // Failures are ignored, and the timer is still rearmed after the catch. The account is
            // the one the mail was written with (its AccountId), as the send pass selects by it;
            // the shared Local Folders outbox belongs to the local account.
            var accounts = mailView.Select(mi => accountManager.GetAccountById(mi.AccountId) ?? mi.Account).Distinct();
            await Task.WhenAll(accounts.Select(a => accountManager.SendAsync(a)));
        }
        catch
        {
        }

        // Re-arms from the same instant this pass used; see RecalculateSendLaterTime.
        RecalculateSendLaterTime(now);
    }

    /// <summary>
    /// Copies the conversation's snoozed mail across all accounts into a list before the view is
    /// disposed, then queues the work for the consumer. With no snoozed mail left, every known
    /// account's snoozes are reloaded. Otherwise Snooze is called with null for those items, folder
    /// by folder, and the first item's account is reloaded.
    /// </summary>
    private void snoozedConversationUpdated(object? sender, RenriVel.Storage.Mail.ConversationId conversationId)
    {
        List<MailItem> mailItems;
        var conversationIdQuery = new ConversationIdQuery(conversationId);
        var snoozedQuery = new SnoozedQuery();
        var query = BooleanQuery.MatchAll(conversationIdQuery, snoozedQuery);
        using (var mailView = accountManager.GlobalFolders[ItemType.Mail]
            .CreateFilteredFolder(query, false)
            .CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.NoServerSearch))
        {
            mailItems = mailView.ToList();
            conversationUpdates.Add(() =>
            {
                if (mailItems.Count == 0)
                {
                    // The keys are copied because LoadSnoozeReminders writes to this dictionary.
                    foreach (var knownAccount in nextSnoozeTriggerForAccount.Keys.ToList())
                    {
                        LoadSnoozeReminders(knownAccount);
                    }
                    return;
                }

                var account = mailItems.First().Folder.Account;

                mailItems.ForEachFolder((f, i) => f.MailItems.Snooze(i, null));

                LoadSnoozeReminders(account);
            });
        }
    }

    /// <summary>
    /// Unsnoozes every snoozed mail whose ShowAfterDate has passed, first in nextSnoozeItem's
    /// account and then in the other accounts of the nextMailReminderForAccount snapshot whose
    /// entry's ShowAfterDate has also passed. Mail is marked recent as settings say, then the
    /// snoozed folder is updated and notifications are sent. An overflow fire only re-arms through
    /// SetSnoozeReminders.
    /// </summary>
    private void TimerSnoozeTrigger(object? sender, EventArgs e)
    {
        if (IsShuttingDown) return;
        timerSnooze.Enabled = false;
        if (overflowSnooze)
        {
            SetSnoozeReminders();
            return;
        }

        var now = DateTime.UtcNow;
        var mails = new List<MailItem>();

        List<KeyValuePair<IAccountWithFolder, MailItem?>> snapshot;
        using (watchForReplyLock.EnterScope())
        {
            // Copied under watchForReplyLock so the queries below run without holding it.
            snapshot = nextMailReminderForAccount.ToList();
        }

        var query = new SnoozedQuery();
        var snoozedMails = nextSnoozeItem!.Folder.Account.FolderCache.AllItemFolder.CreateFilteredFolder(query, false).MailItems.OrderBy(new OrderModifier(RenriVel.Storage.Mail.Query.MailSort.ShowAfterDate));

        mails.AddRange(snoozedMails.Where(m => m.ShowAfterDate <= now));

        foreach (var kvp in snapshot)
        {
            var (account, currentMail) = kvp;
            if (account != nextSnoozeItem.Account && currentMail is { } tested &&
                tested.ShowAfterDate <= now)
            {
                snoozedMails = account.FolderCache.AllItemFolder.CreateFilteredFolder(query, false).MailItems.OrderBy(new OrderModifier(RenriVel.Storage.Mail.Query.MailSort.ShowAfterDate));

                mails.AddRange(snoozedMails.Where(m => m.ShowAfterDate <= now));
            }
        }

        var markAsRecent = settings.MarkMessagesRecent;
        mails.ForEachFolder((f, i) => f.MailItems.Unsnooze(i, markAsRecent));

        ShowHideSpecialFolder(SpecialFolderType.Snoozed, false);
        SendSnoozeNotifications(mails);
    }

    /// <summary>
    /// Runs for one account under snoozeLock, and a null account returns at once. If any snoozed
    /// mail is already due, all due mail is unsnoozed and notified; otherwise the earliest snoozed
    /// mail becomes the account's entry and SetSnoozeReminders re-arms across accounts. The entry
    /// is cleared first, so a due batch leaves it null.
    /// </summary>
    protected void LoadSnoozeReminders(IAccountWithFolder account)
    {
        if (account == null) return;
        using (snoozeLock.EnterScope())
        {
            timerSnooze.Enabled = false;
            if (disposing) return;

            var query = new SnoozedQuery();
            var snoozedMails = account.FolderCache.AllItemFolder.CreateFilteredFolder(query, false).MailItems.OrderBy(new OrderModifier(RenriVel.Storage.Mail.Query.MailSort.ShowAfterDate));

            nextSnoozeTriggerForAccount[account] = null;

            var now = DateTime.UtcNow;
            var mails = snoozedMails.Where(m => m.ShowAfterDate <= now).ToArray();
            if (mails.Length > 0)
            {
                var markAsRecent = settings.MarkMessagesRecent;
                mails.ForEachFolder((f, i) => f.MailItems.Unsnooze(i, markAsRecent));
                SendSnoozeNotifications(mails);
            }
            else
            {
                // Only the first item of the ShowAfterDate-ordered sequence is taken.
                foreach (var m in snoozedMails)
                {
                    nextSnoozeTriggerForAccount[account] = m;
                    break;
                }
                SetSnoozeReminders();
            }
        }
    }

    /// <summary>
    /// Picks the account entry with the earliest ShowAfterDate; with no entries, FirstOrDefault
    /// gives a pair with a null Key, which clears nextSnoozeItem. ShowAfterDate is converted to
    /// local time to compare with DateTime.Now. The snoozed folder stays shown only while some
    /// snooze is pending, and that call is made after leaving the lock.
    /// </summary>
    private void SetSnoozeReminders()
    {
        using (snoozeLock.EnterScope())
        {
            timerSnooze.Enabled = false;

            var nextSnoozeAccount = nextSnoozeTriggerForAccount
                .Where(kv => kv.Value != null)
                .OrderBy(kv => kv.Value!.ShowAfterDate)
                .FirstOrDefault();
            if (nextSnoozeAccount.Key != null)
            {
                nextSnoozeItem = nextSnoozeAccount.Value;
            }
            else
            {
                nextSnoozeItem = null;
            }

            if (nextSnoozeItem != null)
            {
                var timeSpan = (nextSnoozeItem.ShowAfterDate.ToLocalTime() - DateTime.Now);
                overflowSnooze = timeSpan.TotalMilliseconds >= Int32.MaxValue;
                timerSnooze.Interval = Convert.ToInt32(Math.Max(1, Math.Min(timeSpan.TotalMilliseconds, (Int32.MaxValue - 1))));
                Logger?.Invoke($"Reminders - ReminderManager.SetSnoozeReminders timerSnooze.Interval = {timerSnooze.Interval}");
                timerSnooze.Enabled = true;
                NextSnoozedMailWasSet(nextSnoozeItem);
            }
        }

        ShowHideSpecialFolder(SpecialFolderType.Snoozed, nextSnoozeItem != null);
    }

    protected virtual void NextSnoozedMailWasSet(MailItem nextSnoozeItem) {}

    private void SendSnoozeNotifications(IEnumerable<MailItem> mailItems)
    {
        foreach (var mailItem in mailItems)
        {
            SendSnoozeNotification(mailItem);
        }
    }

    /// <summary>
    /// Notifies only for mail in the Inbox, or in the All folder when it carries the \Inbox
    /// category; unsnoozed mail anywhere else gets no notification.
    /// </summary>
    private void SendSnoozeNotification(MailItem mailItem)
    {
        switch (mailItem.Folder.SpecialType)
        {
            case SpecialFolderType.Inbox:
                SendNotification(mailItem, mailItem.Folder.Account);
                break;
            case SpecialFolderType.All when mailItem.CategoryNames.Contains("\\Inbox"):
                SendNotification(mailItem, mailItem.Folder.Account);
                break;
        }
    }

    /// <summary>
    /// Clears reply-watch entries whose reply time is at or before the cutoff and arms
    /// timerWatchForReplyRemoveFromFolder for the first later entry. With the Never option the
    /// timer stays off and nothing is cleared.
    /// </summary>
    protected virtual void RecalculateWatchForReplyRemoveFromFolder()
    {
        timerWatchForReplyRemoveFromFolder.Enabled = false;
        if (disposing) return;

        if (settings.RemoveWatchForReplyFromUnrepliedFolderSelectedOption == MailNotificationNotifyWhenRepliedClearFolderOptions.Never)
        {
            return;
        }

        // The cutoff is now minus the wait chosen in settings. "When received" sets the cutoff to
        // DateTime.MaxValue. Replied mail at or before the cutoff is cleared. The first later
        // entry sets the timer for when it will reach the cutoff, for example replied at 10:00
        // with a one-day wait gives an interval of 24 hours counted from 10:00 the previous day.
        var removeUnrepliedMailsBeforeThisDate = DateTime.UtcNow;
        if (settings.RemoveWatchForReplyFromUnrepliedFolderSelectedOption == MailNotificationNotifyWhenRepliedClearFolderOptions.WhenReceived)
        {
            removeUnrepliedMailsBeforeThisDate = DateTime.MaxValue;
        }
        else
        {
            // Never and WhenReceived are handled above; any option outside the listed ones throws
            // ArgumentOutOfRangeException.
            removeUnrepliedMailsBeforeThisDate = settings.RemoveWatchForReplyFromUnrepliedFolderSelectedOption switch
            {
                MailNotificationNotifyWhenRepliedClearFolderOptions.Never => throw new ArgumentOutOfRangeException(),
                MailNotificationNotifyWhenRepliedClearFolderOptions.WhenReceived => throw new ArgumentOutOfRangeException(),
                MailNotificationNotifyWhenRepliedClearFolderOptions.In1Day => removeUnrepliedMailsBeforeThisDate - TimeSpan.FromDays(1),
                MailNotificationNotifyWhenRepliedClearFolderOptions.In3Days => removeUnrepliedMailsBeforeThisDate - TimeSpan.FromDays(3),
                MailNotificationNotifyWhenRepliedClearFolderOptions.In1Week => removeUnrepliedMailsBeforeThisDate - TimeSpan.FromDays(7),
                MailNotificationNotifyWhenRepliedClearFolderOptions.In2Weeks => removeUnrepliedMailsBeforeThisDate - TimeSpan.FromDays(14),
                MailNotificationNotifyWhenRepliedClearFolderOptions.In1Month => removeUnrepliedMailsBeforeThisDate - TimeSpan.FromDays(30),
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        // Serialized by its own lock, because settings changes, account attach, this timer and the
        // queue consumer can all call this method.
        lock (watchForReplyFolderRemoveLock)
        {
            using var mailView = accountManager.GlobalFolders[ItemType.Mail]
                .CreateFilteredFolder(new HasReplyNotificationWithReplyDateQuery(), false)
                .CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.NoServerSearch);
            var didMove = false;
            // Sorted by NotifyWhenReplied, so the loop clears the leading run at or before the
            // cutoff and stops at the first later entry. With WhenReceived the cutoff is
            // DateTime.MaxValue, so every entry is cleared and no timer is set.
            foreach (var mail in mailView.OrderBy(k => k.NotifyWhenReplied))
            {
                if (mail.NotifyWhenReplied <= removeUnrepliedMailsBeforeThisDate)
                {
                    didMove = true;
                    mail.ClearNotifications();
                }
                else
                {
                    var timeSpan = mail.NotifyWhenReplied!.Value - removeUnrepliedMailsBeforeThisDate;
                    timerWatchForReplyRemoveFromFolder.Interval = Convert.ToInt32(Math.Max(1, Math.Min(timeSpan.TotalMilliseconds, Int32.MaxValue - 1)));
                    timerWatchForReplyRemoveFromFolder.Enabled = true;
                    break;
                }
            }

            // The folder visibility is passed on only after at least one entry was cleared.
            if (didMove)
            {
                ShowHideSpecialFolder(SpecialFolderType.ReplyNotification, false);
            }
        }
    }

    /// <summary>
    /// Re-arming is left to RecalculateWatchForReplyRemoveFromFolder, which also clears whatever
    /// has now reached the cutoff.
    /// </summary>
    private void TimerWatchForReplyRemoveFromFolder_Elapsed(object? sender, ElapsedEventArgs e)
    {
        if (IsShuttingDown) return;
        timerWatchForReplyRemoveFromFolder.Enabled = false;
        RecalculateWatchForReplyRemoveFromFolder();
    }

    /// <summary>
    /// Raised for a mail in a conversation that has a reply watch. It resolves the account from the
    /// item's AccountId, falling back to the binding mail account, and collects the conversation's
    /// mail that matches HasReplyNotificationQuery(false). With no match, only the account's
    /// reply-watch reminders are reloaded; otherwise the update is queued for the consumer thread.
    /// </summary>
    protected void ReplyNotificationConversationUpdated(object? sender, (IMailRepositoryItem item, ConversationId conversationId) e)
    {
        List<MailItem> mailItems;
        MailItem replyMail;

        var conversationIdQuery = new ConversationIdQuery(e.conversationId);
        var query = BooleanQuery.MatchAll(conversationIdQuery, new HasReplyNotificationQuery(false));
        // Nothing happens when the AccountId is unknown or no account with folders can be found.
        if (accountManager.GetAccountById(e.item.AccountId) is not { } receivedMailAccount)
        {
            return;
        }
        IAccountWithFolder? account = receivedMailAccount as IAccountWithFolder ?? AccountUtils.GetBindingAccount<MailAccount>(receivedMailAccount);
        if (account == null)
        {
            return;
        }

        using (var mailView = account.FolderCache.AllItemFolder
            .CreateFilteredFolder(query, false)
            .CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.NoServerSearch))
        {
            mailItems = mailView.ToList();
            if (mailItems.Count == 0)
            {
                LoadMailReminders(account);
                return;
            }

            var folder = account.FolderCache.GetFolder(e.item.FolderId);
            // The incoming item is wrapped as a MailItem in its own folder, so the queued update
            // can read its ReceivedDate.
            replyMail = new MailItem(folder, e.item);
            conversationUpdates.Add(() => UpdateWatchForReplyForRepliedMail(account, mailItems, replyMail));
        }
    }

    /// <summary>
    /// Handles each watched mail that is older than the reply. When NotifyWhenReplied is set and is
    /// either DateTime.MinValue or not before the reply time, it becomes the reply's received time
    /// in UTC, the not-replied reminder is cleared, and a replied notification is sent if that time
    /// is at or after the account's creation time. Otherwise a pending not-replied reminder is only
    /// cleared. Example: a watched mail sent 09:00 and a reply received 10:00 UTC set
    /// NotifyWhenReplied to 10:00.
    /// </summary>
    private void UpdateWatchForReplyForRepliedMail(IAccountWithFolder account, List<MailItem> mailItems, MailItem replyMail)
    {
        foreach (var mailItem in mailItems)
        {
            var param = replyMail.ReceivedDate.ToUniversalTime();
            // A reply received at or before the watched mail's origination date does not count as
            // a reply to it.
            if (param <= mailItem.Envelope.OriginationDate)
            {
                continue;
            }

            // Each watched mail is updated inside the subclass's skip-synchronizer context, which
            // is disposed right after.
            using (GetSkipSynchronizerContext())
            {
                if (mailItem.NotifyWhenReplied.HasValue &&
                    (mailItem.NotifyWhenReplied == DateTime.MinValue ||
                     mailItem.NotifyWhenReplied >= param))
                {
                    mailItem.NotifyWhenReplied = param;
                    mailItem.NotifyWhenNotReplied = null;
                    if (mailItem.NotifyWhenReplied >= (mailItem.Account?.Configuration.CreationTime ?? DateTime.MinValue))
                    {
                        SendNotification(ReminderItem.CreateFromRepliedMail(replyMail, mailItem));
                    }
                    ShowHideSpecialFolder(SpecialFolderType.ReplyNotification, false);
                }
                else if (mailItem.NotifyWhenNotReplied.HasValue)
                {
                    mailItem.NotifyWhenNotReplied = null;
                    ShowHideSpecialFolder(SpecialFolderType.ReplyNotification, false);
                }
            }
        }

        // Afterwards the replied-cleanup timer and the account's reply-watch reminders are
        // recomputed.
        RecalculateWatchForReplyRemoveFromFolder();
        LoadMailReminders(account);
    }

    /// <summary>
    /// The single consumer of conversationUpdates. It blocks on Take until an action arrives or the
    /// token is cancelled, and runs each action on this thread. On cancellation it runs whatever is
    /// still queued and exits. An exception thrown by an action, other than a cancellation, is not
    /// caught here and ends the loop.
    /// </summary>
    private void ProcessConversationCallbackUpdates()
    {
        while (true)
        {
            try
            {
                conversationUpdates.Take(conversationUpdatesCancellationToken.Token)();
            }
            catch (OperationCanceledException)
            {
                // TryTake does not block, so this drains only what is already queued.
                while (conversationUpdates.TryTake(out var callback))
                {
                    callback();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Reloads one account's reply-watch reminders: mail with a pending not-replied reminder,
    /// excluding snooze-trigger items, ordered by NotifyWhenNotReplied. Mail due now is collected,
    /// and the first future one becomes the account's entry, after which SetMailReminders re-arms
    /// across accounts. Due mail is notified after watchForReplyLock is released but still inside
    /// the skip context.
    /// </summary>
    protected void LoadMailReminders(IAccountWithFolder account)
    {
        // A nested call on this thread while a skip context is active returns at once. That covers
        // the call from SetMailReminders and anything that the property changes in
        // ShowUnrepliedMailReminder set off on this thread.
        if (ReminderSynchronizerContext.CurrentContext?.SkipRecalculation == true) return;
        if (account == null) return;
        using (new ReminderSynchronizerContext(true))
        {
            var unrepliedMailsToShow = new HashSet<MailItem>();
            using (watchForReplyLock.EnterScope())
            {
                timerMail.Enabled = false;
                if (disposing) return;

                var query = BooleanQuery.MatchAll(
                    new HasReplyNotificationQuery(true),
                    new NotQuery(new ItemFlagsQuery(ItemFlags.SnoozeTrigger)));

                using var mailView = account.FolderCache.AllItemFolder
                    .CreateFilteredFolder(query, false)
                    .CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.NoServerSearch);
                var sameConversationResult = mailView
                    .OrderBy(m => m.NotifyWhenNotReplied);

                var now = DateTime.UtcNow;
                nextMailReminderForAccount[account] = null;
                foreach (var mail in sameConversationResult)
                {
                    // NotifyWhenNotReplied is nullable; a null value sorts first and fails the <=
                    // test, so such a mail would become the entry and end the loop.
                    if (mail.NotifyWhenNotReplied <= now)
                    {
                        unrepliedMailsToShow.Add(mail);
                    }
                    else
                    {
                        nextMailReminderForAccount[account] = mail;
                        break;
                    }
                }

                if (nextMailReminderForAccount[account] != null)
                {
                    SetMailReminders();
                }
                else
                {
                    // When no reminder is pending, whether the account has mail matching
                    // HasReplyNotificationQuery(false) decides if the reply-notification folder
                    // stays shown, unless another account already has a pending reminder.
                    var hasReplyMail = account.FolderCache.AllItemFolder
                        .CreateFilteredFolder(new HasReplyNotificationQuery(false), false).MailItems.Any();
                    SetMailReminders(hasReplyMail);
                }
            }

            foreach (var unrepliedMail in unrepliedMailsToShow)
            {
                ShowUnrepliedMailReminder(unrepliedMail);
            }
        }
    }

    /// <summary>
    /// Notifies once and then sets NotifyWhenNotReplied to DateTime.MinValue. Mail in read-only
    /// folders is skipped, as is everything after disposal.
    /// </summary>
    private void ShowUnrepliedMailReminder(MailItem mailItem)
    {
        if (disposing) return;
        if (mailItem.Folder.IsReadOnly) return;
        SendNotification(ReminderItem.CreateFromUnrepliedMail(mailItem));
        mailItem.NotifyWhenNotReplied = DateTime.MinValue;
    }

    /// <summary>
    /// Picks the account entry with the earliest NotifyWhenNotReplied, arms timerMail for it and
    /// shows the reply-notification folder. With no entry at all, the folder follows
    /// containsNotifyWhenReplied.
    /// </summary>
    private void SetMailReminders(bool containsNotifyWhenReplied = false)
    {
        using (watchForReplyLock.EnterScope())
        {
            timerMail.Enabled = false;
            var firstReminder = nextMailReminderForAccount.Where(kv => kv.Value != null)
                .Cast<KeyValuePair<IAccountWithFolder, MailItem>>().ToList()
                .OrderBy(kv => kv.Value.NotifyWhenNotReplied).FirstOrDefault();
            if (firstReminder.Key != null)
            {
                nextMailReminderAccount = firstReminder.Key;
                nextMailReminder = firstReminder.Value;
            }
            else
            {
                nextMailReminderAccount = null;
                nextMailReminder = null;
            }

            if (nextMailReminder != null)
            {
                // An entry without NotifyWhenNotReplied triggers a reload of its account instead.
                // When this is reached from LoadMailReminders, the skip context makes that reload
                // return at once, and the timer stays off.
                if (!nextMailReminder.NotifyWhenNotReplied.HasValue)
                {
                    LoadMailReminders(nextMailReminderAccount!);
                    return;
                }

                // NotifyWhenNotReplied is converted to local time to compare with DateTime.Now.
                var timeSpan = (nextMailReminder.NotifyWhenNotReplied.Value.ToLocalTime() - DateTime.Now);
                overflowMailReminder = timeSpan.TotalMilliseconds >= Int32.MaxValue;
                timerMail.Interval = Convert.ToInt32(Math.Max(1, Math.Min(timeSpan.TotalMilliseconds, (Int32.MaxValue - 1))));
                timerMail.Enabled = true;
            }

            if (nextMailReminder != null)
            {
                ShowHideSpecialFolder(SpecialFolderType.ReplyNotification, true);
            }
            else
            {
                if (containsNotifyWhenReplied)
                {
                    ShowHideSpecialFolder(SpecialFolderType.ReplyNotification, true);
                }
                else
                {
                    ShowHideSpecialFolder(SpecialFolderType.ReplyNotification, false);
                }
            }
        }
    }

    /// <summary>
    /// Holds watchForReplyLock for the whole fire. An overflow fire only re-arms; otherwise the due
    /// mail is notified and its account reloaded, which arms the next reminder. Both calls enter
    /// the lock again on this thread.
    /// </summary>
    private void TimerMailTrigger(object? sender, EventArgs e)
    {
        if (IsShuttingDown) return;
        using (watchForReplyLock.EnterScope())
        {
            timerMail.Enabled = false;
            if (overflowMailReminder)
            {
                SetMailReminders();
                return;
            }

            ShowUnrepliedMailReminder(nextMailReminder!);
            LoadMailReminders(nextMailReminderAccount!);
        }
    }

    /// <summary>
    /// Implemented by the subclass. It receives ReminderItem values built here, or a MailItem for
    /// an unsnoozed mail, plus an optional account to bind the notification to.
    /// </summary>
    protected abstract void SendNotification(object notificationObject, IAccount? account = null);

    /// <summary>
    /// Implemented by the subclass; called with show set to false whenever nothing is pending, so
    /// it must accept repeated calls with the same value.
    /// </summary>
    protected abstract void ShowHideSpecialFolder(SpecialFolderType specialFolderType, bool show);

    /// <summary>
    /// Formatters passed to ReminderItem.CreateFromScheduleObject when a single schedule reminder
    /// is notified.
    /// </summary>
    protected abstract string FormatAllDayDateTime(DateTime dt);

    protected abstract string FormatScheduleDateTime(DateTime dt);

    /// <summary>
    /// The window hooks are called while scheduleLock is held, from the show, hide, refresh and
    /// group paths.
    /// </summary>
    protected abstract void ShowItemInReminderWindow(IScheduleObject item);
    protected abstract void HideItemInReminderWindow(IScheduleObject item);

    protected abstract void UpdateItemInReminderWindow(IScheduleObject item);

    /// <summary>
    /// UpdateWatchForReplyForRepliedMail opens one of these around the update of each watched mail
    /// and disposes it right after.
    /// </summary>
    protected abstract IDisposable GetSkipSynchronizerContext();
}
