/*
 * Runs a single IMAP mail account, either top-level or attached beneath a binding ImapAccount as a
 * sub-account, and ties its configuration, folder tree and synchronizers together. Special folders
 * are resolved from configured or fallback server names, matched against local folders and cached
 * in both directions. Personal namespace prefixes translate local folder paths into server select
 * and list paths, and back again. Going online refreshes the advanced parameters and cached server
 * type, builds the ConnectionPool and starts the folder and mail synchronizers; going offline
 * tears these down and drops per-session state. A normal account sync handles the primary folder
 * first, then the folder list, then all other folders in parallel through two async queues and a
 * barrier, while configuration changes are pushed down to attached account configurations.
 */
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Authentication;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Imap.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using AccountConfiguration = RenriVel.Accounts.IAccountConfiguration;

namespace RenriVel.Protocols.Imap {
    /// <summary>
    /// Keeps per-session state (watch folder, per-folder info, append attempt counters, throttling
    /// notice state) next to the configuration. The same class serves as a top-level account and as
    /// an attached account whose BindingAccount is another ImapAccount, and many members branch on
    /// the `BindingAccount is ImapAccount` test to tell the two apart.
    /// </summary>
    public sealed class ImapAccount : SynchronizableMailAccount, IImapAccount, ILimitedSyncAccount, IAccountWithTelemetryStatistics, UI.InAppNotifications.IAccountWithInAppNotificationHandler {
        /// <summary>
        /// Exposes the configuration as the binding configuration; the cast throws
        /// InvalidCastException if the configuration does not implement
        /// IBindingAccountConfiguration.
        /// </summary>
        IBindingAccountConfiguration global::RenriVel.Accounts.IBindingAccount.BindingConfiguration => (IBindingAccountConfiguration)Configuration;

        /// <summary>
        /// Configuration version stamped by CheckForNewVersionUpdates after its migrations have
        /// run; any stored version below it triggers those migrations on the next normal sync.
        /// </summary>
        internal static Version CURRENT_VERSION = Version.Parse("11.0.1577.0");
        /// <summary>
        /// Thresholds compared with the stored configuration version in CheckForNewVersionUpdates:
        /// a configuration older than one of them gets the matching one-time update step.
        /// SUBACCOUNTS_VERSION is also read by WillAutodetectDelegatedAccounts.
        /// </summary>
        internal static Version GMAIL_THREADS_UPDATE_VERSION = Version.Parse("8.0.1755.0");
        internal static Version LOCAL_TAGS_UPDATE_VERSION = Version.Parse("8.0.1772.0");
        internal static Version HAS_SERVER_TAGS_UPDATE_VERSION = Version.Parse("8.0.1775.0");
        internal static Version RESET_SILENT_REPORTS_UPDATE_VERSION = Version.Parse("8.0.2282.0");
        internal static Version SUBACCOUNTS_VERSION = Version.Parse("10.0.3780.0");

        /// <summary>
        /// Shared by all instances; EnableLogging asks it for a logger and leaves Logger null when
        /// the factory is unset or throws.
        /// </summary>
        public static ILoggerFactory? LoggerFactory { get; set; } = null!;
        /// <summary>
        /// Shared switch read by each instance through DownloadMailPreviews.
        /// </summary>
        public static bool MailPreviewsEnabled { get; set; } = true;

        /// <summary>
        /// Count of consecutive append attempts for the item held in lastAppendItem; only
        /// SetLastAppendItem changes it.
        /// </summary>
        private int lastAppendItemAttemptCount;

        /// <summary>
        /// Once set, IsOutgoingMessageExpectedTobeOnServer stays true for this instance no matter
        /// how many misses follow.
        /// </summary>
        private bool outgoingMessageFoundOnServer;
        private int outgoingMessageNotFoundOnServerCount;

        /// <summary>
        /// Per-folder IMAP state keyed weakly by Folder, so an entry disappears when its folder is
        /// collected; GoOfflineInt swaps in a new table to drop every entry at once.
        /// </summary>
        private ConditionalWeakTable<Folder, FolderInfo> folderInfos = new();

        /// <summary>
        /// Throttling notice state guarded by gmailThrottlingReportLock: the pending flag blocks
        /// repeat notices until dismissal, and the confirmed timestamp starts at DateTime.MinValue,
        /// so the first report is not held back by the 24-hour rule.
        /// </summary>
        private bool gmailThrottlingReportPending;
        private readonly System.Threading.Lock gmailThrottlingReportLock = new();
        private DateTime gmailThrottlingLastReportConfirmedAt;

        /// <summary>
        /// Server namespaces. Sub-accounts build theirs from the configured namespace in the
        /// constructor; top-level accounts clear it on each GoOnlineInt. While it is null, every
        /// path helper behaves as if there were no personal prefix.
        /// </summary>
        internal INamespaceDescriptor? namespaces;
        /// <summary>
        /// Server type taken from the advanced parameters when they name one, otherwise from the
        /// configuration; recomputed on each GoOnlineInt and read by most server-specific branches.
        /// </summary>
        internal ImapServerType cachedServerType = ImapServerType.Unknown;
        /// <summary>
        /// Starts as an empty capability set, so every capability test answers false until
        /// something replaces it.
        /// </summary>
        internal IImapCapabilities cachedCapabilities = EmptyImapCapabilities.Instance;
        internal bool? seachBySizeDisabled = null;

        /// <summary>
        /// Local path of the account root folder, fixed in the constructor; path helpers strip it
        /// plus one delimiter character to get the server-relative part.
        /// </summary>
        private readonly string accountFolderPath;
        /// <summary>
        /// Display names used as fallback server folder names when CreateLocalizedSpecialFolders is
        /// set, and as extra auto-sync names; reloaded on culture change.
        /// </summary>
        private string localizedSentName;
        private string localizedDraftsName;
        private string localizedTrashName;
        private string localizedSpamName;
        private string localizedArchiveName;

        /// <summary>
        /// Caches special-folder lookups in both directions (type to folder, folder to type);
        /// ChangeSpecialFolder evicts a type when its path changes.
        /// </summary>
        internal SpecialFoldersCache SpecialFoldersCache { get; private set; } = new SpecialFoldersCache();

        /// <summary>
        /// The one folder whose mail items stay activated while online; set by the first qualifying
        /// CheckWatchFolder call and released in GoOfflineInt.
        /// </summary>
        private Folder? watchFolder;

        /// <summary>
        /// Serializes UseImapOutbox so only one caller moves the local outbox content and flips the
        /// setting.
        /// </summary>
        private readonly System.Threading.Lock useImapOutboxLock = new();

        internal ImapFolderSynchronizer FolderSynchronizer { get; private set; }
        internal ImapMailSynchronizer MailSynchronizer { get; private set; }

        /// <summary>
        /// Folder sets read by SynchronizeNormalAsync after the folder list pass to decide what
        /// gets a forced sync; SynchronizeIntAsync empties both after each normal sync.
        /// </summary>
        internal HashSet<Folder> ChangedFolders { get; } = new HashSet<Folder>();
        internal HashSet<Folder> UnchangedFolders { get; } = new HashSet<Folder>();

        /// <summary>
        /// Orders folder paths shallowest first, then by string comparison within the same depth.
        /// Example: "a/b" has one slash and "c" none, so "c" sorts first; "a" and "b" tie on depth
        /// and fall back to CompareTo, which compares by the current culture.
        /// </summary>
        private static readonly Comparer<string> breadthFirstFolderComparer = Comparer<string>.Create((p0, p1) => {
            int pathComps0 = p0.Count(c => c == '/');
            int pathComps1 = p1.Count(c => c == '/');

            int diff = pathComps0 - pathComps1;
            if (diff != 0)
                return diff;

            return p0.CompareTo(p1);
        });

        public bool SupportsUnlimitedCustomFlags {
            get {
                // Types mapped to false, and the capability-tested types when that capability is
                // present, take the force branch below; unlisted types and capability-tested types
                // lacking it take the disable branch.
                var isDisabled = cachedServerType switch {
                    ImapServerType.Cyrus => false,
                    ImapServerType.MDaemon => false,
                    ImapServerType.SurgeMail => !cachedCapabilities.HasCapability(ImapCapabilities.SurgeMail),
                    ImapServerType.SmarterMail => !cachedCapabilities.HasCapability(ImapCapabilities.SmarterMail19),
                    _ => true,
                };

                // Example: an unlisted server type yields true here, so the property is true
                // unless DisableUnlimitedCustomFlags is set; a type mapped to false returns false
                // unless ForceUnlimitedCustomFlags is set.
                return isDisabled
                    ? !AdvancedParameters.DisableUnlimitedCustomFlags
                    : AdvancedParameters.ForceUnlimitedCustomFlags;
            }
        }

        public bool SupportsCustomFlagsAsTags {
            get {
                // The opposite default from the property above: only the listed types, and the
                // capability-tested type when it has the capability, map to true and keep custom
                // flags as tags unless DisableCustomFlags is set; every other type needs
                // ForceCustomFlags.
                var isDisabled = cachedServerType switch {
                    ImapServerType.IceWarp or
                    ImapServerType.Dovecot or
                    ImapServerType.Cyrus or
                    ImapServerType.SurgeMail or
                    ImapServerType.Idea => true,
                    ImapServerType.SmarterMail when cachedCapabilities.HasCapability(ImapCapabilities.SmarterMail19) => true,
                    _ => false,
                };

                return isDisabled
                    ? !AdvancedParameters.DisableCustomFlags
                    : AdvancedParameters.ForceCustomFlags;
            }
        }

        /// <summary>
        /// Selects the simpler tag mapping for five server types; CheckForNewVersionUpdates
        /// requires it together with ServerSupportsTags before uploading local tags during
        /// migration.
        /// </summary>
        internal bool UseSimpleCustomTags {
            get => cachedServerType switch {
                ImapServerType.Dovecot or
                ImapServerType.Cyrus or
                ImapServerType.Idea or
                ImapServerType.SurgeMail or
                ImapServerType.SmarterMail => true,
                _ => false,
            };
        }

        /// <summary>
        /// Set once a normal sync has finished the folder list and version updates; nothing in this
        /// class sets it back to false.
        /// </summary>
        internal bool SyncReady { get; private set; } = false;

        /// <summary>
        /// Created by EnableTelemetry and dropped by DisableTelemetry; while null,
        /// GetTelemetryStatistics returns null.
        /// </summary>
        internal Telemetry? Telemetry { get; private set; } = null;
        internal bool TelemetryReported { get; set; } = false;

        public System.Text.Json.JsonElement? GetTelemetryStatistics() => Telemetry?.GetTelemetryStatistics();

        /// <summary>
        /// Rebuilt by UpdateAdvancedParameters in the constructor and on every GoOnlineInt;
        /// attached ImapAccounts share the binding account's instance.
        /// </summary>
        public AdvancedParameters AdvancedParameters { get; private set; }

        public override bool IsReadOnly => IMAPConfiguration.ReadOnly;

        public INamespaceDescriptor? Namespaces => namespaces;

        /// <summary>
        /// True only for a top-level account on a known server type other than the excluded one or
        /// Gmail, and then only when the server is of the type with built-in delegation or has
        /// announced other-user namespaces.
        /// </summary>
        public bool CanAutodetectDelegatedAccounts {
            get {
                return BindingAccount is not ImapAccount &&
                    cachedServerType is not (
                        ImapServerType.Unknown or
                        ImapServerType.Seznam) &&
                    !cachedServerType.IsGmail() && (
                        cachedServerType.IsIceWarp() ||
                    namespaces?.OtherUserNamespaces?.Length > 0);
            }
        }

        /// <summary>
        /// The configured setting is tri-state: false disables detection, true enables it, and null
        /// enables it only for the built-in-delegation server type with a configuration version at
        /// least SUBACCOUNTS_VERSION. Example: null on that type at or above the threshold gives
        /// true; null on any other type gives false.
        /// </summary>
        public bool WillAutodetectDelegatedAccounts {
            get {
                if(CanAutodetectDelegatedAccounts)
                    return (IMAPConfiguration.AutodetectDelegatedAccounts != false) && 
                        (IMAPConfiguration.AutodetectDelegatedAccounts == true || (cachedServerType.IsIceWarp() && IMAPConfiguration.Version >= SUBACCOUNTS_VERSION));

                return false;
            }
        }

        public bool CanAutodetectPublicFolders {
            get {
                return BindingAccount is not ImapAccount && 
                    cachedServerType is not (
                        ImapServerType.Unknown or
                        ImapServerType.Seznam) &&
                    !cachedServerType.IsGmail() &&
                    namespaces?.SharedNamespaces?.Length > 0;
            }
        }

        /// <summary>
        /// Unlike delegated accounts, public folders need an explicit true; a null setting leaves
        /// them off.
        /// </summary>
        public bool WillAutodetectPublicFolders {
            get {
                if (CanAutodetectPublicFolders)
                    return IMAPConfiguration.AutodetectPublicFolders == true;

                return false;
            }
        }

        /// <summary>
        /// Same top-level and server-type gate as the two Can... properties above, without any
        /// namespace requirement.
        /// </summary>
        public bool CanHaveSubaccounts {
            get {
                return BindingAccount is not ImapAccount &&
                    cachedServerType is not (
                        ImapServerType.Unknown or
                        ImapServerType.Seznam) &&
                    !cachedServerType.IsGmail();
            }
        }

        /// <summary>
        /// Accounts attached under this one, built from config.AccountConfigurations; they follow
        /// this account online, offline, into synchronization and into disposal or deletion.
        /// </summary>
        public AccountList Accounts { get; }

        /// <summary>
        /// Either the controller's classifier or a per-account wrapper built in the constructor;
        /// Dispose releases it when it is disposable.
        /// </summary>
        internal RenriVel.Mail.Classification.IMailClassifier MailClassifier { get; }

        public Folder AccountFolder { get; }

        public bool TagImportantFolderListed { get; internal set; } = false;

