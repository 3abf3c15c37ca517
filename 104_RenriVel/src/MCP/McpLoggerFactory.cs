/*
 * Supplies loggers that write MCP diagnostics to a shared protocol log, filtered by the Mcp trace
 * switch. Every logger the factory creates shares one static writer, lock and initialization flag,
 * and only the category differs per instance. The first enabled Log call opens the writer if the
 * LogMcp setting is on and subscribes to settings changes. After that, storing LogMcp opens or
 * drops the writer. Providers passed to AddProvider are ignored, and disposal does nothing.
 */
using Microsoft.Extensions.Logging;
using RenriVel.Logging;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using ILoggerFactory = Microsoft.Extensions.Logging.ILoggerFactory;
using Lock = System.Threading.Lock;
using System.Diagnostics;

namespace RenriVel.MCP
{
    internal sealed class McpLoggerFactory : ILoggerFactory
    {
        public void AddProvider(ILoggerProvider provider) { }

        public ILogger CreateLogger(string categoryName)
        {
            return new McpLogger(categoryName);
        }

        public void Dispose()
        {
        }

        private sealed class McpLogger : ILogger
        {
            private readonly string category;
            private static readonly Lock loggerLock = new();
            private static TextWriter? loggerWriter;
            private static bool loggerInitialized;
            /// <summary>
            /// Computed on each read, so a change to the trace switch level takes effect on the
            /// next IsEnabled call without recreating any logger.
            /// </summary>
            private static LogLevel MinimumLogLevel => GetLogLevel(TraceSwitches.Mcp.Level);

            public McpLogger(string categoryName) =>
                category = categoryName;

            public IDisposable? BeginScope<TState>(TState state) where TState : notnull =>
                null;

            /// <summary>
            /// Example: with the switch at Warning the minimum is Warning, so Error passes and
            /// Information is rejected. With the switch Off the minimum is None, and every level is
            /// rejected.
            /// </summary>
            public bool IsEnabled(LogLevel logLevel) =>
                logLevel != LogLevel.None && MinimumLogLevel != LogLevel.None && logLevel >= MinimumLogLevel;

            public void Log<TState>(
                LogLevel logLevel,
                EventId eventId,
                TState state,
                Exception? exception,
                Func<TState, Exception?, string> formatter)
            {
                if (!IsEnabled(logLevel))
                    return;

                // Initialization runs only after the level check, so a disabled level never opens
                // the log or subscribes to settings.
                InitializeLogger();

                string message = $"[MCP] [{logLevel}] [{category}] {formatter(state, exception)}";
                // The writer is null while LogMcp is off, so an enabled message is then formatted
                // but dropped.
                loggerWriter?.WriteLine(message);

                if (exception is not null)
                {
                    loggerWriter?.WriteLine(exception.ToString());
                }
            }

            private static void InitializeLogger()
            {
                // This is a double check. The unlocked test skips the lock once the flag is set,
                // and the locked test stops a thread that waited on the lock from subscribing to
                // ValueStored a second time.
                if (loggerInitialized)
                    return;

                using Lock.Scope _ = loggerLock.EnterScope();
                if (loggerInitialized)
                    return;

                if (Program.Settings.LogMcp)
                {
                    loggerWriter = Utils.Tracing.GetProtocolLog(string.Empty, "MCP");
                }

                // This is subscribed once, under the lock and before the flag is set, so later
                // LogMcp changes reach the shared writer.
                Program.Settings.ValueStored += Settings_ValueStored!;
                loggerInitialized = true;
            }

            private static void Settings_ValueStored(object sender, Storage.Data.KeyValueStore.ValueStoredEventArgs e)
            {
                if (e.Key != "LogMcp")
                    return;

                using Lock.Scope _ = loggerLock.EnterScope();
                if (Program.Settings.LogMcp)
                {
                    // An existing writer is kept when LogMcp is stored as true again, so repeated
                    // stores do not reopen the log.
                    if (loggerWriter is null)
                    {
                        loggerWriter = Utils.Tracing.GetProtocolLog(string.Empty, "MCP");
                    }
                }
                else
                {
                    loggerWriter = null;
                }
            }

            private static LogLevel GetLogLevel(TraceLevel traceLevel)
            {
                // Verbose maps to Trace, the lowest level, so every message passes IsEnabled.
                // Unknown values disable logging the same way Off does.
                return traceLevel switch
                {
                    TraceLevel.Off => LogLevel.None,
                    TraceLevel.Error => LogLevel.Error,
                    TraceLevel.Warning => LogLevel.Warning,
                    TraceLevel.Info => LogLevel.Information,
                    TraceLevel.Verbose => LogLevel.Trace,
                    _ => LogLevel.None
                };
            }
        }
    }
}
