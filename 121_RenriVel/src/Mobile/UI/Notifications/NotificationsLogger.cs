/*
 * Hands out a shared logging action, built lazily under a lock from App.Settings, that echoes to
 * the console, adds a Sentry breadcrumb and, when LogPushNotifications is on, writes to a
 * Notifications protocol log. A settings handler later rebuilds the writer and action when that
 * flag changes.
 */
using static RenriVel.Storage.Data.KeyValueStore;
using RenriVel.Utils;
using Sentry;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace RenriVel.Mobile.UI.Notifications;

public static class NotificationsLogger
{
	private static object _lock = new();

	private static TextWriter? loggerWriter;

	private static bool loggerInitialized = false;

	private static Action<string>? loggerAction;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Action<string>? GetLogger()
    {
        // Initialization repeats on each call until settings exist, because the no-settings branch
        // returns without setting loggerInitialized.
        if (!loggerInitialized)
        {
            InitializeLogger();
        }

        return loggerAction;
    }

	private static void InitializeLogger()
    {
		lock (_lock)
		{
			// App.Settings can be missing when the extension is activated
			if (App.Settings is null)
			{
				// Keeps one console-and-Sentry action across those repeated attempts.
				if (loggerAction is null)
					loggerAction = (s) =>
					{
						Console.WriteLine(s);
						SentrySdk.AddBreadcrumb(s);
					};

				return;
			}

			if (App.Settings.LogPushNotifications)
			{
				loggerWriter = Tracing.GetProtocolLog(string.Empty, "Notifications");
			}

			loggerAction = (s) =>
			{
				Console.WriteLine(s);
				loggerWriter?.WriteLine(s);
				SentrySdk.AddBreadcrumb(s);
			};
			// Subscribing only once settings exist lets later LogPushNotifications changes reach
			// Settings_ValueStored.
			App.Settings.ValueStored += Settings_ValueStored;

			loggerInitialized = true;
		}
	}

	private static void Settings_ValueStored(object? sender, ValueStoredEventArgs e)
	{
		if (e.Key == nameof(App.Settings.LogPushNotifications))
		{
			if (App.Settings!.LogPushNotifications)
			{
				if (loggerWriter is null)
				{
					loggerWriter = Tracing.GetProtocolLog(string.Empty, "Notifications");
				}
			}
			else
			{
				loggerWriter = null;
			}

			// After a change the action only writes to the protocol log, or becomes null when
			// logging is off, so GetLogger then returns null.
			if (loggerWriter is not null)
            {
                loggerAction = (s) =>
                {
                    loggerWriter?.WriteLine(s);
                };
            }
            else
			{
				loggerAction = null;
            }
		}
	}
}
