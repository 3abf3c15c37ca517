/*
 * Declares two private enums nested in the partial synchronizer class, visible to all its parts
 * but not outside it.
 */
using RenriVel.Accounts;
using RenriVel.Protocols;
using RenriVel.Protocols.DravaNor;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Sync.Client;
using RenriVel.Sync.Client.Generated;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Utils.Buffers;
using Microsoft.Extensions.Logging;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Kiota.Http.HttpClientLibrary;

namespace RenriVel.Sync
{
    /// <summary>
    /// Synchronizes dravaNor server entities with the local application state.
    /// </summary>
    public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, System.IDisposable
    {
        /// <summary>
        /// Members number from zero in declared order, so default(AccountChangeGroup) is
        /// MissingAccountId, and reordering them changes every value.
        /// </summary>
        private enum AccountChangeGroup
        {
            MissingAccountId,
            SyncAccount,
            InvalidPayload,
            ValidChange
        }

        /// <summary>
        /// Template is 0 and Snippet is 1, so an unset field of this type reads as Template.
        /// </summary>
        private enum UpdateDebounceTarget
        {
            Template,
            Snippet
        }
    }
}
