/*
 * Takes requests from other processes and turns each one into work on the main UI thread. Most
 * entry points call GetMainInvokeControl, which raises ApiInvoke and returns null until
 * EnableMainFormCalls has run, so requests that arrive before then are dropped without notice.
 * Otherwise the work is queued with SafeBeginInvoke on Marshalling.InvokeForm, and the caller
 * returns without waiting for it to finish. The instance hash, the enable flag and the event are
 * static, so every object of this class in the process shares them. OpenUrl and OpenCustomUrl
 * parse a URI and choose an action from its scheme, host or path.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using RenriVel.Common.UI.Themes;
using RenriVel.Interop;
using RenriVel.Interop.RenriVelApplication;
using RenriVel.Protocols;
using RenriVel.Scheduler.Tasks;
using RenriVel.UI.Themes.ThemeControlPicker;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using WinApi;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.UI.Forms;
using System.Diagnostics;

namespace RenriVel;

/// <summary>
/// Used for communicating with the main client from other applications.
/// Uses .NET Remoting and has thus some special requirements, such as
/// inheriting from 'MarshalByRefObject'.
/// </summary>
public class RenriVelApplication : MarshalByRefObject, IRenriVelApplication, IDisposable
{
	public RenriVelApplication()
	{
	}

	#region Public API

	public void Dispose()
	{
	}

	public int ProcessId()
	{
		OnApiInvoke();

		return Process.GetCurrentProcess().Id;
	}

	/// <summary>
	/// Created once per process when the type is initialised, so every connection to the same
	/// process gets the same value back.
	/// </summary>
	private static readonly string instanceHash = Guid.NewGuid().ToString();
	/// <summary>
	/// Stays false until EnableMainFormCalls sets it; nothing in this class resets it.
	/// </summary>
	private static bool mainFormCallsEnabled;

	private static event EventHandler<EventArgs> apiInvoke;
	/// <summary>
	/// Guards both subscribing and raising, so handlers run while the lock is held, and a slow
	/// handler delays every API call that raises the event.
	/// </summary>
	private static object invokeLock = new();

	/// <summary>
	/// Custom accessors make add and remove take the same lock that OnApiInvoke holds while
	/// invoking.
	/// </summary>
	internal static event EventHandler<EventArgs> ApiInvoke
	{
		add
		{
			lock (invokeLock)
			{
				apiInvoke += value;
			}
		}
		remove
		{
			lock (invokeLock)
			{
				apiInvoke -= value;
			}
		}
	}

	internal static void EnableMainFormCalls()
	{
		mainFormCallsEnabled = true;
	}

	/// <summary>
	/// Raised at the start of most public calls, with this object as the sender.
	/// </summary>
	private void OnApiInvoke()
	{
		lock (invokeLock)
		{
			apiInvoke?.Invoke(this, EventArgs.Empty);
		}
	}

	public string GetInstanceHash()
	{
		OnApiInvoke();

		return instanceHash;
	}

	/// <summary>
	/// OpenUrl passes the whole mailto URI here; the prefix is handed to RemovePrefix before the
	/// new-message window is shown.
	/// </summary>
	public void NewMessage(string mailto)
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		invokeForm.SafeBeginInvoke(() => UI.UIUtils.ShowNewMessage(mailto.RemovePrefix("mailto:"), false));
	}

	public void NewEvent()
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		invokeForm.SafeBeginInvoke(() => UI.UIUtils.ShowNewEvent(UI.UIUtils.FindTopLevelForm(), false));
	}

	public void NewTask()
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		invokeForm.SafeBeginInvoke(static () => UI.UIUtils.ShowNewTask(UI.UIUtils.FindTopLevelForm()));
	}

	public void NewContact()
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		invokeForm.SafeBeginInvoke(static () => UI.UIUtils.ShowNewContact(UI.UIUtils.FindTopLevelForm()));
	}

	public void NewNote()
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		invokeForm.SafeBeginInvoke(static () => UI.UIUtils.ShowNewNote(UI.UIUtils.FindTopLevelForm()));
	}

	public void NewChatMessage()
	{
		// When the Chat feature flag is missing, nothing happens and the ApiInvoke event is not
		// raised either, because GetMainInvokeControl is never reached.
		if (BrandingUtils.Features.HasFlag(ApplicationFeatures.Chat))
		{
			var invokeForm = GetMainInvokeControl();

			if (invokeForm is null)
			{
				return;
			}

			invokeForm.SafeBeginInvoke(static () => UI.UIUtils.ShowNewChatMessage(Program.Context.MainForm));
		}

	}

	public void OpenFile(string filename)
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		invokeForm.SafeBeginInvoke(() => UI.UIUtils.OpenFile(filename));
	}

	public void OpenFiles(string[] filenames)
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		invokeForm.SafeBeginInvoke(() => UI.UIUtils.OpenFiles(filenames));
	}

	public void OpenMessage(string filename)
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		invokeForm.SafeBeginInvoke(() => UI.UIUtils.OpenMessage(filename));
	}

	public void MapiSendMail(string filename)
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		invokeForm.SafeBeginInvoke(() => UI.UIUtils.MapiSendMail(filename));
	}

	public void NewFormMain(UIElement uiElement)
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		// The new main form is created inside the queued delegate, so it is built on the UI thread
		// and receives invokeForm.
		invokeForm.SafeBeginInvoke(() =>
		{
			var formMain = Program.CreateMainFormWithStartupUI(invokeForm, uiElement);
			formMain.Restore();
		});
	}

	public void Activate()
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null) { return; }

		// When ActivateApplication reports failure, a new main form opens on the mail view;
		// NewFormMain calls GetMainInvokeControl again, so ApiInvoke fires twice for this call.
		if (!UI.UIUtils.ActivateApplication())
		{
			NewFormMain(UIElement.Mail);
		}
	}

	public void OpenUrl(string uriString)
	{
		OnApiInvoke();

		// Strings that are not absolute URIs are ignored.
		if (Uri.TryCreate(uriString, UriKind.Absolute, out var uri))
		{
			if (uri.PathAndQuery.StartsWith("/oauth") || uri.Host == "oauth")
			{
				if (!ForwardOAuthRequestToAnotherInstance(uriString))
				{
					InteractionController.ProcessOAuthUri(uri);
				}
			}
			else if (AppLinks.AppLinkUtils.IsAppLink(uri))
			{
				// The outcome of executing the app link is discarded.
				AppLinks.AppLinkUtils.TryExecuteAppLink(null, uri, out _);
			}
			// The links the program is registered for (Integration: /url "%1").
			else if (uri.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase))
			{
				NewMessage(uriString);
			}
			else if (uri.Scheme.Equals("webcal", StringComparison.OrdinalIgnoreCase) || uri.Scheme.Equals("webcals", StringComparison.OrdinalIgnoreCase))
			{
				// With main-form calls disabled, the null-conditional call skips the subscription
				// entirely.
				GetMainInvokeControl()?.SafeBeginInvoke(() => Subscribe(uriString));
			}
		}
	}

	/// <summary>
	/// Returns true only when a registered URI exists, differs case-insensitively from this
	/// instance's DbLocation, and a connection to that instance was obtained. The connection is
	/// disposed when the using scope ends.
	/// </summary>
	protected bool ForwardOAuthRequestToAnotherInstance(string url)
	{
		string registeredAppUri = RenriVel.Utils.Integration.GetRegisteredApplicationUri();
		if (registeredAppUri is not null && !Program.DbLocation.Equals(registeredAppUri, StringComparison.InvariantCultureIgnoreCase))
		{
			using IRenriVelApplication app = RenriVelApplicationClient.ConnectToPreviousInstance(registeredAppUri);
			if (app is not null)
			{
				// Allowing the other process to take the foreground before it handles the URL lets
				// it bring its own window forward.
				Win32.AllowSetForegroundWindow(app.ProcessId());
				app.OpenUrl(url);
				return true;
			}
		}
		return false;
	}

	public void Subscribe(string url)
	{
		OnApiInvoke();

		// Any failure goes into a message box with the full exception text instead of being thrown
		// back to the caller.
		try
		{
			RenriVel.Accounts.InternetCalendars.Subscribe(Program.AccountManager, url);
		}
		catch (Exception ex)
		{
			Common.UI.MessageBox.Show(ex.ToString(), Resources.UI.Forms.SubscribeTitle);
		}
	}

	public void StartBackup()
	{
		// Neither raises ApiInvoke nor checks the enable flag. The running check and the
		// scheduling both happen on the UI thread, so a backup that is already running is not
		// started again.
		Marshalling.InvokeForm.SafeBeginInvoke(() =>
		{
			if (!Program.Scheduler.IsTaskTypeRunning<BackupTask>())
			{
				Program.Scheduler.ScheduleTask(new BackupTask(DateTime.MinValue, Program.BackupManager));
			}
		});
	}

	public void OpenCustomUrl(string url)
	{
		try
		{
			// A malformed url makes the constructor throw; the catch below writes the error to the
			// console.
			var uri = new Uri(url);
			var action = uri.LocalPath.Trim('/');
			if (action.IsNullOrEmpty())
			{
				action = uri.Host;
			}

			var query = System.Web.HttpUtility.ParseQueryString(uri.Query);
			switch (action)
			{
				case "share":
					Share(query);
					break;
				case "activate":
					UI.UIUtils.ActivateApplication();
					break;
				case "backup":
					StartBackup();
					break;
				case "open-item":
					// With no id parameter, an empty string is passed.
					OpenItem(query.GetValues("id")?.FirstOrDefault() ?? "");
					break;
			}
		}
		catch (Exception ex)
		{
			Console.WriteLine($"Failed to process custom url \"{url}\": {ex}");
		}
	}

	protected Control GetMainInvokeControl()
	{
		// Raised even when the method then returns null.
		OnApiInvoke();

		if (!mainFormCallsEnabled)
		{
			return null;
		}

		return Marshalling.InvokeForm;
	}

	/// <summary>
	/// Answers without raising ApiInvoke, so probing a connection does not count as API use.
	/// </summary>
	public string Ping()
	{
		return "pong";
	}

	/// <summary>
	/// Runs on the calling thread, without marshalling and without raising the event.
	/// </summary>
	public void ProcessToastNotification(string args)
	{
		UI.Notifications.Notifier.Instance.GetPresenter()?.ProcessResponse(args);
	}

	public void ApplyTheme(string themeFile)
	{
		try
		{
			var invokeForm = GetMainInvokeControl();

			if (invokeForm is null)
			{
				return;
			}

			invokeForm.SafeBeginInvoke(delegate
			{
				var colorTheme = SerializableColorTheme.LoadFromFile(themeFile);
				ThemeManager.Instance.SetActiveColorTheme(colorTheme);
			});
		}
		catch { }
	}

	public Task<string> PickThemeGroup()
	{
		// Asynchronous continuations keep awaiting code from running inline on the UI thread when
		// the picker completes the task.
		var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

		try
		{
			var invokeForm = GetMainInvokeControl();

			if (invokeForm is null)
			{
				return tcs.Task;
			}

			invokeForm.SafeBeginInvoke((Action)delegate
			{
				UI.UIUtils.ActivateApplication();
				ThemeControlPicker.StartPick(delegate (string type)
				{
					// Only the first reported type completes the task; later callbacks are
					// ignored.
					if (!tcs.Task.IsCompleted)
					{
						tcs.SetResult(type);
					}
				});
			});
		}
		catch { }

		return tcs.Task;
	}

	public Task<IntPtr> PickControl()
	{
		var tcs = new TaskCompletionSource<IntPtr>(TaskCreationOptions.RunContinuationsAsynchronously);

		try
		{
			var invokeForm = GetMainInvokeControl();

			if (invokeForm is null)
			{
				return tcs.Task;
			}

			invokeForm.SafeBeginInvoke(delegate
			{
				// Both handlers remove the filter before completing the task. Exit cancels the
				// task, and a pick with no control yields IntPtr.Zero.
				var filter = new ThemePickerMessageFilter();
				Application.AddMessageFilter(filter);
				filter.ExitNeeded += (s, e) =>
				{
					Application.RemoveMessageFilter(filter);
					tcs.SetCanceled();
				};
				filter.Pick += (s, e) =>
				{
					Application.RemoveMessageFilter(filter);

					if (e.Control is null)
					{
						tcs.SetResult(IntPtr.Zero);
						return;
					}

					tcs.SetResult(e.Control.Handle);
				};
			});
		}
		catch (Exception ex)
		{
			// An exception thrown before the work is queued becomes the task's fault rather than
			// propagating to the caller.
			tcs.SetException(ex);
		}

		return tcs.Task;
	}

	public void Import(string file, string folder)
	{
		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		invokeForm.SafeBeginInvoke(() => UI.UIUtils.Import(file, folder));
	}

	public void Share(NameValueCollection query)
	{
		// activate defaults to "true". When both text and url are present, text wins, and only its
		// first value is used.
		var activate = query.GetValues("activate")?.FirstOrDefault() ?? "true";
		var files = query.GetValues("file");
		var body = query.GetValues("text") ?? query.GetValues("url");

		// Returns when there are neither files nor body text, since there would be nothing to
		// share.
		if (files is not { Length: > 0 } && body is not { Length: > 0 })
		{
			return;
		}

		var invokeForm = GetMainInvokeControl();

		if (invokeForm is null)
		{
			return;
		}

		invokeForm.SafeBeginInvoke(() =>
		{
			// For text "hi there" the message is opened from "mailto:?body=hi%20there".
			var sendMail = UI.UIUtils.ShowNewMessage(body.IsNullOrEmpty() ? string.Empty : $"mailto:?body={Uri.EscapeDataString(body[0])}", false);

			if (!files.IsNullOrEmpty())
			{
				// Attachments are added only when files were given, and only if a message window
				// was returned.
				sendMail?.AddAttachmentsSafe(files ?? []);
			}

			// Any value other than a case-insensitive "true", such as "false" or "0", skips
			// activation.
			if (activate.Equals("true", StringComparison.InvariantCultureIgnoreCase))
			{
				UI.UIUtils.ActivateApplication();
			}
		});
	}

	public void OpenItem(string id)
	{
	}

	#endregion
}
