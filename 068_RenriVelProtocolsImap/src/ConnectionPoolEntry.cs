/*
 * Manages one pooled IMAP connection for an account. The constructor builds the Connection,
 * subscribes to its unsolicited notifications and its completion, and creates two disarmed
 * one-shot timers. ConnectAsync runs connect, STARTTLS, authentication, capability negotiation and
 * server-type detection once, then writes the results back onto the account configuration. The
 * pool counts users with Acquire and TryRelease, and ResetTimers arms the IDLE and NOOP keepalive
 * timers while nobody uses the entry. SelectFolderAsync and CloseFolderAsync bind and unbind the
 * account's FolderInfo for the selected mailbox, guarded by releaseFolderInfoLock and
 * folderInfoReleased. The isDead flag, set on close or disconnect, turns later notifications,
 * selects and timer callbacks into no-ops.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using Command = RenriVel.Imap.Base.Command;
using RenriVel.Mail;
using RenriVel.Protocols.Imap.Resources;
using RenriVel.Protocols.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;
using SocketException = System.Net.Sockets.SocketException;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// One entry in the account's IMAP connection pool: a Connection plus the usage count, activation
/// flag, keepalive timers, negotiated capabilities, detected server type and currently selected
/// folder that belong to it.
/// </summary>
internal class ConnectionPoolEntry
{
    /// <summary>
    /// Owning account, which supplies configuration, logger, controller, synchronizers, the pool
    /// itself and the FolderInfo objects this entry binds while a folder is selected.
    /// </summary>
    private readonly ImapAccount account;
    /// <summary>
    /// Handle for the ProcessNotificationAsync subscription. Connection_Disconnected disposes it so
    /// a closed connection no longer feeds notifications into folder state.
    /// </summary>
    private readonly IDisposable? notificationSourceRegistration;
    /// <summary>
    /// One-shot timer. ResetTimers arms it for 3 seconds when the server supports IDLE, and it
    /// fires IdleTimeout, which starts IDLE. Created disarmed in the constructor.
    /// </summary>
    private readonly System.Threading.Timer idleTimer;
    /// <summary>
    /// One-shot keepalive timer that fires NoopTimeout. IdleAsync re-arms it after each IDLE or
    /// NOOP, so it repeats while heartbeatInterval stays nonzero.
    /// </summary>
    private readonly System.Threading.Timer noopTimer;
    /// <summary>
    /// Keepalive period in milliseconds taken from the advanced parameters, for example 120 seconds
    /// becomes 120000. Zero or less means heartbeatInterval is used instead.
    /// </summary>
    private readonly long keepaliveOverride;
    /// <summary>
    /// Volatile because timer callbacks and notification continuations read it on other threads.
    /// Nothing in this class sets it back to false once it is true.
    /// </summary>
    private volatile bool isDead;
    /// <summary>
    /// Number of current users: Acquire adds one and TryRelease removes one. Zero means the entry
    /// is idle and the keepalive timers may run.
    /// </summary>
    private int usageCount;
    /// <summary>
    /// Set by Acquire(true), cleared by Deactivate and reported back through TryRelease's out
    /// parameter.
    /// </summary>
    private bool isActivated;

    /// <summary>
    /// Zero means ResetTimers(false) and IdleAsync leave the noop timer disarmed.
    /// </summary>
    private TimeSpan heartbeatInterval;
    private readonly bool loggingEnabled;
    private readonly AdvancedParameters advancedParameters;
    private readonly CancellationToken goingOfflineToken;

    /// <summary>
    /// Name of the last code path that entered releaseFolderInfoLock. It is only written here and
    /// kept for diagnostics.
    /// </summary>
    public string? lastReleaseFolderInfoLockEnter;
    /// <summary>
    /// Name of the last code path that left releaseFolderInfoLock. Some paths that return from
    /// inside the lock do not update it.
    /// </summary>
    public string? lastReleaseFolderInfoLockRelease;
    /// <summary>
    /// True once ReleaseFolderInfo has run. TryGetSelectPathAndFolderInfo clears it when a new
    /// SELECT starts, and the SELECT handlers check it so they do not write into a FolderInfo that
    /// was already handed back.
    /// </summary>
    private bool folderInfoReleased;
    /// <summary>
    /// Server type forced by advanced parameters. Unknown means the type is detected from host,
    /// capabilities, greeting or ID response.
    /// </summary>
    private readonly ImapServerType overrideServerType;

    /// <summary>
    /// Task of the first ConnectAsync call, returned unchanged to every later caller.
    /// </summary>
    private Task connectionTask = Task.CompletedTask;
    /// <summary>
    /// Current capability set with advanced-parameter overrides applied. It starts empty and is
    /// replaced by greeting, CAPABILITY, authentication and notification results, and trimmed when
    /// ENABLE fails.
    /// </summary>
    private IImapCapabilities capabilities = EmptyImapCapabilities.Instance;
    /// <summary>
    /// Serialises binding and releasing of ActiveFolderInfo between SELECT handling,
    /// ReleaseFolderInfo and the disconnect handler.
    /// </summary>
    private readonly Lock releaseFolderInfoLock = new Lock();
    /// <summary>
    /// Starts as Other. It can be changed from the host name in the constructor and later from
    /// capabilities, greeting or ID response during ConnectInternalAsync.
    /// </summary>
    private ImapServerType serverType = ImapServerType.Other;

    internal ConnectionPoolEntry(ImapAccount account, int connectionId)
    {
        this.account = account;
        this.advancedParameters = account.AdvancedParameters;
        this.goingOfflineToken = account.GoingOfflineToken;
        this.overrideServerType = advancedParameters.ServerType;

        // The connection is created here but does not open a socket until ConnectInternalAsync
        // calls Connection.ConnectAsync.
        Connection = new Connection(
            connectionId,
            advancedParameters.InitialTimeoutAsSpan,
            account.Logger,
            advancedParameters.BinaryLogger,
            advancedParameters.CloseEventsLogger,
            account.EnableAuthLog);

        loggingEnabled = account.Logger is not null;

        // A timeout of zero or less keeps the initial timeout passed to the Connection
        // constructor.
        if (advancedParameters.ConnectionTimeout > 0)
        {
            Connection.TimeOut = TimeSpan.FromSeconds(advancedParameters.ConnectionTimeout);
        }

        if (advancedParameters.KeepAliveTimeout > 0)
        {
            // Seconds are converted to milliseconds because Timer.Change takes milliseconds; for
            // example 90 becomes 90000.
            keepaliveOverride = advancedParameters.KeepAliveTimeout * 1000;
        }

        // Completion yields a flag saying whether the close was deliberate. The continuation runs
        // asynchronously on the default scheduler, so disconnect cleanup, which takes
        // releaseFolderInfoLock and blocks on timer disposal, never runs inline on the thread that
        // completed the connection.
        Connection.Completion.ContinueWith(
            t => Connection_Disconnected(t.Result),
            default,
            TaskContinuationOptions.RunContinuationsAsynchronously,
            TaskScheduler.Default);

        // Every unsolicited server response is routed to ProcessNotificationAsync until the
        // registration is disposed.
        notificationSourceRegistration = Connection.NotificationSource.Register((n, ct) => ProcessNotificationAsync(n, ct));

        // Both timers start disarmed (Infinite due time and period). Only ResetTimers and
        // IdleAsync arm them, and each arming is a single shot.
        idleTimer = new System.Threading.Timer(IdleTimeout, this, Timeout.Infinite, Timeout.Infinite);
        noopTimer = new System.Threading.Timer(NoopTimeout, this, Timeout.Infinite, Timeout.Infinite);

        // A server type guessed from the host name is kept as a starting value that later
        // detection steps may replace.
        if (ImapAccount.TryDetectServerTypeFromHost(account.IMAPConfiguration.Host, out var serverTypeFromHost))
        {
            serverType = serverTypeFromHost;
        }
    }

    /// <summary>
    /// Applies one unsolicited notification to account or folder state and returns a completed true
    /// in every branch. Long work such as folder or mail resynchronisation is queued with Task.Run,
    /// so the connection's notification pump is not held up.
    /// </summary>
    private Task<bool> ProcessNotificationAsync(Notification notification, CancellationToken cancellationToken)
    {
        // After close or disconnect, notifications are dropped so a dead connection cannot change
        // FolderInfo objects it no longer owns.
        if (isDead)
        {
            return Task.FromResult(true);
        }

        switch (notification)
        {
            case AlertNotification alert:
                account.WorkerStatus.AddCustomLogEntry(Protocols.Imap.Resources.Imap.Alert, alert.Message);
                break;

            // A capability list pushed by the server replaces the stored set, with forced and
            // disabled capabilities from the advanced parameters re-applied.
            case IImapCapabilities capabilities:
                this.capabilities = advancedParameters.Override(capabilities);
                break;

            case ListNotification ln:

                // An unprompted LIST response triggers a background subfolder synchronisation of
                // the folder resolved from the listed path, but only when that folder is
                // activated.
                var childFolder = account.FolderSynchronizer.GetParentFolderFromName(ln.Path, ln.Delimiter, out _);
                if (childFolder is not null && childFolder.IsActivated)
                {
                    _ = Task.Run(() => account.FolderSynchronizer.SynchronizeSubfolders(childFolder, SynchronizationPriority.BackgroundForced, "Unprompted LIST notification received"));
                }

                break;

            // EXPUNGE, EXISTS, VANISHED and FETCH updates go to the FolderInfo of the currently
            // selected folder, tagged with this connection's id. With no folder selected, the
            // null-conditional call skips them.
            case MessageNumberNotification mn when mn.IsEXPUNGE:
                ActiveFolderInfo?.NotificationProperties.RemoveItem(mn.MessageNumber, Connection.Id);
                break;

            case MessageNumberNotification mn when mn.IsEXISTS:
                ActiveFolderInfo?.NotificationProperties.NewItemExists(mn.MessageNumber, Connection.Id);
                break;

            // VANISHED (EARLIER) reports removals that happened before the SELECT with QRESYNC,
            // while plain VANISHED reports live removals, so the two are passed to different
            // handlers.
            case VanishedNotification vn:
                if (vn.Earlier)
                {
                    ActiveFolderInfo?.NotificationProperties.RemoveEarlierItems(vn.MessageNumbers, Connection.Id);
                    break;
                }

                ActiveFolderInfo?.NotificationProperties.RemoveItems(vn.MessageNumbers, Connection.Id);
                break;

            case FetchNotification fetch:
                ActiveFolderInfo?.NotificationProperties.NewFetchNotification(fetch, Connection.Id);
                break;

            case InvalidNotification invalid:
                // The notification text may span several lines. Only the first line gets the
                // prefix, and each line is logged separately, followed by every entry of the
                // exception's Data dictionary.
                var messages = invalid.ToString().Split(Environment.NewLine) ?? new string[1];
                if (messages.Length < 1)
                {
                    messages = new string[1];
                }

                messages[0] = $"Invalid notification received: {messages[0]}";
                foreach (var m in messages)
                {
                    TraceLog(m);
                }

                foreach (var key in invalid.Exception.Data)
                {
                    if (key is DictionaryEntry de)
                    {
                        TraceLog($"  {de.Key} = {de.Value}");
                    }
                }

                account.WorkerStatus.ReportException(invalid.Exception);

                break;

            // STATUS notifications only matter with NOTIFY, when the account is not going offline
            // or shutting down, and for a known folder that has no entry in the pool. Only folders
            // with a cached HIGHESTMODSEQ above zero are compared. The checks run in a fixed order
            // (UIDVALIDITY, HIGHESTMODSEQ, UIDNEXT, message count), and the first difference
            // queues one resync and leaves the switch.
            case StatusNotification sn:
                if (capabilities.HasCapability(ImapCapabilities.Notify))
                {
                    if (!goingOfflineToken.IsCancellationRequested && !ImapAccount.AppWillShutDownSoon)
                    {
                        var folder = account.GetFolderForSelectPath(sn.Path);
                        if (folder is not null && !account.ConnectionPool!.HasEntry(folder))
                        {
                            if (folder.dataObject.ContentVersionId is long cachedHighestModSeq && cachedHighestModSeq > 0)
                            {
                                var info = account.GetFolderInfo(folder);
                                // A positive UIDVALIDITY that differs from the cached one means
                                // cached UIDs are no longer valid, so none of the other counters
                                // in this STATUS are compared.
                                if (sn.UidValidity.HasValue
                                    && sn.UidValidity.GetValueOrDefault() > 0
                                    && sn.UidValidity.GetValueOrDefault() != info.CommandProperties.CachedUidValidity)
                                {
                                    // UIDVALIDITY has changed, don't react to new message count or HIGHESTMODSEQ etc
                                    break;
                                }

                                if (sn.HighestModSeq.HasValue
                                    && sn.HighestModSeq.GetValueOrDefault() > 0)
                                {
                                    // The reported HIGHESTMODSEQ is stored even when it equals the
                                    // cached value. For example, cached 500 and reported 500
                                    // stores 500 and moves on to the UIDNEXT check.
                                    info.CommandProperties.StatusModSeq = sn.HighestModSeq.GetValueOrDefault();
                                    if (sn.HighestModSeq.GetValueOrDefault() != cachedHighestModSeq)
                                    {
                                        // If HIGHESTMODSEQ has changed compared to the cached value, let's resync
                                        _ = Task.Run(() => account.MailSynchronizer.ResynchronizeFolder(folder, "Notified of HIGHESTMODSEQ change", true));
                                        break;
                                    }
                                }

                                // UIDNEXT only triggers a resync when it grows. For example, a
                                // stored UidNext of 100 and a reported 101 queues a "new message"
                                // resync, while a reported 100 does not.
                                if (sn.UidNext.HasValue
                                    && sn.UidNext.GetValueOrDefault() > info.CommandProperties.UidNext)
                                {
                                    _ = Task.Run(() => account.MailSynchronizer.ResynchronizeFolder(folder, "Notified of new message", true));
                                    break;
                                }

                                if (sn.Messages.HasValue)
                                {
                                    // Any difference in message count triggers a resync, whether
                                    // messages were added or removed.
                                    if (sn.Messages.GetValueOrDefault() != info.GetMessageCount())
                                    {
                                        _ = Task.Run(() => account.MailSynchronizer.ResynchronizeFolder(folder, "Notified of message count change", true));
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                break;
        }

        return Task.FromResult(true);
    }

    /// <summary>
    /// Runs once, when the connection's Completion finishes. It stops notifications, marks the
    /// entry dead, disposes the timers, unbinds the selected folder under the lock, and tells the
    /// mail synchronizer when an activated folder lost its connection.
    /// </summary>
    private void Connection_Disconnected(bool deliberate)
    {
        notificationSourceRegistration?.Dispose();

        isDead = true;
        // DisposeTimersAsync contains no await, so blocking on it here finishes at once.
        DisposeTimersAsync().GetAwaiter().GetResult();
        var folderActivated = false;
        Folder? folder = null;

        // The folder and its activation flag are copied under the lock so they can still be used
        // after ReleaseFolderInfo clears ActiveFolderInfo.
        using (var scope = releaseFolderInfoLock.EnterScope())
        {
            lastReleaseFolderInfoLockEnter = nameof(Connection_Disconnected);
            if (ActiveFolderInfo is not null)
            {
                folder = ActiveFolderInfo.Folder;
                folderActivated = ActiveFolderInfo.IsActivated;
                if (loggingEnabled)
                {
                    TraceLog($"Connection {Connection.Id} was closed, deliberate = {deliberate}, folder = {folder.ToLogString()}, activated = {folderActivated}");
                }

                // ReleaseFolderInfo enters releaseFolderInfoLock again on the same thread, which
                // System.Threading.Lock permits.
                ReleaseFolderInfo();
            }
            else
            {
                if (loggingEnabled)
                {
                    TraceLog($"Connection {Connection.Id} was closed, deliberate = {deliberate}");
                }
            }
        }

        lastReleaseFolderInfoLockRelease = nameof(Connection_Disconnected);
        // Only an unexpected loss of a connection whose selected folder was activated is reported.
        // Deliberate closes and connections with no folder selected are not.
        if (!deliberate && folderActivated && folder is not null)
        {
            account.MailSynchronizer.IdleConnectionDied(folder);
        }
    }

    /// <summary>
    /// Hands the selected folder's FolderInfo back to the account, resets its synchronisation
    /// properties and clears ActiveFolder and ActiveFolderInfo. The unlocked check is a fast exit,
    /// and the flag is checked again under the lock. The flag is set even when no folder was bound,
    /// so a SELECT still in progress will see the release and not bind its result.
    /// </summary>
    public void ReleaseFolderInfo()
    {
        if (folderInfoReleased)
        {
            return;
        }

        using (var scope = releaseFolderInfoLock.EnterScope())
        {
            lastReleaseFolderInfoLockEnter = nameof(ReleaseFolderInfo);
            if (!folderInfoReleased)
            {
                var activeFolderInfo = ActiveFolderInfo;
                if (activeFolderInfo is not null)
                {
                    account.ReleaseFolderInfo(activeFolderInfo.Folder);
                    activeFolderInfo.SynchronizationProperties.Reset();
                    ActiveFolderInfo = null;
                    ActiveFolder = null;
                }

                folderInfoReleased = true;
            }
        }

        lastReleaseFolderInfoLockRelease = nameof(ReleaseFolderInfo);
    }

    public Connection Connection { get; }

    /// <summary>
    /// Also true as soon as the Connection starts closing, before Connection_Disconnected has set
    /// isDead.
    /// </summary>
    public bool IsDead => isDead || Connection.Closing;

    public IImapCapabilities Capabilities => capabilities;

    public bool Connected { get; private set; }

    public bool UidOnlyEnabled { get; private set; }

    public bool QResyncActive { get; private set; }

    /// <summary>
    /// A forced server type from advanced parameters wins; otherwise the detected value is
    /// returned.
    /// </summary>
    public ImapServerType ServerType
    {
        get
        {
            if (overrideServerType != ImapServerType.Unknown)
            {
                return overrideServerType;
            }

            return serverType;
        }
    }

    /// <summary>
    /// True when no server type is forced, which lets ConnectInternalAsync run its detection steps
    /// and log the type as detected instead of forced.
    /// </summary>
    private bool DetectServerType => overrideServerType == ImapServerType.Unknown;

    private void TraceLog(string msg)
    {
        // Prefixes each line with the connection id padded to two digits, so id 7 logs as "07:
        // message".
        account.Logger?.EnqueueMessage($"{Connection.Id:00}:   {msg}");
    }

    /// <summary>
    /// Recorded by the pool when the entry is removed, and passed into the orphaned-connection
    /// report from IdleAsync.
    /// </summary>
    internal string? RemovedAt { get; set; }

    internal bool WillBeClosed { get; set; }

    public Folder? ActiveFolder { get; private set; }

    public FolderInfo? ActiveFolderInfo { get; private set; }

    /// <summary>
    /// IDLE is used whenever the current (overridden) capability set supports it.
    /// </summary>
    public bool UseIdle => Capabilities.CanIdle;

    /// <summary>
    /// Volatile read because timer callbacks on thread-pool threads call this while Acquire and
    /// TryRelease change the count elsewhere.
    /// </summary>
    public bool IsIdle => Volatile.Read(ref usageCount) == 0;

    /// <summary>
    /// Setting the interval arms the timers only on the change from zero to a value. Changing one
    /// nonzero value to another takes effect at the next ResetTimers or keepalive re-arm.
    /// </summary>
    public TimeSpan HeartbeatInterval
    {
        get => heartbeatInterval;
        set
        {
            var current = heartbeatInterval;
            heartbeatInterval = value;
            if (current == TimeSpan.Zero)
            {
                ResetTimers(false);
            }
        }
    }

    /// <summary>
    /// With disable true, both timers stop. Otherwise, if a heartbeat is set, the idle timer fires
    /// once after 3 seconds when IDLE is supported, and the noop timer fires once after the
    /// heartbeat or the keepalive override. For example, a 5-minute heartbeat gives 300000 ms.
    /// Races with timer disposal and out-of-range periods are ignored.
    /// </summary>
    public void ResetTimers(bool disable)
    {
        try
        {
            if (disable)
            {
                idleTimer?.Change(Timeout.Infinite, Timeout.Infinite);
                noopTimer?.Change(Timeout.Infinite, Timeout.Infinite);
            }
            else if (heartbeatInterval != TimeSpan.Zero)
            {
                if (UseIdle)
                {
                    idleTimer?.Change(3_000, Timeout.Infinite);
                }

                if (keepaliveOverride <= 0)
                {
                    noopTimer?.Change((long)heartbeatInterval.TotalMilliseconds, Timeout.Infinite);
                }
                else
                {
                    noopTimer?.Change(keepaliveOverride, Timeout.Infinite);
                }
            }
        }
        catch (ObjectDisposedException)
        {
            // Ignore timers disposed
        }
        catch (ArgumentOutOfRangeException)
        {
            // Ignore invalid values
        }
    }

    /// <summary>
    /// Disposes both timers. Called on disconnect and after every close, so any later Change call
    /// on them throws ObjectDisposedException, which the callers catch.
    /// </summary>
    private async Task DisposeTimersAsync()
    {
        idleTimer.Dispose();
        noopTimer.Dispose();
    }

    /// <summary>
    /// Timer callback, async void because Timer needs a void delegate. It only sends a keepalive
    /// while no caller holds the entry, and ignores disposal races.
    /// </summary>
    private async void NoopTimeout(object? state)
    {
        try
        {
            if (IsIdle)
            {
                await IdleAsync().ConfigureAwait(false);
            }
        }
        catch (ObjectDisposedException)
        {
            // Ignore error when timer is disposed while running the timer callback
        }
    }

    /// <summary>
    /// Starts IDLE only when the entry is alive, unused, not closing, not going offline and the
    /// pool reports it is not closing it. The task is not awaited; the continuation reads
    /// t.Exception so a fault is observed.
    /// </summary>
    private void IdleTimeout(object? state)
    {
        if (!IsDead && IsIdle && !Connection.Closing && !goingOfflineToken.IsCancellationRequested && account.ConnectionPool?.IsClosing(this) is false)
        {
            Connection.RunIdleCommandAsync().ContinueWith(t => t.Exception).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Keepalive step: detects and closes orphaned entries, otherwise enters IDLE or sends NOOP,
    /// then re-arms the noop timer and stops the idle timer. Connection loss and disposal races are
    /// swallowed because the disconnect path already handles them.
    /// </summary>
    private async Task IdleAsync()
    {
        try
        {
            if (IsDead || Connection.Closing || goingOfflineToken.IsCancellationRequested || account.ConnectionPool?.IsClosing(this) is true)
            {
                return;
            }

            // An unused entry that the pool no longer holds is treated as orphaned. It is reported
            // once per configuration, since the flag is set after the first report, and then
            // closed.
            if (usageCount <= 0 && account.ConnectionPool?.HasEntry(this) != true)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                if (loggingEnabled)
                {
                    TraceLog($"WARNING: Orphaned connection {Connection.Id}{(" " + ActiveFolder?.ToLogString()).TrimEnd()} detected, closing!");
                }

                if (!account.IMAPConfiguration.SilentErrorReporting.OrphanedConnectionReported)
                {
                    account.Controller.ReportSilentError(new OrphanedImapConnectionException(account, RemovedAt, ActiveFolder is not null));
                    account.IMAPConfiguration.SilentErrorReporting.OrphanedConnectionReported = true;
                }

                // Orphaned connection
                await CloseAsync("Orphaned connection").ConfigureAwait(false);
                return;
            }

            // IDLE is started without awaiting so this method returns while IDLE runs. NOOP is
            // awaited so its reply is read before re-arming.
            if (UseIdle && IsIdle)
            {
                _ = Connection.RunIdleCommandAsync().ContinueWith(t => t.Exception).ConfigureAwait(false);
            }
            else
            {
                _ = await Connection.RunCommandAsync(Command.NOOP, null).ConfigureAwait(false);
            }

            // Re-arming here makes the keepalive repeat every interval for as long as the entry
            // stays unused and the heartbeat is nonzero.
            if (heartbeatInterval != TimeSpan.Zero)
            {
                if (keepaliveOverride <= 0)
                {
                    noopTimer.Change((long)heartbeatInterval.TotalMilliseconds, Timeout.Infinite);
                }
                else
                {
                    noopTimer.Change(keepaliveOverride, Timeout.Infinite);
                }
            }

            // The idle timer is stopped because IDLE has just been started or a NOOP sent, so the
            // pending 3-second start is no longer needed.
            idleTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }
        catch (ByeException)
        {
            // IMAP connection lost
        }
        catch (ConnectionLostException)
        {
            // IMAP connection lost
        }
        catch (ObjectDisposedException)
        {
            // Ignore error when timer is disposed while running the timer callback
        }
    }

    /// <summary>
    /// The first user (count 0 to 1) disarms both timers so keepalive IDLE or NOOP commands do not
    /// run while the caller sends its own commands. Later users only increase the count.
    /// </summary>
    internal void Acquire(bool shouldActivate)
    {
        if (usageCount++ == 0)
        {
            ResetTimers(true);
        }

        if (shouldActivate)
        {
            isActivated = true;
        }
    }

    /// <summary>
    /// Releases one use, discarding the activation flag.
    /// </summary>
    internal bool TryRelease()
    {
        return TryRelease(out _);
    }

    /// <summary>
    /// Returns true when the entry is now free: already dead, already at zero, or just dropped to
    /// zero. Returns false when other users remain; for example 2 to 1 returns false and 1 to 0
    /// returns true. The out value is the activation flag, read before anything else.
    /// </summary>
    internal bool TryRelease(out bool isActivated)
    {
        isActivated = this.isActivated;
        if (isDead || usageCount <= 0)
        {
            return true;
        }

        if (--usageCount > 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Clears the activation flag and reports whether the entry currently has no users.
    /// </summary>
    internal bool Deactivate()
    {
        isActivated = false;
        return usageCount == 0;
    }

    /// <summary>
    /// Setting Connected makes later ConnectAsync calls return the existing task instead of
    /// reconnecting a closed entry. The isDead guard makes repeated calls return at once. The
    /// folder binding is released before the connection closes, and the going-offline flag is
    /// passed only when the account goes offline because of a restriction.
    /// </summary>
    public async Task CloseAsync(string reason, CancellationToken cancellationToken = default)
    {
        Connected = true;

        if (isDead)
        {
            return;
        }

        isDead = true;

        ReleaseFolderInfo();

        account.Logger?.EnqueueMessage($">>> {nameof(ConnectionPoolEntry)}.{nameof(CloseAsync)}(): {reason}");

        var isGoingOffline = account.GoingOfflineReason == OfflineReason.Restriction;
        await Connection.CloseAsync(isGoingOffline, cancellationToken).ConfigureAwait(false);
        await DisposeTimersAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Unlike CloseAsync, this has no isDead guard and always passes true to Connection.CloseAsync.
    /// It is the path used when connecting fails.
    /// </summary>
    public async Task CloseNowAsync(string reason)
    {
        Connected = true;
        isDead = true;

        ReleaseFolderInfo();

        account.Logger?.EnqueueMessage($">>> {nameof(ConnectionPoolEntry)}.{nameof(CloseNowAsync)}(): {reason}");

        await Connection.CloseAsync(true).ConfigureAwait(false);
        await DisposeTimersAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Only the first call starts ConnectInternalAsync; later calls, including calls after a close,
    /// get the same task back.
    /// </summary>
    public Task ConnectAsync(CancellationToken cancellationToken)
    {
        if (Connected)
        {
            return connectionTask;
        }

        Connected = true;

        return connectionTask = ConnectInternalAsync(cancellationToken);
    }

    /// <summary>
    /// Full connect sequence: optional credential prompt, TCP/TLS connect, capabilities, STARTTLS,
    /// server-type detection, authentication retry loop, ID, namespaces, ENABLE extensions, then
    /// publishing capabilities and type on the account. Any failure closes the entry with
    /// CloseNowAsync and rethrows or wraps the error.
    /// </summary>
    internal async Task ConnectInternalAsync(CancellationToken cancellationToken)
    {
        // Becomes true once the link is encrypted, through implicit TLS or STARTTLS. It gates
        // sending the client identification command.
        var unTlsify = false;

        // Null credentials do not enter this branch, since null "is false" does not match. A
        // missing password prompts the controller on a thread-pool thread; refusal throws
        // CommandAbortedException if cancelled, otherwise AuthenticationAbortedException.
        if (account.Credentials?.PasswordIsSet is false)
        {
            // If we have no password, let's check with the controller before going our separate ways.
            await Task.Run(() =>
            {
                if (!account.Controller.ReacquireCredentials(account.Credentials!, string.Empty, cancellationToken, false))
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new CommandAbortedException();
                    }

                    ThrowAuthenticationAborted();
                }
            }).ConfigureAwait(false);
        }

        try
        {
            IImapCapabilities? cap = null;
            string? testGreeting;

            try
            {
                // A test stream callback replaces host, port and TLS setup, so unTlsify stays
                // false on that path.
                if (account.IMAPConfiguration.TestHostStreamCallback is not null)
                {
                    (testGreeting, cap) =
                        await Connection.ConnectAsync(account.IMAPConfiguration.TestHostStreamCallback, cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    // Only the special-port mode connects with TLS from the start. Certificate
                    // checks are passed to the controller together with the configured host name.
                    var usingTls = account.IMAPConfiguration.SSL == TlsType.UseTlsOnSpecialPort;
                    (testGreeting, cap) = await Connection
                        .ConnectAsync(
                            account.IMAPConfiguration.Host,
                            account.IMAPConfiguration.Port,
                            usingTls,
                            (sender, certificate, chain, policyErrors) => account.Controller.ValidateCertificate(account.IMAPConfiguration.Host, certificate, chain, policyErrors, cancellationToken, null),
                            cancellationToken).ConfigureAwait(false);

                    if (usingTls)
                    {
                        unTlsify = true;
                    }
                }
            }
            catch (Exception ex) when (ex is IOException or SocketException)
            {
                // Socket error codes are copied into the exception's Data dictionary, when it is
                // writable, so they are kept once the exception is wrapped in ConnectionException.
                if (ex is SocketException se && ex.Data is not null && !ex.Data.IsReadOnly)
                {
                    se.Data["ErrorCode"] = se.ErrorCode;
                    se.Data["NativeErrorCode"] = se.NativeErrorCode;
                    se.Data["SocketErrorCode"] = se.SocketErrorCode;
                }

                throw new ConnectionException(account, Protocols.Imap.Resources.Imap.ConnectionFailed, ex);
            }

            // Cancelling after the socket is open disposes the connection, which ends any command
            // in progress. The registration is disposed in the finally block once connection setup
            // ends.
            var token = cancellationToken.Register(() => _ = Connection.DisposeAsync());

            try
            {
                testGreeting ??= string.Empty;

                // Capabilities from the greeting are used when present; otherwise an explicit
                // CAPABILITY command is sent. An empty set is the last fallback.
                capabilities = advancedParameters.Override(
                    cap ?? await Connection.RunCapabilityCommandAsync().ConfigureAwait(false)
                    ?? EmptyImapCapabilities.Instance);

                // A configuration that requires TLS aborts with an error if the server does not
                // offer STARTTLS, so it never continues over plain text.
                if (account.IMAPConfiguration.SSL == TlsType.UseTlsAlways && !capabilities.CanStartTls)
                {
                    throw new ConnectionException(account, Protocols.Imap.Resources.Imap.CanTStartSecuredCommunication);
                }

                // STARTTLS is tried in every mode except no-TLS and implicit-TLS, whenever the
                // server advertises it. After it succeeds, capabilities are fetched again because
                // the list sent before TLS must not be trusted. The configuration, and the binding
                // account's configuration, are then set to always require TLS.
                if (account.IMAPConfiguration.SSL != TlsType.NoTls && account.IMAPConfiguration.SSL != TlsType.UseTlsOnSpecialPort && Capabilities.CanStartTls)
                {
                    var startTlsResponse = await Connection.StartTlsAsync(
                        account.IMAPConfiguration.Host,
                        (sender, certificate, chain, policyErrors) => account.Controller.ValidateCertificate(account.IMAPConfiguration.Host, certificate, chain, policyErrors, cancellationToken, null)).ConfigureAwait(false);

                    if (!startTlsResponse)
                    {
                        // A failed STARTTLS while the account is going offline is reported as an
                        // abort, not a connection error.
                        if (goingOfflineToken.IsCancellationRequested)
                        {
                            throw new AbortedException(Protocols.Imap.Resources.Imap.ConnectionCouldNotBeCreated);
                        }

                        throw new ConnectionException(account, Protocols.Imap.Resources.Imap.CanTStartSecuredCommunication2, startTlsResponse.ToString());
                    }

                    capabilities = advancedParameters.Override(
                        await Connection.RunCapabilityCommandAsync().ConfigureAwait(false)
                        ?? EmptyImapCapabilities.Instance);

                    unTlsify = true;
                    account.IMAPConfiguration.SSL = TlsType.UseTlsAlways;

                    if (account.BindingAccount is ImapAccount imap)
                    {
                        imap.IMAPConfiguration.SSL = TlsType.UseTlsAlways;
                    }
                }

                // Detection order is host name (constructor), then capabilities, then greeting,
                // and later the ID response. Each step only runs when no type is forced.
                if (DetectServerType)
                {
                    if (ImapAccount.TryDetectServerTypeFromCapabilities(Capabilities, out var detectedServerType))
                    {
                        serverType = detectedServerType;
                    }
                    else if (ImapAccount.TryDetectServerTypeFromGreeting(testGreeting, out detectedServerType))
                    {
                        serverType = detectedServerType;
                    }
                }

                // Authentication is skipped when the server already reports the session as
                // authenticated, or when advanced parameters force pre-authentication.
                if (Connection.AuthenticationState == AuthenticationState.NonAuthenticated
                    && !advancedParameters.ForcePreauth)
                {
                    // The client identification command is sent only over an encrypted link. Its
                    // type defaults to "EM-UUID" and its value to the root configuration UID, and
                    // either can be replaced by a parameter.
                    if (capabilities.HasCapability(ImapCapabilities.ClientId) && unTlsify)
                    {
                        if (loggingEnabled && advancedParameters.ClientId != null)
                        {
                            TraceLog("Forcing ClientId from parameter");
                        }

                        if (loggingEnabled && advancedParameters.ClientIdType != null)
                        {
                            TraceLog("Forcing ClientIdType from parameter");
                        }

                        _ = await Connection.RunCommandAsync(
                            Command.ClientId(advancedParameters.ClientIdType ?? "EM-UUID", advancedParameters.ClientId ?? GetRootConfigurationUid(account.BindingAccount)), null).ConfigureAwait(false);
                    }

                    // Without credentials the connection aborts, and the error lists the schemes
                    // the server advertised.
                    var credentials = account.Credentials;
                    if (credentials is null)
                    {
                        throw new ConnectionException(
                            account,
                            string.Format(Protocols.Imap.Resources.Imap.AuthenticationAborted, string.Join(", ", Capabilities.AuthenticationSchemes)));
                    }

                    var capAfterAuthentication = default(IImapCapabilities?);
                    // Each pass takes a fresh client credential, tries SASL and possibly LOGIN,
                    // and on failure asks the controller for new credentials before trying again.
                    // The loop ends on success, on an exception, or when cancellation is
                    // requested.
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        BasicResponse? response = default;
                        capAfterAuthentication = null;
                        var clientCredentials = credentials.GetClientCredential();
                        if (clientCredentials is null)
                        {
                            throw new ConnectionException(
                                account,
                                string.Format(Protocols.Imap.Resources.Imap.AuthenticationAborted, string.Join(", ", Capabilities.AuthenticationSchemes)));
                        }

                        var authenticationSchemes = Capabilities.AuthenticationSchemes;
                        // A forced mechanism replaces the advertised list, so SaslFactory can only
                        // choose that one.
                        var forcedAuth = advancedParameters.ForcedAuth;
                        if (forcedAuth is not null)
                        {
                            authenticationSchemes = [forcedAuth];
                            if (loggingEnabled)
                            {
                                TraceLog("FORCING AUTH " + forcedAuth);
                            }
                        }

                        // The TLS transport context is passed along so mechanisms that bind to the
                        // channel can use it.
                        var authenticationMechanism = SaslFactory.GetMechanism(authenticationSchemes, clientCredentials, Connection.TransportContext);
                        if (authenticationMechanism is not null)
                        {
                            (response, capAfterAuthentication) = await Connection
                                .AuthenticateAsync(authenticationMechanism, clientCredentials, Capabilities.HasCapability(ImapCapabilities.SaslIR)).ConfigureAwait(false);
                        }

                        // LOGIN is the fallback when the forced mechanism is LOGIN, or when
                        // AUTH=LOGIN is not advertised and the credential is neither OAuth2 nor
                        // default. Because && binds tighter than ||, those are the two cases. With
                        // no fallback and no mechanism at all, the connection aborts. A failed
                        // SASL attempt with no fallback keeps its failure response.
                        if (authenticationMechanism is null || response is null || !response)
                        {
                            var forcedAuthLower = advancedParameters.ForcedAuth;
                            if (string.Equals(forcedAuthLower, "LOGIN", StringComparison.OrdinalIgnoreCase)
                                || !Capabilities.HasCapability(ImapCapabilities.AuthLogin)
                                && clientCredentials is not (OAuth2ClientCredential or DefaultClientCredential))
                            {
                                (response, capAfterAuthentication) = await Connection.LoginAsync(clientCredentials.AuthenticationIdWithDomain, clientCredentials.Password ?? string.Empty)
                                    .ConfigureAwait(false);
                            }
                            else if (authenticationMechanism is null)
                            {
                                throw new ConnectionException(account, string.Format(Protocols.Imap.Resources.Imap.AuthenticationAborted, string.Join(", ", authenticationSchemes)));
                            }
                        }

                        // BasicResponse converts to bool, and success leaves the retry loop with
                        // its post-authentication capabilities.
                        if (response)
                        {
                            break;
                        }

                        var resMessage = response.Message;
                        // The 13-character "AUTHENTICATE " prefix is removed before the text is
                        // shown to the controller; for example "AUTHENTICATE failed" becomes
                        // "failed".
                        if (resMessage.StartsWith("AUTHENTICATE ", StringComparison.OrdinalIgnoreCase))
                        {
                            resMessage = resMessage.Substring(13);
                        }

                        // An ALERT response code ends the loop with a LoginException, using the
                        // alert text or, if that is blank, the whole response message. One server
                        // type is exempt and goes on to the credential prompt.
                        if (response.ResponseCode is AlertResponseCode alert)
                        {
                            var message = alert.AlertMessage;
                            if (ServerType != ImapServerType.Zoho)
                            {
                                if (string.IsNullOrWhiteSpace(message))
                                {
                                    throw new LoginException(account, response.Message);
                                }

                                throw new LoginException(account, message);
                            }
                        }

                        // The controller may show the server message and collect new credentials.
                        // A refusal throws CommandAbortedException on cancellation, otherwise
                        // AuthenticationAbortedException.
                        if (!account.Controller.ReacquireCredentials(credentials, resMessage, cancellationToken, false))
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                throw new CommandAbortedException();
                            }

                            ThrowReauthenticationAborted();
                        }
                    }

                    // Capabilities often change after login, so they come from the authentication
                    // response or from a fresh CAPABILITY command.
                    capabilities = advancedParameters.Override(
                        capAfterAuthentication ?? await Connection.RunCapabilityCommandAsync().ConfigureAwait(false) ?? EmptyImapCapabilities.Instance);
                }

                string? serverSoftwareFromId = null;
                // The server's ID reply gives its software name for telemetry and, when detection
                // is on, the server type.
                if (capabilities.CanId)
                {
                    // The ID command is used to exchange information about the client and the server respectively, i.e. which IMAP server are we using and which client connects.
                    var (result, idResponse) = await Connection.RunCommandAsync<IdNotification>(Command.Id(account.Controller.ApplicationName, account.Controller.ApplicationVersion), true).ConfigureAwait(false);

                    CheckExchangeBug(result);

                    serverSoftwareFromId = idResponse?.Name;

                    if (DetectServerType)
                    {
                        // When the type is still unknown and the server answered with NIL, ID is
                        // sent once more with NIL before detection.
                        if (ServerType == ImapServerType.Unknown && idResponse?.WasNil == true)
                        {
                            (_, idResponse) = await Connection.RunCommandAsync<IdNotification>(Command.ID_NIL, true).ConfigureAwait(false);
                        }

                        // When no ID notification was parsed but the tagged reply text starts with
                        // "ID (", the part after the first three characters is parsed instead; for
                        // example "ID (...)" is parsed as "(...)".
                        if (idResponse is null && result.Message.StartsWith("ID (", StringComparison.OrdinalIgnoreCase))
                        {
                            idResponse = IdNotification.ParseFromInput(result.Message[3..]);
                        }

                        var softwareFromIdResponse = idResponse?.Name;
                        if (softwareFromIdResponse is not null)
                        {
                            serverSoftwareFromId = softwareFromIdResponse;
                        }

                        if (ImapAccount.TryDetectServerTypeFromId(idResponse, out var detectedServerType))
                        {
                            serverType = detectedServerType;
                        }
                    }
                }

                // An undetected type is stored as Other so later checks never see Unknown.
                if (serverType == ImapServerType.Unknown)
                {
                    serverType = ImapServerType.Other;
                }

                // Some server types make the account synchronise raw messages from now on; this
                // flag is set on the configuration, not just on this connection.
                if (serverType.ForceRawSync())
                {
                    account.IMAPConfiguration.SyncMessagesRaw = true;
                }

                // ANNOTATE and METADATA are removed from the capabilities for server types marked
                // as lacking them, unless the user forced the capability on.
                if (ServerType.DoesNotSupportAnnotate() && !advancedParameters.ForcedCapabilities.Contains("ANNOTATE-EXPERIMENT-1", StringComparer.OrdinalIgnoreCase))
                {
                    capabilities = capabilities.WithOverride([], ["ANNOTATE-EXPERIMENT-1"]);
                }

                if (ServerType.DoesNotSupportMetadata() && !advancedParameters.ForcedCapabilities.Contains("METADATA", StringComparer.OrdinalIgnoreCase))
                {
                    capabilities = capabilities.WithOverride([], ["METADATA"]);
                }

                // Namespaces are loaded once per account, and only when the account is not bound
                // to another IMAP account. CompareExchange with null for both values is used as an
                // atomic read.
                if (account.BindingAccount is not ImapAccount && Interlocked.CompareExchange(ref account.namespaces, null, null) is null)
                {
                    if (Capabilities.HasCapability(ImapCapabilities.Namespace))
                    {
                        var (namespaceResponse, namespaces) = await Connection.RunNamespaceCommandAsync().ConfigureAwait(false);
                        CheckExchangeBug(namespaceResponse);

                        // A personal-namespace delimiter that is not NUL and differs from the
                        // stored one is saved to the account folder's record, so folder paths are
                        // built with the server's separator.
                        if (namespaceResponse.IsOK || namespaces is not null)
                        {
                            Interlocked.Exchange(ref account.namespaces, namespaces);
                            var delimiter = namespaces?.PersonalNamespace?.Delimiter;
                            if (delimiter.HasValue && delimiter.GetValueOrDefault() != '\0' && account.AccountFolder!.Delimiter != delimiter.GetValueOrDefault())
                            {
                                account.AccountFolder.dataObject.Delimiter = delimiter.GetValueOrDefault();
                                account.ItemRepositories.FolderRepository.ModifyItem(account.AccountFolder.dataObject, ["delimiter"]);
                            }
                        }
                    }

                    // If no namespaces were stored, an empty descriptor is installed so later
                    // connections skip the NAMESPACE request.
                    Interlocked.CompareExchange(ref account.namespaces, new SimpleNamespaceDescriptor(null, null, null), null);
                }

                if (loggingEnabled)
                {
                    if (advancedParameters.OverrideCapabilities)
                    {
                        if (advancedParameters.ForcedCapabilities.Count > 0)
                        {
                            TraceLog($"FORCED CAPABILITIES: {string.Join(' ', advancedParameters.ForcedCapabilities)}");
                        }

                        if (advancedParameters.DisabledCapabilities.Count > 0)
                        {
                            TraceLog($"DISABLED CAPABILITIES: {string.Join(' ', advancedParameters.DisabledCapabilities)}");
                        }
                    }

                    if (DetectServerType)
                    {
                        TraceLog($"Detected server type: {ServerType}");
                    }
                    else
                    {
                        TraceLog($"FORCED SERVER TYPE: {ServerType}");
                    }
                }

                // After ENABLE QRESYNC: a failed command removes QRESYNC and CONDSTORE; success
                // with neither enabled removes both, except for one server type; success with only
                // CONDSTORE enabled removes QRESYNC, except for that same type.
                if (capabilities.HasCapability(ImapCapabilities.QResync))
                {
                    var (result, enabledResult) = await Connection.RunCommandAsync<EnabledNotification>(Command.EnableQRESYNC, true).ConfigureAwait(false);

                    var hasQresync = enabledResult?.EnabledCapabilities.HasFlag(ImapCapabilities.QResync) == true;
                    var hasQresyncOrCondstore = (enabledResult?.EnabledCapabilities.HasFlag(ImapCapabilities.CondStore) == true)
                        || hasQresync;

                    if (!result)
                    {
                        TraceLog($"Server advertised CONDSTORE capability but it is NOT ENABLED");
                        capabilities = capabilities.WithOverride([], ["QRESYNC", "CONDSTORE"]);
                    }
                    else if (!hasQresyncOrCondstore)
                    {
                        if (serverType != ImapServerType.iCloud)
                        {
                            TraceLog($"Server advertised CONDSTORE capability but it is NOT ENABLED");
                            capabilities = capabilities.WithOverride([], ["QRESYNC", "CONDSTORE"]);
                        }
                    }
                    else if (!hasQresync && serverType != ImapServerType.iCloud)
                    {
                        TraceLog($"Server advertised QRESYNC capability but it is NOT ENABLED");
                        capabilities = capabilities.WithOverride([], ["QRESYNC"]);
                    }
                }
                else if (capabilities.HasCapability(ImapCapabilities.CondStore))
                {
                    // Server does not advertise QRESYNC but does CONDSTORE
                    if (capabilities.HasCapability(ImapCapabilities.ESearch))
                    {
                        // Server advertises support for CONDSTORE and ESEARCH, let's try to enable
                        var (result, enabledResult) = await Connection.RunCommandAsync<EnabledNotification>(Command.Enable("CONDSTORE"), true).ConfigureAwait(false);
                        // CONDSTORE is only enabled when ESEARCH is also advertised. A failed
                        // ENABLE removes it, and so does a reply that does not list it as enabled,
                        // except for one server type.
                        if (!result)
                        {
                            TraceLog($"Server advertised CONDSTORE capability but it is NOT ENABLED");
                            capabilities = capabilities.WithOverride([], ["CONDSTORE"]);
                        }
                        else if (enabledResult?.EnabledCapabilities.HasFlag(ImapCapabilities.CondStore) != true)
                        {
                            if (serverType != ImapServerType.iCloud)
                            {
                                TraceLog($"Server advertised CONDSTORE capability but it is NOT ENABLED");
                                capabilities = capabilities.WithOverride([], ["CONDSTORE"]);
                            }
                        }
                    }
                }

                // UIDONLY counts only when ENABLE succeeds and the reply lists it. Otherwise it is
                // removed so no command assumes UID-only mode.
                if (capabilities.HasCapability(ImapCapabilities.UidOnly))
                {
                    var (result, enabledResult) = await Connection.RunCommandAsync<EnabledNotification>(Command.Enable("UIDONLY"), true).ConfigureAwait(false);

                    if (result && enabledResult?.EnabledCapabilities.HasFlag(ImapCapabilities.UidOnly) == true)
                    {
                        UidOnlyEnabled = true;
                    }
                    else
                    {
                        TraceLog($"Server advertised UIDONLY capability but it is NOT ENABLED");
                        capabilities = capabilities.WithOverride([], ["UIDONLY"]);
                    }
                }

                // Share this instance of detected capabilities among any new connections
                account.IMAPConfiguration.Capabilities = account.cachedCapabilities = capabilities;
                // Capabilities and server type are cached on the account and its configuration so
                // new connections can reuse them.
                account.IMAPConfiguration.ServerType = account.cachedServerType = ServerType;
                account.Telemetry?.Update(testGreeting, serverSoftwareFromId, ServerType, capabilities);

                // Non-synchronising literals are allowed on this connection only when the final
                // capability set advertises them.
                Connection.CanLiteralPlus = capabilities.HasCapability(ImapCapabilities.LiteralPlus);
                Connection.CanLiteralMinus = capabilities.HasCapability(ImapCapabilities.LiteralMinus);

                if (Capabilities.HasCapability(ImapCapabilities.Imap4Rev2) && ServerType.IsIceWarp())
                {
                    // Server is IMAP4rev2, but might not be able to create SPECIAL-USE folders, let's set the property to create localized SPECIAL-USE folders
                    account.IMAPConfiguration.CreateLocalizedSpecialFolders = true;
                }
            }
            finally
            {
                // Ends the cancellation hook so a later cancellation of the caller's token can no
                // longer dispose a connection that has finished setting up.
                token.Dispose();
            }
        }
        catch (Exception ex)
        {
            // Any failure closes the entry at once. Cancellation turns other errors into
            // OperationCanceledException, known IMAP and connection exceptions are rethrown, and
            // everything else is wrapped in ConnectionException with its message.
            await CloseNowAsync($"Failed to connect: {ex}").ConfigureAwait(false);

            if (cancellationToken.IsCancellationRequested && ex is not OperationCanceledException)
            {
                throw new OperationCanceledException("Connect operation was cancelled", ex, cancellationToken);
            }

            if (ex is AbortedException or ConnectionException or ImapException or ObjectDisposedException or ByeException or ConnectionLostException or OperationCanceledException)
            {
                throw;
            }

            throw new ConnectionException(account, ex.Message, ex);
        }
    }

    /// <summary>
    /// Throwing from a separate non-inlined method keeps the throw out of the caller's body.
    /// DoesNotReturn tells flow analysis that code after the call is not reached.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [DoesNotReturn]
    internal static void ThrowAuthenticationAborted()
    {
        throw new AuthenticationAbortedException();
    }

    /// <summary>
    /// Follows BindingAccount links while the next account is also bindable, and returns the
    /// configuration UID of the account where that stops. For example, with A bound to B, B bound
    /// to C, and C not bindable, the loop moves from A to B, stops there, and returns B's UID.
    /// </summary>
    internal static string GetRootConfigurationUid(IBindingAccount account)
    {
        while (true)
        {
            if (account is not IBindableAccount ba || ba.BindingAccount is not IBindableAccount)
            {
                break;
            }

            account = ba.BindingAccount;
        }

        return account.Configuration.ConfigurationUID;
    }

    /// <summary>
    /// Same exception type as ThrowAuthenticationAborted, used when a re-prompt after a failed
    /// login is refused.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [DoesNotReturn]
    internal static void ThrowReauthenticationAborted()
    {
        throw new AuthenticationAbortedException();
    }

    /// <summary>
    /// Selects a folder on this connection and binds its FolderInfo. It returns early when dead or
    /// when the folder is already selected. QRESYNC parameters are built from cached state, and
    /// there is one retry for a case-changed path. A success or failure handler then runs under the
    /// lock, and finally IDLE starts if nobody holds the entry.
    /// </summary>
    public async Task SelectFolderAsync(Folder folder)
    {
        try
        {
            if (isDead)
            {
                return;
            }

            if (!TryGetSelectPathAndFolderInfo(out var selectPath, out var newActiveFolderInfo))
            {
                return;
            }

            QResyncSelectParameter? qresync = null;
            // QRESYNC data is sent only with a known UIDVALIDITY and a positive temporary MODSEQ.
            // When content is not fully synchronised, the known-UID range is limited to the synced
            // span; for example lowest 10 and highest 250 give 10:250.
            if (Capabilities.HasCapability(ImapCapabilities.QResync))
            {
                var uidValidity = newActiveFolderInfo.CommandProperties.CachedUidValidity;
                if (uidValidity > 0)
                {
                    var modSeq = newActiveFolderInfo.SynchronizationProperties.TempSyncModSeq;
                    if (modSeq > 0)
                    {
                        qresync = new QResyncSelectParameter(uidValidity, (ulong)modSeq);
                        if (!newActiveFolderInfo.SynchronizedContent)
                        {
                            var synchedFirst = newActiveFolderInfo.CommandProperties.LowestSyncedUid;
                            if (synchedFirst > 0)
                            {
                                var synchedLast = newActiveFolderInfo.CommandProperties.HighestSyncedUid;
                                if (synchedLast >= synchedFirst)
                                {
                                    qresync.Range = new SequenceSet(synchedFirst, synchedLast);
                                }
                            }
                        }
                    }
                }
            }

            var folderNoLongerOnServer = false;
            // CONDSTORE is requested when either form of the capability is present, and
            // annotations when ANNOTATE is advertised.
            var response = await Connection.RunSelectCommandAsync(selectPath, newActiveFolderInfo, Capabilities.HasCondStore || Capabilities.HasIWCondStore, Capabilities.HasCapability(ImapCapabilities.Annotate), qresync).ConfigureAwait(false);
            CheckExchangeBug(response);
            // For the server type tested here, a NONEXISTENT failure on a path starting "INBOX/"
            // in any case is retried once with the prefix case flipped and without CONDSTORE,
            // annotations or QRESYNC.
            if (ImapServerTypeExtensions.IsGmail(ServerType) && !response && response.ResponseCode is NonExistentResponseCode && selectPath.StartsWith("INBOX/", StringComparison.OrdinalIgnoreCase))
            {
                // Original folder does not exist, perhaps it's the pre-Gmail version cached by us, let's check if new name works as well
                qresync = null;
                // "INBOX/Work" is retried as "Inbox/Work"; any other casing, such as "Inbox/Work",
                // is retried as "INBOX/Work". The first six characters are the prefix.
                if (selectPath.StartsWith("INBOX/", StringComparison.Ordinal))
                {
                    selectPath = $"Inbox/{selectPath[6..]}";
                }
                else
                {
                    selectPath = $"INBOX/{selectPath[6..]}";
                }

                response = await Connection.RunSelectCommandAsync(selectPath, newActiveFolderInfo, false, false, null).ConfigureAwait(false);

                // If the retry also fails, LIST checks the path. A missing entry, or one with a
                // different delimiter, marks the folder as gone so HandleBadResponse throws
                // FolderNoLongerOnServerException.
                if (!response)
                {
                    // Perhaps folder does not exist (anymore)
                    var listResponse = await Connection.RunListCommandAsync(false, selectPath).ConfigureAwait(false);
                    var match = listResponse.FirstOrDefault(ln => ln.Path.Equals(selectPath));
                    if (match is null || match.Delimiter != folder.Delimiter)
                    {
                        folderNoLongerOnServer = true;
                    }
                }
            }

            // For this server type, NOTIFY is sent after selecting the Inbox, so STATUS
            // notifications for other folders reach ProcessNotificationAsync.
            if (response && serverType == ImapServerType.Dovecot)
            {
                if (capabilities.HasCapability(ImapCapabilities.Notify) && advancedParameters.ResynchronizeChangedFolders && folder.SpecialType == SpecialFolderType.Inbox)
                {
                    _ = await Connection.RunCommandAsync(Command.Notify(), null).ConfigureAwait(false);
                }
            }

            // Cleared before the handlers run; HandleOkResponse sets it again only when the
            // QRESYNC select really resumed.
            QResyncActive = false;
            bool closed;
            if (response)
            {
                HandleOkResponse(out closed);
            }
            else
            {
                HandleBadResponse(out closed);
            }

            // The handlers report closed when ReleaseFolderInfo or death happened during the
            // SELECT; the method then returns quietly without starting IDLE.
            if (closed)
            {
                return;
            }

            // An entry nobody holds goes straight into its keepalive step, which enters IDLE when
            // supported.
            if (IsIdle)
            {
                await IdleAsync().ConfigureAwait(false);
            }

            // Under the lock, rejects dead entries and folders that are already active. It clears
            // folderInfoReleased and resets the fields the SELECT response fills in, so values
            // from this SELECT are not mixed with older ones.
            bool TryGetSelectPathAndFolderInfo([NotNullWhen(true)] out string? selectPath, [NotNullWhen(true)] out FolderInfo? newActiveFolderInfo)
            {
                using (var scope = releaseFolderInfoLock.EnterScope())
                {
                    lastReleaseFolderInfoLockEnter = nameof(TryGetSelectPathAndFolderInfo);
                    if (!isDead && ActiveFolder != folder)
                    {
                        selectPath = account.GetSelectPath(folder);
                        newActiveFolderInfo = account.GetFolderInfo(folder);
                        newActiveFolderInfo.ValidateContentVersionId(); // In case this is the first time this folder is accessed after an upgrade

                        folderInfoReleased = false;

                        // Prepare for the upcoming SELECT command
                        newActiveFolderInfo.CommandProperties.UidNext = 0;
                        newActiveFolderInfo.CommandProperties.UidValidity = null;
                        newActiveFolderInfo.CommandProperties.SelectModSeq = 0;
                        newActiveFolderInfo.SynchronizationProperties.ReceivedExistsFromSelect = false;
                        return true;
                    }
                }

                lastReleaseFolderInfoLockRelease = nameof(TryGetSelectPathAndFolderInfo);
                selectPath = null;
                newActiveFolderInfo = null;
                return false;
            }

            // Binds the newly selected folder unless a release or death happened meanwhile. The
            // old FolderInfo is handed back to the account before the new one is installed, and
            // both get their synchronisation properties reset.
            void HandleOkResponse(out bool isDead)
            {
                using (var scope = releaseFolderInfoLock.EnterScope())
                {
                    lastReleaseFolderInfoLockEnter = "OkResponse";
                    if (folderInfoReleased || IsDead)
                    {
                        // ReleaseFolderInfo has executed, don't touch anything in the folder info arrays
                        isDead = true;
                    }
                    else
                    {
                        isDead = false;
                        // A SELECT HIGHESTMODSEQ lower than the highest MODSEQ already known is
                        // logged and both stored MODSEQ values are set to zero. For example,
                        // select 90 against known 120 gives 0 and 0.
                        if (newActiveFolderInfo.CommandProperties.SelectModSeq > 0 && newActiveFolderInfo.CommandProperties.SelectModSeq < newActiveFolderInfo.CommandProperties.HighestModSeq)
                        {
                            account.WorkerStatus.AddCustomLogEntry($"{folder.ToLogString()}: WARNING: Unexpected HIGHESTMODSEQ ({newActiveFolderInfo.CommandProperties.SelectModSeq}) change compared to highest known MODSEQ ({newActiveFolderInfo.CommandProperties.HighestModSeq}), resetting to 0", string.Empty);
                            TraceLog($"WARNING: Unexpected HIGHESTMODSEQ ({newActiveFolderInfo.CommandProperties.SelectModSeq}) change compared to highest known MODSEQ ({newActiveFolderInfo.CommandProperties.HighestModSeq}), resetting to 0");
                            newActiveFolderInfo.CommandProperties.HighestModSeq = newActiveFolderInfo.SynchronizationProperties.TempSyncModSeq = 0;
                        }

                        ActiveFolder = folder;
                        var oldFolderInfo = ActiveFolderInfo;
                        if (oldFolderInfo is not null)
                        {
                            account.ReleaseFolderInfo(oldFolderInfo.Folder);
                            oldFolderInfo.SynchronizationProperties.Reset();
                        }

                        ActiveFolderInfo = newActiveFolderInfo;
                        newActiveFolderInfo.SynchronizationProperties.Reset();
                        // QRESYNC counts as active only when it was sent, the cached UIDVALIDITY
                        // is positive and matches the one just returned, and the server reported a
                        // positive MODSEQ.
                        if (qresync is not null
                            && newActiveFolderInfo.CommandProperties.CachedUidValidity > 0
                            && newActiveFolderInfo.CommandProperties.UidValidity == newActiveFolderInfo.CommandProperties.CachedUidValidity
                            && newActiveFolderInfo.CommandProperties.SelectModSeq > 0)
                        {
                            QResyncActive = true;
                        }
                    }
                }

                lastReleaseFolderInfoLockRelease = "OkResponse";
            }

            // Undoes the pre-SELECT preparation on the failed folder's FolderInfo and keeps an
            // already bound folder bound. It then logs the failure and throws, unless a release or
            // death made the result irrelevant.
            void HandleBadResponse(out bool isDead)
            {
                using (var scope = releaseFolderInfoLock.EnterScope())
                {
                    lastReleaseFolderInfoLockEnter = "BadResponse";
                    if (folderInfoReleased || IsDead)
                    {
                        // ReleaseFolderInfo has executed, don't touch anything in the folder info arrays
                        isDead = true;
                    }
                    else
                    {
                        isDead = false;
                        newActiveFolderInfo.CommandProperties.UidNext = 0;
                        newActiveFolderInfo.CommandProperties.UidValidity = null;
                        newActiveFolderInfo.CommandProperties.SelectModSeq = 0;
                        newActiveFolderInfo.SynchronizationProperties.ReceivedExistsFromSelect = false;
                        newActiveFolderInfo.SynchronizationProperties.Reset();
                        if (ActiveFolderInfo is not null)
                        {
                            // We've copied all properties to folderInfo, so we restore the usage to the active folder
                            folderInfoReleased = false;
                        }
                    }
                }

                lastReleaseFolderInfoLockRelease = "BadResponse";

                if (!isDead)
                {
                    TraceLog($"Failed to open folder {folder.ToLogString()}");
                    if (folderNoLongerOnServer)
                    {
                        // A vanished folder triggers a background refresh of the whole account
                        // folder tree before the exception is thrown. Both exceptions are marked
                        // WithQueueIgnore.
                        _ = Task.Run(() => account.FolderSynchronizer.SynchronizeSubfolders(account.AccountFolder!, SynchronizationPriority.BackgroundForced, $"Folder {selectPath} dissappeared from server"));
                        throw new FolderNoLongerOnServerException(account, folder, response.ToString()).WithQueueIgnore();
                    }

                    throw new FolderOpenException(account, folder, response.ToString()).WithQueueIgnore();
                }
            }
        }
        catch (Exception ex) when (ex is ByeException or ConnectionLostException)
        {
            // A lost connection during SELECT becomes an abort while the account goes offline, and
            // a ConnectionException otherwise.
            if (goingOfflineToken.IsCancellationRequested)
            {
                throw new AbortedException(Protocols.Imap.Resources.Imap.ConnectionCouldNotBeCreated, ex);
            }

            throw new ConnectionException(account, ex.Message, ex);
        }
    }

    /// <summary>
    /// Leaves the selected folder with UNSELECT when supported. Otherwise it sends EXAMINE on the
    /// same path and, if that succeeds, closes the whole connection. On success the folder binding
    /// is released; on failure it stays bound.
    /// </summary>
    public async Task CloseFolderAsync()
    {
        QResyncActive = false;

        if (ActiveFolder is null || isDead)
        {
            return;
        }

        BasicResponse response;
        if (Capabilities.HasCapability(ImapCapabilities.Unselect))
        {
            // UNSELECT if possible
            response = await Connection.RunCommandAsync(Command.UNSELECT, null).ConfigureAwait(false);
        }
        else
        {
            // If server does not support UNSELECT, let's run EXAMINE (less expensive than SELECT) so server can unselect active folder
            var folderPath = account.GetSelectPath(ActiveFolder);
            response = await Connection.RunCommandAsync(Command.Examine(folderPath), null).ConfigureAwait(false);
            if (response)
            {
                // CloseAsync already releases the folder info, so the ReleaseFolderInfo call below
                // returns at once through its flag check.
                await CloseAsync($"Closing folder {ActiveFolder.ToLogString()}").ConfigureAwait(false);
            }
        }

        if (response)
        {
            ReleaseFolderInfo();
        }
    }

    /// <summary>
    /// Turns one specific BAD reply text from one server type into a dedicated exception; all other
    /// responses pass through unchanged.
    /// </summary>
    private void CheckExchangeBug(BasicResponse response)
    {
        if (response.IsBAD && serverType == ImapServerType.Outlook)
        {
            if (response.Message.StartsWith("User is authenticated but not connected"))
            {
                throw new ExchangeUserIsAuthenticatedButNotConnectedImapException(account, response.Message);
            }
        }
    }
}
