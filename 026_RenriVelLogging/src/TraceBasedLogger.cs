/*
 * Adapts the Microsoft.Extensions.Logging ILogger<T> interface to a TraceSwitch. The switch's
 * current level sets the minimum LogLevel, and accepted entries go to Trace output with a sortable
 * timestamp, followed by the exception text if there is one.
 */
namespace RenriVel.Logging;

#region using directives

using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

#endregion using directives

/// <summary>
/// Microsoft logger based on the lib's own trace switches.
/// </summary>
/// <typeparam name="T"></typeparam>
public class TraceBasedLogger<T>(TraceSwitch traceSwitch) : ILogger<T>
{
    private readonly TraceSwitch _traceSwitch = traceSwitch;

    /// <summary>
    /// Read on each use, so a change to the switch level takes effect at once.
    /// </summary>
    private LogLevel LogLevel => GetLogLevelFromTraceLevel(this._traceSwitch.Level);

    private static LogLevel GetLogLevelFromTraceLevel(TraceLevel traceLevel)
    {
        return traceLevel switch
        {
            TraceLevel.Error => LogLevel.Error,
            TraceLevel.Info => LogLevel.Information,
            TraceLevel.Warning => LogLevel.Warning,
            TraceLevel.Verbose => LogLevel.Trace,
            TraceLevel.Off => LogLevel.None,
            _ => LogLevel.Error
        };
    }

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
    {
        // Example: with the switch at Warning, Information is below the minimum and dropped, while
        // Error is written.
        if (logLevel == LogLevel.None || this.LogLevel > logLevel)
            return;

        Trace.WriteLine($"{System.DateTime.Now:s}: {formatter(state, exception)}");
        if (exception != null)
            Trace.WriteLine(exception.ToString());
    }

    public bool IsEnabled(LogLevel logLevel)
    {
        if (logLevel == LogLevel.None) return false;
        return this.LogLevel != LogLevel.None;
    }

    public IDisposable? BeginScope<TState>(TState state) where TState : notnull
    {
        // Scopes are not supported; callers get null.
        return null;
    }
}
