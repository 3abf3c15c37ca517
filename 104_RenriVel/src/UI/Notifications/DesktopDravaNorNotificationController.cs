/*
 * Turns items queued by the sync synchronizer (pending account decisions, conflicts,
 * invalid-entity incidents and unsupported entities) into in-app notifications, and carries out
 * the matching sync action when the user presses a notification button. Each shown request id is
 * mapped in trackedNotifications to a context record; a button press removes that entry and routes
 * on the context type to resolve through the synchronizer, open a conflict dialog on the UI
 * thread, or show the notification again after failure. All collections and flags are guarded by
 * controllerLock, while notifier and synchronizer calls happen after the lock is released. Nothing
 * is shown until Initialize runs, and Dispose unsubscribes and dismisses every tracked
 * notification.
 */
using RenriVel.Collections;
using RenriVel.UI.InAppNotifications;

namespace RenriVel.UI.Notifications;

internal sealed class DesktopDravaNorNotificationController : IDisposable
{
    /// <summary>
    /// Button ids: the Create*Request factories attach them to buttons and
    /// InAppNotifier_ActionExecuted compares e.Button.Id against them, so a change must be made on
    /// both sides.
    /// </summary>
    private const string ActionAccept = "accept";
    private const string ActionDecline = "decline";
    private const string ActionResolve = "resolve";
    private const string ActionRepair = "repair-server-entity";
    private const string ActionDisable = "disable-entity-sync";
    private const string ActionConfirmDelete = "confirm-server-entity-delete";
    private const string ActionCancelDelete = "cancel-server-entity-delete";
    private const string ActionAcknowledgeUnsupported = "acknowledge-unsupported-entity";

    private readonly Sync.IEmSyncSynchronizer synchronizer;
    private readonly IInAppNotifier notifier;
    private readonly INotifyCollectionChanged<Accounts.IAccount> accounts;
    /// <summary>
    /// Runs a callback on the UI thread; OpenConflictDialog catches exceptions it throws
    /// synchronously and shows the conflict again with failure text.
    /// </summary>
    private readonly Action<Action> dispatchToUI;
    /// <summary>
    /// Returns the chosen resolution, or null when the dialog closes without one, in which case the
    /// conflict notification is shown again.
    /// </summary>
    private readonly Func<Sync.EmSyncConflictInfo, Sync.EmSyncConflictResolution?> showConflictDialog;
    private readonly Action<Exception> reportException;
    /// <summary>
    /// Guards every field below; it is held only for bookkeeping, never around notifier.Show,
    /// notifier.Dismiss or synchronizer calls made after the lock is released.
    /// </summary>
    private readonly Lock controllerLock = new();
    /// <summary>
    /// Keyed by notification request id; an entry is removed on the first action or dismissal, so
    /// each notification triggers at most one handler.
    /// </summary>
    private readonly Dictionary<Guid, TrackedNotification> trackedNotifications = [];
    /// <summary>
    /// Conflict request ids whose dialog is queued or open; ShowConflict skips these so no second
    /// notification appears while a dialog is pending.
    /// </summary>
    private readonly HashSet<Guid> openingConflictDialogs = [];
    /// <summary>
    /// Limits invalid-entity notifications to one per entity type; ReenqueueInvalidEntityIncident
    /// removes the type so the incident can be shown again.
    /// </summary>
    private readonly HashSet<Sync.Client.Generated.Models.EntityType> incidentsShownThisSession = [];
    /// <summary>
    /// Entries are cleared only by Dispose, so an unsupported (type, id) pair appears once per
    /// session even after it is acknowledged or dismissed.
    /// </summary>
    private readonly HashSet<(Sync.Client.Generated.Models.EntityType EntityType, Guid EntityId)> unsupportedShownThisSession = [];
    private bool initialized;
    private bool disposed;
    /// <summary>
    /// Set while a DravaNor account has been removed and none added back; CanShowNotification
    /// returns false while it is set.
    /// </summary>
    private bool notificationsSuppressedForRemovedAccount;

