/*
 * Swipe view that can keep one touch release from turning into an item click. A Down clears
 * IgnoreTouchUpEvent; an Up while it is set still goes through normal dispatch, but with
 * CustomTemplatedItemViewHolder.AllowViewHolderClick switched off, which is then switched back on
 * with the flag cleared.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using RenriVel.Mobile.Droid.Handlers.CollectionView;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace RenriVel.Mobile.Droid.Handlers.SwipeView
{
    public class MessageMauiSwipeViewEx : MauiSwipeViewEx
    {
        /// <summary>
        /// Set from outside; cleared on every Down and after the Up it suppressed.
        /// </summary>
        public bool IgnoreTouchUpEvent { get; set; }

        public MessageMauiSwipeViewEx(Context context) : base(context) { }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                IgnoreTouchUpEvent = false;
            }
            else if (e.Action == MotionEventActions.Up && IgnoreTouchUpEvent == true)
            {
                CustomTemplatedItemViewHolder.AllowViewHolderClick = false;
                base.DispatchTouchEvent(e);
                CustomTemplatedItemViewHolder.AllowViewHolderClick = true;
                IgnoreTouchUpEvent = false;
                return true;
            }


            return base.DispatchTouchEvent(e);
        }
    }
}
