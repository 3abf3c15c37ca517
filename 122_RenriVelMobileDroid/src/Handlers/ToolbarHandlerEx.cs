/*
 * Customizes the Android toolbar for MAUI pages by replacing the shared ToolbarHandler mappings
 * for toolbar items, back-button visibility and back-button title. Only instances of this handler
 * act on those mappings. Menu building goes through internal MAUI ToolbarExtensions methods
 * reached by reflection. This handler's own property-changed and icon callbacks, and its two lists
 * of current items, are passed into each call, so the lists persist between calls. The navigation
 * icon is chosen from the navigation stack depth: a cached, tinted close or back drawable, or
 * otherwise MAUI's default handling. The platform toolbar reroutes MAUI's back-click listener to
 * raise BackClick, and popup menus are dismissed when the main activity receives a non-main
 * intent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;

using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;

using Google.Android.Material.AppBar;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

using RenriVel.Mobile.Droid;
using RenriVel.Mobile.UI;
using RenriVel.Mobile.UI.Navigation;
using RenriVel.Mobile.UI.Views;
using Android.Runtime;

using Toolbar = Microsoft.Maui.Controls.Toolbar;

namespace RenriVel.Mobile.Droid.Handlers
{
    internal class ToolbarHandlerEx : ToolbarHandler
    {
        /// <summary>
        /// Raised by the platform toolbar's navigation button, in place of MAUI's own back-click
        /// listener.
        /// </summary>
        public event EventHandler BackClick;

        /// <summary>
        /// Resolved once, by name, from the MAUI Controls assembly, because ToolbarExtensions and
        /// these two members are not reachable through a public API. The strings must match the
        /// library's names.
        /// </summary>
        static Type extensionsType = typeof(Microsoft.Maui.Controls.Platform.ViewExtensions).Assembly.GetType("Microsoft.Maui.Controls.Platform.ToolbarExtensions");
        static MethodInfo updateMenuItemsMethod = extensionsType.GetMethod("UpdateMenuItems", BindingFlags.Static | BindingFlags.Public);
        static MethodInfo toolbarItemPropertyChangedMethod = extensionsType.GetMethod("OnToolbarItemPropertyChanged", BindingFlags.Static | BindingFlags.Public);

        private Microsoft.Maui.Graphics.Color? _backButtonTintColor;
        private Drawable? _backButtonDrawable;

        private Microsoft.Maui.Graphics.Color? _closeButtonTintColor;
        private Drawable? _closeButtonDrawable;

        /// <summary>
        /// Runs once, on first use of this type. From then on, the replaced keys on the shared
        /// ToolbarHandler.Mapper call only these methods. As a result, a plain ToolbarHandler no
        /// longer updates its items or back button, because the `as` casts below yield null.
        /// </summary>
        static ToolbarHandlerEx()
        {
            ToolbarHandler.Mapper.ReplaceMapping<Toolbar, IToolbarHandler>("ToolbarItems", MapToolbarItems);
            // Both visibility and title changes go through the same recomputation of the
            // navigation icon.
            ToolbarHandler.Mapper.ReplaceMapping<Toolbar, IToolbarHandler>("BackButtonVisible", MapBackButton);
            ToolbarHandler.Mapper.ReplaceMapping<Toolbar, IToolbarHandler>("BackButtonTitle", MapBackButton);
        }

        public static void MapToolbarItems(IToolbarHandler arg1, Toolbar arg2)
        {
            (arg1 as ToolbarHandlerEx)?.UpdateMenu(arg2);
        }

        public static void MapToolbarItems(ToolbarHandler arg1, Toolbar arg2)
        {
            // The cast makes the call bind to the interface overload. Without it, overload
            // resolution would pick this more specific method again and recurse.
            MapToolbarItems((IToolbarHandler)arg1, arg2);
        }

        public static void MapBackButton(IToolbarHandler arg1, Toolbar arg2)
        {
            (arg1 as ToolbarHandlerEx)?.UpdateBackButton(arg2);
        }

        /// <summary>
        /// These lists are filled and read by the reflected ToolbarExtensions calls.
        /// DisconnectHandler walks _currentToolbarItems to detach the property-changed handler
        /// those calls attached.
        /// </summary>
        private List<Android.Views.IMenuItem> _currentMenuItems = new List<Android.Views.IMenuItem>();
        private List<ToolbarItem> _currentToolbarItems = new List<ToolbarItem>();



        protected override MaterialToolbar CreatePlatformElement()
        {
            var context = MauiContext?.Context
                ?? throw new InvalidOperationException("Context cannot be null");

            // Uses the subclass so that navigation clicks can be redirected to BackClick.
            MaterialToolbarEx toolbar = new(context, this);

            AppBarLayout.LayoutParams layoutParams =
                new(ViewGroup.LayoutParams.MatchParent,
                    context.GetActionBarHeight());

            // Zero flags keep the toolbar fixed instead of scrolling with AppBarLayout content.
            layoutParams.ScrollFlags = 0;

            toolbar.LayoutParameters = layoutParams;
            return toolbar;
        }

        protected override void ConnectHandler(MaterialToolbar platformView)
        {
            base.ConnectHandler(platformView);

            // Subscribes only when the latest activity is MainActivity. In that case, an incoming
            // intent can close open popup menus.
            if (LatestActivityLifecycleCallbacks.LatestActivity is MainActivity activity)
                activity.IntentListener.Accepted += NewIntentAccepted;
        }

        protected override void DisconnectHandler(MaterialToolbar platformView)
        {
            if (LatestActivityLifecycleCallbacks.LatestActivity is MainActivity activity)
                activity.IntentListener.Accepted -= NewIntentAccepted;

            foreach (var item in _currentToolbarItems)
                item.PropertyChanged -= OnToolbarItemPropertyChanged;

            base.DisconnectHandler(platformView);
        }

        /// <summary>
        /// The sender is expected to be the Intent. A null sender, or any action other than
        /// ActionMain, dismisses the toolbar's popup menus.
        /// </summary>
        private void NewIntentAccepted(object sender, EventArgs a)
        {
            var intent = sender as Android.Content.Intent;

            if (intent is null || intent.Action != Android.Content.Intent.ActionMain)
                PlatformView?.DismissPopupMenus();
        }

        /// <summary>
        /// Chooses the navigation icon. When the parent page is MainPage, its NavigationPage stack
        /// is inspected; otherwise the parent itself must be a navigation controller. For example,
        /// a depth of 1 with a modal-close root gives Close, a depth of 2 gives Back, and a depth
        /// of 3 or no controller gives Undefined.
        /// </summary>
        private void UpdateBackButton(Toolbar toolbar)
        {
            if (toolbar.Parent is Page parentPage)
            {
                ButtonStyle buttonStyle = ButtonStyle.Undefined;

                var page = parentPage as UI.Pages.MainPage;
                var navigation = (page is not null ? (object)page.NavigationPage : parentPage) as INavigationPageController;

                if (navigation is not null)
                {
                    if (navigation.StackDepth == 1 && ExtendedNavigationPage.GetHasModalClose(navigation.Pages.First()))
                        buttonStyle = ButtonStyle.Close;
                    
                    else if (navigation.StackDepth == 2)                    
                        buttonStyle = ButtonStyle.Back;                    
                    else
                        buttonStyle = ButtonStyle.Undefined;
                }

                // Used both to tint the cached drawables and to detect when a cached drawable is
                // stale.
                var iconColor = parentPage.GetIconColorForPage();

                if (buttonStyle == ButtonStyle.Close)
                {
                    // The drawable is reloaded only when none is cached or the page's icon color
                    // differs from the tint last applied. Before reloading, the old drawable is
                    // disposed.
                    if (_closeButtonDrawable is null ||
                        _closeButtonTintColor != iconColor)
                    {
                        _closeButtonDrawable?.Dispose();
                        _closeButtonDrawable = ContextCompat.GetDrawable(MauiContext!.Context, Resource.Drawable.abc_ic_clear_material)!;
                        
                        if (iconColor is not null)
                        {
                            DrawableCompat.SetTint(_closeButtonDrawable, iconColor.ToPlatform());
                            _closeButtonTintColor = iconColor;
                        }
                    }

                    PlatformView.NavigationIcon = _closeButtonDrawable;

                    // The content description is only set when the parent page itself is a
                    // NavigationPage. For MainPage parents, the previous description is kept.
                    if (parentPage is NavigationPage navigationPage)
                        PlatformView.NavigationContentDescription = ExtendedNavigationPage.GetCloseButtonTitle(navigationPage);                    
                }
                else if (buttonStyle == ButtonStyle.Back)
                {
                    if (_backButtonDrawable is null ||
                        _backButtonTintColor != iconColor)
                    {
                        _backButtonDrawable?.Dispose();
                        _backButtonDrawable = ContextCompat.GetDrawable(MauiContext.Context, Resource.Drawable.abc_ic_ab_back_material)!;
                        
                        if (iconColor is not null)
                        {
                            DrawableCompat.SetTint(_backButtonDrawable, iconColor.ToPlatform());
                            _backButtonTintColor = iconColor;
                        }
                    }

                    PlatformView.NavigationIcon = _backButtonDrawable;
                    PlatformView.NavigationContentDescription = NavigationPage.GetBackButtonTitle(parentPage);
                }
                else if (buttonStyle == ButtonStyle.None)
                {
                    PlatformView.NavigationIcon = null;
                }
                else
                {
                    // Undefined falls back to MAUI's public static Toolbar.MapBackButtonVisible,
                    // found by reflection, which applies the library's default back-button
                    // behaviour.
                    typeof(Toolbar).GetMethod("MapBackButtonVisible", BindingFlags.Public | BindingFlags.Static, [typeof(ToolbarHandler), typeof(Toolbar)])
                        .Invoke(null, [this, VirtualView]);
                }
            }
            else
            {
                // Without a parent page there is no stack to navigate, so no icon is shown.
                PlatformView.NavigationIcon = null;
            }
        }

        private void UpdateMenu(Toolbar toolbar)
        {
            if (MauiContext == null)
                throw new ArgumentNullException(nameof(MauiContext));

            if (_currentMenuItems == null)
                return;

            // The theme fixup runs before the menu is rebuilt, so that new items pick up the
            // page's toolbar theme.
            if (toolbar.Parent is Page page)
                ToolbarExtensions.FixupToolbarTheme(page, PlatformView);

            // The array is positional and must match the internal UpdateMenuItems signature.
            // Passing this handler's callbacks means later item changes and icon updates come back
            // to OnToolbarItemPropertyChanged and UpdateMenuItemIcon.
            updateMenuItemsMethod.Invoke(null, [
                PlatformView,
                toolbar.ToolbarItems,
                MauiContext,
                toolbar.BarTextColor,
                new PropertyChangedEventHandler(OnToolbarItemPropertyChanged),
                _currentMenuItems,
                _currentToolbarItems,
                new Action<Context, Android.Views.IMenuItem, ToolbarItem>(UpdateMenuItemIcon)]);
        }

        /// <summary>
        /// Handles a change on a single ToolbarItem by forwarding it to the internal per-item
        /// update. Nothing happens when the virtual toolbar, its items or the sender are missing.
        /// </summary>
        private void OnToolbarItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (VirtualView is Toolbar { ToolbarItems: { } toolbarItems })
            {
                if (sender is ToolbarItem toolbarItem)
                {
                    // The reflected method receives a snapshot list rather than the toolbar's live
                    // collection.
                    var items = new List<ToolbarItem>(toolbarItems);

                    toolbarItemPropertyChangedMethod.Invoke(null, [
                        PlatformView,
                        e,
                        toolbarItem,
                        items,
                        MauiContext,
                        null,
                        new PropertyChangedEventHandler(OnToolbarItemPropertyChanged),
                        _currentMenuItems,
                        _currentToolbarItems,
                        new Action<Context, Android.Views.IMenuItem, ToolbarItem>(UpdateMenuItemIcon)]);
                }
            }
        }

        /// <summary>
        /// Passed as the icon callback to the reflected calls, so each created or changed menu item
        /// goes through here. Visibility is applied first, and only for ToolbarItemWithCheck. Then
        /// the icon is tinted with the parent page's icon color, or with no color when there is no
        /// parent page.
        /// </summary>
        private void UpdateMenuItemIcon(Context context, Android.Views.IMenuItem menuItem, ToolbarItem toolBarItem)
        {
            if (MauiContext == null)
                throw new ArgumentNullException(nameof(MauiContext));

            Microsoft.Maui.Graphics.Color? iconColor = null;

            if (toolBarItem is ToolbarItemWithCheck toolbarItemWithCheck)
            {
                menuItem.SetVisible(toolbarItemWithCheck.IsVisible);
            }

            if (VirtualView is Toolbar toolbar)
            {
                if (toolbar.Parent is Page parentPage)
                    iconColor = parentPage.GetIconColorForPage();
            }

            ToolbarExtensions.UpdateMenuItemIcon(MauiContext, menuItem, toolBarItem, iconColor);
        }

        /// <summary>
        /// Acts as its own navigation click listener, so that back presses can be raised as
        /// BackClick on the owning handler.
        /// </summary>
        private class MaterialToolbarEx : MaterialToolbar, Android.Views.View.IOnClickListener
        {
            private readonly ToolbarHandlerEx handler;

            public MaterialToolbarEx(Context context, ToolbarHandlerEx toolbarHandlerEx) : base(context)
            {
                handler = toolbarHandlerEx;
            }

            public void OnClick(Android.Views.View? v)
            {
                handler.BackClick?.Invoke(handler, EventArgs.Empty);
            }

            /// <summary>
            /// When MAUI installs its listener whose type is named ProcessBackClick, this toolbar
            /// is registered instead. Any other listener, or null, passes through unchanged.
            /// </summary>
            public override void SetNavigationOnClickListener(Android.Views.View.IOnClickListener listener)
            {
                if (listener?.GetType().Name == "ProcessBackClick")
                {
                    base.SetNavigationOnClickListener(this);
                }
                else
                {
                    base.SetNavigationOnClickListener(listener);
                }
            }

            public override bool OnInterceptTouchEvent(MotionEvent ev)
            {
                // On every intercepted touch, ancestors are asked not to intercept, so gestures
                // that start on the toolbar stay with it. The base result is still returned.
                Parent?.RequestDisallowInterceptTouchEvent(true);
                return base.OnInterceptTouchEvent(ev);
            }
        }

        /// <summary>
        /// Selects which navigation icon UpdateBackButton applies. Undefined defers to MAUI's
        /// default mapping.
        /// </summary>
        public enum ButtonStyle
        {
            Back,
            Close,
            None,
            Undefined
        }
    }
}
