/*
 * Removes an entity, noting whether the sync server deleted it.
 */
using System;

namespace RenriVel.Sync
{
    public interface IEmSyncCollection<in T>
    {
        Boolean Remove(T entity, Boolean isDeletedFromSyncServer);
    }
}