    public DesktopDravaNorNotificationController(
        Sync.IEmSyncSynchronizer synchronizer,
        IInAppNotifier notifier,
        INotifyCollectionChanged<Accounts.IAccount> accounts,
        Action<Action> dispatchToUI,
        Func<Sync.EmSyncConflictInfo, Sync.EmSyncConflictResolution?> showConflictDialog,
        Action<Exception> reportException)
    {
        ArgumentNullException.ThrowIfNull(synchronizer);
        ArgumentNullException.ThrowIfNull(notifier);
        ArgumentNullException.ThrowIfNull(accounts);
        ArgumentNullException.ThrowIfNull(dispatchToUI);
        ArgumentNullException.ThrowIfNull(showConflictDialog);
        ArgumentNullException.ThrowIfNull(reportException);

        this.synchronizer = synchronizer;
        this.notifier = notifier;
        this.accounts = accounts;
        this.dispatchToUI = dispatchToUI;
        this.showConflictDialog = showConflictDialog;
        this.reportException = reportException;
    }

    /// <summary>
    /// Subscribes before taking the snapshots, so an item queued in between is caught by an event
    /// handler; the Show methods skip duplicates, so an item seen by both paths appears once.
    /// </summary>
    public void Initialize()
    {
        List<Sync.EmSyncPendingAccountDecisionInfo> pendingDecisions;
        List<Sync.EmSyncConflictInfo> conflicts;
        List<Sync.EmSyncInvalidEntityIncident> invalidEntities;
        List<Sync.EmSyncUnsupportedEntityItem> unsupportedEntities;

        lock (controllerLock)
        {
            // Makes Initialize idempotent and prevents a disposed controller from subscribing
            // again.
            if (initialized || disposed)
                return;

            synchronizer.PendingAccountDecisionQueued += Synchronizer_PendingAccountDecisionQueued;
            synchronizer.EmSyncConflictQueued += Synchronizer_DravaNorConflictQueued;
            synchronizer.InvalidEntityIncidentQueued += Synchronizer_InvalidEntityIncidentQueued;
            synchronizer.UnsupportedEntityQueued += Synchronizer_UnsupportedEntityQueued;
            notifier.ActionExecuted += InAppNotifier_ActionExecuted;
            notifier.NotificationDismissed += InAppNotifier_NotificationDismissed;
            accounts.CollectionChanged += Accounts_CollectionChanged;
            initialized = true;

            // The snapshots are copied to lists under the lock and shown after it is released,
            // because each Show method takes the lock itself and then calls notifier.Show.
            pendingDecisions = [.. synchronizer.GetPendingAccountDecisions()];
            conflicts = [.. synchronizer.GetCurrentConflicts()];
            invalidEntities = [.. synchronizer.GetPendingInvalidEntityIncidents()];
            unsupportedEntities = [.. synchronizer.GetUnsupportedEntityItems()];
        }

        foreach (var pendingDecision in pendingDecisions)
            ShowPendingAccountDecision(pendingDecision);

        foreach (var conflict in conflicts)
            ShowConflict(conflict);

        foreach (var incident in invalidEntities)
            ShowInvalidEntityIncident(incident);

        foreach (var item in unsupportedEntities)
            ShowUnsupportedEntity(item);
    }

    public void Dispose()
    {
        List<InAppNotificationRequest> notificationsToDismiss;
        lock (controllerLock)
        {
            // Dispose runs once; setting disposed first makes any Show method or
            // OpenConflictDialog that runs afterwards return without doing anything.
            if (disposed)
                return;

            disposed = true;
            if (initialized)
            {
                synchronizer.PendingAccountDecisionQueued -= Synchronizer_PendingAccountDecisionQueued;
                synchronizer.EmSyncConflictQueued -= Synchronizer_DravaNorConflictQueued;
                synchronizer.InvalidEntityIncidentQueued -= Synchronizer_InvalidEntityIncidentQueued;
                synchronizer.UnsupportedEntityQueued -= Synchronizer_UnsupportedEntityQueued;
                notifier.ActionExecuted -= InAppNotifier_ActionExecuted;
                notifier.NotificationDismissed -= InAppNotifier_NotificationDismissed;
                accounts.CollectionChanged -= Accounts_CollectionChanged;
                initialized = false;
            }

            // Requests are collected under the lock and dismissed after it, so notifier callbacks
            // raised by Dismiss never run while the lock is held.
            notificationsToDismiss = [.. trackedNotifications.Values.Select(notification => notification.Request)];
            trackedNotifications.Clear();
            openingConflictDialogs.Clear();
            incidentsShownThisSession.Clear();
            unsupportedShownThisSession.Clear();
        }

        DismissNotifications(notificationsToDismiss);
    }

