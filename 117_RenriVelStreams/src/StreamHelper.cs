using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace RenriVel.Streams
{
    /// <summary>
    /// Copies one stream into another in chunks, stopping on cancellation between chunks and
    /// reporting progress through a <see cref="ProgressReporter"/>.
    /// </summary>
    public static class StreamHelper
    {
        private const int BufferSize = 81920;

        /// <summary>
        /// Hands the number of bytes processed so far to its tracker, at most once per reporting
        /// period (the last report of a copy always goes through).
        /// </summary>
        public sealed class ProgressReporter
        {
            private long lastReportTimestamp;

            public ProgressReporter()
            {
            }

            public ProgressReporter(long total, Action<long> tracker)
            {
                this.Total = total;
                this.Tracker = tracker;
            }

            /// <summary>
            /// The expected number of bytes, or 0 when not known.
            /// </summary>
            public long Total { get; set; }

            public TimeSpan ReportingPeriod { get; set; }

            public Action<long>? Tracker { get; set; }

            public void Report(long processed, bool final = false)
            {
                long now = Stopwatch.GetTimestamp();
                if (!final && this.lastReportTimestamp != 0 &&
                    now - this.lastReportTimestamp < this.ReportingPeriod.TotalSeconds * Stopwatch.Frequency)
                {
                    return;
                }

                this.lastReportTimestamp = now;
                this.Tracker?.Invoke(processed);
            }
        }

        public static void CopyStream(Stream source, Stream destination, CancellationToken token = default, ProgressReporter? progressReporter = null)
        {
            var buffer = new byte[BufferSize];
            long processed = 0;
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                token.ThrowIfCancellationRequested();
                destination.Write(buffer, 0, read);
                processed += read;
                progressReporter?.Report(processed);
            }

            progressReporter?.Report(processed, true);
        }
    }
}
