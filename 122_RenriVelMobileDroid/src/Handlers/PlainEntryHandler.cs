/*
 * Provides an Android entry handler whose native view is an AppCompatEditText subclass that
 * reports selection changes and backspace presses on empty text. CreatePlatformView builds that
 * subclass, SetVirtualView subscribes to its two events once, and DisconnectHandler unsubscribes
 * and clears the flag. Selection changes are copied into the virtual view's CursorPosition and
 * SelectionLength, and an empty-text backspace is forwarded to PlainEntry.OnBackspacePressed. The
 * file also contains a toolbar menu click listener. It activates the item and, for a
 * ToolbarItemWithCheck with a submenu generator, shows a popup anchored below the clicked item's
 * view.
 */
using System;
using Android.Content;
using Android.Views.InputMethods;
using AndroidX.AppCompat.Widget;
using Microsoft.Maui.Handlers;
using RenriVel.Mobile.UI.Views;
using Microsoft.Maui.Platform;
using Android.Views;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using AndroidX.AppCompat.App;
using AndroidX.Core.View;
using Color = Android.Graphics.Color;
using Google.Android.Material.AppBar;
using Android.Webkit;
using AndroidX.Core.Content.Res;
using AndroidX.Core.Content;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;

namespace RenriVel.Mobile.Droid.Handlers
{
    /// <summary>
    /// Represents a custom entry handler.
    /// </summary>
    public class PlainEntryHandler : EntryHandler
    {
        /// <summary>
        /// Records whether the subclass events are currently subscribed. SetVirtualView can run
        /// more than once, and without this flag each extra run would add a duplicate subscription
        /// and forward every event again.
        /// </summary>
        private bool _set;

        /// <summary>
        /// Represents a subclassed edit text.
        /// </summary>
        private class EditTextSubclassed : AppCompatEditText
        {
            /// <summary>
            /// Event for when the selection has changed.
            /// </summary>
            public event EventHandler SelectionChanged;

            /// <summary>
            /// Event for when the backspace key is pressed.
            /// </summary>
            public event EventHandler BackspacePressed;

            /// <summary>
            /// Initializes a new instance of the <see cref="EditTextSubclassed"/> class.
            /// </summary>
            /// <param name="context">The Android context</param>
            public EditTextSubclassed(Context context) : base(context)
            {
            }

            /// <inheritdoc />
            protected override void OnSelectionChanged(int selStart, int selEnd)
            {
                // The base call runs first so the native selection is already updated when
                // listeners read SelectionStart and SelectionEnd.
                base.OnSelectionChanged(selStart, selEnd);
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }

            /// <inheritdoc />
            public override bool DispatchKeyEvent(KeyEvent e)
            {
                // Only a key-down of Delete while the text is null or empty fires the event.
                // Held-key repeats deliver further Down events and fire it again. The event is
                // always passed on to the base afterwards, so normal key handling still happens.
                if (e.Action == KeyEventActions.Down &&
                    e.KeyCode == Keycode.Del &&
                    string.IsNullOrEmpty(Text))
                {
                    BackspacePressed?.Invoke(this, EventArgs.Empty);
                }

                return base.DispatchKeyEvent(e);
            }
        }

        /// <inheritdoc cref="EntryHandler.SetVirtualView(IView)"/>
        public override void SetVirtualView(IView view)
        {
            base.SetVirtualView(view);

            // The flag is set below even when the platform view is not the subclass, so a later
            // call does not try again.
            if (!_set && PlatformView is EditTextSubclassed et)
            {
                et.SelectionChanged += OnSelectionChanged;
                et.BackspacePressed += OnBackspacePressed;
            }

            _set = true;
        }