    private void Synchronizer_PendingAccountDecisionQueued(object? sender, Sync.EmSyncPendingAccountDecisionInfoEventArgs e)
    {
        ShowPendingAccountDecision(e.Decision);
    }

    private void Synchronizer_DravaNorConflictQueued(object? sender, Sync.EmSyncConflictInfoEventArgs e)
    {
        ShowConflict(e.Conflict);
    }

    private void Synchronizer_InvalidEntityIncidentQueued(object? sender, Sync.EmSyncInvalidEntityIncidentEventArgs e)
    {
        ShowInvalidEntityIncident(e.Incident);
    }

    private void Synchronizer_UnsupportedEntityQueued(object? sender, Sync.EmSyncUnsupportedEntityItemEventArgs e)
    {
        ShowUnsupportedEntity(e.Item);
    }

    /// <summary>
    /// Shows at most one notification per decision RequestId; the failure text is added when the
    /// caller reports a failed action or the decision itself carries HasFailure.
    /// </summary>
    private void ShowPendingAccountDecision(Sync.EmSyncPendingAccountDecisionInfo decision, bool previousActionFailed = false)
    {
        InAppNotificationRequest request;
        lock (controllerLock)
        {
            // A decision already on screen with the same RequestId is not shown twice, which also
            // covers the overlap between Initialize's snapshot and an event.
            if (!CanShowNotification() || trackedNotifications.Values.Any(notification =>
                    notification.Context is PendingAccountDecisionContext context && context.Decision.RequestId == decision.RequestId))
            {
                return;
            }

            // The decision object is kept in the context so a later press resolves with the same
            // RequestId and Revision that were shown.
            request = CreatePendingAccountDecisionRequest(decision, previousActionFailed || decision.HasFailure);
            trackedNotifications.Add(request.Id, new TrackedNotification(request, new PendingAccountDecisionContext(decision)));
        }

        notifier.Show(request);
    }

    /// <summary>
    /// Skips a conflict that is already tracked or whose dialog is queued or open, so a conflict
    /// never appears both as a dialog and as a notification.
    /// </summary>
    private void ShowConflict(Sync.EmSyncConflictInfo conflict, bool previousActionFailed = false)
    {
        InAppNotificationRequest request;
        lock (controllerLock)
        {
            if (!CanShowNotification()
                || openingConflictDialogs.Contains(conflict.RequestId)
                || trackedNotifications.Values.Any(notification =>
                    notification.Context is ConflictContext context && context.RequestId == conflict.RequestId))
            {
                return;
            }

            request = CreateConflictRequest(previousActionFailed);
            // Only the RequestId is kept; ShowConflictDialog fetches the current conflict again
            // before showing it.
            trackedNotifications.Add(request.Id, new TrackedNotification(request, new ConflictContext(conflict.RequestId)));
        }

        notifier.Show(request);
    }

    private void ShowInvalidEntityIncident(Sync.EmSyncInvalidEntityIncident incident)
    {
        InAppNotificationRequest request;
        lock (controllerLock)
        {
            // HashSet.Add returns false when the type was already shown, so a second incident of
            // the same entity type this session is ignored.
            if (!CanShowNotification() || !incidentsShownThisSession.Add(incident.EntityType))
                return;

            request = CreateInvalidEntityRequest(incident);
            trackedNotifications.Add(request.Id, new TrackedNotification(request, new InvalidEntityContext(incident.EntityType, false)));
        }

        notifier.Show(request);
    }

