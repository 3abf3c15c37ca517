/*
 * Backs up several repositories into one target data store. It opens one target connection per
 * repository. Then, holding every repository's reserved lock, it creates the backup connections
 * and starts the read transactions, releasing the locks once all exist. Each repository's Backup
 * then runs in list order while per-repository progress is summed, and everything opened is
 * disposed at the end.
 */
using System.Data;

namespace RenriVel.Storage.Backup
{
    public class RepositoryBackupTool : ILiveBackupCapable
    {
        private readonly IList<IBackupCapableRepository> repositoriesForBackup;

        public RepositoryBackupTool(IList<IBackupCapableRepository> repositoriesForBackup)
        {
            this.repositoriesForBackup = repositoriesForBackup;
        }

        public void DoLiveBackup(Data.DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated? parentProgressTracker)
        {
            Exception? caught = null;

            var backupSourceConnections = new List<IDbConnection>();
            var backupDestinationConnections = new List<IDbConnection>();
            var sourceTransactions = new List<IDbTransaction>();

            try
            {
                foreach (var repository in repositoriesForBackup)
                {
                    backupSourceConnections.Add(targetDataStore.GetSQLiteConnection(null));
                }

                var reservedLocks = new List<IDisposable>();

                // The finally releases the locks even when acquiring a later lock or starting a
                // transaction throws.
                try
                {
                    foreach (var repository in repositoriesForBackup)
                        reservedLocks.Add(repository.AcquireReservedLock());

                    foreach (var repository in repositoriesForBackup)
                        backupDestinationConnections.Add(repository.CreateBackupConnection());

                    // Transaction i is started on the connection at index i of
                    // backupDestinationConnections, so all three lists stay aligned by repository
                    // index.
                    for (int i = 0; i < repositoriesForBackup.Count; i++)
                        sourceTransactions.Add(repositoriesForBackup[i].StartImmediateReadTransaction(backupDestinationConnections[i]));
                }
                finally
                {
                    reservedLocks.ForEach(r => r.Dispose());
                }

                // Cancellation returns without an exception and skips the final progress report;
                // the finally still disposes everything.
                if (token.IsCancellationRequested)
                    return;

                // Each repository gets a slot holding the last value it reported, and every report
                // passes the total to the parent; slots holding 40 and 25 report 65.
                var repositoriesCurrentSize = new long[repositoriesForBackup.Count];

                for (int i = 0; i < repositoriesForBackup.Count; i++)
                {
                    if (token.IsCancellationRequested)
                        return;

                    var progressTracker = new TransferredSizeUpdated((pageCount) =>
                    {
                        repositoriesCurrentSize[i] = pageCount;
                        parentProgressTracker?.Invoke(repositoriesCurrentSize.Sum());
                    });

                    repositoriesForBackup[i].Backup(targetDataStore.Location!, backupDestinationConnections[i], backupSourceConnections[i], token, progressTracker);
                }

                if (token.IsCancellationRequested)
                    return;

                // Reports TotalSize once every repository has completed.
                parentProgressTracker?.Invoke(TotalSize);
            }
            catch (Exception ex)
            {
                caught = ex;

                throw;
            }
            finally
            {
                // Disposal runs transactions first, then source connections, then destination
                // connections. If a disposal throws, the text of the main body's exception, if
                // any, is attached under CaughtException, and the disposal exception propagates.
                try
                {
                    sourceTransactions.ForEach(t => t.Dispose());
                    backupSourceConnections.ForEach(c => c.Dispose());
                    backupDestinationConnections.ForEach(c => c.Dispose());
                }
                catch (Exception ex)
                {
                    if (caught != null)
                    {
                        ex.Data["CaughtException"] = caught.ToString();
                    }

                    throw;
                }
            }
        }

        public long TotalSize => repositoriesForBackup.Sum(r => r.TotalSize);
    }
}
