using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Java.IO;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Hosting;
using RenriVel.Mobile.Droid.AppWidget;

using Throwable = Java.Lang.Throwable;

namespace RenriVel.Mobile.Droid
{
	[Application(UsesCleartextTraffic = true, Icon = "@mipmap/ic_launcher")]
	public class AndroidApp : MauiApplication
	{
		/// <summary>
		/// Watchdog with a 3000 ms timeout; it is only started from InitializeApp, after Sentry is
		/// set up, so a freeze can be reported.
		/// </summary>
		internal static Xamarin.ANRWatchDog.ANRWatchDog anrWatchDog = new(3000);
		
		private static int constructorCallCount = 0;
		/// <summary>
		/// Collects the native and managed stack of every constructor call so FixInstanceHack can
		/// attach them to Sentry when the instance mismatch shows up. Guarded by locking the list
		/// itself.
		/// </summary>
		private static List<string> constructorStackTraces = new();

		/// <summary>
		/// Contains whether both foreground and background initialization have occurred. It's also a lock object for these operations.
		/// </summary>
		private static readonly object appInitLock = new();
		/// <summary>
		/// Set before the work runs so a re-entrant or repeated call returns early; reset on
		/// failure so a later call can retry.
		/// </summary>
		private static bool appInitialized;
		private static bool appInitializedInBackground;

		internal static Notifications.NotificationsManager NotificationsManager { get; private set; }
		internal static PlatformReminderManager ReminderManager { get; private set; }
		internal static PlatformUtils PlatformUtils { get; private set; }

		protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();

		public override void OnCreate()
		{
			// Firebase must be initialized before InitializeApp and before base.OnCreate, so push
			// messaging is available to whatever those set up.
			Firebase.FirebaseApp.InitializeApp(Android.App.Application.Context);

			// Runs before base.OnCreate because MAUI builds the app there and needs the storage
			// paths, PlatformUtils and Sentry to exist.
			InitializeApp(Android.App.Application.Context);

			base.OnCreate();

			// Called both before and after the rest of OnCreate, so a mismatch is corrected early
			// and any later overwrite is caught too.
			FixInstanceHack();

			// Run in background to reduce app start time
			Task.Run(() => InitializeAppInBackground(Android.App.Application.Context));

			RegisterActivityLifecycleCallbacks(new LatestActivityLifecycleCallbacks());

			Sentry.SentrySdk.AddBreadcrumb($"AndroidApp.OnCreate Windows count {Microsoft.Maui.Controls.Application.Current?.Windows?.Count ?? -1}, constructorCallCount {constructorCallCount}");
			FixInstanceHack();
		}

		/// <summary>
		/// If IPlatformApplication.Current is not this instance, it reports the stored constructor
		/// stacks, points Current at this instance and records a Sentry exception naming the
		/// calling file and line.
		/// </summary>
		private void FixInstanceHack([CallerFilePath] string path = null, [CallerLineNumber] int line = 0)
		{
			if (IPlatformApplication.Current != this) // An ugly hack to fix the issue with the platform application OnCreate not being called
			{
				lock (constructorStackTraces)
				{
					foreach (string stackTrace in constructorStackTraces)
						Sentry.SentrySdk.AddBreadcrumb("AndroidApp::.ctor\n" + stackTrace);
					// Cleared so the same stacks are not sent again by the second call in
					// OnCreate.
					constructorStackTraces.Clear();
				}

				Sentry.SentrySdk.AddBreadcrumb("IPlatformApplication.Current instance mismatch");
				IPlatformApplication.Current = this;
				Sentry.SentrySdk.CaptureException(new InvalidOperationException($"FixInstanceHack did something at {path}:{line}"));
			}
		}

