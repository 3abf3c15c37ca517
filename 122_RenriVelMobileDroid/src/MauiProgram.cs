/*
 * Builds the MAUI application for Android. It registers App as the application class and adds the
 * Community Toolkit. It plugs Android handlers into cross-platform controls and the app's own
 * views, and maps shared effects to their Android implementations. Logging is then configured and
 * the builder is built. Every registration has to be made on the builder before Build is called,
 * because the resulting MauiApp is fixed.
 */
using CommunityToolkit.Maui;
using RenriVel.Mobile.Droid.Effects;
using RenriVel.Mobile.Droid.Handlers;
using RenriVel.Mobile.Droid.Handlers.CarouselView;
using RenriVel.Mobile.Droid.Handlers.SwipeView;
using RenriVel.Mobile.UI.Effects;
using RenriVel.Mobile.UI.Navigation;
using RenriVel.Mobile.UI.Pages;
using RenriVel.Mobile.UI.Views;
using RenriVel.Mobile.UI.Views.CarouselDetailView;
using RenriVel.Mobile.UI.Web;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;

namespace RenriVel.Mobile.Droid;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        MauiAppBuilder builder = MauiApp.CreateBuilder()
                                         .UseMauiApp<App>()
                                         .UseMauiCommunityToolkit()
                                         .ConfigureMauiHandlers((IMauiHandlersCollection h) =>
                                         {
                                             // The standard controls handlers are added first.
                                             // Several calls below register custom handlers for
                                             // built-in types this call already covers, such as
                                             // Page, Toolbar, Image, Button, SearchBar,
                                             // ProgressBar and ScrollView.
                                             h.AddMauiControlsHandlers();

                                             h.AddHandler<MailsPage.ThirdLine, MailsThirdLineHandler>();
                                             h.AddHandler<WebViewEx, CustomWebViewHandler>();
                                             // Registered for the Page base type, so this handler
                                             // is used for pages generally, not for one page
                                             // class.
                                             h.AddHandler<Page, PageHandlerEx>();
                                             h.AddHandler<PlainEntry, PlainEntryHandler>();
                                             h.AddHandler<PlatformToolbar, PlatformToolbarHandler>();
                                             h.AddHandler<ExtendedNavigationPage, ExtendedNavigationPageHandler>();
                                             h.AddHandler<Toolbar, ToolbarHandlerEx>();
                                             h.AddHandler<CollectionViewEx, CollectionViewHandlerEx>();
                                             h.AddHandler<MessageSwipeView, MessageSwipeViewHandler>();
                                             h.AddHandler<EditorEx, EditorExHandler>();
                                             h.AddHandler<ContactBubbleView, ContactBubbleViewHandler>();
                                             h.AddHandler<ItemAvatarView, ItemAvatarViewHandler>();
                                             h.AddHandler<MailProgressBar, MailProgressBarHandler>();
                                             h.AddHandler<ProgressBar, ProgressBarExHandler>();
                                             h.AddHandler<CarouselViewWithMailDetail, CarouselViewWithMailDetailHandler>();
                                             h.AddHandler<CarouselViewEx, CarouselViewExHandler>();
                                             h.AddHandler<AccountSelector, AccountSelectorRenderer>();
                                             h.AddHandler<CustomFlyoutPage, CustomFlyoutPageHandler>();
                                             h.AddHandler<QRScannerView, QRScannerViewHandler>();
                                             // Registered against the IContentView interface
                                             // rather than a concrete class.
                                             h.AddHandler<IContentView, ContentViewHandlerEx>();
                                             h.AddHandler<Microsoft.Maui.Controls.Image, ImageHandlerEx>();
                                             h.AddHandler<Button, NoShadowButtonHandler>();
                                             h.AddHandler<SelectableLabel, SelectableLabelHandler>();
                                             h.AddHandler<SearchBar, SearchBarHandlerEx>();
                                             h.AddHandler<ScrollView, ScrollViewHandlerEx>();
                                         })
                                         .ConfigureEffects(static c =>
                                         {
                                             c.Add<UI.Effects.PopupEffect, Effects.PopupEffect>();
                                             c.Add<RenriVelTouchEffect, PlatformTouchEffect>();
                                             c.Add<UI.Effects.TintImageEffect, Effects.TintImageEffect>();
                                             c.Add<UI.Effects.TooltipEffect, Effects.TooltipEffect>();
                                         });

        // Logging is configured on the builder after handlers and effects and before Build, so it
        // is part of the built app.
        builder.ConfigureMauiLogging();

        return builder.Build();
    }
}
