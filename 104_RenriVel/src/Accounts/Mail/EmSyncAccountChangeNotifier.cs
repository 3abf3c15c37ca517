/*
 * Decides whether an applied account configuration change must be pushed to the sync server, and
 * takes payload snapshots that later edits can be compared against. TakeSnapshot pairs the
 * synchronizer's prepared payload with the configuration's server version.
 * NotifyAppliedAccountConfigurationChange compares a fresh payload with an earlier one. When they
 * differ, it marks the configuration as modified on the client and then creates or updates it on
 * the server.
 */
using RenriVel.Sync;

namespace RenriVel.Accounts.Mail
{
    /// <summary>
    /// Helper class for handling account configuration changes for EmSync.
    /// </summary>
    internal static class EmSyncAccountChangeNotifier
    {
        public static string? GetConfigurationSnapshot(IAccountConfiguration accountConfiguration, IEmSyncSynchronizer synchronizer)
        {
            // DravaNor configurations never produce a payload, so TakeSnapshot also returns null
            // for them.
            if (accountConfiguration is Protocols.DravaNor.DravaNorAccountConfiguration)
            {
                return null;
            }

            try
            {
                return synchronizer.PrepareSyncOperationUpdate(accountConfiguration).Value;
            }
            catch (NotSupportedException)
            {
                return null;
            }
        }

        public static EmSyncAccountSnapshot? TakeSnapshot(IAccountConfiguration accountConfiguration, IEmSyncSynchronizer synchronizer)
        {
            long version = accountConfiguration.SyncServerVersion;
            string? payload = GetConfigurationSnapshot(accountConfiguration, synchronizer);

            if (payload == null)
            {
                return null;
            }

            return new EmSyncAccountSnapshot(payload, version);
        }

        public static void NotifyAppliedAccountConfigurationChange(IAccountConfiguration accountConfiguration, IEmSyncSynchronizer synchronizer, bool isIncludedInEmSync, bool accountConfigurationModified, string? originalPayload = null)
        {
            if (!accountConfigurationModified || !isIncludedInEmSync)
            {
                return;
            }

            if (accountConfiguration is Protocols.DravaNor.DravaNorAccountConfiguration)
            {
                return;
            }

            // An unchanged payload means the server would receive nothing new, so nothing is sent;
            // a null original payload skips this check and always pushes.
            if (originalPayload != null && GetConfigurationSnapshot(accountConfiguration, synchronizer) == originalPayload)
            {
                return;
            }

            accountConfiguration.IsModifiedOnClient = true;

            // A server version of 0 is taken to mean the configuration was never created on the
            // server, so it is created rather than updated.
            if (accountConfiguration.SyncServerVersion == 0)
            {
                synchronizer.CreateOnServer(accountConfiguration);
            }
            else
            {
                synchronizer.UpdateOnServer(accountConfiguration);
            }
        }
    }
}
