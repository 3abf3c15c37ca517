/*
 * Turns macOS system notifications into static .NET events. The static constructor registers
 * observers the first time the class is used, for example on the first subscription. Each callback
 * posts the event to the main thread with BeginInvokeOnMainThread, so handlers run there rather
 * than on the thread that posted the notification. The sender is the NSNotification, except for
 * wake events, which pass the workspace sender. The observer tokens are kept in a list, and
 * nothing in the class removes them.
 */
using System;
using System.Collections.Generic;
using AppKit;
using Foundation;

namespace RenriVel.Common.UI;

public static class SystemEvents
{
    private static List<NSObject> observers;
    public static event EventHandler? TimeChanged;
    public static event EventHandler? DisplaySettingsChanged;
    public static event EventHandler? LocaleChanged;
    public static event EventHandler? SystemWokeUp;

    static SystemEvents()
    {
        observers = new List<NSObject>();
        var nc = NSNotificationCenter.DefaultCenter;

        observers.Add(nc.AddObserver(NSNotificationName.NSSystemTimeZoneDidChange, SystemTimeZoneDidChange));
        observers.Add(nc.AddObserver(NSNotificationName.NSSystemClockDidChange, SystemClockDidChange));
        // This observer only receives screen-parameter notifications posted by the shared
        // application object.
        observers.Add(nc.AddObserver((NSString)NSApplication.DidChangeScreenParametersNotification, ScreenParametersDidChange, NSApplication.SharedApplication));
        observers.Add(nc.AddObserver(NSLocale.CurrentLocaleDidChangeNotification, LocaleDidChange));
        // Wake events arrive through NSWorkspace's notification helper rather than the default
        // center.
        observers.Add(NSWorkspace.Notifications.ObserveDidWake(SystemDidWake));
    }

    /// <summary>
    /// Clock changes and time-zone changes both raise TimeChanged, so handlers can tell them apart
    /// only through the notification passed as sender.
    /// </summary>
    private static void SystemClockDidChange(NSNotification n)
    {
        NSApplication.SharedApplication.BeginInvokeOnMainThread(() =>
        {
            TimeChanged?.Invoke(n, EventArgs.Empty);
        });
    }

    private static void SystemTimeZoneDidChange(NSNotification n)
    {
        NSApplication.SharedApplication.BeginInvokeOnMainThread(() =>
        {
            TimeChanged?.Invoke(n, EventArgs.Empty);
        });
    }

    private static void ScreenParametersDidChange(NSNotification n)
    {
        NSApplication.SharedApplication.BeginInvokeOnMainThread(() =>
        {
            DisplaySettingsChanged?.Invoke(n, EventArgs.Empty);
        });
    }

    private static void LocaleDidChange(NSNotification n)
    {
        NSApplication.SharedApplication.BeginInvokeOnMainThread(() =>
        {
            LocaleChanged?.Invoke(n, EventArgs.Empty);
        });
    }

    private static void SystemDidWake(object? sender, NSNotificationEventArgs e)
    {
        NSApplication.SharedApplication.BeginInvokeOnMainThread(() =>
        {
            SystemWokeUp?.Invoke(sender, EventArgs.Empty);
        });
    }

    /// <summary>
    /// These notification names are built here from string literals as NSString values.
    /// </summary>
    static class NSNotificationName
    {
        public static readonly NSString NSSystemTimeZoneDidChange = (NSString)"kCFTimeZoneSystemTimeZoneDidChangeNotification";
        public static readonly NSString NSSystemClockDidChange = (NSString)"NSSystemClockDidChangeNotification";
    }
}
