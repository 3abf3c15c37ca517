/*
 * Runs a two-phase repair of a local data store for a view. The first phase is a corruption pass
 * that may rebuild damaged data files. The second phase, unless skipped, is a consistency repair
 * across every account. The constructor opens one DataStore without a compactor and hands it to
 * both checkers. It also forwards the corruption checker's per-file and rebuild-start events to
 * the view. Check reports each phase's outcome through the view. Dispose releases the shared
 * store, so neither checker is usable afterwards.
 */
using RenriVel.ErrorReporter;
using RenriVel.Resources;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using Microsoft.Data.Sqlite;
using System;
using System.Threading;
using System.Windows.Forms;

namespace RenriVel.DbRepair
{
    public class CheckingProcess : IDisposable
    {
        private readonly IFormCheck view;
        private readonly RepairOptions repairOptions;
        private readonly DataStore dataStore;
        private readonly ConsistencyChecker consistencyChecker;
        private readonly CorruptionChecker corruptionChecker;

        public CheckingProcess(IFormCheck view, RepairOptions repairOptions,
            CorruptionCheckMode corruptionCheckMode, string dbLocation, Mail.Classification.IMailClassifier mailClassifier)
        {
            this.view = view;
            this.repairOptions = repairOptions;
            dataStore = new DataStore(dbLocation, DataStoreOptions.NoCompactor);
            consistencyChecker = new ConsistencyChecker(dataStore, mailClassifier);
            corruptionChecker = new CorruptionChecker(dataStore, corruptionCheckMode);

            corruptionChecker.NewFileIsBeingChecked += view.CorruptionChecker_NewFileIsBeingChecked;
            corruptionChecker.RepairStarts += view.CorruptionChecker_RepairStarts;
        }

        /// <summary>
        /// Returns false only after a phase has failed and the view has been told why. Full
        /// success, a skipped consistency phase and cancellation at any point all return true.
        /// </summary>
        public bool Check(CancellationToken token)
        {
            try
            {
                RepairMode repairMode;
                try
                {
                    corruptionChecker.CheckCorruption(repairOptions, token);
                    view.DisplayCorruptionCheckSucceeded();
                }
                catch (OperationCanceledException)
                {
                    // Rethrown so the outermost catch turns cancellation into a true result
                    // instead of reporting it as a corruption failure.
                    throw;
                }
                catch (Exception ex)
                {
                    view.DisplayCorruptionCheckFailed(ex);
                    return false;
                }
                // Catches a cancellation that arrives after the corruption pass finished, before
                // any consistency work starts.
                token.ThrowIfCancellationRequested();

                // With SkipConsistencyCheck set, the result reflects only the corruption pass.
                if ((repairOptions & RepairOptions.SkipConsistencyCheck) != 0)
                {
                    return true;
                }

                // For example, options containing RebuildFulltextIndexes give Consistency |
                // Reindex; otherwise the mode is plain Consistency.
                repairMode = RepairMode.Consistency;
                if ((repairOptions & RepairOptions.RebuildFulltextIndexes) != 0)
                {
                    repairMode |= RepairMode.Reindex;
                }

                view.DisplayConsistencyCheckInProgress();

                try
                {
                    long numberOfChanges = consistencyChecker.Check(repairMode, token);
                    view.DisplayConsistencyCheckSucceeded(numberOfChanges);
                    return true;
                }
                catch (SqliteException sqliteException) when (sqliteException.SqliteErrorCode == 11)
                {
                    // https://docs.microsoft.com/en-us/dotnet/standard/data/sqlite/errors#errorlist
                    // SQLITE_CORRUPT - The database disk image is malformed
                    try
                    {
                        // A corrupt-database error during the consistency check triggers a second
                        // corruption pass with CheckAllForCorruption forced. That flag makes every
                        // data file eligible rather than only those with leftover wal or journal
                        // files.
                        corruptionChecker.CheckCorruption(repairOptions | RepairOptions.CheckAllForCorruption, token);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        view.DisplayCorruptionCheckFailed(ex);
                        return false;
                    }

                    token.ThrowIfCancellationRequested();

                    try
                    {
                        // The consistency check is retried once. A failure here is reported
                        // directly, without another recovery round.
                        long numberOfChanges = consistencyChecker.Check(repairMode, token);
                        view.DisplayConsistencyCheckSucceeded(numberOfChanges);
                        return true;
                    }
                    catch(OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        view.DisplayConsistencyCheckFailed(ex);
                        return false;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    view.DisplayConsistencyCheckFailed(ex);
                    return false;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation from either phase ends here and counts as a non-failure.
                return true;
            }
        }

        public void Dispose()
        {
            // The store was created in the constructor and is owned here; both checkers hold
            // references to it.
            dataStore.Dispose();
            
        }
    }
}
