/*
 * Routes changes pulled from the server to the synchronizer, grouped by entity type and filtered
 * by the account's per-type sync switches. Each group goes to the matching synchronizer update
 * method. Only the settings and account updates can change the returned disposition: it starts as
 * Applied and becomes AwaitingConflictResolution when either of them reports that state. A
 * settings update can also raise an invalid-settings incident.
 */
using System.Collections.Generic;
using System.Linq;
using RenriVel.Sync;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Protocols.DravaNor;

internal static class DravaNorIncomingChangesProcessor
{
    public static EmSyncIncomingChangeDisposition UpdateClientData(IEmSyncSynchronizer? synchronizer,
        DravaNorAccountConfiguration accountConfig, List<ChangedItem> serverChanges,
        bool restoreSettingsDuringInitialSetup = false)
    {
        // With no synchronizer nothing is applied, yet Applied is returned, so the calling sync
        // command still stores the new cursor.
        if (synchronizer == null)
            return EmSyncIncomingChangeDisposition.Applied;

        var result = EmSyncIncomingChangeDisposition.Applied;
        // Items with a null Entity are grouped under default(EntityType) and treated like any
        // other item of that type. Types the switch below does not list are skipped without
        // notice.
        var changesByEntity = serverChanges
            .GroupBy(x => x.Entity ?? default)
            .ToDictionary(x => x.Key, x => x.ToList());

        foreach (var (entityType, entityChanges) in changesByEntity)
        {
            switch (entityType)
            {
                case EntityType.Signature:
                    if (accountConfig.SyncSignatures)
                        synchronizer.UpdateSignatures(entityChanges);
                    break;
                case EntityType.QuickText:
                    if (accountConfig.SyncQuickTexts)
                        synchronizer.UpdateQuickTexts(entityChanges);
                    break;
                case EntityType.Template:
                    if (accountConfig.SyncTemplates)
                        synchronizer.UpdateTemplates(entityChanges);
                    break;
                case EntityType.Settings:
                    if (accountConfig.SyncSettings)
                    {
                        var settingsResult = synchronizer.UpdateSettings(entityChanges, restoreSettingsDuringInitialSetup);
                        // Only the conflict state is copied into result, so a conflict from one
                        // group is not overwritten by a later group that reports Applied.
                        if (settingsResult.Disposition == EmSyncIncomingChangeDisposition.AwaitingConflictResolution)
                            result = settingsResult.Disposition;

                        var invalidSettings = settingsResult.InvalidSettings;
                        // A new incident is raised only when no settings incident is already
                        // pending, so pulling the same bad settings again does not notify twice.
                        if (invalidSettings != null &&
                            !synchronizer.GetPendingInvalidEntityIncidents().Any(candidate => candidate.EntityType == EntityType.Settings))
                        {
                            synchronizer.HandleInvalidSettingsIncident(invalidSettings, notify: true);
                        }
                    }
                    break;
                case EntityType.Account:
                    if (accountConfig.SyncAccounts)
                    {
                        var accountResult = synchronizer.UpdateAccounts(entityChanges);
                        if (accountResult == EmSyncIncomingChangeDisposition.AwaitingConflictResolution)
                            result = accountResult;
                    }
                    break;
            }
        }

        return result;
    }
}