    private void ShowUnsupportedEntity(Sync.EmSyncUnsupportedEntityItem item)
    {
        InAppNotificationRequest request;
        lock (controllerLock)
        {
            // Same once-per-session rule, keyed by the (EntityType, EntityId) pair instead of the
            // type alone.
            if (!CanShowNotification() || !unsupportedShownThisSession.Add((item.EntityType, item.EntityId)))
                return;

            request = CreateUnsupportedEntityRequest(item);
            trackedNotifications.Add(request.Id, new TrackedNotification(request, new UnsupportedEntityContext(item.EntityType, item.EntityId)));
        }

        notifier.Show(request);
    }

    private void InAppNotifier_ActionExecuted(object? sender, InAppNotificationActionExecutedEventArgs e)
    {
        TrackedNotification notification;
        lock (controllerLock)
        {
            // Removing under the lock means that if the same notification reports an action twice,
            // only the first report is handled; the handlers then run without the lock.
            if (!trackedNotifications.Remove(e.Notification.Id, out notification!))
                return;
        }

        switch (notification.Context)
        {
            case PendingAccountDecisionContext context:
                HandlePendingAccountDecisionAction(context.Decision, e.Button.Id);
                break;
            case ConflictContext context:
                // Any other button on a conflict notification just drops it, without resolving the
                // conflict.
                if (e.Button.Id == ActionResolve)
                    OpenConflictDialog(context.RequestId);
                break;
            case InvalidEntityContext context:
                HandleInvalidEntityAction(context, e.Button.Id);
                break;
            case UnsupportedEntityContext:
                _ = e.Button.Id == ActionAcknowledgeUnsupported;
                break;
        }
    }

    private void InAppNotifier_NotificationDismissed(object? sender, InAppNotificationDismissedEventArgs e)
    {
        lock (controllerLock)
        {
            // Dismissal only forgets the context and resolves nothing; decisions and conflicts can
            // then be shown again, but invalid-entity and unsupported items stay blocked by their
            // session sets.
            trackedNotifications.Remove(e.Notification.Id);
        }
    }

    /// <summary>
    /// Maps "accept" to true and "decline" to false; any other button id yields null and the press
    /// is ignored.
    /// </summary>
    private void HandlePendingAccountDecisionAction(Sync.EmSyncPendingAccountDecisionInfo decision, string actionId)
    {
        var accepted = actionId == ActionAccept ? true : actionId == ActionDecline ? false : (bool?)null;
        if (accepted == null)
            return;

        // Resolution runs on the thread pool without being awaited. A false result shows the
        // decision again without failure text; an exception is reported and shows it again with
        // failure text, through the default argument.
        _ = Task.Run(async () =>
        {
            try
            {
                if (!await synchronizer.ResolvePendingAccountDecisionAsync(decision.RequestId, decision.Revision, accepted.Value)
                           .ConfigureAwait(false))
                {
                    ReenqueuePendingAccountDecision(decision.RequestId, previousActionFailed: false);
                }
            }
            catch (Exception ex)
            {
                reportException(ex);
                ReenqueuePendingAccountDecision(decision.RequestId);
            }
        });
    }

    /// <summary>
    /// Reads the current pending decisions from the synchronizer; if the request is no longer
    /// pending, for example because it was resolved, nothing is shown.
    /// </summary>
    private void ReenqueuePendingAccountDecision(Guid requestId, bool previousActionFailed = true)
    {
        var decision = synchronizer.GetPendingAccountDecisions().FirstOrDefault(current => current.RequestId == requestId);
        if (decision != null)
            ShowPendingAccountDecision(decision, previousActionFailed);
    }

