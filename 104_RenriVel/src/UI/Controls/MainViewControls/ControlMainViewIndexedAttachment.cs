/*
 * Shows indexed attachments either as a list grid or as cards, keeping both child controls pointed
 * at the same folder and switching only which one is visible. The folder, column-layout folder and
 * "new" folder passed in are cached, so a filter click can rebuild from the unfiltered provider
 * and ResetSearch can restore the state from before a search. A type filter in the header's tool
 * strip narrows a Folder provider through a query, then the main form's active filter is layered
 * on, and the result goes to both children. Most main-form commands are routed to whichever child
 * is visible, and child events are re-raised to listeners of this control.
 */
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.IndexedAttachment;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Controls.IndexedAttachment;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Forms;
using RenriVel.UI.IndexedAttachments;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.MainViewControls;

public partial class ControlMainViewIndexedAttachment : Common.UI.Controls.AutomationViewUserControl, IMainViewControl, IDataGridContainer, IItemsViewControl, IItemsCountObserver
{
    // No width limit on the Navigator Pane splitter: this view's content is not cut off.
    int IMainViewControl.MinimumContentWidth => 0;
    // A click on the already selected folder changes nothing in this view.
    void IItemsViewControl.SelectedFolderClicked(Folder folder) { }

    /// <summary>
    /// Set by SetFolderAndFilterByType to the query of the checked type filter. It is null when
    /// "all" is checked, when no button is checked, or when the cached provider is not a Folder.
    /// </summary>
    public QueryCondition SubViewQuery { get; private set; }

    /// <summary>
    /// Event name raised through EventOccurred whenever the list selection or the focused card
    /// changes.
    /// </summary>
    public const string Event_AttachmentChange = "AttachmentChange";
    public Common.UI.Controls.ControlDataGrid.ControlDataGrid DataGrid => controlAttachmentList.DataGrid;

    /// <summary>
    /// Taken from the list control rather than from cachedProvider, so it can differ from the
    /// provider handed to SetFolder.
    /// </summary>
    public IViewProvider ViewProvider => controlAttachmentList.Folder;

    public bool ShowSearchBox => true;

    /// <summary>
    /// View names used with SetView. Only View_Cards shows the cards, and any other value,
    /// including null, shows the list.
    /// </summary>
    public const string View_List = "List";
    public const string View_Cards = "Cards";

    /// <summary>
    /// Tag values of the filter buttons, matched in SetFolderAndFilterByType. The "all" button's
    /// tag has no constant and falls to the default case, which clears the query.
    /// </summary>
    private const string TypeFilterStringImages = "images";
    private const string TypeFilterStringMedia = "media";
    private const string TypeFilterStringDocuments = "documents";
    private const string TypeFilterStringArchives = "archives";

    /// <summary>
    /// These hold the unfiltered inputs from SetFolder, SetFolderNew and SetFolderColumns.
    /// SetSearch leaves them untouched, so ResetSearch can reapply them.
    /// </summary>
    private IViewProvider cachedProvider;
    private Folder cachedFolderNew;
    private Folder cachedFolderColumns;

