/*
 * Immutable log entry that records the local time and managed thread id when it is built; strings
 * convert to it implicitly, so the enqueuing thread is captured.
 */
namespace RenriVel.Logging;

using System;
using System.Threading;

/// <summary>
/// A log message
/// </summary>
public readonly struct LogMessage
{
    public readonly DateTime time;
    public readonly int threadId;
    public readonly string? message;

    public LogMessage(string message)
    {
        this.time = DateTime.Now;
        this.threadId = Thread.CurrentThread.ManagedThreadId;
        this.message = message;
    }

    public static implicit operator LogMessage(string message) => new(message);

    public void Deconstruct(out DateTime time, out int threadId, out string? message) =>
        (time, threadId, message) = (this.time, this.threadId, this.message);

    /// <summary>
    /// Example: thread 26 at 14:03:05.123 gives 14:03:05.123|01A| text.
    /// </summary>
    public override string ToString() => $"{this.time:HH:mm:ss.fff}|{this.threadId:X3}| {this.message}";
}