    private void OpenConflictDialog(Guid requestId)
    {
        lock (controllerLock)
        {
            // Adding the id under the lock means a second press for the same conflict does not
            // open another dialog while one is queued or open.
            if (disposed || !openingConflictDialogs.Add(requestId))
                return;
        }

        try
        {
            dispatchToUI(() => ShowConflictDialog(requestId));
        }
        catch (Exception ex)
        {
            // The mark is cleared before the conflict is shown again; otherwise ShowConflict would
            // see it in openingConflictDialogs and skip it.
            FinishConflictDialog(requestId);
            reportException(ex);
            ReenqueueConflict(requestId, previousActionFailed: true);
        }
    }

    /// <summary>
    /// Runs on the UI thread through dispatchToUI. The conflict is fetched again because it may
    /// have been resolved while the dialog was queued; in that case the mark is cleared and nothing
    /// is shown.
    /// </summary>
    private void ShowConflictDialog(Guid requestId)
    {
        var conflict = GetCurrentConflict(requestId);
        if (conflict == null)
        {
            FinishConflictDialog(requestId);
            return;
        }

        Sync.EmSyncConflictResolution? resolution;
        try
        {
            resolution = showConflictDialog(conflict);
        }
        catch (Exception ex)
        {
            FinishConflictDialog(requestId);
            reportException(ex);
            ReenqueueConflict(requestId, previousActionFailed: true);
            return;
        }

        // The mark is cleared before the conflict can be shown again, for the same reason as in
        // OpenConflictDialog.
        FinishConflictDialog(requestId);
        // Null means the dialog closed without a choice, so the conflict is shown again without
        // failure text.
        if (resolution == null)
        {
            ReenqueueConflict(requestId);
            return;
        }

        // The resolution is sent on the thread pool, off the UI thread; a failure is reported and
        // the conflict is shown again with failure text if it is still current.
        _ = Task.Run(async () =>
        {
            try
            {
                await synchronizer.ResolveConflictAsync(requestId, resolution.Value).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                reportException(ex);
                ReenqueueConflict(requestId, previousActionFailed: true);
            }
        });
    }

    private Sync.EmSyncConflictInfo? GetCurrentConflict(Guid requestId)
        => synchronizer.GetCurrentConflicts().FirstOrDefault(conflict => conflict.RequestId == requestId);

    private void FinishConflictDialog(Guid requestId)
    {
        lock (controllerLock)
        {
            openingConflictDialogs.Remove(requestId);
        }
    }

    private void ReenqueueConflict(Guid requestId, bool previousActionFailed = false)
    {
        var conflict = GetCurrentConflict(requestId);
        if (conflict != null)
            ShowConflict(conflict, previousActionFailed);
    }

    /// <summary>
    /// IsDeleteConfirmation tells the first incident notification (repair or disable) apart from
    /// the delete confirmation (confirm or cancel); a button id that does not fit the context does
    /// nothing. Any exception is reported and the incident is shown again.
    /// </summary>
    private void HandleInvalidEntityAction(InvalidEntityContext context, string actionId)
    {
        try
        {
            if (!context.IsDeleteConfirmation && actionId == ActionRepair)
            {
                var plan = synchronizer.BuildInvalidEntityRepairPlan(context.EntityType);
                // Example: a plan with CanRepair true and DeleteCount 3 asks for confirmation with
                // 3 in the text, while DeleteCount 0 repairs at once with the last argument false;
                // a plan that cannot repair shows the incident again.
                if (plan is { CanRepair: true, DeleteCount: > 0 })
                    ShowDeleteConfirmation(plan);
                else if (plan.CanRepair)
                    synchronizer.ResolveInvalidEntityIncident(context.EntityType, Sync.EmSyncInvalidEntityResolution.RepairServerFromLocal, false);
                else
                    ReenqueueInvalidEntityIncident(context.EntityType);
            }
            else if (!context.IsDeleteConfirmation && actionId == ActionDisable)
                synchronizer.ResolveInvalidEntityIncident(context.EntityType, Sync.EmSyncInvalidEntityResolution.KeepDisabled, false);
            else if (context.IsDeleteConfirmation && actionId == ActionConfirmDelete)
                synchronizer.ResolveInvalidEntityIncident(context.EntityType, Sync.EmSyncInvalidEntityResolution.RepairServerFromLocal, true);
            else if (context.IsDeleteConfirmation && actionId == ActionCancelDelete)
                ReenqueueInvalidEntityIncident(context.EntityType);
        }
        catch (Exception ex)
        {
            reportException(ex);
            ReenqueueInvalidEntityIncident(context.EntityType);
        }
    }

