/*
 * Android content view handler for the contact bubble that makes its platform view focusable so it
 * can take keyboard input. Gaining focus asks the input method manager to show the soft keyboard,
 * and losing focus sets the window's soft input mode from a stored field. A delete key press
 * becomes a backspace call on the cross-platform view and is consumed.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using RenriVel.Mobile.UI.Views;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace RenriVel.Mobile.Droid.Handlers
{
    public class ContactBubbleViewHandler : ContentViewHandler
    {
        protected override ContentViewGroup CreatePlatformView()
        {
            return new ContactBubblePlatformView(Context!)
            {
                CrossPlatformLayout = VirtualView
            }.Assign(v =>
            {
                // Clipping is turned off so child content may draw beyond the group's bounds.
                v.SetClipChildren(false);
            });
        }

        class ContactBubblePlatformView : ContentViewGroup
        {
            SoftInput _startingInputMode;

            public ContactBubblePlatformView(Context context) : base(context)
            {
                // Both flags are set so the view can take focus from a touch, and then receive key
                // events.
                Focusable = true;
                FocusableInTouchMode = true;

            }
            protected override void OnFocusChanged(bool gainFocus, [Android.Runtime.GeneratedEnum] FocusSearchDirection direction, Android.Graphics.Rect? previouslyFocusedRect)
            {
                base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                var window = Context.GetActivity()!.Window;
                if (gainFocus)
                {
                    var imm = Android.App.Application.Context.GetSystemService(Context.InputMethodService) as InputMethodManager;
                    imm.ShowSoftInput(this, ShowFlags.Forced);
                    imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
                }
                else
                {
                    window.SetSoftInputMode(_startingInputMode);
                }
            }
            public override bool DispatchKeyEvent(KeyEvent? e)
            {
                if (e!.Action == KeyEventActions.Down && e.KeyCode == Keycode.Del)
                {
                    if (CrossPlatformLayout is ContactBubbleView cbv)
                    {
                        cbv.OnBackspacePressed();
                    }
                    // True is returned for every delete key-down, even when the layout is not a
                    // ContactBubbleView, so the base dispatcher never sees it; key-ups and other
                    // keys go to the base.
                    return true;
                }
                return base.DispatchKeyEvent(e);
            }
        }
    }
}
