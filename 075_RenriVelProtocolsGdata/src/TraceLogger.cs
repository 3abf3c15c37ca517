/*
 * Sends Google API client log messages to System.Diagnostics.Trace, each prefixed with the current
 * UTC time and the logger's name. A static, lock-guarded set of client ids decides when the
 * controller initializes the protocol log.
 */
using Google.Apis.Logging;
using Google.Apis.Util;
using RenriVel.Accounts;
using System;
using System.Diagnostics;

namespace RenriVel.Protocols.Gdata;

/// <summary>
/// A logger that uses the application trace system when used together with a <see cref="TextWriterTraceListener"/>.
/// </summary>
public sealed class TraceLogger : BaseLogger, ILogger
{
    /// <summary>
    /// Adds the specified client.
    /// </summary>
    public static void AddClient(string id, IInteractionController controller)
    {
        lock (clients)
        {
            // The log is initialized only while the set is empty, so after every client is removed
            // the next addition initializes it again.
            if (clients.Count == 0)
                controller.InitializeProtocolLog();

            clients.Add(id);
        }   
    }
    /// <summary>
    /// Removes the specified client.
    /// </summary>
    public static void RemoveClient(string id)
    {
        lock (clients)
        {
            clients.Remove(id);
        }
    }

    public TraceLogger(
        string name)
        : this(
            name, 
            LogLevel.Info,
            null,
            null)
    {
    }
    private TraceLogger(
        string name,
        LogLevel logLevel,
        IClock clock,
        Type? forType)
        : base(logLevel, clock, forType)
    {
        this.name = name;
    }

    /// <summary>
    /// Per-type loggers keep this name, level and clock.
    /// </summary>
    protected override ILogger BuildNewLogger(Type type)  
        => new TraceLogger(this.name, this.MinimumLogLevel, this.Clock, type);
    protected override void Log(LogLevel logLevel, string formattedMessage)
    {
        // The level is not written; the output looks like "(time) name: message".
        Trace.WriteLine(
            string.Format(
                "({0}) {1}: {2}",
                DateTime.UtcNow,
                this.name,
                formattedMessage));
    }

    private readonly string name;
    /// <summary>
    /// Shared by all instances and locked on itself.
    /// </summary>
    private static readonly Collections.SortedList<string> clients = new(System.Collections.Generic.Comparer<string>.Default);
}
