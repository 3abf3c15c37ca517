// Stand-in for the background-activity part of Xamarin.Mac's Foundation (NSBackgroundActivityScheduler,
// NSQualityOfService, NSBundle.MainBundle), which cannot run here. The attachment indexer (114
// BaseAttachmentIndexer) schedules its work through it, so the scheduler does the real work with a
// timer: Schedule runs the activity once after Interval seconds on a pool thread; an activity that
// completes as Deferred is run again after another Interval; Invalidate cancels what is pending.
// The system never asks to defer here (ShouldDefer is false); the quality of service is kept only.
using System;
using System.Reflection;
using System.Threading;
using Timer = System.Threading.Timer;

namespace Foundation
{
    public enum NSQualityOfService
    {
        UserInteractive = 33,
        UserInitiated = 25,
        Utility = 17,
        Background = 9,
        Default = -1
    }

    public enum NSBackgroundActivityResult
    {
        Finished = 1,
        Deferred = 2
    }

    public delegate void NSBackgroundActivityCompletionHandler(NSBackgroundActivityResult result);

    public class NSBackgroundActivityScheduler : NSObject
    {
        private readonly object sync = new object();
        private Timer? timer;
        private int generation;

        public NSBackgroundActivityScheduler(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; }

        /// <summary>Seconds before the activity runs.</summary>
        public double Interval { get; set; }

        /// <summary>Seconds the run may be delayed by; the timer runs it on time.</summary>
        public double Tolerance { get; set; }

        public NSQualityOfService QualityOfService { get; set; } = NSQualityOfService.Default;

        public bool Repeats { get; set; }

        public bool ShouldDefer => false;

        public void Schedule(Action<NSBackgroundActivityCompletionHandler> block)
        {
            lock (sync)
            {
                timer?.Dispose();
                int scheduled = ++generation;
                timer = new Timer(_ => Run(block, scheduled), null, TimeSpan.FromSeconds(Math.Max(Interval, 0)), Timeout.InfiniteTimeSpan);
            }
        }

        private void Run(Action<NSBackgroundActivityCompletionHandler> block, int scheduled)
        {
            lock (sync)
            {
                if (scheduled != generation) return;
            }

            block(result =>
            {
                lock (sync)
                {
                    if (scheduled != generation) return;
                    if (result == NSBackgroundActivityResult.Deferred || Repeats)
                        timer?.Change(TimeSpan.FromSeconds(Math.Max(Interval, 0)), Timeout.InfiniteTimeSpan);
                }
            });
        }

        public void Invalidate()
        {
            lock (sync)
            {
                generation++;
                timer?.Dispose();
                timer = null;
            }
        }
    }

    public class NSBundle : NSObject
    {
        public static NSBundle MainBundle { get; } = new NSBundle();

        /// <summary>The name of the application's assembly stands for the bundle identifier.</summary>
        public string BundleIdentifier => (Assembly.GetEntryAssembly() ?? typeof(NSBundle).Assembly).GetName().Name ?? string.Empty;
    }
}
