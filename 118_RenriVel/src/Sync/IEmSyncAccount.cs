/*
 * Declares the contract for an account that synchronizes with the sync server. It queues
 * SyncOperation values, processes or discards them, and reports the server version of a pending
 * operation. It can disable synchronization per entity type, finish re-enabling that type, and
 * download the changes made after a given version. It applies conflict resolutions through
 * caller-supplied delegates. It also stores pending account decisions, which are read by request
 * id or account id and changed only against an expected revision.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;
using RenriVel.Accounts;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Commands;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using RenriVel.Utils.Text;
using RenriVel.Storage.Application;
using RenriVel.Storage.Schedule;
using System.Runtime;
using System.Security;
using System.Collections.Concurrent;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils;
using RenriVel.Net;
using RenriVel.Sync.Client;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Sync
{
	/// <summary>
	/// Describes an account that uses Privatix synchronization technology
	/// </summary>
	public interface IEmSyncAccount : IAccount
	{
		Boolean IsQueueThread { get; }
		void ProcessSyncOperations();
        void AddToSyncQueue(SyncOperation operation);
        /// <summary>
        /// Incoming-conflict operations are staged here instead of being added with AddToSyncQueue;
        /// the optional id names an entity the staged operation replaces.
        /// </summary>
        void StageIncomingConflictOperation(SyncOperation operation, Guid? replacedEntityId = null);
        void DiscardSyncOperation(EntityType entityType, Guid entityId);
        Int64 GetPendingOperationServerVersion(EntityType entityType, Guid? entityId);

        void DisableEntitySynchronization(EntityType entityType);
        void CompleteEntityReenable(EntityType entityType, IReadOnlyList<SyncOperation> operations);
        void StageInvalidEntityRepairOperations(IReadOnlyList<SyncOperation> operations);
        Task<IReadOnlyList<ChangedItem>> DownloadEntityChangesAsync(EntityType entityType, Int64 version, CancellationToken cancellationToken = default);
        Boolean TryApplyConflictResolution(EntityType entityType, Guid entityId, ConflictRecord conflict, Action applyResolution);
        /// <summary>
        /// Unlike TryApplyConflictResolution, which identifies the entity by type and id, this
        /// variant takes the local operation the caller expects plus a second delegate for the
        /// latest local resolution.
        /// </summary>
        Boolean TryApplyIncomingConflictResolution(SyncOperation expectedLocalOperation, ConflictRecord conflict, Action applyResolution, Action applyLatestLocalResolution);
        void ResumeSynchronizationAfterIncomingConflicts();
        IReadOnlyList<EmSyncPendingAccountDecisionRecord> GetPendingAccountDecisions();
        EmSyncPendingAccountDecisionRecord GetPendingAccountDecision(Guid requestId);
        EmSyncPendingAccountDecisionRecord GetPendingAccountDecisionByAccountId(String accountId);
        EmSyncPendingAccountDecisionRecord GetLatestAccountDecisionByAccountId(String accountId);
        void StorePendingAccountDecision(EmSyncPendingAccountDecisionRecord decision);
        /// <summary>
        /// Claim, update and delete all take the revision the caller expects, and update and delete
        /// also take the expected state, so each change is conditional on the stored record still
        /// matching.
        /// </summary>
        Boolean TryClaimPendingAccountDecision(Guid requestId, Int64 expectedRevision);
        Boolean TryUpdatePendingAccountDecision(EmSyncPendingAccountDecisionRecord decision, Int64 expectedRevision, EmSyncPendingAccountDecisionState expectedState);
        Boolean TryDeletePendingAccountDecision(Guid requestId, Int64 expectedRevision, EmSyncPendingAccountDecisionState expectedState);
        void ClearAccountDecisions();
        void ClearLocalSyncState();
    }
}
