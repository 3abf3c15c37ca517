using System;
using Android.Appwidget;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using System.Collections.Generic;
using Android.Graphics;
using Android.Content;
using System.Linq;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Android.Text;
using AndroidX.Core.Net;
using Android.Text.Style;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Collections;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.Utils;
using System.Threading.Tasks;
using System.Threading;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts;
using System.ComponentModel;
using RenriVel.Commands;
using RenriVel.Mail;
using Android.Util;
using RenriVel.Mobile.UI;
using RenriVel.Contact;
using RenriVel.Common.UI;
using System.Drawing;
using RenriVel.Mobile.Utils;
using System.Collections.Concurrent;
using RenriVel.UI;
using AndroidX.Biometric;
using RenriVel.Mobile.UI.Tags;
using RenriVel.Mobile.Droid.Notifications;
using RenriVel.Diagnostics;
using Android.Icu.Number;
using Microsoft.Extensions.Logging;
using RenriVel.UI.Folders;
using System.Threading.Tasks.Dataflow;
using AndroidX.RecyclerView.Widget;

namespace RenriVel.Mobile.Droid.AppWidget
{
    [Service(Exported = false, Permission = "android.permission.BIND_REMOTEVIEWS")]
    public class FolderAppWidgetService : RemoteViewsService
    {

