/*
 * Carries a folder reference through Android intent extras and reads it back. SetFolder writes
 * either account keys (configuration UID, account name, oid, path) or a global special type plus a
 * category tag, and adds the display name in both cases. TryGetFolder reads a Bundle written that
 * way: account keys first, then the special type. GetNotLoadDefaultFolder reports whether the
 * launching activity's intent action is "OPEN_FOLDER".
 */
using Android.Content;
using Android.OS;
using Microsoft.Maui.Platform;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;

namespace RenriVel.Mobile.Droid.Extensions;

public static class BundleExtensions
{
    private const string ActionName = "Action";

    public static bool TryGetFolder(this Bundle info, out Folder folder)
    {
        folder = null;
        // A configuration UID selects the account-folder path; when it is absent, the special-type
        // keys are tried instead.
        string configurationUID = info.GetString("AccountConfigurationUID");

        if (configurationUID != null)
        {
            // A missing key yields the default 0, which fails the check below. The oid was stored
            // as a signed long by SetFolder and is cast back here.
            ulong folderID = (ulong)info.GetLong("FolderOid", 0);
            if (folderID <= 0) return false;

            // An unknown account and an account without a folder cache both return false, with
            // folder left null.
            if (App.AccountManager.GetAccountById(configurationUID) is not IAccountWithFolder account)
            {
                return false;
            }

            Folder accountFolder = account.FolderCache.GetFolder(folderID);
            if (accountFolder is null)
            {
                return false;
            }

            folder = accountFolder;

            return true;
        }

        // -1 marks a missing key, so a bundle with neither account nor special-type keys returns
        // false.
        int specialType = info.GetInt("GlobalSpecialType", -1);
        if (specialType < 0) return false;
        var target = (SpecialFolderType)specialType;
        // Category folders are not looked up. Each call builds a new filtered view over the global
        // mail folder, queried by category name.
        if (target == SpecialFolderType.Category)
        {
            string? name = info.GetString("Tag");
            if (string.IsNullOrWhiteSpace(name))
            {
                return false;
            }
            if (!App.CategoryManager.TryGetCategory(name, out var category))
            {
                return false;
            }
            folder = App.AccountManager.GlobalFolders[ItemType.Mail].CreateFilteredFolder(new CategoryNameQuery(category.Name), true);
            folder.SpecialType = SpecialFolderType.Category;
            // ??= keeps a name the filtered folder may already carry.
            folder.AssociatedCategoryName ??= category.Name;
            folder.DisplayName = category.DisplayName;
            return true;
        }

        if (!App.AccountManager.GlobalFolders.TryGetSpecialGlobalFolder(target, out folder))
        {
            return false;
        }

        return true;
    }

    public static bool SetFolder(this Intent intent, Folder folder)
    {
        // Folders without a physical data object are encoded by special type; all others by
        // account and oid.
        if (!folder.HasPhysicalDataObject)
        {
            switch (folder.SpecialType)
            {
                case SpecialFolderType.None:
                case SpecialFolderType.VirtualCollection:
                case SpecialFolderType.VirtualList:
                    return false;
                // A nameless category could not be rebuilt, because TryGetFolder requires a
                // non-blank Tag.
                case SpecialFolderType.Category when folder.AssociatedCategoryName is null:
                    return false;
                default:
                    intent.PutExtra("GlobalSpecialType", (int)folder.SpecialType);
                    // Tag is written for every special type, even when null; TryGetFolder reads it
                    // only for Category.
                    intent.PutExtra("Tag", folder.AssociatedCategoryName);
                    break;
            }
        }
        else
        {
            if (!folder.Account.IsSet()) return false;
            intent.PutExtra("AccountConfigurationUID", folder.Account.Configuration.ConfigurationUID);
            intent.PutExtra("AccountName", folder.Account.Configuration.AccountName);
            intent.PutExtra("FolderOid", (long)folder.Oid);
            intent.PutExtra("FolderPath", folder.Path);
        }

        // FolderName is written in both branches but is not read by TryGetFolder.
        intent.PutExtra("FolderName", folder.DisplayName);

        return true;
    }

    public static bool GetNotLoadDefaultFolder(this IActivationState activationState)
    {
        // If any link in the chain is null, the intent is null and the method returns false.
        Intent? intent = activationState?.Context?.Context?.GetActivity()?.Intent;
        string? action = intent?.Action;

        if (action is null || action != "OPEN_FOLDER")
        {
            return false;
        }

        return true;
    }
}
