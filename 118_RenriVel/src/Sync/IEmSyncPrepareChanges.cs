/*
 * Declares how create, update and delete sync operations are built for four synchronized kinds:
 * snippets, account configurations, settings and templates. Each method returns a SyncOperation,
 * the same type that IEmSyncAccount.AddToSyncQueue accepts.
 */
using RenriVel.Utils.Text;
using RenriVel.Storage.Synchronization;
using RenriVel.Accounts;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Template;
using System.IO.Compression;
using RenriVel.Utils;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Sync
{
    public interface IEmSyncPrepareChanges
    {
        SyncOperation PrepareSyncOperationCreate(Snippet snippet);
        SyncOperation PrepareSyncOperationUpdate(Snippet snippet);
        SyncOperation PrepareSyncOperationDelete(Snippet snippet);

        SyncOperation PrepareSyncOperationCreate(IAccountConfiguration account);
        SyncOperation PrepareSyncOperationUpdate(IAccountConfiguration account);
        SyncOperation PrepareSyncOperationDelete(IAccountConfiguration account);

        /// <summary>
        /// The type is written as RenriVel.Settings.Settings because a namespace and a type both
        /// carry the name Settings.
        /// </summary>
        SyncOperation PrepareSyncOperationCreate(RenriVel.Settings.Settings settings);
        SyncOperation PrepareSyncOperationUpdate(RenriVel.Settings.Settings settings);
        SyncOperation PrepareSyncOperationDelete(RenriVel.Settings.Settings settings);

        SyncOperation PrepareSyncOperationCreate(Template template);  
        SyncOperation PrepareSyncOperationUpdate(Template template);
        SyncOperation PrepareSyncOperationDelete(Template template);
    }
}
