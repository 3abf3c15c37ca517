using System;
using Android.Content;
using Java.Lang;
using Microsoft.Maui;
using Sentry;
using Object = Java.Lang.Object;

namespace RenriVel.Mobile.Droid;

/// <summary>
/// Custom Android intent listener
/// </summary>
/// <param name="mainActivity">Main activity associated with the listener</param>
public class IntentListener(MainActivity mainActivity) : Object(), AndroidX.Core.Util.IConsumer
{
    /// <summary>
    /// Last intent received
    /// </summary>
    private Intent lastIntent;

    /// <summary>
    /// Event raised when <see cref="Accept(Java.Lang.Object)"/> is called
    /// </summary>
    public event EventHandler Accepted;

    /// <summary>
    /// Accept incoming Android platform intent
    /// </summary>
    /// <param name="t">Received intent</param>
    public void Accept(Object t)
    {
        // The event is raised for every intent, even a repeat of the last one, before the
        // duplicate check in HandleIntent.
        System.Console.WriteLine("IntentListener.Accept");
        SentrySdk.AddBreadcrumb($"IntentListener.Accept isFinishing: {mainActivity?.IsFinishing}");

        if (t is Intent intent)
        {
            Accepted?.Invoke(t, EventArgs.Empty);

            intent.DumpIntent();

            // Any intent that is not a plain launch closes open dialogs on the current
            // MainActivity before it is routed.
            if (intent.Action != Intent.ActionMain)
            {
                if (LatestActivityLifecycleCallbacks.LatestActivity is MainActivity latestMainActivity)
                    latestMainActivity.DismissAllDialogs();
            }

            HandleIntent(intent);
        }
    }

    /// <summary>
    /// Handle an incoming <see cref="Intent"/> as passed by the operating system
    /// </summary>
    /// <param name="intent">Incoming intent</param>
    public void HandleIntent(Intent intent)
    {
        // The check compares references, so the same Intent object is handled only once. An equal
        // but separate intent is handled again.
        if (lastIntent == intent)
            return;

        lastIntent = intent;
        SentrySdk.AddBreadcrumb($"IntentListener.HandleIntent isFinishing: {mainActivity?.IsFinishing} IPlatformApplication.Current is null: {IPlatformApplication.Current == null} IPlatformApplication.Current.Application is null: {IPlatformApplication.Current?.Application == null}");

        // lastIntent is assigned and logged before the null check. A null intent is therefore
        // remembered, and it is dumped before that check.
        intent.DumpIntent();

        if (intent != null)
        {
            // A plain launch is routed only when it carries an "action" extra, such as one set
            // from a push notification.
            if (intent.Action != Intent.ActionMain ||
                !string.IsNullOrEmpty(intent.GetStringExtra("action")))
            {
                HandleIntentCore(intent);
            }
        }
    }

    private void HandleIntentCore(Intent intent)
    {
        // The handlers are tried in this order and the first one that claims the intent stops the
        // chain. The action handler is the fallback.
        if (AndroidApp.NotificationsManager
            ?.OnNewIntent(intent, true) == true)
            return;

        if (PlatformSchemeHandler.OnNewIntent(intent))
            return;

        if (PlatformMimetypeHandler.OnNewIntent(intent))
            return;

        PlatformActionHandler.OnNewIntent(intent);
    }
}