		public AndroidApp(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
		{
			lock (constructorStackTraces)
			{
				constructorCallCount++;

				Throwable ex = new Throwable();
				StringWriter sw = new StringWriter();
				PrintWriter pw = new PrintWriter(sw);

				ex.PrintStackTrace(pw);
				var str = sw.ToString();

				constructorStackTraces.Add(Environment.StackTrace);
				constructorStackTraces.Add(str);
			}
		}

		/// <summary>
		/// Initializes the application.
		/// </summary>
		/// <param name="context">Application context.</param>
		/// <exception cref="System.Exception">Thrown when there is a problem with a filesystem.</exception>
		public static void InitializeApp(Android.Content.Context context)
		{
			lock (appInitLock)
			{
				if (appInitialized)
					return;

				appInitialized = true;

				try
				{
					// GetExternalFilesDirs can hold null entries for unmounted storage; the first
					// non-null one is used for the database.
					Java.IO.File dbPath = context.GetExternalFilesDirs(null).FirstOrDefault(f => f != null);

					if (dbPath == null)
						throw new Exception(RenriVel.Mobile.Resources.UI.UI_base.NoDbLocationAvailable);


					// Same rule for the cache directory; with no usable entry startup throws and
					// the flag is reset.
					Java.IO.File appLocalPath = context.GetExternalCacheDirs().FirstOrDefault(f => f != null) ?? throw new Exception(RenriVel.Mobile.Resources.UI.UI_base.NoCacheLocationAvailable);

						PlatformUtils = new PlatformUtils(appLocalPath.AbsolutePath);

					// Sentry needs PlatformUtils for the device identifier, so it is created
					// first, and Sentry comes before App.Initialize so its failures are reported.
					InitSentry(PlatformUtils);

					App.Initialize(dbPath.AbsolutePath, appLocalPath.AbsolutePath, Task.CompletedTask,
					               Commands.OperationsManager.WorkerStatusFactory, Commands.OperationsManager.ExecutionTracker, PlatformUtils,
					               new RenriVel.Protocols.InteractionController(),
								   SyncWorker.Proxy);

					anrWatchDog.SetIgnoreDebugger(true).SetANRListener(new ANRListenerListener()).Start();
				}
				catch (Exception ex)
				{
					// Lets a later call try again after an exception such as missing storage.
					appInitialized = false;

					throw;
				}
			}
		}

		/// <summary>
		/// Initializes part of the application in the background.
		/// </summary>
		/// <param name="context">Application context.</param>
		/// <remarks>
		/// This initializes things that are too slow or otherwise unimportant for the foreground part of app startup.
		/// </remarks>
		public static void InitializeAppInBackground(Android.Content.Context context)
		{
			lock (appInitLock)
			{
				if (appInitializedInBackground)
					return;

				appInitializedInBackground = true;

				// Uses App.AccountManager, so it depends on App.Initialize having run; this method
				// does not check appInitialized itself.
				NotificationsManager = new Notifications.NotificationsManager(App.AccountManager);
				ReminderManager = new PlatformReminderManager(App.AccountManager, App.Settings);

				App.LateInitialize(AppInfo.PackageName);

				// Registers the code page encodings, needed for legacy mail charsets that .NET
				// does not include by default.
				Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
				try
				{
					// A widget failure is ignored so the rest of startup is not affected.
					FolderAppWidgetProvider.Initialize(context);
				}
				catch { }
			}
		}

		private static void InitSentry(PlatformUtils platformUtils)
		{
			Sentry.SentrySdk.Init(optionsSentry =>
			{
				optionsSentry.Dsn = "YOUR_SENTRY_DSN";
				optionsSentry.TracesSampleRate = 1.0; // Sample rate 0.1=10% of traces, 1.0=100% of traces
				optionsSentry.Native.EnableUserInteractionBreadcrumbs = false;
				optionsSentry.Native.EnableUserInteractionTracing = false;
				optionsSentry.CaptureFailedRequests = false;
				optionsSentry.MaxBreadcrumbs = 500; // I want to have a a lot of breadcrumbs, since most exceptions are native to the android
				optionsSentry.AddExceptionFilter(new AndroidSentryExceptionFilter());
				optionsSentry.AddExceptionProcessor(new RenriVel.Mobile.Utils.SentryExceptionDataAsExtraProcessor());
			});

			Sentry.SentrySdk.ConfigureScope(scope =>
			{
				// Only fills in the user when none is set yet, so an existing user is kept.
				if (scope.User == null)
				{
					scope.User = new Sentry.SentryUser()
					{
						Id = platformUtils.GetDeviceIdentifier(),
						// We can't set MachineName because that would crash the debugger when android is VMed from windows
					};
				}
			});
		}

		/// <summary>
		/// This class is called when the application is not responding. This is different from application crash.
		/// </summary>
		class ANRListenerListener : Xamarin.ANRWatchDog.ANRWatchDog.IANRListener
		{
			public void OnAppNotResponding(Xamarin.ANRWatchDog.ANRError error)
			{
				var stacktrace = error.StackTrace;

				Sentry.SentrySdk.CaptureMessage("Application not responding\r\n" + stacktrace, Sentry.SentryLevel.Info);
			}
		}
	}
}
