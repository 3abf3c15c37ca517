/*
 * Declares the push side of sync: create, update and delete on the server for snippets, account
 * configurations, settings and templates. It also confirms updates, with clearLocalChanges
 * defaulting to true, and processes conflicts. ProcessConflict returns
 * EmSyncConflictProcessingResult, where Retain keeps the record for later and Cancelled means the
 * sync state changed meanwhile.
 */
using System;
using RenriVel.Accounts;
using RenriVel.Utils.Text;
using RenriVel.Utils;
using RenriVel.Attachments;
using RenriVel.Storage.Task;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Settings;
using RenriVel.Commands;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Sync
{
    public interface IEmSyncPushChanges
    {
	    void CreateOnServer(Snippet snippet);
	    void UpdateOnServer(Snippet snippet);
	    void DeleteOnServer(Snippet snippet);

        void CreateOnServer(IAccountConfiguration account);
        void UpdateOnServer(IAccountConfiguration account);
        void DeleteOnServer(IAccountConfiguration account);

        void CreateOnServer(RenriVel.Settings.Settings settings);
        void UpdateOnServer(RenriVel.Settings.Settings settings);
        void DeleteOnServer(RenriVel.Settings.Settings settings);

        void CreateOnServer(Template template);
        void UpdateOnServer(Template template);
        void DeleteOnServer(Template template);

        void ConfirmUpdateOnServer(EntityChangeConfirmation entity, Boolean clearLocalChanges = true);

        EmSyncConflictProcessingResult ProcessConflict(ConflictRecord conflict);
        /// <summary>
        /// This overload also receives a SyncOperation for the local side of the conflict.
        /// </summary>
        EmSyncConflictProcessingResult ProcessConflict(ConflictRecord conflict, SyncOperation localOperation);
    }
}
