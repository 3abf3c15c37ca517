/*
 * Android navigation handler for ExtendedNavigationPage. Once the native view is attached to a
 * window, it uses reflection to reach the handler's non-public StackNavigationManager and that
 * manager's toolbar element, and caches the toolbar. It then routes the page's modal-pop requests
 * and the ToolbarHandlerEx back click to its own methods. Back clicks dismiss the modal when the
 * single root page is flagged with HasModalClose, and otherwise pop one page. DisconnectHandler
 * clears the cached toolbar and removes the page and attach subscriptions.
 */
using System;
using System.Linq;
using System.Reflection;

using Android.Views;

using Google.Android.Material.AppBar;

using RenriVel.Mobile.UI.Navigation;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace RenriVel.Mobile.Droid.Handlers;

public class ExtendedNavigationPageHandler : NavigationViewHandler
{
    private IToolbar? currentToolbar;

    protected override void ConnectHandler(Android.Views.View platformView)
    {
        base.ConnectHandler(platformView);

        platformView.ViewAttachedToWindow += OnViewAttachedToWindow;
    }

    private void OnViewAttachedToWindow(object? sender, Android.Views.View.ViewAttachedToWindowEventArgs e)
    {
        // Both properties are non-public, so they are read through reflection. If a property is
        // not found, the null-conditional call and the as-casts leave the result null instead of
        // throwing.
        StackNavigationManager? stackNavigationManager
            = typeof(NavigationViewHandler)
                .GetProperty("StackNavigationManager", BindingFlags.Instance | BindingFlags.NonPublic)
                ?.GetValue(this) as StackNavigationManager;

        IToolbarElement? toolbarElement
            = typeof(StackNavigationManager)
                .GetProperty("ToolbarElement", BindingFlags.Instance | BindingFlags.NonPublic)
                ?.GetValue(stackNavigationManager) as IToolbarElement;

        // The toolbar is cached here because PopModalPage and the page setup below both read it
        // later.
        currentToolbar = toolbarElement?.Toolbar;

        if (VirtualView is ExtendedNavigationPage page)
        {
            page.PopModalRequested += PopModalPage;

            ToolbarHandlerEx? toolbarHandler = (currentToolbar?.Handler as ToolbarHandlerEx);

            if (toolbarHandler?.PlatformView is { } toolbar)
            {
                // ContentInsetLeft is a pixel value, so it is converted with FromPixels before the
                // page receives it as its left padding.
                page.ToolbarLeftPadding = base.Context!.FromPixels((double)toolbar.ContentInsetLeft);
            }
        }

        if (currentToolbar?.Handler is ToolbarHandlerEx toolbarHandlerEx)
            toolbarHandlerEx.BackClick += ToolbarHandler_BackClick;
    }

    protected override void DisconnectHandler(Android.Views.View platformView)
    {
        currentToolbar = null;

        if (VirtualView is ExtendedNavigationPage page)
        {
            page.PopModalRequested -= PopModalPage;
        }

        platformView.ViewAttachedToWindow -= OnViewAttachedToWindow;

        base.DisconnectHandler(platformView);
    }

    private bool PopModalPage()
    {
        if (VirtualView is not ExtendedNavigationPage page)
        {
            return false;
        }

        ToolbarHandlerEx? toolbarHandler = (currentToolbar?.Handler as ToolbarHandlerEx);

        if (toolbarHandler?.PlatformView is { } toolbar)
        {
            // Detaches the native navigation click listener before the modal pop starts.
            toolbar.SetNavigationOnClickListener(null!);
        }

        // Fire-and-forget: true is returned right away, without waiting for the modal pop to
        // finish.
        _ = page.Navigation.TryPopModalAsync();

        return true;
    }

    private async void ToolbarHandler_BackClick(object? sender, EventArgs e)
    {
        // This case needs exactly one page on the stack, with HasModalClose set on that root page.
        // A back click then closes the modal that hosts the whole navigation page instead of
        // popping.
        if (VirtualView is Microsoft.Maui.Controls.INavigationPageController
            && (VirtualView as INavigationPageController)!.StackDepth == 1
            && ExtendedNavigationPage.GetHasModalClose((VirtualView as INavigationPageController)!.Pages.First()))
        {
            PopModalPage();

            return;
        }

        _ = await (VirtualView as ExtendedNavigationPage)!.Navigation.PopAsync();
    }
}
