using System;
using System.Drawing;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Mail;
using RenriVel.Mobile.Droid.Notifications;
using RenriVel.Storage.Application;
using RenriVel.UI.FolderList;
using RenriVel.UI.Folders;
using Application = Android.App.Application;
using Color = Android.Graphics.Color;
using Uri = Android.Net.Uri;

namespace RenriVel.Mobile.Droid.AppWidget
{
    /// <summary>
    /// A broadcast receiver that receives broadcasts from an AppWidget host. The provider
    /// defines the basic functionality of an MailBox widget.
    /// </summary>
    [BroadcastReceiver(Label = "@string/folder_widget_name", Enabled = true,
        Exported = false)]
    [IntentFilter(new[] {AppWidgetManager.ActionAppwidgetUpdate})]
    [MetaData(AppWidgetManager.MetaDataAppwidgetProvider,
        Resource = "@xml/folder_widget_provider")]
    public sealed class FolderAppWidgetProvider : AppWidgetProvider
    {
        public static readonly string JavaTypeName =
            Java.Lang.Class.FromType(typeof(FolderAppWidgetProvider)).Name;

        private static ComponentName? componentName;

        // Rebuilds every placed widget of this provider, then asks all their lists to reload in
        // one call.
        internal static void Initialize(Context context)
        {
            AppWidgetLogger.GetLogger()?.Invoke(
                $"{nameof(FolderAppWidgetProvider)}.{nameof(Initialize)}" +
                $"(App.AccountManager not null: {App.AccountManager is not null})");

            AppWidgetManager? manager = AppWidgetManager.GetInstance(context);
            if (manager is null)
            {
                AppWidgetLogger.GetLogger()?.Invoke(
                    $"{nameof(FolderAppWidgetProvider)}.{nameof(Initialize)}() " +
                    $"AppWidgetManager was null");
                return;
            }

            componentName = new ComponentName(context, JavaTypeName);
            // A null id array means there is nothing to update, so the list refresh is skipped
            // too.
            int[]? ids = manager.GetAppWidgetIds(componentName);
            if (ids is null)
            {
                return;
            }

            foreach (int id in ids)
            {
                UpdateWidget(context, manager, id);
            }

            manager.NotifyAppWidgetViewDataChanged(ids, Resource.Id.ListView);
        }

        public override void OnDeleted(Context? context, int[]? appWidgetIds)
        {
            AppWidgetLogger.GetLogger()?.Invoke(
                $"{nameof(FolderAppWidgetProvider)}.{nameof(OnDeleted)}" +
                $"(appWidgetIds: [{(appWidgetIds is null ? "null" : string.Join(", ", appWidgetIds))}])");

            // Stored preferences are removed for each deleted widget id so a later widget reusing
            // the id starts unset.
            base.OnDeleted(context, appWidgetIds);

            if (appWidgetIds is not null && context is not null)
            {
                foreach (int appWidgetId in appWidgetIds)
                {
                    context.DeleteFolderWidgetPreferences(appWidgetId);
                }
            }
        }

