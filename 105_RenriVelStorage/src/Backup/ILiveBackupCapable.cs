/*
 * Contract for copying live data into a target data store while reporting progress through
 * TransferredSizeUpdated.
 */
namespace RenriVel.Storage.Backup
{
    public delegate void TransferredSizeUpdated(long currentDatafileSize);

    public interface ILiveBackupCapable
    {
        void DoLiveBackup(Data.DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker);
        long TotalSize { get; }
    }
}
