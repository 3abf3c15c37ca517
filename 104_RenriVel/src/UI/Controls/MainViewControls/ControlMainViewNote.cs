/*
 * Hosts the notes view: a note list and a detail pane, split by a movable splitter, under a header
 * showing the folder name, item count and filter menu. Three folder inputs (the provider, the
 * "new" folder and the columns folder) are cached so ResetSearch can put them back after a search.
 * SetFolder, SetSearch and the list's filter-changed handler each wrap their provider in a
 * filtered provider when a filter is set and the provider supports it, then pass it to the list's
 * SetFolderAsync. List and detail events are re-raised outward, and the header text is rebuilt
 * from the cached folders. The splitter position is stored at 96 DPI and scaled to the control's
 * DPI, with a counter that keeps programmatic moves from being saved.
 */
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.SplitterEx;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Filter;
using RenriVel.UI.Attachments;
using RenriVel.UI.Categories;
using RenriVel.UI.CommandPalette;
using RenriVel.UI.Controls.Note;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Controls.MainViewControls;

public partial class ControlMainViewNote : AutomationViewUserControl, IMainViewControl, IItemsCountObserver,
  IDataGridContainer, ICategoryGroupEditable, IItemsViewControl {
  // A click on the already selected folder changes nothing in this view.
  void IItemsViewControl.SelectedFolderClicked(Folder folder) { }

  //Provider of folder caches when search string empty i.e. #all
  private IViewProvider cachedProvider;
  //Folder in "new mode"
  private Folder cachedFolderNew;
  //Folder in columns mode
  private Folder cachedFolderColumns;
  //Indicates that note splitter is currently being moved by the user.
  private bool splitterNoteMoving;
  //Indicates that user has set splitter position
  private bool splitterNoteSet;
  //Increased if the splitter is being set so it won't be saved to settings.
  private int settingSplitterPosition;

  //Controls grid of notes
  public ControlDataGrid DataGrid {
    // This is the same grid instance the constructor hands to the header, so header and list act
    // on one grid.
    get {
      return controlNoteList.DataGrid;
    }
  }

  /// <summary>
  /// Non-zero only when the detail pane is showing and the list's table is docked left; it is then
  /// the table's right edge, e.g. a table at x 0 with width 400 gives 400.
  /// </summary>
  public int MinimumContentWidth {
    get {
      return controlNoteDetail.Visible && tableLayout.Dock == DockStyle.Left ? tableLayout.Right : 0;
    }
  }

  public ControlNoteList NoteList {
    get {
      return controlNoteList;
    }
  }

  /// <summary>
  /// The selection is copied with ToArray, so later selection changes don't alter this context. The
  /// host is null when the form isn't a formMain, and it is passed on as is.
  /// </summary>
  internal NoteViewCommandContext CreateNoteViewCommandContext() {
    Form form = FindForm();
    var host = form as formMain;
    Folder folder = UIUtils.GetSelectedFolderAmongAllMainForms (FolderType.Note, host);
    return new NoteViewCommandContext (this, form, folder, SelectedItems.ToArray());
  }

  /// <summary>
  /// Returns the provider the list was last given, which can be a filtered wrapper rather than the
  /// cached unfiltered provider.
  /// </summary>
  public IViewProvider ViewProvider {
    get {
      return controlNoteList.Folder;
    }
  }

  protected override bool ShowFocusCues {
    get {
      return false;
    }
  }

  public bool ShowSearchBox {
    get {
      return true;
    }
  }

  /// <summary>
  /// Handlers are attached after InitializeComponent because the child controls exist only from
  /// then. The header gets the list's filter and column-header menus and its grid, so header
  /// actions apply to this list.
  /// </summary>
  public ControlMainViewNote() {
    InitializeComponent();
    splitterNote.SplitterMoving += splitterNote_SplitterMoving;
    splitterNote.SplitterMoved += splitterNote_SplitterMoved;
    splitterNote.Paint += splitterNote_Paint;
    controlNoteDetail.BackColor = SystemColors.Window;

    controlNoteList.FolderChanged += ControlNoteList_FolderChanged;
    controlNoteList.FilterChanged += ControlNoteList_FilterChanged;
    controlNoteList.DataGrid.ShowSelectFilterHeaderRowInSingleLineView = false;
    controlNoteList.DataGrid.ShowSelectFilterHeaderRowInMultiLineView = false;
    this.filterAndFolderHeader.FilterContextMenu = controlNoteList.FilterContextMenuStrip;
    this.filterAndFolderHeader.ContextMenuStrip = controlNoteList.ColumnHeaderContextMenuStrip;
    this.filterAndFolderHeader.DataGrid = this.DataGrid;
  }

  /// <summary>
  /// The list's folder and filter handlers are detached before the designer components are
  /// disposed.
  /// </summary>
  protected override void Dispose(bool disposing) {
    if (disposing) {
      controlNoteList.FolderChanged -= ControlNoteList_FolderChanged;
      controlNoteList.FilterChanged -= ControlNoteList_FilterChanged;
      if (components != null) {
        components.Dispose();
      }
    }
    base.Dispose (disposing);
  }
  public event EventHandler<MainViewControlEventArgs> EventOccurred;
  /// <summary>
  /// Refreshes the detail pane only when it has flagged itself as stale.
  /// </summary>
  public void Activated() {
    if (controlNoteDetail.NeedsRefresh) {
      controlNoteDetail.RefreshControlValues();
    }
  }

  /// <summary>
  /// Saves the current note with no callback, passing false as RefreshData does; the explicit Save
  /// command passes true.
  /// </summary>
  public void Deactivated() {
    controlNoteDetail.SaveNoteAsync (null, null, false);
  }

  public void BeginUpdate() {
  }

  public void EndUpdate() {
  }

  /// <summary>
  /// Resets the splitter thickness to 3 pixels scaled for touch, then reloads list and date
  /// settings.
  /// </summary>
  public void RefreshView() {
    splitterNote.Size = CommonTouchManager.TouchScale (new Size (3, 3));
    controlNoteList.ReloadSettings();
    controlNoteList.UpdateDateSettings();
  }

  public void RefreshGroups() {
    controlNoteList.RefreshGroups();
  }

  /// <summary>
  /// Only SaveAttachments gets a computed state; any other command returns the default state.
  /// </summary>
  public CommandArgs QueryCommandState(FormMainCommand command) {
    switch (command) {
      case FormMainCommand.SaveAttachments:
        return new CommandArgs() {
          Enabled = HasAttachments (false)
        };
    }
    return CommandArgs.Default;
  }

  /// <summary>
  /// Most commands delegate to the list. Move and copy differ only in the second argument, and a
  /// value that isn't a Folder reaches the list as null. Forwarding runs inside the save callback
  /// so it starts only after the note is saved. DownloadSelected, the search commands and
  /// SetConversations do nothing here.
  /// </summary>
  public void PerformCommand(FormMainCommand command, object value = null) {
    switch (command) {
      case FormMainCommand.Cut:
        controlNoteList.CutToClipboard();
        break;
      case FormMainCommand.Copy:
        controlNoteList.CopyToClipboard();
        break;
      case FormMainCommand.Paste:
        controlNoteList.PasteFromClipboard();
        break;
      case FormMainCommand.Delete:
        //There's no reason to ask for final delete if user cannot restore message by pressing FuseDelete.
        controlNoteList.Delete (false, false, UIUtils.IsFusePressed);
        break;
      case FormMainCommand.SelectAll:
        controlNoteList.SelectAll();
        break;
      case FormMainCommand.Save:
        controlNoteDetail.SaveNoteAsync (null, null, true);
        break;
      case FormMainCommand.MoveToFolder:
        controlNoteList.MoveOrCopyToFolder (
          value as Folder, true, false);
        break;
      case FormMainCommand.CopyToFolder:
        controlNoteList.MoveOrCopyToFolder (
          value as Folder, false, false);
        break;
      case FormMainCommand.Print:
        controlNoteList.PrintAll (true);
        break;
      case FormMainCommand.Forward:
        //When user is forwarding note, we must save it first.
        controlNoteDetail.SaveNoteAsync (() => {
          controlNoteList.Forward();
        }, null, true);
        break;
      case FormMainCommand.ForwardAsAttachment:
        controlNoteDetail.SaveNoteAsync (() => {
          controlNoteList.ForwardAsAttachment (false);
        }, null, true);
        break;
      case FormMainCommand.SaveAttachments:
        SaveAttachments();
        break;
      case FormMainCommand.DownloadSelected:
      case FormMainCommand.Search:
      case FormMainCommand.SearchDialog:
      case FormMainCommand.SetConversations:
        break;
      case FormMainCommand.ShowColumnsConfigForm:
        controlNoteList.ShowColumnsConfigForm();
        break;
      case FormMainCommand.Open:
        controlNoteList.Open (false);
        break;
      case FormMainCommand.SaveAs:
        controlNoteList.SaveAs (false);
        break;
    }
  }

  /// <summary>
  /// True when at least one selected note has attachments; FirstOrDefault stops at the first match.
  /// With the list hidden the selection is empty, so this is false.
  /// </summary>
  protected bool HasAttachments (bool fromContextMenu) {
    return SelectedItems.FirstOrDefault (x => x.HasAttachments) != null;
  }

  /// <summary>
  /// The selection is read when the call is made and handed over with the host form.
  /// </summary>
  protected async void SaveAttachments() {
    await global::RenriVel.UI.Attachments.CommonOperations.SaveAttachmentsAsync (FindForm(), SelectedItems);
  }

  /// <summary>
  /// While the list is hidden this is empty, so commands that work on the selection find nothing.
  /// </summary>
  protected IEnumerable<NoteItem> SelectedItems {
    get {
      return controlNoteList.Visible ?
        controlNoteList.SelectedItems :
        Array.Empty<NoteItem>();
    }
  }

  /// <summary>
  /// The refresh runs in the save callback, so values are reloaded only after the pending save.
  /// </summary>
  public void RefreshData() {
    controlNoteDetail.SaveNoteAsync (() => {
      controlNoteDetail.RefreshControlValues();
    }, null, false);
  }

  public void SetHeaderHeight (int value) {
    controlNoteDetail.HeaderHeight = value;
  }

  public event EventHandler<ItemsCountChangedEventArgs> ItemsCountChanged;
  public void GetItemsCount (out int unread, out int total) {
    controlNoteList.GetItemsCount (out unread, out total);
  }

  public IEnumerable<ICategorizableItem> ActiveCategoriesItems {
    get {
      return ((ICategoryGroupEditable)controlNoteList).ActiveCategoriesItems;
    }
  }

  public IEnumerable<ICategorizableItem> SelectedCategoriesItems {
    get {
      return ((ICategoryGroupEditable)controlNoteList).SelectedCategoriesItems;
    }
  }

  public void GroupCategorize (IEnumerable<ICategorizableItem> items, params CategoryItem[] categories) {
    ((ICategoryGroupEditable)controlNoteList).GroupCategorize (items, categories);
  }

  public void GroupUncategorize (IEnumerable<ICategorizableItem> items, params CategoryItem[] categories) {
    ((ICategoryGroupEditable)controlNoteList).GroupUncategorize (items, categories);
  }

  public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category) {
    ((ICategoryGroupEditable)controlNoteList).GroupToggleCategory(items, category);
  }

  private void OnEventOccurred (object sender, MainViewControlEventArgs e) {
    EventOccurred?.Invoke (sender, e);
  }

  public event EventHandler SelectedItemsChanged;
  public event EventHandler SelectedItemsRefreshed;
  public event EventHandler<ViewProviderEventArgs> FolderChanged;

  /// <summary>
  /// Reads the list's count directly, without the visibility check that SelectedItems applies.
  /// </summary>
  public bool IsAnyItemSelected() {
    return controlNoteList.SelectedItemsCount > 0;
  }

  /// <summary>
  /// The detail pane is shown only while it holds a note.
  /// </summary>
  private void OnSelectedItemsChanged (object sender, EventArgs e) {
    SelectedItemsChanged?.Invoke (sender, e);
    //Show or hide details item
    controlNoteDetail.Visible = controlNoteDetail.Note != null;
  }

  private void OnSelectedItemsRefreshed (object sender, EventArgs e) {
    SelectedItemsRefreshed?.Invoke (sender, e);
  }

  private void OnFolderChanged (object sender, ViewProviderEventArgs e) {
    FolderChanged?.Invoke (sender, e);
  }

  /// <summary>
  /// Raises the generic EventOccurred with the name "SelectedItemsChanged" first, then the typed
  /// event and the detail visibility update.
  /// </summary>
  private void controlNoteDetail_NoteChanged (object sender, EventArgs e) {
    OnEventOccurred (this, new MainViewControlEventArgs ("SelectedItemsChanged", null));
    OnSelectedItemsChanged (this, EventArgs.Empty);
  }

  /// <summary>
  /// The header count is rebuilt whenever the list reports a new count.
  /// </summary>
  private void controlNoteList_ItemsCountChanged (object sender, ItemsCountChangedEventArgs e) {
    ItemsCountChanged?.Invoke (sender, e);
    setFolderNameAndCount();
  }

  private void ControlNoteList_FolderChanged(object sender, ViewProviderEventArgs e) {
    OnFolderChanged (sender, e);
  }

  public bool CanPrintAll() {
    return controlNoteList.CanPrintAll;
  }

  public bool CanPaste(IDataObject clipboardObject) {
    return NoteDataObject.IsNoteDataObject (clipboardObject, true);
  }

  /// <summary>
  /// This overload always clears the filter, because it passes keepFilter false.
  /// </summary>
  public void SetFolder(IViewProvider provider, object tag = null) {
    SetFolder (provider, tag, false);
  }

  /// <summary>
  /// The unfiltered provider is cached first, so ResetSearch and the filter handler can rebuild
  /// from it. A kept filter is applied only if the provider implements IFilterableViewProvider;
  /// otherwise the provider goes to the list unwrapped.
  /// </summary>
  public void SetFolder (IViewProvider provider, object tag = null, bool keepFilter = false) {
    cachedProvider = provider;

    if (!keepFilter) {
      filter = null;
    }

    IViewProvider providerAfterFiltering = provider;

    if (filter != null) {
      if (providerAfterFiltering is IFilterableViewProvider filterableViewProvider) {
        providerAfterFiltering = filterableViewProvider.CreateFilteredViewProvider (filter.Query);
      }
    }

    controlNoteList.SetFolderAsync (providerAfterFiltering, filter?.Name);
    setFolderNameAndCount();
  }

  /// <summary>
  /// Cached so ResetSearch can restore the columns folder after a search replaced it.
  /// </summary>
  public void SetFolderColumns(Folder folderColumns) {
    cachedFolderColumns = folderColumns;
    controlNoteList.FolderColumns = folderColumns;
  }

  /// <summary>
  /// The header is rebuilt too, because the header name prefers the "new" folder over the cached
  /// provider.
  /// </summary>
  public void SetFolderNew(Folder folderNew) {
    cachedFolderNew = folderNew;
    controlNoteList.FolderNew = folderNew;
    setFolderNameAndCount();
  }

  public void WaitForSetFolderAsync() {
  }

  public void GetFlaggedState (out bool hasFlagged, out bool hasUnflagged) {
    hasUnflagged = hasFlagged = false;
  }

  /// <summary>
  /// Leaves the cached provider and folders untouched so ResetSearch can restore them; the search
  /// provider is kept in activeFilterFolder so a filter chosen during the search applies to the
  /// search results. The current filter is reapplied, and the list's folders are set before
  /// SetFolderAsync.
  /// </summary>
  public void SetSearch(string searchTerm, IViewProvider provider, Folder folderNew, Folder folderColumns) {
    filterAndFolderHeader.IsMainFormFiltered = true;
    activeFilterFolder = provider;

    IViewProvider providerAfterFiltering = provider;

    if (filter != null) {
      if (providerAfterFiltering is IFilterableViewProvider filterableViewProvider) {
        providerAfterFiltering = filterableViewProvider.CreateFilteredViewProvider (filter.Query);
      }
    }

    controlNoteList.FolderColumns = folderColumns;
    controlNoteList.FolderNew = folderNew;
    controlNoteList.SetFolderAsync(providerAfterFiltering, null);

    try {
      // Only the highlight is derived here. A search term that cannot be converted throws and
      // clears the highlight.
      controlNoteList.HighlightQuery = Storage.Query.TextConversion.QueryTextConverter.StringToQuery (searchTerm, 
        ItemType.Note, ((formMain)FindForm()).GetDefaultCondition())?.Condition;
    } catch (Storage.Query.TextConversion.QueryTextConverter.QueryConversionException) {
      controlNoteList.HighlightQuery = null;
    }
  }


  /// <summary>
  /// Copies the last active note from the columns folder used during the search back to the cached
  /// one, then restores the "new" folder, the columns folder and the provider in that order,
  /// passing keepFilter true so the filter survives the reset.
  /// </summary>
  public void ResetSearch() {
    filterAndFolderHeader.IsMainFormFiltered = false;
    activeFilterFolder = null;
    if (cachedFolderColumns is not null) {
      cachedFolderColumns.LastActiveNote = controlNoteList.FolderColumns?.LastActiveNote;
    }
    controlNoteList.HighlightQuery = null;
    SetFolderNew(cachedFolderNew);
    SetFolderColumns(cachedFolderColumns);
    SetFolder(cachedProvider, null, true);
  }

  /// <summary>
  /// The splitter is placed automatically only until a position is known. The counter check stops
  /// layouts raised by setting SplitPosition from placing it again, and no placement happens while
  /// the user drags. The header height follows the host's common header height.
  /// </summary>
  protected override void OnLayout(LayoutEventArgs e) {
    base.OnLayout (e);

    if (!splitterNoteSet && settingSplitterPosition == 0) {
      if (!splitterNoteMoving) {
        //Show note splitter in the middle if forms is reasonable width
        refreshNoteSplitterPosition();
      }
      if (splitterNote.SplitPosition != -1) {
        //If the position was not set yet (or argument was passed), we remember it.
        splitterNoteSet = true;
      }
    }
    if (FindForm() is formMain host) {
      this.filterAndFolderHeader.Height = host.GetCommonHeaderHeight();
    }
  }

  /// <summary>
  /// Places the splitter from settings once the control loads, before any OnLayout guard has
  /// latched.
  /// </summary>
  protected override void OnLoad(EventArgs e) {
    base.OnLoad (e);
    refreshNoteSplitterPosition();
  }

  /// <summary>
  /// A zoom key is consumed only when the detail pane reports that it zoomed; otherwise the key
  /// goes to the base handling.
  /// </summary>
  protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {

    if (CommonUIUtils.IsZoomIn(keyData) && controlNoteDetail.ZoomIn()) {
      return true;
    } else if (CommonUIUtils.IsZoomOut(keyData) && controlNoteDetail.ZoomOut()) {
      return true;
    } else if (CommonUIUtils.IsZoomReset(keyData) && controlNoteDetail.ZoomReset()) {
      return true;
    }
    return base.ProcessCmdKey(ref msg, keyData);
  }

  //Show note splitter in the middle if form is reasonable width
  private void refreshNoteSplitterPosition() {
    // Skipped in design mode so the designer never reads program settings.
    if (UIUtils.DesignMode) {
      return;
    }
    try {
      // The counter is raised for the assignment and lowered in finally, so SplitterMoved and
      // OnLayout treat the move as programmatic even if it throws. The stored value is at 96 DPI,
      // defaulting to half the width, and is multiplied by the scale factor: 400 stored at scale
      // 1.5 gives 600.
      settingSplitterPosition++;
      splitterNote.SplitPosition = (int)(Program.Settings.GetNoteSplitterPosition (this.Width / 2) * (IsHandleCreated ? ScaleUtils.GetScaleFactor (this).Width : CommonUIUtils.GetDeviceDpi (this) / 96));
    } finally {      
      settingSplitterPosition--;
    }
  }

  /// <summary>
  /// Saves only user moves of a visible splitter, converted back to 96 DPI: 600 at 144 DPI saves
  /// 600 × 96 / 144 = 400.
  /// </summary>
  private void splitterNote_SplitterMoved(object sender, SplitterEventArgs e) {
    splitterNoteMoving = false;
    if (settingSplitterPosition <= 0 && splitterNote.Visible) {
      //Save setting based on 96 DPI
      Program.Settings.SetNoteSplitterPosition (splitterNote.SplitPosition * 96 / CommonUIUtils.GetDeviceDpi (splitterNote));
    }
  }

  /// <summary>
  /// This view has no sub-view query.
  /// </summary>
  public Storage.Query.QueryCondition SubViewQuery => null;

  public void SetViewModifiers(ViewModifiers viewModifiers) {
    this.controlNoteList.ViewModifiers = viewModifiers;
  }

  private void splitterNote_SplitterMoving(object sender, SplitterEventArgs e) {
    splitterNoteMoving = true;
  }

  /// <summary>
  /// Draws a one-pixel line in the theme's light line colour down the splitter's left edge.
  /// </summary>
  private void splitterNote_Paint(object sender, PaintEventArgs e) {
    using (var pen = new Pen (ThemeManager.Instance.GetActiveTheme (this).LightLine)) {
      e.Graphics.DrawLine (pen, new Point (0, 0), new Point (0, splitterNote.Height));
    }
  }

  private Filter filter;
  private IViewProvider activeFilterFolder;

  /// <summary>
  /// The base is the search provider while a search is active, otherwise the cached provider. With
  /// no filter, or a provider that can't be filtered, the list gets the base unfiltered and no
  /// filter name.
  /// </summary>
  private void ControlNoteList_FilterChanged(object sender, Filter f) {
    filter = f;

    IViewProvider providerAfterFiltering = activeFilterFolder ?? cachedProvider;

    if (filter == null) {
      controlNoteList.SetFolderAsync(providerAfterFiltering, null);
      return;
    }
    if (providerAfterFiltering is IFilterableViewProvider filterableViewProvider) {
      controlNoteList.SetFolderAsync (filterableViewProvider.CreateFilteredViewProvider (filter.Query), filter.Name);
      return;
    }
    controlNoteList.SetFolderAsync (providerAfterFiltering, null);
  }

  /// <summary>
  /// Takes the name from the "new" folder if set, otherwise from the cached provider when it is a
  /// Folder. An aggregated provider shows its first folder's name, or a resource string if it has
  /// none. Counts use N0 formatting, e.g. 1234 shows as "(1,234)" under en-US. Anything else clears
  /// both name and count.
  /// </summary>
  private void setFolderNameAndCount() {
    Folder folder;

    var folderToShow = cachedFolderNew ?? cachedProvider;

    folder = folderToShow as Folder;

    if (folder != null) {
      GetItemsCount(out int _, out int total);
      filterAndFolderHeader.FolderName = folder.DisplayName;
      filterAndFolderHeader.FolderCount = $"({total:N0})";
    }
    else if (cachedProvider is AggregatedFolderHelper aggregatedFolders) {
      GetItemsCount (out int unread, out int total);
      filterAndFolderHeader.FolderName = aggregatedFolders.AggregatedFolders.FirstOrDefault()?.DisplayName ?? RenriVel.Resources.UI.Forms.Event;
      filterAndFolderHeader.FolderCount = $"({total:N0})";
    } else {
      filterAndFolderHeader.FolderName = filterAndFolderHeader.FolderCount = string.Empty;
    }
  }
}