        public override void OnCreate()
        {
            AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetService)}.OnCreate(App.Initialized: {App.Initialized.IsCompletedSuccessfully})");
            base.OnCreate();
        }

        public override void OnDestroy()
        {
            AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetService)}.OnDestroy");
            base.OnDestroy();
        }

        public override IRemoteViewsFactory? OnGetViewFactory(Android.Content.Intent? intent)
        {
            AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetService)}.{nameof(OnGetViewFactory)}(intent.ExtraAppwidgetId: {intent?.GetIntExtra(AppWidgetManager.ExtraAppwidgetId, 0).ToString() ?? "null"})");
            if (intent is null)
                return null;
            int appWidgetId = intent.GetIntExtra(AppWidgetManager.ExtraAppwidgetId, AppWidgetManager.InvalidAppwidgetId);
            if (appWidgetId == AppWidgetManager.InvalidAppwidgetId)
                return null;
            var appWidgetManager = AppWidgetManager.GetInstance(ApplicationContext);
            if (appWidgetManager is null)
            {
                AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetService)}.{nameof(OnGetViewFactory)}(intent.ExtraAppwidgetId: {appWidgetId}): AppWidgetManager was null");
                return null;
            }
            return new FolderAppWidgetFactory(ApplicationContext, appWidgetManager, appWidgetId);
        }

        /// <summary>
        /// Picks the single count the widget header shows for a folder: All for outbox-like
        /// folders, Recent for inboxes when showRecent is set and at least one recent item exists,
        /// otherwise Unread. Returns None for a null folder, a non-mail folder, a folder that
        /// cannot receive messages, a global view with search text or no folder list, and a folder
        /// that is neither a global view nor backed by a physical data object.
        /// </summary>
        public static RenriVel.UI.Folders.FolderCount GetCount(RenriVel.Storage.Application.Folder folder, bool useConversations, bool showRecent)
        {
            if (folder == null)
                return RenriVel.UI.Folders.FolderCount.None;

            if (folder.Type != RenriVel.Storage.Application.FolderType.Mail ||
                ((int)folder.Flags & (int)RenriVel.Storage.Application.FolderFlags.CannotReceiveMessages) != 0)
                return RenriVel.UI.Folders.FolderCount.None;

            var specialType = folder.SpecialType;
            // Outbox and Drafts always count every item. Reminders, Diagnostics, Scheduled and
            // Snoozed count every item only when they have no physical data object, that is, when
            // they are built from other folders.
            bool isOutBox = specialType == RenriVel.Storage.Application.SpecialFolderType.Outbox ||
                specialType == RenriVel.Storage.Application.SpecialFolderType.Drafts ||
                (!folder.HasPhysicalDataObject &&
                (specialType == RenriVel.Storage.Application.SpecialFolderType.Reminders ||
                specialType == RenriVel.Storage.Application.SpecialFolderType.Diagnostics ||
                specialType == RenriVel.Storage.Application.SpecialFolderType.Scheduled ||
                specialType == RenriVel.Storage.Application.SpecialFolderType.Snoozed));

            // Recent counting applies only to the three inbox kinds, and only when the caller
            // passes showRecent.
            bool isRecentFolder = showRecent && (specialType == RenriVel.Storage.Application.SpecialFolderType.Inbox ||
                specialType == RenriVel.Storage.Application.SpecialFolderType.LocalInbox ||
                specialType == RenriVel.Storage.Application.SpecialFolderType.GlobalInbox);

            var globalViewInfo = folder.QueryTextAndFolders;

            RenriVel.UI.Folders.FolderCount count = RenriVel.UI.Folders.FolderCount.None;
            if (globalViewInfo != null)
            {
                // A global view with search text is treated as a search result and gets no count,
                // so the header stays empty rather than showing a total that depends on the query.
                if (!string.IsNullOrEmpty(globalViewInfo.Text) || globalViewInfo.Folders == null)
                    return RenriVel.UI.Folders.FolderCount.None;
                if (useConversations)
                {
                    try
                    {
                        // Global views sum per-folder counts filtered by the view's
                        // RestrictionQuery. Example: two source folders with 3 and 4 matching
                        // unseen conversations give Unread(7).
                        if (isOutBox)
                            count = RenriVel.UI.Folders.FolderCount.All(globalViewInfo.Folders.Sum(f => f.ConversationItems.GetCount(folder.RestrictionQuery)));
                        else if (isRecentFolder)
                        {
                            int recentCount = globalViewInfo.Folders.Sum(f => f.ConversationItems.GetCountRecent(folder.RestrictionQuery));
                            // A recent count of zero leaves count without a value, so the code
                            // below falls back to Unread and the badge never shows "0 recent".
                            if (recentCount > 0)
                                count = RenriVel.UI.Folders.FolderCount.Recent(recentCount);
                        }
                        if (!count.HasValue)
                            count = RenriVel.UI.Folders.FolderCount.Unread(globalViewInfo.Folders.Sum(f => f.ConversationItems.GetCountUnseen(folder.RestrictionQuery)));
                    }
                    catch (System.NotSupportedException nse)
                    {
                        // Adds the view's shape to the exception before rethrowing, so a logged
                        // NotSupportedException shows which folders and flags produced the
                        // unsupported query. Data can be read-only, which is why it is checked
                        // first.
                        if (!nse.Data.IsReadOnly)
                        {
                            nse.Data["GlobalFolderPath"] = folder.Path;
                            nse.Data["GlobalFolderType"] = folder.Type;
                            nse.Data["GlobalFolderSpecialType"] = specialType;
                            nse.Data["IncludeArchive"] = globalViewInfo.IncludeArchive;
                            nse.Data["IncludeTrashAndSpam"] = globalViewInfo.IncludeTrashAndSpam;
                            nse.Data["GlobalFolderContainedPaths"] = string.Join(";", globalViewInfo.Folders.Select(x => x.Path ?? string.Empty));
                        }

                        // Rethrows so the caller still fails. In OnDataSetChanged this lands in
                        // the general catch and is logged there.
                        throw;
                    }
                }
                else
                {
                    if (isOutBox)
                        count = RenriVel.UI.Folders.FolderCount.All(globalViewInfo.Folders.Sum(f => f.MailItems.GetCount(folder.RestrictionQuery)));
                    else if (isRecentFolder)
                    {
                        int recentCount = globalViewInfo.Folders.Sum(f => f.MailItems.GetCountRecent(folder.RestrictionQuery));
                        if (recentCount > 0)
                            count = RenriVel.UI.Folders.FolderCount.Recent(recentCount);
                    }
                    if (!count.HasValue)
                        count = RenriVel.UI.Folders.FolderCount.Unread(globalViewInfo.Folders.Sum(f => f.MailItems.GetCountUnseen(folder.RestrictionQuery)));
                }
            }
            else if (folder.HasPhysicalDataObject)
            {
                if (useConversations)
                {
                    if (isOutBox)
                        count = RenriVel.UI.Folders.FolderCount.All(folder.ConversationItems.Count);
                    else if (isRecentFolder)
                    {
                        int recentCount = folder.ConversationItems.CountRecent;
                        if (recentCount > 0)
                            count = RenriVel.UI.Folders.FolderCount.Recent(recentCount);
                    }
                    if (!count.HasValue)
                        count = RenriVel.UI.Folders.FolderCount.Unread(folder.ConversationItems.CountUnseen);
                }
                else
                {
                    // Unlike the other three branches this is not an else-if, so an outbox that
                    // also matched isRecentFolder would have its All count replaced. In practice
                    // these special types never overlap.
                    if (isOutBox)
                        count = RenriVel.UI.Folders.FolderCount.All(folder.MailItems.Count);
                    if (isRecentFolder)
                    {
                        int recentCount = folder.MailItems.CountRecent;
                        if (recentCount > 0)
                            count = RenriVel.UI.Folders.FolderCount.Recent(recentCount);
                    }
                    if (!count.HasValue)
                        count = RenriVel.UI.Folders.FolderCount.Unread(folder.MailItems.CountUnseen);
                }
            }

            return count;
        }

        /// <summary>
        /// Backs the widget's list. The host calls OnDataSetChanged to refresh, then Count and
        /// GetViewAt for each row. It also acts as the IUIDispatcher for the views it creates.
        /// Dispatch runs callbacks inline and CheckAccess always answers true, so view events
        /// arrive on whatever thread raised them.
        /// </summary>
        public class FolderAppWidgetFactory : Java.Lang.Object, Android.Widget.RemoteViewsService.IRemoteViewsFactory, RenriVel.Storage.Views.IUIDispatcher
        {
            /// <summary>
            /// The widget shows at most this many rows. The CollectionChanged handlers also use it
            /// to ignore changes that fall below the visible rows.
            /// </summary>
            private const int NumberOfItemsInWidget = 10;

            private readonly ConfigurationChangedReceiver configChangedReceiver;
            private readonly Context context;
            private readonly int widgetId;
            private readonly AppWidgetManager manager;

            private bool showAvatars;
            private bool showCompleteDate;
            private int previewNumberOfLines;
            private RenriVel.Settings.ShowTagsOptionsCompact showTags;

            private bool initialized;
            private IBindableList view;
            /// <summary>
            /// Replaced as a whole and never changed in place, so GetViewAt can take a local copy
            /// and index it even if a refresh swaps the array during the call.
            /// </summary>
            private Storage.Mail.IMailMessageItem[] items = Array.Empty<Storage.Mail.IMailMessageItem>();
            private Storage.Application.Folder? folder;
            private bool isOutgoingFolder;
            private MailAddress? myAddress;
            private MailAccount? account;
            private bool conversationsEnabled;

            private ContactCache contactsCache = new ContactCache(StringComparer.InvariantCultureIgnoreCase);
            private Dictionary<string, Bitmap?> avatarsCache = new();
            private Dictionary<string, float> tagsSizeCache = new();

            /// <summary>
            /// A reused buffer for ConvertSenders. It is cleared after every use so the next call
            /// starts empty.
            /// </summary>
            private List<string>? cachedList;

            private readonly object avatarDownloadedLock = new();
            /// <summary>
            /// Holds the pending delayed refresh started after an avatar download. A new one starts
            /// only when this has finished, which merges bursts of downloads into a single refresh.
            /// </summary>
            private Task avatarDownloadedTask = Task.CompletedTask;

            public FolderAppWidgetFactory(Context context, AppWidgetManager manager, int widgetId)
            {
                AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.ctor(widgetId: {widgetId})");
                this.context = context;
                this.widgetId = widgetId;
                this.manager = manager;
                this.configChangedReceiver = new ConfigurationChangedReceiver(widgetId);
            }

            public int Count => items.Length;

            /// <summary>
            /// Ids are row positions (see GetItemId), so "stable" here means a position keeps its
            /// id, not that a message keeps its id.
            /// </summary>
            public bool HasStableIds => true;

            public RemoteViews? LoadingView => null;

            public int ViewTypeCount => 1;

            public void OnCreate()
            {
                AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnCreate(id: {widgetId}, App.Initialized: {App.Initialized.IsCompletedSuccessfully})");

                // If the app has not finished starting, ask for a data refresh right away.
                // OnDataSetChanged then either waits for startup or loads the rows.
                if (!App.Initialized.IsCompleted)
                {
                    AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnCreate(id: {widgetId}): NotifyAppWidgetViewDataChanged");
                    manager.NotifyAppWidgetViewDataChanged(widgetId, Resource.Id.WidgetFolderViewAllItems);
                }

                // Registered once per factory and unregistered in OnDestroy. The two calls must
                // stay paired or Android reports a leaked receiver.
                context.RegisterReceiver(configChangedReceiver, new IntentFilter(Intent.ActionConfigurationChanged));
            }


            /// <summary>
            /// Rebuilds the visible rows and the header count. On first run, after a
            /// reconfiguration, or after the conversations setting flips, it first tears down and
            /// recreates the folder view and its event hooks. Any exception is logged and swallowed
            /// so the widget host does not crash.
            /// </summary>
            public void OnDataSetChanged()
            {
                try
                {
                    AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDataSetChanged(id: {widgetId}, App.Initialized: {App.Initialized.IsCompletedSuccessfully})");

                    if (!App.Initialized.IsCompleted)
                    {
                        AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDataSetChanged(id: {widgetId}): InitializeApp");

                        // Checked a second time before deferring. The continuation asks the host
                        // for a fresh OnDataSetChanged once startup ends, and this call returns
                        // with the old rows.
                        if (!App.Initialized.IsCompleted)
                        {
                            App.Initialized.ContinueWith(_ => {
                                manager.NotifyAppWidgetViewDataChanged(widgetId, Resource.Id.WidgetFolderViewAllItems);
                            });
                            return;
                        }
                    }

                    // Contacts, avatars and tag widths are rebuilt on every refresh, so changed
                    // contacts, avatar files or fonts take effect.
                    contactsCache.Clear();
                    ClearTagsAndAvatarCache();

                    var config = manager.GetAppWidgetOptions(widgetId);

                    // With no options bundle the widget is treated as gone or unconfigured: empty
                    // the list, drop all subscriptions and redraw the frame.
                    if (config == null)
                    {
                        items = Array.Empty<Storage.Mail.IMailMessageItem>();
                        Cleanup();
                        FolderAppWidgetProvider.UpdateWidget(context, manager, widgetId);
                        return;
                    }

                    using (var preferences = context.GetFolderWidgetPreferences(widgetId))
                    {
                        if (preferences is null)
                        {
                            AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDataSetChanged() Error: preferences is null");
                            return;
                        }

                        var options = preferences.GetFolderWidgetOptions();

                        showAvatars = options.ShowAvatars;
                        showCompleteDate = options.ShowCompleteDate;
                        previewNumberOfLines = options.PreviewNumberOfLines;
                        showTags = options.ShowTags;

                        // The receiver sets this flag in the options bundle. Clearing initialized
                        // forces the view rebuild below, and writing false back makes sure it
                        // fires only once.
                        if (config.GetBoolean(ConfigurationChangedReceiver.Reconfigured, false))
                        {
                            AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDataSetChanged() Reconfigured");
                            initialized = false;
                            config.PutBoolean(ConfigurationChangedReceiver.Reconfigured, false);
                            manager.UpdateAppWidgetOptions(widgetId, config);
                        }

                        // This flag is only consumed here. Its effect, clearing the bitmap and
                        // tag-size caches, already happened above and is also repeated in
                        // GetViewAt.
                        if (config.GetBoolean(ConfigurationChangedReceiver.SystemConfigurationChanged, false))
                        {
                            config.PutBoolean(ConfigurationChangedReceiver.SystemConfigurationChanged, false);
                            manager.UpdateAppWidgetOptions(widgetId, config);
                        }

                        var conversationsEnabled = (App.Settings.ConversationsModeOptions == Settings.ConversationsModeOptions.Enabled);

                        // The view type depends on the conversations mode, so a change of that
                        // setting needs a new view even when already initialized.
                        if (!initialized || this.conversationsEnabled != conversationsEnabled)
                        {
                            if (!initialized)
                                AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDataSetChanged() not initialized");
                            else
                                AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDataSetChanged() {nameof(conversationsEnabled)} changed to {conversationsEnabled}");

                            // Unhooks and disposes the previous view, folder and account before
                            // new handlers are attached, so handlers never pile up across
                            // rebuilds.
                            Cleanup();

                            this.conversationsEnabled = conversationsEnabled;
                            isOutgoingFolder = false;

                            if (preferences.TryGetFolder(out folder))
                            {
                                var modifiers = new Storage.ViewModifiers()
                                {
                                    UseServerSearch = App.Settings.SearchUseServerSearch,
                                    FreezeUnreadItems = false
                                };

                                if (conversationsEnabled)
                                {
                                    // Newest first by received date, so
                                    // Take(NumberOfItemsInWidget) below yields the newest
                                    // messages.
                                    var view = folder.CreateConversationView(this, CancellationToken.None, modifiers, MailSort.ReceivedDate.ReverseDirection());
                                    view.CollectionChanged += ConversationView_CollectionChanged;
                                    this.view = view;
                                }
                                else
                                {
                                    var view = folder.CreateMailView(this, CancellationToken.None, modifiers, MailSort.ReceivedDate.ReverseDirection());
                                    view.CollectionChanged += MailView_CollectionChanged;
                                    this.view = view;
                                }

                                // Redraws the widget frame when the stored folder title differs
                                // from the current display name.
                                if (preferences.GetString("FolderName", null) != folder.DisplayName)
                                    FolderAppWidgetProvider.UpdateWidget(context, manager, widgetId);

                                folder.PropertyChanged += Folder_PropertyChanged;

                                // Only pinned folders listen for category refreshes. Cleanup
                                // removes the handler under the same test, so the two conditions
                                // must stay the same.
                                if (folder.SpecialType == Storage.Application.SpecialFolderType.Pinned)
                                    App.CategoryManager.RefreshItems += CategoryManager_RefreshItems;

                                if (folder.Account.IsSet())
                                {
                                    var account = folder.Account.GetBindingAccount<MailAccount>();

                                    if (account.IsSet())
                                    {
                                        this.account = account;

                                        if (preferences.GetString("AccountName", null) != this.account.Configuration.AccountName)
                                            FolderAppWidgetProvider.UpdateWidget(context, manager, widgetId);

                                        this.account.Configuration.PropertyChanged += Configuration_PropertyChanged;

                                        // Keeps an address already set, so myAddress is taken from
                                        // the first account seen and is not replaced on a rebuild.
                                        this.myAddress ??= account.MailAddresses.FirstOrDefault();
                                    }
                                }

                                isOutgoingFolder = folder.SpecialType switch
                                {
                                    Storage.Application.SpecialFolderType.Outbox or
                                    Storage.Application.SpecialFolderType.Sent or
                                    Storage.Application.SpecialFolderType.Drafts => true,
                                    _ => false,
                                };
                            }
                            else
                            {
                                AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDataSetChanged() Warning: folder not found");
                                // The configured folder no longer exists: drop the subscriptions
                                // and redraw, leaving initialized false so the next refresh tries
                                // again.
                                Cleanup();
                                FolderAppWidgetProvider.UpdateWidget(context, manager, widgetId);
                                return;
                            }

                            AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDataSetChanged() initialized");
                            initialized = true;
                        }

                        items = Array.Empty<Storage.Mail.IMailMessageItem>();

                        if (view != null)
                        {
                            if (view is ICollectionView<Storage.Application.Mail.MailItem> mailView)
                                items = mailView.Take(NumberOfItemsInWidget).ToArray();
                            else if (view is ICollectionView<Storage.Application.Conversation.ConversationItem> convView)
                                items = convView.Take(NumberOfItemsInWidget).ToArray();

                            var lastCount = preferences.GetLastCount();

                            // Uses the local conversationsEnabled read in this call, which matches
                            // the view just built.
                            var count = GetCount(folder, conversationsEnabled, App.Settings.MarkMessagesRecent);

                            AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDataSetChanged() updated, items.Length == {items.Length}, lastCount == {lastCount}, count == {count}");

                            // The stored count is written and the header redrawn only when the
                            // value changes, which saves preference writes and widget updates on
                            // every refresh.
                            if (count != lastCount)
                            {
                                using (var editor = preferences.Edit())
                                {
                                    if (editor is null)
                                    {
                                        AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDataSetChanged() Error: editor is null");
                                    }
                                    else
                                    {
                                        editor.SetLastCount(count);
                                        editor.Apply();
                                    }

                                    // The header is redrawn even if the editor could not be
                                    // obtained, so the display stays current while the stored
                                    // value lags.
                                    FolderAppWidgetProvider.UpdateWidgetFolderCount(context, manager, widgetId, count);
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDataSetChanged() Error: {ex}");
                }
            }

            public long GetItemId(int position)
            {
                return position;
            }

            /// <summary>
            /// Builds one row. Returns null when the position is past the array, which can happen
            /// when a refresh shrinks the list between the host's Count and GetViewAt calls.
            /// </summary>
            public RemoteViews? GetViewAt(int position)
            {
                var items = this.items;

                if (position >= items.Length)
                    return null;

                var item = items[position];

                // A missing options bundle is treated as empty, so the width test below sees
                // appWidgetMinWidth as 0 and falls back to icon-only tags.
                var config = manager.GetAppWidgetOptions(widgetId) ?? new Bundle();
                if (config.GetBoolean(ConfigurationChangedReceiver.SystemConfigurationChanged, false))
                {
                    config.PutBoolean(ConfigurationChangedReceiver.SystemConfigurationChanged, false);
                    manager.UpdateAppWidgetOptions(widgetId, config);
                    // A system change such as theme or density makes cached bitmaps and measured
                    // tag widths stale.
                    ClearTagsAndAvatarCache();
                }

                var displayCategories = item.GetDisplayCategories(folder);

                var important = displayCategories.FirstOrDefault(ci => ci.IsGmailLabelImportant());
                // True when there is any category other than the important label. Example: only
                // [important] gives false, and [important, work] gives true.
                var tags = (displayCategories.Count > 0 && (displayCategories.Count > 1 || displayCategories[0] != important));
                var (senderEmail, senderName) = GetAddress(item);

                IContact? contact = null;
                System.Drawing.Color color = System.Drawing.Color.Gray;
                string monogram = string.Empty;
                string? avatarPath = null;

                if (showAvatars && !senderEmail.IsNullOrEmpty())
                {
                    contact = FindContact(senderEmail);
                    var trimmedEmail = senderEmail.AsSpan().Trim();
                    color = ColorUtils.GetPseudoRandomDefault(ref trimmedEmail);
                    monogram = AvatarMonogramHelper.GetMonogram(contact, senderEmail, senderName);

                    var task = App.AvatarManager.FindAvatarAsync(contact, senderEmail, false, false);
                    // Uses the avatar only if it is already known. Otherwise the row is drawn with
                    // the monogram and a refresh is requested once the download ends.
                    if (task.IsCompleted)
                    {
                        if (task.IsCompletedSuccessfully)
                        {
                            var result = task.Result;
                            if (result != null)
                                avatarPath = result;
                        }
                    }
                    else
                    {
                        task.ContinueWith(at => {
                            if (at.IsCompletedSuccessfully && at.Result != null)
                            {
                                lock (avatarDownloadedLock)
                                {
                                    // At most one delayed refresh is pending at a time. Downloads
                                    // that finish within the 500 ms window share it.
                                    if (avatarDownloadedTask.IsCompleted)
                                    {
                                        avatarDownloadedTask = Task.Run(async () => {
                                            await Task.Delay(500);

                                            manager.NotifyAppWidgetViewDataChanged(widgetId, Resource.Id.WidgetFolderViewAllItems);
                                        });
                                    }
                                }
                            }
                        });
                    }
                }

                string? accountAvatarPath = null;

                // For a DummyAccount folder, which can mix messages from several accounts, each
                // row shows the avatar of the message's own account.
                if (folder?.Account is DummyAccount)
                {
                    var gmailAccount = item.Account?.Configuration;
                    if (gmailAccount is not null)
                        accountAvatarPath = AccountAvatarCache.GetAccountImagePath(gmailAccount);
                }

                string? date = GetDate(isOutgoingFolder, item);

                string senders = string.Empty;

                if (item is Storage.Application.Mail.MailItem mi)
                {
                    if (isOutgoingFolder)
                        senders = mi.Envelope.To.ToShortString();
                    else
                        senders = mi.Envelope.From.ToShortString();
                }
                else if (item is Storage.Application.Conversation.ConversationItem ci)
                {
                    senders = ConvertSenders(isOutgoingFolder ? ci.Recipients : ci.Senders);
                }

                var rv = CreateViewWithoutTagsOrPreview(item, monogram, color, avatarPath, accountAvatarPath, senders, date);

                float totalTagsContainerWidthDp = GetTagContainerTotalWidthDp(displayCategories, important);

                // Full tag chips are drawn only if they fit in half of the width left after fixed
                // parts. Example: appWidgetMinWidth 300 dp with a 20 dp wrapper gives
                // (300-2-20-34-5-2)*0.5 = 118.5 dp. The constants are dp taken from the row
                // layout.
                if (showTags != (RenriVel.Settings.ShowTagsOptionsCompact.OnlyIcons) && totalTagsContainerWidthDp < (config.GetInt("appWidgetMinWidth") - 2 - (context.Resources.GetDimension(Resource.Dimension.widget_folder_view_tag_wrapper_width) / context.Resources.DisplayMetrics.Density) - 34 - 5 - 2) * 0.5)
                    SetTagsAndPreview(rv, item, displayCategories, important, totalTagsContainerWidthDp);
                else
                    SetIconsOnlyTagsAndPreview(rv, item, displayCategories, important);

                return rv;
            }

            /// <summary>
            /// Builds the row with avatar, senders, date, status icons and tap action. Tags and
            /// preview are added later by the caller.
            /// </summary>
            public RemoteViews CreateViewWithoutTagsOrPreview(
                Storage.Mail.IMailMessageItem item,
                string? monogram,
                System.Drawing.Color monogramColor,
                string? avatarPath,
                string? accountAvatarPath,
                string? senders,
                string? date)
            {
                var rv = new RemoteViews(context.PackageName, Resource.Layout.widget_folder_view_item);

                if (!string.IsNullOrEmpty(monogram))
                {
                    rv.SetTextViewText(Resource.Id.widget_folder_avatar_monogram, monogram);
                    rv.SetBackgroundColor(Resource.Id.widget_folder_avatar_monogram, monogramColor);

                    Bitmap? avatar = null;

                    // A failed or invalid decode is stored as null, so a broken file is not
                    // decoded again until the cache is cleared.
                    if (avatarPath != null && !avatarsCache.TryGetValue(avatarPath, out avatar))
                    {
                        try
                        {
                            avatar = BitmapFactory.DecodeFile(avatarPath);
                            if (avatar != null)
                            {
                                if (avatar.Width == 0 || avatar.Height == 0)
                                {
                                    // A bitmap with zero width or height is treated as a decode
                                    // failure and cached as null.
                                    throw new System.InvalidOperationException("bitmap had invalid size");
                                }
                            }
                            avatarsCache[avatarPath] = avatar;
                        }
                        catch (Exception ex)
                        {
                            AppWidgetLogger.GetLogger()?.Invoke
                                ($"{nameof(FolderAppWidgetFactory)}.{nameof(CreateViewWithoutTagsOrPreview)} failed to decode avatar ({avatarPath}) for {senders}: {ex}");

                            avatarsCache[avatarPath] = avatar = null;
                        }
                    }

                    if (avatar != null)
                    {
                        rv.SetImageViewBitmap(Resource.Id.widget_folder_avatar, avatar);
                        rv.SetViewVisibility(Resource.Id.widget_folder_avatar, ViewStates.Visible);
                        rv.SetViewVisibility(Resource.Id.widget_folder_avatar_monogram, ViewStates.Invisible);
                    }
                    else
                    {
                        rv.SetViewVisibility(Resource.Id.widget_folder_avatar, ViewStates.Invisible);
                        rv.SetViewVisibility(Resource.Id.widget_folder_avatar_monogram, ViewStates.Visible);
                    }
                }
                else
                {
                    // With no monogram, which happens when avatars are off or there is no sender,
                    // the avatar column below is hidden if showAvatars is false.
                    rv.SetTextViewText(Resource.Id.widget_folder_avatar_monogram, string.Empty);
                }

                rv.SetViewVisibility(Resource.Id.widget_folder_avatar_view, showAvatars ? ViewStates.Visible : ViewStates.Gone);

                SpannableString sendersString = new SpannableString(senders);

                string? messageId;
                string? conversationId;
                ulong oid = 0;

                if (item is Storage.Application.Mail.MailItem mailItem)
                {
                    oid = mailItem.DataObject.Oid;
                    messageId = mailItem.Envelope.MessageId.ToString();
                    conversationId = mailItem.DataObject.ConversationId?.ToString() ?? string.Empty;

                    rv.SetViewVisibility(Resource.Id.widget_folder_conversation_count, ViewStates.Gone);
                }
                else if (item is Storage.Application.Conversation.ConversationItem conversationItem)
                {
                    // A conversation opens its oldest message by received date. An empty
                    // conversation gives oid 0 and an empty id, which skips the tap action below.
                    var messages = conversationItem.Folder.CreateFilteredFolder(new RenriVel.Storage.Mail.Query.ConversationIdQuery(conversationItem.ConversationId), false).MailItems.OrderBy(new OrderModifier(RenriVel.Storage.Mail.Query.ConversationSort.ReceivedDate));
                    var messageItem = messages.FirstOrDefault();

                    oid = messageItem?.DataObject?.Oid ?? 0;
                    messageId = messageItem?.Envelope?.MessageId?.ToString() ?? string.Empty;
                    conversationId = conversationItem.ConversationId.ToString();

                    rv.SetTextViewText(Resource.Id.widget_folder_conversation_count, conversationItem.MessageCount.ToString());
                    rv.SetViewVisibility(Resource.Id.widget_folder_conversation_count, conversationItem.MessageCount > 1 ? ViewStates.Visible : ViewStates.Gone);
                }
                else
                    return rv;

                rv.SetTextViewText(Resource.Id.widget_folder_date, date);

                var unread = item.IsUnread;

                if (unread)
                    sendersString.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, sendersString.Length(), 0);
                rv.SetTextViewText(Resource.Id.widget_folder_from, sendersString);

                SpannableString subject = new SpannableString(item.Subject);
                if (unread)
                    subject.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, subject.Length(), 0);
                rv.SetTextViewText(Resource.Id.widget_folder_subject, subject);

                rv.SetViewVisibility(Resource.Id.widget_folder_is_read, unread ? ViewStates.Visible : ViewStates.Gone);
                rv.SetViewVisibility(Resource.Id.widget_folder_flag, item.IsFlagged ? ViewStates.Visible : ViewStates.Gone);
                rv.SetViewVisibility(Resource.Id.widget_folder_is_encrypted, item.IsEncrypted ? ViewStates.Visible : ViewStates.Gone);
                rv.SetViewVisibility(Resource.Id.widget_folder_is_signed, item.IsSigned ? ViewStates.Visible : ViewStates.Gone);
                rv.SetViewVisibility(Resource.Id.widget_folder_has_tracking_pixels, item.HasTrackingPixel ? ViewStates.Visible : ViewStates.Gone);
                rv.SetViewVisibility(Resource.Id.widget_folder_has_attachment, item.HasAttachments ? ViewStates.Visible : ViewStates.Gone);
                rv.SetViewVisibility(Resource.Id.widget_folder_is_snoozed, item.EverSnoozed ? ViewStates.Visible : ViewStates.Gone);
                rv.SetViewVisibility(Resource.Id.widget_folder_has_notes, item.HasNotes ? ViewStates.Visible : ViewStates.Gone);

                Bitmap? accountAvatar = null;

                if (accountAvatarPath != null && !avatarsCache.TryGetValue(accountAvatarPath, out accountAvatar))
                {
                    try
                    {
                        accountAvatar = BitmapFactory.DecodeFile(accountAvatarPath);
                        if (accountAvatar != null)
                        {
                            if (accountAvatar.Width == 0 || accountAvatar.Height == 0)
                            {
                                throw new System.InvalidOperationException("bitmap had invalid size");
                            }
                        }
                        avatarsCache[accountAvatarPath] = accountAvatar;
                    }
                    catch (System.Exception ex)
                    {
                        AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.{nameof(CreateViewWithoutTagsOrPreview)} failed to decode account avatar {accountAvatarPath}: {ex}");

                        avatarsCache[accountAvatarPath] = accountAvatar = null;
                    }
                }

                if (accountAvatar != null)
                {
                    rv.SetImageViewBitmap(Resource.Id.widget_folder_account_avatar, accountAvatar);
                    rv.SetViewVisibility(Resource.Id.widget_folder_account_avatar_view, ViewStates.Visible);
                }
                else
                    rv.SetViewVisibility(Resource.Id.widget_folder_account_avatar_view, ViewStates.Gone);

                // Without a message id or account the row has no fill-in intent, so tapping it
                // does nothing.
                if (!String.IsNullOrWhiteSpace(messageId) && item.AccountId is not null)
                {
                    var openResponseIntent = MailNotificationsManager.CreateWidgetShowMailItemActionFillInIntent(messageId, conversationId, oid, item.AccountId);
                    rv.SetOnClickFillInIntent(Resource.Id.widget_folder_content_area, openResponseIntent);
                }

                return rv;
            }
            /// <summary>
            /// The compact tag form: colored dots instead of named chips. The preview's first line
            /// is indented by the dot strip width so the text does not run under the dots.
            /// </summary>
            private void SetIconsOnlyTagsAndPreview(RemoteViews rv, RenriVel.Storage.Mail.IMailMessageItem item, IReadOnlyList<RenriVel.Categories.CategoryItem> tags, RenriVel.Categories.CategoryItem important)
            {
                SpannableString preview = new SpannableString(!String.IsNullOrWhiteSpace(item.Preview) ? item.Preview : RenriVel.Mobile.Resources.UI.Pages.PreviewNotAvailable);
                if (item.IsUnread)
                    preview.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, preview.Length(), 0);

                rv.RemoveAllViews(Resource.Id.widget_folder_tags_container);

                if (tags.Count > 0)
                {
                    if (important is not null)
                    {
                        var viewIndicator = new RemoteViews(context.PackageName, Resource.Layout.widget_folder_tags_indicator);

                        System.Drawing.Color tagColor;
                        if (important.TryGetDrawingColor(out tagColor))
                        {
                            viewIndicator.SetColorFilter(Resource.Id.widget_folder_tag_color, tagColor);
                        }
                        else
                        {
                            viewIndicator.SetColorFilter(Resource.Id.widget_folder_tag_color, Android.Graphics.Color.Gray);
                        }

                        rv.AddView(Resource.Id.widget_folder_tags_container, viewIndicator);
                    }

                    foreach (var tag in tags)
                    {
                        if (tag != important)
                        {
                            System.Drawing.Color tagColor;
                            if (tag.TryGetDrawingColor(out tagColor))
                            {
                                var viewIndicator = new RemoteViews(context.PackageName, Resource.Layout.widget_folder_tags_small_indicator);
                                viewIndicator.SetColorFilter(Resource.Id.widget_folder_tag_color, tagColor);
                                rv.AddView(Resource.Id.widget_folder_tags_container, viewIndicator);
                            }
                            else
                            {
                                var viewNoColor = new RemoteViews(context.PackageName, Resource.Layout.widget_folder_tags_no_color_small_indicator);
                                rv.AddView(Resource.Id.widget_folder_tags_container, viewNoColor);
                            }
                        }
                    }

                    // Uses a wrapper width per tag, including the important one, plus one space.
                    // Example: 3 tags with an 8 px wrapper and a 4 px space give ceil(3*8+4) = 28
                    // px.
                    int leadingMargin = (int)Math.Ceiling(tags.Count * context.Resources.GetDimension(Resource.Dimension.widget_folder_view_tag_wrapper_width) + context.Resources.GetDimension(Resource.Dimension.widget_folder_view_tag_space));
                    preview.SetSpan(new LeadingMarginSpanStandard(leadingMargin, 0), 0, preview.Length(), SpanTypes.InclusiveExclusive);
                }

                rv.SetInt(Resource.Id.widget_folder_preview, "setMaxLines", previewNumberOfLines);
                rv.SetInt(Resource.Id.widget_folder_preview, "setMinLines", previewNumberOfLines);
                rv.SetTextViewText(Resource.Id.widget_folder_preview, preview);
            }

            /// <summary>
            /// The full tag form: named chips, with the preview indented by the width
            /// GetTagContainerTotalWidthDp measured. Tags without a color use the no-color layout.
            /// </summary>
            private void SetTagsAndPreview(RemoteViews rv, RenriVel.Storage.Mail.IMailMessageItem item, IReadOnlyList<RenriVel.Categories.CategoryItem> tags, RenriVel.Categories.CategoryItem important, float totalTagsContainerWidthDp)
            {
                SpannableString preview = new SpannableString(!String.IsNullOrWhiteSpace(item.Preview) ? item.Preview : RenriVel.Mobile.Resources.UI.Pages.PreviewNotAvailable);
                if (item.IsUnread)
                    preview.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, preview.Length(), 0);

                rv.RemoveAllViews(Resource.Id.widget_folder_tags_container);

                if (tags.Count > 0)
                {
                    if (important is not null)
                    {
                        var viewIndicator = new RemoteViews(context.PackageName, Resource.Layout.widget_folder_tags_indicator);

                        System.Drawing.Color tagColor;
                        if (important.TryGetDrawingColor(out tagColor))
                        {
                            viewIndicator.SetColorFilter(Resource.Id.widget_folder_tag_color, tagColor);
                        }
                        else
                        {
                            viewIndicator.SetColorFilter(Resource.Id.widget_folder_tag_color, Android.Graphics.Color.Gray);
                        }

                        rv.AddView(Resource.Id.widget_folder_tags_container, viewIndicator);
                    }

                    foreach (var tag in tags)
                    {
                        if (tag != important)
                        {
                            System.Drawing.Color tagColor;
                            if (tag.TryGetDrawingColor(out tagColor))
                            {
                                var viewTag = new RemoteViews(context.PackageName, Resource.Layout.widget_folder_tags_item);
                                viewTag.SetTextViewText(Resource.Id.widget_folder_tag_text, tag.DisplayName);
                                // Chip text is white on dark colors and black on light ones so it
                                // stays readable.
                                viewTag.SetTextColor(Resource.Id.widget_folder_tag_text, tagColor.IsDarkColor() ? Android.Graphics.Color.White : Android.Graphics.Color.Black);
                                viewTag.SetBackgroundColor(Resource.Id.widget_folder_tag_text, tagColor);
                                rv.AddView(Resource.Id.widget_folder_tags_container, viewTag);
                            }
                            else
                            {
                                var viewNoColor = new RemoteViews(context.PackageName, Resource.Layout.widget_folder_tags_no_color_indicator);
                                viewNoColor.SetTextViewText(Resource.Id.widget_folder_tag_text, tag.DisplayName);
                                rv.AddView(Resource.Id.widget_folder_tags_container, viewNoColor);
                            }
                        }
                    }

                    // The width was summed in dp, so it is converted to pixels for the span.
                    // Example: 60 dp at density 2 gives 120 px.
                    int leadingMargin = (int)Math.Ceiling(TypedValue.ApplyDimension(ComplexUnitType.Dip, totalTagsContainerWidthDp, context.Resources.DisplayMetrics));
                    preview.SetSpan(new LeadingMarginSpanStandard(leadingMargin, 0), 0, preview.Length(), SpanTypes.InclusiveExclusive);
                }

                rv.SetInt(Resource.Id.widget_folder_preview, "setMaxLines", previewNumberOfLines);
                rv.SetInt(Resource.Id.widget_folder_preview, "setMinLines", previewNumberOfLines);
                rv.SetTextViewText(Resource.Id.widget_folder_preview, preview);
            }
            /// <summary>
            /// Joins participant names with ", ", showing the user's own address as the localized
            /// "me".
            /// </summary>
            private string ConvertSenders(IList<Storage.Mail.Data.ConversationPerson>? senders)
            {
                string PersonToShortString(Storage.Mail.Data.ConversationPerson person)
                    => person.Address.EqualAddress(myAddress) ? RenriVel.Resources.UI.Controls_base.MeAsParticipantInConversationList : person.Address.ToShortString();

                if (senders is null)
                    return string.Empty;

                cachedList ??= new List<string>(senders.Count);

                foreach (var person in senders)
                    cachedList.Add(PersonToShortString(person));

                var result = cachedList.JoinFast(", ");
                cachedList.Clear();
                return result;
            }

            /// <summary>
            /// Looks up a contact first on the device, when permitted, and then in the accounts.
            /// Misses are cached as null too, so a sender with no contact is looked up only once
            /// per refresh.
            /// </summary>
            private IContact? FindContact(string email)
            {
                ContactCacheEntry contactEntry;

                if (contactsCache.TryGetValue(email, out contactEntry))
                {
                    return contactEntry.Contact;
                }

                IContact? found = null;

                if (App.CanReadDeviceContacts)
                {
                    // Blocks on the async lookup because the factory methods are synchronous. The
                    // host calls them off the UI thread.
                    var deviceContact = App.PlatformUtils.FindContactAsync(email, thumbDir: App.AvatarManager.FilesCache, avatarSize: App.AvatarManager.AvatarSize).GetAwaiter().GetResult();
                    if (deviceContact is not null)
                        found = deviceContact.AsContact();
                }

                if (found is null)
                {
                    found = App.AccountManager.FindContactByEmail(email).FirstOrDefault();
                }

                contactsCache[email] = new ContactCacheEntry { Contact = found };

                return found;
            }

            /// <summary>
            /// Incoming rows show ShowAfterDate. Outgoing rows show Date, marked as delayed when it
            /// is now or later, and add the reply time when NotifyWhenReplied is set above
            /// MinValue.
            /// </summary>
            private string? GetDate(bool isOutgoingFolder, RenriVel.Storage.Mail.IMailMessageItem mi)
            {
                string? DateTimeToString(DateTime dateTime)
                    => showCompleteDate ? dateTime.ToLocalTime().ToString("g") : dateTime.DateTimeToString2(true);

                if (isOutgoingFolder)
                {
                    var res = DateTimeToString(mi.Date);

                    if (mi.Date.ToUniversalTime() >= DateTime.UtcNow)
                        res = string.Format(RenriVel.Resources.UI_base.SendingDelayedTo, res);

                    if (mi.NotifyWhenReplied != null)
                    {
                        if (mi.NotifyWhenReplied.Value > DateTime.MinValue)
                            res += ", " + RenriVel.Resources.UI_base.Replied + " " + DateTimeToString(mi.NotifyWhenReplied.Value);
                    }

                    return res;
                }

                return DateTimeToString(mi.ShowAfterDate);
            }

            /// <summary>
            /// Sums the dp width of the tag strip: one wrapper for the important label, one space
            /// per tag including the important one, and the measured chip width for every other
            /// tag.
            /// </summary>
            private float GetTagContainerTotalWidthDp(IReadOnlyList<RenriVel.Categories.CategoryItem> tags, RenriVel.Categories.CategoryItem important)
            {
                float totalTagsContainerWidthDp = 0;

                if (important is not null)
                    totalTagsContainerWidthDp += context.Resources.GetDimension(Resource.Dimension.widget_folder_view_tag_wrapper_width) / context.Resources.DisplayMetrics.Density;

                float viewTagsSpaceDp = context.Resources.GetDimension(Resource.Dimension.widget_folder_view_tag_space) / context.Resources.DisplayMetrics.Density;

                foreach (var tag in tags)
                {
                    totalTagsContainerWidthDp += viewTagsSpaceDp;

                    if (tag != important)
                    {
                        float tagSize = GetTagSizeDp(tag);

                        totalTagsContainerWidthDp += tagSize;
                    }
                }

                return totalTagsContainerWidthDp;
            }

            private float GetTagSizeDp(RenriVel.Categories.CategoryItem tag)
            {
                float tagSize;
                // Cached by display name, so two tags with the same name share one width.
                if (!tagsSizeCache.TryGetValue(tag.DisplayName, out tagSize))
                {
                    using (TextPaint paint = new TextPaint())
                    {
                        paint.SetTypeface(Typeface.Default);
                        paint.TextSize = context.Resources.GetDimensionPixelSize(Resource.Dimension.widget_folder_view_tag_text_font_size);

                        float textSize = paint.MeasureText(tag.DisplayName);
                        // Despite the Dp suffix this is in pixels, and it is divided by density
                        // together with the text width below. Example: 2*6 px + 100 px at density
                        // 2 gives 56 dp.
                        float viewTagEndSpaceDp = 2 * context.Resources.GetDimension(Resource.Dimension.widget_folder_view_tag_text_space);

                        tagsSizeCache[tag.DisplayName] = tagSize = (viewTagEndSpaceDp + textSize) / context.Resources.DisplayMetrics.Density;
                    }
                }

                return tagSize;
            }

            private void CategoryManager_RefreshItems(object? sender, RenriVel.Storage.ItemPropertyChangedEventArgs<RenriVel.Categories.CategoryItem> e)
            {
                if (folder is null)
                    return;

                // An empty list means every category changed, so the widget is redrawn whenever
                // the list is empty or contains the folder's own category.
                if (e.Items.Count == 0 ||
                    e.Items.Any(ci => ci.Name == folder.AssociatedCategoryName))
                {
                    FolderAppWidgetProvider.UpdateWidget(context, manager, widgetId);
                }
            }

            private void Configuration_PropertyChanged(object? sender, PropertyChangedEventArgs e)
            {
                // Only the account name and avatar settings are shown on the widget frame. Other
                // changes are ignored.
                if (e.PropertyName != nameof(MailAccountConfiguration.AccountName) &&
                    e.PropertyName != nameof(MailAccountConfiguration.AvatarType) &&
                    e.PropertyName != nameof(MailAccountConfiguration.Avatar))
                    return;

                using (var preferences = context.GetFolderWidgetPreferences(widgetId))
                {
                    if (preferences is null)
                        return;

                    using (var editor = preferences.Edit())
                    {
                        if (editor is null)
                            return;

                        editor.PutString("AccountName", account?.Configuration.AccountName);
                        editor.Commit();

                        FolderAppWidgetProvider.UpdateWidget(context, manager, widgetId);
                    }
                }
            }

            private void Folder_PropertyChanged(object? sender, PropertyChangedEventArgs e)
            {
                // Matches the lowercase property name "name" raised by the folder. Any other name
                // is ignored.
                if (e.PropertyName != "name")
                    return;

                using (var preferences = context.GetFolderWidgetPreferences(widgetId))
                {
                    if (preferences is null)
                        return;

                    using (var editor = preferences.Edit())
                    {
                        if (editor is null)
                            return;

                        if (folder is null)
                            return;

                        editor.PutString("FolderName", folder.DisplayName);
                        editor.Commit();

                        FolderAppWidgetProvider.UpdateWidget(context, manager, widgetId);
                    }
                }
            }

            /// <summary>
            /// Refresh only for a reset or for changes that start within the visible rows. Changes
            /// further down cannot alter the shown rows.
            /// </summary>
            private void MailView_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<RenriVel.Storage.Application.Mail.MailItem> e)
            {
                if (e.Action == NotifyCollectionChangedAction.Reset ||
                        ((e.NewStartingIndex >= 0 && e.NewStartingIndex < NumberOfItemsInWidget) ||
                         (e.OldStartingIndex >= 0 && e.OldStartingIndex < NumberOfItemsInWidget)))
                {
                    manager.NotifyAppWidgetViewDataChanged(widgetId, Resource.Id.WidgetFolderViewAllItems);
                }
            }

            private void ConversationView_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<RenriVel.Storage.Application.Conversation.ConversationItem> e)
            {
                if (e.Action == NotifyCollectionChangedAction.Reset ||
                        ((e.NewStartingIndex >= 0 && e.NewStartingIndex < NumberOfItemsInWidget) ||
                         (e.OldStartingIndex >= 0 && e.OldStartingIndex < NumberOfItemsInWidget)))
                {
                    manager.NotifyAppWidgetViewDataChanged(widgetId, Resource.Id.WidgetFolderViewAllItems);
                }
            }

            /// <summary>
            /// Detaches every handler attached during init and disposes the view. It is safe to
            /// call repeatedly because each part is nulled after release.
            /// </summary>
            private void Cleanup()
            {
                if (view != null)
                {
                    if (view is ICollectionView<Storage.Application.Mail.MailItem> mailView)
                        mailView.CollectionChanged -= MailView_CollectionChanged;
                    else if (view is ICollectionView<Storage.Application.Conversation.ConversationItem> convView)
                        convView.CollectionChanged -= ConversationView_CollectionChanged;

                    if (view is IDisposable disposable)
                        disposable.Dispose();

                    // The field is declared non-null but set to null here. Later code checks view
                    // != null before using it.
                    view = null!;
                }

                if (folder != null)
                {
                    folder.PropertyChanged -= Folder_PropertyChanged;

                    // Must mirror the pinned test used when subscribing.
                    if (folder.SpecialType == Storage.Application.SpecialFolderType.Pinned)
                        App.CategoryManager.RefreshItems -= CategoryManager_RefreshItems;

                    folder = null;
                }

                if (account != null)
                {
                    account.Configuration.PropertyChanged -= Configuration_PropertyChanged;
                    account = null;
                }
            }

            private void ClearTagsAndAvatarCache()
            {
                foreach (var avatar in avatarsCache.Values)
                {
                    // Bitmaps are disposed here, so a RemoteViews built earlier must not be reused
                    // after this call.
                    avatar?.Dispose();
                }
                avatarsCache.Clear();
                tagsSizeCache.Clear();
            }

            public void OnDestroy()
            {
                AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDestroy(id: {widgetId}) start");
                Cleanup();
                ClearTagsAndAvatarCache();
                contactsCache.Clear();
                context.UnregisterReceiver(configChangedReceiver);
                AppWidgetLogger.GetLogger()?.Invoke($"{nameof(FolderAppWidgetFactory)}.OnDestroy(id: {widgetId}) done");
            }

            /// <summary>
            /// Runs view callbacks inline on the calling thread and logs any failure, so a throwing
            /// handler cannot break the view.
            /// </summary>
            public void Dispatch(Delegate methodDelegate, params object[] parameters)
            {
                try
                {
                    methodDelegate.DynamicInvoke(parameters);
                }
                catch (System.Exception ex)
                {
                    AppWidgetLogger.GetLogger()?.Invoke($"Dispatch exception: {ex}");
                }
            }

            public bool CheckAccess()
            {
                return true;
            }

            /// <summary>
            /// Picks the address used for the avatar. Outgoing mail uses the first recipient and
            /// falls back to From. Conversations use the last participant that is not the user and
            /// fall back to the user's own address.
            /// </summary>
            private (string? address, string? name) GetAddress(RenriVel.Storage.Mail.IMailMessageItem item)
            {
                if (item is Storage.Application.Mail.MailItem mail)
                {
                    if (isOutgoingFolder)
                    {
                        var to = mail.Envelope.To.FirstOrDefault();

                        if (to is not null)
                            return (to.Address, to.Name);
                    }

                    return (mail.Envelope.From.Address, mail.Envelope.From.Name);
                }
                else if (item is Storage.Application.Conversation.ConversationItem conversation)
                {
                    var senderAddress = isOutgoingFolder
                        ? conversation.Recipients.Where(s => !s.Address.EqualAddress(myAddress)).LastOrDefault()?.Address ?? myAddress
                        : conversation.Senders.Where(s => !s.Address.EqualAddress(myAddress)).LastOrDefault()?.Address ?? myAddress;

                    if (senderAddress is null)
                        return (null, null);

                    return (senderAddress.Address, senderAddress.Name);
                }

                return (null, null);
            }
        }
    }
}
