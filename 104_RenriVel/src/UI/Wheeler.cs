using AppKit;
using System;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI
{
    /// <summary>
    /// Handles the mouse wheel in conjunction with the keyboard and, when supported by the operating system and the hardware, with macOS's trackpad and
    /// Force Touch mouse.
    /// 
    /// Zoom on Ctrl+Mouse Wheel is supported, true pan on macOS and partial pan on other operating systems and smooth zoom with macOS's trackpad.
    /// </summary>
    public class Wheeler
    {
        private PanDelegate pan;
        private Timer timer;
        private bool momentumPhaseBegan;
        private int maxSafeDelta;
        private ZoomDelegate zoom;
        private int zoomDelta;

        /// <summary>
        /// Instantiate a  <see cref="Wheeler"/> object.
        /// </summary>
        /// <param name="pan">The delegate that handles pan requests.</param>
        /// <param name="zoom">The delegate that handles zoom requests.</param>
        /// <param name="maxSafeDelta">The maximum delta, in pixels, that the system can return from a mouse or a trackpad's scroll wheel event.</param>
        public Wheeler(PanDelegate pan, ZoomDelegate zoom, int maxSafeDelta = 120)
        {
            this.pan = pan;
            this.zoom = zoom;
            this.maxSafeDelta = maxSafeDelta;

            // The shortest interval, so the callback runs as soon as the message loop is free
            // after the fingers lift.
            timer = new Timer() { Interval = 1 };
            timer.Tick += StopWaitingForMomentumPhase;
        }

        /// <summary>
        /// Handles all mouse wheel movements.
        /// </summary>
        /// <remarks>This method doesn't consider the scroll wheel's forward and reverse state. If wheel's state needs to be observed then
        /// argument <paramref name="e"/>'s <see cref="MouseEventArgs.Delta"/> property's value should be divided by 120.</remarks>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        public virtual void MouseWheel(object sender, MouseEventArgs e)
        {
            if ((Control.ModifierKeys & (Keys.Control | Keys.Alt)) != 0)
            {
                Zooming(sender, e);
            }
            else
            {
                Scrolling(sender, e);
            }
        }

        /// <summary>
        /// Handles Ctrl+Mouse Wheel or Alt+Mouse Wheel as a zoom operation.
        /// </summary>
        /// <remarks>When zooming, <see cref="MouseEventArgs.Delta"/>'s value may exceed the maximum safe value for scroll wheel events. The implementation
        /// will accumulate the zoom increments and call <see cref="zoom"/> only when the accumulator reaches <see cref="SystemInformation.MouseWheelScrollDelta"/>'s value.</remarks>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        protected virtual void Zooming(object sender, MouseEventArgs e)
        {
            // A delta whose sign differs from the accumulator discards the pending amount, so
            // reversing direction never has to cancel out leftover travel first. Example:
            // accumulator 80, delta -40 gives -40, not 40.
            zoomDelta = (Math.Sign(e.Delta) != Math.Sign(zoomDelta) ? 0 : zoomDelta) + e.Delta;
            int delta = SystemInformation.MouseWheelScrollDelta;
            // Fires only once a full notch has built up; smaller trackpad deltas stay in the
            // accumulator until they reach the threshold.
            int direction = zoomDelta >= delta ? 1 : zoomDelta <= -delta ? -1 : 0;
            if (direction != 0)
            {
                zoom?.Invoke(direction);
                // Keeps the remainder past one notch while preserving its sign. Example: with a
                // notch of 120, 300 zooms one step and leaves 60. Only one step is raised per
                // event, however large the delta.
                zoomDelta %= delta;
            }
        }

        /// <summary>
        /// Handles the scroll wheel as a vertical pan operation.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        protected virtual void Scrolling(object sender, MouseEventArgs e)
        {
            // Any plain scroll resets the zoom accumulator, so a later zoom starts from zero.
            zoomDelta = 0;
            var evt = NSApplication.SharedApplication.CurrentEvent;
            // Phase data is read from the current AppKit event; if that event is not a scroll,
            // nothing is panned.
            if (evt.Type != NSEventType.ScrollWheel)
            {
                return;
            }

            // Clamps to the range from -maxSafeDelta to maxSafeDelta. Example: with 120, a delta
            // of 400 pans 120 and -400 pans -120.
            var dy = Math.Min(Math.Max(-maxSafeDelta, e.Delta), maxSafeDelta);
            switch (evt.Phase)
            {
                case NSEventPhase.Began: pan(PanState.Begin, PanDirection.Vertical, dy); break;
                case NSEventPhase.Changed: pan(PanState.Active, PanDirection.Vertical, dy); break;
                // Lifting the fingers does not end the pan yet; the timer gives a momentum phase
                // the chance to start and take over the ending.
                case NSEventPhase.Ended:
                    momentumPhaseBegan = false;
                    timer.Start();
                    break;
                case NSEventPhase.None:
                    // A phase of None with no momentum means a discrete wheel event, which is sent
                    // as a whole Began/Changed/Ended sequence.
                    if (NSApplication.SharedApplication.CurrentEvent.MomentumPhase == NSEventPhase.None)
                    {
                        // NSEventPhase.None is also used for scroll wheels and the definition of a mouse wheel phase is absent. This method's
                        // implementation treats a mouse wheel event as a complete pan operation in its own right and won't allow it to be
                        // coalesced with other mouse wheel events that happen in rapid succession. Mouse wheel events are typically not
                        // rapidly fired. Once the trackpad is used, at most two pan sequences, with the trackpad fingers touching the surface
                        // and a trackpad momentum phase, will happen.
                        pan(PanState.Begin, PanDirection.Vertical, 0);
                        pan(PanState.Active, PanDirection.Vertical, dy);
                        pan(PanState.End, PanDirection.Vertical, 0);
                        return;
                    }
                    // Momentum events arrive with a phase of None and fall through to the momentum
                    // switch.
                    break;
            }

            switch (evt.MomentumPhase)
            {
                // Only records that momentum started, so the timer callback leaves the Ended call
                // to the momentum phase.
                case NSEventPhase.Began: momentumPhaseBegan = true; break;
                case NSEventPhase.Changed: pan(PanState.Inertia, PanDirection.Vertical, dy); break;
                // When momentum follows, this is the only place the pan is ended.
                case NSEventPhase.Ended: pan(PanState.End, PanDirection.Vertical, dy); break;
            }
        }

        /// <summary>
        /// Stops observing trackpad momentum events and if none were seen then ends a pan operation.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        protected void StopWaitingForMomentumPhase(object sender, EventArgs e)
        {
            // Stopped first so the callback runs once per lift.
            timer.Stop();
            // When no momentum began before the timer fired, this is the only Ended the pan will
            // get.
            if (!momentumPhaseBegan)
            {
                pan(PanState.End, PanDirection.Vertical, 0);
            }
        }

        /// <summary>
        /// Represents the pan delegate.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="direction"></param>
        /// <param name="pixels"></param>
        public delegate void PanDelegate(PanState state, PanDirection direction, int pixels);

        /// <summary>
        /// Represents the zoom delegate.
        /// </summary>
        /// <param name="steps"></param>
        public delegate void ZoomDelegate(int steps);
    }
}