        /// <summary>
        /// Order matters: IMAPConfiguration and, for sub-accounts, connection settings and
        /// namespaces must be set before UpdateAdvancedParameters and the server type; localized
        /// names and accountFolderPath must be set before the Gmail branch calls GetSpecialFolder,
        /// which reads both.
        /// </summary>
        internal ImapAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, ImapAccountConfiguration config, IInteractionController controller)
            : base(localDataStore, roamingDataStore, bindingAccount, config, controller) {

            // Registers two tag filters with the mail repository: the first hides the Important
            // tag when HideTagImportant is set, the second limits tags to the names of local
            // categories that apply to mail when ShowLocalTagsOnly is set. A null result means no
            // filtering, and each delegate reads the configuration when it runs, so later setting
            // changes apply without re-registering.
            base.ItemRepositories.MailRepository?.SetTagsFilterSettings(() => {
                if(!config.HideTagImportant)
                    return null;

                IReadOnlyList<string> rv = new[] { "Important" };
                return rv;
            }, () => {
                if(!config.ShowLocalTagsOnly)
                    return null;

                // Without an AccountManager binding there is no local category list, so the filter
                // returns null and no tags are hidden.
                var accMgr = this.GetBindingAccount<AccountManager>();
                if(accMgr == null)
                    return null;

                var rv = accMgr.CategoryManager.GetInstanceList().
                    Where(ci => ci.ParentTypes.HasFlag(ItemType.Mail)).
                    Select(ci => ci.Name);

                if(rv == null)
                    return null;

                return rv.ToList();
            });

            MailClassifier = controller.MailClassifier;

            // Wraps the controller's classifier per account only when a real classifier exists and
            // the repository stores classifications; otherwise the controller's instance is used
            // as is.
            if (MailClassifier is not NullMailClassifier) {
                if (base.ItemRepositories.MailClassificationsRepository is IMailClassificationsRepository mailClassifications) {
                    MailClassifier = AccountMailClassifier.GetOrCreate(mailClassifications, MailClassifier, this);
                }
            }

            IMAPConfiguration = config;

            // Sub-accounts connect with the binding account's host, port and SSL settings and see
            // the server through their own configured namespace; any binding that is not an
            // ImapAccount raises ArgumentException.
            if (config is ImapSubaccountConfiguration cs) {
                if(bindingAccount is not ImapAccount binding)
                    throw new ArgumentException("Binding account must not be null and must be of type ImapAccount", nameof(bindingAccount));

                cs.Host = binding.IMAPConfiguration.Host;
                cs.Port = binding.IMAPConfiguration.Port;
                cs.SSL = binding.IMAPConfiguration.SSL;
                namespaces = new SimpleNamespaceDescriptor(cs.Namespace);
            }

            UpdateAdvancedParameters();
            // An explicit server type in the advanced parameters overrides the configured one;
            // Unknown there means it was not set.
            cachedServerType = AdvancedParameters.ServerType == ImapServerType.Unknown ? config.ServerType : AdvancedParameters.ServerType;

            Accounts = new AccountList(localDataStore, roamingDataStore, config.AccountConfigurations, this, controller);

            FolderSynchronizer = new ImapFolderSynchronizer(this);
            MailSynchronizer = new ImapMailSynchronizer(this);

            LoadLocalizedSpecialFolderNames();

            // The base class must already have created the account folder; otherwise construction
            // fails with InvalidOperationException.
            AccountFolder = base.AccountFolder ?? throw new InvalidOperationException("AccountFolder not found");
            accountFolderPath = AccountFolder.Path ?? string.Empty;

            // For Gmail, enables the repository's Gmail optimization on the All Mail folder if it
            // already exists locally; ChangeSpecialFolder enables it again when All Mail is
            // reassigned.
            if(cachedServerType.IsGmail()) {
                var allMail = GetSpecialFolder(SpecialFolderType.All, false);
                if (allMail != null)
                    base.ItemRepositories.MailRepository?.EnableGmailOptimization(allMail.Oid);
            }

            // Copies the controller flag now and tracks later changes; Dispose unsubscribes this
            // handler and the configuration handler.
            ConversationsEnabled = base.Controller.ConversationsEnabled;
            controller.ConversationsEnabledChanged += Controller_ConversationsEnabledChanged;

            // Overwrites the archive sub-account's display name with the localized resource;
            // repeated on each culture change.
            UpdateIceWarpArchiveAccountName();

            IMAPConfiguration.PropertyChanged += IMAPConfiguration_PropertyChanged;
        }

        /// <summary>
        /// submitPending true creates or keeps the Telemetry object but leaves it disabled.
        /// </summary>
        public void EnableTelemetry(bool submitPending) {
            if (IMAPConfiguration is IceWarpArchiveImapAccountConfiguration) {
                // Sub-account, telemetry is not meant for this.
                return;
            }

            void EnableTelemetryCore() {
                if (Telemetry == null)
                    Telemetry = new Telemetry(this, dataStore);

                Telemetry.Enabled = !submitPending;
            }

            // Online, the change is queued on the synchronization queue behind work already there;
            // offline, it runs at once on the caller's thread.
            if (Queue != null) {
                // Running on Queue
                Queue?.AddCommand(new ImapActionCommand(this, (ws, ct) => EnableTelemetryCore()));
            } else {
                // Offline
                EnableTelemetryCore();
            }
        }

        /// <summary>
        /// With submitPending and existing telemetry it only disables collection and keeps the
        /// object; otherwise the stored data is deleted and the object dropped, so a later
        /// EnableTelemetry starts from scratch.
        /// </summary>
        public void DisableTelemetry(bool submitPending) {
            void DisableTelemetryCore() {
                if (submitPending && Telemetry != null) {
                    Telemetry.Enabled = false;
                    return;
                }

                Telemetry?.DeleteAndDispose();
                Telemetry = null;
            }

            if (Queue != null) {
                // Running on Queue
                Queue?.AddCommand(new ImapActionCommand(this, (ws, ct) => DisableTelemetryCore()));
            } else {
                // Offline
                DisableTelemetryCore();
            }
        }

        /// <summary>
        /// Only limited-time-sync accounts react. Online, the queued action assigns the
        /// controller's current value and, when that value is true, starts a forced sync without
        /// awaiting it; offline it only records the new value.
        /// </summary>
        private void Controller_ConversationsEnabledChanged(object? sender, EventArgs e) {
            if (LimitedTimeSyncEnabled) {
                RunIfOnline(() => {
                    Queue.AddCommand(new ImapActionCommand(this, (ws, ct) => {
                        if (ConversationsEnabled = base.Controller.ConversationsEnabled)
                            _ = SynchronizeAsync(true);
                    }, GoingOfflineToken));
                }, () => {
                    ConversationsEnabled = base.Controller.ConversationsEnabled;
                });
            }
        }

