/*
 * Stores time-zone items, supports backup, and looks one up by its hash.
 */
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.TimeZone.Data;

public interface ITimeZoneRepository : IRepository<ITimeZoneRepositoryItem>, IBackupCapableRepository
{
    bool TryFindTimeZoneByHash(byte[] hash, out ITimeZoneRepositoryItem? timeZone);
}