    public ControlMainViewIndexedAttachment()
    {
        InitializeComponent();

        // Only the list's folder changes are forwarded through FolderChanged. The cards control is
        // not subscribed.
        controlAttachmentList.FolderChanged += ControlIndexedAttachmentList_FolderChanged;

        // The cards get their sort fields from the list control, so both views use one sort
        // definition.
        controlIndexedAttachmentCards.SortFieldsAction = controlAttachmentList.GetSortFields;

        // At design time no tags or handlers are set. With no tag found, SetFolderAndFilterByType
        // passes the provider through unfiltered.
        if (!UIUtils.DesignMode)
        {
            stripButton_Filter_All.Tag = "all";
            stripButton_Filter_Images.Tag = TypeFilterStringImages;
            stripButton_Filter_Media.Tag = TypeFilterStringMedia;
            stripButton_Filter_Documents.Tag = TypeFilterStringDocuments;
            stripButton_Filter_Archives.Tag = TypeFilterStringArchives;

            // InitializeComponent added the buttons to the header's Controls. Registering them as
            // tool strip items here is what lets ItemClicked fire for them and lets the
            // checked-button lookup find them.
            filterAndFolderHeader.ToolStripItems.Add(stripButton_Filter_All);
            filterAndFolderHeader.ToolStripItems.Add(stripButton_Filter_Images);
            filterAndFolderHeader.ToolStripItems.Add(stripButton_Filter_Media);
            filterAndFolderHeader.ToolStripItems.Add(stripButton_Filter_Documents);
            filterAndFolderHeader.ToolStripItems.Add(stripButton_Filter_Archives);

            filterAndFolderHeader.ToolStrip.ItemClicked += ControlToolStrip_Filter_ItemClicked;
            filterAndFolderHeader.SelectClicked += FilterAndFolderHeader_SelectClicked;
            filterAndFolderHeader.SelectAllClicked += FilterAndFolderHeader_SelectAllClicked;
        }
    }

    private void FilterAndFolderHeader_SelectAllClicked(object sender, EventArgs e)
    {
        // Select-all toggles only in cards view, and a click in list view does nothing here. With
        // 5 cards, 5 selected clears the selection, while 3 selected selects all 5.
        if (controlIndexedAttachmentCards.Visible)
        {
            if (controlIndexedAttachmentCards.SelectedItems.Count == controlIndexedAttachmentCards.ItemsCount)
            {
                controlIndexedAttachmentCards.ClearSelection();
            }
            else
            {
                controlIndexedAttachmentCards.SelectAll();
            }
        }
    }

    private void FilterAndFolderHeader_SelectClicked(object sender, EventArgs e)
    {
        // Card checkboxes follow the header's select mode at the time of the click.
        controlIndexedAttachmentCards.ShowCheckBoxes = filterAndFolderHeader.InSelectMode;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Detach from the list before disposal so the list no longer holds this control
            // through the handler.
            controlAttachmentList.FolderChanged -= ControlIndexedAttachmentList_FolderChanged;

            if (components != null)
            {
                components.Dispose();
            }
        }

