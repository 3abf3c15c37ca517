using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Extensions.Logging;
using RenriVel.Logging;
using RenriVel.Settings;
using RenriVel.Storage.Data;
using RenriVel.Utils;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using ILoggerFactory = Microsoft.Extensions.Logging.ILoggerFactory;
using Lock = System.Threading.Lock;

namespace RenriVel.AI;

/// <summary>
/// Shared base for AI logger factories.
/// Given the settings instance, setting name, predicate delegate, protocol name,
/// and trace switch, tracks the setting value and writes log entries to the protocol log file.
/// </summary>
abstract class AILoggerFactory : ILoggerFactory
{
	private readonly Settings.Settings settings;
	private readonly string settingName;
	private readonly Func<Settings.Settings, bool> isLoggingEnabled;
	private readonly string protocolName;
	private readonly TraceSwitch traceSwitch;
	private readonly Lock writerLock = new();
	/// <summary>
	/// Volatile so Write can skip the lock on the fast path when logging is off.
	/// </summary>
	private volatile bool fileLoggingEnabled;
	private TextWriter? writer;

	/// <summary>
	/// Initializes the factory with the given settings, setting name, predicate, protocol name, and trace switch.
	/// The trace level is set from the current setting value right away.
	/// </summary>
	protected AILoggerFactory(Settings.Settings settings, string settingName, Func<Settings.Settings, bool> isLoggingEnabled, string protocolName, TraceSwitch traceSwitch)
	{
		this.settings = settings;
		this.settingName = settingName;
		this.isLoggingEnabled = isLoggingEnabled;
		this.protocolName = protocolName;
		this.traceSwitch = traceSwitch;

		fileLoggingEnabled = isLoggingEnabled(settings);
		// Logging is either fully on at Verbose or off; no intermediate level is ever set here.
		traceSwitch.Level = fileLoggingEnabled ? TraceLevel.Verbose : TraceLevel.Off;

		// The handler is never removed, so the settings object keeps this factory alive.
		settings.ValueStored += Settings_ValueStored;
	}

	public void AddProvider(ILoggerProvider provider)
	{
	}

	public ILogger CreateLogger(string categoryName) => new AILogger(this, categoryName);

	public void Dispose()
	{
	}

	/// <summary>
	/// Current minimum log level derived from the trace switch. <see cref="LogLevel.None"/> when disabled.
	/// </summary>
	private LogLevel MinimumLogLevel => GetLogLevel(this.traceSwitch.Level);

	private bool IsEnabled(LogLevel logLevel)
	{
		if (logLevel == LogLevel.None)
		{
			return false;
		}
		var minLevel = MinimumLogLevel;
		// With Verbose mapped to Trace, every level except None passes when enabled.
		return minLevel != LogLevel.None && logLevel >= minLevel;
	}

	private void Settings_ValueStored(object? sender, KeyValueStore.ValueStoredEventArgs e)
	{
		// Other keys are ignored so unrelated settings do not reopen or close the log.
		if (e.Key != settingName)
		{
			return;
		}

		// Taken so the writer is not disposed while another thread is writing.
		using var lockScope = writerLock.EnterScope();
		fileLoggingEnabled = isLoggingEnabled(settings);
		traceSwitch.Level = fileLoggingEnabled ? TraceLevel.Verbose : TraceLevel.Off;
		if (!fileLoggingEnabled)
		{
			// Disposing on disable releases the log file; the next enabled write reopens it.
			writer?.Dispose();
			writer = null;
		}
	}

	private void Write(string message, Exception? exception)
	{
		if (!fileLoggingEnabled)
		{
			return;
		}

		using var lockScope = writerLock.EnterScope();
		// Checked again under the lock because the setting may have turned off after the first
		// check.
		if (!fileLoggingEnabled)
		{
			return;
		}

		// The writer is opened lazily on first write and may stay null, hence the null-conditional
		// writes.
		writer ??= Tracing.GetProtocolLog(string.Empty, this.protocolName, true);
		writer?.WriteLine(message);
		if (exception != null)
		{
			writer?.WriteLine(exception.ToString());
		}
	}

	private static LogLevel GetLogLevel(TraceLevel traceLevel) => traceLevel switch
	{
		TraceLevel.Off => LogLevel.None,
		TraceLevel.Error => LogLevel.Error,
		TraceLevel.Warning => LogLevel.Warning,
		TraceLevel.Info => LogLevel.Information,
		TraceLevel.Verbose => LogLevel.Trace,
		_ => LogLevel.None
	};

	/// <summary>
	/// Minimal <see cref="ILogger"/> that checks the <see cref="AILoggerFactory"/> before writing.
	/// </summary>
	private sealed class AILogger(AILoggerFactory factory, string categoryName) : ILogger
	{
		/// <summary>
		/// Scopes are not supported; callers get no disposable.
		/// </summary>
		public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

		public bool IsEnabled(LogLevel logLevel) => factory.IsEnabled(logLevel);

		public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
		{
			if (!IsEnabled(logLevel))
			{
				return;
			}
			// Example line: "[AIChat] [Information] [Category] text", followed by the exception
			// text if present.
			factory.Write($"[{factory.protocolName}] [{logLevel}] [{categoryName}] {formatter(state, exception)}", exception);
		}
	}
}
