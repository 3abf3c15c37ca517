/*
 * Stores per-widget state in a private shared-preferences file named after the widget id: the
 * chosen folder, display options and the last folder count. A real folder is stored as an account
 * configuration UID plus a folder object id. A virtual folder is stored as a global special type,
 * plus a tag for custom folders. TryGetFolder reads back exactly the keys SetFolder writes.
 * Options fall back to app-wide settings for absent keys. The file also maps avatar names, special
 * folder types and count kinds to Android drawable and color resources used when drawing widgets.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Android.Content;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Mobile.Services;
using RenriVel.Mobile.UI.Settings;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.UI.Folders;

namespace RenriVel.Mobile.Droid.AppWidget;

internal static class WidgetExtensions
{
    /// <summary>
    /// Each widget id gets its own file; widget 7 uses "folder_widget_7". The deletion below relies
    /// on the same naming.
    /// </summary>
    public static ISharedPreferences GetFolderWidgetPreferences(this Context context, int widgetId)
    {
        return context.GetSharedPreferences($"folder_widget_{widgetId}", FileCreationMode.Private)!;
    }

    public static void DeleteFolderWidgetPreferences(this Context context, int widgetId)
    {
        // From API 24 the platform deletes the file itself. Older versions empty the preferences
        // and then remove the backing XML file by hand.
        if (OperatingSystem.IsAndroidVersionAtLeast(24))
        {
            context.DeleteSharedPreferences($"folder_widget_{widgetId}");
        }
        else
        {
            using (ISharedPreferences? preferences = context.GetFolderWidgetPreferences(widgetId))
            using (ISharedPreferencesEditor? editor = preferences?.Edit())
            {
                if (editor != null)
                {
                    editor.Clear();
                    editor.Apply();
                }
            }

            // The backing file is shared_prefs/folder_widget_{id}.xml under the app's data
            // directory. If the data directory is unknown, the preferences are only emptied.
            var dataDir = context.ApplicationInfo?.DataDir;
            if (dataDir != null)
            {
                using var dir = new Java.IO.File(dataDir, "shared_prefs");
                using var file = new Java.IO.File(dir, $"folder_widget_{widgetId}.xml");
                // The delete result is ignored, so a file that is already gone is not an error.
                _ = file.Delete();
            }
        }
    }

    /// <summary>
    /// A widget that never stored a value follows the current app setting. For example, it shows
    /// avatars exactly when the message list does, until options are saved for it.
    /// </summary>
    public static FolderWidgetOptions GetFolderWidgetOptions(this ISharedPreferences preferences)
    {
        return new FolderWidgetOptions
        {
            ShowAvatars = 
                preferences.GetBoolean(nameof(FolderWidgetOptions.ShowAvatars), App.Settings.ShowAvatarsInMessageList),
            ShowCompleteDate =
                preferences.GetBoolean(nameof(FolderWidgetOptions.ShowCompleteDate), App.Settings.ShowCompleteDate),
            PreviewNumberOfLines =
                preferences.GetInt(nameof(FolderWidgetOptions.PreviewNumberOfLines), App.Settings.MessagePreviewNumberOfLines),
            ShowTags =
                (ShowTagsOptionsCompact)preferences.GetInt(nameof(FolderWidgetOptions.ShowTags), (int)App.Settings.InlinedTagsInCompactOptions)
        };
    }

    /// <summary>
    /// Keys are the FolderWidgetOptions property names, matching GetFolderWidgetOptions, and
    /// ShowTags is stored as its integer value. Nothing is committed here; the caller commits the
    /// editor.
    /// </summary>
    public static void SetFolderWidgetOptions(this ISharedPreferencesEditor editor, FolderWidgetOptions options)
    {
        editor.PutBoolean(nameof(FolderWidgetOptions.ShowAvatars), options.ShowAvatars);
        editor.PutBoolean(nameof(FolderWidgetOptions.ShowCompleteDate), options.ShowCompleteDate);
        editor.PutInt(nameof(FolderWidgetOptions.PreviewNumberOfLines), options.PreviewNumberOfLines);
        editor.PutInt(nameof(FolderWidgetOptions.ShowTags), (int)options.ShowTags);
    }

    /// <summary>
    /// Renders every entry, for example {Tag = "work", FolderOid = 42}; strings are quoted and null
    /// values are written as null.
    /// </summary>
    public static string ToDebugString(this ISharedPreferences preferences)
    {
        var builder = new StringBuilder();
        builder.Append('{');
        // A null All map is treated as empty, giving "{}".
        foreach ((string key, object? value) in preferences.All ?? new Dictionary<string, object?>())
        {
            builder.Append(key);
            builder.Append(" = ");
            switch (value)
            {
                case null:
                    builder.Append("null");
                    break;

                case string s:
                    builder.Append('"');
                    builder.Append(s);
                    builder.Append('"');
                    break;

                default:
                    builder.Append(value);
                    break;
            }

            builder.Append(", ");
        }

        // Length above 1 means at least one entry was written, so the trailing ", " is dropped.
        // For a single entry a = 1, "{a = 1, " becomes "{a = 1" and then "{a = 1}".
        if (builder.Length > 1)
        {
            builder.Length -= 2;
        }

        builder.Append('}');
        return builder.ToString();
    }

    /// <summary>
    /// The presence of AccountConfigurationUID selects the real-folder branch. Otherwise
    /// GlobalSpecialType decides. Every lookup failure returns false with folder null.
    /// </summary>
    public static bool TryGetFolder(this ISharedPreferences preferences, [NotNullWhen(returnValue: true)] out Folder? folder)
    {
        folder = null;

        string? accountConfigurationUID = preferences.GetString("AccountConfigurationUID", null);
        if (accountConfigurationUID != null)
        {
            // physical data object
            ulong folderOid = unchecked((ulong)preferences.GetLong("FolderOid", 0));
            // The object id is stored as a signed long and cast back unchecked, so a stored -1
            // becomes ulong.MaxValue. The default 0 means no id was stored.
            if (folderOid == 0)
            {
                return false;
            }

            // An unknown account id, or an account that is not an IAccountWithFolder, both end
            // here.
            var account = App.AccountManager.GetAccountById(accountConfigurationUID) as IAccountWithFolder;
            if (account is null)
            {
                return false;
            }

            // The folder must still be in the account's folder cache; a folder deleted since
            // configuration fails here.
            Folder? f = account.FolderCache.GetFolder(folderOid);
            if (f is null)
            {
                return false;
            }

            folder = f;
            return true;
        }
        else
        {
            // special type
            int globalSpecialType = preferences.GetInt("GlobalSpecialType", -1);
            // The default -1 means the key was never written; that falls through to the final
            // false.
            if (globalSpecialType >= 0)
            {
                var specialFolderType = (SpecialFolderType)globalSpecialType;
                // A Custom type is a tag folder, built fresh on every call as a filtered view of
                // the global mail folder.
                if (specialFolderType == SpecialFolderType.Custom)
                {
                    // tag - virtual folder
                    string? tag = preferences.GetString("Tag", null);
                    if (string.IsNullOrWhiteSpace(tag))
                    {
                        return false;
                    }

                    // The stored tag must still name an existing category; a tag deleted since
                    // configuration fails here.
                    if (!App.CategoryManager.TryGetCategory(tag, out var category))
                    {
                        return false;
                    }

                    folder = App.AccountManager.GlobalFolders[ItemType.Mail].
                        CreateFilteredFolder(new CategoryNameQuery(category.Name), true);
                    folder.SpecialType = SpecialFolderType.Custom;
                    // The category name is filled in only if the filtered folder did not already
                    // carry one.
                    folder.AssociatedCategoryName ??= category.Name;
                    folder.DisplayName = category.DisplayName;
                    return true;
                }

                // Every other special type resolves to an existing global folder, which
                // TryGetSpecialGlobalFolder writes into folder.
                if (!App.AccountManager.GlobalFolders.TryGetSpecialGlobalFolder(specialFolderType, out folder))
                {
                    return false;
                }

                return true;
            }
        }

        // Reached only when there is no account UID and no non-negative special type.
        return false;
    }

    /// <summary>
    /// Returns false without writing anything when the folder cannot be stored. Each branch removes
    /// the other branch's selector key, so TryGetFolder takes the matching path.
    /// </summary>
    public static bool SetFolder(this ISharedPreferencesEditor editor, Folder folder)
    {
        if (!folder.HasPhysicalDataObject)
        {
            SpecialFolderType specialType = folder.SpecialType;
            // None is rejected, and so is every type whose value lies between Search and SentItems
            // inclusive; this relies on the enum's numeric order.
            if (specialType == SpecialFolderType.None || specialType is >= SpecialFolderType.Search and <= SpecialFolderType.SentItems)
            {
                // cannot use special types
                return false;
            }
            else if (specialType == SpecialFolderType.Custom && folder.AssociatedCategoryName == null)
            {
                // cannot use tags without a tag
                return false;
            }

            editor.Remove("AccountConfigurationUID");
            editor.PutInt("GlobalSpecialType", (int)specialType);
            editor.PutString("Tag", folder.AssociatedCategoryName);
        }
        else
        {
            if (!folder.Account!.IsSet())
            {
                return false;
            }

            editor.Remove("GlobalSpecialType");
            editor.PutString("AccountConfigurationUID", folder.Account!.Configuration!.ConfigurationUID);
            editor.PutString("AccountName", folder.Account!.Configuration!.AccountName);
            // The unsigned object id is stored bit for bit as a long; TryGetFolder casts it back
            // the same way.
            editor.PutLong("FolderOid", unchecked((long)folder.Oid));
            editor.PutString("FolderPath", folder.Path);
        }

        // FolderName is written for both kinds of folder; TryGetFolder does not read it.
        editor.PutString("FolderName", folder.DisplayName);
        return true;
    }

    /// <summary>
    /// The kind and the count are stored as two separate ints under the last_FolderCount_ keys.
    /// </summary>
    public static void SetLastCount(this ISharedPreferencesEditor editor, FolderCount count)
    {
        editor.PutInt("last_FolderCount_Kind", (int)count.Kind);
        editor.PutInt("last_FolderCount_Count", count.Count);
    }

    /// <summary>
    /// With nothing stored, the count is -1 and the kind is the enum default, so -1 marks a missing
    /// count.
    /// </summary>
    public static FolderCount GetLastCount(this ISharedPreferences preferences)
    {
        var countKind = (FolderCountKind)preferences.GetInt("last_FolderCount_Kind", (int)default(FolderCountKind));
        int count = preferences.GetInt("last_FolderCount_Count", -1);
        return new FolderCount(count, countKind);
    }

    /// <summary>
    /// Returns -1 for null or any name not listed, so callers must check before using the id as a
    /// drawable.
    /// </summary>
    public static int GetAccountPathDrawableId(string? path)
    {
        return path switch
        {
            "account_avatar_1" => Resource.Drawable.ic_account_avatar_1,
            "account_avatar_2" => Resource.Drawable.ic_account_avatar_2,
            "account_avatar_3" => Resource.Drawable.ic_account_avatar_3,
            "account_avatar_4" => Resource.Drawable.ic_account_avatar_4,
            "account_avatar_5" => Resource.Drawable.ic_account_avatar_5,
            "account_avatar_6" => Resource.Drawable.ic_account_avatar_6,
            "account_avatar_7" => Resource.Drawable.ic_account_avatar_7,
            "account_avatar_8" => Resource.Drawable.ic_account_avatar_8,
            "account_avatar_9" => Resource.Drawable.ic_account_avatar_9,
            "account_avatar_10" => Resource.Drawable.ic_account_avatar_10,
            "account_avatar_11" => Resource.Drawable.ic_account_avatar_11,
            "account_avatar_12" => Resource.Drawable.ic_account_avatar_12,
            "account_avatar_13" => Resource.Drawable.ic_account_avatar_13,
            "account_avatar_14" => Resource.Drawable.ic_account_avatar_14,
            "account_avatar_15" => Resource.Drawable.ic_account_avatar_15,
            "account_avatar_16" => Resource.Drawable.ic_account_avatar_16,
            "account_avatar_17" => Resource.Drawable.ic_account_avatar_17,
            "account_avatar_18" => Resource.Drawable.ic_account_avatar_18,
            "account_avatar_19" => Resource.Drawable.ic_account_avatar_19,
            "account_avatar_20" => Resource.Drawable.ic_account_avatar_20,
            "account_avatar_21" => Resource.Drawable.ic_account_avatar_21,
            "account_avatar_22" => Resource.Drawable.ic_account_avatar_22,
            "account_avatar_23" => Resource.Drawable.ic_account_avatar_23,
            "account_avatar_24" => Resource.Drawable.ic_account_avatar_24,
            "local_folders" => Resource.Drawable.ic_local_account,
            "archive" => Resource.Drawable.ic_archive,
            _ => -1
        };
    }

    /// <summary>
    /// Types not listed, such as None or Custom, get the generic folder icon.
    /// </summary>
    public static int GetSpecialTypeDrawableId(this SpecialFolderType specialType)
    {
        return specialType switch
        {
            SpecialFolderType.Inbox => Resource.Drawable.ic_inbox,
            SpecialFolderType.OutlookFavorites => Resource.Drawable.ic_star_yellow_24dp,
            SpecialFolderType.SentItems => Resource.Drawable.ic_sentitems,
            SpecialFolderType.Drafts => Resource.Drawable.ic_draft,
            SpecialFolderType.Trash => Resource.Drawable.ic_trash,
            SpecialFolderType.Spam => Resource.Drawable.ic_spam,
            SpecialFolderType.Outbox => Resource.Drawable.ic_outbox,
            SpecialFolderType.Snooze => Resource.Drawable.ic_clock_alarm_full,
            SpecialFolderType.DeferredDelivery => Resource.Drawable.ic_watches_timestamp,
            SpecialFolderType.All => Resource.Drawable.ic_all,
            _ => Resource.Drawable.ic_folder
        };
    }

    /// <summary>
    /// Unknown kinds map to the platform's transparent color, which is an Android framework
    /// resource, not an app resource.
    /// </summary>
    public static int GetTextColorResourceId(this FolderCountKind kind)
    {
        return kind switch
        {
            FolderCountKind.Unread => Resource.Color.unread_text_color,
            FolderCountKind.Total => Resource.Color.total_text_color,
            FolderCountKind.Recent => Resource.Color.recent_text_color,
            _ => global::Android.Resource.Color.Transparent
        };
    }
}
