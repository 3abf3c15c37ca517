/*
 * Overrides touch handling in MAUI's Android swipe view while reusing its private state and logic,
 * reached through reflection lookups that run once in static fields. A release goes through
 * DispatchTouchEvent; every touch then reaches OnTouchEvent, which passes the Android action to
 * ProcessSwipingInteractions. That method maps the action to a gesture status for
 * HandleTouchInteractions, which hands Down to the base, drives Move through ProcessTouchMove and
 * finishes Up or Cancel in ProcessTouchUp. On release, RaiseSwipeEnded reports the result to
 * Element, and ValidateSwipeThreshold opens the swipe, runs execute-mode items or resets it,
 * comparing the distance travelled with 35% of the content width. Touch coordinates are divided by
 * screen density, so points are in device-independent units, and SetElement must run before
 * touches arrive so Element is set.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Views;
using RenriVel.Mobile.UI.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;

namespace RenriVel.Mobile.Droid.Handlers.SwipeView
{
    /// <summary>
    /// Derives from MauiSwipeView so that the base's private swipe state sits on this same
    /// instance, which every reflected field read, write and method call below targets.
    /// </summary>
    public class MauiSwipeViewEx : MauiSwipeView
    {
        /// <summary>
        /// Set only by SetElement; DispatchTouchEvent reads its open state and RaiseSwipeEnded
        /// calls SwipeEnded on it.
        /// </summary>
        internal Microsoft.Maui.ISwipeView Element { get; private set; }

        #region Reflection

        /// <summary>
        /// Each lookup binds by name to a non-public member of MauiSwipeView, so names and
        /// signatures here must match the base class; fields read or write its state and methods
        /// run its logic on this instance.
        /// </summary>
        private static System.Reflection.FieldInfo MauiSwipeView_isSwipeEnabled = typeof(MauiSwipeView).GetField("_isSwipeEnabled", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.MethodInfo MauiSwipeView_HandleTouchInteractions = typeof(MauiSwipeView).GetMethod("HandleTouchInteractions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.FieldInfo MauiSwipeView_isTouchDown = typeof(MauiSwipeView).GetField("_isTouchDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.FieldInfo MauiSwipeView_contentView = typeof(MauiSwipeView).GetField("_contentView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.FieldInfo MauiSwipeView_initialPoint = typeof(MauiSwipeView).GetField("_initialPoint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.MethodInfo MauiSwipeView_ResetSwipeToInitialPosition = typeof(MauiSwipeView).GetMethod("ResetSwipeToInitialPosition", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.MethodInfo MauiSwipeView_UpdateSwipeItems = typeof(MauiSwipeView).GetMethod("UpdateSwipeItems", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.MethodInfo MauiSwipeView_RaiseSwipeStarted = typeof(MauiSwipeView).GetMethod("RaiseSwipeStarted", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.MethodInfo MauiSwipeView_ValidateSwipeDirection = typeof(MauiSwipeView).GetMethod("ValidateSwipeDirection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.MethodInfo MauiSwipeView_EnableParentGesture = typeof(MauiSwipeView).GetMethod("EnableParentGesture", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.MethodInfo MauiSwipeView_GetSwipeOffset = typeof(MauiSwipeView).GetMethod("GetSwipeOffset", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.MethodInfo MauiSwipeView_UpdateIsOpen = typeof(MauiSwipeView).GetMethod("UpdateIsOpen", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.MethodInfo MauiSwipeView_Swipe = typeof(MauiSwipeView).GetMethod("Swipe", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.MethodInfo MauiSwipeView_RaiseSwipeChanging = typeof(MauiSwipeView).GetMethod("RaiseSwipeChanging", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        /// <summary>
        /// The empty type array selects the parameterless overload of GetSwipeThreshold; the next
        /// field picks the parameterless GetSwipeItemsByDirection the same way.
        /// </summary>
        private static System.Reflection.MethodInfo MauiSwipeView_GetSwipeThreshold = typeof(MauiSwipeView).GetMethod("GetSwipeThreshold", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new Type[] { }, new System.Reflection.ParameterModifier[] { });

        private static System.Reflection.MethodInfo MauiSwipeView_GetSwipeItemsByDirection = typeof(MauiSwipeView).GetMethod("GetSwipeItemsByDirection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new Type[] { }, new System.Reflection.ParameterModifier[] { });

        /// <summary>
        /// Static, so it is invoked with a null target and the swipe item as its only argument.
        /// </summary>
        private static System.Reflection.MethodInfo MauiSwipeView_ExecuteSwipeItem = typeof(MauiSwipeView).GetMethod("ExecuteSwipeItem", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);

        /// <summary>
        /// The base has two ResetSwipe overloads; the type arrays pick the (MotionEvent, bool) one
        /// here and the (bool) one in the next field, each used by the matching wrapper at the end
        /// of the class.
        /// </summary>
        private static System.Reflection.MethodInfo MauiSwipeView_ResetSwipe2 = typeof(MauiSwipeView).GetMethod("ResetSwipe", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new Type[] { typeof(MotionEvent), typeof(bool) }, new System.Reflection.ParameterModifier[] { });

        private static System.Reflection.MethodInfo MauiSwipeView_ResetSwipe = typeof(MauiSwipeView).GetMethod("ResetSwipe", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new Type[] { typeof(bool) }, new System.Reflection.ParameterModifier[] { });

        private static System.Reflection.MethodInfo MauiSwipeView_SwipeToThreshold = typeof(MauiSwipeView).GetMethod("SwipeToThreshold", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.FieldInfo MauiSwipeView_isSwiping = typeof(MauiSwipeView).GetField("_isSwiping", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.FieldInfo MauiSwipeView_isOpen = typeof(MauiSwipeView).GetField("_isOpen", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.FieldInfo MauiSwipeView_swipeDirection = typeof(MauiSwipeView).GetField("_swipeDirection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.FieldInfo MauiSwipeView_isResettingSwipe = typeof(MauiSwipeView).GetField("_isResettingSwipe", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.FieldInfo MauiSwipeView_swipeOffset = typeof(MauiSwipeView).GetField("_swipeOffset", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        private static System.Reflection.FieldInfo MauiSwipeView_context = typeof(MauiSwipeView).GetField("_context", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        /// <summary>
        /// The helper type is found by full name in the assembly that defines SwipeDirection; if it
        /// is absent, the ?. leaves this field null.
        /// </summary>
        private static System.Reflection.MethodInfo SwipeDirectionHelper_GetSwipeDirection = typeof(SwipeDirection).Assembly.GetType("Microsoft.Maui.SwipeDirectionHelper")?.GetMethod("GetSwipeDirection", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);

        private static System.Reflection.MethodInfo MauiSwipeView_CanProcessTouchSwipeItems = typeof(MauiSwipeView).GetMethod("CanProcessTouchSwipeItems", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        /// <summary>
        /// Of the static lookups, only this one is invoked with ?., so a missing
        /// PropagateParentTouch is skipped instead of throwing.
        /// </summary>
        private static System.Reflection.MethodInfo MauiSwipeView_PropagateParentTouch = typeof(MauiSwipeView).GetMethod("PropagateParentTouch", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        #endregion

        #region Properties

        /// <summary>
        /// Fraction of the threshold distance that a swipe must travel to count as open: with a
        /// threshold of 400, the offset must reach 0.35 × 400 = 140.
        /// </summary>
        public const float OpenSwipeThresholdPercentage = 0.35f;

        /// <summary>
        /// Pixels per device-independent unit; for example, a touch at 275 px with density 2.75
        /// becomes 100.
        /// </summary>
        private float _density;

        # endregion

        public MauiSwipeViewEx(Context context) : base(context)
        {
            // Read from the activity that owns the context; if there is no activity or no display
            // metrics, it falls back to 0.
            _density = ((Context)context.GetActivity())?.Resources?.DisplayMetrics?.Density ?? 0;
        }

        internal void SetElement(Microsoft.Maui.ISwipeView swipeView)
        {
            Element = swipeView;
            var type = typeof(MauiSwipeView);
            var method = type.GetMethod("SetElement", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // The base's own non-public SetElement is called so its element reference matches
            // Element; the ?. skips the call if no such method is found.
            method?.Invoke(this, new object[] { swipeView });
        }

        /// <summary>
        /// Called when a touch event is dispatched to this view group's children.<br/>
        /// Swipe view need to process touch event on Down and Move touch actions, even if the are intercepted by list view.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e is null)
            {
                return false;
            }

            // Only Up takes the custom path; Down, Move, Cancel and any other action go straight
            // to the base dispatch.
            if (e.Action == MotionEventActions.Up)
            {
                PointF point = new PointF(e.GetX() / _density, e.GetY() / _density);
                bool canProcessTouchSwipe = (bool)MauiSwipeView_CanProcessTouchSwipeItems.Invoke(this, new object[] { point });
                // When the base's CanProcessTouchSwipeItems returns true for this point, the
                // release goes through normal dispatch unchanged.
                if (canProcessTouchSwipe)
                {
                    return base.DispatchTouchEvent(e);
                }
                
                // Otherwise the swipe is reset, animated, using the release event.
                ResetSwipe(e);

                // The comparison is against false, so a null Element, or one that isn't an
                // ISwipeViewController, skips the propagation.
                if ((Element as Microsoft.Maui.Controls.ISwipeViewController)?.IsOpen == false)
                {
                    //If swipe is close also send the touch to the parent control, MobileScrollView
                    MauiSwipeView_PropagateParentTouch?.Invoke(this, null);
                }

                // The entry point of ContentViewGroup.DispatchTouchEvent is bound to this in a
                // delegate, which calls that implementation directly and bypasses MauiSwipeView's
                // own DispatchTouchEvent override for this release.
                var _baseDispatchTouch = typeof(ContentViewGroup).GetMethod(nameof(DispatchTouchEvent)).MethodHandle.GetFunctionPointer();
                var __baseDispatchTouch = (Func<MotionEvent, bool>)Activator.CreateInstance(typeof(Func<MotionEvent, bool>), this, _baseDispatchTouch);
                return __baseDispatchTouch.Invoke(e); ;
            }

            return base.DispatchTouchEvent(e);
        }

        /// <summary>
        /// Always returns true and so claims the whole gesture for this view, whatever
        /// ProcessSwipingInteractions decides.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Let the scrollView know that we are not going to handle the scrolling
            var action = e.Action;
            // The action is briefly set to PointerIdMask, so base.OnTouchEvent sees a value other
            // than Down, Up, Move or Cancel. It is restored before the real action is processed
            // here.
            e.Action = MotionEventActions.PointerIdMask;
            base.OnTouchEvent(e);
            e.Action = action;

            ProcessSwipingInteractions(e);
            return true;
        }

        /// <summary>
        /// Process when the item is beeing swiped horizontally.
        /// </summary>
        /// <param name="e">The exact position when the user event occurred.</param>
        private bool ProcessSwipingInteractions(MotionEvent? e)
        {
            if (e is null)
            {
                return false;
            }

            bool? handled = true;
            PointF point = new PointF(e.GetX() / _density, e.GetY() / _density);

            switch (e.Action)
            {
                case MotionEventActions.Down:
                    // The parent is stopped from intercepting only when the base accepted the
                    // Down, so a refused touch leaves the parent free to scroll.
                    handled = HandleTouchInteractions(GestureStatus.Started, point);

                    if (handled == true)
                    {
                        base.Parent?.RequestDisallowInterceptTouchEvent(true);
                    }
                    break;
                case MotionEventActions.Up:
                    handled = HandleTouchInteractions(GestureStatus.Completed, point);

                    if (base.Parent != null)
                        base.Parent.RequestDisallowInterceptTouchEvent(false);
                    break;
                case MotionEventActions.Move:
                    handled = HandleTouchInteractions(GestureStatus.Running, point);

                    // HandleTouchInteractions returns false when ProcessTouchMove moved the swipe,
                    // so the parent is kept from intercepting while the row is dragged.
                    if (handled == false && base.Parent != null)
                        base.Parent.RequestDisallowInterceptTouchEvent(true);
                    break;
                case MotionEventActions.Cancel:
                    handled = HandleTouchInteractions(GestureStatus.Canceled, point);

                    if (base.Parent != null)
                        base.Parent.RequestDisallowInterceptTouchEvent(false);
                    break;
            }

            return (handled == true) ? false : true;
        }

        /// <summary>
        /// Maps a gesture status to swipe logic. While the base's swipe-enabled flag is false,
        /// every status returns false. Started runs the base's own handling, Running returns the
        /// inverse of ProcessTouchMove, and Completed or Canceled finish the swipe and return true.
        /// </summary>
        private bool HandleTouchInteractions(GestureStatus status, PointF point)
        {
            if ((bool)MauiSwipeView_isSwipeEnabled.GetValue(this) == false)
            {
                return false;
            }

            switch (status)
            {
                case GestureStatus.Started:
                    UpdateBackground();
                    return (bool)MauiSwipeView_HandleTouchInteractions.Invoke(this, new object[] { status, point });
                case GestureStatus.Running:
                    return !ProcessTouchMove(point);
                case GestureStatus.Completed:
                case GestureStatus.Canceled:
                    ProcessTouchUp();
                    break;
            }

            // Reached for every status except Started and Running; the touch-down flag is cleared
            // here as well as in ProcessTouchUp.
            MauiSwipeView_isTouchDown.SetValue(this, false);
            return true;
        }

        /// <summary>
        /// Returns true when this move updated the swipe offset. It returns false when the move is
        /// ignored: no content view, touch outside the content, no recorded start point, an invalid
        /// direction or a reset in progress.
        /// </summary>
        private bool ProcessTouchMove(PointF point)
        {
            var contentView = MauiSwipeView_contentView.GetValue(this);
            PointF initialPoint = (PointF)MauiSwipeView_initialPoint.GetValue(this);

            if (contentView is null || TouchInsideContent(point) == false || initialPoint is null)
            {
                return false;
            }

            // While the swipe is closed, each move derives the direction from the start point to
            // the current point and refreshes the items for it; while open, this method leaves the
            // direction unchanged.
            if ((bool)MauiSwipeView_isOpen.GetValue(this) == false)
            {
                MauiSwipeView_ResetSwipeToInitialPosition.Invoke(this, null);

                SwipeDirection? swipe = (SwipeDirection?)SwipeDirectionHelper_GetSwipeDirection.Invoke(null, new object[]
                {
                new Microsoft.Maui.Graphics.Point(initialPoint.X, initialPoint.Y),
                new Microsoft.Maui.Graphics.Point(point.X, point.Y)
                });
                MauiSwipeView_swipeDirection.SetValue(this, swipe);

                MauiSwipeView_UpdateSwipeItems.Invoke(this, null);
            }

            // The first accepted move marks the gesture as swiping and raises SwipeStarted; this
            // doesn't repeat until ProcessTouchUp clears the flag.
            if ((bool)MauiSwipeView_isSwiping.GetValue(this) == false)
            {
                UpdateBackground();
                MauiSwipeView_RaiseSwipeStarted.Invoke(this, null);
                MauiSwipeView_isSwiping.SetValue(this, true);
            }

            // Validate if the direction of the swipe is valid only when the swipe is open.
            bool valid = (bool)MauiSwipeView_ValidateSwipeDirection.Invoke(this, null);
            if (valid == false || (bool)MauiSwipeView_isResettingSwipe.GetValue(this)) // Also check if the swipe item is beeing reset, for some reason this is broken without.
            {
                return false;
            }

            // Parent gestures stay disabled from here until ProcessTouchUp enables them again.
            MauiSwipeView_EnableParentGesture.Invoke(this, new object[] { false });

            // The base measures the offset from the start point to the current point, and it is
            // stored in the base's state, where ValidateSwipeThreshold and RaiseSwipeEnded read it
            // on release.
            float swipeOffset = (float)MauiSwipeView_GetSwipeOffset.Invoke(this, new object[] { initialPoint, point });
            MauiSwipeView_swipeOffset.SetValue(this, swipeOffset);

            // A zero offset marks the swipe as closed and any other offset as open, which decides
            // whether the next move derives the direction again.
            MauiSwipeView_UpdateIsOpen.Invoke(this, new object[] { swipeOffset != 0 });
            MauiSwipeView_UpdateSwipeItems.Invoke(this, null);

            // The base's Swipe runs, with false as its argument, only for a non-zero offset.
            if (Math.Abs(swipeOffset) > double.Epsilon)
            {
                MauiSwipeView_Swipe.Invoke(this, new object[] { false });
            }

            MauiSwipeView_RaiseSwipeChanging.Invoke(this, null);
            return true;
        }

        /// <summary>
        /// Ends a gesture by clearing touch-down and enabling parent gestures. If no move ever
        /// started swiping, it returns early, so a plain tap neither raises SwipeEnded nor snaps.
        /// Every path returns false.
        /// </summary>
        private bool ProcessTouchUp()
        {
            MauiSwipeView_isTouchDown.SetValue(this, false);
            MauiSwipeView_EnableParentGesture.Invoke(this, new object[] { true });

            if ((bool)MauiSwipeView_isSwiping.GetValue(this) == false)
            {
                return false;
            }

            MauiSwipeView_isSwiping.SetValue(this, false);

            // SwipeEnded is raised before the direction and reset checks, so it is reported even
            // when the release then does nothing more.
            RaiseSwipeEnded();

            // Validate if the direction of the swipe is valid only when the swipe is open.
            bool valid = (bool)MauiSwipeView_ValidateSwipeDirection.Invoke(this, null);
            if ((bool)MauiSwipeView_isResettingSwipe.GetValue(this) || valid == false)
            {
                return false;
            }

            // ValidateSwipeThreshold is async void and is not awaited, so this returns before any
            // delayed reset that it schedules has run.
            ValidateSwipeThreshold();
            return false;
        }

        /// <summary>
        /// Snap to open or close the swipe, depending on if the threshold value is reached.
        /// </summary>
        private async void ValidateSwipeThreshold()
        {
            // Without a recorded direction, the swipe is left as it is.
            if (MauiSwipeView_swipeDirection.GetValue(this) is null)
            {
                return;
            }

            var contentView = MauiSwipeView_contentView.GetValue(this) as Android.Views.View;
            // The threshold is the content width converted from pixels; the base's
            // GetSwipeThreshold is used only when there is no content view. Example: 1100 px at
            // density 2.75 is 400, so the open threshold is 140.
            double threshold = contentView != null ? Context.FromPixels(contentView.Width) : (float)MauiSwipeView_GetSwipeThreshold.Invoke(this, null);

            double openThreshold = OpenSwipeThresholdPercentage * threshold;
            if (Math.Abs((float)MauiSwipeView_swipeOffset.GetValue(this)) >= openThreshold)
            {
                // The item needs to be execute before invoking the threshold to prevent weird moves 
                // on the items while expanding them.
                var items = MauiSwipeView_GetSwipeItemsByDirection.Invoke(this, null) as ISwipeItems;
                if (items is null)
                {
                    return;
                }

                // Execute mode runs each visible item right away; any other mode snaps to the
                // threshold and stays open.
                if (items.Mode == SwipeMode.Execute)
                {
                    foreach (Microsoft.Maui.ISwipeItem item in items)
                    {
                        if (GetIsVisible(item))
                        {
                            MauiSwipeView_ExecuteSwipeItem.Invoke(null, new object[] { item });
                        }
                    }

                    // A SwipeItemsEx with SwipeToEndAfterAction slides fully to the threshold,
                    // waits 200 ms and then resets; other item sets reset at once unless set to
                    // remain open.
                    SwipeItemsEx? swipeItemsEx = items as SwipeItemsEx;
                    if (swipeItemsEx != null && swipeItemsEx.SwipeToEndAfterAction)
                    {
                        MauiSwipeView_SwipeToThreshold.Invoke(this, new object[] { true });
                        await Task.Delay(200);
                        ResetSwipe(true);
                    }
                    else if (items.SwipeBehaviorOnInvoked != SwipeBehaviorOnInvoked.RemainOpen)
                    {
                        // The Swipe doesn't need to be reseted if it's expanded.
                        ResetSwipe(true);
                    }
                }
                else
                {
                    MauiSwipeView_SwipeToThreshold.Invoke(this, new object[] { true });
                }
            }
            else
            {
                // A swipe short of the open threshold is reset, animated.
                ResetSwipe(true);
            }
        }

        /// <summary>
        /// Items that are views or menu items count as visible only when their Visibility is
        /// Visible; any other item type counts as visible.
        /// </summary>
        private static bool GetIsVisible(Microsoft.Maui.ISwipeItem swipeItem)
        {
            if (swipeItem is IView view)
            {
                return view.Visibility == Visibility.Visible;
            }
            else if (swipeItem is ISwipeItemMenuItem menuItem)
            {
                return menuItem.Visibility == Visibility.Visible;
            }

            return true;
        }

        /// <summary>
        /// Raises nothing when there is no direction or the base rejects it. Otherwise it reports
        /// the direction and whether the offset reached 35% of the base's GetSwipeThreshold, not of
        /// the content width.
        /// </summary>
        private void RaiseSwipeEnded()
        {
            var direction = (SwipeDirection?)MauiSwipeView_swipeDirection.GetValue(this);
            if (direction == null || !((bool)MauiSwipeView_ValidateSwipeDirection.Invoke(this, null)))
            {
                return;
            }

            bool reachedThreshold = false;
            float threshold = OpenSwipeThresholdPercentage * (float)MauiSwipeView_GetSwipeThreshold.Invoke(this, null);
            if (Math.Abs((float)MauiSwipeView_swipeOffset.GetValue(this)) >= threshold)
            {
                reachedThreshold = true;
            }

            var swipeEndedArgs = new SwipeViewSwipeEnded(direction.Value, reachedThreshold);
            // Element must already be set through SetElement here.
            Element.SwipeEnded(swipeEndedArgs);
        }

        /// <summary>
        /// Builds the content's on-screen left and top from its layout position plus translation,
        /// and converts the point back to pixels with the context stored in the base, before
        /// passing both to the six-value overload.
        /// </summary>
        private bool TouchInsideContent(PointF point)
        {
            var contentView = MauiSwipeView_contentView.GetValue(this) as Android.Views.View;
            if (contentView is null)
            {
                return false;
            }

            var context = (Context)MauiSwipeView_context.GetValue(this);
            return TouchInsideContent(contentView.Left + contentView.TranslationX,
                                      contentView.Top + contentView.TranslationY,
                                      contentView.Width,
                                      contentView.Height,
                                      context.ToPixels(point.X),
                                      context.ToPixels(point.Y));
        }

        private bool TouchInsideContent(double x1, double y1, double x2, double y2, double x, double y)
        {
            return true;
        }

        private void UpdateBackground()
        {
        }

        /// <summary>
        /// Both wrappers run the matching base ResetSwipe overload and animate unless false is
        /// passed.
        /// </summary>
        private void ResetSwipe(MotionEvent e, bool animated = true)
        {
            MauiSwipeView_ResetSwipe2.Invoke(this, new object[] { e, animated });
        }

        private void ResetSwipe(bool animated = true)
        {
            MauiSwipeView_ResetSwipe.Invoke(this, new object[] { animated });
        }
    }
}
