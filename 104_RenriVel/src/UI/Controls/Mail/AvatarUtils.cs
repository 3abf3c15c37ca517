using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using System;
using System.Collections.Generic;
using System.Linq;
using static RenriVel.Program;

namespace RenriVel.UI.Controls.Mail
{
  /// <summary>
  /// This shows or hides the "Avatar" column for the current folder only, or for all folders. The
  /// user picks one in a task dialog.
  /// </summary>
  public static class AvatarUtils
  {
    private const Int32 ButtonCurrentFolder = 100;
    private const Int32 ButtonAllFolders = 101;
    /// <summary>
    /// Cancel, closing the dialog, or any other answer leaves everything unchanged.
    /// </summary>
    private const Int32 ButtonCancel = 102;

    #region Transpcoded from controlMessageListGeneric.HandlerShowAvatarFunc()

    /// <summary>
    /// shouldHide selects which dialog is shown. The handler may be null, in which case only the
    /// column layout is changed.
    /// </summary>
    public static void ChangeAvatarVisibility<T1, T2>(controlItemListGeneric<T1> owner, Boolean shouldHide,
      MessageItemBehaviour<T1, T2>? handler)
            where T1 : class, IMailMessageItem, new()
            where T2 : class, IMailMessageItem, new()
    {
      var columnName = "Avatar";
      // The column is matched by its exact name, "Avatar".
      var currentAvatarColumn = owner.ColumnConfigMultiline.Columns.Where(c => c.Name == columnName).FirstOrDefault();

      if (shouldHide)
      {
        //This code path is entered, when the user wants to hide the avatar from the view.

        //Ask the user for folder handling.
        var td = new TaskDialog()
        {
          WindowTitle = Resources.UI.Controls_base.HideAvatar,
          Content = Resources.UI.Controls_base.HideAvatarsFor,
          Buttons = new TaskDialogButton[] {
                        new TaskDialogButton(ButtonCurrentFolder, Resources.UI.Controls_base.CurrentFolder), //"Current &folder"
                        new TaskDialogButton(ButtonAllFolders, Resources.UI.Controls_base.AllFolders), //All &folders"
                        new TaskDialogButton(ButtonCancel, Resources.UI.Controls_base.Cancel)
                    },
          MainIcon = System.Windows.Forms.MessageBoxIcon.Information,
          DefaultButton = ButtonCurrentFolder
        };

        var answer = td.Show(owner);
        if (answer == ButtonCurrentFolder)
        {//current Folder --> remove column 'Avatar', keep handler 'ShowAvatar = false'.
          // Hiding for the current folder only changes anything when the column is present and is
          // not the last remaining column.
          if (currentAvatarColumn != null)
          {
            //The last column may never be removed, so it cannot be hidden here.
            if (owner.ColumnConfigMultiline.Columns.Length > 1)
            {
              // With a static column config, the folder is passed as null. The change then stays
              // in memory and is not saved to any folder.
              removeColumn(owner.ColumnConfigMultiline, columnName, owner.UseStaticColumnConfig ? null : owner.FolderColumns);
              owner.RefreshColumnConfig();//refresh the UI
            }
            else
            {
              RenriVel.Common.UI.MessageBox.Show(owner,
                                  Resources.UI.Forms.LastColumnCannotBeRemoved,
                                  Resources.UI_base.ErrorTitle,
                                  System.Windows.Forms.MessageBoxButtons.OK,
                                  System.Windows.Forms.MessageBoxIcon.Warning);
            }
          }
        }
        else if (answer == ButtonAllFolders)
        {//all folders
          //We cannot remove the column for each and every folder as the folder enumerator
          //goes across all quick action views and the filtered/search folders, too so this option
          //would be a serious performance bottleneck.
          //The same applies to any tag views like they are available in the navigator pane.
          //Instead, we only toggle the handler setting.

          if (handler != null)
          {
            // For all folders, only the handler flag is cleared. The column itself stays in every
            // folder's saved layout.
            handler.ShowAvatar = false;
            owner.RefreshColumnConfig();//refresh the UI
          }
        }
      }
      else
      {
        // This code path is entered, when the user wants to show the avatar on the view.
        //Ask the user for folder handling.
        var td = new TaskDialog()
        {
          WindowTitle = Resources.UI.Controls_base.ShowAvatar,
          Content = Resources.UI.Controls_base.ShowAvatarsFor,
          Buttons = new TaskDialogButton[] {
                        new TaskDialogButton(ButtonCurrentFolder, Resources.UI.Controls_base.CurrentFolder), //"Current &folder"
                        new TaskDialogButton(ButtonAllFolders, Resources.UI.Controls_base.AllFolders), //All &folders"
                        new TaskDialogButton(ButtonCancel, Resources.UI.Controls_base.Cancel)
                    },
          MainIcon = System.Windows.Forms.MessageBoxIcon.Information,
          DefaultButton = ButtonCurrentFolder
        };

        var answer = td.Show(owner);
        if (answer == ButtonCurrentFolder)
        {//current Folder --> add column 'Avatar', keep handler 'ShowAvatar = true'.

          // If the handler already shows avatars, the column was hidden for this folder only. It
          // can be added back directly.
          if (handler != null
            && handler.ShowAvatar == true)
          {//avatar is already shown, so it must be shown by hiding it before (otherwise the column would already be added)

            //add that column to the front
            addColumn(owner.ColumnConfigMultiline, columnName, owner.UseStaticColumnConfig ? null : owner.FolderColumns,
              null);
            owner.RefreshColumnConfig();//refresh the UI
          }
          else
          {//Avatar is currently hidden, so we need to show the column again.
            //We need long running operation feedback since DOM-External / IMAP requests could be invoked.
            Program.LongOperationService.InitOperation(Resources.UI.Controls_base.ShowAvatar,
                delegate ()
                {
                  //We must add the column before setting ShowAvatar so the handler does not update on each change.
                  addColumn(owner.ColumnConfigMultiline, columnName, owner.UseStaticColumnConfig ? null : owner.FolderColumns, null);
                });
          }

          // This runs after either branch above. The column is already added before ShowAvatar
          // changes, which keeps the handler from updating once per change.
          if (handler != null)
          {
            handler.ShowAvatar = true;
            owner.RefreshColumnConfig();//refresh the UI
          }
        }
        else if (answer == ButtonAllFolders)
        {//all folders --> all: add column and set handler 'ShowAvatar = true'.
          //this is a long running operation because we need to load from many folders.
          Program.LongOperationService.InitOperation(Resources.UI.Controls_base.ShowAvatar,
            delegate ()
            {
              // The enumerator is lazy. Folders, including the quick action and tag view folders
              // it builds, are only created as the loop goes through them inside the long
              // operation.
              foreach (var (folder, prefix) in EnumAllFolders(AccountType.Mail, FolderType.Mail,
                                ItemType.Mail))
              {
                //Adding a column to this folder.
                addColumn(owner.ColumnConfigMultiline, columnName, folder, prefix);

                // On cross platform setups the UI refresh happens after every folder. Elsewhere it
                // happens only once, after the operation.
                if (!OperatingSystem.IsWindows())
                {
                  owner.RefreshColumnConfig();//refresh the UI
                }
                //Important Note:
                //ColumnConfig.SaveToFolder(folder) has already been invoked within this loop as
                //addColumn() was invoked above. Therefore, there is no need to load the folder config
                //here again.

              }
            });
          // The caller's own handler is set after the operation, so the active view shows the
          // avatar as well.
          if (handler != null)
          {
            handler.ShowAvatar = true;
            owner.RefreshColumnConfig();//refresh the UI
          }
        }
      }
    }

