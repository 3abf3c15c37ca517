using System;

namespace RenriVel.Storage.Data;

/// <summary>
/// Defines the time sources and delays used by <see cref="Compactor"/>.
/// </summary>
/// <remarks>
/// Production uses the default values, while unit tests use minimal delays to avoid
/// the worker sleeping for a long time.
/// </remarks>
internal sealed record CompactorTimings
{
    /// <summary>
    /// The production defaults.
    /// </summary>
    public static readonly CompactorTimings Default = new CompactorTimings();

    /// <summary>
    /// How long the worker thread waits upon startup before compacting the first databases.
    /// </summary>
    /// <remarks>
    /// Applications may otherwise slow down while their databases are being checked, and no databases
    /// need to be compacted yet.
    /// </remarks>
    public TimeSpan StartupDelay { get; init; } = TimeSpan.FromMinutes(2);

    /// <summary>
    /// The amount of time without user activity before a queued compaction request may run.
    /// </summary>
    public TimeSpan QuietPeriod { get; init; } = TimeSpan.FromSeconds(5);

    /// <summary>
    /// How long a pending request can be held back by continuous activity.
    /// </summary>
    public TimeSpan MaxDeferral { get; init; } = TimeSpan.FromMinutes(10);

    /// <summary>
    /// Soft time budget for a single batch of compaction work.
    /// </summary>
    /// <remarks>
    /// A batch checks the remaining budget only between slices and always runs its current
    /// slice to completion, this value is therefore exceeded by at most the duration of the slice.
    /// </remarks>
    public TimeSpan BatchBudget { get; init; } = TimeSpan.FromMilliseconds(30);

    /// <summary>
    /// The amount of time a running batch yields the CPU to hosting applications between slices.
    /// </summary>
    public TimeSpan BatchDelay { get; init; } = TimeSpan.FromMilliseconds(200);

    /// <summary>
    /// Like <see cref="BatchDelay"/> once a request has been held back for
    /// <see cref="MaxDeferral"/> or longer.
    /// </summary>
    public TimeSpan OverdueBatchDelay { get; init; } = TimeSpan.FromSeconds(1);

    /// <summary>
    /// The initial wait when a pass reclaims nothing but free space still remains.
    /// </summary>
    public TimeSpan MinBackoff { get; init; } = TimeSpan.FromSeconds(1);

    /// <summary>
    /// The ceiling for the wait after repeated passes that reclaim nothing.
    /// </summary>
    public TimeSpan MaxBackoff { get; init; } = TimeSpan.FromSeconds(30);

    /// <summary>
    /// The maximum number of pages moved within a file during one slice, bounding how long
    /// the holder of the database's lock waits behind it before its turn.
    /// </summary>
    public long PagesPerSlice { get; init; } = 128;
}
