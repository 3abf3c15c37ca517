// Stand-in for the parts of Xamarin.Mac (AppKit, Foundation) that the common UI part (076) names for
// its macOS behaviour: the current input event (scroll phases for gesture direction locking), the
// application menu, NSSound playback, the system beep and system notifications. There is no Cocoa
// application on this host, so there is never a current event, no sound is loaded or played, and no
// notification is ever posted (observers are registered and never called).
using System;
using Foundation;

namespace AppKit
{
    public enum NSEventType : ulong
    {
        LeftMouseDown = 1,
        LeftMouseUp = 2,
        RightMouseDown = 3,
        RightMouseUp = 4,
        MouseMoved = 5,
        KeyDown = 10,
        KeyUp = 11,
        ScrollWheel = 22,
        Gesture = 29,
        Swipe = 31,
    }

    [Flags]
    public enum NSEventPhase : ulong
    {
        None = 0,
        Began = 1,
        Stationary = 2,
        Changed = 4,
        Ended = 8,
        Cancelled = 16,
        MayBegin = 32,
    }

    public class NSEvent : NSObject
    {
        public NSEventType Type { get; set; }

        public double Timestamp { get; set; }

        public double ScrollingDeltaX { get; set; }

        public double ScrollingDeltaY { get; set; }

        public NSEventPhase Phase { get; set; }

        public NSEventPhase MomentumPhase { get; set; }
    }

    public class NSMenu : NSObject
    {
    }

    public class NSSound : NSObject, IDisposable
    {
        public NSSound(string url, bool byRef)
        {
            if (url == null)
                throw new ArgumentNullException(nameof(url));
        }

        public bool IsPlaying() => false;

        public bool Play() => false;

        public bool Stop() => false;

        public void Dispose()
        {
        }
    }

    public static class AppKitFramework
    {
        public static void NSBeep()
        {
        }
    }

    public class NSWorkspace : NSObject
    {
        public static class Notifications
        {
            public static NSObject ObserveDidWake(EventHandler<NSNotificationEventArgs> handler) => new NSObject();
        }
    }
}

namespace Foundation
{
    public class NSNotification : NSObject
    {
    }

    public class NSNotificationEventArgs : EventArgs
    {
        public NSNotification Notification { get; set; }
    }

    public class NSNotificationCenter : NSObject
    {
        public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

        public NSObject AddObserver(NSString key, Action<NSNotification> notify) => new NSObject();

        public NSObject AddObserver(NSString key, Action<NSNotification> notify, NSObject fromObject) => new NSObject();
    }

    public class NSLocale : NSObject
    {
        public static NSString CurrentLocaleDidChangeNotification { get; } = new NSString("kCFLocaleCurrentLocaleDidChangeNotification");
    }
}
