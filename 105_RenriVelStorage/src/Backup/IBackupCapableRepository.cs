/*
 * Lists what a repository exposes so a live backup can lock it, start a read transaction, create a
 * backup connection, copy its data and report its size.
 */
using System.Data;

namespace RenriVel.Storage.Backup
{
    public interface IBackupCapableRepository
    {
        void Backup(string dataStoreLocation, IDbConnection sourceConnection, IDbConnection destinationConnection, CancellationToken token, TransferredSizeUpdated progressTracker);
        IDisposable AcquireReservedLock();
        IDbTransaction StartImmediateReadTransaction(IDbConnection backupSourceConnection);
        long TotalSize { get; }
        IDbConnection CreateBackupConnection();
    }
}