    /// <summary>
    /// The new column goes at the end with width 48. If a column of that name already exists,
    /// nothing is changed or saved.
    /// </summary>
    private static void addColumn(ColumnConfig columnConfig, String columnName, Folder? folder, String? prefix)
    {
      if (!columnConfig.Columns.Any(c => c.Name == columnName))
      {
        var columns = columnConfig.Columns.ToList();
        columns.Add(new ColumnItem(columnName, 48));

        columnConfig.Columns = columns.ToArray();

        if (folder != null)
        {
          columnConfig.SaveToFolder(folder);
          // Quick action and tag views are also written to the settings under their prefix. Plain
          // folders have a null prefix and are stored only in the folder.
          if (!String.IsNullOrEmpty(prefix))
            //Store settings to column config.
            columnConfig.SaveToSettings(Program.Settings, prefix!);
        }
      }
    }

    /// <summary>
    /// If the column is missing, nothing is saved. A null folder changes only the in-memory config.
    /// </summary>
    private static void removeColumn(ColumnConfig columnConfig, String columnName, Folder? folder)
    {
      var column = columnConfig.Columns.Where(c => c.Name == columnName).FirstOrDefault();
      if (column != null)
      {
        var columns = columnConfig.Columns.ToList();
        columns.Remove(column);

        columnConfig.Columns = columns.ToArray();

        if (folder != null)
        {
          columnConfig.SaveToFolder(folder);
        }
      }
    }

    #endregion

    #region enumerator code - this is provided for all folders that could take the possibility to show the Avatar

