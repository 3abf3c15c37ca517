// Stand-in for the AppKit part of Xamarin.Mac (the macOS API), which cannot run here: there is no
// Cocoa application to end, so Terminate returns and the wrapper returns its exit code itself; there is
// no current event and no main thread to post to (see also AppKitCommonUI.cs).
using Foundation;

namespace AppKit
{
    public class NSApplication : NSObject
    {
        public static NSApplication SharedApplication { get; } = new NSApplication();

        public void Terminate(NSObject sender)
        {
        }

        /// <summary>No Cocoa event loop here: there is never an event being handled.</summary>
        public NSEvent CurrentEvent => null;

        public static NSString DidChangeScreenParametersNotification { get; } = new NSString("NSApplicationDidChangeScreenParametersNotification");

        /// <summary>Runs the action on the calling thread: there is no Cocoa main thread to post to.</summary>
        public void BeginInvokeOnMainThread(System.Action action) => action();
    }
}