    /// <summary>
    /// Shows the incident only if the synchronizer still has it pending; the type is removed from
    /// the session set first, so the Add check in ShowInvalidEntityIncident succeeds.
    /// </summary>
    private void ReenqueueInvalidEntityIncident(Sync.Client.Generated.Models.EntityType entityType)
    {
        var incident = synchronizer.GetPendingInvalidEntityIncidents().FirstOrDefault(candidate => candidate.EntityType == entityType);
        if (incident == null)
            return;

        lock (controllerLock)
        {
            incidentsShownThisSession.Remove(entityType);
        }

        ShowInvalidEntityIncident(incident);
    }

    /// <summary>
    /// No duplicate check is made here; the incident's own tracking entry was already removed when
    /// its repair button was pressed.
    /// </summary>
    private void ShowDeleteConfirmation(Sync.EmSyncInvalidEntityRepairPlan plan)
    {
        InAppNotificationRequest request;
        lock (controllerLock)
        {
            if (!CanShowNotification())
                return;

            request = CreateDeleteConfirmationRequest(plan);
            // IsDeleteConfirmation true routes the next press on this notification to the confirm
            // and cancel branches.
            trackedNotifications.Add(request.Id, new TrackedNotification(request, new InvalidEntityContext(plan.EntityType, true)));
        }

        notifier.Show(request);
    }

