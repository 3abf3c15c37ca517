// Stand-in for the VisualEffects WinForms animation library (namespaces VisualEffects,
// VisualEffects.Animations.Effects, VisualEffects.Easing), which no package registry serves. Only
// what the client calls is here: an Animation that drives one effect (a control's height, kept
// anchored at its top or bottom edge) to a value and, after a pausable display time, back again,
// on a WinForms timer.
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace VisualEffects
{
    /// <summary>
    /// An easing function: the value at <paramref name="currentTime"/> of a change from
    /// <paramref name="minValue"/> by <paramref name="maxValue"/> over <paramref name="duration"/>.
    /// </summary>
    public delegate double EasingDelegate(double currentTime, double minValue, double maxValue, double duration);

    /// <summary>
    /// A property of a control that an animation changes.
    /// </summary>
    public interface IEffect
    {
        int GetCurrentValue(Control control);

        void SetValue(Control control, int originalValue, int valueToReach, int newValue);
    }

    /// <summary>
    /// The state of one run of an <see cref="Animation"/>.
    /// </summary>
    public class AnimationStatus
    {
        public bool IsCompleted { get; internal set; }

        public bool IsCancelled { get; internal set; }
    }

    /// <summary>
    /// Changes an effect's value on a control from its current value to a target over a duration,
    /// keeps it there for a display time (which can be paused, restarted or cut short) and, when
    /// <c>repeat</c> is set, changes it back; then raises <see cref="Animated"/>.
    /// </summary>
    public class Animation : IDisposable
    {
        private const int TickInterval = 15;

        private enum Phase { Delay, Forward, Visible, Backward, Done }

        private readonly Control control;
        private readonly IEffect effect;
        private readonly EasingDelegate easing;
        private readonly int valueToReach;
        private readonly int duration;
        private readonly int delay;
        private readonly bool repeat;
        private readonly Timer timer;
        private readonly Stopwatch phaseClock = new Stopwatch();

        private int visibilityDelay;
        private int originalValue;
        private Phase phase = Phase.Done;
        private bool delayPaused;
        private long pausedAt;
        private AnimationStatus? status;

        public Animation(Control control, IEffect effect, EasingDelegate easing, int valueToReach, int duration,
            int delay = 0, bool repeat = false, int visibilityDelay = 0, float visibilityAlpha = 1)
        {
            this.control = control;
            this.effect = effect;
            this.easing = easing;
            this.valueToReach = valueToReach;
            this.duration = Math.Max(1, duration);
            this.delay = Math.Max(0, delay);
            this.repeat = repeat;
            this.visibilityDelay = Math.Max(0, visibilityDelay);
            VisibilityAlpha = visibilityAlpha;

            timer = new Timer { Interval = TickInterval };
            timer.Tick += timer_Tick;
        }

        /// <summary>
        /// Opacity the animated control is meant to have while it is displayed.
        /// </summary>
        public float VisibilityAlpha { get; }

        /// <summary>
        /// Raised when a run has finished (or was cut short by <see cref="Dispose"/>).
        /// </summary>
        public event EventHandler<AnimationStatus>? Animated;

        /// <summary>
        /// Starts a run and returns its status.
        /// </summary>
        public AnimationStatus Animate()
        {
            status = new AnimationStatus();
            originalValue = effect.GetCurrentValue(control);
            startPhase(delay > 0 ? Phase.Delay : Phase.Forward);
            timer.Start();
            return status;
        }

        /// <summary>
        /// Gives the run of <paramref name="runStatus"/> a new display time, counted from now, if it is
        /// still reaching or showing its target; returns false when it is too late for that.
        /// </summary>
        public bool RestartDelay(int newVisibilityDelay, AnimationStatus runStatus)
        {
            if (runStatus != status || status == null || status.IsCompleted)
                return false;
            if (phase != Phase.Delay && phase != Phase.Forward && phase != Phase.Visible)
                return false;

            visibilityDelay = Math.Max(0, newVisibilityDelay);
            if (phase == Phase.Visible)
                startPhase(Phase.Visible);
            return true;
        }

        /// <summary>
        /// Stops the display time from running out (e.g. while the mouse is over the control).
        /// </summary>
        public void PauseDelay()
        {
            if (delayPaused)
                return;
            delayPaused = true;
            // Only the display time can be paused; a pause begun earlier holds it from its start.
            pausedAt = phase == Phase.Visible ? phaseClock.ElapsedMilliseconds : 0;
        }

        /// <summary>
        /// Lets a paused display time run on from where it stopped.
        /// </summary>
        public void ResumeDelay()
        {
            if (!delayPaused)
                return;
            delayPaused = false;
            if (phase == Phase.Visible)
            {
                // The time spent paused does not count.
                visibilityDelay = (int)Math.Max(0, visibilityDelay - pausedAt);
                startPhase(Phase.Visible);
            }
        }

        /// <summary>
        /// Ends the display time at once: the value goes back (or the run ends) now.
        /// </summary>
        public void Hide()
        {
            if (status == null || status.IsCompleted)
                return;
            delayPaused = false;
            finishVisible();
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
            if (status != null && !status.IsCompleted)
            {
                status.IsCancelled = true;
                status.IsCompleted = true;
            }
        }

        private void timer_Tick(object? sender, EventArgs e)
        {
            long elapsed = phaseClock.ElapsedMilliseconds;
            switch (phase)
            {
                case Phase.Delay:
                    if (elapsed >= delay)
                        startPhase(Phase.Forward);
                    break;
                case Phase.Forward:
                    setEased(originalValue, valueToReach, elapsed);
                    if (elapsed >= duration)
                        startPhase(Phase.Visible);
                    break;
                case Phase.Visible:
                    if (!delayPaused && elapsed >= visibilityDelay)
                        finishVisible();
                    break;
                case Phase.Backward:
                    setEased(valueToReach, originalValue, elapsed);
                    if (elapsed >= duration)
                        complete();
                    break;
            }
        }

        private void finishVisible()
        {
            if (repeat)
                startPhase(Phase.Backward);
            else
                complete();
        }

        private void setEased(int from, int to, long elapsed)
        {
            double t = Math.Min(elapsed, duration);
            int value = (int)Math.Round(easing(t, from, to - from, duration));
            effect.SetValue(control, originalValue, valueToReach, value);
        }

        private void startPhase(Phase next)
        {
            phase = next;
            phaseClock.Restart();
            if (next == Phase.Visible)
            {
                effect.SetValue(control, originalValue, valueToReach, valueToReach);
                if (delayPaused)
                    pausedAt = 0;
            }
        }

        private void complete()
        {
            timer.Stop();
            phase = Phase.Done;
            if (repeat)
                effect.SetValue(control, originalValue, valueToReach, originalValue);
            if (status == null)
                return;
            status.IsCompleted = true;
            Animated?.Invoke(this, status);
        }
    }
}

namespace VisualEffects.Easing
{
    public static class EasingFunctions
    {
        /// <summary>
        /// Constant speed.
        /// </summary>
        public static double Linear(double currentTime, double minValue, double maxValue, double duration)
        {
            return maxValue * currentTime / duration + minValue;
        }
    }
}

namespace VisualEffects.Animations.Effects
{
    /// <summary>
    /// Changes the control's height; its top edge stays where it is.
    /// </summary>
    public class TopAnchoredHeightEffect : IEffect
    {
        public int GetCurrentValue(Control control) => control.Height;

        public void SetValue(Control control, int originalValue, int valueToReach, int newValue)
        {
            control.Height = Math.Max(0, newValue);
        }
    }

    /// <summary>
    /// Changes the control's height; its bottom edge stays where it is, so it grows upwards.
    /// </summary>
    public class BottomAnchoredHeightEffect : IEffect
    {
        public int GetCurrentValue(Control control) => control.Height;

        public void SetValue(Control control, int originalValue, int valueToReach, int newValue)
        {
            int height = Math.Max(0, newValue);
            int bottom = control.Bottom;
            control.SetBounds(control.Left, bottom - height, control.Width, height);
        }
    }
}
