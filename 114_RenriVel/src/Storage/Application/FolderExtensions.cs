/*
 * Extension methods that classify a Folder for mail actions (spam-only view, Gmail label or All
 * view, archivable, spam or trash) and that pick a target special folder, send a folder to trash,
 * or give its display colour. The spam check walks the FilterParent chain and reads restriction
 * queries through AllSpamFoldersInQuery. The archive check walks ParentFolder up to the nearest
 * special folder. MoveFolderToTrash depends on GetSpecialFolderWithFallback, which falls back to
 * the account manager's fallback mail account when the folder's own account gives no target.
 */
using System.Drawing;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Protocols.Imap;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application;

public static class FolderExtensions
{
    /// <summary>
    /// A query folder counts as spam only when every folder it spans does, and a list with no
    /// folders counts as spam because All over nothing is true. A query folder whose Folders is
    /// null returns false without walking any parents.
    /// </summary>
    public static bool IsFolderSpamFolder(this Folder? folder)
    {
        QueryTextAndFolders? textAndFolders = folder?.QueryTextAndFolders;
        if (textAndFolders != null)
        {
            if (textAndFolders.Folders != null)
            {
                return textAndFolders.Folders.All(f => f.IsFolderSpamFolder());
            }

            return false;
        }

        // For ordinary folders, each FilterParent up the chain is tested, and one match of Spam
        // type, spam subfolder or spam-only restriction is enough.
        while (folder != null)
        {
            if (folder.SpecialType == SpecialFolderType.Spam || folder.IsSpamSubfolder)
            {
                return true;
            }

            if (folder.RestrictionQuery != null && AllSpamFoldersInQuery(folder.Account, folder.RestrictionQuery.Condition))
            {
                // This means that the system restricted a specific folder to show just spam messages
                return true;
            }

            folder = folder.FilterParent;
        }

        return false;
    }

    /// <summary>
    /// True only for Gmail-type IMAP accounts, and then only for category (label) folders or the
    /// All special folder.
    /// </summary>
    public static bool IsGmailAllOrLabelFolder(this Folder? folder)
    {
        if (folder is null)
        {
            return false;
        }

        if (folder.Account is not ImapAccount imapAccount || imapAccount.IMAPConfiguration.ServerType != ImapServerType.Gmail)
        {
            return false;
        }

        if (folder.AssociatedCategoryName is not null || folder.SpecialType == SpecialFolderType.All)
        {
            return true;
        }

        return false;
    }