        /// <summary>
        /// Turns the callback-based folder sync into a Task: true on completion, cancelled on
        /// abort, and the reported exception, or a generic one when none is given, on fault.
        /// Non-physical folders and an offline account both give false.
        /// RunContinuationsAsynchronously keeps awaiting code from running inline inside the
        /// synchronizer's callback.
        /// </summary>
        public Task<bool> ReSynchronizeAsync(Folder folder) {
            if (folder.IsPhysical) {
                TaskCompletionSource<bool> tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);

                RunIfOnline(() => {
                    Queue.AddCommand(new ImapActionCommand(this, (ws, ct) => {
                        ((IItemSynchronizer<IMailRepositoryItem>)MailSynchronizer).Synchronize(folder, SynchronizationPriority.Foreground, e => {
                            switch(e.CompletionStatus) {
                                case CompletionStatus.RanToCompletion:
                                    tcs.TrySetResult(true);
                                    break;
                                case CompletionStatus.Aborted:
                                    tcs.TrySetCanceled();
                                    break;
                                case CompletionStatus.Faulted:
                                    tcs.TrySetException(e.Exception ?? new Exception("Exception was null"));
                                    break;
                            }
                        });
                    }, GoingOfflineToken));
                }, () => {
                    tcs.TrySetResult(false);
                });

                return tcs.Task;
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Only limited-time-sync accounts resync when their window changes; others complete at
        /// once.
        /// </summary>
        public Task LimitedSyncChangedReSynchronizeAsync(Folder folder) {
            if (LimitedTimeSyncEnabled) {
                return ReSynchronizeAsync(folder);
            } else {
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Thin pass-throughs to MailSynchronizer, which owns the limited-sync range checks and
        /// Gmail folder loading.
        /// </summary>
        public Task<(int, DateTime?, DateTime?)> LimitedSyncEndRangeCheckAsync(Folder folder, CancellationToken cancellationToken) {
            return MailSynchronizer.LimitedSyncEndRangeCheckAsync(folder, cancellationToken);
        }

        public Task<bool?> LimitedSyncGmailFolderEndCheckAsync(Folder folder, CancellationToken cancellationToken) {
            return MailSynchronizer.LimitedSyncGmailFolderEndCheckAsync(folder, cancellationToken);
        }

        public Task<bool> LimitedSyncGmailFolderLoadAllAsync(Folder folder, CancellationToken cancellationToken) {
            return MailSynchronizer.LimitedSyncGmailFolderLoadAllAsync(folder, cancellationToken);
        }

        /// <summary>
        /// Creates the FolderInfo on first request and returns the same instance afterwards until
        /// it is released, its folder is collected or the account goes offline.
        /// </summary>
        internal FolderInfo GetFolderInfo(Folder folder) {
            return folderInfos.GetValue(folder, f => new FolderInfo(this, f));
        }

        internal void ReleaseFolderInfo(Folder folder) {
            folderInfos.Remove(folder);
        }

        /// <summary>
        /// Reloads the localized names before renaming the archive sub-account, so both follow the
        /// new culture.
        /// </summary>
        protected override void Controller_CultureChanged(object sender, CultureChangedEventArgs e) {
            base.Controller_CultureChanged(sender, e);
            LoadLocalizedSpecialFolderNames();
            UpdateIceWarpArchiveAccountName();
        }

        /// <summary>
        /// Unhooks both event handlers first so none runs against a disposed account, then disposes
        /// telemetry, the attached accounts and a disposable classifier before the base class.
        /// </summary>
        public override void Dispose() {
            IMAPConfiguration.PropertyChanged -= IMAPConfiguration_PropertyChanged;
            Controller.ConversationsEnabledChanged -= Controller_ConversationsEnabledChanged;
            Telemetry?.Dispose();
            Accounts.Dispose();
            if (MailClassifier is IDisposable mailClassifierDisposable)
                mailClassifierDisposable.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Deleting the account disposes the attached accounts before the base deletion runs.
        /// </summary>
        protected override void DeleteInt() {
            Accounts.Dispose();
            base.DeleteInt();
        }

        /// <summary>
        /// Does nothing unless going offline. With onlyAppShutdownOrNoNetwork true, connections
        /// close only for application shutdown, network loss or a user request; with false, any
        /// going-offline reason closes them.
        /// </summary>
        public void CloseConnectionsIfGoingOffline(bool onlyAppShutdownOrNoNetwork = false) {
            if (GoingOffline && (
                !onlyAppShutdownOrNoNetwork ||
                GoingOfflineReason == OfflineReason.ApplicationShutdown ||
                GoingOfflineReason == OfflineReason.NetworkAvailability ||
                GoingOfflineReason == OfflineReason.User
            )) {
                ConnectionPool?.CloseConnectionsAsync(true);
            }
        }

        /// <summary>
        /// Attached ImapAccounts reuse the binding account's parameters object. Otherwise the
        /// controller's arguments come first, followed either by the binding configuration's
        /// arguments, when this account has none of its own and the binding is not the
        /// AccountManager, or by this account's own arguments.
        /// </summary>
        [MemberNotNull(nameof(AdvancedParameters))]
        private void UpdateAdvancedParameters() {
            if (BindingAccount is ImapAccount binding) {
                AdvancedParameters = binding.AdvancedParameters;
            } else {
                List<string> args = Controller.AdvancedParameters;

                if (!(BindingAccount is AccountManager) && string.IsNullOrWhiteSpace(IMAPConfiguration.AdvancedParameters) && BindingAccount?.Configuration is IAccountConfigurationWithAdvancedParameters configurationWithAdvancedParameters) {
                    args.AddRange(configurationWithAdvancedParameters.AdvancedParametersArgs);
                } else {
                    args.AddRange(IMAPConfiguration.AdvancedParametersArgs);
                }

                AdvancedParameters = new AdvancedParameters(args);
            }
        }

        /// <summary>
        /// Order: refresh parameters and server type, create the ConnectionPool, log the setup, run
        /// the folder pre-step, pick the watch folder, start mail sync, run the folder post-step,
        /// then bring attached accounts online. The watch folder is Gmail's All Mail or a
        /// selectable Inbox; the archive sub-account watches nothing.
        /// </summary>
        protected override void GoOnlineInt() {
            base.GoOnlineInt();
            UpdateAdvancedParameters();
            cachedServerType = (AdvancedParameters.ServerType == ImapServerType.Unknown) ? IMAPConfiguration.ServerType : AdvancedParameters.ServerType;

            // Top-level accounts drop their namespaces on each connect; sub-accounts keep the
            // descriptor built from their configured namespace.
            if(BindingAccount is not ImapAccount) {
                namespaces = null;
            }

            ConnectionPool = new ConnectionPool(this);

            if(Logger != null) {
                AdvancedParameters.LogSetup(Logger);

                if(IMAPConfiguration.SyncMessagesRaw)
                    Logger.EnqueueMessage("RAW SYNC ENABLED");
                else if(IMAPConfiguration.DisableHybridMode)
                    Logger.EnqueueMessage("HYBRID MODE DISABLED");
            }

            FolderSynchronizer.GoOnlinePre();

            if (IMAPConfiguration is not IceWarpArchiveImapAccountConfiguration) {
                // Sub-account should not watch / download mail normally
                if (cachedServerType.IsGmail()) {
                    var allMailFolder = GetSpecialFolder(SpecialFolderType.All, false);
                    if (allMailFolder != null)
                        CheckWatchFolder(allMailFolder);
                    else
                        Logger?.EnqueueMessage("WARNING no Gmail AllMail folder found to watch!");
                } else {
                    var inboxFolder = GetSpecialFolder(SpecialFolderType.Inbox, false);
                    if(inboxFolder != null) {
                        if (inboxFolder.Flags.HasFlag(FolderFlags.NoSelect) == false)
                            CheckWatchFolder(inboxFolder);
                        else
                            Logger?.EnqueueMessage("WARNING INBOX folder found but it is not selectable and will not be watched!");
                    } else {
                        Logger?.EnqueueMessage("WARNING no INBOX folder found to watch!");
                    }
                }
            }

            MailSynchronizer.GoOnline();

            FolderSynchronizer.GoOnlinePost();

            // Paired with the unsubscribe in GoOfflineIntEarly; each return to the foreground
            // reruns the folder pre-step.
            Controller.InBackgroundChanged += Controller_InBackgroundChanged;

            // Sync attached accounts
            foreach (var attachedAccount in Accounts) {
                // Attached accounts take this account's logging flag every time it goes online.
                attachedAccount.Configuration.EnableLog = Configuration.EnableLog;
                attachedAccount.GoOnline();
            }
        }

        private void Controller_InBackgroundChanged(object? sender, EventArgs args) {
            if(!Controller.InBackground) {
                FolderSynchronizer.GoOnlinePre();
            }
        }

        /// <summary>
        /// Runs before GoOfflineInt. Resetting syncSent makes the next online session sync the Sent
        /// folder once more; the pool hears about the shutdown before the attached accounts go
        /// offline.
        /// </summary>
        protected override void GoOfflineIntEarly(OfflineReason reason) {
            Controller.InBackgroundChanged -= Controller_InBackgroundChanged;
            syncSent = true;
            base.GoOfflineIntEarly(reason);
            ConnectionPool?.GoingOffline();

            // Sync attached accounts
            foreach (var attachedAccount in Accounts) {
                attachedAccount.GoOffline(reason);
            }
        }

        /// <summary>
        /// Stops mail sync before folder sync, deactivates the watch folder and disposes the pool,
        /// then drops all FolderInfo entries and resets the append attempt counter so the next
        /// session starts clean; GoingOffline is cleared last.
        /// </summary>
        protected override void GoOfflineInt(OfflineReason reason) {
            MailSynchronizer.GoOffline();

            FolderSynchronizer.GoOffline();

            if (watchFolder is Folder wf) {
                wf.MailItems.Deactivate(true);
                watchFolder = null;
            }

            ConnectionPool?.Dispose();
            ConnectionPool = null;

            folderInfos = new();
            SetLastAppendItem(null, out var _);

            GoingOffline = false;
        }

        /// <summary>
        /// Any existing logger is disposed first so two loggers never coexist; a missing or
        /// throwing factory leaves Logger null.
        /// </summary>
        protected override void EnableLogging() {
            DisableLogging();

            try {
                Logger = LoggerFactory?.CreateLogger(this);
            } catch {
                // Ignore exceptions in external code
            }
        }

        protected override void DisableLogging() {
            Logger?.Dispose();
            Logger = null;
        }

        /// <summary>
        /// Taken from the binding account; false when there is none.
        /// </summary>
        public bool EnableAuthLog => BindingAccount?.EnableAuthLog ?? false;

        protected override void WriteLog(string message) {
            Logger?.EnqueueMessage(message);
        }

        public override AccountType AccountType => AccountType.Mail;

        /// <summary>
        /// Yields only the account folder, and only when a Mail folder type is requested.
        /// </summary>
        public override IEnumerable<Folder> GetHomeSet(FolderType folderType) {
            if (folderType.HasFlag(FolderType.Mail) || folderType.HasFlag(FolderType.Mail)) {
                if (AccountFolder != null)
                    yield return AccountFolder;
            }
        }

        /// <summary>
        /// The spam fallback name is a fixed literal; the other four names come from localized
        /// resources.
        /// </summary>
        [MemberNotNull(nameof(localizedDraftsName), nameof(localizedSentName), nameof(localizedTrashName), nameof(localizedArchiveName), nameof(localizedSpamName))]
        private void LoadLocalizedSpecialFolderNames() {
            localizedDraftsName = RenriVel.Resources.Storage.Application.Mail.DraftsName;
            localizedSentName = RenriVel.Resources.Storage.Application.Mail.SentName;
            localizedTrashName = RenriVel.Resources.Storage.Application.Mail.TrashName;
            localizedArchiveName = RenriVel.Resources.Storage.Application.Mail.ArchiveName;
            localizedSpamName = "Spam";
        }

        internal string GetListPath(Folder folder, string quantifier = "*") {
            if (folder == AccountFolder) {
                if (namespaces?.PersonalNamespace?.Prefix == null)
                    return quantifier;

                return namespaces.PersonalNamespace.Prefix + quantifier;
            }

            var folderPath = string.Empty;

            // A path no longer than the root plus one delimiter leaves folderPath empty, so the
            // pattern becomes just delimiter plus quantifier.
            if (folder.Path is string path && path.Length >= accountFolderPath.Length + 1)
                folderPath = path[(accountFolderPath.Length + 1)..];

            if (namespaces?.PersonalNamespace?.Prefix == null)
                return folderPath + folder.Delimiter + quantifier;

            return namespaces.PersonalNamespace.Prefix + folderPath + folder.Delimiter + quantifier;
        }

        /// <summary>
        /// Only an INBOX path on a non-sub-account is rewritten, and only when a personal prefix
        /// exists, the workaround is not disabled, and either the server type needs it or the
        /// workaround is forced. Example: prefix "INBOX." gives "INBOX.INBOX"; every other path
        /// comes back unchanged.
        /// </summary>
        internal string GetFolderHierarchyPath(string path) {
            if (path.Equals("INBOX", StringComparison.OrdinalIgnoreCase) && IMAPConfiguration is not ImapSubaccountConfiguration) {
                var personalNamespace = namespaces?.PersonalNamespace?.Prefix;
                if (!string.IsNullOrEmpty(personalNamespace) && AdvancedParameters.DisableFolderOperationInboxNamespaceWorkaround == false) {
                    if (cachedServerType == ImapServerType.Courier || AdvancedParameters.ForceFolderOperationInboxNamespaceWorkaround)
                        return personalNamespace + "INBOX";
                }
            }

            return path;
        }

        /// <summary>
        /// Maps a local folder to its server SELECT name. A sub-account's root selects its
        /// namespace prefix minus the trailing delimiter; for example prefix "shared/team/" with
        /// '/' gives "shared/team".
        /// </summary>
        public string GetSelectPath(Folder folder) {
            if(folder.Equals(AccountFolder) && IMAPConfiguration is ImapSubaccountConfiguration {
                Namespace: {
                    Prefix: string namespacePrefix,
                    Delimiter  : char namespaceDelimiter}
                }) 
                return namespacePrefix.TrimEnd(namespaceDelimiter);

            // Strips the account root and one delimiter, so folder.Path must start with
            // accountFolderPath; a shorter path makes AsSpan throw ArgumentOutOfRangeException.
            var remotePath = folder.Path.AsSpan(accountFolderPath.Length + 1);

            // INBOX normally stays bare. Sub-accounts and InboxWithNamespace put the personal
            // prefix in front, and the archive sub-account uses its configured inbox path instead
            // of "INBOX"; a null prefix concatenates as empty.
            if (remotePath.Equals("INBOX".AsSpan(), StringComparison.OrdinalIgnoreCase)) {
                if (IMAPConfiguration is ImapSubaccountConfiguration || AdvancedParameters.InboxWithNamespace) {
                    if (IMAPConfiguration is IceWarpArchiveImapAccountConfiguration archiveConfig) {
                        return namespaces?.PersonalNamespace?.Prefix + archiveConfig.InboxPath;
                    } else {
                        return namespaces?.PersonalNamespace?.Prefix + "INBOX";
                    }
                }

                return "INBOX";
            }

            // A stored unique ID takes precedence over the name derived from the path.
            if (folder.TryGetUniqueId(out var uid))
                return uid;

            // Example: "/acc/Projects" with prefix "INBOX." selects "INBOX.Projects"; with no
            // prefix, "Projects".
            if (namespaces?.PersonalNamespace?.Prefix == null)
                return remotePath.ToString();

            return namespaces?.PersonalNamespace?.Prefix + remotePath.ToString();
        }

        /// <summary>
        /// Reverse of GetSelectPath: strips the personal prefix, maps the inbox names back to the
        /// Inbox special folder, and otherwise looks up delimiter plus the rest in FolderCache.
        /// Example: prefix "INBOX." and path "INBOX.Projects" look up "/Projects" when the
        /// delimiter is '/'.
        /// </summary>
        public Folder? GetFolderForSelectPath(string? path) {
            if (path == null)
                return null;

            if (path.Equals("INBOX", StringComparison.OrdinalIgnoreCase))
                return GetSpecialFolder(SpecialFolderType.Inbox, false);

            var personalNamespace = namespaces?.PersonalNamespace?.Prefix;

            // The length test needs something after the prefix, so a path equal to the prefix is
            // looked up without stripping.
            if (personalNamespace != null && !string.IsNullOrWhiteSpace(personalNamespace) && personalNamespace.Length < path.Length && path.StartsWith(personalNamespace)) {
                path = path.Substring(personalNamespace.Length);

                if (Configuration is IceWarpArchiveImapAccountConfiguration archiveConfig) {
                    if (path.Equals(archiveConfig.InboxPath)) {
                        return GetSpecialFolder(SpecialFolderType.Inbox, false);
                    }
                } else if (Configuration is ImapSubaccountConfiguration && path.Equals("INBOX", StringComparison.OrdinalIgnoreCase)) {
                    return GetSpecialFolder(SpecialFolderType.Inbox, false);
                }
            }

            path = AccountFolder.Delimiter + path;
            return FolderCache.GetFolder(path);
        }

        /// <summary>
        /// Returns the server-relative name of a special folder. A configured path wins; otherwise
        /// isFallback is set and a default name is returned, localized when
        /// CreateLocalizedSpecialFolders is set. Inbox never reports a fallback. All, Outbox
        /// without useImapOutbox and any other type return null with isFallback set.
        /// </summary>
        public string? GetSpecialFolderImapPath(SpecialFolderType type, bool useImapOutbox, out bool isFallback) {
            isFallback = false;
            switch(type) {
                case SpecialFolderType.Inbox :
                    if(Configuration is IceWarpArchiveImapAccountConfiguration archiveConfig)
                        return archiveConfig.InboxPath;
                    // GetSpecialFolderType compares this name case-insensitively, so "INBOX"
                    // matches it too.
                    return "Inbox";
                case SpecialFolderType.Sent :
                    if(!string.IsNullOrWhiteSpace(IMAPConfiguration.SentPath))
                        return IMAPConfiguration.SentPath;
                    isFallback = true;
                    return IMAPConfiguration.CreateLocalizedSpecialFolders ? localizedSentName : "Sent";
                case SpecialFolderType.Draft :
                    if(!string.IsNullOrWhiteSpace(IMAPConfiguration.DraftsPath))
                        return IMAPConfiguration.DraftsPath;
                    isFallback = true;
                    return IMAPConfiguration.CreateLocalizedSpecialFolders ? localizedDraftsName : "Drafts";
                case SpecialFolderType.Trash :
                    if(!string.IsNullOrWhiteSpace(IMAPConfiguration.TrashPath))
                        return IMAPConfiguration.TrashPath;
                    isFallback = true;
                    return IMAPConfiguration.CreateLocalizedSpecialFolders ? localizedTrashName : "Trash";
                case SpecialFolderType.Spam :
                    if(!string.IsNullOrWhiteSpace(IMAPConfiguration.SpamPath))
                        return IMAPConfiguration.SpamPath;
                    isFallback = true;
                    return IMAPConfiguration.CreateLocalizedSpecialFolders ? localizedSpamName : "Junk E-mail";
                case SpecialFolderType.Archive :
                    string? archiveName;
                    if (IMAPConfiguration.ArchivePath is string ap && !string.IsNullOrWhiteSpace(ap)) {
                        archiveName = ap;
                    } else {
                        isFallback = true;
                        archiveName = IMAPConfiguration.CreateLocalizedSpecialFolders ? localizedArchiveName : "Archive";
                    }

                    // Only a fallback archive name is adjusted, to avoid a clash: with the archive
                    // sub-account's namespace root, with "Archive" on that sub-account's server
                    // type, or with an existing local folder this account cannot list or select.
                    // Each case switches to the localized name, or to "User Archive" when the
                    // localized name is the clashing one.
                    if (archiveName != null && isFallback) {
                        var iceWarpUserArchiveFolder = IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>().FirstOrDefault();
                        if (iceWarpUserArchiveFolder?.Namespace is { } iceWarpUserArchiveNamespace) {
                            // Compares with the prefix minus its last character, the trailing
                            // delimiter: prefix "Archive/" matches the name "Archive".
                            if (iceWarpUserArchiveNamespace.Prefix is string iceWarpUserArchiveFolderPrefix && archiveName.AsSpan().SequenceEqual(iceWarpUserArchiveFolderPrefix.AsSpan(0, iceWarpUserArchiveFolderPrefix.Length - 1)))
                                archiveName = IMAPConfiguration.CreateLocalizedSpecialFolders && localizedArchiveName != archiveName ? localizedArchiveName : "User Archive";
                        } else if ((cachedServerType.IsIceWarp() || IMAPConfiguration.ServerType.IsIceWarp()) && archiveName == "Archive") {
                            archiveName = IMAPConfiguration.CreateLocalizedSpecialFolders && localizedArchiveName != archiveName ? localizedArchiveName : "User Archive";
                        } else {
                            // An OperationException from the ACL check or from the NoSelect test
                            // below switches to the replacement name; when no local folder exists
                            // the fallback name stays.
                            var folderPath = AccountFolder.Delimiter + archiveName;
                            var folder = FolderCache.GetFolder(folderPath);

                            if (folder != null) {
                                // Double check is the folder actually accessible
                                try {
                                    FolderInfoUtils.VerifyAccessRights(this, folder, 'i'); // "i" checks the ACL for rights to read folder names
                                    if (folder.Flags.HasFlag(FolderFlags.NoSelect))
                                        throw new OperationException(this, "Folder " + folder.Path + " is \\NoSelect");
                                } catch (OperationException) {
                                    // Can't read folder, use generic "User Archive" name
                                    archiveName = IMAPConfiguration.CreateLocalizedSpecialFolders && localizedArchiveName != archiveName ? localizedArchiveName : "User Archive";
                                }
                            }
                        }
                    }

                    return archiveName;
                case SpecialFolderType.All :
                    // All Mail has no fallback name: it resolves only when the server type
                    // supports it and a path is configured.
                    if(cachedServerType.SupportsAllMail() && !string.IsNullOrWhiteSpace(IMAPConfiguration.AllPath))
                        return IMAPConfiguration.AllPath;
                    isFallback = true;
                    return null;
                // The server outbox is named "Outbox" unless Sent already uses that name in any
                // case, then "Outbox2"; GetSpecialFolderType applies the same rule.
                case SpecialFolderType.Outbox :
                    if (useImapOutbox) {
                        var imapSent = GetSpecialFolderImapPath(SpecialFolderType.Sent, useImapOutbox, out _);
                        if (string.Equals(imapSent, "Outbox", StringComparison.OrdinalIgnoreCase))
                            return "Outbox2";
                        return "Outbox";
                    }
                    isFallback = true;
                    return null;
                default :
                    isFallback = true;
                    return null;
            }
        }

        /// <summary>
        /// Full local path: account root, delimiter, server-relative name. Null while disposed,
        /// during shutdown, or when the type has no name.
        /// </summary>
        public override string? GetSpecialFolderPath(SpecialFolderType type) {
            if (AccountFolder == null || IsDisposed || GoingOfflineReason == OfflineReason.ApplicationShutdown)
                return null;

            var specialFolderPath = GetSpecialFolderImapPath(type, IMAPConfiguration.UseImapOutbox, out var _);
            if(specialFolderPath == null)
                return null;
            return accountFolderPath + AccountFolder.Delimiter + specialFolderPath;
        }

        /// <summary>
        /// The six standard types are always possible; All, Outbox and other types depend on a name
        /// being resolvable right now.
        /// </summary>
        public override bool CanHaveSpecialFolder(SpecialFolderType type) {
            if (AccountFolder == null || IsDisposed)
                return false;

            switch(type) {
                case SpecialFolderType.Inbox :
                case SpecialFolderType.Sent :
                case SpecialFolderType.Draft :
                case SpecialFolderType.Trash :
                case SpecialFolderType.Spam :
                case SpecialFolderType.Archive:
                    return true;
            }

            return GetSpecialFolderImapPath(type, IMAPConfiguration.UseImapOutbox, out _) != null;
        }

        /// <summary>
        /// Order: remap Archive to All on Gmail, consult the cache, resolve the server-relative
        /// name, look it up under the account root, and only then create when asked. With create
        /// false a failed lookup returns null; with create true every unresolved case throws
        /// SpecialFolderCreateException.
        /// </summary>
        public override Folder? GetSpecialFolder(SpecialFolderType type, bool create) {
            // Tests the configured server type, not cachedServerType, so an advanced-parameter
            // override alone does not trigger this remap.
            if(type == SpecialFolderType.Archive && IMAPConfiguration.ServerType == ImapServerType.Gmail)
                type = SpecialFolderType.All;

            if(SpecialFoldersCache.TryGet(type, out Folder? specialFolder))
                return specialFolder;

            var specialFolderPath = GetSpecialFolderImapPath(type, IMAPConfiguration.UseImapOutbox, out var _);

            // Missing name, missing root or cache, disposal and shutdown all end here; the
            // exception message separates a missing name from the other causes.
            if (string.IsNullOrWhiteSpace(specialFolderPath) || AccountFolder == null || FolderCache == null || IsDisposed || GoingOfflineReason == OfflineReason.ApplicationShutdown) {
                if(create) {
                    if(string.IsNullOrWhiteSpace(specialFolderPath))
                        throw new SpecialFolderCreateException(this, type, Resources.Imap.UnableToCreateFolderWithoutImapSelectPath);

                    throw new SpecialFolderCreateException(this, type, Resources.Imap.UnableToCreateFolderOffline);
                }

                return null;
            }

            specialFolderPath = AccountFolder.Delimiter + specialFolderPath;
            var folder = FolderCache.GetFolder(specialFolderPath);

            // Only Mail folders qualify. A folder tied to a category is rejected when All Mail
            // itself is requested or no All Mail exists; the type test short-circuits first, so
            // the nested GetSpecialFolder(All) call does not recurse into itself.
            if(folder != null && folder.Type.HasFlag(FolderType.Mail)) {
                if (folder.AssociatedCategoryName != null) {
                    if (type == SpecialFolderType.All || GetSpecialFolder(SpecialFolderType.All, false) == null) {
                        // Don't use folders associated with categories as required special folders (Drafts, Sent, etc)
                        // Also, if AllMail folder is not found, do not pick others associated with folders.
                        if(create)
                            throw new SpecialFolderCreateException(this, type, string.Format(Resources.Imap.UnableToCreateFolderNoAllMailAvailable, folder.Name));
                        return null;
                    }
                }
                return SpecialFoldersCache.Set(type, folder);
            }
            
            // Creating a folder also records its server-relative name, the path without its
            // leading delimiter, in the configuration, so later lookups stop using the fallback;
            // Inbox and Outbox are created without recording anything.
            if(create) {
                switch (type) {
                    case SpecialFolderType.Inbox :
                    case SpecialFolderType.Outbox :
                        return SpecialFoldersCache.Set(type, CreateSpecialFolder(specialFolderPath, AccountFolder.Delimiter, FolderType.Mail));
                    case SpecialFolderType.Sent :
                        IMAPConfiguration.SentPath = specialFolderPath.Substring(1);
                        return SpecialFoldersCache.Set(type, CreateSpecialFolder(specialFolderPath, AccountFolder.Delimiter, FolderType.Mail));
                    case SpecialFolderType.Draft :
                        IMAPConfiguration.DraftsPath = specialFolderPath.Substring(1);
                        return SpecialFoldersCache.Set(type, CreateSpecialFolder(specialFolderPath, AccountFolder.Delimiter, FolderType.Mail));
                    case SpecialFolderType.Trash :
                        IMAPConfiguration.TrashPath = specialFolderPath.Substring(1);
                        return SpecialFoldersCache.Set(type, CreateSpecialFolder(specialFolderPath, AccountFolder.Delimiter, FolderType.Mail));
                    case SpecialFolderType.Spam :
                        IMAPConfiguration.SpamPath = specialFolderPath.Substring(1);
                        return SpecialFoldersCache.Set(type, CreateSpecialFolder(specialFolderPath, AccountFolder.Delimiter, FolderType.Mail));
                    case SpecialFolderType.Archive:
                        IMAPConfiguration.ArchivePath = specialFolderPath.Substring(1);
                        return SpecialFoldersCache.Set(type, CreateSpecialFolder(specialFolderPath, AccountFolder.Delimiter, FolderType.Mail));
                    case SpecialFolderType.All :
                        IMAPConfiguration.AllPath = specialFolderPath.Substring(1);
                        return SpecialFoldersCache.Set(type, CreateSpecialFolder(specialFolderPath, AccountFolder.Delimiter, FolderType.Mail));
                }
            }

            // Reached for an existing folder that is not a Mail folder, and for types with no
            // creation branch; with no folder the formatted name is empty and the message is
            // trimmed.
            if(create)
                throw new SpecialFolderCreateException(this, type, string.Format(Resources.Imap.UnableToCreateSpecialFolder, folder?.Name).TrimEnd());
            return null;
        }

        /// <summary>
        /// Inverse lookup, cached per folder including Undefined results. Test order matters:
        /// Inbox, Sent, the server outbox and Drafts come first; past that point a category-tied
        /// folder is always Undefined, so it never becomes Trash, Spam, All or Archive.
        /// </summary>
        public override SpecialFolderType GetSpecialFolderType(Folder folder) {
            if (IsDisposed || GoingOfflineReason == OfflineReason.ApplicationShutdown || !folder.Type.HasFlag(FolderType.Mail))
                return SpecialFolderType.Undefined;

            if(SpecialFoldersCache.TryGet(folder, out SpecialFolderType type))
                return type;

            var folderPath = folder.Path;

            if (string.IsNullOrWhiteSpace(folderPath))
                return SpecialFolderType.Undefined;

            // The root itself and folders outside it are Undefined; the delimiter test stops
            // "/acc2/x" from matching the root "/acc".
            if (folderPath.Length <= accountFolderPath.Length || !folderPath.StartsWith(accountFolderPath, StringComparison.Ordinal) || folderPath[accountFolderPath.Length] != AccountFolder.Delimiter)
                return SpecialFoldersCache.Set(folder, SpecialFolderType.Undefined);

            var specialFolderPath = folderPath.AsSpan(accountFolderPath.Length + 1);

            // The archive sub-account's configured inbox path counts as Inbox before the literal
            // name test.
            if (Configuration is IceWarpArchiveImapAccountConfiguration archiveConfig && archiveConfig.InboxPath.AsSpan() == specialFolderPath)
                return SpecialFoldersCache.Set(folder, SpecialFolderType.Inbox);

            if (specialFolderPath.Equals("Inbox".AsSpan(), StringComparison.OrdinalIgnoreCase))
                return SpecialFoldersCache.Set(folder, SpecialFolderType.Inbox);

            var sp = GetSpecialFolderImapPath(SpecialFolderType.Sent, IMAPConfiguration.UseImapOutbox, out var _);
            // A null name gives an empty span, which cannot equal the non-empty remainder, so a
            // type with no name never matches.
            if (specialFolderPath.Equals(sp.AsSpan(), StringComparison.OrdinalIgnoreCase))
                return SpecialFoldersCache.Set(folder, SpecialFolderType.Sent);

            // Counts as Outbox only while UseImapOutbox is on; otherwise the folder goes on
            // through the later tests.
            if (specialFolderPath.Equals((sp == "Outbox" ? "Outbox2" : "Outbox").AsSpan(), StringComparison.OrdinalIgnoreCase)) {
                if(IMAPConfiguration.UseImapOutbox)
                    return SpecialFoldersCache.Set(folder, SpecialFolderType.Outbox);
            }

            sp = GetSpecialFolderImapPath(SpecialFolderType.Draft, IMAPConfiguration.UseImapOutbox, out var _);
            if (specialFolderPath.Equals(sp.AsSpan(), StringComparison.OrdinalIgnoreCase))
                return SpecialFoldersCache.Set(folder, SpecialFolderType.Draft);

            if (folder.AssociatedCategoryName != null)
                return SpecialFoldersCache.Set(folder, SpecialFolderType.Undefined);

            sp = GetSpecialFolderImapPath(SpecialFolderType.Trash, IMAPConfiguration.UseImapOutbox, out var _);
            if (specialFolderPath.Equals(sp.AsSpan(), StringComparison.OrdinalIgnoreCase))
                return SpecialFoldersCache.Set(folder, SpecialFolderType.Trash);

            sp = GetSpecialFolderImapPath(SpecialFolderType.Spam, IMAPConfiguration.UseImapOutbox, out var _);
            if (specialFolderPath.Equals(sp.AsSpan(), StringComparison.OrdinalIgnoreCase))
                return SpecialFoldersCache.Set(folder, SpecialFolderType.Spam);

            sp = GetSpecialFolderImapPath(SpecialFolderType.All, IMAPConfiguration.UseImapOutbox, out var _);
            if (specialFolderPath.Equals(sp.AsSpan(), StringComparison.OrdinalIgnoreCase))
                return SpecialFoldersCache.Set(folder, SpecialFolderType.All);

            sp = GetSpecialFolderImapPath(SpecialFolderType.Archive, IMAPConfiguration.UseImapOutbox, out var _);
            if (specialFolderPath.Equals(sp.AsSpan(), StringComparison.OrdinalIgnoreCase))
                return SpecialFoldersCache.Set(folder, SpecialFolderType.Archive);

            // Folders carrying sharing properties and the shared-folder flag are roots of shared
            // accounts.
            if (folder.dataObject.Properties.ContainsKey("sharingflags") && folder.dataObject.Flags.HasFlag(FolderFlags.IsSharedFolder))
                return SpecialFoldersCache.Set(folder, SpecialFolderType.SharedAccountRoot);

            // An INBOX directly under a shared root counts as Inbox for non-sub-accounts; this
            // result is returned without caching.
            var parent = folder.ParentFolder;
            if (parent?.dataObject.Properties.ContainsKey("sharingflags") == true && IMAPConfiguration is not ImapSubaccountConfiguration && folder.Name.Equals("INBOX", StringComparison.OrdinalIgnoreCase))
                return SpecialFolderType.Inbox;

            return SpecialFoldersCache.Set(folder, SpecialFolderType.Undefined);
        }

        /// <summary>
        /// Local display localization applies only when the server folders were not created with
        /// localized names.
        /// </summary>
        public override bool LocalizeSpecialFolders => !IMAPConfiguration.CreateLocalizedSpecialFolders;

        /// <summary>
        /// The archive sub-account stops after the base handling; other accounts may take the new
        /// folder as watch folder.
        /// </summary>
        protected internal override void CheckSpecialFolder(Folder newFolder) {
            base.CheckSpecialFolder(newFolder);

            if (IMAPConfiguration is IceWarpArchiveImapAccountConfiguration) {
                // Sub-account should not watch / download mail normally
                return;
            }

            CheckWatchFolder(newFolder);
        }

        /// <summary>
        /// Only the first qualifying folder becomes the watch folder, and only while
        /// AutoSynchronize is on. Non-Gmail servers watch the folder whose select path equals the
        /// inbox name; Gmail watches All Mail or Archive when their paths are configured. Fallback
        /// names are rejected through isFallback, which Inbox never sets, so "Inbox" or "INBOX"
        /// qualifies.
        /// </summary>
        internal void CheckWatchFolder(Folder newFolder) {
            if(watchFolder == null && Controller.AutoSynchronize) {
                var specialFolderType = SpecialFolderType.Undefined;

                var folderSelectPath = GetSelectPath(newFolder);

                if (cachedServerType != ImapServerType.Gmail
                    && folderSelectPath.Equals(GetSpecialFolderImapPath(SpecialFolderType.Inbox, default, out var isInboxFallback), StringComparison.OrdinalIgnoreCase) && !isInboxFallback) {
                    specialFolderType = SpecialFolderType.Inbox;
                } else if (cachedServerType == ImapServerType.Gmail
                    && folderSelectPath.Equals(GetSpecialFolderImapPath(SpecialFolderType.All, default, out var isAllMailFallback), StringComparison.OrdinalIgnoreCase) && !isAllMailFallback) {
                    specialFolderType = SpecialFolderType.All;
                } else if (cachedServerType == ImapServerType.Gmail
                    && folderSelectPath.Equals(GetSpecialFolderImapPath(SpecialFolderType.Archive, default, out var isArchiveFallback), StringComparison.OrdinalIgnoreCase) && !isArchiveFallback) {
                    specialFolderType = SpecialFolderType.Archive;
                }

                // A \NoSelect folder only produces a log entry; activation depends on the Mail
                // type flag alone.
                if (specialFolderType == SpecialFolderType.Inbox || specialFolderType == SpecialFolderType.All || specialFolderType == SpecialFolderType.Archive) {
                    if (newFolder.Flags.HasFlag(FolderFlags.NoSelect))
                        Logger?.EnqueueMessage("Folder " + newFolder.ToLogString() + " has \\NoSelect flag and will not be watched");

                    if (newFolder.Type.HasFlag(FolderType.Mail)) {
                        watchFolder = newFolder;
                        watchFolder.MailItems.Activate(true);
                        Logger?.EnqueueMessage("Folder " + newFolder.ToLogString() + " is now watched");
                    }
                }
            }
        }

        /// <summary>
        /// imapSentPath holds the current name for whichever type is changed. The early return
        /// needs an unchanged name that was explicitly configured; an unchanged fallback name is
        /// still written so it becomes explicit, but the change event fires only when the name
        /// really differs.
        /// </summary>
        public void ChangeSpecialFolder(SpecialFolderType type, string? newPath) {
            var imapSentPath = GetSpecialFolderImapPath(type, IMAPConfiguration.UseImapOutbox, out var isFallback);

            if (string.Equals(newPath, imapSentPath) && !isFallback)
                return;

            switch (type) {
                case SpecialFolderType.Sent :
                    IMAPConfiguration.SentPath = newPath;
                    break;
                case SpecialFolderType.Draft :
                    IMAPConfiguration.DraftsPath = newPath;
                    break;
                case SpecialFolderType.Trash :
                    IMAPConfiguration.TrashPath = newPath;
                    break;
                case SpecialFolderType.Spam :
                    IMAPConfiguration.SpamPath = newPath;
                    break;
                case SpecialFolderType.Archive:
                    IMAPConfiguration.ArchivePath = newPath;
                    break;
                case SpecialFolderType.All :
                    IMAPConfiguration.AllPath = newPath;
                    break;
            }

            // Old and new names become full local paths for the event; a null name stays null.
            if (!string.Equals(newPath, imapSentPath)) {
                SpecialFoldersCache.Set(type, null);
                OnSpecialFolderPathChanged(type, imapSentPath is not null ? accountFolderPath + AccountFolder.Delimiter + imapSentPath : null, newPath is not null ? accountFolderPath + AccountFolder.Delimiter + newPath : null);
            }

            // Moves the to-do and history exclusion from the old Trash or Spam folder to the new
            // one; a missing folder on either side is skipped.
            if (type is SpecialFolderType.Trash or SpecialFolderType.Spam) {
                var oldFolder = FolderCache.GetFolder(AccountFolder.Delimiter + imapSentPath);
                if (oldFolder != null) {
                    oldFolder.ExcludeFromToDo = false;
                    oldFolder.ExcludeFromHistory = false;
                }
                
                var newFolder = FolderCache.GetFolder(AccountFolder.Delimiter + newPath);
                if (newFolder != null) {
                    newFolder.ExcludeFromToDo = true;
                    newFolder.ExcludeFromHistory = true;
                }
            }

            // Sent on non-Gmail servers and All Mail on Gmail get an immediate sync when
            // AutoSynchronize is on; on Gmail the new All Mail also becomes the repository's
            // optimization folder.
            if (type is SpecialFolderType.Sent && !cachedServerType.IsGmail() || type is SpecialFolderType.All && cachedServerType.IsGmail()) {
                var folder = FolderCache.GetFolder(AccountFolder.Delimiter + newPath);
                if (folder != null) {
                    if (Controller.AutoSynchronize)
                        folder.Synchronize();

                    if (cachedServerType.IsGmail())
                        MailRepository.EnableGmailOptimization(folder.Oid);
                }
            }

            // Changing All Mail changes whether category-tied folders may act as special folders
            // (see GetSpecialFolder), so each such special folder is evicted from the cache and
            // announced with an unchanged path so listeners look it up again.
            if (type is SpecialFolderType.All) {
                foreach(var type1 in new SpecialFolderType[] { SpecialFolderType.Inbox, SpecialFolderType.Outbox, SpecialFolderType.Sent, SpecialFolderType.Trash, SpecialFolderType.Draft, SpecialFolderType.Spam }) {
                    var oldSpecialFolder = GetSpecialFolder(type1, false);
                    if(oldSpecialFolder != null && oldSpecialFolder.AssociatedCategoryName != null) {
                        SpecialFoldersCache.Set(type1, null);
                        OnSpecialFolderPathChanged(type1, oldSpecialFolder.Path, oldSpecialFolder.Path);
                    }
                }
            }
        }

        /// <summary>
        /// One-way switch: works only while UseImapOutbox is false and sets it true once the move
        /// is done. It needs a binding account with folders, creates a server outbox under this
        /// account and moves the items of this account or its binding account out of the local
        /// outbox.
        /// </summary>
        internal void UseImapOutbox() {
            lock(useImapOutboxLock) {
                if (IMAPConfiguration.UseImapOutbox == false) {
                    // Move data from local Outbox to server outbox
                    if (BindingAccount is IAccountWithFolder imapBindingAccount) {
                        // Passing true creates the local outbox in the binding account when it is
                        // missing.
                        var originalLocalOutbox = imapBindingAccount.GetSpecialFolder(SpecialFolderType.Outbox, true);
                        if (originalLocalOutbox != null) {
                            var path = GetSpecialFolderImapPath(SpecialFolderType.Outbox, true, out var _);
                            if (path != null) {
                                var newOutbox = CreateSpecialFolder(AccountFolder.Delimiter + path, AccountFolder.Delimiter, FolderType.Mail);

                                // The filter keeps items whose account ID is either this account's
                                // or the binding account's configuration UID.
                                var unsentItemsFolder = originalLocalOutbox.CreateFilteredFolder(BooleanQuery.MatchAny(new AccountIdQuery(Configuration.ConfigurationUID), new AccountIdQuery(BindingAccount.Configuration.ConfigurationUID)), false);

                                var mailItemQuery = unsentItemsFolder.MailItems;
                                // Copies the query into a list first, so MoveRange works on a
                                // fixed set instead of the query it is changing.
                                var mailItems = new List<Storage.Application.Mail.MailItem>(mailItemQuery);
                                if (mailItems.Count > 0)
                                    mailItemQuery.MoveRange(mailItems, newOutbox);

                                // Set after the move and before the event, so listeners that
                                // resolve Outbox find the server folder.
                                IMAPConfiguration.UseImapOutbox = true;
                                OnSpecialFolderPathChanged(SpecialFolderType.Outbox, originalLocalOutbox.Path, newOutbox.Path);
                            }
                        }
                    }
                }
            }
        }

        public override IFolderSynchronizer GetFolderSynchronizer(Folder folder) {
            return FolderSynchronizer;
        }

        /// <summary>
        /// Only Mail resources have a synchronizer; any other type returns false with null.
        /// </summary>
        public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T>? synchronizer) {
            synchronizer = null;

            if (resourceType == FolderType.Mail)
                synchronizer = MailSynchronizer as IItemSynchronizer<T>;

            return synchronizer != null;
        }

        internal ConnectionPool? ConnectionPool { get; private set; } = null;

        public ImapAccountConfiguration IMAPConfiguration { get; }

        /// <summary>
        /// Skips all work once the app is about to shut down. Background mode syncs only the
        /// primary folder; foreground mode runs the full pass and clears both folder sets
        /// afterwards even on failure, so they do not leak into the next run.
        /// </summary>
        protected override async Task SynchronizeIntAsync(bool forced) {
            if(AppWillShutDownSoon)
                return;

            try {
                if(Controller.InBackground) {
                    // Fast account synchronization
                    await SynchronizeInBackgroundAsync(forced).ConfigureAwait(false);
                } else {
                    // Normal account synchronization
                    try {
                        await SynchronizeNormalAsync(forced).ConfigureAwait(false);
                    } finally {
                        UnchangedFolders.Clear();
                        ChangedFolders.Clear();
                    }
                }
            } finally {
                Logger?.EnqueueMessage(">>> Account synchronization finished");
            }
        }

        /// <summary>
        /// Gmail syncs only All Mail; other servers, or Gmail without All Mail, sync a physical
        /// Inbox. Attached accounts then sync one after another, each failure swallowed.
        /// </summary>
        private async Task SynchronizeInBackgroundAsync(bool forced) {
            Logger?.EnqueueMessage(">>> Starting FAST account synchronization (INBOX only)");

            Folder? archiveFolder = null;
            if (cachedServerType == ImapServerType.Gmail) {
                archiveFolder = GetSpecialFolder(SpecialFolderType.All, false);
                if (archiveFolder != null)
                    await MailSynchronizer.SynchronizeFolderFastAsync(archiveFolder, "Fast GMAIL account synchronization").ConfigureAwait(false);
            }

            if (archiveFolder == null) {
                // Also the path taken when Gmail has no All Mail folder.
                var inboxFolder = GetSpecialFolder(SpecialFolderType.Inbox, false);
                if(inboxFolder != null && inboxFolder.IsPhysical)
                    await MailSynchronizer.SynchronizeFolderFastAsync(inboxFolder, "Fast INBOX account synchronization").ConfigureAwait(false);
                else
                    Logger?.EnqueueMessage("WARNING no INBOX folder found to synchronize!");
            }

            foreach (var attachedAccount in Accounts.OfType<SynchronizableMailAccount>()) {
                try {
                    await attachedAccount.SynchronizeAsync(forced);
                } catch {
                    // Ignore exceptions in external code
                }
            }
        }

        /// <summary>
        /// Full sync in phases: the primary folder before the folder list, then the folder list,
        /// size limits and version updates, then every other folder started together and awaited at
        /// the end. skipFolders keeps a folder from being queued twice across these phases.
        /// </summary>
        private async Task SynchronizeNormalAsync(bool forced) {
            var skipFolders = new List<Folder>(2);
            bool primaryFolderWasSynchorinizedBeforeList = false;
            var fastSyncBarrier = new SimpleAsyncBarrier();

            // Queue 1 is for syncing secondary folders while INBOX/AllMail is being synced (either fastSync or normal)
            // Queue 2 is for syncing primary folder after INBOX/AllMail is fastSynced
            var syncQueue1 = new SimpleAsyncQueue();
            var syncQueue2 = new SimpleAsyncQueue();

            // Fast sync is skipped when disabled, when the server offers CONDSTORE-style change
            // tracking, when no UIDNEXT is cached (value 1 or less) or when the folder has no
            // local items.
            bool ShouldUseNormalSync(Folder folder) {
                return AdvancedParameters.DisableFastSyncBeforeNormalSyncInAccountSynchronization || cachedCapabilities.HasCondStore || cachedCapabilities.HasIWCondStore || GetFolderInfo(folder).CommandProperties.CachedUidNext <= 1 || folder.MailItems.Count == 0;
            }

            // Normal path: take a queue 1 turn, then the full sync. Fast path: a fast sync inside
            // a cordon on fastSyncBarrier with a queue 1 turn, then a queue 2 turn and the full
            // sync. Optional activation covers only the full sync.
            async Task SynchronizeFolderAsync(Folder folder, bool activate = false) {
                if (folder.IsPhysical) {
                    if (ShouldUseNormalSync(folder)) {
                        var ipq = syncQueue1.Enqueue();
                        try {
                            await ipq.WaitAsync().ConfigureAwait(false);
                            using var activation = ActivateFolderScope(folder, activate);
                            await folder.SynchronizeAsync(true, false).ConfigureAwait(false);
                        } finally {
                            ((IDisposable)ipq).Dispose();
                        }
                    } else {
                        var ipq = syncQueue2.Enqueue();
                        try {
                            // The cordon spans only the fast sync step; the full sync afterwards
                            // runs outside it.
                            await using (fastSyncBarrier.CordonOff().ConfigureAwait(false)) {
                                var fastIpq = syncQueue1.Enqueue();
                                try {
                                    await fastIpq.WaitAsync().ConfigureAwait(false);
                                    await MailSynchronizer.SynchronizeFastInBackground(folder).ConfigureAwait(false);
                                } finally {
                                    ((IDisposable)fastIpq).Dispose();
                                }
                            }

                            // The full sync then waits its turn on queue 2, which the primary
                            // folder's full sync also uses.
                            await ipq.WaitAsync().ConfigureAwait(false);
                            using var activation = ActivateFolderScope(folder, activate);
                            await folder.SynchronizeAsync(true, false).ConfigureAwait(false);
                        } finally {
                            ((IDisposable)ipq).Dispose();
                        }
                    }
                }
            };

            // Handles the primary folder. With beforeList true and fast sync usable it only
            // fast-syncs, sets primaryFolderWasSynchorinizedBeforeList and removes the folder from
            // skipFolders, so the later pass queues it again. That later call waits on
            // fastSyncBarrier and queue 2 and then does the full sync; without an earlier fast
            // sync it falls back to SynchronizeFolderAsync.
            async Task SynchronizeFolderBeforeListAsync(Folder folder, bool beforeList) {
                if (folder.IsPhysical) {
                    if (ShouldUseNormalSync(folder)) {
                        var ipq = syncQueue1.Enqueue();
                        try {
                            await folder.SynchronizeAsync(true, false).ConfigureAwait(false);
                        } finally {
                            ((IDisposable)ipq).Dispose();
                        }
                    } else if (beforeList) {
                        var ipq = syncQueue1.Enqueue();
                        try {
                            await MailSynchronizer.SynchronizeFastInBackground(folder).ConfigureAwait(false);
                            primaryFolderWasSynchorinizedBeforeList = true;
                            skipFolders.Remove(folder);
                        } finally {
                            ((IDisposable)ipq).Dispose();
                        }
                    } else if(primaryFolderWasSynchorinizedBeforeList) {
                        var ipq = syncQueue2.Enqueue();

                        try {
                            // The barrier is completed by SynchronizeNormalAsync only after every
                            // folder task is queued, so this full sync starts after that point.
                            await fastSyncBarrier.WaitAsync().ConfigureAwait(false);
                            await ipq.WaitAsync().ConfigureAwait(false);

                            await folder.SynchronizeAsync(true, false).ConfigureAwait(false);
                        } finally {
                            ((IDisposable)ipq).Dispose();
                        }
                    } else {
                        await SynchronizeFolderAsync(folder).ConfigureAwait(false);
                    }
                }
            };

            Logger?.EnqueueMessage(">>> Starting account synchronization");

            // Gmail with All Mail uses All Mail as primary folder; with no All Mail, Inbox is used
            // when physical and selectable; All Mail on a non-Gmail server pre-syncs nothing. A
            // FolderOpenException is ignored so the rest of the sync runs, and the folder joins
            // skipFolders even when not synced here.
            var allMail = GetSpecialFolder(SpecialFolderType.All, false);
            if (allMail != null) {
                if (cachedServerType.IsGmail()) {
                    skipFolders.Add(allMail);

                    try {
                        await SynchronizeFolderBeforeListAsync(allMail, true).ConfigureAwait(false);
                    } catch(FolderOpenException) {
                        // Ignore folder open exceptions
                    }
                }
            } else {
                var inbox = GetSpecialFolder(SpecialFolderType.Inbox, false);
                if (inbox != null) {
                    skipFolders.Add(inbox);
                    if (!inbox.IsPhysical) {
                        Logger?.EnqueueMessage("WARNING INBOX folder found but it is not physical folder and will not be synchronized!");
                    } else if (inbox.Flags.HasFlag(FolderFlags.NoSelect)) {
                        Logger?.EnqueueMessage("WARNING INBOX folder found but it is not selectable and will not be synchronized!");
                    } else {
                        try {
                            await SynchronizeFolderBeforeListAsync(inbox, true).ConfigureAwait(false);
                        } catch (FolderOpenException) {
                            // Ignore folder open exceptions
                            Logger?.EnqueueMessage("WARNING INBOX folder found but failed to select and will not be synchronized!");
                        }
                    }
                }
            }

            // Folder list refresh; the changed and unchanged folder sets are read only after this
            // returns.
            await FolderSynchronizer.SynchronizeSubfoldersAsync(AccountFolder, SynchronizationPriority.ForegroundForced).ConfigureAwait(false);

            UpdateMaximumSendingSize();

            // IgnoreUnchangedFolders empties UnchangedFolders so no folder is treated as unchanged
            // below; with ResynchronizeChangedFolders off, ChangedFolders is emptied and changed
            // folders get no forced pass.
            if (AdvancedParameters.IgnoreUnchangedFolders)
                UnchangedFolders.Clear();

            if (!AdvancedParameters.ResynchronizeChangedFolders)
                ChangedFolders.Clear();

            Logger?.EnqueueMessage(">>> Account folders synchronized");

            List<Task> syncTasks = new(2);

            await CheckForNewVersionUpdates().ConfigureAwait(false);

            // Set before any per-folder task starts.
            SyncReady = true;

            // In parallel, check what other folders needs syncing
            if (cachedServerType.IsGmail()) {
                // Queues the primary folder's full sync unless it is still in skipFolders; after a
                // fast sync before the list it was removed and is queued here.
                // SynchronizeOpenFoldersOnly restricts this to a visible folder.
                var archiveFolder = GetSpecialFolder(SpecialFolderType.All, false);
                if (archiveFolder != null) {
                    // SyncInBackground is currently working on this folder and will resync folder as needed
                    if (!skipFolders.Contains(archiveFolder) && (!AdvancedParameters.SynchronizeOpenFoldersOnly || archiveFolder.IsVisible)) {
                        syncTasks.Add(SynchronizeFolderBeforeListAsync(archiveFolder, false));
                        skipFolders.Add(archiveFolder);
                    }
                } else {
                    Logger?.EnqueueMessage("WARNING no Gmail AllMail folder found to synchronize!");
                }
            } else if (IMAPConfiguration is not IceWarpArchiveImapAccountConfiguration) {
                var inboxFolder = GetSpecialFolder(SpecialFolderType.Inbox, false);
                if (inboxFolder != null) {
                    // SyncInBackground is currently working on this folder and will resync folder as needed
                    if (!skipFolders.Contains(inboxFolder) && (!AdvancedParameters.SynchronizeOpenFoldersOnly || inboxFolder.IsVisible)) {
                        if (!inboxFolder.Flags.HasFlag(FolderFlags.NoSelect)) {
                            syncTasks.Add(SynchronizeFolderBeforeListAsync(inboxFolder, false));
                            skipFolders.Add(inboxFolder);
                        } else {
                            Logger?.EnqueueMessage("WARNING INBOX folder found but it is not selectable and will not be synchronized!");
                        }
                    }
                } else {
                    Logger?.EnqueueMessage("WARNING no INBOX folder found to synchronize!");
                }
            }

            Folder? sentFolder = null;
            // Sent is synced at most once per online session: syncSent is cleared when the sync is
            // queued or when Sent turns out unchanged, and reset on going offline. Under
            // SynchronizeOpenFoldersOnly a visible Inbox also qualifies; Gmail clears the flag
            // without syncing.
            if (syncSent && IMAPConfiguration is not IceWarpArchiveImapAccountConfiguration) {
                if (!cachedServerType.IsGmail()) {
                    sentFolder = GetSpecialFolder(SpecialFolderType.Sent, false);
                    if(sentFolder != null) {
                        if (!UnchangedFolders.Contains(sentFolder)) {
                            if (!AdvancedParameters.SynchronizeOpenFoldersOnly || sentFolder.IsVisible || ((GetSpecialFolder(SpecialFolderType.Inbox, false))?.IsVisible ?? false)) {
                                syncSent = false; // Sent status may change as user checks mail status, a background sync is critical feature for keeping this status

                                syncTasks.Add(SynchronizeFolderAsync(sentFolder, true));
                                skipFolders.Add(sentFolder);
                            }
                        } else {
                            // Turn of sent items sync after this startup sync with no changes
                            syncSent = false;
                        }
                    } else {
                        Logger?.EnqueueMessage("WARNING no Sent folder found to synchronize!");
                    }
                } else { // Sent for Gmail is basically All mail folder that has \Sent flag, so no such sync should be needed. Turning this off after startup is fine.
                    syncSent = false;
                }
            }

            // Remaining passes, each excluding folders already queued: activated folders, changed
            // folders, offline-use folders, then auto-sync folders. Changed and offline folders
            // are ordered shallowest first by display path.
            var activatedFolders = FolderSynchronizer.ActivatedFolders;
            var offlineFolders = FolderSynchronizer.OfflineFolders;

            foreach (var f in activatedFolders.Except(skipFolders)) {
                if (!AdvancedParameters.SynchronizeOpenFoldersOnly || f.IsVisible) {
                    Logger?.EnqueueMessage(">>> Forced sync of activated folder " + f.ToLogString());
                    syncTasks.Add(SynchronizeFolderAsync(f));
                }
            }

            foreach (var f in ChangedFolders.Except(skipFolders).OrderBy(f => f.DisplayPath, breadthFirstFolderComparer)) {
                if (!AdvancedParameters.SynchronizeOpenFoldersOnly || f.IsVisible) {
                    // Needs read rights and a selectable folder; any other folder is left out
                    // without a log entry.
                    if (GetFolderInfo(f).HasAccessRights(ImapAcl.Read) && !(f.Flags.HasFlag(FolderFlags.NoSelect))) {
                        Logger?.EnqueueMessage(">>> Forced sync of changed folder " + f.ToLogString());
                        syncTasks.Add(SynchronizeFolderAsync(f));
                    }
                }
            }

            foreach(var f in offlineFolders.Except(activatedFolders).Except(skipFolders).Except(ChangedFolders).OrderBy(f => f.DisplayPath, breadthFirstFolderComparer)) {
                if (f.IsPhysical && GetFolderInfo(f).HasAccessRights(ImapAcl.Read) && !(f.Flags.HasFlag(FolderFlags.NoSelect))) {
                    // Folders reported unchanged skip the server sync; their local items are only
                    // prefetched and classified.
                    if(UnchangedFolders.Contains(f)) {
                        MailSynchronizer.EnqueueMailPrefetchAndClassification(f);
                    } else if (!AdvancedParameters.SynchronizeOpenFoldersOnly || f.IsVisible) {
                        Logger?.EnqueueMessage(">>> Forced sync of folder " + f.ToLogString() + " marked for offline-use");
                        syncTasks.Add(SynchronizeFolderAsync(f));
                    }
                }
            }

            // Names are resolved by TryGetFolderForAutoSyncPath; folders already covered by an
            // earlier set, or marked unchanged, are skipped, and Distinct drops duplicates from
            // names that resolve to the same folder.
            var autoSyncFolderNames = AdvancedParameters.AutoSyncFolders;
            if (autoSyncFolderNames is not null && autoSyncFolderNames.Count > 0) {
                var folders = new List<Folder>();
                foreach (var fp in autoSyncFolderNames) {
                    if (TryGetFolderForAutoSyncPath(fp, out var folder)) {
                        folders.Add(folder);
                    }
                }
                foreach (var f in folders.Except(offlineFolders).Except(activatedFolders).Except(skipFolders).Except(UnchangedFolders).Except(ChangedFolders).Distinct()) {
                    Logger?.EnqueueMessage(">>> Forced sync of " + f.ToLogString() + " marked for auto-sync");
                    syncTasks.Add(SynchronizeFolderAsync(f));
                }
            }

            // Attached accounts run on the thread pool alongside the folder tasks; their failures
            // are swallowed.
            foreach (var attachedAccount in Accounts.OfType<SynchronizableMailAccount>()) {
                syncTasks.Add(Task.Run(async () => {
                    try {
                        await attachedAccount.SynchronizeAsync(forced);
                    } catch {
                        // Ignore exceptions in external code
                    }
                }));
            }

            // Completing the barrier after every task is queued releases the primary folder's full
            // sync, which waits on it.
            fastSyncBarrier.Complete();

            await Task.WhenAll(syncTasks).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs configuration migrations once per version step, then stamps CURRENT_VERSION; thread
        /// IDs are switched off whenever the server lacks the capability. Example: a configuration
        /// older than LOCAL_TAGS_UPDATE_VERSION uploads local tags when supported and records
        /// ServerSupportsTags; one between that and HAS_SERVER_TAGS_UPDATE_VERSION only refreshes
        /// the has-server-tags flags.
        /// </summary>
        private async Task CheckForNewVersionUpdates() {
            ImapAccountConfiguration config = IMAPConfiguration;

            if (config.UseThreadId && !cachedCapabilities.HasCapability(ImapCapabilities.ThreadId)) {
                config.UseThreadId = false;
            }

            var version = config.Version;
            if (version < CURRENT_VERSION) {
                Logger?.EnqueueMessage($"Configuration is outdated {version} < {CURRENT_VERSION}");

                // Old configurations get an explicit false for both autodetect settings, so they
                // stay off instead of following the null default.
                if (version < SUBACCOUNTS_VERSION) {
                    config.AutodetectDelegatedAccounts ??= false;
                    config.AutodetectPublicFolders ??= false;
                }

                if (cachedServerType.IsGmail() && version < GMAIL_THREADS_UPDATE_VERSION) {
                    if (GetSpecialFolder(SpecialFolderType.All, false) is Folder allMailFolder)
                        await MailSynchronizer.UpdateGmailConversationIdsAndSpecialTagsAsync(allMailFolder).ConfigureAwait(false);

                    if (GetSpecialFolder(SpecialFolderType.Trash, false) is Folder trashFolder)
                        await MailSynchronizer.UpdateGmailConversationIdsAndSpecialTagsAsync(trashFolder).ConfigureAwait(false);

                    if (GetSpecialFolder(SpecialFolderType.Spam, false) is Folder spamFolder)
                        await MailSynchronizer.UpdateGmailConversationIdsAndSpecialTagsAsync(spamFolder).ConfigureAwait(false);
                }

                if (version < LOCAL_TAGS_UPDATE_VERSION) {
                    // Try update
                    if (ServerSupportsTags && UseSimpleCustomTags) {
                        await MailSynchronizer.UploadLocalTagsAsync().ConfigureAwait(false);
                    }

                    config.ServerSupportsTags = ServerSupportsTags;
                } else if (version < HAS_SERVER_TAGS_UPDATE_VERSION) {
                    if(ServerSupportsTags)
                        await MailSynchronizer.UpdateHasServerTagsFlags().ConfigureAwait(false);
                }

                if (version < RESET_SILENT_REPORTS_UPDATE_VERSION) {
                    IMAPConfiguration.SilentErrorReporting.DuplicateFolderNamesReported = false;
                }

                config.VersionString = CURRENT_VERSION.ToString();
            }

            // Independent of version: when the server now supports tags but the configuration says
            // it did not, local tags are uploaded and the local-only tag filter is turned off.
            if (ServerSupportsTags && !config.ServerSupportsTags) {
                // Server started to support tags
                Logger?.EnqueueMessage("Server capability change detected - it now supports custom tags");

                await MailSynchronizer.UploadLocalTagsAsync().ConfigureAwait(false);

                config.ServerSupportsTags = ServerSupportsTags;
                config.ShowLocalTagsOnly = false;
            }
        }

        /// <summary>
        /// With MULTIAPPEND and per-folder limits, the appendLimit property of Gmail's All Mail or,
        /// elsewhere, of Sent wins; then the server-wide APPENDLIMIT; otherwise null. Example: Sent
        /// limit 25000000 and server limit 35000000 give 25000000; no folder limit gives 35000000;
        /// neither gives null.
        /// </summary>
        private void UpdateMaximumSendingSize() {
            if (cachedCapabilities.HasCapability(ImapCapabilities.MultiAppend)) {
                // These servers might limit max upload size for individual folders
                if (cachedServerType.IsGmail()) {
                    var allMailFolder = GetSpecialFolder(SpecialFolderType.All, false);
                    // All three must hold: the property exists, is positive, and the server
                    // advertises per-folder limits.
                    if (allMailFolder != null && allMailFolder.dataObject.Properties.TryGetValue("appendLimit", out long folderAppendLimit) && folderAppendLimit > 0 && cachedCapabilities.HasPerFolderAppendLimit) {
                        IMAPConfiguration.MaximumMailSendingSize = folderAppendLimit;
                        return;
                    }
                }

                if (!cachedServerType.IsGmail()) {
                    var sentMailFolder = GetSpecialFolder(SpecialFolderType.Sent, false);
                    if (sentMailFolder != null && sentMailFolder.dataObject.Properties.TryGetValue("appendLimit", out long folderAppendLimit) && folderAppendLimit > 0 && cachedCapabilities.HasPerFolderAppendLimit) {
                        IMAPConfiguration.MaximumMailSendingSize = folderAppendLimit;
                        return;
                    }
                }

                if (cachedCapabilities.AppendLimit > 0) {
                    IMAPConfiguration.MaximumMailSendingSize = cachedCapabilities.AppendLimit;
                    return;
                }
                IMAPConfiguration.MaximumMailSendingSize = null;
            } else {
                // Other servers will only limit size for entire connection
                if (cachedCapabilities.AppendLimit > 0) {
                    IMAPConfiguration.MaximumMailSendingSize = cachedCapabilities.AppendLimit;
                    return;
                }
                IMAPConfiguration.MaximumMailSendingSize = null;
            }
        }

        /// <summary>
        /// Gmail only: yields category names of selectable folders, skipping the two root container
        /// names and names starting with a backslash; other servers yield nothing. The folder list
        /// is materialized before iteration.
        /// </summary>
        public IEnumerable<string> GetCategoryNames() {
            if (cachedServerType.IsGmail()) {
                foreach (var f in ItemRepositories.FolderRepository.Find(null).ToList()) {
                    var categoryName = f.Properties.TryGetValue("categoryName", out string? cn) ? cn : null;
                    if (categoryName is not null && !f.Flags.HasFlag(FolderFlags.NoSelect) && categoryName != "[Gmail]" && categoryName != "[Google Mail]" && !categoryName.StartsWith(@"\", StringComparison.Ordinal)) {
                        yield return categoryName;
                    }
                }
            }
        }

        public override bool ClassifyOffline => false;

        /// <summary>
        /// Materializes the items once unless they already form a read-only list; ClassifyAsyncBase
        /// lets MailSynchronizer reach the base implementation.
        /// </summary>
        public override Task ClassifyAsync(Folder folder, IEnumerable<IMailRepositoryItem> items, IProgress<int>? progress, CancellationToken cancellationToken) {
            var itemList = items as IReadOnlyList<IMailRepositoryItem> ?? items.ToList();
            return MailSynchronizer.ClassifyAsyncInt(folder, itemList, progress, cancellationToken);
        }

        internal Task ClassifyAsyncBase(Folder folder, IEnumerable<IMailRepositoryItem>? items, IProgress<int>? progress, CancellationToken cancellationToken) {
            return base.ClassifyAsync(folder, items, progress, cancellationToken);
        }

        /// <summary>
        /// Gmail labels count as tags; other servers depend on SupportsCustomFlagsAsTags.
        /// </summary>
        public bool ServerSupportsTags {
            get {
                return cachedServerType == ImapServerType.Gmail || SupportsCustomFlagsAsTags;
            }
        }

        public Credentials Credentials {
            get {
                // Credentials are stored to binding account, so we need to lookup the binding account to make autodiscover work properly
                if (BindingAccount is not ImapAccount assignedImapAccount) {
                    return base.Credentials;
                }

                return assignedImapAccount.Credentials;
            }
        }

        internal StreamWriter LoggingWriter => throw new NotSupportedException();

        private readonly object mailBodiesLock = new object();

        /// <summary>Holds the account's lock on its cached mail bodies until disposed.</summary>
        internal IDisposable LockMailBodiesAccess() => new RenriVel.Logging.Lock(mailBodiesLock, nameof(mailBodiesLock));

        /// <summary>
        /// Static, so one flag covers every account; SynchronizeIntAsync returns at once while it
        /// is set.
        /// </summary>
        public static bool AppWillShutDownSoon { get; set; } = false;

        public bool LimitedTimeSyncEnabled => IMAPConfiguration.LimitedSyncEnabled;

        public TimeSpan LimitedSyncWindow => IMAPConfiguration.LimitedSyncWindow;

        public Task<Task> RepairAsync(IEnumerable<Storage.Application.Mail.MailItem> items, bool resyncRaw = true) {
            return MailSynchronizer.RepairAsync(items, resyncRaw);
        }

        public Task<IReadOnlyList<Storage.Application.Mail.MailItem>> SearchForItemsAsync(Folder folder, IEnumerable<uint> uids, CancellationToken cancellationToken) {
            return MailSynchronizer.SearchForItemsAsync(folder, uids, cancellationToken);
        }

        /// <summary>
        /// Two steps: map Gmail message IDs to UIDs in All Mail, then load the items; an empty or
        /// null UID set returns an empty list without the second server call.
        /// </summary>
        public async Task<IReadOnlyList<Storage.Application.Mail.MailItem>> SearchForGmailItemsAsync(Folder allMail, IEnumerable<string> x_gm_msgids, CancellationToken cancellationToken) {
            var uids = await MailSynchronizer.SearchForGmailUidsAsync(allMail, x_gm_msgids, cancellationToken).ConfigureAwait(false);
            if (uids == null || uids.IsEmpty) {
                return Array.Empty<Storage.Application.Mail.MailItem>();
            }

            return await MailSynchronizer.SearchForItemsAsync(allMail, uids, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Fills itemToMsgId in place. Items without a UID (0) are left out of the request; only
        /// items whose UID came back with a non-null ID are updated, the rest keep their value.
        /// </summary>
        public async Task SearchForGmailIdsAsync(Folder allMail, Dictionary<Storage.Application.Mail.MailItem, string?> itemToMsgId, CancellationToken cancellationToken) {
            var uidToMsgId = itemToMsgId.Keys
                .Select(mi => mi.TryGetUid(out var uid) ? uid : 0)
                .Where(uid => uid != 0)
                .ToDictionary(uid => uid, uid => (string?)null);

            await MailSynchronizer.GetGmailMsgIds(allMail, uidToMsgId, cancellationToken);

            // Results
            foreach (var item in itemToMsgId.Keys)
                if (item.TryGetUid(out var uid) && uidToMsgId.TryGetValue(uid, out var msgId) && msgId != null)
                    itemToMsgId[item] = msgId;
        }

        public Task<(List<(string, char, bool, bool)>, INamespaceDescriptor)> ListAllPathsAsync(CancellationToken cancellationToken = default) {
            return FolderSynchronizer.ListAllPathsAsync(cancellationToken);
        }

        /// <summary>
        /// Checks this account first, then the attached accounts; null when none matches.
        /// </summary>
        public IAccount? GetAccountById(string accountId) {
            if (Configuration.ConfigurationUID == accountId)
                return this;

            return Accounts.FirstOrDefault(a => a.Configuration.ConfigurationUID == accountId);
        }

        private Folder CreateSpecialFolder(string path, char delimiter, FolderType type) => BindingAccountBase.CreateSpecialFolder(path, delimiter, type, GetFolder);

        /// <summary>
        /// A path starting with "/" plus this configuration's UID is resolved here after that
        /// prefix is removed, keeping the following delimiter: "/uid/Work" becomes "/Work". Any
        /// other path goes to the binding account, or null when there is none.
        /// </summary>
        public Folder? GetFolder(string? path) {
            if (string.IsNullOrEmpty(path))
                return null;

            if (path.StartsWith("/" + Configuration.ConfigurationUID))
                return FolderCache.GetFolder(path.Substring(Configuration.ConfigurationUID.Length + 1));

            // Folder path is used as ID, we can let the binding account find the folder, even if it is the child of this account
            return BindingAccount?.GetFolder(path);
        }

        /// <summary>
        /// Does nothing without an archive sub-account; only the first such configuration is
        /// renamed.
        /// </summary>
        private void UpdateIceWarpArchiveAccountName() {
            IceWarpArchiveImapAccountConfiguration? imapArchiveAccount = IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>().FirstOrDefault();

            if (imapArchiveAccount == null)
                return;

            imapArchiveAccount.AccountName = Resources.Imap.IwRemoteArchiveAccountName;
        }

        public IAccountWithCategoriesManagement? CategoriesManagementAccount => null;

        internal bool ConversationsEnabled { get; private set; } = false;

        public ILogger? Logger { get; set; } = null;

        internal ISynchronizationQueue? Queue => base.Queue;

        internal WorkerStatus? WorkerStatus => base.WorkerStatus;

        internal IMailRepository? MailRepository => base.ItemRepositories.MailRepository;

        /// <summary>
        /// Counts consecutive append attempts for the same item. Example: A, A, B give counts 1, 2,
        /// 1; null resets the count to 0. The item is held weakly, so once it is collected the next
        /// item counts as new.
        /// </summary>
        internal void SetLastAppendItem(IMailRepositoryItem? item, out int attemptCount) {
            if (item == null) {
                lastAppendItemAttemptCount = attemptCount = 0;
                lastAppendItem.SetTarget(null);
            } else if (lastAppendItem.TryGetTarget(out var lastItem) && lastItem == item) {
                attemptCount = ++lastAppendItemAttemptCount;
            } else {
                attemptCount = lastAppendItemAttemptCount = 1;
                lastAppendItem.SetTarget(item);
            }
        }

        internal void OutgoingMessageFoundOnServer() {
            outgoingMessageFoundOnServer = true;
        }

        internal void OutgoingMessageNotFoundOnServer() {
            outgoingMessageNotFoundOnServerCount++;
        }

        /// <summary>
        /// Gmail answers true unconditionally; otherwise true once any message was found, or until
        /// the second miss. Example: no finds with 0 or 1 misses gives true; 2 or more gives false.
        /// </summary>
        internal bool IsOutgoingMessageExpectedTobeOnServer {
            get {
                if (cachedServerType.IsGmail())
                    return true;

                if (outgoingMessageFoundOnServer)
                    return true;

                // Even proper servers do lie sometimes, this is mostly to filter out pending outgoing messages
                if (outgoingMessageNotFoundOnServerCount < 2)
                    return true;

                return false;
            }
        }

        private readonly WeakReference<IMailRepositoryItem> lastAppendItem = new(null);

        internal bool DownloadMailPreviews => MailPreviewsEnabled;

        /// <summary>
        /// True at start and after every going-offline step; SynchronizeNormalAsync clears it once
        /// Sent has been handled.
        /// </summary>
        private bool syncSent = true;

        public override bool PrefetchNewMailsInInbox => !AdvancedParameters.DisableNewInboxMailsPrefetch;

        /// <summary>
        /// Process-wide reference counts per Message-ID, guarded by locking the dictionary itself;
        /// a message may be classified only while it has no entry.
        /// </summary>
        private static readonly Dictionary<RenriVel.Mail.MessageId, int> doNotClassifyGmailMessages = new();

        internal static bool CanClassifyGmailMessage(Storage.Application.Mail.MailItem item) {
            lock (doNotClassifyGmailMessages)
                return !doNotClassifyGmailMessages.ContainsKey(item.Envelope.MessageId);
        }

        /// <summary>
        /// Each call adds one reference and the returned disposable removes it, deleting the entry
        /// at zero. Example: two overlapping scopes give 2; disposing one leaves 1, so
        /// classification stays blocked until the second ends. Disposing after the entry is gone
        /// changes nothing.
        /// </summary>
        public static IDisposable DoNotClassifyGmailMessage(Storage.Application.Mail.MailItem item) {
            var messageId = item.Envelope.MessageId;
            lock(doNotClassifyGmailMessages) {
                if (doNotClassifyGmailMessages.TryGetValue(messageId, out var oldCounter))
                    doNotClassifyGmailMessages[messageId] = oldCounter + 1;
                else
                    doNotClassifyGmailMessages[messageId] = 1;
            }


            return ActionDisposable.Create(() => {
                lock (doNotClassifyGmailMessages) {
                    if (doNotClassifyGmailMessages.TryGetValue(messageId, out var counter)) {
                        counter--;
                        if (counter == 0) {
                            doNotClassifyGmailMessages.Remove(messageId);
                        } else {
                            doNotClassifyGmailMessages[messageId] = counter;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Returns null when not activating, which a using declaration accepts, so callers need no
        /// branch; otherwise activates now and deactivates on dispose.
        /// </summary>
        internal static IDisposable? ActivateFolderScope(Folder folder, bool activate) {
            if (!activate)
                return null;

            folder.MailItems.Activate(true);
            return ActionDisposable.Create(() => {
                folder.MailItems.Deactivate(true);
            });
        }

        /// <summary>
        /// Resolution order: a server select path of a folder not tied to a category; then a
        /// special-folder type name, case-insensitive, limited to Draft, Trash, Spam and Archive
        /// and not category-tied; then the localized Spam, Trash, Drafts or Archive names, the last
        /// two skipped on Gmail. Example: "trash" parses as the Trash type.
        /// </summary>
        private bool TryGetFolderForAutoSyncPath(string path, [NotNullWhen(true)] out Folder? folder) {
            folder = null;
            var folder0 = GetFolderForSelectPath(path);
            if (folder0 is not null && folder0.AssociatedCategoryName == null) {
                folder = folder0;
            } else if (Enum.TryParse(path, true, out SpecialFolderType type) &&
                (type == SpecialFolderType.Draft || type == SpecialFolderType.Trash || type == SpecialFolderType.Spam || type == SpecialFolderType.Archive) &&
                GetSpecialFolder(type, false) is Folder folder1 &&
                folder1.AssociatedCategoryName == null) {
                folder = folder1;
            } else if (localizedSpamName.Equals(path, StringComparison.CurrentCultureIgnoreCase) && GetSpecialFolder(SpecialFolderType.Spam, false) is Folder folder2) {
                folder = folder2;
            } else if (localizedTrashName.Equals(path, StringComparison.CurrentCultureIgnoreCase) && GetSpecialFolder(SpecialFolderType.Trash, false) is Folder folder3) {
                folder = folder3;
            } else if (!cachedServerType.IsGmail() && localizedDraftsName.Equals(path, StringComparison.CurrentCultureIgnoreCase) && GetSpecialFolder(SpecialFolderType.Draft, false) is Folder folder4) {
                folder = folder4;
            } else if (!cachedServerType.IsGmail() && localizedArchiveName.Equals(path, StringComparison.CurrentCultureIgnoreCase) && GetSpecialFolder(SpecialFolderType.Archive, false) is Folder folder5) {
                folder = folder5;
            }

            return folder is not null;
        }

        /// <summary>
        /// Top-level accounts with attached configurations push changes down: connection,
        /// enablement, notification and ignored-path settings go to every attached IMAP
        /// configuration, sync and special-folder settings only to archive sub-account
        /// configurations. A sub-account instead rebuilds its descriptor on a Namespace change,
        /// keeping other-user and shared namespaces, and starts a foreground sync.
        /// </summary>
        private void IMAPConfiguration_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (BindingAccount is not ImapAccount && IMAPConfiguration.AccountConfigurations.Count > 0) {
                if (e.PropertyName == nameof(ImapAccountConfiguration.Enabled)) {
                    foreach (ImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<ImapAccountConfiguration>())
                        attachedConfiguration.Enabled = IMAPConfiguration.Enabled;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.Host)) {
                    foreach (ImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<ImapAccountConfiguration>())
                        attachedConfiguration.Host = IMAPConfiguration.Host;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.Port)) {
                    foreach (ImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<ImapAccountConfiguration>())
                        attachedConfiguration.Port = IMAPConfiguration.Port;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.SSL)) {
                    foreach (ImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<ImapAccountConfiguration>())
                        attachedConfiguration.SSL = IMAPConfiguration.SSL;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.ProviderName)) {
                    foreach (ImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<ImapAccountConfiguration>())
                        attachedConfiguration.ProviderName = IMAPConfiguration.ProviderName;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.EnablePushNotificationsRemoteLogs)) {
                    foreach (ImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<ImapAccountConfiguration>())
                        attachedConfiguration.EnablePushNotificationsRemoteLogs = IMAPConfiguration.EnablePushNotificationsRemoteLogs;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.NotificationSettings)) {
                    // Both a whole NotificationSettings change and nested ones, named with the
                    // "NotificationSettings." prefix, copy all settings across.
                    foreach (ImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<ImapAccountConfiguration>())
                        attachedConfiguration.NotificationSettings.ApplyFrom(IMAPConfiguration.NotificationSettings);
                } else if (e.PropertyName?.StartsWith("NotificationSettings.") == true) {
                    foreach (ImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<ImapAccountConfiguration>())
                        attachedConfiguration.NotificationSettings.ApplyFrom(IMAPConfiguration.NotificationSettings);
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.IgnoredPaths)) {
                    foreach (ImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<ImapAccountConfiguration>())
                        attachedConfiguration.IgnoredPaths = IMAPConfiguration.IgnoredPaths;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.LimitedSyncEnabled)) {
                    foreach (IceWarpArchiveImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>())
                        attachedConfiguration.LimitedSyncEnabled = IMAPConfiguration.LimitedSyncEnabled;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.LimitedSyncWindow)) {
                    foreach (IceWarpArchiveImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>())
                        attachedConfiguration.LimitedSyncWindow = IMAPConfiguration.LimitedSyncWindow;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.AutodetectFolderNames)) {
                    foreach (IceWarpArchiveImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>())
                        attachedConfiguration.AutodetectFolderNames = IMAPConfiguration.AutodetectFolderNames;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.SyncMessagesRaw)) {
                    foreach (IceWarpArchiveImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>())
                        attachedConfiguration.SyncMessagesRaw = IMAPConfiguration.SyncMessagesRaw;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.DisableHybridMode)) {
                    foreach (IceWarpArchiveImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>())
                        attachedConfiguration.DisableHybridMode = IMAPConfiguration.DisableHybridMode;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.SentPath)) {
                    foreach (IceWarpArchiveImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>())
                        attachedConfiguration.SentPath = IMAPConfiguration.SentPath;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.DraftsPath)) {
                    foreach (IceWarpArchiveImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>())
                        attachedConfiguration.DraftsPath = IMAPConfiguration.DraftsPath;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.SpamPath)) {
                    foreach (IceWarpArchiveImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>())
                        attachedConfiguration.SpamPath = IMAPConfiguration.SpamPath;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.TrashPath)) {
                    foreach (IceWarpArchiveImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>())
                        attachedConfiguration.TrashPath = IMAPConfiguration.TrashPath;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.ArchivePath)) {
                    foreach (IceWarpArchiveImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>())
                        attachedConfiguration.ArchivePath = IMAPConfiguration.ArchivePath;
                } else if (e.PropertyName == nameof(ImapAccountConfiguration.ShowLocalTagsOnly)) {
                    foreach (IceWarpArchiveImapAccountConfiguration attachedConfiguration in IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>())
                        attachedConfiguration.ShowLocalTagsOnly = IMAPConfiguration.ShowLocalTagsOnly;
                }
            } else if(e.PropertyName == nameof(ImapSubaccountConfiguration.Namespace) && IMAPConfiguration is ImapSubaccountConfiguration subaccountConfig) {
                namespaces = new SimpleNamespaceDescriptor(subaccountConfig.Namespace, namespaces?.OtherUserNamespaces, namespaces?.SharedNamespaces);
                Synchronize(SynchronizationPriority.Foreground);
            }
        }

        internal void RunIfOnline(Action ifOnline, Action? ifOffline = null) {
            base.RunIfOnline(ifOnline, ifOffline);
        }

        /// <summary>
        /// The first matching capability wins, in the order listed; Unknown makes the method return
        /// false.
        /// </summary>
        public static bool TryDetectServerTypeFromCapabilities(IImapCapabilities capabilities, out ImapServerType serverType) {
            serverType =
                capabilities.IsIceWarp ? ImapServerType.IceWarp :
                capabilities.IsSurgeMail ? ImapServerType.SurgeMail :
                capabilities.IsOracle ? ImapServerType.Oracle :
                ImapServerType.Unknown;

            return serverType != ImapServerType.Unknown;
        }

        /// <summary>
        /// Tests the greeting by prefix, whole text or substring, and the first match wins, so
        /// order decides when several tests could fit one greeting.
        /// </summary>
        public static bool TryDetectServerTypeFromGreeting(string greeting, out ImapServerType serverType) {
            serverType =
                greeting.StartsWith("Gimap", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Gmail :
                greeting.StartsWith("AVM KEN!4 ", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Ken4 :
                greeting.StartsWith("IMAP Module of ArGoSoft Mail Server Pro ", StringComparison.OrdinalIgnoreCase) ? ImapServerType.ArGoSoftPro :
                greeting.StartsWith("Seznam IMAP ", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Seznam :
                greeting.StartsWith("IMAP server ready H ", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Gmx :
                greeting.StartsWith("Virgin Media ", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Virgin :
                greeting.Equals("server ready. Unauthorized Access Prohibited.", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Beehive :
                greeting.StartsWith("Domino IMAP4 Server Release ", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Domino :
                greeting.StartsWith("Outlook.com ", StringComparison.OrdinalIgnoreCase) || greeting.Contains("Microsoft Exchange", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Outlook :
                greeting.Contains("(Zoho Mail IMAP4rev1 Server ", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Zoho :
                greeting.Contains("iSCREAM ready to rumble", StringComparison.OrdinalIgnoreCase) ? ImapServerType.iCloud :
                greeting.Contains("Dovecot", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Dovecot :
                greeting.Contains("Courier", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Courier :
                greeting.Contains("ModusMail", StringComparison.OrdinalIgnoreCase) ? ImapServerType.ModusMail :
                greeting.Contains("SmarterMail", StringComparison.OrdinalIgnoreCase) ? ImapServerType.SmarterMail :
                greeting.Contains("Axigen", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Axigen :
                greeting.Contains("Proton Mail", StringComparison.OrdinalIgnoreCase) ? ImapServerType.ProtonMail :
                ImapServerType.Unknown;

            return serverType != ImapServerType.Unknown;
        }

        /// <summary>
        /// The ID name is tested first; a matching vendor then overrides whatever the name gave. A
        /// null response or missing fields leave Unknown.
        /// </summary>
        public static bool TryDetectServerTypeFromId(IdNotification? id, out ImapServerType serverType) {
            serverType = ImapServerType.Unknown;
            if (id?.Name is string name) {
                serverType =
                    name.Equals("Microsoft.Exchange.Imap4.Imap4Server", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Outlook :
                    name.Equals("Kerio Connect", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Kerio :
                    name.Equals("Y!IMAP", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Yahoo :
                    name.Equals("Yandex Mail", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Yandex :
                    name.Contains("Proton", StringComparison.OrdinalIgnoreCase) ? ImapServerType.ProtonMail :
                    name.Contains("Mail.ru", StringComparison.OrdinalIgnoreCase) ? ImapServerType.MailRu :
                    name.Contains("iCloud", StringComparison.OrdinalIgnoreCase) ? ImapServerType.iCloud :
                    name.Contains("Dovecot", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Dovecot :
                    name.Contains("WinGate", StringComparison.OrdinalIgnoreCase) ? ImapServerType.WinGate :
                    name.Contains("Cyrus", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Cyrus :
                    name.Contains("MDaemon", StringComparison.OrdinalIgnoreCase) ? ImapServerType.MDaemon :
                    name.Contains("Idea", StringComparison.OrdinalIgnoreCase) ? ImapServerType.Idea :
                    ImapServerType.Unknown;
            }

            if (id?.Vendor is string vendor) {
                if(vendor.Contains("Yahoo", StringComparison.OrdinalIgnoreCase)) {
                    serverType = ImapServerType.Yahoo;
                }
            }

            return serverType != ImapServerType.Unknown;
        }

        /// <summary>
        /// Recognizes a single host name, compared case-insensitively.
        /// </summary>
        public static bool TryDetectServerTypeFromHost(string host, out ImapServerType serverType) {
            serverType = ImapServerType.Unknown;
            if ("imap.secureserver.net".Equals(host, StringComparison.OrdinalIgnoreCase)) {
                serverType = ImapServerType.GoDaddy;
            }

            return serverType != ImapServerType.Unknown;
        }

        /// <summary>
        /// Starts the slow-search notice without awaiting it and returns the same search task, so
        /// callers await the search as usual.
        /// </summary>
        internal Task<T> NotifyIfServerSearchIsSlowInternalAsync<T>(Task<T> searchTask, bool condition, CancellationToken cancellationToken) {
            if(condition)
                NotifyIfServerSearchIsSlowAsync(searchTask, cancellationToken);
            return searchTask;
        }

        /// <summary>
        /// Shows a notice when the server search has not ended within 10 seconds; the notice is
        /// withdrawn when the search ends, the caller cancels or the account goes offline.
        /// </summary>
        private async Task NotifyIfServerSearchIsSlowAsync(Task searchTask, CancellationToken cancellationToken) {
            // A cancelled delay completes WhenAny without throwing, so cancellation is caught by
            // the token test; a search ending within 10 seconds also returns with no notice.
            if (await Task.WhenAny(searchTask, Task.Delay(TimeSpan.FromSeconds(10), cancellationToken)).ConfigureAwait(false) == searchTask
                || cancellationToken.IsCancellationRequested)
                return;

            // The notice is withdrawn by whichever comes first: the caller's token or the account
            // going offline.
            using var withdraw = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, GoingOfflineToken);
            Controller.ShowInAppNotification(this, new UI.InAppNotifications.SimpleAccountInAppNotification("Server search",
                "The server is slow to answer the search; its results are added when it ends.", Configuration) { CancellationToken = withdraw.Token });
            // WhenAny over one task waits for the search to end without rethrowing its fault or
            // cancellation, then the notice is withdrawn.
            await Task.WhenAny(searchTask).ConfigureAwait(false);
            withdraw.Cancel();
        }

        /// <summary>
        /// At most one throttling notice is outstanding, and none is shown within 24 hours of the
        /// last dismissal. Example: a report 23 hours after a dismissal is dropped; one 25 hours
        /// after shows a new notice. DateTime.Now is local time.
        /// </summary>
        internal void ReportGmailThrottled(bool throttled) {
            if (!throttled)
                return;

            lock(gmailThrottlingReportLock) {
                if (gmailThrottlingReportPending)
                    return;

                if ((DateTime.Now - gmailThrottlingLastReportConfirmedAt).TotalHours < 24)
                    return;

                gmailThrottlingReportPending = true;
                Controller.ShowInAppNotification(this, new InAppNotifications.GmailThrottledInAppNotification(Configuration, GoingOfflineToken));
            }
        }

        /// <summary>
        /// Only this account's own throttling notice resets the state; the dismissal time starts
        /// the 24-hour quiet period.
        /// </summary>
        public override void InAppNotificationDismissed(UI.InAppNotifications.IAccountInAppNotification notification) {
            if(notification is InAppNotifications.GmailThrottledInAppNotification gmailThrottledNotification && gmailThrottledNotification.ConfigurationUID == Configuration.ConfigurationUID) {
                lock (gmailThrottlingReportLock) {
                    gmailThrottlingLastReportConfirmedAt = DateTime.Now;
                    gmailThrottlingReportPending = false;
                }
            }

            base.InAppNotificationDismissed(notification);
        }

        public override void InAppNotificationActionExecuted(UI.InAppNotifications.IAccountInAppNotification notification, string id, int index) {
            base.InAppNotificationActionExecuted(notification, id, index);
        }
    }
}
