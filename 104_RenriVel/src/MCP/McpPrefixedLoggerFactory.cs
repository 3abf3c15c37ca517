/*
 * Wraps another logger factory so that each logger it hands out tags messages with a fixed
 * bracketed prefix before passing them on. Level checks, scopes and provider registration go
 * straight to the inner factory or logger, and only the formatted text changes.
 */
using Microsoft.Extensions.Logging;

namespace RenriVel.MCP
{
    /// <summary>
    /// A logger factory that wraps all loggers with a prefix.
    /// This is useful for distinguishing MCP SDK internal logs from our application logs.
    /// </summary>
    internal sealed class McpPrefixedLoggerFactory : ILoggerFactory
    {
        private readonly ILoggerFactory innerFactory;
        private readonly string prefix;

        public McpPrefixedLoggerFactory(ILoggerFactory innerFactory, string prefix)
        {
            this.innerFactory = innerFactory;
            this.prefix = prefix;
        }

        public void AddProvider(ILoggerProvider provider) => innerFactory.AddProvider(provider);

        public ILogger CreateLogger(string categoryName)
        {
            ILogger innerLogger = innerFactory.CreateLogger(categoryName);
            // Each call wraps a freshly requested inner logger, and nothing is cached here.
            return new McpPrefixedLogger(innerLogger, prefix);
        }

        public void Dispose()
        {
            // Don't dispose the inner factory as it's managed elsewhere
        }

        private sealed class McpPrefixedLogger : ILogger
        {
            private readonly ILogger innerLogger;
            private readonly string prefix;

            public McpPrefixedLogger(ILogger innerLogger, string prefix)
            {
                this.innerLogger = innerLogger;
                this.prefix = prefix;
            }

            public IDisposable? BeginScope<TState>(TState state) where TState : notnull =>
                innerLogger.BeginScope(state);

            public bool IsEnabled(LogLevel logLevel) => innerLogger.IsEnabled(logLevel);

            public void Log<TState>(
                LogLevel logLevel,
                EventId eventId,
                TState state,
                Exception? exception,
                Func<TState, Exception?, string> formatter)
            {
                // The prefix is added by wrapping the formatter, so the state object and exception
                // reach the inner logger untouched. Example: prefix SDK and text Connected become
                // "[SDK] Connected".
                innerLogger.Log(logLevel, eventId, state, exception, (currentState, currentException) =>
                    $"[{prefix}] {formatter(currentState, currentException)}");
            }
        }
    }
}
