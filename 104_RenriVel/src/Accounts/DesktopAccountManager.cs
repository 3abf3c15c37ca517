/*
 * Desktop side of the account manager: it runs periodic send and receive on a Windows Forms timer,
 * shows online state changes in the GUI status and log, moves legacy binary account data into the
 * JSON-backed configuration collection, and keeps each account's telemetry in step with the
 * telemetry session. InitializeOnlineMode creates the timer, and
 * OnCheckForNewMessagesFrequencyChanged retunes it afterwards. Telemetry state is applied to
 * existing accounts when the session changes and to accounts added later in the collection
 * handler.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using RenriVel;
using RenriVel.BinaryAccountConfiguration.Dto;
using RenriVel.Security;
using RenriVel.Collections;
using RenriVel.Storage.Data;
using RenriVel.Settings;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Sync;
using RenriVel.UI;
using RenriVel.Utils.Text;
using RenriVel.Utils;
using System.Drawing;
using RenriVel.BinaryAccountConfiguration;
using RenriVel.Resources;

namespace RenriVel.Accounts
{
    public sealed partial class DesktopAccountManager : AccountManager
    {
        /// <summary>
        /// Both names address the old key-value store, which migration reads and then clears.
        /// </summary>
        private const string DataStoreFileName = "accounts.dat";
        private const string LegacyDataStoreTableName = "Accounts";

        /// <summary>
        /// Null until InitializeOnlineMode creates it, so a frequency change before then only takes
        /// effect when that method reads checkForNewMessagesFrequency.
        /// </summary>
        private Timer? timerSendAndReceive;

        protected override void OnCheckForNewMessagesFrequencyChanged()
        {
            if (timerSendAndReceive != null)
            {
                timerSendAndReceive.Enabled = checkForNewMessagesFrequency != null;   // timer has to be enabled here to re-trigger sync
                if (checkForNewMessagesFrequency != null)
                {
                    // Clamped to at least 1 because a Windows Forms timer rejects smaller
                    // intervals; a zero TimeSpan gives 0 and becomes 1, and fractions are
                    // truncated, so 1.9 ms becomes 1.
                    timerSendAndReceive.Interval =
                        Math.Max((int)checkForNewMessagesFrequency.Value.TotalMilliseconds, 1);
                }
            }
        }

        /// <summary>
        /// Last session state pushed to the accounts; the handler compares it with the new state to
        /// skip repeats and to pick which switch branch applies.
        /// </summary>
        private TelemetrySessionState telemetrySessionState;

        /// <summary>
        /// Keyed by configuration instance; writes are guarded by a lock on the dictionary itself.
        /// </summary>
        private readonly Dictionary<IAccountConfiguration, DateTime?> oAuthNotified = new();

        /// <summary>
        /// Records when the user was last told that the account needs an OAuth sign-in; null
        /// clears it, so the next failure notifies again.
        /// </summary>
        public override void SetOAuthNotified(IAccountConfiguration configuration, DateTime? notified)
        {
            lock (oAuthNotified)
            {
                oAuthNotified[configuration] = notified;
            }
        }

        public DesktopAccountManager(DataStore localDataStore, DataStore roamingDataStore, bool userOnline,
                                     IInteractionController interactionController,
                                     IMasterPasswordManager masterPasswordManager, Settings.Settings settings,
                                     BaseSnippetList snippets, Action<string> logger, IEmSyncSynchronizer synchronizer)
             : base(localDataStore, roamingDataStore, userOnline, interactionController, masterPasswordManager, settings,
                    snippets, logger, AccountJsonSourceGenerationContext.Default, synchronizer)
        {
            // Without telemetry no session changes arrive, so existing accounts are only set up
            // through Accounts_CollectionChanged.
            if (Program.Telemetry != null)
                Program.Telemetry.SessionStateChanged += Telemetry_SessionStateChanged;
        }

        public override Task InitializeOnlineMode()
        {
            // IMPORTANT: Assignment to "task" must occur BEFORE calling base.InitializeOnlineMode()!!
            var task = base.InitializeOnlineMode().ContinueWith(_ =>
            {
                // ContinueWith is given no options, so this runs once base initialization ends,
                // whether it succeeded or failed.
                if (!IsOnline)
                    GUIStatus.Instance.SetOnlineState(false);

                return;
            });

            timerSendAndReceive = new Timer();
            // A null frequency leaves automatic send and receive off until a frequency is set.
            timerSendAndReceive.Enabled = checkForNewMessagesFrequency != null;
            if (checkForNewMessagesFrequency != null)
                timerSendAndReceive.Interval = Math.Max((int)checkForNewMessagesFrequency.Value.TotalMilliseconds, 1);
            timerSendAndReceive.Tick += timerSendAndReceive_Tick;

            // Set before the returned task completes, so callers can see it true while base
            // initialization is still running.
            initializedOnlineMode = true;
            return task;
        }

        protected override void SetOnlineState(bool toOnline, OfflineReason offlineReason)
        {
            // GUI status and log are updated before the base call; the third format argument is
            // empty unless forcedOffline is set.
            GUIStatus.Instance.SetOnlineState(toOnline);
            GUIStatus.Instance.AddLogAction(
                Resources.Accounts_base.OnlineState,
                string.Format(
                    Resources.Accounts_base.ChangedTo,
                    toOnline ? Resources.Accounts_base.Online : Resources.Accounts_base.Offline,
                    offlineReason.ToString(),
                    forcedOffline ? Resources.Accounts_base.ForcedOfflineIsTrue : ""
                )
            );

            base.SetOnlineState(toOnline, offlineReason);
        }

        private void timerSendAndReceive_Tick(object sender, EventArgs e)
        {
            // Ticks while offline or forced offline do nothing, and the timer keeps running.
            if (systemOnline && !forcedOffline)
            {
                try
                {
                    SendAndReceiveAll();
                }
                catch (OutOfMemoryException)
                {
                    // After an out-of-memory failure the large object heap is compacted once and a
                    // collection is forced; the sync is not retried until the next tick.
                    GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                    System.GC.Collect();
                }
            }
        }

        private static AccountConfigurationCollection MigrateBinaryAccountConfigurations(
            DataStore dataStore, IMasterPasswordManager masterPasswordManager, IInteractionController ic, string tableName)
        {
            using (var legacyKeyValueStore = new KeyValueStore(dataStore, DataStoreFileName,
                LegacyDataStoreTableName, version: 0))
            {
                // detect legacy data in store
                var binaryData = legacyKeyValueStore.FilterBinaryData();
                // With no legacy binary data the result is an empty JSON-backed collection and the
                // legacy store is left untouched.
                if (!binaryData.Any())
                    return new AccountConfigurationCollection(
                        dataStore, masterPasswordManager, tableName, AccountJsonSourceGenerationContext.Default);

                var secu = new SecurityProfiles(dataStore);
                var deserializer = new Deserializer(binaryData, legacyKeyValueStore.GetUserVersion(), secu,
                    masterPasswordManager);
                var converter = new Converter();

                // Moves a CalDav folder under its new parent, e.g. Location/<CalDavId> to
                // Location/<NewParentId>/<CalDavId>; a missing source folder is skipped.
                deserializer.CalDavAdopted += (_, ea) =>
                {
                    var calDavPath = Path.Combine(dataStore.Location, ea.CalDavId.ToString());

                    if (!Directory.Exists(calDavPath))
                        return;

                    var newLocation = Path.Combine(dataStore.Location, ea.NewParentId.ToString());
                    var newCalDavPath = Path.Combine(newLocation, ea.CalDavId.ToString());

                    // Directory.Move needs the destination's parent folder to exist, so it is
                    // created first.
                    Directory.CreateDirectory(newLocation);
                    Directory.Move(calDavPath, newCalDavPath);
                };

                // Reading the configurations is what raises CalDavAdopted, so the handler must be
                // attached before this call.
                var configs = deserializer.ReadAccountConfigurations();

                var storageList = new List<KeyValuePair<Guid, IAccountConfiguration>>(configs.Count);

                foreach (var keyValue in configs)
                {
                    var converted = converter.Convert(keyValue.Value);
                    // Configurations the converter returns null for are dropped from the migrated
                    // collection.
                    if (converted != null)
                        storageList.Add(new KeyValuePair<Guid, IAccountConfiguration>(keyValue.Key, converted));
                }

                var res = new AccountConfigurationCollection(
                    dataStore, masterPasswordManager, tableName, AccountJsonSourceGenerationContext.Default,
                    storageList.ToArray()
                );

                // Cleared only after the new collection is built, so an exception earlier leaves
                // the legacy data in place and migration runs again next time.
                legacyKeyValueStore.ClearStore();
                return res;
            }
        }

        protected override JsonConfigurationCollection<IAccountConfiguration> CreateAccountConfigurationCollection(
            DataStore dataStore, IMasterPasswordManager mpm, IInteractionController ic, string tableName)
        {
            // Every collection creation goes through the migration check.
            return MigrateBinaryAccountConfigurations(dataStore, mpm, ic, tableName);
        }

        protected override void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
        {
            base.Accounts_CollectionChanged(sender, e);

            if (e.NewItems != null)
            {
                // Read once for the whole batch; with no telemetry this is null, which is not Off,
                // so new accounts get EnableTelemetry(false).
                var sessionState = Program.Telemetry?.SessionState;

                foreach (var account in e.NewItems)
                {
                    if (sessionState != TelemetrySessionState.Off && account is IAccountWithTelemetryStatistics atrStatsAcc)
                        atrStatsAcc.EnableTelemetry(sessionState == TelemetrySessionState.Enabled);
                }
            }
        }

        private void Telemetry_SessionStateChanged(object? sender, EventArgs e)
        {
            var newState = Program.Telemetry?.SessionState ?? TelemetrySessionState.Off;
            if (newState == this.telemetrySessionState)
                return;

            foreach (var account in AllAccounts.OfType<IAccountWithTelemetryStatistics>())
            {
                // if not init yet, decide between enabled-for-session or disabled-for-session
                // if previously enabled, decide between enabled and disabled-for-session
                // if previously disabled, decide between disabled-for-session and enabled
                switch (this.telemetrySessionState)
                {
                    // From Off, a new Enabled state gives EnableTelemetry(true) and any other
                    // gives EnableTelemetry(false).
                    case TelemetrySessionState.Off:
                        account.EnableTelemetry(newState == TelemetrySessionState.Enabled);
                        break;
                    case TelemetrySessionState.Disabled:
                        // From Disabled, the flag is true only when the new state is Enabled.
                        account.DisableTelemetry(newState == TelemetrySessionState.Enabled);
                        break;
                    default:
                        // From any other previous state, Disabled gives EnableTelemetry(false) and
                        // everything else gives DisableTelemetry(false).
                        if (newState == TelemetrySessionState.Disabled)
                            account.EnableTelemetry(false);
                        else
                            account.DisableTelemetry(false);
                        break;
                }
            }

            // Stored after every account is updated, so a repeat of the same state returns early
            // next time.
            this.telemetrySessionState = newState;
        }

        protected override void UpdateAvatarInConfiguration(IAccountConfigurationWithAvatar config, byte[]? avatar)
        {
            if (avatar == null) // avatar was removed
            {
                // A removed avatar resets the cached image instead of decoding bytes.
                AccountAvatarCache.SetAccountImage(config, 0);
                return;
            }

            using var ms = new MemoryStream(avatar);
            AccountAvatarCache.SetAccountImage(config, Image.FromStream(ms));
        }

        protected override void HideErrors(IAccount account, Type? errorType = null)
        {
            // A null errorType is passed on unchanged to the GUI status.
            GUIStatus.Instance.HideErrors(account, errorType);
        }
    }
}