        private void OnBackspacePressed(object sender, EventArgs e)
        {
            // Only PlainEntry virtual views receive the backspace notification; other entries
            // ignore it.
            if (VirtualView is PlainEntry le)
            {
                le.OnBackspacePressed();
            }
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            int selectionStart = PlatformView.SelectionStart;
            // The value is clamped to zero when the end precedes the start. For example, start 5
            // and end 3 gives Max(0, -2) = 0.
            int selectionLength = Math.Max(0, PlatformView.SelectionEnd - PlatformView.SelectionStart);

            // The property is written only when the value differs, so no change is raised when the
            // virtual view already matches the native selection.
            if (VirtualView.CursorPosition != selectionStart)
            {
                VirtualView.CursorPosition = selectionStart;
            }
            if (VirtualView.SelectionLength != selectionLength)
            {
                VirtualView.SelectionLength = selectionLength;
            }
        }

        /// <inheritdoc />
        protected override AppCompatEditText CreatePlatformView()
        {
            var editText = new EditTextSubclassed(Context);

            // The autofill API exists from Android API 26. Setting it to No keeps this field out
            // of autofill.
            if (OperatingSystem.IsAndroidVersionAtLeast(26))
            {
                editText.ImportantForAutofill = ImportantForAutofill.No;
            }

            return editText;
        }

        /// <inheritdoc />
        protected override void ConnectHandler(AppCompatEditText platformView)
        {
            base.ConnectHandler(platformView);

            // Only PlainEntry gets the custom background and zero padding; other entries keep
            // their default look.
            if (VirtualView is PlainEntry)
            {
                platformView.SetBackgroundResource(Resource.Drawable.textbox_material);
                platformView.SetPadding(0, 0, 0, 0);
            }
        }

        /// <inheritdoc />
        protected override void DisconnectHandler(AppCompatEditText platformView)
        {
            base.DisconnectHandler(platformView);

            // Resetting _set after unsubscribing lets a later SetVirtualView subscribe again.
            if (_set && platformView is EditTextSubclassed et)
            {
                et.SelectionChanged -= OnSelectionChanged;
                et.BackspacePressed -= OnBackspacePressed;
            }

            _set = false;
        }
    }

    /// <inheritdoc />
    internal class MenuItemClickListener(ToolbarItem toolbarItem, PlatformToolbarHandler toolbarRenderer) : Java.Lang.Object, global::Android.Views.IMenuItemOnMenuItemClickListener
    {
        private ToolbarItem _toolbarItem = toolbarItem;
        private PlatformToolbarHandler toolbarRenderer = toolbarRenderer;

        /// <summary>
        /// Activate raises the toolbar item's click first. Returning true tells Android that the
        /// click has been consumed.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            ((IMenuItemController)_toolbarItem).Activate();

            if (_toolbarItem is ToolbarItemWithCheck toolbarItemWithCheck && toolbarItemWithCheck.SubmenuGenerator != null)
            {
                // If the generator returns null or an empty list, no popup is shown.
                var submenuItems = toolbarItemWithCheck.SubmenuGenerator.Invoke((ToolbarItem)toolbarItemWithCheck)?.Cast<MenuItem>().ToList();

                if (submenuItems != null && submenuItems.Count > 0)
                {
                    var view = toolbarRenderer._toolbar.FindViewById(item.ItemId);
                    var position = new Microsoft.Maui.Graphics.Point(0, 0);

                    if (view != null)
                    {
                        // The view's left and bottom edges are converted from pixels to
                        // device-independent units, so the popup opens below the item's left edge.
                        // If the view is not found, the position stays at (0, 0).
                        position = new Microsoft.Maui.Graphics.Point(toolbarRenderer.Context.FromPixels(view.Left), toolbarRenderer.Context.FromPixels(view.Bottom));
                    }

                    // GetAwaiter().GetResult() blocks the click callback until the popup task
                    // completes.
                    PopupMenuHelper.ShowPopupMenu(toolbarRenderer.MauiContext, toolbarRenderer._toolbar, _toolbarItem, position, submenuItems).GetAwaiter().GetResult();
                }
            }

            return true;
        }
    }
}
