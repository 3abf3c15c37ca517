/*
 * Declares storage for time zone items, combining generic repository and backup support with a
 * lookup by hash.
 */
using System;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Schedule.TimeZone.Data
{
    public interface ITimeZoneRepository : IRepository<ITimeZoneRepositoryItem>, IBackupCapableRepository
    {
        /// <summary>
        /// Looks up a stored item by the hash of its time zone data.
        /// </summary>
        bool TryFindTimeZoneByHash(byte[] hash, out ITimeZoneRepositoryItem timeZone);
    }
}
