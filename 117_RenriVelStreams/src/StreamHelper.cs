using System.Diagnostics;
using System.IO;
using System.Threading;

namespace RenriVel.Streams;

/// <summary>
/// Copies one stream into another in chunks, stopping on cancellation and telling a progress
/// tracker how many bytes are done.
/// </summary>
public static class StreamHelper
{
    private const int BufferSize = 81920;

    /// <summary>
    /// Tells its Tracker the number of bytes copied so far, at most once per ReportingPeriod
    /// (and once more at the end of a copy).
    /// </summary>
    public sealed class ProgressReporter
    {
        private readonly Stopwatch sinceLastReport = new();

        public ProgressReporter()
        {
        }

        public ProgressReporter(long totalSize, Action<long> tracker)
        {
            TotalSize = totalSize;
            Tracker = tracker;
        }

        public long TotalSize { get; set; }

        public TimeSpan ReportingPeriod { get; set; }

        public Action<long>? Tracker { get; set; }

        internal void Report(long processed, bool final)
        {
            if (Tracker == null)
                return;
            if (!final && sinceLastReport.IsRunning && sinceLastReport.Elapsed < ReportingPeriod)
                return;
            sinceLastReport.Restart();
            Tracker(processed);
        }
    }

    public static void CopyStream(this Stream source, Stream destination)
        => CopyStream(source, destination, default, null);

    public static void CopyStream(this Stream source, Stream destination, CancellationToken cancellationToken)
        => CopyStream(source, destination, cancellationToken, null);

    public static void CopyStream(this Stream source, Stream destination, CancellationToken cancellationToken, ProgressReporter? reporter)
    {
        var buffer = new byte[BufferSize];
        long processed = 0;
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            cancellationToken.ThrowIfCancellationRequested();
            destination.Write(buffer, 0, read);
            processed += read;
            reporter?.Report(processed, false);
        }
        reporter?.Report(processed, true);
    }
}