        public override void OnUpdate(Context? context, AppWidgetManager? appWidgetManager,
            int[]? appWidgetIds)
        {
            AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetProvider)}" +
                $".{nameof(OnUpdate)}(context: {(context is null ? "null" : "not null")}, " +
                $"appWidgetManager: {(appWidgetManager is null ? "null" : "not null")}, " +
                $"appWidgetIds: [{(appWidgetIds is null ? "null" : string.Join(", ", appWidgetIds))}], " +
                $"App.Initialized: {App.Initialized.IsCompletedSuccessfully})");

            // Any missing argument skips all updates, but the base handler still runs.
            if (appWidgetIds is not null && context is not null && appWidgetManager is not null)
            {
                foreach (int appWidgetId in appWidgetIds)
                {
                    UpdateWidget(context, appWidgetManager, appWidgetId);
                    // Rebuilding the views alone does not reload the list; this asks the list
                    // service for fresh data.
                    appWidgetManager.NotifyAppWidgetViewDataChanged(appWidgetId, Resource.Id.ListView);
                }
            }

            base.OnUpdate(context, appWidgetManager, appWidgetIds);
        }

        public override void OnAppWidgetOptionsChanged(Context? context, AppWidgetManager? appWidgetManager,
            int appWidgetId, Bundle? newOptions)
        {
            AppWidgetLogger.GetLogger()?.Invoke(
                $"{nameof(FolderAppWidgetProvider)}.{nameof(OnAppWidgetOptionsChanged)}(" +
                $"context: {(context is null ? "null" : "not null")}, " +
                $"appWidgetManager: {(appWidgetManager is null ? "null" : "not null")}, " +
                $"appWidgetId: {appWidgetId}, " +
                $"newOptions: {(newOptions is null ? "null" : "not null")})");

            int minWidth = newOptions?.GetInt(AppWidgetManager.OptionAppwidgetMinWidth) ?? 0;
            // The last width is kept inside the widget's own options, so the list is only
            // refreshed when the minimum width really changed, not on every options broadcast.
            int lastMinWidth = newOptions?.GetInt("last_appWidgetMinWidth") ?? 0;

            base.OnAppWidgetOptionsChanged(context, appWidgetManager, appWidgetId, newOptions);

            // When the options bundle or manager is missing nothing is stored, and the width
            // comparison happens again next time.
            if (lastMinWidth != minWidth && newOptions is not null && appWidgetManager is not null)
            {
                newOptions.PutInt("last_appWidgetMinWidth", minWidth);
                appWidgetManager.UpdateAppWidgetOptions(appWidgetId, newOptions);

                appWidgetManager.NotifyAppWidgetViewDataChanged(
                    appWidgetId, Resource.Id.ListView);
            }
        }

        public static void UpdateWidget(Context context,
            AppWidgetManager appWidgetManager, int id)
        {
            AppWidgetLogger.GetLogger()?.Invoke(
                $"{nameof(FolderAppWidgetProvider)}.{nameof(UpdateWidget)}" +
                $"(id: {id}, App.Initialized: {App.Initialized.IsCompletedSuccessfully})");

            using ISharedPreferences? preferences = context.GetFolderWidgetPreferences(id);
            if (preferences is null)
            {
                AppWidgetLogger.GetLogger()?.Invoke(
                    $"{nameof(FolderAppWidgetProvider)}.{nameof(UpdateWidget)}(id: {id}) " +
                    $"GetFolderWidgetPreferences returned null");
                return;
            }

            Bundle? config = appWidgetManager.GetAppWidgetOptions(id);
            // Without options the width bookkeeping cannot run, so the widget shows the unset
            // layout rather than a half-built view.
            if (config is null)
            {
                AppWidgetLogger.GetLogger()?.Invoke(
                    $"{nameof(FolderAppWidgetProvider)}.{nameof(UpdateWidget)}(id: {id}) " +
                    $"{nameof(config)} is null");

                UpdateWidgetFolderNotFound(context, appWidgetManager, id);
                return;
            }

            int minWidth = config.GetInt(AppWidgetManager.OptionAppwidgetMinWidth);
            // The stored width is read back from the same options bundle; a missing key yields 0,
            // so the first update after placement always counts as a width change.
            int lastMinWidth = config.GetInt("last_appWidgetMinWidth");

            if (lastMinWidth != minWidth)
            {
                AppWidgetLogger.GetLogger()?.Invoke(
                    $"{nameof(FolderAppWidgetProvider)}.{nameof(UpdateWidget)}(id: {id}) " +
                    $"{nameof(lastMinWidth)}({lastMinWidth}) != {nameof(minWidth)}({minWidth})");

                // Recording the current width stops the next update from seeing the same change
                // again; the bundle is written back so the value survives across calls.
                config.PutInt("last_appWidgetMinWidth", minWidth);
                appWidgetManager.UpdateAppWidgetOptions(id, config);
            }

            RemoteViews widgetView = new RemoteViews(context.PackageName, Resource.Layout.WidgetMailbox);

            // A ghost folder is treated the same as no stored folder, so the widget falls back to
            // the "pick a folder" layout instead of showing stale data.
            if (!preferences.TryGetFolder(out Folder? folder) || folder.IsGhost)
            {
                AppWidgetLogger.GetLogger()?.Invoke(
                    $"{nameof(FolderAppWidgetProvider)}.{nameof(UpdateWidget)}(id: {id}) " +
                    $"no folder found in {nameof(preferences)} = {preferences.ToDebugString()}");

                UpdateWidgetFolderNotFound(context, appWidgetManager, id);
                return;
            }

            AppWidgetLogger.GetLogger()?.Invoke(
                $"{nameof(FolderAppWidgetProvider)}.{nameof(UpdateWidget)}(id: {id}) " +
                $"{nameof(folder)} = {folder.DisplayPath}");

            widgetView.SetTextViewText(Resource.Id.Header, folder.DisplayName);

            if (folder.Account.IsSet())
            {
                widgetView.SetTextViewText(Resource.Id.AccountName, folder.Account.Configuration.AccountName);

                string accountImagePath = AccountAvatarCache.GetAccountImagePath(folder.Account.Configuration);
                // These names select a bundled drawable; any other value is taken as a file path
                // and decoded as a bitmap.
                if (accountImagePath.StartsWith("account_avatar_") || accountImagePath == "local_folders" ||
                    accountImagePath == "archive")
                {
                    // Generated character avatar
                    int drawableId = accountImagePath.GetAccountPathDrawableId();
                    widgetView.SetImageViewResource(Resource.Id.AccountImage, drawableId);

                    // Local folder and archive icons are tinted gray; generated account avatars
                    // get a transparent filter, which clears a tint left from an earlier update of
                    // the same view.
                    if (accountImagePath == "local_folders" || accountImagePath == "archive")
                    {
                        widgetView.SetColorFilter(Resource.Id.AccountImage, Color.Gray);
                    }
                    else
                    {
                        widgetView.SetColorFilter(Resource.Id.AccountImage, Color.Transparent);
                    }
                }
                else
                {
                    // External Avatar image
                    using Bitmap? accountImage = BitmapFactory.DecodeFile(accountImagePath);
                    widgetView.SetImageViewBitmap(Resource.Id.AccountImage, accountImage);
                    // The transparent filter clears any gray or category tint set by a previous
                    // update on this view id.
                    widgetView.SetColorFilter(Resource.Id.AccountImage, Color.Transparent);
                }

                widgetView.SetViewVisibility(Resource.Id.AccountNameContainer, ViewStates.Visible);
            }
            else
            {
                // Check for the global folder
                if (!folder.HasPhysicalDataObject)
                {
                    widgetView.SetTextViewText(Resource.Id.AccountName, Resources.UI.Pages.GlobalFolder);

                    if (folder.SpecialType == SpecialFolderType.PhysicalCategoryFolder &&
                        folder.AssociatedCategoryName is not null)
                    {
                        // Custom category
                        if (App.CategoryManager.TryGetCategory(folder.AssociatedCategoryName,
                                out CategoryItem? category))
                        {
                            // For a category folder the header shows the category name, replacing
                            // the folder name set above.
                            widgetView.SetTextViewText(Resource.Id.Header, category.DisplayName);
                            // Categories without a usable color get the plain icon tinted gray,
                            // matching the case where the category is not found.
                            if (category.TryGetDrawingColor(out System.Drawing.Color color))
                            {
                                widgetView.SetImageViewResource(
                                    Resource.Id.AccountImage, Resource.Drawable.CategoryIcon);

                                widgetView.SetColorFilter(Resource.Id.AccountImage, color);
                            }
                            else
                            {
                                widgetView.SetImageViewResource(
                                    Resource.Id.AccountImage,
                                    Resource.Drawable.CategoryIconWithoutMarginAndCircle);

                                widgetView.SetColorFilter(Resource.Id.AccountImage, Color.Gray);
                            }
                        }
                        else
                        {
                            widgetView.SetImageViewResource(
                                Resource.Id.AccountImage, Resource.Drawable.CategoryIcon);

                            widgetView.SetColorFilter(Resource.Id.AccountImage, Color.Gray);
                        }
                    }
                    else
                    {
                        widgetView.SetImageViewResource(
                            Resource.Id.AccountImage, folder.SpecialType.GetSpecialTypeDrawableId());

                        widgetView.SetColorFilter(Resource.Id.AccountImage, Color.Gray);
                    }
                }
                else
                {
                    AppWidgetLogger.GetLogger()?.Invoke(
                        $"{nameof(FolderAppWidgetProvider)}.{nameof(UpdateWidget)}(id: {id}) " +
                        $"{nameof(folder)} is neither account folder nor global folder");

                    widgetView.SetTextViewText(Resource.Id.AccountName, string.Empty);
                    widgetView.SetViewVisibility(Resource.Id.AccountNameContainer, ViewStates.Gone);
                }
            }

            // The count comes from the value last stored in preferences, so a full refresh shows
            // the same count until UpdateWidgetFolderCount stores and pushes a newer one.
            FolderCount nextCount = preferences.GetLastCount();
            SetFolderCount(widgetView, nextCount);

            widgetView.SetTextViewText(Resource.Id.EmptyFolderText, Resources.UI.Pages.ThereAreNoMessages);

            var intent = new Intent(context, typeof(FolderAppWidgetService));
            // Add the app widget ID to the intent extras.
            intent.PutExtra(AppWidgetManager.ExtraAppwidgetId, id);
            // The data URI is built from the intent's own extras so each widget id yields a
            // distinct intent; intents differing only in extras compare equal, and the host would
            // otherwise share one list service binding across widgets.
            intent.SetData(Uri.Parse(intent.ToUri(IntentUriType.Scheme)));

            widgetView.SetRemoteAdapter(Resource.Id.ListView, intent);
            widgetView.SetEmptyView(Resource.Id.ListView, Resource.Id.EmptyFolderText);

            var appIntent = Notifications.MailNotificationsManager.CreateWidgetShowMailItemActionTemplateIntent();
            appIntent.PutExtra(AppWidgetManager.ExtraAppwidgetId, id);
            // Same reason as the list service intent: embedding the widget id in the data keeps
            // each widget's click template a separate PendingIntent instead of one reused with the
            // first widget's extras.
            appIntent.SetData(Uri.Parse(appIntent.ToUri(IntentUriType.Scheme)));

            PendingIntent appPendingIntentTemplate = appIntent.ToPendingIntent();

            // Set the PendingIntent template for the per-item clicks
            widgetView.SetPendingIntentTemplate(Resource.Id.ListView, appPendingIntentTemplate);

            PendingIntent openFolderPendingIntent = PlatformActionHandler
                .CreateOpenFolderIntent(folder)
                .ToPendingIntent();

            // Tapping anywhere outside a list row opens the whole folder.
            widgetView.SetOnClickPendingIntent(Resource.Id.WidgetHome, openFolderPendingIntent);

            // This replaces the entire widget view, so every view set in earlier updates must be
            // set again here.
            appWidgetManager.UpdateAppWidget(id, widgetView);
        }

        // Only the count views are sent and merged into the existing widget, leaving the list
        // adapter and click handlers untouched.
        public static void UpdateWidgetFolderCount(Context context, 
            AppWidgetManager appWidgetManager, int id, FolderCount count)
        {
            RemoteViews widgetView = new RemoteViews(context.PackageName, Resource.Layout.WidgetMailbox);
            SetFolderCount(widgetView, count);

            appWidgetManager.PartiallyUpdateAppWidget(id, widgetView);
        }

        private static void SetFolderCount(RemoteViews widgetView, FolderCount count)
        {
            // With no count value the count view is hidden rather than showing zero or empty text.
            if (count.HasValue)
            {
                widgetView.SetViewVisibility(Resource.Id.FolderCount, ViewStates.Visible);
                widgetView.SetTextViewText(Resource.Id.FolderCount, count.ToString());
                // The text color depends on the kind of count, resolved against the application
                // context.
                widgetView.SetTextColor(Resource.Id.FolderCount,
                    new Color(Application.Context.GetColor(count.Kind.GetTextColorResourceId())));
            }
            else
            {
                widgetView.SetViewVisibility(Resource.Id.FolderCount, ViewStates.Gone);
            }
        }

        // Shows the "folder not set" layout, where a tap opens the main activity with the
        // configure action for this widget id.
        public static void UpdateWidgetFolderNotFound(Context context, 
            AppWidgetManager appWidgetManager, int id)
        {
            RemoteViews widgetView = new RemoteViews(context.PackageName, Resource.Layout.WidgetMailBoxNotSet);
            widgetView.SetTextViewText(Resource.Id.WidgetFolderNotFound,
                Resources.UI.UI_base.WidgetFolderNotFound);

            Intent folderConfigureIntent = new Intent(Application.Context, typeof(MainActivity));

            folderConfigureIntent.SetAction(AppWidgetManager.ActionAppwidgetConfigure);
            folderConfigureIntent.PutExtra(AppWidgetManager.ExtraAppwidgetId, id);
            // Encoding the id into the data keeps this PendingIntent distinct per widget, so
            // tapping an unset widget configures that widget and not another one.
            folderConfigureIntent.SetData(Uri.Parse(folderConfigureIntent.ToUri(IntentUriType.Scheme)));

            PendingIntent openFolderPendingIntent = folderConfigureIntent.ToPendingIntent();

            widgetView.SetOnClickPendingIntent(Android.Resource.Id.Background, openFolderPendingIntent);

            appWidgetManager.UpdateAppWidget(id, widgetView);
        }

        public override void OnReceive(Context? context, Intent? intent)
        {
            if (context is not null)
            {
                AppWidgetLogger.GetLogger()?.Invoke(
                    $"{nameof(FolderAppWidgetProvider)}.{nameof(OnReceive)}" +
                    $"(intent: {intent?.Action ?? "null"})");
            }
            else
            {
                AppWidgetLogger.GetLogger()?.Invoke(
                    $"{nameof(FolderAppWidgetProvider)}.{nameof(OnReceive)}() context was null");
            }

            base.OnReceive(context, intent);
        }
    }
}
