using System;

namespace RenriVel.DbRepair
{
    /// <summary>
    /// The view of a repair run (CheckingProcess): it is told each stage's outcome. The calls come
    /// from the thread that runs the check.
    /// </summary>
    public interface IFormCheck
    {
        /// <summary>Handler of CorruptionChecker.NewFileIsBeingChecked.</summary>
        void CorruptionChecker_NewFileIsBeingChecked(object sender, string filename);

        /// <summary>Handler of CorruptionChecker.RepairStarts: a data file is being rebuilt.</summary>
        void CorruptionChecker_RepairStarts(object? sender, EventArgs e);

        void DisplayCorruptionCheckSucceeded();

        void DisplayCorruptionCheckFailed(Exception ex);

        void DisplayConsistencyCheckInProgress();

        void DisplayConsistencyCheckSucceeded(long numberOfChanges);

        void DisplayConsistencyCheckFailed(Exception ex);
    }
}
