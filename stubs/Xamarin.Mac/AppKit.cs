// Stand-in for the AppKit part of Xamarin.Mac (the macOS API), which cannot run here: there is no
// Cocoa application to end, so Terminate returns and the wrapper returns its exit code itself.
using Foundation;

namespace AppKit
{
    public class NSApplication : NSObject
    {
        public static NSApplication SharedApplication { get; } = new NSApplication();

        public void Terminate(NSObject sender)
        {
        }
    }
}
