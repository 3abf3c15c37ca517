namespace RenriVel.Logging;

using System;
using System.Collections.Concurrent;
using System.Diagnostics;

/// <summary>
/// Basic, thread safe, and asynchronous logger.
/// </summary>
public static class Log
{
    /// <summary>
    /// Makes sure concurrent first calls to AddAppender create only one logger.
    /// </summary>
    private static readonly System.Threading.Lock _lock = new();
    private static MutableLogger? logger;

    /// <summary>
    /// Cares to dispose resources.
    /// </summary>
    static Log()
    {
        // Disposing at process exit terminates the appenders, closing pipes and streams.
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Terminate();
    }

    /// <summary>
    /// Logger that can add appenders.
    /// </summary>
    private class MutableLogger : Logger
    {
        private ConcurrentQueue<IAppender>? safeAppenders;

        /// <summary>
        /// base(false) gives an unbounded queue. The output thread starts only if at least one
        /// appender is given.
        /// </summary>
        public MutableLogger(params IAppender[] appenders) : base(false)
        {
            this.safeAppenders = new ConcurrentQueue<Logging.IAppender>();
            foreach (var appender in appenders)
            {
                this.safeAppenders.Enqueue(appender);
            }

            // The output thread reads the concurrent queue, so appenders added later are included.
            this.appenders = this.safeAppenders;
            if (this.safeAppenders.Count > 0)
            {
                this.StartThread();
            }
        }

        public void AddAppender(IAppender appender)
        {
            this.safeAppenders.Enqueue(appender);
            // The thread is started when the first appender arrives.
            if (this.safeAppenders.Count == 1)
            {
                this.StartThread();
            }
        }

        /// <summary>
        /// Terminates all activity.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.safeAppenders.Clear();
        }
    }

    /// <summary>
    /// Add a log appender.
    /// </summary>
    /// <param name="appender">The log appender.</param>
    public static void AddAppender(IAppender appender)
    {
        using (_lock.EnterScope())
        {
            if (logger == null)
            {
                logger = new MutableLogger(appender);
            }
            else
            {
                logger.AddAppender(appender);
            }
        }
    }

    /// <summary>
    /// Gets whether logging is enabled.
    /// </summary>
    public static bool IsEnabled => logger is not null;

    /// <summary>
    /// Queue a message for logging.
    /// </summary>
    /// <param name="message">The message to log.</param>
    public static void WriteLine(string message)
    {
        // With no appender yet, messages are dropped.
        logger?.EnqueueMessage(message);
    }

    /// <summary>
    /// Queue a debug message for logging.
    /// </summary>
    /// <param name="message">The message to log.</param>
    [Conditional("DEBUG")]
    public static void DebugWriteLine(string message)
    {
        logger?.EnqueueMessage(message);
    }

    /// <summary>
    /// Terminate logging.
    /// </summary>
    public static void Terminate()
    {
        logger?.Dispose();
    }
}
