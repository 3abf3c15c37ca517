using System;
using System.Threading;

namespace RenriVel.Utils
{
    /// <summary>
    /// Detects main thread hangs. 
    /// </summary>
    /// <remarks>
    /// A watchdog counter that is decremented by a timer and reset on the UI thread.
    /// Notifies when the counter is not reset for the configured number of ticks.
    /// </remarks>
    public class HangDetector
    {
        public event EventHandler HangDetected;
        public event EventHandler StillHanging;

        /// <summary>
        /// Timer interval in seconds.
        /// </summary>
        public float WatchDogInterval = 1;
        /// <summary>
        /// Ticks allowed without a UI-thread reset before HangDetected fires; with a 1 second
        /// interval, 30 ticks is about 30 seconds.
        /// </summary>
        public int WatchDogInitialValue = 30;
        /// <summary>
        /// The counter keeps falling below zero while the hang lasts, so -90 fires StillHanging 120
        /// ticks after the last reset (30 down to 0, then 90 more).
        /// </summary>
        public int StillHangingThreshold = -90;
        int counter;
        System.Threading.Timer timer;

        public HangDetector(bool start = false)
        {
            if (start)
                Start();
        }

        public void Start()
        {
            // Calling Start twice keeps the first timer and does not reset the counter.
            if (timer != null)
                return;

            ResetCounter();
            // WatchDogInterval is read only here, so changing it after Start has no effect until
            // Stop and Start again; 0.5 gives 500 ms.
            var interval = (int)(1000 * WatchDogInterval);
            timer = new System.Threading.Timer(OnTimer, null, interval, interval);
        }

        public virtual void Stop()
        {
            if (timer == null)
                return;

            timer.Dispose();
            timer = null;
        }

        public virtual void OnHang()
        {
            HangDetected?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnStillHanging()
        {
            StillHanging?.Invoke(this, EventArgs.Empty);
        }

        void ResetCounter()
        {
            counter = WatchDogInitialValue;
        }

        void OnTimer(object userInfo)
        {
            // The reset is queued to the UI thread before decrementing; if that thread is blocked
            // the queued resets never run and the counter keeps falling on the timer thread.
            PostReset();

            counter--;
            // Equality tests make each event fire once per hang, because the counter passes each
            // value only once until a reset restores it.
            if (counter == 0)
            {
                OnHang();
            }
            if (counter == StillHangingThreshold)
            {
                OnStillHanging();
            }
        }

        void PostReset()
        {
            var form = Common.UI.Marshalling.InvokeForm;
            // The reset lambda runs on the UI thread while OnTimer writes the counter from a
            // thread-pool thread, with no lock between them.
            Common.UI.Marshalling.SafeBeginInvoke(form, () => ResetCounter());
        }
    }
}
