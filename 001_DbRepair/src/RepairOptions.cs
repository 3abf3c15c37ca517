using System;

namespace RenriVel.DbRepair
{
    /// <summary>
    /// What a repair run does beyond its default: by default only data files left with a non-empty
    /// WAL or journal are checked for corruption, then the per-account consistency repair runs.
    /// </summary>
    [Flags]
    public enum RepairOptions
    {
        None = 0,

        /// <summary>Checks every data file for corruption.</summary>
        CheckAllForCorruption = 1,

        /// <summary>Rebuilds every data file into a fresh copy, corrupted or not.</summary>
        RebuildAllDatafiles = 2,

        /// <summary>Also rebuilds the full-text indexes in the consistency repair.</summary>
        RebuildFulltextIndexes = 4,

        /// <summary>Stops after the corruption check.</summary>
        SkipConsistencyCheck = 8,
    }
}