    private void Accounts_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<Accounts.IAccount> e)
    {
        // Adding a DravaNor account lifts the suppression set by removing one. Existing suppressed
        // items are not re-shown here; only later events appear.
        if (e.Action == NotifyCollectionChangedAction.Add
            && e.NewItems?.Any(account => account.Configuration is Protocols.DravaNor.DravaNorAccountConfiguration) == true)
        {
            lock (controllerLock)
            {
                notificationsSuppressedForRemovedAccount = false;
            }
            return;
        }

        // Only Remove with OldItems goes on; other actions such as Reset or Replace are ignored.
        if (e.Action != NotifyCollectionChangedAction.Remove || e.OldItems == null)
            return;

        // Removing a DravaNor account suppresses all further notifications and clears those on
        // screen until such an account is added again.
        if (e.OldItems.Any(account => account.Configuration is Protocols.DravaNor.DravaNorAccountConfiguration))
        {
            lock (controllerLock)
            {
                notificationsSuppressedForRemovedAccount = true;
            }
            DismissAllNotifications();
            return;
        }

        // When only accounts of other kinds were removed, just the pending delete-from-server
        // decisions for those accounts are dismissed.
        DismissDeleteNotificationsForRemovedAccounts(e.OldItems);
    }

    /// <summary>
    /// Unlike Dispose, the session sets are kept, so invalid-entity and unsupported items dismissed
    /// here are not shown again this session after suppression lifts.
    /// </summary>
    private void DismissAllNotifications()
    {
        List<InAppNotificationRequest> notificationsToDismiss;
        lock (controllerLock)
        {
            notificationsToDismiss = [.. trackedNotifications.Values.Select(notification => notification.Request)];
            trackedNotifications.Clear();
            // An open dialog's later FinishConflictDialog then has nothing to remove, which is
            // harmless.
            openingConflictDialogs.Clear();
        }

        DismissNotifications(notificationsToDismiss);
    }

    private void DismissDeleteNotificationsForRemovedAccounts(IEnumerable<Accounts.IAccount> removedAccounts)
    {
        // Account ids are compared case-insensitively and blank ids are dropped; if none remain,
        // no notification can match and the method returns.
        var removedAccountIds = removedAccounts.Select(account => account.Configuration.ConfigurationUID)
                                               .Where(accountId => !string.IsNullOrWhiteSpace(accountId))
                                               .ToHashSet(StringComparer.OrdinalIgnoreCase);
        if (removedAccountIds.Count == 0)
            return;

        List<InAppNotificationRequest> notificationsToDismiss;
        lock (controllerLock)
        {
            // Matches only decisions of kind DeleteFromServer in state Pending whose AccountId
            // belongs to a removed account. For example, removing an account whose id is "ABC"
            // dismisses a pending delete decision for "abc".
            var matchingNotifications = trackedNotifications.Values.Where(notification => notification.Context is PendingAccountDecisionContext
                {
                    Decision: { Kind: Sync.EmSyncPendingAccountDecisionKind.DeleteFromServer, State: Sync.EmSyncPendingAccountDecisionState.Pending } decision
                } && removedAccountIds.Contains(((PendingAccountDecisionContext)notification.Context).Decision.AccountId))
                .ToList();
            notificationsToDismiss = [.. matchingNotifications.Select(notification => notification.Request)];
            // Entries are removed from tracking before Dismiss is called, so the
            // NotificationDismissed event it may raise finds nothing left to remove.
            foreach (var notification in matchingNotifications)
                trackedNotifications.Remove(notification.Request.Id);
        }

        DismissNotifications(notificationsToDismiss);
    }

    private void DismissNotifications(IEnumerable<InAppNotificationRequest> notifications)
    {
        foreach (var notification in notifications)
            notifier.Dismiss(notification.Id);
    }

    /// <summary>
    /// Reads shared flags, so callers hold controllerLock when they call it.
    /// </summary>
    private bool CanShowNotification()
        => initialized && !disposed && !notificationsSuppressedForRemovedAccount;

    /// <summary>
    /// ImportFromServer gets the import title and prompt; every other kind gets the delete ones.
    /// The account display name fills the prompt's format placeholder, and the buttons are No
    /// (decline) and Yes (accept).
    /// </summary>
    private static InAppNotificationRequest CreatePendingAccountDecisionRequest(Sync.EmSyncPendingAccountDecisionInfo decision,
                                                                              bool previousActionFailed)
    {
        var isImport = decision.Kind == Sync.EmSyncPendingAccountDecisionKind.ImportFromServer;
        var prompt = isImport
            ? string.Format(Protocols.Resources.Protocols.DravaNor.ImportAccountPrompt, decision.AccountDisplayName)
            : string.Format(Protocols.Resources.Protocols.DravaNor.DeleteAccountPrompt, decision.AccountDisplayName);

        return new InAppNotificationRequest
        {
            Title = isImport ? Protocols.Resources.Protocols.DravaNor.ImportAccountDescription : Protocols.Resources.Protocols.DravaNor.DeleteAccountDescription,
            Message = AppendResolutionFailureMessage(prompt, previousActionFailed),
            Buttons =
            [
                new InAppNotificationButton(Protocols.Resources.Protocols.Common.No, ActionDecline),
                new InAppNotificationButton(Protocols.Resources.Protocols.Common.Yes, ActionAccept, true),
            ],
        };
    }

    private static InAppNotificationRequest CreateConflictRequest(bool previousActionFailed)
        => new()
        {
            Title = GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.ConflictNotificationTitle)),
            Message = AppendResolutionFailureMessage(
                GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.ConflictNotificationText)),
                previousActionFailed),
            Buttons =
            [
                new InAppNotificationButton(GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.Resolve)), ActionResolve, true),
            ],
        };

    /// <summary>
    /// Adds the retry text after a blank line. Example: "Resolve conflicts?" with
    /// previousActionFailed true becomes "Resolve conflicts?", two newlines, then the retry string.
    /// </summary>
    private static string AppendResolutionFailureMessage(string message, bool previousActionFailed)
        => previousActionFailed
            ? $"{message}{Environment.NewLine}{Environment.NewLine}{GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.DecisionActionFailedRetry))}"
            : message;

    /// <summary>
    /// The format gets the entity display name and the number of affected items,
    /// incident.Items.Count.
    /// </summary>
    private static InAppNotificationRequest CreateInvalidEntityRequest(Sync.EmSyncInvalidEntityIncident incident)
        => new()
        {
            Title = GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntityNotificationTitle)),
            Message = string.Format(GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntityNotificationText)),
                GetEntityDisplayName(incident.EntityType), incident.Items.Count),
            Buttons =
            [
                new InAppNotificationButton(GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntityDisable)), ActionDisable),
                new InAppNotificationButton(GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntityRepair)), ActionRepair, true),
            ],
        };

    private static InAppNotificationRequest CreateUnsupportedEntityRequest(Sync.EmSyncUnsupportedEntityItem item)
        => new()
        {
            Title = GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.UnsupportedEntityNotificationTitle)),
            Message = string.Format(GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.UnsupportedEntityNotificationText)),
                GetEntityDisplayName(item.EntityType)),
            Buttons =
            [
                new InAppNotificationButton(GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.UnsupportedEntityAcknowledge)), ActionAcknowledgeUnsupported, true),
            ],
        };

    /// <summary>
    /// The format arguments are the number of items to delete first, then the entity display name.
    /// </summary>
    private static InAppNotificationRequest CreateDeleteConfirmationRequest(Sync.EmSyncInvalidEntityRepairPlan plan)
        => new()
        {
            Title = GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntityDeleteConfirmationTitle)),
            Message = string.Format(GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntityDeleteConfirmationText)),
                plan.DeleteCount, GetEntityDisplayName(plan.EntityType)),
            Buttons =
            [
                new InAppNotificationButton(GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntityDeleteCancel)), ActionCancelDelete),
                new InAppNotificationButton(GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntityDeleteConfirm)), ActionConfirmDelete, true),
            ],
        };

    /// <summary>
    /// Five entity types have localized names; any other value falls back to the enum member name.
    /// </summary>
    private static string GetEntityDisplayName(Sync.Client.Generated.Models.EntityType entityType)
        => entityType switch
        {
            Sync.Client.Generated.Models.EntityType.Settings => GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntitySettings)),
            Sync.Client.Generated.Models.EntityType.Account => GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntityAccounts)),
            Sync.Client.Generated.Models.EntityType.QuickText => GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntityQuickTexts)),
            Sync.Client.Generated.Models.EntityType.Signature => GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntitySignatures)),
            Sync.Client.Generated.Models.EntityType.Template => GetProtocolString(nameof(Protocols.Resources.Protocols.DravaNor.InvalidEntityTemplates)),
            _ => entityType.ToString(),
        };

    /// <summary>
    /// Looks up the resource by name in the DravaNor culture; a missing resource returns the key
    /// itself, so "Resolve" would be displayed literally.
    /// </summary>
    private static string GetProtocolString(string name)
        => Protocols.Resources.Protocols.DravaNor.ResourceManager.GetString(name, Protocols.Resources.Protocols.DravaNor.Culture) ?? name;

    /// <summary>
    /// Per-notification data that InAppNotifier_ActionExecuted switches on to choose a handler.
    /// </summary>
    private abstract record NotificationContext;

    private sealed record PendingAccountDecisionContext(Sync.EmSyncPendingAccountDecisionInfo Decision) : NotificationContext;

    private sealed record ConflictContext(Guid RequestId) : NotificationContext;

    private sealed record InvalidEntityContext(Sync.Client.Generated.Models.EntityType EntityType, bool IsDeleteConfirmation) : NotificationContext;

    private sealed record UnsupportedEntityContext(Sync.Client.Generated.Models.EntityType EntityType, Guid EntityId) : NotificationContext;

    /// <summary>
    /// Pairs the shown request, kept so it can be dismissed later, with its context.
    /// </summary>
    private sealed record TrackedNotification(InAppNotificationRequest Request, NotificationContext Context);
}
