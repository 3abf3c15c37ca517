using System.ComponentModel;
using RenriVel.Common.UI.Controls;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls;

/// <summary>
/// The search box of a view with its search scope: the scope menu (current folder, its
/// subfolders, the account, all folders) and the switch for searching on the server. It passes
/// on the request of its box to make a search folder of the query.
/// </summary>
public class ControlSearchHeader : ControlSearchHeaderBase
{
    /// <summary>
    /// Which folders a search of the header goes through.
    /// </summary>
    public enum FolderRestrictionType
    {
        Folder,
        Subfolders,
        Account,
        MainFolders,
        SelectedFolders
    }

    /// <summary>
    /// The query a search folder is to be made of.
    /// </summary>
    public class CreateFilteredFolderArgs : EventArgs
    {
        public CreateFilteredFolderArgs(string queryText)
        {
            QueryText = queryText;
        }

        public string QueryText { get; }
    }

    private FolderRestrictionType folderRestriction = FolderRestrictionType.Folder;

    protected readonly ContextMenuStripEx contextMenu_SearchScope;
    protected readonly ToolStripMenuItemEx menuItem_Search_CurrentFolder;
    protected readonly ToolStripMenuItemEx menuItem_Search_Subfolders;
    protected readonly ToolStripMenuItemEx menuItem_Search_Account;
    protected readonly ToolStripMenuItemEx menuItem_Search_AllFolder;
    protected readonly ToolStripMenuItemEx menuItem_Search_UseServerSearch;

    /// <summary>
    /// A search folder is to be made of the query of the box.
    /// </summary>
    public event EventHandler<CreateFilteredFolderArgs>? CreateFilteredFolderNeeded;

    /// <summary>
    /// The switch for searching on the server changed (Program.Settings.SearchUseServerSearch).
    /// </summary>
    public event EventHandler? UseServerSearchChanged;

    public ControlSearchHeader()
    {
        contextMenu_SearchScope = new ContextMenuStripEx();
        menuItem_Search_CurrentFolder = scopeItem(Controls_base.CurrentFolder, FolderRestrictionType.Folder);
        menuItem_Search_Subfolders = scopeItem(Controls_base.Subfolders, FolderRestrictionType.Subfolders);
        menuItem_Search_Account = scopeItem(Controls_base.Account, FolderRestrictionType.Account);
        menuItem_Search_AllFolder = scopeItem(Controls_base.AllFolders, FolderRestrictionType.MainFolders);
        menuItem_Search_UseServerSearch = new ToolStripMenuItemEx { Text = Controls_base.UseServerSearch };
        menuItem_Search_UseServerSearch.Click += (_, _) =>
        {
            Program.Settings.SearchUseServerSearch = !Program.Settings.SearchUseServerSearch;
            UseServerSearchChanged?.Invoke(this, EventArgs.Empty);
        };
        contextMenu_SearchScope.Items.AddRange(new ToolStripItem[]
        {
            menuItem_Search_CurrentFolder, menuItem_Search_Subfolders, menuItem_Search_Account, menuItem_Search_AllFolder,
            new ToolStripSeparator(), menuItem_Search_UseServerSearch
        });
        contextMenu_SearchScope.Opening += (_, _) =>
        {
            menuItem_Search_CurrentFolder.Checked = folderRestriction == FolderRestrictionType.Folder;
            menuItem_Search_Subfolders.Checked = folderRestriction == FolderRestrictionType.Subfolders;
            menuItem_Search_Account.Checked = folderRestriction == FolderRestrictionType.Account;
            menuItem_Search_AllFolder.Checked = folderRestriction == FolderRestrictionType.MainFolders;
            menuItem_Search_UseServerSearch.Checked = Program.Settings.SearchUseServerSearch;
        };
    }

    private ToolStripMenuItemEx scopeItem(string text, FolderRestrictionType restriction)
    {
        var item = new ToolStripMenuItemEx { Text = text };
        item.Click += (_, _) => SetFolderRestrictionType(restriction);
        return item;
    }

    /// <summary>
    /// The type of items the box searches (mail, contacts, events...).
    /// </summary>
    [DefaultValue(ItemType.None)]
    public ItemType SearchedItemType
    {
        get => SearchTextBox.SearchedItemType;
        set
        {
            if (SearchTextBox.SearchedItemType != value)
            {
                SearchTextBox.SearchedItemType = value;
                OnSearchScopeChanged();
            }
        }
    }

    public FolderRestrictionType GetFolderRestrictionType() => folderRestriction;

    /// <summary>
    /// Sets the folders the search goes through; a search shown is run again in them.
    /// </summary>
    public void SetFolderRestrictionType(FolderRestrictionType restriction)
    {
        if (folderRestriction == restriction)
            return;

        folderRestriction = restriction;
        OnSearchScopeChanged();
        if (IsFiltered)
            OnFilterChanged(EventArgs.Empty);
    }

    protected virtual void OnSearchScopeChanged()
    {
    }

    protected void OnCreateFilteredFolderNeeded(object sender, CreateFilteredFolderArgs e)
    {
        CreateFilteredFolderNeeded?.Invoke(sender, e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            contextMenu_SearchScope.Dispose();
        base.Dispose(disposing);
    }
}
