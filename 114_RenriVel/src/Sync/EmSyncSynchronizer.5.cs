/*
 * Keeps local snippets, templates, account configurations and settings in step with a sync server.
 * Initialize subscribes to the collection-change events of each list and starts a timed background
 * attempt to enable the sync account; Dispose undoes the subscriptions and cancels that attempt,
 * under the same lifecycle lock. The handlers turn local adds, removes and client-side edits into
 * create, delete or update operations, but skip changes registered as server confirmations.
 * Account imports from the server can be collected for the user to choose from, then either
 * imported or stored as declined decisions. The conflict helpers rebuild snippets from server XML
 * payloads to overwrite local copies, or keep local items that the server deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Protocols.DravaNor;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Data;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Settings;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Utils;
using Microsoft.Extensions.Logging;

namespace RenriVel.Sync;

/// <summary>
/// Provides the main logic for synchronizing data with eM Sync.
/// </summary>
public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
{
    /// <summary>
    /// Only stores the lazy dependencies, so no list, manager or exporter is resolved until a
    /// property first reads it. Each group of shared state gets its own lock. startupActivationTask
    /// starts as an already completed task, so StartupActivationTask can be awaited even before
    /// Initialize runs.
    /// </summary>
    public EmSyncSynchronizer(
        Lazy<BaseSnippetList> snippets,
        Lazy<TemplateList> templates,
        Lazy<AccountManager> accountManager,
        Lazy<RenriVel.Settings.Settings> settings,
        Lazy<SettingsImporter> settingsImporter,
        Lazy<SettingsExporter> settingsExporter,
        Lazy<IInteractionController> interactionController,
        ILogger<EmSyncSynchronizer> logger)
    {
        this.snippets = snippets;
        this.templates = templates;
        this.accountManager = accountManager;
        this.settings = settings;
        this.settingsImporter = settingsImporter;
        this.settingsExporter = settingsExporter;
        this.interactionController = interactionController;
        this.logger = logger;
        generalSettingsImportService = new GeneralSettingsImportService();
        lifecycleLock = new Lock();
        startupActivationTask = Task.CompletedTask;
        confirmationMailStateLock = new Lock();
        accountActivationNotificationLock = new Lock();
        pendingAccountDecisionLock = new Lock();
        conflictLock = new Lock();
        serverConfirmationLock = new Lock();
        resolvingPendingAccountDecisions = new HashSet<Guid>();
        currentConflicts = new Dictionary<ConflictKey, EmSyncConflictRecord>();
        serverConfirmations = new HashSet<ConflictKey>();
        resolvingConflicts = new HashSet<Guid>();
        accountImportsLock = new Lock();
        collectedAccountImports = new List<IEmSyncSynchronizer.CollectedAccountImport>();
    }

    /// <summary>
    /// These wrappers resolve the Lazy values on first access, and every later access returns the
    /// same instance.
    /// </summary>
    private BaseSnippetList Snippets => snippets.Value;

    private TemplateList Templates => templates.Value;

    private AccountManager AccountManager => accountManager.Value;

    private RenriVel.Settings.Settings Settings => settings.Value;

    private SettingsImporter SettingsImporter => settingsImporter.Value;

    private IEmSyncAccount? SyncAccount => AccountManager.SyncAccount;

    /// <summary>
    /// Is null both when there is no sync account and when its configuration is not a
    /// DravaNorAccountConfiguration; the collection handlers use null to skip all sync work.
    /// </summary>
    private DravaNorAccountConfiguration? SyncAccountConfiguration =>
        ((IAccount?)SyncAccount)?.Configuration as DravaNorAccountConfiguration;

    public event EventHandler<EmSyncPendingAccountDecisionInfoEventArgs>? PendingAccountDecisionQueued;
    public event EventHandler<EmSyncConflictInfoEventArgs>? EmSyncConflictQueued;
    public event EventHandler<EmSyncInvalidSettingsIncidentEventArgs>? InvalidSettingsIncidentQueued;
    public event EventHandler<EmSyncInvalidEntityIncidentEventArgs>? InvalidEntityIncidentQueued;
    public event EventHandler<EmSyncUnsupportedEntityItemEventArgs>? UnsupportedEntityQueued;

    /// <summary>
    /// Deferrals nest: each call adds one to the counter and each disposal of the returned object
    /// takes one away. The notification held in pendingAccountActivationNotification is shown only
    /// when the last outstanding deferral is released.
    /// </summary>
    public IDisposable DeferAccountActivationNotification()
    {
        lock (accountActivationNotificationLock)
        {
            accountActivationNotificationDeferralCount++;
        }

        return ActionDisposable.Create(ReleaseAccountActivationNotificationDeferral);
    }

    private void ReleaseAccountActivationNotificationDeferral()
    {
        IEmSyncAccount? account;
        lock (accountActivationNotificationLock)
        {
            // A release when the counter is already zero does nothing, so the counter never goes
            // below zero.
            if (accountActivationNotificationDeferralCount == 0)
            {
                return;
            }

            accountActivationNotificationDeferralCount--;
            if (accountActivationNotificationDeferralCount != 0)
            {
                return;
            }

            // The pending account is taken and cleared inside the lock, so only one release can
            // show it. The notification is then shown outside the lock, so its code never runs
            // while the lock is held.
            account = pendingAccountActivationNotification;
            pendingAccountActivationNotification = null;
        }

        if (account is not null)
        {
            ShowAccountActivatedNotification(account);
        }
    }

    /// <summary>
    /// Read only when Initialize creates the cancellation source, so changing it after Initialize
    /// has no effect on the running attempt.
    /// </summary>
    internal TimeSpan StartupActivationTimeout { get; set; } = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Read under lifecycleLock because Initialize replaces the task while holding the same lock.
    /// </summary>
    internal Task StartupActivationTask
    {
        get
        {
            lock (lifecycleLock)
            {
                return startupActivationTask;
            }
        }
    }

    /// <summary>
    /// Reconfigures the single lazily created exporter on every call, so these flags stay set on
    /// that shared instance. Exports include plain passwords and OAuth refresh tokens but leave out
    /// edit restrictions.
    /// </summary>
    private SettingsExporter GetSettingsExporter()
    {
        var exporter = settingsExporter.Value;
        exporter.IncludePassword = PasswordExport.Plain;
        exporter.IncludeOAuthRefreshToken = true;
        exporter.IncludeAllowEditRestrictions = false;
        return exporter;
    }

    /// <summary>
    /// Can be called more than once: a second call returns at once. Calling it after Dispose throws
    /// ObjectDisposedException. The disposed check and the isInitialized flag share lifecycleLock
    /// with Dispose, so the two cannot interleave.
    /// </summary>
    public void Initialize()
    {
        lock (lifecycleLock)
        {
            if (Volatile.Read(ref isDisposed) != 0)
            {
                throw new ObjectDisposedException(nameof(EmSyncSynchronizer));
            }

            if (isInitialized)
            {
                return;
            }

            isInitialized = true;
            MigrateLegacyInvalidSettingsIncident();
            Templates.CollectionChanged += TemplatesOnCollectionChanged;
            AccountManager.Accounts.CollectionChanged += AccountsOnCollectionChanged;
            Snippets.CollectionChanged += SnippetsOnCollectionChanged;
            ResetWatchForConfirmationEmail();
            // The source cancels itself once StartupActivationTimeout has passed, which bounds the
            // startup attempt. Dispose can cancel it earlier.
            startupActivationCancellation = new CancellationTokenSource(StartupActivationTimeout);
            var cancellationToken = startupActivationCancellation.Token;
            // The token is captured in a local variable, so the background task keeps a valid
            // token even after Dispose sets the field to null. Task.Run lets Initialize return
            // without waiting for activation.
            startupActivationTask = Task.Run(() => TryEnableSyncAccountOnStartupAsync(cancellationToken));
        }
    }

    /// <summary>
    /// Makes entities look as if they were never on the server: the server version goes back to 0
    /// and the payload format is cleared. This covers the listed accounts, every snippet and
    /// template that is not ignored for sync, and the global settings. Accounts are matched by
    /// parsing ConfigurationUID, so a UID that is not a GUID never matches. The add handlers treat
    /// a version of 0 as "create on server".
    /// </summary>
    public void ResetEmSyncEntityBindings(IEnumerable<Guid> synchronizedAccountIds)
    {
        // The set removes duplicate ids and gives constant-time lookups inside the filter below.
        var accountIds = synchronizedAccountIds.ToHashSet();
        foreach (var account in AccountManager.AccountConfigurations.Where(item => Guid.TryParse(item.ConfigurationUID, out var id) && accountIds.Contains(id)))
        {
            account.SyncServerVersion = 0L;
            account.EmSyncPayloadFormatVersion = null;
        }

        foreach (var snippet in Snippets.Where(item => !IsIgnoredForEmSync(item)))
        {
            snippet.SyncServerVersion = 0L;
            snippet.EmSyncPayloadFormatVersion = null;
        }

        foreach (var template in Templates.Where(item => !IsIgnoredForEmSync(item)))
        {
            template.SyncServerVersion = 0L;
            template.EmSyncPayloadFormatVersion = null;
        }

        Settings.SyncServerId = null;
        Settings.SyncServerVersion = null;
        Settings.EmSyncPayloadFormatVersion = null;
        // Persists the cleared settings identifiers at once rather than waiting for a later save.
        Settings.ForceSave();
    }

    /// <summary>
    /// Moves the single legacy PendingInvalidSettingsIncident into the list of per-entity
    /// incidents. It does nothing when there is no sync configuration or no legacy incident.
    /// </summary>
    private void MigrateLegacyInvalidSettingsIncident()
    {
        var configuration = SyncAccountConfiguration;
        var legacy = configuration?.PendingInvalidSettingsIncident;
        if (configuration == null || legacy == null)
        {
            return;
        }

        configuration.UpdatePendingInvalidEntityIncidents(current =>
        {
            // The callback returns null instead of a new list when a Settings incident is already
            // present, so no second Settings incident is added.
            if (current.Any(incident => incident.EntityType == EntityType.Settings))
            {
                return null;
            }

            // The legacy incident becomes one Settings incident whose base version is one below
            // the legacy server version. For example, ServerVersion 7 gives base 6 with an item at
            // version 7; ServerVersion 0 gives base 0 because Math.Max clamps the -1.
            return
            [
                .. current,
                new EmSyncInvalidEntityIncident(
                    EntityType.Settings,
                    Math.Max(0L, legacy.ServerVersion - 1L),
                    [new EmSyncInvalidEntityItem(legacy.EntityId, legacy.ServerVersion, EmSyncInvalidEntityReason.InvalidStructure)])
            ];
        });
        // Cleared in both cases, even when the existing Settings incident was kept, so the
        // migration does not run again.
        configuration.PendingInvalidSettingsIncident = null;
    }

    /// <summary>
    /// Switching to CollectForSelection throws away imports collected earlier; other modes keep the
    /// list. The mode itself is written outside the lock.
    /// </summary>
    public void SetAccountImportMode(IEmSyncSynchronizer.AccountImportMode mode)
    {
        if (mode == IEmSyncSynchronizer.AccountImportMode.CollectForSelection)
        {
            lock (accountImportsLock)
            {
                collectedAccountImports.Clear();
            }
        }

        currentImportMode = mode;
    }

    public IReadOnlyList<IEmSyncSynchronizer.CollectedAccountImport> GetCollectedAccountImports()
    {
        lock (accountImportsLock)
        {
            // Returns a copy, so callers can enumerate it without holding the lock while other
            // threads change the list.
            return collectedAccountImports.ToList();
        }
    }

    /// <summary>
    /// Works on a snapshot: each collected import is imported or stored as declined, depending on
    /// the selection, and is then removed. Imports added after the snapshot stay in the list. The
    /// mode then goes back to Default.
    /// </summary>
    public void ImportCollectedAccounts(ISet<string> selectedAccountIds)
    {
        foreach (var accountImport in GetCollectedAccountImports())
        {
            ApplyAccountImportSelection(accountImport, selectedAccountIds);
            RemoveCollectedAccountImport(accountImport);
        }

        currentImportMode = IEmSyncSynchronizer.AccountImportMode.Default;
    }

    /// <summary>
    /// Applies the selection to a list supplied by the caller. It neither removes entries from the
    /// collected list nor changes the import mode.
    /// </summary>
    public void ApplyAccountImportSelections(IReadOnlyList<IEmSyncSynchronizer.CollectedAccountImport> accountImports, ISet<string> selectedAccountIds)
    {
        foreach (var accountImport in accountImports)
        {
            ApplyAccountImportSelection(accountImport, selectedAccountIds);
        }
    }

    /// <summary>
    /// A selected account is imported at its collected version. An unselected one is stored as a
    /// declined import decision. Only the declined path needs a sync account and throws without
    /// one.
    /// </summary>
    private void ApplyAccountImportSelection(IEmSyncSynchronizer.CollectedAccountImport accountImport, ISet<string> selectedAccountIds)
    {
        if (selectedAccountIds.Contains(accountImport.Account.ConfigurationUID))
        {
            ImportAccountFromServer(accountImport.Account, accountImport.Version, "initial sync selection");
            return;
        }

        var syncAccount = SyncAccount ?? throw new InvalidOperationException("Cannot persist declined account selections without an eM Sync account.");
        var latestDecision = syncAccount.GetLatestAccountDecisionByAccountId(accountImport.Account.ConfigurationUID);
        // Skips the decline when the latest decision for this account is already a declined import
        // of the same version. For example, a decline at version 5 seen again at version 5 adds
        // nothing, but at version 6 it adds a new record.
        if (latestDecision != null
            && latestDecision.Kind == EmSyncPendingAccountDecisionKind.ImportFromServer
            && latestDecision.State == EmSyncPendingAccountDecisionState.Declined
            && latestDecision.Version == accountImport.Version)
        {
            return;
        }

        var now = DateTime.UtcNow;
        lock (pendingAccountDecisionLock)
        {
            // Each stored decision gets a new time-ordered version 7 GUID, and creation and update
            // times are both set to now. Name and protocol are left empty.
            syncAccount.StorePendingAccountDecision(new EmSyncPendingAccountDecisionRecord
            {
                RequestId = Guid.CreateVersion7(),
                Kind = EmSyncPendingAccountDecisionKind.ImportFromServer,
                State = EmSyncPendingAccountDecisionState.Declined,
                AccountId = accountImport.Account.ConfigurationUID,
                AccountName = string.Empty,
                ProtocolName = string.Empty,
                Version = accountImport.Version,
                CreatedUtc = now,
                UpdatedUtc = now
            });
        }
    }

    private void RemoveCollectedAccountImport(IEmSyncSynchronizer.CollectedAccountImport import)
    {
        lock (accountImportsLock)
        {
            collectedAccountImports.Remove(import);
        }
    }

    /// <summary>
    /// Interlocked.Exchange makes every call after the first a no-op. Handlers are removed only if
    /// Initialize added them. The cancellation source is taken under the lock but cancelled and
    /// disposed after releasing it; Dispose does not wait for the startup task to finish.
    /// </summary>
    public void Dispose()
    {
        CancellationTokenSource? cancellation;
        lock (lifecycleLock)
        {
            if (Interlocked.Exchange(ref isDisposed, 1) != 0)
            {
                return;
            }

            cancellation = startupActivationCancellation;
            startupActivationCancellation = null;
            if (isInitialized)
            {
                Templates.CollectionChanged -= TemplatesOnCollectionChanged;
                AccountManager.Accounts.CollectionChanged -= AccountsOnCollectionChanged;
                Snippets.CollectionChanged -= SnippetsOnCollectionChanged;
                // Uses the same lock as ResetWatchForConfirmationEmail, so the ReceivedMessages
                // subscription and the monitoringReceivedMessages flag change together.
                lock (confirmationMailStateLock)
                {
                    AccountManager.ReceivedMessages -= CheckOnReceivedMessage;
                    monitoringReceivedMessages = false;
                }
            }
        }

        cancellation?.Cancel();
        cancellation?.Dispose();
    }

    /// <summary>
    /// On Add, adding a sync account re-evaluates confirmation-mail monitoring. On Remove, removing
    /// a sync account resets the bindings of the accounts it synced. Removing any other account
    /// accepts a pending delete decision for it and takes it off the sync list. On Replace,
    /// client-side edits are pushed to the server. Move and Reset are ignored.
    /// </summary>
    private void AccountsOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs<IAccount> e)
    {
        logger.LogDebug("eM Sync: AccountsOnCollectionChanged: {NotifyCollectionChangedAction}", e.Action);
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                foreach (var account in e.NewItems)
                {
                    if (ShouldResetConfirmationEmailMonitoring(account.Configuration))
                    {
                        ResetWatchForConfirmationEmail();
                    }
                }

                break;
            case NotifyCollectionChangedAction.Remove:
                foreach (var account in e.OldItems)
                {
                    if (account.Configuration is DravaNorAccountConfiguration syncConfiguration)
                    {
                        ResetEmSyncEntityBindings(syncConfiguration.AccountsToSync);
                    }
                    else
                    {
                        TryAcceptPendingDeleteFromServerDecision(account.Configuration);
                        RemoveAccountFromSyncList(account.Configuration);
                    }
                }

                // Pending decision state is reset only when at least one removed item was a sync
                // account.
                if (e.OldItems.Any(item => item.Configuration is DravaNorAccountConfiguration))
                {
                    ResetPendingAccountDecisionStateOnLogout();
                }

                // Runs after every removal, so monitoring stops once the sync account is gone.
                ResetWatchForConfirmationEmail();
                break;
            case NotifyCollectionChangedAction.Replace:
                foreach (var account in e.NewItems)
                {
                    // The direct cast assumes every account configuration implements
                    // IEmSyncEntity.
                    if (((IEmSyncEntity)account.Configuration).IsModifiedOnClient)
                    {
                        // A UID that is not a GUID cannot be checked against server confirmations,
                        // so such accounts are always pushed. The others are skipped while the
                        // change is registered as a server confirmation.
                        if (!Guid.TryParse(account.Configuration.ConfigurationUID, out var accountId)
                            || !IsServerConfirmation(EntityType.Account, accountId))
                        {
                            UpdateOnServer(account.Configuration);
                        }
                    }
                }

                break;
            case NotifyCollectionChangedAction.Move:
            case NotifyCollectionChangedAction.Reset:
                break;
        }
    }

    private bool ShouldResetConfirmationEmailMonitoring(IAccountConfiguration itemConfiguration)
    {
        return itemConfiguration is DravaNorAccountConfiguration;
    }

    /// <summary>
    /// Does nothing unless a sync configuration exists with SyncTemplates turned on. An added
    /// template is created on the server only while its server version is 0, so items that already
    /// carry a version are not created again. A removed template is deleted on the server only if
    /// it was marked as modified on the client.
    /// </summary>
    private void TemplatesOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs<Template> e)
    {
        if (SyncAccountConfiguration == null || !SyncAccountConfiguration.SyncTemplates)
        {
            return;
        }

        logger.LogDebug("eM Sync: TemplatesOnCollectionChanged: {NotifyCollectionChangedAction}", e.Action);
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                foreach (var template in e.NewItems)
                {
                    if (template.SyncServerVersion == 0L)
                    {
                        CreateOnServer(template);
                    }
                }

                break;
            case NotifyCollectionChangedAction.Remove:
                foreach (var template in e.OldItems)
                {
                    if (template.IsModifiedOnClient)
                    {
                        DeleteOnServer(template);
                    }
                }

                break;
            case NotifyCollectionChangedAction.Replace:
                foreach (var template in e.NewItems)
                {
                    if (template.IsModifiedOnClient && !IsServerConfirmation(EntityType.Template, template.UniqueId))
                    {
                        TemplateUpdate(template.UniqueId);
                    }
                }

                break;
            case NotifyCollectionChangedAction.Move:
            case NotifyCollectionChangedAction.Reset:
                break;
        }
    }

    /// <summary>
    /// Looks the template up again by id, so a template removed or already synced since the event
    /// fires no update.
    /// </summary>
    private void TemplateUpdate(Guid templateId)
    {
        var template = Templates.GetByUniqueId(templateId);
        if (template == null || !template.IsModifiedOnClient)
        {
            return;
        }

        UpdateOnServer(template);
    }

    /// <summary>
    /// Runs when quick texts or signatures are enabled, and uses the same create, delete and update
    /// rules as the template handler. The enabled flags are checked only here, not per snippet
    /// type.
    /// </summary>
    private void SnippetsOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs<Snippet> e)
    {
        if (SyncAccountConfiguration == null
            || (!SyncAccountConfiguration.SyncQuickTexts && !SyncAccountConfiguration.SyncSignatures))
        {
            return;
        }

        logger.LogDebug("eM Sync: SnippetsOnCollectionChanged: {NotifyCollectionChangedAction}", e.Action);
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                foreach (var snippet in e.NewItems)
                {
                    if (snippet.SyncServerVersion == 0L)
                    {
                        CreateOnServer(snippet);
                    }
                }

                break;
            case NotifyCollectionChangedAction.Remove:
                foreach (var snippet in e.OldItems)
                {
                    if (snippet.IsModifiedOnClient)
                    {
                        DeleteOnServer(snippet);
                    }
                }

                break;
            case NotifyCollectionChangedAction.Replace:
                foreach (var snippet in e.NewItems)
                {
                    // QuickText snippets map to EntityType.QuickText; every other snippet type
                    // maps to Signature for the confirmation lookup.
                    var entityType = snippet.Type == SnippetType.QuickText ? EntityType.QuickText : EntityType.Signature;
                    if (snippet.IsModifiedOnClient && !IsServerConfirmation(entityType, snippet.UniqueId))
                    {
                        SnippetUpdate(snippet.UniqueId);
                    }
                }

                break;
            case NotifyCollectionChangedAction.Move:
            case NotifyCollectionChangedAction.Reset:
                break;
        }
    }

    /// <summary>
    /// Looks the snippet up again by id, so one that is gone or no longer modified is skipped.
    /// </summary>
    private void SnippetUpdate(Guid snippetId)
    {
        var snippet = Snippets.GetByUniqueId(snippetId);
        if (snippet == null || !snippet.IsModifiedOnClient)
        {
            return;
        }

        UpdateOnServer(snippet);
    }

    /// <summary>
    /// Malformed XML gives null instead of an XmlException; callers treat null as "no usable
    /// payload".
    /// </summary>
    private XmlDocument? LoadXml(string xml)
    {
        var document = new XmlDocument();
        try
        {
            document.LoadXml(xml);
        }
        catch (XmlException)
        {
            return null;
        }

        return document;
    }

    /// <summary>
    /// Returns null for deleted items and for unparseable payloads; otherwise the import function
    /// builds the entity from the document and the optional version.
    /// </summary>
    private T? LoadEntity<T>(DravaNorDecryptedChangedItem changedItem, Func<XmlDocument, VersionId?, T> importFunc) where T : class
    {
        // A missing IsDeleted flag counts as deleted, so such an item is never imported.
        if (changedItem.IsDeleted ?? true)
        {
            return null;
        }

        // A missing decrypted value becomes an empty string. That fails to parse, so the method
        // returns null.
        var document = LoadXml(changedItem.DecryptedValue ?? "");
        if (document == null)
        {
            return null;
        }

        return importFunc(document, changedItem.Version != null ? (VersionId?)changedItem.Version.Value : null);
    }

    /// <summary>
    /// Listens for received messages only while a sync account exists and is not yet enabled. The
    /// flag stops the handler from being added twice or removed when it was never added.
    /// </summary>
    private void ResetWatchForConfirmationEmail()
    {
        lock (confirmationMailStateLock)
        {
            var syncAccount = AccountManager.SyncAccount as DravaNorAccount;
            bool shouldMonitor = syncAccount != null && !syncAccount.DravaNorConfiguration.IsAccountEnabled;
            if (shouldMonitor && !monitoringReceivedMessages)
            {
                AccountManager.ReceivedMessages += CheckOnReceivedMessage;
                monitoringReceivedMessages = true;
                return;
            }

            if (!shouldMonitor && monitoringReceivedMessages)
            {
                AccountManager.ReceivedMessages -= CheckOnReceivedMessage;
                monitoringReceivedMessages = false;
            }
        }
    }

    /// <summary>
    /// When the item already exists locally and the server payload parses, the local copy is
    /// overwritten with the server data. A Local data source is switched to the sync source and the
    /// server version is adopted. Returns false when there is no local item or no usable payload.
    /// </summary>
    private bool ProcessAlreadyExists(BaseSnippetList collection, ConflictRecord conflict, Snippet? entityFromDb)
    {
        if (entityFromDb == null)
        {
            return false;
        }

        var serverEntity = DeserializeSnippetFromConflict(conflict);
        if (serverEntity != null)
        {
            if (entityFromDb.DataSource == DataSource.Local)
            {
                entityFromDb.DataSource = DataSource.EmSync;
            }

            entityFromDb.BeginUpdate();
            entityFromDb.Version = conflict.ServerItem?.Version != null
                ? (VersionId?)conflict.ServerItem.Version.Value
                : null;
            entityFromDb.UpdateFrom(serverEntity, true);
            entityFromDb.EmSyncPayloadFormatVersion = serverEntity.EmSyncPayloadFormatVersion;
            entityFromDb.EndUpdate();
            return true;
        }

        return false;
    }

    private bool ProcessAlreadyDeleted(ConflictRecord conflict, Snippet? entityFromDb)
    {
        // Nothing needs to be kept when the local change was itself a delete, or when the local
        // item is gone; both count as resolved.
        if (conflict.Operation == Operation.Delete || entityFromDb == null)
        {
            return true;
        }

        // Keeps the local item: it is renamed, takes the server version (first ServerVersion, then
        // the server item's version, else 0), and is marked as modified so the Restore operation
        // queued next sends it back.
        entityFromDb.BeginUpdate();
        entityFromDb.Name = AddDeletedOnServerSuffix(entityFromDb.Name);
        entityFromDb.SyncServerVersion = conflict.ServerVersion
                                         ?? conflict.ServerItem?.Version
                                         ?? 0L;
        entityFromDb.IsModifiedOnClient = true;
        entityFromDb.EndUpdate();

        QueueSyncOperation(PrepareSyncOperationUpdate(entityFromDb) with { Operation = Operation.Restore });
        logger.LogInformation(
            "eM Sync: Conflict resolved by restoring local item. Id={Id} ServerVersion={ServerVersion}",
            conflict.Id,
            conflict.ServerVersion ?? conflict.ServerItem?.Version);
        return true;
    }

    /// <summary>
    /// The suffix is added once: "Notes" becomes "Notes (Deleted on server)", and a later conflict
    /// leaves that name unchanged. The ordinal comparison is case-sensitive.
    /// </summary>
    private static string AddDeletedOnServerSuffix(string name)
    {
        return name.EndsWith(" (Deleted on server)", StringComparison.Ordinal)
            ? name
            : name + " (Deleted on server)";
    }

    /// <summary>
    /// Rebuilds a snippet from the conflict's server payload. It returns null for an empty payload,
    /// unparseable XML, an entity type other than Signature or QuickText, or any exception thrown
    /// while importing.
    /// </summary>
    private Snippet? DeserializeSnippetFromConflict(ConflictRecord conflict)
    {
        ChangedItem? serverItem = conflict.ServerItem;
        string xml = GetServerPayloadXml(serverItem);
        if (string.IsNullOrWhiteSpace(xml))
        {
            return null;
        }

        try
        {
            var xmlDoc = LoadXml(xml);
            XmlElement? root = xmlDoc?.DocumentElement;
            if (root == null)
            {
                return null;
            }

            var version = serverItem.Version != null ? (VersionId?)serverItem.Version.Value : null;
            var snippet = serverItem.Entity switch
            {
                EntityType.Signature => SettingsImporter.ImportSingleSignature(root, version, DataSource.EmSync).Snippet,
                EntityType.QuickText => SettingsImporter.ImportSingleQuickText(root, version, DataSource.EmSync).Snippet,
                _ => null
            };

            // The payload format version is read from the parsed document for the entity type, so
            // the local copy records which format it came from.
            if (snippet != null && serverItem.Entity != null)
            {
                snippet.EmSyncPayloadFormatVersion = GetPayloadFormatVersion(serverItem.Entity.Value, root.OwnerDocument);
            }

            return snippet;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Only adopts the server version for the item with the confirmed id. An unknown id, or a
    /// missing id (looked up as Guid.Empty), is ignored, and a missing version becomes 0.
    /// </summary>
    private void ProcessConflict<T>(IUniquelyIdentified<T> collection, EntityChangeConfirmation entity) where T : IEmSyncEntity
    {
        var item = collection.GetByUniqueId(entity.Id ?? Guid.Empty);
        if (item == null)
        {
            return;
        }

        item.SyncServerVersion = entity.Version ?? 0;
    }
}