    /// <summary>
    /// The folders come in this order: matching account subfolders, local folders, search folders,
    /// the global special folders, then quick action views and tag views. Only direct subfolders of
    /// each root are listed.
    /// </summary>
    private static IEnumerable<(Folder folder, String? prefix)> EnumAllFolders(AccountType accountType, FolderType folderType, ItemType searchType)
    {
      foreach (var account in Program.AccountManager!.AccountsWithFolders)
      {
        // The account and folder types are flag sets, so any shared bit counts as a match.
        if ((account.AccountType & accountType) != 0)
        {
          var rootFolder = account.FolderCache.AccountFolder;

          if (rootFolder != null)
          {
            foreach (var subFolder in EnumSubfolders(rootFolder, folderType))
              yield return (subFolder, null);
          }
        }
      }

      var localFolderRoot = Program.AccountManager.LocalFolders;

      if (localFolderRoot != null)
      {
        foreach (var subFolder in EnumSubfolders(localFolderRoot, folderType))
          yield return (subFolder, null);
      }

      var searchRootFolder = Program.AccountManager.GetSearchFolderRoot(searchType);

      foreach (var subFolder in EnumSubfolders(searchRootFolder, folderType))
        yield return (subFolder, null);

      //Simple folders
      foreach (var type in new[] {
        SpecialFolderType.Draft,
        SpecialFolderType.Inbox,
        SpecialFolderType.Outbox,
        SpecialFolderType.Sent,
        SpecialFolderType.Trash,
        SpecialFolderType.Archive})
      {
        yield return (Program.AccountManager.GlobalFolders[type], null);
      }

      //Quick action views
      foreach (var queryFlag in new[] {
          MailQueryFlag.Unread,
          MailQueryFlag.Flagged,
          MailQueryFlag.HasReplyNotificationSet,
          MailQueryFlag.Snoozed})
      {//mail categories

        //Determine quick action folder.
        var quickActionFolder = Program.AccountManager.GlobalFolders[ItemType.Mail].CreateFilteredFolder(buildQuery(queryFlag), true);
        // The prefix looks like "Global_Unread_" and must match the key names used for these views
        // in the settings.
        var prefix = "Global_" + buildSpecialFolderType(queryFlag).ToString() + "_";
        //copy columns for that folder
        foreach (var column in Program.Settings.GetValuesWithPrefix(prefix + "columns_"))
        {
          // The prefix is stripped from the key. For example, "Global_Unread_columns_X" is stored
          // on the folder as "columns_X", so the folder can read its saved columns.
          quickActionFolder.dataObject.Properties[column.Key.Substring(prefix.Length)] = column.Value;
        }

        yield return (quickActionFolder, prefix);
      }

      //Tag view folders.
      foreach (var catItem in Program.CategoryManager[searchType])
      {//enum through all tags
        var searchFolder = Program.AccountManager.GlobalFolders[searchType].CreateFilteredFolder(new CategoryNameQuery(catItem.Name), false);
        // Tag views are keyed by the tag name, for example "Tag_Work_", so renaming a tag
        // separates it from its saved columns.
        var prefix = "Tag_" + catItem.Name + "_";
        //copy columns for that folder
        foreach (var column in Program.Settings.GetValuesWithPrefix(prefix + "columns_"))
        {
          searchFolder.dataObject.Properties[column.Key.Substring(prefix.Length)] = column.Value;
        }

        yield return (searchFolder, prefix);
      }
    }

    private static IEnumerable<Folder> EnumSubfolders(Folder fldr, FolderType type)
    {
      foreach (var item in fldr.Subfolders)
      {
        if ((item.Type & type) != 0)
          yield return item;
      }
    }
    #endregion
    #region Quick action view query builder

    /// <summary>
    /// Pinned has a folder type but no query in buildQuery. Passing Pinned or None to buildQuery
    /// throws.
    /// </summary>
    protected enum MailQueryFlag
    {
      None,
      Unread,
      Flagged,
      HasReplyNotificationSet,
      Snoozed,
      Pinned
    }

    private static SpecialFolderType buildSpecialFolderType(MailQueryFlag queryFlag)
    {
      return queryFlag switch
      {
        MailQueryFlag.Flagged => SpecialFolderType.Flagged,
        MailQueryFlag.Unread => SpecialFolderType.Unread,
        MailQueryFlag.HasReplyNotificationSet => SpecialFolderType.ReplyNotification,
        MailQueryFlag.Snoozed => SpecialFolderType.Snoozed,
        MailQueryFlag.Pinned => SpecialFolderType.Pinned,
        _ => throw new NotImplementedException(String.Format("Unknown MailQueryFlag '{0}'.", queryFlag.ToString())),
      };
    }

    private static QueryCondition buildQuery(MailQueryFlag queryFlag)
    {
      return queryFlag switch
      {
        MailQueryFlag.Flagged => new ItemFlagsQuery(ItemFlags.Flagged),
        MailQueryFlag.Unread => UnreadAndNotSnoozedQuery.Query,
        MailQueryFlag.HasReplyNotificationSet => new ItemFlagsQuery(ItemFlags.WatchForReply),
        MailQueryFlag.Snoozed => new SnoozedQuery(),
        _ => throw new NotImplementedException(String.Format("Unknown MailQueryFlag '{0}'.", queryFlag.ToString())),
      };
    }

    #endregion
  }
}