    public static bool IsArchivableFolder(this Folder? folder)
    {
        if (folder is null)
        {
            return false;
        }

        SpecialFolderType rootType = folder.SpecialType;

        // Exchange Outlook will send move request to archive special folder with messages from from "categorized" folders
        if (folder.AssociatedCategoryName is not null && rootType == SpecialFolderType.Tag)
        {
            return true;
        }

        // Don't allow Read Receipts folder and no matter what categories are assigned
        if (folder.AssociatedCategoryName is not null && rootType != SpecialFolderType.Undefined)
        {
            return false;
        }

        var rootFolderType = SpecialFolderType.Undefined;
        // Finds the nearest folder, starting with the folder itself, that has a special type; its
        // type decides the outcome below.
        while (folder is not null)
        {
            if (folder.SpecialType != SpecialFolderType.Undefined)
            {
                rootFolderType = folder.SpecialType;
                break;
            }

            folder = folder.ParentFolder;
        }

        // If nothing up the chain has a special type, folder ends up null here and the result is
        // false.
        if (folder is null || !folder.Account.IsSet())
        {
            // root folder should not be null
            return false;
        }

        if (folder.IsReadOnly)
        {
            return false;
        }

        // Inbox and Sent roots are archivable only if the account can hold an Archive special
        // folder; Trash, Spam or any other type gives false.
        switch (rootFolderType)
        {
            case SpecialFolderType.Inbox:
            case SpecialFolderType.Undefined:
            case SpecialFolderType.Sent:
            {
                return folder.Account.CanHaveSpecialFolder(SpecialFolderType.Archive);
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike IsFolderSpamFolder, this checks only the folder itself and does not walk parents or
    /// queries.
    /// </summary>
    public static bool IsSpamOrTrashFolder(this Folder folder)
    {
        SpecialFolderType type = folder.SpecialType;
        return type is SpecialFolderType.Spam or SpecialFolderType.Trash || folder.IsSpamSubfolder || folder.IsTrashSubfolder;
    }

    /// <summary>
    /// With IsMatchAll (an AND), one spam-only branch is enough because it narrows the whole
    /// result; otherwise (an OR), every branch must be spam-only. In a folder ID query, IDs missing
    /// from the cache are skipped, so an empty or all-unknown list gives true.
    /// </summary>
    private static bool AllSpamFoldersInQuery(IAccountWithFolder account, QueryCondition? condition)
    {
        if (condition is null)
        {
            return false;
        }

        if (condition is BooleanQuery booleanQuery)
        {
            if (booleanQuery.IsMatchAll)
            {
                return booleanQuery.Conditions.Any(c => AllSpamFoldersInQuery(account, c));
            }

            return booleanQuery.Conditions.All(c => AllSpamFoldersInQuery(account, c));
        }

        if (condition is NotQuery)
        {
            // Too complicated to evaluate
            return false;
        }

        if (condition is FolderIdQuery folderIdQuery)
        {
            foreach (ulong id in folderIdQuery.Values)
            {
                Folder? folder = account.FolderCache.GetFolder(id);
                if (folder is not null && folder.SpecialType != SpecialFolderType.Spam)
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    public static Folder GetSpecialFolderWithFallback(
        this Folder sourceFolder,
        SpecialFolderType type,
        FolderType folderType)
    {
        // Tries the folder's own account first; the fallback runs only when no folder of this type
        // is found there.
        Folder? trashFolder = sourceFolder.GetSpecialFolderOfType(type, true, folderType);
        if (trashFolder == null)
        {
            IAccount account = sourceFolder.Account;
            // Unwraps nested bindings until it reaches an account that is not bound to another
            // one.
            while (account is IBindableAccount binding)
            {
                account = binding.BindingAccount;
            }

            if (account is AccountManager accountManager)
            {
                trashFolder = accountManager.FallbackMailAccount.GetSpecialFolder(type, true);
            }
            else
            {
                throw new InvalidOperationException("Could not find account manager");
            }
        }

        return trashFolder;
    }

    public static void MoveFolderToTrash(this Folder folder, CancellationToken cancellationToken)
    {
        // Labels, and folders already under Trash or Spam, are deleted at once instead of moved.
        if (folder.AssociatedCategoryName is not null ||
            folder.IsTrashSubfolder ||
            folder.IsSpamSubfolder)
        {
            // All folders under Trash or Spam should be purged directly, unconditionally
            // With the exception of labels
            folder.Delete();
            return;
        }

        Folder trashFolder = folder.GetSpecialFolderWithFallback(SpecialFolderType.Trash, folder.Type);
        // A read-only trash cannot take the folder itself, so only its content is moved and the
        // folder stays in place.
        if (
            (trashFolder.dataObject.Flags & FolderFlags.ReadOnly) !=
            0) // We are trying to move the folder to a read-only trash FolderID...
        {
            folder.MoveContentToTrash(trashFolder);
        }
        else
        {
            folder.Move(trashFolder);
        }
    }

    extension(Folder folder)
    {
        public Color GetFolderColor(bool noRandomColor = false)
        {
            // With no stored colour, noRandomColor gives Transparent; otherwise the colour comes
            // from ColorUtils based on the folder.
            if (!folder.Color.HasValue)
            {
                return noRandomColor ? Color.Transparent : ColorUtils.GetPseudoRandomDefault(folder);
            }

            // The stored value has no alpha, so OR with 0xff000000 makes it opaque, e.g. 0x336699
            // becomes 0xFF336699. unchecked is needed because that constant is larger than
            // int.MaxValue.
            return Color.FromArgb((int)folder.Color.Value | unchecked((int)0xff000000));
        }
    }
}
