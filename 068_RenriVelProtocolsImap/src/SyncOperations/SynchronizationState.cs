/*
 * Internal synchronization states, numbered from zero in declaration order, so reordering or
 * inserting members shifts their integer values.
 */
namespace RenriVel.Protocols.Imap.SyncOperations;

internal enum SynchronizationState
{
    /// <summary>
    /// Value zero, so a state that is never assigned reads as Unknown.
    /// </summary>
    Unknown,

    FirstInitialSync,

    FlagsUpdateStart,

    FlagsUpdate,

    CondstoreFlagsUpdate,

    FinishSync,

    ValidateSyncStart,

    ValidateSyncSearch,

    PossibleHoleSearch,

    FillHolesBegining,

    FillHolesEnd,

    UpdateIdToUidStart,

    UpdateIdToUidSearch,

    VanishedMessagesSearch,

    LimitedSyncSearch,

    LimitedSyncDownload,

    LimitedSyncDeleteOld,

    LimitedSyncCheckEndReached
}