        base.Dispose(disposing);
    }

    private void ControlIndexedAttachmentList_FolderChanged(object sender, ViewProviderEventArgs e)
    {
        OnFolderChanged(sender, e);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // The header gets the column-header menu only when the list is visible at load.
        filterAndFolderHeader.ContextMenuStrip = controlAttachmentList.Visible ? controlAttachmentList.ColumnHeaderContextMenuStrip : null;
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
        base.OnLayout(e);

        // The header height is matched to the main form's common header on each layout. When the
        // control is not hosted in formMain, the height is left as is.
        if (FindForm() is formMain frm)
        {
            filterAndFolderHeader.Height = frm.GetCommonHeaderHeight();
        }
    }

    #region IMainViewControl members

    public event EventHandler<MainViewControlEventArgs> EventOccurred;

    public void Activated()
    {
        // Restores the saved view, falling back to View_List. SetView then writes the same value
        // back to the settings.
        PerformCommand(FormMainCommand.SetView, Program.Settings.GetAttachmentsDefaultView(View_List));
    }

    public void Deactivated()
    { }

    public void BeginUpdate()
    { }

    public void EndUpdate()
    { }

    public void RefreshView()
    {
        controlAttachmentList.ReloadSettings();
    }

    public void RefreshGroups()
    { }

    public CommandArgs UpdateCommand(FormMainCommand command)
    {
        return CommandArgs.Default;
    }

    public void PerformCommand(FormMainCommand command, object value = null)
    {
        switch (command)
        {
            case FormMainCommand.SetView:

                // A non-string value is not saved, and it yields null below, so the list is shown.
                if (value is string)
                {
                    Program.Settings.SetAttachmentsDefaultView((string)value);
                }

                var newCardsVisibility = value as string == View_Cards;

                controlIndexedAttachmentCards.Visible = newCardsVisibility;
                controlAttachmentList.Visible = !newCardsVisibility;
                // The header is bound to the grid only in list view.
                filterAndFolderHeader.DataGrid = newCardsVisibility ? null : DataGrid;

                // Listeners receive the raw value, so a non-string value is reported as passed in.
                OnEventOccurred(this, new MainViewControlEventArgs("ViewChanged", value));

                // The column menu applies to the grid, so it is removed in cards view.
                filterAndFolderHeader.ContextMenuStrip = !newCardsVisibility ? controlAttachmentList.ColumnHeaderContextMenuStrip : null;
                break;

            // These commands go to the cards when they are visible and otherwise to the list,
            // without checking whether the list is visible.
            case FormMainCommand.OpenParent:
                if (controlIndexedAttachmentCards.Visible)
                {
                    controlIndexedAttachmentCards.OpenParent(false);
                }
                else
                {
                    controlAttachmentList.OpenParent(false);
                }
                break;

            case FormMainCommand.SaveAs:
                if (controlIndexedAttachmentCards.Visible)
                {
                    controlIndexedAttachmentCards.SaveAs(false);
                }
                else
                {
                    controlAttachmentList.SaveAs(false);
                }
                break;

            case FormMainCommand.Forward:
                if (controlIndexedAttachmentCards.Visible)
                {
                    controlIndexedAttachmentCards.Forward(false);
                }
                else
                {
                    controlAttachmentList.Forward(false);
                }
                break;

            case FormMainCommand.Delete:
                if (controlIndexedAttachmentCards.Visible)
                {
                    controlIndexedAttachmentCards.Delete(false, false, UIUtils.IsFusePressed);
                }
                else
                {
                    controlAttachmentList.Delete(false, false, UIUtils.IsFusePressed);
                }
                break;

            case FormMainCommand.Copy:
                if (controlIndexedAttachmentCards.Visible)
                {
                    controlIndexedAttachmentCards.CopyToClipboard();
                }
                else
                {
                    controlAttachmentList.CopyToClipboard();
                }
                break;

            case FormMainCommand.SelectAll:
                if (controlIndexedAttachmentCards.Visible)
                {
                    controlIndexedAttachmentCards.SelectAll();
                }
                else
                {
                    controlAttachmentList.SelectAll();
                }
                break;

            case FormMainCommand.ShowColumnsConfigForm:
                // Column configuration belongs to the grid, so in cards view the command is
                // ignored.
                if (controlAttachmentList.Visible)
                {
                    controlAttachmentList.ShowColumnsConfigForm();
                }
                break;
        }
    }

    public void RefreshData()
    { }

    public void SetHeaderHeight(int value)
    {
        filterAndFolderHeader.Height = value;
    }

    public event EventHandler SelectedItemsChanged;


    public event EventHandler SelectedItemsRefreshed;

    public event EventHandler<ViewProviderEventArgs> FolderChanged;

    public bool IsAnyItemSelected()
    {
        // Selection is read from the visible view. The cards are queried whenever the list is
        // hidden.
        if (controlAttachmentList.Visible)
        {
            return controlAttachmentList.SelectedItemsCount > 0;
        }

        return controlIndexedAttachmentCards.SelectedItems.Count > 0;
    }

    public bool CanPrintAll()
    {
        return false;
    }

    public bool CanPaste(IDataObject clipboardObject)
    {
        return false;
    }

    public void SetFolder(IViewProvider provider, object tag = null)
    {
        // The raw provider is stored before filtering, so later filter clicks rebuild from it
        // rather than from an already filtered folder.
        cachedProvider = provider;
        SetFolderAndFilterByType(provider);
    }

    public void SetFolderColumns(Folder folderColumns)
    {
        cachedFolderColumns = folderColumns;

        controlAttachmentList.FolderColumns = folderColumns;
        controlIndexedAttachmentCards.FolderColumns = folderColumns;
    }
    
    public void SetFolderNew(Folder folderNew)
    {
        cachedFolderNew = folderNew;

        controlAttachmentList.FolderNew = folderNew;
        controlIndexedAttachmentCards.FolderNew = folderNew;
    }

    public void WaitForSetFolderAsync()
    { }

    public void GetFlaggedState(out bool hasFlagged, out bool hasUnflagged)
    {
        hasFlagged = hasUnflagged = false;
    }

    public void SetSearch(string searchTerm, IViewProvider provider,
        Folder folderNew, Folder folderColumns)
    {
        // A search bypasses both the type filter and the main form's active filter. The provider
        // goes straight to both children, and the cached values stay as they were for ResetSearch.
        filterAndFolderHeader.IsMainFormFiltered = true;

        controlAttachmentList.FolderColumns = folderColumns;
        controlAttachmentList.FolderNew = folderNew;

        controlIndexedAttachmentCards.FolderColumns = folderColumns;
        controlIndexedAttachmentCards.FolderNew = folderNew;

        controlAttachmentList.SetFolderAsync(provider);
        controlIndexedAttachmentCards.SetFolderAsync(provider);

        try
        {
            // The search term is parsed into a condition that only highlights matches in the list,
            // and the cards get no highlight. A term that cannot be parsed clears the highlight
            // instead of propagating the exception.
            var queryCondition = QueryTextConverter.StringToQuery(searchTerm,
                ItemType.IndexedAttachment, ((formMain)FindForm()).GetDefaultCondition())?.Condition;

            controlAttachmentList.HighlightQuery = queryCondition;
        }
        catch (QueryTextConverter.QueryConversionException)
        {
            controlAttachmentList.HighlightQuery = null;
        }
    }

    public void ResetSearch()
    {
        filterAndFolderHeader.IsMainFormFiltered = false;

        controlAttachmentList.HighlightQuery = null;

        // The new and columns folders are set before SetFolder, so both children already carry
        // them when the folder is applied and filtered again.
        SetFolderNew(cachedFolderNew);
        SetFolderColumns(cachedFolderColumns);
        SetFolder(cachedProvider);
    }

    public event EventHandler<ItemsCountChangedEventArgs> ItemsCountChanged;

    public void GetItemsCount(out int unread, out int total)
    {
        // Counts come from the visible view, as with selection.
        if (controlIndexedAttachmentCards.Visible)
        {
            controlIndexedAttachmentCards.GetItemsCount(out unread, out total);
        }
        else
        {
            controlAttachmentList.GetItemsCount(out unread, out total);
        }
    }

    /// <summary>
    /// Both children feed this handler. The sender passed on is the child control, not this
    /// control.
    /// </summary>
    private void itemsCountObserver_ItemsCountChanged(object sender, ItemsCountChangedEventArgs e)
    {
        ItemsCountChanged?.Invoke(sender, e);
    }

    #endregion

    private void SetFolderAndFilterByType(IViewProvider provider)
    {
        // Takes the tag of the first checked button in the strip. Every item is cast to
        // ControlToolStripButton, so the strip is expected to hold only such buttons.
        var tag = filterAndFolderHeader.ToolStrip.Items.Cast<Common.UI.Controls.ControlToolStrip.ToolStripItem>()
            .FirstOrDefault(i => ((Common.UI.Controls.ControlToolStrip.ControlToolStripButton)i).Checked)
            ?.Tag as string;

        if (tag != null)
        {
            // Type filtering applies only to Folder providers. The check reads cachedProvider, and
            // both callers pass that same value. Other providers, or no checked tag, reach the
            // unfiltered path at the end.
            if (cachedProvider is Folder cachedFolder)
            {
                switch (tag)
                {
                    case TypeFilterStringImages:
                        SubViewQuery = CommonOperations.GetQueryForFilteredFolderType(CommonOperations.FilteredFolderType.Images);
                        break;

                    case TypeFilterStringMedia:
                        SubViewQuery = CommonOperations.GetQueryForFilteredFolderType(CommonOperations.FilteredFolderType.Media);
                        break;

                    case TypeFilterStringDocuments:
                        SubViewQuery = CommonOperations.GetQueryForFilteredFolderType(CommonOperations.FilteredFolderType.Documents);
                        break;

                    case TypeFilterStringArchives:
                        SubViewQuery = CommonOperations.GetQueryForFilteredFolderType(CommonOperations.FilteredFolderType.Archives);
                        break;

                    default:
                        SubViewQuery = null;
                        break;
                }

                // "All" leaves SubViewQuery null, so no type filter folder is created.
                if (SubViewQuery != null)
                {
                    // Filters are layered: first the type query, then the form's active filter on
                    // top. For example, with Images checked and an active filter F, the folder is
                    // filtered by the images query and then by F.
                    cachedFolder = cachedFolder.CreateFilteredFolder(SubViewQuery, false);
                }

                if (FindForm() is formMain frm)
                {
                    var mailFilterQuery = frm.ActiveFilterQuery;

                    if (mailFilterQuery != null)
                        cachedFolder = cachedFolder.CreateFilteredFolder(mailFilterQuery, false);
                }

                controlAttachmentList.SetFolderAsync(cachedFolder);
                controlIndexedAttachmentCards.SetFolderAsync(cachedFolder);

                // Return here so the unfiltered path below does not overwrite the filtered folder.
                return;
            }
        }

        // The unfiltered path clears SubViewQuery so no stale type query remains from an earlier
        // filter.
        SubViewQuery = null;
        controlAttachmentList.SetFolderAsync(provider);
        controlIndexedAttachmentCards.SetFolderAsync(provider);
    }

    private void OnEventOccurred(object sender, MainViewControlEventArgs e)
    {
        EventOccurred?.Invoke(sender, e);
    }

    private void OnSelectedItemsChanged(object sender, EventArgs e)
    {
        SelectedItemsChanged?.Invoke(sender, e);
    }

    private void OnSelectedItemsRefreshed(object sender, EventArgs e)
    {
        SelectedItemsRefreshed?.Invoke(sender, e);
    }

    private void OnFolderChanged(object sender, ViewProviderEventArgs e)
    {
        FolderChanged?.Invoke(sender, e);
    }

    private void ControlIndexedAttachmentCards_FocusedItemChanged(object sender, EventArgs e)
    {
        OnEventOccurred(this, new MainViewControlEventArgs(Event_AttachmentChange, null));
    }

    private void ControlAttachmentList_SelectedItemsChanged(object sender, EventArgs e)
    {
        OnEventOccurred(this, new MainViewControlEventArgs(Event_AttachmentChange, null));
    }

    private void ControlToolStrip_Filter_ItemClicked(object sender, EventArgs e)
    {
        // The buttons act like radio buttons: only the clicked button ends up checked.
        foreach (var item in filterAndFolderHeader.ToolStrip.Items.Cast<Common.UI.Controls.ControlToolStrip.ControlToolStripButton>())
            item.Checked = item == sender;

        // Before any SetFolder call, a click only changes which button is checked. The filter
        // takes effect at the next SetFolder.
        if (cachedProvider != null)
            SetFolderAndFilterByType(cachedProvider);
    }

    public CommandArgs QueryCommandState(FormMainCommand command)
    {
        switch (command)
        {
            case FormMainCommand.SaveAttachments: // att view doesn't have attachments
                return new CommandArgs { Enabled = false };
        }

        // SaveAttachments is disabled, and every other command reports the default state.
        return CommandArgs.Default;
    }

    public void SetViewModifiers(ViewModifiers viewModifiers)
    {
        // View modifiers reach only the list control, and the cards are not given them.
        controlAttachmentList.ViewModifiers = viewModifiers;
    }
}
