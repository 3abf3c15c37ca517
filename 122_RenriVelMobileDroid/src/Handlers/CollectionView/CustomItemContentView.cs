/*
 * Detects long presses on a CollectionView item cell by intercepting raw touch events before the
 * normal item handling sees them. A single-finger Down starts a background timer. After 200 ms it
 * moves the item's MAUI view into the "Pressed" visual state. After another 200 ms it sets
 * longPressActivated and runs the longPressed callback on the main thread. Any other event cancels
 * the timer, unless it is a single-finger Move that stays within 5 device-independent units of the
 * start point. While the flag is set, Move events are swallowed. The flag is reset only after the
 * current dispatch returns.
 */
using Android.Content;
using Android.Views;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Mobile.Droid.Handlers.CollectionView
{
    public class CustomItemContentView : Microsoft.Maui.Controls.Handlers.Items.ItemContentView
    {
        /// <summary>
        /// The MAUI view behind the handler held in Content; null when Content is not a view
        /// handler.
        /// </summary>
        internal IView View => (Content as IViewHandler)?.VirtualView;

        public CustomItemContentView(Context context)
            : base(context)
        {
            // With clipping off, the item's children can draw outside the cell's bounds and
            // padding.
            SetClipChildren(false);
            SetClipToPadding(false);
        }

        /// <summary>
        /// Reads only the first visual state group; returns null when the element has no groups.
        /// </summary>
        static string GetVisualElementState(Microsoft.Maui.Controls.VisualElement element)
            => VisualStateManager.GetVisualStateGroups(element).FirstOrDefault()?.CurrentState.Name;

        (double X, double Y) _initialPoint;
        /// <summary>
        /// One source per press: replaced on every single-finger Down and set to null once the
        /// gesture is abandoned.
        /// </summary>
        CancellationTokenSource longPressCts;

        internal bool longPressActivated;
        internal Action longPressed;

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.ActionMasked == MotionEventActions.Down && e.PointerCount == 1)
            {
                // Stored in device-independent units so the 5-unit move tolerance is the same on
                // any screen density; (-1, -1) marks a press that has already been given up.
                _initialPoint = (Context.FromPixels(e.GetX()), Context.FromPixels(e.GetY()));

                // Cancelling the old source also runs its registered callback, which returns a
                // view left in "Pressed" to "Normal".
                longPressCts?.Cancel();
                longPressCts?.Dispose();
                longPressCts = new CancellationTokenSource();
                var ct = longPressCts.Token;
                _ = Task.Run(async () =>
                {
                    try
                    {
                        // On cancellation the delay throws, and the empty catch below ends the
                        // timer quietly.
                        await Task.Delay(200, ct).ConfigureAwait(false);
                        await MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            // Checked again on the main thread, because cancellation can happen
                            // between the delay and this marshalled callback.
                            if (!ct.IsCancellationRequested)
                            {
                                if (GetVisualElementState((VisualElement)View) is "Normal")
                                    VisualStateManager.GoToState((VisualElement)View, "Pressed");
                                // Reverts the visual state whenever this press is cancelled,
                                // including a later cancel after the long press has fired.
                                ct.Register(() =>
                                {
                                    if (GetVisualElementState((VisualElement)View) is "Pressed")
                                        VisualStateManager.GoToState((VisualElement)View, "Normal");
                                });
                            }
                        });
                        await Task.Delay(200, ct).ConfigureAwait(false);
                        await MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            if (!ct.IsCancellationRequested)
                            {
                                longPressActivated = true;
                                longPressed?.Invoke();
                            }
                        });
                    }
                    catch
                    {
                    }
                });
            }
            else if (longPressCts != null)
            {
                // Raw touch inputs boundary control
                var (X, Y) = _initialPoint;
                // A start point of (-1, -1) means the press was already abandoned. Example: Down
                // at (100, 100) and Move to (103, 104) stays inside the 5-unit tolerance, returns
                // true and hides the move from the base. A Move to (106, 100) reaches the
                // tolerance and cancels the press.
                if (X >= 0 && Y >= 0)
                    if (e.ActionMasked == MotionEventActions.Move && e.PointerCount == 1)
                    {
                        var x = Context.FromPixels(e.GetX());
                        var y = Context.FromPixels(e.GetY());
                        if (Math.Abs(x - X) >= 5 || Math.Abs(y - Y) >= 5)
                        {
                            _initialPoint = (-1, -1);
                        }
                        else // continue longpress
                            return true;
                    }
                    else
                        _initialPoint = (-1, -1);
                else
                    _initialPoint = (-1, -1);

                longPressCts.Cancel();
                longPressCts.Dispose();
                longPressCts = null;
            }

            // Once a long press has fired, Move events are consumed here and never reach the base
            // dispatch.
            if (e.ActionMasked == MotionEventActions.Move && longPressActivated)
                return true;

            if (e.ActionMasked == MotionEventActions.Up)
                _initialPoint = (-1, -1);

            try
            {
                return base.DispatchTouchEvent(e);
            }
            finally
            {
                if (longPressActivated)
                {
                    // Task.Yield plus the main-thread hop defer the reset, so code handling this
                    // same event can still read the flag as true.
                    _ = Task.Run(async () =>
                    {
                        await Task.Yield();
                        await MainThread.InvokeOnMainThreadAsync(() => longPressActivated = false);
                    });
                }
            }
        }
    }
}
