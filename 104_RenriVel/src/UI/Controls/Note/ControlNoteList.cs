/*
 * Shows the notes of a folder in a data grid and keeps that grid in step with a separate note
 * editor pane, the bound ControlNoteDetail. When the grid's current row changes, the nested
 * NoteItemBehaviour pushes that note into the editor. When the editor's title changes, the grid
 * repaints and shows the editor's live title. Commands from the context menus (open, forward,
 * print, delete, move or copy, save as, export, tag) and from row swipes all pass through
 * GetSelectedItems or an explicit note list, then go to the shared CommonOperations, UIUtils and
 * NotePrinter helpers. NoteItemBehaviour also defines every column, its binding, font, colour,
 * grouping and sort field, plus the compact two-line layout used in narrow views.
 * InitializeComponent must run before the constructor touches any menu item, and most
 * editor-related paths expect BoundNoteDetail to be assigned before rows are shown or changed.
 */
using RenriVel.Collections;
using System.Linq;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage.Application.Note;
using RenriVel.UI.Forms;
using RenriVel.Common.UI;
using RenriVel.Utils;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading.Tasks;
using RenriVel.Storage.Application;
using System.Threading;
using RenriVel.Storage.Views;
using RenriVel.Resources;
using System.Collections.Generic;
using RenriVel.Storage.Query;
using RenriVel.Storage.Note.Query;
using RenriVel.UI.Categories;
using RenriVel.Storage.Note;
using RenriVel.UI.DataObjects;
using RenriVel.Accounts;
using RenriVel.UI.Note;
using RenriVel.Printing.Note;
using RenriVel.Storage;
using RenriVel.Storage.Filter;
using RenriVel.UI.Controls.ToolStripMenuItems;
using Controls_baseUIStrings = RenriVel.Resources.UI.Controls_base;
using UIStrings = RenriVel.Resources.UI_base;
using CommonOperations = RenriVel.UI.Notes.CommonOperations;
using CategoryOperations = RenriVel.UI.Categories.CommonOperations;
using MessageBox = RenriVel.Common.UI.MessageBox;
using GroupInterval = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroupInterval;
using NoteSort = RenriVel.Storage.Note.Query.NoteSort;

#nullable enable

namespace RenriVel.UI.Controls.Note
{
    /// <summary>
    /// A note-specific list control built on the non-generic item-list parent; it also serves as
    /// the category group for the tag menus and hosts an animated status popup.
    /// </summary>
    public class ControlNoteList : ControlNoteListNonGenericParent, ICategoryGroupEditable, IControlWithPopup
    {
        /// <summary>
        /// Editor pane that displays the grid's current note; read and written through
        /// BoundNoteDetail so its TitleModified handler is moved along with it.
        /// </summary>
        private ControlNoteDetail? boundNoteDetail;

        /// <summary>
        /// Designer container that owns the context menu strips; it is disposed in Dispose.
        /// </summary>
        private IContainer? components;
        /// <summary>
        /// Menu shown when the grid is right-clicked where there are no rows; its only entry
        /// creates a new note.
        /// </summary>
        private ContextMenuStripEx menuStripNoDataLocationContext;
        private ToolStripMenuItemEx newToolStripMenuItem;
        private ContextMenuStripEx menuStripContext;
        private ToolStripCategorize menuItem_Context_Tag;
        private ToolStripMenuItemEx menuItem_Context_Properties;
        private ToolStripMenuItemEx menuItem_Context_ShowAsvNote;
        private ToolStripSeparator menuItem_Context_Separator2;
        /// <summary>
        /// Animated popup that reports results such as saved or deleted notes; it is added to this
        /// control's Controls in InitializeComponent.
        /// </summary>
        private ControlAnimatedPopUp notePopup;
        private ToolStripMenuItemEx menuItem_Context_SaveAs;
        private ToolStripSeparator menuItem_Context_Separator3;
        private ToolStripMenuItemEx menuItem_Context_Open;
        private ToolStripMenuItemEx menuItem_Context_Forward;
        private ToolStripMenuItemEx menuItem_Context_Forward_Forwad;
        private ToolStripMenuItemEx menuItem_Context_Forward_ForwardAsAttachment;
        private ToolStripMenuItemEx menuItem_Context_Print;
        private ToolStripSeparator menuItem_Context_Separator1;
        private ToolStripMenuItemEx menuItem_Context_Delete;
        private ToolStripMenuItemEx menuItem_Context_ExportList;
        private ToolStripSeparator menuItem_Context_Separator4;
        private ToolStripMenuItemEx menuItem_Context_ExportList_ExportToCSV;
        private ToolStripMenuItemEx menuItem_Context_ExportList_ExportToHTML;
        private ToolStripMenuItemEx menuItem_Context_MoveToFolder;
        private ToolStripMenuItemEx menuItem_Context_CopyToFolder;
        private ToolStripSeparator menuItem_Context_Separator5;
        private ContextMenuStripEx menuStripGroupHeader;
        private ToolStripMenuItemEx menuItem_GroupHeader_Open;
        private ToolStripMenuItemEx menuItem_GroupHeader_ForwardAsAttachment;
        private ToolStripMenuItemEx menuItem_GroupHeader_Print;
        private ToolStripSeparator menuItem_GroupHeader_Separator1;
        private ToolStripCategorize menuItem_GroupHeader_Tag;
        private ToolStripSeparator menuItem_GroupHeader_Separator2;
        private ToolStripMenuItemEx menuItem_GroupHeader_SaveAs;
        private ToolStripMenuItemEx menuItem_GroupHeader_Delete;
        private ToolStripSeparator menuItem_GroupHeader_Separator3;
        private ToolStripMenuItemEx menuItem_GroupHeader_MoveToFolder;
        private ToolStripMenuItemEx menuItem_GroupHeader_CopyToFolder;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItemEx menuItem_GroupHeader_ExportList;
        private ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToCSV;
        private ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToHTML;
        private ContextMenuStripEx menuStripFilterContext;
        private ToolStripMenuItemEx menuItem_Filter_FilterBy;
        private ToolStripSeparator menuItem_Filter_Separator1;
        private ToolStripMenuItemEx menuItem_Filter_WithAttachments;
        private ToolStripSelectCategory menuItem_Filter_Tag;

        /// <summary>
        /// Tells the shared list infrastructure that every row is a note, which drives category,
        /// delete-text and filter behaviour in the base class and helpers.
        /// </summary>
        public override ItemType ItemType => ItemType.Note;

        #region Properties

        /// <summary>
        /// No editor is bound by default; the grid still works without one, but several note paths
        /// below dereference it.
        /// </summary>
        [DefaultValue(null)]
        public ControlNoteDetail? BoundNoteDetail
        {
            get { return boundNoteDetail; }
            // The handler is detached from the old editor before the field changes, so handlers
            // never pile up. Assigning the same editor twice leaves exactly one subscription, and
            // assigning null leaves none.
            set
            {
                if (boundNoteDetail != null)
                {
                    boundNoteDetail.TitleModified -= BoundNoteDetail_TitleModified;
                }

                boundNoteDetail = value;

                if (boundNoteDetail != null)
                {
                    boundNoteDetail.TitleModified += BoundNoteDetail_TitleModified;
                }
            }
        }

        /// <summary>
        /// Overrides the target folder for new notes so the add-item row only appears when there is
        /// somewhere to put the note.
        /// </summary>
        public override Folder FolderNew
        {
            get { return base.FolderNew; }
            set
            {
                base.FolderNew = value;
                // With no target folder the add row is hidden, which matches OnAddingNewItem and
                // CreateNewNote doing nothing without one.
                DataGrid.ShowAddItemRow = FolderNew != null;
            }
        }

        #endregion

        #region Construction Init and Disposal

        /// <summary>
        /// The constructor sets up the grid defaults, installs the note behaviour, wires the tag
        /// and folder-history menus, and assigns the menu images. InitializeComponent must come
        /// first because every step after it uses the menu fields it creates.
        /// </summary>
        public ControlNoteList()
        {
            InitializeComponent();

            // The list itself is not editable; only the columns that set their own EditMode
            // (title, tag, body) accept edits.
            Editable = false;

            NoItemsText = Controls_baseUIStrings.NoNotesToShow;
            NoItemsSubtitle = Controls_baseUIStrings.NoNotesToShowSubtitle;

            DataGrid.AddNewItemText = Controls_baseUIStrings.AddNewNote;
            DataGrid.ScrollDownWithNewItems = false;
            DataGrid.FullRowSelect = true;
            DataGrid.ShowAddItemRow = true;

            // In multiline mode, text typed into the add row is written to the new note's Title; a
            // null value is stored as an empty string, never as null.
            DataGrid.SetAddItemRowSaveBindingInMultilineModeSetter<NoteItem>((item, newValue) => item.Title = newValue?.ToString() ?? string.Empty);
            DataGrid.UseMultilineStyleAddItemRowInSingleLine = true;
            DataGrid.ShowSelectFilterHeaderRowInSingleLineView = true;

            // Work that reads Program settings or subscribes to global events is skipped in the
            // designer, where only the layout and images below are needed.
            if (!UIUtils.DesignMode)
            {
                columnDefaultConfigPair = ColumnDefaultConfigPair.Notes;
                BehaviourHandler = new NoteItemBehaviour(this);

                // Both tag menus act on this control's selection as note categories; the context
                // and group-header variants are configured the same way.
                menuItem_Context_Tag.SetCategoryGroup(this, ItemType.Note, true);
                menuItem_GroupHeader_Tag.SetCategoryGroup(this, ItemType.Note, true);

                // Folder-history entries call MoveOrCopyToFolder with a concrete folder; move is
                // true here and false for the copy history below, and both treat the action as
                // coming from the context menu.
                Program.MoveToFolderHistory.SetupMenuItemEvents(menuItem_Context_MoveToFolder, FolderType.Note, f => MoveOrCopyToFolder(f, true, true));
                Program.MoveToFolderHistory.SetupMenuItemEvents(menuItem_GroupHeader_MoveToFolder, FolderType.Note, f => MoveOrCopyToFolder(f, true, true));

                Program.CopyToFolderHistory.SetupMenuItemEvents(menuItem_Context_CopyToFolder, FolderType.Note, f => MoveOrCopyToFolder(f, false, true));
                Program.CopyToFolderHistory.SetupMenuItemEvents(menuItem_GroupHeader_CopyToFolder, FolderType.Note, f => MoveOrCopyToFolder(f, false, true));

                // LocaleChanged is a static event, so it holds a reference to this control until
                // Dispose removes the handler.
                SystemEvents.LocaleChanged += SystemEvents_LocaleChanged;
            }

            #region Images

            // Images are assigned outside the design-mode guard, so the designer shows them too.
            menuItem_Context_Print.ImageList = MultiResImageResources.Print;
            menuItem_Context_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
            menuItem_Context_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
            menuItem_Context_Tag.ImageList = MultiResImageResources.TagOutline;
            menuItem_Context_Delete.ImageList = MultiResImageResources.Trash;
            menuItem_Context_SaveAs.ImageList = MultiResImageResources.Save;
            menuItem_Context_Open.ImageList = MultiResImageResources.Open;

            menuItem_Filter_WithAttachments.ImageList = MultiResImageResources.Attachment;
            menuItem_Filter_Tag.ImageList = MultiResImageResources.TagOutline;

            #endregion
        }

        /// <summary>
        /// Removes the static LocaleChanged handler before disposing the designer components, so
        /// the control can be collected once it is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SystemEvents.LocaleChanged -= SystemEvents_LocaleChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows a message in the note popup; the undo flag is passed through unchanged, and Delete
        /// sets it when the deletion is not permanent.
        /// </summary>
        public void RunAnimation(string text, bool undo)
        {
            notePopup.RunAnimation(text, undo);
        }

        public void RunAnimation(ControlAnimatedPopUp.AnimationSetup setup)
        {
            notePopup.RunAnimation(setup);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Repainting is enough, because GetCellText reads the editor's live title for the note
        /// being edited instead of the stored title.
        /// </summary>
        private void BoundNoteDetail_TitleModified(object? sender, EventArgs e)
        {
            DataGrid.Invalidate();
        }

        /// <summary>
        /// Re-reads the localised empty-list texts and the add-row caption before the base class
        /// handles the rest of the culture change.
        /// </summary>
        protected override void Application_CultureChanged(object? sender, EventArgs e)
        {
            NoItemsText = Controls_baseUIStrings.NoNotesToShow;
            NoItemsSubtitle = Controls_baseUIStrings.NoNotesToShowSubtitle;

            DataGrid.AddNewItemText = Controls_baseUIStrings.AddNewNote;

            base.Application_CultureChanged(sender, e);
        }

        /// <summary>
        /// A locale change affects how dates are formatted, so the grid is only repainted; no data
        /// is reloaded.
        /// </summary>
        protected void SystemEvents_LocaleChanged(object? sender, EventArgs e)
        {
            DataGrid.Invalidate();
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// The last active note is stored per folder in FolderColumns. With no FolderColumns the
        /// getter returns null and the setter discards the value.
        /// </summary>
        protected override NoteItem? FolderColumnsLastItem
        {
            get
            {
                if (FolderColumns != null)
                {
                    return FolderColumns.LastActiveNote;
                }
                return null;
            }
            set
            {
                if (FolderColumns != null)
                {
                    FolderColumns.LastActiveNote = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as FolderColumnsLastItem: the flag lives in FolderColumns, reads false when
        /// there is none, and writes are dropped.
        /// </summary>
        protected override bool FolderColumnsEnsureVisible
        {
            get
            {
                if (FolderColumns != null)
                {
                    return FolderColumns.LastNoteEnsureVisible;
                }
                return false;
            }
            set
            {
                if (FolderColumns != null)
                {
                    FolderColumns.LastNoteEnsureVisible = value;
                }
            }
        }

        /// <summary>
        /// When the grid becomes empty the editor is cleared, so it never keeps showing a note that
        /// is no longer listed. This expects BoundNoteDetail to be set.
        /// </summary>
        protected override void OnItemsCountChanged(ItemsCountChangedEventArgs e)
        {
            base.OnItemsCountChanged(e);
            if (DataGrid.ItemsCount == 0)
            {
                BoundNoteDetail!.Note = null;
            }
        }

        /// <summary>
        /// Refreshes the editor when the note it shows is changed in the collection. Only a
        /// single-item Replace or Modified event whose new item equals the editor's note qualifies.
        /// Modified always refreshes the field values; Replace refreshes them only if title,
        /// attachment count, privacy class or body differ. For example, a Replace that changes only
        /// categories skips RefreshControlValues but still runs RefreshCategories.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs<Storage.Application.Note.NoteItem> e)
        {
            if (e.Action == NotifyCollectionChangedAction.Replace || e.Action == NotifyCollectionChangedAction.Modified)
            {
                if (e.NewItems != null && e.OldItems != null && e.NewItems.Count == 1 && e.OldItems.Count == 1 &&
                    e.NewItems[0].Equals(BoundNoteDetail!.Note))
                {

                    var oldItem = e.OldItems[0];
                    var newItem = e.NewItems[0];

                    if (e.Action == NotifyCollectionChangedAction.Modified ||
                        oldItem.Title != newItem.Title ||
                        oldItem.Attachments.Count != newItem.Attachments.Count ||
                        oldItem.PrivacyClass != newItem.PrivacyClass ||
                        oldItem.Body != newItem.Body
                        )
                    {
                        BoundNoteDetail.RefreshControlValues();
                    }

                    // Categories are refreshed on every qualifying event, even when the field
                    // values were left alone above.
                    BoundNoteDetail.RefreshCategories();
                }
            }

            // The base handler runs after the editor is updated, so the grid update follows the
            // editor state.
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Last-modified and attachment columns sort newest first and with-attachments first on the
        /// first click; every other column uses the base default.
        /// </summary>
        protected override SortOrder GetDefaultSortOrder(string columnName)
        {
            if (columnName is NoteItemBehaviour.ColumnNameLastModified
                or NoteItemBehaviour.ColumnNameAttachment)
            {
                return SortOrder.Descending;
            }

            return base.GetDefaultSortOrder(columnName);
        }

        /// <summary>
        /// Pushes a changed date-format setting to the existing date columns without rebuilding
        /// them; it does nothing if another behaviour is installed.
        /// </summary>
        public void UpdateDateSettings()
        {
            if (BehaviourHandler is NoteItemBehaviour note)
            {
                note.UpdateDateSettings();
            }
        }

        #endregion

        #region Note Methods

        /// <summary>
        /// Creates a note only when there is a target folder and an editor. The editor first saves
        /// its current note; only in that callback is the new note added to the folder, focused and
        /// selected. A background task then waits 150 ms and, back on the UI thread, puts the caret
        /// in the editor's title. With no editor the null-conditional call skips everything, even
        /// if a folder is set.
        /// </summary>
        public void CreateNewNote()
        {
            if (FolderNew != null)
            {
                BoundNoteDetail?.SaveNoteAsync(() =>
                {
                    var note = new NoteItem
                    {
                        Title = Controls_baseUIStrings.NewNote,
                        PrivacyClass = NoteConstants.PrivacyClassPublic,
                        Body = string.Empty
                    };

                    // The note is added to the folder's collection, not to the grid, so it appears
                    // in the grid through the folder's view.
                    FolderNew.NoteItems.Add(note);
                    DataGrid.FocusedItem = note;
                    DataGrid.SelectedItems = new[] { note };

                    // Task.Run keeps the UI thread free during the delay, and SafeBeginInvoke
                    // brings the focus call back to it because controls may only be touched there.
                    Task.Run(async () =>
                    {
                        await Task.Delay(150).ConfigureAwait(false);

                        this.SafeBeginInvoke(() =>
                        {
                            BoundNoteDetail.FocusAndSelectTitle();
                        });
                    });
                });
            }
        }

        /// <summary>
        /// Forwards the notes chosen by GetSelectedItems as attachments; from a context menu on an
        /// unselected row this is just that row.
        /// </summary>
        public void ForwardAsAttachment(bool fromContextMenu)
        {
            CommonOperations.ForwardAsAttachment(GetSelectedItems(fromContextMenu));
        }

        /// <summary>
        /// Always uses the current selection, whichever menu entry was clicked.
        /// </summary>
        public void Forward()
        {
            Forward(SelectedItems.ToList());
        }

        /// <summary>
        /// Exactly one note is forwarded as itself; any other count, including zero or several,
        /// goes to ForwardAsAttachment with the whole list.
        /// </summary>
        public void Forward(List<NoteItem> selectedNotes)
        {
            if (selectedNotes.Count == 1)
            {
                CommonOperations.Forward(selectedNotes[0], this);
            }
            else
            {
                CommonOperations.ForwardAsAttachment(selectedNotes);
            }
        }

        /// <summary>
        /// A null target folder is passed through unchanged; the plain menu clicks pass null, while
        /// the history entries pass a folder. An empty selection, including a declined group-header
        /// expansion, returns before anything is moved or copied.
        /// </summary>
        public void MoveOrCopyToFolder(Folder? targetFolder, bool move, bool fromContextMenu = false)
        {
            var selectedNotes = GetSelectedItems(fromContextMenu);

            if (selectedNotes.Count == 0)
            {
                return;
            }

            CommonOperations.MoveOrCopyToFolder(this, selectedNotes, targetFolder, move);
        }

        /// <summary>
        /// Overrides the base delete so that it uses note selection rules and shows the
        /// note-specific popup text.
        /// </summary>
        public override void Delete(bool permanently, bool fromContextMenu = false, bool noConfirmation = false)
        {
            Delete(GetSelectedItems(fromContextMenu), permanently, noConfirmation);
        }

        /// <summary>
        /// Deletes with undo support and only animates when items were really deleted. If the user
        /// cancels or nothing is deleted, no popup appears. ParentForm must be set because it is
        /// dereferenced.
        /// </summary>
        public void Delete(List<NoteItem> selectedNotes, bool permanently, bool noConfirmation)
        {
            if (UIUtils.DeleteItemsWithUndo(ParentForm!, selectedNotes, permanently, noConfirmation, out int itemsDeleted) == UIUtils.DeleteItemsResult.ItemsDeleted)
            {
                // The undo option is offered only for non-permanent deletes, so a permanent delete
                // shows the text without undo.
                this.RunAnimation(UIUtils.GetDeletedItemsText(ItemType.Note, itemsDeleted), !permanently);
            }
        }

        /// <summary>
        /// Opens each chosen note in its own window. If the note shown in the editor is among them,
        /// the editor saves first and the windows open in the save callback, so they load the saved
        /// content. Otherwise they open at once. A fresh list is passed in both branches so later
        /// selection changes cannot alter it.
        /// </summary>
        public void Open(bool fromContextMenu)
        {
            var toOpen = (fromContextMenu ? ActiveItems : SelectedItems).ToList();

            if (toOpen.Contains(BoundNoteDetail!.Note))
            {
                BoundNoteDetail.SaveNoteAsync(() =>
                {
                    UIUtils.OpenMultipleItems(ParentForm, new List<NoteItem>(toOpen), FormNote_Updated);
                });
                return;
            }

            UIUtils.OpenMultipleItems(ParentForm, new List<NoteItem>(toOpen), FormNote_Updated);
        }

        /// <summary>
        /// Printing needs a data source with at least one row; a null source counts as nothing to
        /// print.
        /// </summary>
        public bool CanPrintAll => DataGrid.DataSource != null && DataGrid.DataSource.Count > 0;

        /// <summary>
        /// Prints through the editor's web browser, so without an editor or browser nothing happens
        /// and no message is shown. Several notes are printed when the focused row is selected and
        /// either more than one row is selected or one is selected with no focused item. For
        /// example, three selected rows with focus on one of them print all three, with that one
        /// marked as selected. Focus on an unselected row prints only the focused note. With no
        /// note to print, a warning is shown.
        /// </summary>
        public void PrintAll(bool printPreview)
        {
            var webBrowser = boundNoteDetail?.NoteEditor?.WebBrowser;
            if (boundNoteDetail != null && webBrowser != null)
            {
                if (DataGrid.IsFocusedItemSelected)
                {
                    if ((DataGrid.SelectedItemsCount > 1) ||
                        (DataGrid.SelectedItemsCount == 1 && DataGrid.FocusedItem == null))
                    {
                        var selectedItems = new List<NoteItem>();

                        foreach (NoteItem singleItem in DataGrid.SelectedItems)
                        {
                            selectedItems.Add(singleItem);
                        }

                        if (selectedItems.Count > 0)
                        {
                            NotePrinter.PrintMultipleWithSelected(this, selectedItems, printPreview, DataGrid.FocusedItem as NoteItem, webBrowser);
                        }
                        else
                        {
                            MessageBox.Show(ParentForm!, Controls_baseUIStrings.PleaseSelectMessage, Controls_baseUIStrings.Printing, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        // The multi-note branch always returns here, so the single-note code below
                        // runs only when that branch was not taken.
                        return;

                    }
                }

                if (DataGrid.FocusedItem is NoteItem singleNote)
                {
                    NotePrinter.PrintWithSelected(this, singleNote, printPreview, webBrowser);
                }
                else
                {
                    MessageBox.Show(ParentForm!, Controls_baseUIStrings.PleaseSelectMessage, Controls_baseUIStrings.Printing, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Called when a separate note window reports an update; the editor is refreshed only if
        /// that window's note is the grid's current note.
        /// </summary>
        private void FormNote_Updated(object? sendingForm)
        {
            if (sendingForm is formNote frm && frm.Note!.Equals(CurrentItem))
            {
                boundNoteDetail?.RefreshControlValues();
            }
        }

        #endregion

        /// <summary>
        /// Decides which notes a command acts on. From the keyboard or toolbar, or when the
        /// right-clicked row is part of the selection, it uses the whole selection, but first
        /// expands selected group headers into their rows. If that expansion needs confirmation and
        /// the user declines, it returns an empty list. A right-click on an unselected row acts on
        /// just that row, or on nothing if there is no current item.
        /// </summary>
        private List<NoteItem> GetSelectedItems(bool fromContextMenu)
        {
            if (IsFocusedItemSelected || !fromContextMenu)
            {
                if (DataGrid.SelectRowsOfSelectedGroupHeaders() &&
                    !UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm!))
                {
                    return new List<NoteItem>();
                }

                return new List<NoteItem>(SelectedItems);
            }
            else
            {
                var notes = new List<NoteItem>();
                if (CurrentItem != null)
                {
                    notes.Add(CurrentItem);
                }
                return notes;
            }
        }

        #region Export Notes

        /// <summary>
        /// async void lets click handlers start the save without awaiting it; exceptions are raised
        /// on the UI context, not returned.
        /// </summary>
        public async void SaveAs(bool fromContextMenu)
        {
            await SaveAsAsync(fromContextMenu);
        }

        /// <summary>
        /// Uses the same rule as GetSelectedItems, without the group-header expansion: a
        /// right-click on an unselected row saves only that note, and anything else saves the full
        /// selection.
        /// </summary>
        public async Task SaveAsAsync(bool fromContextMenu)
        {
            var focused = CurrentItem;
            if (focused != null && !IsFocusedItemSelected && fromContextMenu)
            {
                await CommonOperations.SaveAsAsync(this, focused);
            }
            else
            {
                await CommonOperations.SaveAsAsync(this, SelectedItems);
            }
        }
        #endregion

        #region Drag

        protected override void UpdateDragDropEffect(DragEventArgs e)
        {
            base.UpdateDragDropEffect(e);
        }

        #endregion

        private void controlNoteList_DragDrop(object? sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// New is enabled only when a target folder exists, which matches the CreateNewNote guard.
        /// </summary>
        private void menuStripNoDataLocationContext_Opening(object? sender, CancelEventArgs e)
        {
            newToolStripMenuItem.Enabled = FolderNew != null;
        }

        /// <summary>
        /// The tag submenu rebuilds its checked state from the current selection each time the menu
        /// opens.
        /// </summary>
        private void menuStripContext_Opening(object? sender, CancelEventArgs e)
        {
            menuItem_Context_Tag.RefreshState();
        }

        private void menuStripGroupHeader_Opening(object? sender, CancelEventArgs e)
        {
            menuItem_GroupHeader_Tag.RefreshState();
        }

        private void newToolStripMenuItem_Click(object? sender, EventArgs e)
        {
            CreateNewNote();
        }

        /// <summary>
        /// Properties always apply to the current item, never to the whole selection.
        /// </summary>
        private void menuItem_Context_Properties_Click(object? sender, EventArgs e)
        {
            if (CurrentItem != null)
            {
                CommonOperations.ShowProperties(this, CurrentItem);
            }
        }

        /// <summary>
        /// Opens a new VNote view of the current note; nothing happens when there is no current
        /// item.
        /// </summary>
        private void showAsVNoteToolStripMenuItem_Click(object? sender, EventArgs e)
        {
            if (CurrentItem != null)
            {
                formSource.CreateVNoteView(CurrentItem).Show();
            }
        }

        private void menuItem_Context_SaveAs_Click(object? sender, EventArgs e)
        {
            SaveAs(true);
        }

        private void menuItem_Context_Open_Click(object? sender, EventArgs e)
        {
            Open(fromContextMenu: true);
        }

        private void menuItem_Context_Forward_Click(object? sender, EventArgs e)
        {
            Forward();
        }

        /// <summary>
        /// The Print entry always opens the preview, so nothing is sent to the printer directly
        /// from this menu.
        /// </summary>
        private void menuItem_Context_Print_Click(object? sender, EventArgs e)
        {
            PrintAll(true);
        }

        /// <summary>
        /// Does the same as the parent Forward entry: one selected note is forwarded as itself,
        /// several as attachments.
        /// </summary>
        private void menuItem_Context_Forward_Forwad_Click(object? sender, EventArgs e)
        {
            Forward();
        }

        private void menuItem_Context_Forward_ForwardAsAttachment_Click(object? sender, EventArgs e)
        {
            ForwardAsAttachment(fromContextMenu: true);
        }

        /// <summary>
        /// Context-menu delete is non-permanent and asks for confirmation; selection follows
        /// GetSelectedItems.
        /// </summary>
        private void menuItem_Context_Delete_Click(object? sender, EventArgs e)
        {
            Delete(false, true, false);
        }

        /// <summary>
        /// Exports the list through the base class's dialog flow, which is also given the
        /// context-menu flag.
        /// </summary>
        private void menuItem_Context_ExportList_ExportToCSV_Click(object? sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.CSV, true);
        }

        private void menuItem_Context_ExportList_ExportToHTML_Click(object? sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.HTML, true);
        }

        /// <summary>
        /// Passes no target folder, unlike the history entries wired in the constructor; copy
        /// rather than move.
        /// </summary>
        private void menuItem_Context_CopyToFolder_Click(object? sender, EventArgs e)
        {
            MoveOrCopyToFolder(null, false, true);
        }

        private void menuItem_Context_MoveToFolder_Click(object? sender, EventArgs e)
        {
            MoveOrCopyToFolder(null, true, true);
        }

        /// <summary>
        /// The base helper fills the filter tag menu; the lambda tells it how to build a note view
        /// of a folder for that purpose.
        /// </summary>
        private void menuStripFilterContext_Opening(object? sender, CancelEventArgs e)
        {
            OnMenuStripFilterContext_Opening(menuStripFilterContext, menuItem_Filter_Tag, (folder, ct) => folder.CreateNoteView(this, ct));
        }

        /// <summary>
        /// Works as a toggle: clicking the checked entry clears the filter. Otherwise the other
        /// filter entries are unchecked, this one is checked, and a has-attachments flag query is
        /// applied. The menu item's text becomes the filter's label.
        /// </summary>
        private void menuItem_Filter_WithAttachment_Click(object? sender, EventArgs e)
        {
            if (menuItem_Filter_WithAttachments.Checked)
            {
                DismissFilter();
                return;
            }

            ResetFilterContextChecked();
            menuItem_Filter_WithAttachments.Checked = true;

            var groupQuery = new ItemFlagsQuery(ItemFlags.HasAttachments);
            ChangeFilter(new Storage.Filter.Filter(groupQuery, sender.GetToolStripMenuItemExText()));
        }

        /// <summary>
        /// Forwards category changes in the filter tag menu to the base helper, which applies the
        /// matching filter.
        /// </summary>
        private void menuItem_Filter_WithTag_CategoriesChanged(object? sender, EventArgs e)
        {
            OnMenuItem_Filter_Tag_CategoriesChanged(menuItem_Filter_Tag, e);
        }

        /// <summary>
        /// Clicking an already-checked tag filter closes the menu and clears the filter; clicking
        /// it unchecked does nothing here, because selection is handled by CategoryNamesChanged.
        /// </summary>
        private void menuItem_Filter_Tag_Click(object? sender, EventArgs e)
        {
            if (menuItem_Filter_Tag.Checked)
            {
                this.menuStripFilterContext?.Close();
                DismissFilter();
            }
        }

        /// <summary>
        /// The tag filter lists categories from the folder's accounts. For a provider without
        /// accounts, the previously assigned accounts are kept.
        /// </summary>
        protected override void OnFolderChanged(ViewProviderEventArgs args)
        {
            if (args.ViewProvider is IViewProviderWithAccounts accountFolder)
            {
                this.menuItem_Filter_Tag.Accounts = accountFolder.Accounts;
            }

            base.OnFolderChanged(args);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer code that builds the four context menus and hands them to both the grid and
        /// this control. The group-header entries reuse the row context menu's click handlers, so
        /// both menus run the same commands. Layout is suspended while items are added, and the
        /// popup is brought to the top of the z-order last.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(ControlNoteList));
            menuStripNoDataLocationContext = new ContextMenuStripEx(components);
            newToolStripMenuItem = new ToolStripMenuItemEx();
            menuStripContext = new ContextMenuStripEx(components);
            menuItem_Context_Open = new ToolStripMenuItemEx();
            menuItem_Context_Forward = new ToolStripMenuItemEx();
            menuItem_Context_Forward_Forwad = new ToolStripMenuItemEx();
            menuItem_Context_Forward_ForwardAsAttachment = new ToolStripMenuItemEx();
            menuItem_Context_Print = new ToolStripMenuItemEx();
            menuItem_Context_Separator1 = new ToolStripSeparator();
            menuItem_Context_Tag = new ToolStripCategorize();
            menuItem_Context_Separator2 = new ToolStripSeparator();
            menuItem_Context_SaveAs = new ToolStripMenuItemEx();
            menuItem_Context_Delete = new ToolStripMenuItemEx();
            menuItem_Context_Separator3 = new ToolStripSeparator();
            menuItem_Context_MoveToFolder = new ToolStripMenuItemEx();
            menuItem_Context_CopyToFolder = new ToolStripMenuItemEx();
            menuItem_Context_Separator4 = new ToolStripSeparator();
            menuItem_Context_ExportList = new ToolStripMenuItemEx();
            menuItem_Context_ExportList_ExportToCSV = new ToolStripMenuItemEx();
            menuItem_Context_ExportList_ExportToHTML = new ToolStripMenuItemEx();
            menuItem_Context_Separator5 = new ToolStripSeparator();
            menuItem_Context_Properties = new ToolStripMenuItemEx();
            menuItem_Context_ShowAsvNote = new ToolStripMenuItemEx();
            notePopup = new ControlAnimatedPopUp();
            menuStripGroupHeader = new ContextMenuStripEx(components);
            menuItem_GroupHeader_Open = new ToolStripMenuItemEx();
            menuItem_GroupHeader_ForwardAsAttachment = new ToolStripMenuItemEx();
            menuItem_GroupHeader_Print = new ToolStripMenuItemEx();
            menuItem_GroupHeader_Separator1 = new ToolStripSeparator();
            menuItem_GroupHeader_Tag = new ToolStripCategorize();
            menuItem_GroupHeader_Separator2 = new ToolStripSeparator();
            menuItem_GroupHeader_SaveAs = new ToolStripMenuItemEx();
            menuItem_GroupHeader_Delete = new ToolStripMenuItemEx();
            menuItem_GroupHeader_Separator3 = new ToolStripSeparator();
            menuItem_GroupHeader_MoveToFolder = new ToolStripMenuItemEx();
            menuItem_GroupHeader_CopyToFolder = new ToolStripMenuItemEx();
            toolStripSeparator4 = new ToolStripSeparator();
            menuItem_GroupHeader_ExportList = new ToolStripMenuItemEx();
            menuItem_GroupHeader_ExportList_ExportToCSV = new ToolStripMenuItemEx();
            menuItem_GroupHeader_ExportList_ExportToHTML = new ToolStripMenuItemEx();
            menuStripFilterContext = new ContextMenuStripEx(components);
            menuItem_Filter_FilterBy = new ToolStripMenuItemEx();
            menuItem_Filter_Separator1 = new ToolStripSeparator();
            menuItem_Filter_WithAttachments = new ToolStripMenuItemEx();
            menuItem_Filter_Tag = new ToolStripSelectCategory();
            menuStripNoDataLocationContext.SuspendLayout();
            menuStripContext.SuspendLayout();
            menuStripGroupHeader.SuspendLayout();
            menuStripFilterContext.SuspendLayout();
            SuspendLayout();
            // 
            // controlDataGrid
            // 
            resources.ApplyResources(controlDataGrid, "controlDataGrid");
            controlDataGrid.ContextMenuStrip = menuStripContext;
            controlDataGrid.FilterContextMenuStrip = menuStripFilterContext;
            controlDataGrid.GroupHeaderContextMenuStrip = menuStripGroupHeader;
            controlDataGrid.NoDataContextMenuStrip = menuStripNoDataLocationContext;
            // 
            // controlWaiting1
            // 
            resources.ApplyResources(controlWaiting1, "controlWaiting1");
            // 
            // menuStripNoDataLocationContext
            // 
            menuStripNoDataLocationContext.Items.AddRange(new ToolStripItem[] { newToolStripMenuItem });
            menuStripNoDataLocationContext.Name = "menuStripNoDataLocationContext";
            resources.ApplyResources(menuStripNoDataLocationContext, "menuStripNoDataLocationContext");
            menuStripNoDataLocationContext.Opening += menuStripNoDataLocationContext_Opening;
            // 
            // newToolStripMenuItem
            // 
            newToolStripMenuItem.Name = "newToolStripMenuItem";
            resources.ApplyResources(newToolStripMenuItem, "newToolStripMenuItem");
            newToolStripMenuItem.Click += newToolStripMenuItem_Click;
            // 
            // menuStripContext
            // 
            menuStripContext.Items.AddRange(new ToolStripItem[] { menuItem_Context_Open, menuItem_Context_Forward, menuItem_Context_Print, menuItem_Context_Separator1, menuItem_Context_Tag, menuItem_Context_Separator2, menuItem_Context_SaveAs, menuItem_Context_Delete, menuItem_Context_Separator3, menuItem_Context_MoveToFolder, menuItem_Context_CopyToFolder, menuItem_Context_Separator4, menuItem_Context_ExportList, menuItem_Context_Separator5, menuItem_Context_Properties, menuItem_Context_ShowAsvNote });
            menuStripContext.Name = "menuStripContext";
            resources.ApplyResources(menuStripContext, "menuStripContext");
            menuStripContext.Opening += menuStripContext_Opening;
            // 
            // menuItem_Context_Open
            // 
            menuItem_Context_Open.Name = "menuItem_Context_Open";
            resources.ApplyResources(menuItem_Context_Open, "menuItem_Context_Open");
            menuItem_Context_Open.Click += menuItem_Context_Open_Click;
            // 
            // menuItem_Context_Forward
            // 
            menuItem_Context_Forward.DropDownItems.AddRange(new ToolStripItem[] { menuItem_Context_Forward_Forwad, menuItem_Context_Forward_ForwardAsAttachment });
            menuItem_Context_Forward.Name = "menuItem_Context_Forward";
            resources.ApplyResources(menuItem_Context_Forward, "menuItem_Context_Forward");
            menuItem_Context_Forward.Click += menuItem_Context_Forward_Click;
            // 
            // menuItem_Context_Forward_Forwad
            // 
            menuItem_Context_Forward_Forwad.Name = "menuItem_Context_Forward_Forwad";
            resources.ApplyResources(menuItem_Context_Forward_Forwad, "menuItem_Context_Forward_Forwad");
            menuItem_Context_Forward_Forwad.Click += menuItem_Context_Forward_Forwad_Click;
            // 
            // menuItem_Context_Forward_ForwardAsAttachment
            // 
            menuItem_Context_Forward_ForwardAsAttachment.Name = "menuItem_Context_Forward_ForwardAsAttachment";
            resources.ApplyResources(menuItem_Context_Forward_ForwardAsAttachment, "menuItem_Context_Forward_ForwardAsAttachment");
            menuItem_Context_Forward_ForwardAsAttachment.Click += menuItem_Context_Forward_ForwardAsAttachment_Click;
            // 
            // menuItem_Context_Print
            // 
            menuItem_Context_Print.Name = "menuItem_Context_Print";
            resources.ApplyResources(menuItem_Context_Print, "menuItem_Context_Print");
            menuItem_Context_Print.Click += menuItem_Context_Print_Click;
            // 
            // menuItem_Context_Separator1
            // 
            menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
            resources.ApplyResources(menuItem_Context_Separator1, "menuItem_Context_Separator1");
            // 
            // menuItem_Context_Tag
            // 
            menuItem_Context_Tag.Name = "menuItem_Context_Tag";
            menuItem_Context_Tag.ParentItemType = ItemType.None;
            menuItem_Context_Tag.ShowCategoryTreeOnFirstUse = true;
            resources.ApplyResources(menuItem_Context_Tag, "menuItem_Context_Tag");
            menuItem_Context_Tag.UseActiveItems = false;
            // 
            // menuItem_Context_Separator2
            // 
            menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
            resources.ApplyResources(menuItem_Context_Separator2, "menuItem_Context_Separator2");
            // 
            // menuItem_Context_SaveAs
            // 
            menuItem_Context_SaveAs.Name = "menuItem_Context_SaveAs";
            resources.ApplyResources(menuItem_Context_SaveAs, "menuItem_Context_SaveAs");
            menuItem_Context_SaveAs.Click += menuItem_Context_SaveAs_Click;
            // 
            // menuItem_Context_Delete
            // 
            menuItem_Context_Delete.Name = "menuItem_Context_Delete";
            resources.ApplyResources(menuItem_Context_Delete, "menuItem_Context_Delete");
            menuItem_Context_Delete.Click += menuItem_Context_Delete_Click;
            // 
            // menuItem_Context_Separator3
            // 
            menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
            resources.ApplyResources(menuItem_Context_Separator3, "menuItem_Context_Separator3");
            // 
            // menuItem_Context_MoveToFolder
            // 
            menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
            resources.ApplyResources(menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
            menuItem_Context_MoveToFolder.Click += menuItem_Context_MoveToFolder_Click;
            // 
            // menuItem_Context_CopyToFolder
            // 
            menuItem_Context_CopyToFolder.Name = "menuItem_Context_CopyToFolder";
            resources.ApplyResources(menuItem_Context_CopyToFolder, "menuItem_Context_CopyToFolder");
            menuItem_Context_CopyToFolder.Click += menuItem_Context_CopyToFolder_Click;
            // 
            // menuItem_Context_Separator4
            // 
            menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
            resources.ApplyResources(menuItem_Context_Separator4, "menuItem_Context_Separator4");
            // 
            // menuItem_Context_ExportList
            // 
            menuItem_Context_ExportList.DropDownItems.AddRange(new ToolStripItem[] { menuItem_Context_ExportList_ExportToCSV, menuItem_Context_ExportList_ExportToHTML });
            menuItem_Context_ExportList.Name = "menuItem_Context_ExportList";
            resources.ApplyResources(menuItem_Context_ExportList, "menuItem_Context_ExportList");
            // 
            // menuItem_Context_ExportList_ExportToCSV
            // 
            menuItem_Context_ExportList_ExportToCSV.Name = "menuItem_Context_ExportList_ExportToCSV";
            resources.ApplyResources(menuItem_Context_ExportList_ExportToCSV, "menuItem_Context_ExportList_ExportToCSV");
            menuItem_Context_ExportList_ExportToCSV.Click += menuItem_Context_ExportList_ExportToCSV_Click;
            // 
            // menuItem_Context_ExportList_ExportToHTML
            // 
            menuItem_Context_ExportList_ExportToHTML.Name = "menuItem_Context_ExportList_ExportToHTML";
            resources.ApplyResources(menuItem_Context_ExportList_ExportToHTML, "menuItem_Context_ExportList_ExportToHTML");
            menuItem_Context_ExportList_ExportToHTML.Click += menuItem_Context_ExportList_ExportToHTML_Click;
            // 
            // menuItem_Context_Separator5
            // 
            menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
            resources.ApplyResources(menuItem_Context_Separator5, "menuItem_Context_Separator5");
            // 
            // menuItem_Context_Properties
            // 
            menuItem_Context_Properties.Name = "menuItem_Context_Properties";
            resources.ApplyResources(menuItem_Context_Properties, "menuItem_Context_Properties");
            menuItem_Context_Properties.Click += menuItem_Context_Properties_Click;
            // 
            // menuItem_Context_ShowAsvNote
            // 
            menuItem_Context_ShowAsvNote.Name = "menuItem_Context_ShowAsvNote";
            resources.ApplyResources(menuItem_Context_ShowAsvNote, "menuItem_Context_ShowAsvNote");
            menuItem_Context_ShowAsvNote.Click += showAsVNoteToolStripMenuItem_Click;
            // 
            // notePopup
            // 
            resources.ApplyResources(notePopup, "notePopup");
            notePopup.Name = "notePopup";
            // 
            // menuStripGroupHeader
            // 
            menuStripGroupHeader.Items.AddRange(new ToolStripItem[] { menuItem_GroupHeader_Open, menuItem_GroupHeader_ForwardAsAttachment, menuItem_GroupHeader_Print, menuItem_GroupHeader_Separator1, menuItem_GroupHeader_Tag, menuItem_GroupHeader_Separator2, menuItem_GroupHeader_SaveAs, menuItem_GroupHeader_Delete, menuItem_GroupHeader_Separator3, menuItem_GroupHeader_MoveToFolder, menuItem_GroupHeader_CopyToFolder, toolStripSeparator4, menuItem_GroupHeader_ExportList });
            menuStripGroupHeader.Name = "menuStripGroupHeader";
            resources.ApplyResources(menuStripGroupHeader, "menuStripGroupHeader");
            menuStripGroupHeader.Opening += menuStripGroupHeader_Opening;
            // 
            // menuItem_GroupHeader_Open
            // 
            menuItem_GroupHeader_Open.Name = "menuItem_GroupHeader_Open";
            resources.ApplyResources(menuItem_GroupHeader_Open, "menuItem_GroupHeader_Open");
            menuItem_GroupHeader_Open.Click += menuItem_Context_Open_Click;
            // 
            // menuItem_GroupHeader_ForwardAsAttachment
            // 
            menuItem_GroupHeader_ForwardAsAttachment.Name = "menuItem_GroupHeader_ForwardAsAttachment";
            resources.ApplyResources(menuItem_GroupHeader_ForwardAsAttachment, "menuItem_GroupHeader_ForwardAsAttachment");
            menuItem_GroupHeader_ForwardAsAttachment.Click += menuItem_Context_Forward_ForwardAsAttachment_Click;
            // 
            // menuItem_GroupHeader_Print
            // 
            menuItem_GroupHeader_Print.Name = "menuItem_GroupHeader_Print";
            resources.ApplyResources(menuItem_GroupHeader_Print, "menuItem_GroupHeader_Print");
            menuItem_GroupHeader_Print.Click += menuItem_Context_Print_Click;
            // 
            // menuItem_GroupHeader_Separator1
            // 
            menuItem_GroupHeader_Separator1.Name = "menuItem_GroupHeader_Separator1";
            resources.ApplyResources(menuItem_GroupHeader_Separator1, "menuItem_GroupHeader_Separator1");
            // 
            // menuItem_GroupHeader_Tag
            // 
            menuItem_GroupHeader_Tag.Name = "menuItem_GroupHeader_Tag";
            menuItem_GroupHeader_Tag.ParentItemType = ItemType.None;
            menuItem_GroupHeader_Tag.ShowCategoryTreeOnFirstUse = true;
            resources.ApplyResources(menuItem_GroupHeader_Tag, "menuItem_GroupHeader_Tag");
            menuItem_GroupHeader_Tag.UseActiveItems = false;
            // 
            // menuItem_GroupHeader_Separator2
            // 
            menuItem_GroupHeader_Separator2.Name = "menuItem_GroupHeader_Separator2";
            resources.ApplyResources(menuItem_GroupHeader_Separator2, "menuItem_GroupHeader_Separator2");
            // 
            // menuItem_GroupHeader_SaveAs
            // 
            menuItem_GroupHeader_SaveAs.Name = "menuItem_GroupHeader_SaveAs";
            resources.ApplyResources(menuItem_GroupHeader_SaveAs, "menuItem_GroupHeader_SaveAs");
            menuItem_GroupHeader_SaveAs.Click += menuItem_Context_SaveAs_Click;
            // 
            // menuItem_GroupHeader_Delete
            // 
            menuItem_GroupHeader_Delete.Name = "menuItem_GroupHeader_Delete";
            resources.ApplyResources(menuItem_GroupHeader_Delete, "menuItem_GroupHeader_Delete");
            menuItem_GroupHeader_Delete.Click += menuItem_Context_Delete_Click;
            // 
            // menuItem_GroupHeader_Separator3
            // 
            menuItem_GroupHeader_Separator3.Name = "menuItem_GroupHeader_Separator3";
            resources.ApplyResources(menuItem_GroupHeader_Separator3, "menuItem_GroupHeader_Separator3");
            // 
            // menuItem_GroupHeader_MoveToFolder
            // 
            menuItem_GroupHeader_MoveToFolder.Name = "menuItem_GroupHeader_MoveToFolder";
            resources.ApplyResources(menuItem_GroupHeader_MoveToFolder, "menuItem_GroupHeader_MoveToFolder");
            menuItem_GroupHeader_MoveToFolder.Click += menuItem_Context_MoveToFolder_Click;
            // 
            // menuItem_GroupHeader_CopyToFolder
            // 
            menuItem_GroupHeader_CopyToFolder.Name = "menuItem_GroupHeader_CopyToFolder";
            resources.ApplyResources(menuItem_GroupHeader_CopyToFolder, "menuItem_GroupHeader_CopyToFolder");
            menuItem_GroupHeader_CopyToFolder.Click += menuItem_Context_CopyToFolder_Click;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(toolStripSeparator4, "toolStripSeparator4");
            // 
            // menuItem_GroupHeader_ExportList
            // 
            menuItem_GroupHeader_ExportList.DropDownItems.AddRange(new ToolStripItem[] { menuItem_GroupHeader_ExportList_ExportToCSV, menuItem_GroupHeader_ExportList_ExportToHTML });
            menuItem_GroupHeader_ExportList.Name = "menuItem_GroupHeader_ExportList";
            resources.ApplyResources(menuItem_GroupHeader_ExportList, "menuItem_GroupHeader_ExportList");
            // 
            // menuItem_GroupHeader_ExportList_ExportToCSV
            // 
            menuItem_GroupHeader_ExportList_ExportToCSV.Name = "menuItem_GroupHeader_ExportList_ExportToCSV";
            resources.ApplyResources(menuItem_GroupHeader_ExportList_ExportToCSV, "menuItem_GroupHeader_ExportList_ExportToCSV");
            menuItem_GroupHeader_ExportList_ExportToCSV.Click += menuItem_Context_ExportList_ExportToCSV_Click;
            // 
            // menuItem_GroupHeader_ExportList_ExportToHTML
            // 
            menuItem_GroupHeader_ExportList_ExportToHTML.Name = "menuItem_GroupHeader_ExportList_ExportToHTML";
            resources.ApplyResources(menuItem_GroupHeader_ExportList_ExportToHTML, "menuItem_GroupHeader_ExportList_ExportToHTML");
            menuItem_GroupHeader_ExportList_ExportToHTML.Click += menuItem_Context_ExportList_ExportToHTML_Click;
            // 
            // menuStripFilterContext
            // 
            menuStripFilterContext.Items.AddRange(new ToolStripItem[] { menuItem_Filter_FilterBy, menuItem_Filter_Separator1, menuItem_Filter_WithAttachments, menuItem_Filter_Tag });
            menuStripFilterContext.Name = "menuStripFilterContext";
            resources.ApplyResources(menuStripFilterContext, "menuStripFilterContext");
            menuStripFilterContext.Opening += menuStripFilterContext_Opening;
            // 
            // menuItem_Filter_FilterBy
            // 
            resources.ApplyResources(menuItem_Filter_FilterBy, "menuItem_Filter_FilterBy");
            menuItem_Filter_FilterBy.Name = "menuItem_Filter_FilterBy";
            // 
            // menuItem_Filter_Separator1
            // 
            menuItem_Filter_Separator1.Name = "menuItem_Filter_Separator1";
            resources.ApplyResources(menuItem_Filter_Separator1, "menuItem_Filter_Separator1");
            // 
            // menuItem_Filter_WithAttachments
            // 
            menuItem_Filter_WithAttachments.Name = "menuItem_Filter_WithAttachments";
            resources.ApplyResources(menuItem_Filter_WithAttachments, "menuItem_Filter_WithAttachments");
            menuItem_Filter_WithAttachments.Click += menuItem_Filter_WithAttachment_Click;
            // 
            // menuItem_Filter_Tag
            // 
            menuItem_Filter_Tag.Name = "menuItem_Filter_Tag";
            menuItem_Filter_Tag.ParentItemType = ItemType.Note;
            menuItem_Filter_Tag.ShowCategoryTreeOnFirstUse = false;
            resources.ApplyResources(menuItem_Filter_Tag, "menuItem_Filter_Tag");
            menuItem_Filter_Tag.CategoryNamesChanged += menuItem_Filter_WithTag_CategoriesChanged;
            menuItem_Filter_Tag.Click += menuItem_Filter_Tag_Click;
            // 
            // ControlNoteList
            // 
            this.AllowDrop = true;
            this.ContextMenuStrip = menuStripContext;
            this.Controls.Add(notePopup);
            resources.ApplyResources(this, "$this");
            this.FilterContextMenuStrip = menuStripFilterContext;
            this.GroupHeaderContextMenuStrip = menuStripGroupHeader;
            this.Name = "ControlNoteList";
            this.NoDataContextMenuStrip = menuStripNoDataLocationContext;
            this.DragDrop += controlNoteList_DragDrop;
            this.Controls.SetChildIndex(controlDataGrid, 0);
            this.Controls.SetChildIndex(controlWaiting1, 0);
            this.Controls.SetChildIndex(notePopup, 0);
            menuStripNoDataLocationContext.ResumeLayout(false);
            menuStripContext.ResumeLayout(false);
            menuStripGroupHeader.ResumeLayout(false);
            menuStripFilterContext.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Supplies every note-specific decision the generic item list asks for: column creation
        /// and bindings, cell fonts, colours, images and text, group titles, sort fields, the
        /// compact two-line layout, swipe actions and adding new rows. It holds the owning control
        /// to reach its grid, editor and popup.
        /// </summary>
        protected class NoteItemBehaviour : ItemBehaviour
        {
            /// <summary>
            /// Column names used as keys by CreateDataGridColumn, GetColumnConfig, GetSortField,
            /// LayoutFields and the cell handlers; a name missing from CreateDataGridColumn throws.
            /// </summary>
            internal const string ColumnNameAttachment = "Attachment";
            internal const string ColumnNameTitle = "Title";
            internal const string ColumnNameCreated = "Created";
            internal const string ColumnNameLastModified = "LastModified";
            internal const string ColumnNameBody = "Body";
            internal const string ColumnNameAccount = "Account";
            internal const string ColumnNameAccountName = "AccountName";
            internal const string ColumnNameFolder = "Folder";

            /// <summary>
            /// Owning control, used to reach its grid, editor, popup and target folder.
            /// </summary>
            private readonly ControlNoteList parentControl;

            /// <summary>
            /// Compact-layout settings are read once at construction and again only in
            /// ReloadSettings, so setting changes apply only after a reload.
            /// </summary>
            private bool useCompactLayoutForSmallWidth = Program.Settings.UseCompactLayoutInNoteViewForSmallWidth;
            private bool alwaysUseCompactLayout = Program.Settings.AlwaysUseCompactLayoutInNoteView;

            /// <summary>
            /// Subscribes to the grid's per-cell font, colour and tooltip requests so note rows can
            /// be styled column by column.
            /// </summary>
            public NoteItemBehaviour(ControlNoteList parentControl)
                : base(parentControl)
            {
                this.parentControl = parentControl;

                parentControl.DataGrid.CellNeedForegroundColor += DataGrid_CellNeedForegroundColor;
                parentControl.DataGrid.CellNeedFont += DataGrid_CellNeedFont;
                parentControl.DataGrid.CellNeedToolTip += DataGrid_CellNeedToolTip;
            }

            /// <summary>
            /// Only the account icon column gets a tooltip, showing the account name or an empty
            /// string when there is none.
            /// </summary>
            private void DataGrid_CellNeedToolTip(object? sender, DataGridNeedToolTipEventArgs e)
            {
                if (e.Column!.Name == ColumnNameAccount)
                {
                    e.Text = (e.BoundObject is NoteItem note ? AccountUtils.GetAccountName(note) : null) ?? string.Empty;
                    e.Action = CustomToolTipAction.Show;
                }
            }

            /// <summary>
            /// Titles are drawn 10% larger and both date columns 10% smaller than the grid font;
            /// for a 9 pt grid font that is 9.9 pt and 8.1 pt. Other columns keep the grid font
            /// because e.Font is not set.
            /// </summary>
            private void DataGrid_CellNeedFont(object? sender, DataGridCellNeedFontEventArgs e)
            {
                var font = parentControl.DataGrid.Font;

                if (e.Column!.Name == ColumnNameTitle)
                {
                    e.Font = FontCache.CreateFont(font.Name, font.SizeInPoints * 1.1f);
                }
                else if (e.Column.Name == ColumnNameCreated || e.Column.Name == ColumnNameLastModified)
                {
                    e.Font = FontCache.CreateFont(font.Name, font.SizeInPoints * 0.9f);
                }
            }

            /// <summary>
            /// In multiline mode the title uses the theme's first-line colour and every other
            /// column the second-line colour. In single-line mode each row is coloured from its
            /// categories against the grid background, with the theme font colour as the fallback.
            /// </summary>
            private void DataGrid_CellNeedForegroundColor(object? sender, DataGridCellNeedColorEventArgs e)
            {
                if (parentControl.DataGrid.MultiLine)
                {
                    e.Color = e.Column?.Name == ColumnNameTitle ? ThemeManager.Instance.GetActiveTheme(parentControl).MessagesMultilineFirstLineColor : ThemeManager.Instance.GetActiveTheme(parentControl).MessagesMultilineSecondLineColor;
                }
                else
                {
                    e.Color = PaintUtils.GetCategorizableItemColorForDataGrid((ICategorizableItem)e.BoundObject.EnsureNotNull(), parentItemList.Folder, parentControl.DataGrid.BackColor, ThemeManager.Instance.GetActiveTheme(parentControl).MainFormDataGridColors.FontColor);
                }
            }

            /// <summary>
            /// Builds a column for one of the known names, with its width, edit mode, grouping,
            /// binding and images; any other name throws ArgumentOutOfRangeException.
            /// </summary>
            public override DataGridColumn CreateDataGridColumn(string name)
            {
                switch (name)
                {
                    case ColumnNameAttachment:
                        var c = new DataGridColumn(name, UIStrings.Attachment, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                            UseGroups = true,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            UseFixedWidth = true,
                            AllowSelection = false,
                            UseLetterLookup = false
                        };

                        // Attachment grouping uses exactly two groups, one created with 0 and
                        // labelled no attachments, one created with null and labelled with
                        // attachments, and shows their fixed texts.
                        var groups = new List<GroupInterval>();
                        groups.Add(new GroupInterval(0L, Controls_baseUIStrings.NoAttachments));
                        groups.Add(new GroupInterval(null, Controls_baseUIStrings.WithAtachments));
                        c.GroupIntervals = groups;
                        c.GroupTextType = DataGridGroupTextType.ExactValues;

                        SetColumnImages(c);
                        return c;
                    case ColumnNameTitle:
                        // The title is edited in the grid through a custom binding whose setter
                        // writes the value back to the note as a string.
                        return new DataGridColumn(name, UIStrings.Title, 300)
                        {
                            EditMode = EditModeType.Editable,
                            UseGroups = true,
                            UseCustomBinding = true,
                        }.SetBinding<NoteItem>(item => item.Title, (item, value) => item.Title = (string?)value);

                    case ColumnNameCreated:
                        var d = new DataGridColumn(name, UIStrings.Created, 150)
                        {
                            EditMode = EditModeType.ReadOnly,
                            UseGroups = true,
                        };
                        // "g" is the .NET general short date and time pattern; otherwise the
                        // grid's "[smart2]" format is used. UpdateDateSettings later switches
                        // between the same two strings.
                        d.DateTimeFormat = Program.Settings.ShowCompleteDateInNotes ? "g" : "[smart2]";
                        d.UseLetterLookup = false;
                        d.SetBinding<NoteItem>(item => item.Created, null);
                        return d;
                    case ColumnNameLastModified:
                        var e = new DataGridColumn(name, UIStrings.LastModified, 150)
                        {
                            EditMode = EditModeType.ReadOnly,
                            UseGroups = true,
                        };
                        // Last modified groups by date ranges from the universal-date generator,
                        // whereas Created groups by its values.
                        e.GroupIntervalsGenerator = DataGridGroup.GetGroupIntervalsForUniversalDate;
                        e.GroupTextType = DataGridGroupTextType.Intervals;
                        e.DateTimeFormat = Program.Settings.ShowCompleteDateInNotes ? "g" : "[smart2]";
                        e.UseLetterLookup = false;
                        e.SetBinding<NoteItem>(item => item.LastModified, null);
                        return e;
                    // The tag column is edited immediately through a custom control and sorts by
                    // localised category names.
                    case CATEGORY_COLUMN_NAME:
                        return new DataGridColumn(name, UIStrings.Tag, 60)
                        {
                            EditMode = EditModeType.Editable,
                            EditStyle = EditStyleType.Immediately,
                            UseGroups = true,
                            SortFieldCallback = CategoryOperations.LocalizeCategories,
                            UseCustomEditControl = true,
                            CellSpacing = new Padding(2, 1, 2, 1),
                            UseLetterLookup = false,
                            UseCustomBinding = true
                        };
                    case ColumnNameFolder:
                        var fgcol = new DataGridColumn(name, UIStrings.Folder, 150)
                        {
                            GroupTextType = DataGridGroupTextType.FromToString,
                        };
                        // Shows the folder's display name, or null for a note without a folder.
                        fgcol.SetBinding<NoteItem>(item => item.Folder?.DisplayName, null);
                        return fgcol;
                    case ColumnNameBody:
                        var f = new DataGridColumn(name, UIStrings.Body, 300)
                        {
                            EditMode = EditModeType.UserDefined,
                            UseGroups = true,
                        };

                        // The body is stored as HTML and converted to plain text each time the
                        // binding is read, so the grid never shows markup.
                        f.SetBinding<NoteItem>(item => RenriVel.HtmlConversion.HtmlConversion.MakePlainTextFromHtml(item.Body ?? string.Empty, false, true), null);
                        return f;
                    case ColumnNameAccountName:
                        return new DataGridColumn(name, UIStrings.AccountName, 90)
                        {
                            EditMode = EditModeType.ReadOnly,
                            GroupTextType = DataGridGroupTextType.FromToString
                        };
                    // The account column shows only an image per row, supplied by GetCellImage
                    // through its binding images.
                    case ColumnNameAccount:

                        var accountCol = new DataGridColumn(name, UIStrings.AccountIcon, 24)
                        {
                            UseFixedWidth = true,
                            GroupTextType = DataGridGroupTextType.FromToString,
                            EditMode = EditModeType.ReadOnly,
                            DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                            UseBindingImages = true,
                            ContentVerticalAlign = VerticalAlignment.Center
                        };

                        SetColumnImages(accountCol);
                        return accountCol;
                    default:
                        throw new ArgumentOutOfRangeException(name);
                }
            }

            /// <summary>
            /// Builds the grid's note view from the given provider with the requested sort fields;
            /// cancellation goes to the provider.
            /// </summary>
            public override ICollectionView<NoteItem> CreateView(IViewProvider viewProvider, IUIDispatcher? dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
            {
                return viewProvider.CreateNoteView(dispatcher, cancellationToken, sortFields);
            }

            /// <summary>
            /// Only the account column has a per-row image, the account avatar at a scaled 16x16;
            /// every other column gets null.
            /// </summary>
            public override Image? GetCellImage(int rowIndex, DataGridColumn column, NoteItem boundObject)
            {
                if (column.Name == ColumnNameAccount)
                {
                    return boundObject.GetAccountAvatar(ScaleUtils.Scale(parentControl, new Size(16, 16)));
                }
                return null;
            }

            /// <summary>
            /// For the note open in the editor, the title cell shows the editor's unsaved title,
            /// which is why TitleModified only needs a repaint. Other notes show their stored
            /// title, with null shown as empty.
            /// </summary>
            public override string? GetCellText(int rowIndex, DataGridColumn column, NoteItem boundObject)
            {
                switch (column.Name)
                {
                    case ColumnNameTitle:
                        if (boundObject.Equals(parentControl.BoundNoteDetail!.Note))
                        {
                            return parentControl.BoundNoteDetail.Title;
                        }
                        return boundObject.Title ?? string.Empty;
                    case ColumnNameAccountName:
                        return AccountUtils.GetAccountName(boundObject);
                    default:
                        return base.GetCellText(rowIndex, column, boundObject);
                }
            }

            public override ColumnConfig? GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all)
            {
                // The phone and tablet row views and the note module's own views (ColumnDefaultConfigPair.Notes)
                // get a config here; every other kind returns null.
                if (kind != ColumnConfigKind.RowViewPhone && kind != ColumnConfigKind.RowViewTablet
                    && kind != ColumnConfigKind.Notes && kind != ColumnConfigKind.NotesWithFolder)
                    return null;

                // Last modified is both a visible column and the default sort column, sorted
                // descending below.
                const string sortColumn = ColumnNameLastModified;
                var sortCol = new ColumnItem(sortColumn, 100);

                // Every supported kind starts with these five columns. Body is added in the
                // compact layout, folder for tablet, NotesWithFolder or all, account name only for
                // all, and account for all or tablet. For example, RowViewTablet without compact
                // layout and with all false gives seven columns.
                var columns = new List<ColumnItem>()
                {
                     new (ColumnNameAttachment, 22),
                     new (ColumnNameTitle, 300),
                     new (ColumnNameCreated, 100),
                     new (CATEGORY_COLUMN_NAME, 90),
                     sortCol,
                };

                if (UseCustomLayout)
                {
                    columns.Add(new ColumnItem(ColumnNameBody, 150));
                }

                //folder
                if (kind == ColumnConfigKind.RowViewTablet || kind == ColumnConfigKind.NotesWithFolder || all)
                {
                    columns.Add(new ColumnItem(ColumnNameFolder, 150));
                }
                //account name
                if (all)
                {
                    columns.Add(new ColumnItem(ColumnNameAccountName, 120));
                }
                //account
                if (all || kind == ColumnConfigKind.RowViewTablet)
                {
                    columns.Add(new ColumnItem(ColumnNameAccount, 24));
                }

                return new ColumnConfig(kind, columns.ToArray(), sortCol.Name, SortOrder.Descending, multiline);
            }

            public override BaseDataObject GetDataObject(IEnumerable<NoteItem> items)
            {
                return NoteDataObject.Create(items);
            }

            /// <summary>
            /// An empty string is returned as the font-selection binding property for notes.
            /// </summary>
            public override string? GetFontSelectionBindingProperty()
            {
                return string.Empty;
            }

            /// <summary>
            /// Group titles come from the group's first note. Category, folder path and account
            /// columns are handled here; other columns keep the text already set in the event
            /// arguments.
            /// </summary>
            public override void NeedGroupTitle(object? sender, DataGridNeedGroupTitleEventArgs e)
            {
                switch (e.Column.Name)
                {
                    case CATEGORY_COLUMN_NAME:
                        e.Text = CategoryOperations.GetCategoryDisplayNames((NoteItem)e.Group[0].EnsureNotNull(), parentItemList.Folder);
                        break;
                    case ColumnNameFolder:
                        // A folder group title needs the note's Folder; it is dereferenced without
                        // a check.
                        e.Text = ((NoteItem)e.Group[0].EnsureNotNull()).Folder!.DisplayPath;
                        break;
                    case ColumnNameAccount:
                    case ColumnNameAccountName:
                        e.Text = AccountUtils.GetAccountName((NoteItem)e.Group[0].EnsureNotNull());
                        break;
                }
            }

            /// <summary>
            /// Account icon and account name share one sort; any column not listed, such as Body,
            /// falls back to last modified.
            /// </summary>
            public override SortField GetSortField(string columnName)
            {
                return columnName switch
                {
                    ColumnNameTitle => NoteSort.Title,
                    ColumnNameCreated => NoteSort.Created,
                    ColumnNameLastModified => NoteSort.LastModified,
                    ColumnNameAttachment => NoteSort.HasAttachments,
                    CATEGORY_COLUMN_NAME => NoteSort.GetCategorySort(CategoryOperations.LocalizeCategoryName),
                    ColumnNameAccount => NoteSort.Account,
                    ColumnNameAccountName => NoteSort.Account,
                    ColumnNameFolder => NoteSort.Folder,
                    _ => NoteSort.LastModified
                };
            }

            /// <summary>
            /// After an in-grid edit to a row with a non-negative index, the editor reloads its
            /// fields and the popup reports the save; negative row indexes skip both.
            /// </summary>
            public override void OnValueChanged(object? sender, DataGridValueChangedEventArgs e)
            {
                base.OnValueChanged(sender, e);

                if (e.RowIndex > -1)
                {
                    parentControl.BoundNoteDetail.RefreshControlValues();
                    parentControl.notePopup.RunAnimation(Controls_baseUIStrings.NoteSaved, false);
                }
            }

            /// <summary>
            /// The new row is stored only when a target folder exists, and then the save popup is
            /// shown. Without one the item is returned unsaved.
            /// </summary>
            public override object OnAddingNewItem(object itemToAdd)
            {
                if (parentControl.FolderNew != null)
                {
                    parentControl.FolderNew.NoteItems.Add((NoteItem)itemToAdd);
                    parentControl.notePopup.RunAnimation(Controls_baseUIStrings.NoteSaved, false);
                }

                return itemToAdd;
            }

            /// <summary>
            /// The editor is cleared before a blank public note is handed out for the add row, so
            /// the pane does not keep showing the previous note while the new one is typed.
            /// </summary>
            public override object OnNeedItemToAdd()
            {
                parentControl.BoundNoteDetail.Note = null;
                return new NoteItem { Title = string.Empty, PrivacyClass = NoteConstants.PrivacyClassPublic, Body = string.Empty };
            }

            /// <summary>
            /// Column header and binding images are rebuilt after scaling, because SetColumnImages
            /// bakes the scaled size into the bitmaps.
            /// </summary>
            public override void Scale()
            {
                base.Scale();

                foreach (var col in parentControl.DataGrid.Columns)
                {
                    SetColumnImages(col);
                }
            }

            /// <summary>
            /// Makes theme-tinted bitmaps at the scaled icon size. The attachment column gets a
            /// header image plus a per-row image shown when HasAttachments is true. The account
            /// header uses the header tint, or a fallback colour when that tint is transparent.
            /// Other columns are left unchanged.
            /// </summary>
            private void SetColumnImages(DataGridColumn column)
            {
                var theme = ThemeManager.Instance.GetActiveTheme(parentItemList);
                var scale = ScaleUtils.Scale(parentControl, new Size(16, 16));

                switch (column.Name)
                {
                    case ColumnNameAttachment:
                        column.Image = (Bitmap)MultiResImageResources.Attachment.GetSuitableImageForSizeRecolored(null, scale, Color.Black, theme.MainFormGridHeaderImageTintColor).EnsureNotNull();
                        column.SetBindingImage<NoteItem>(item => item.HasAttachments, MultiResImageResources.Attachment.GetSuitableImageForSizeRecolored(null, scale, Color.Black, theme.MainFormGridImageTintColor).EnsureNotNull());
                        break;
                    case ColumnNameAccount:
                        column.Image = (Bitmap)MultiResImageResources.UserOutline.GetSuitableImageForSizeRecolored(null, scale, Color.Black, CommonPaintUtils.ReplaceWhenTransparent(theme.MainFormGridHeaderImageTintColor, GridImageHeaderFallbackColor));
                        break;
                }
            }

            /// <summary>
            /// Changes only the date columns whose format differs from the setting, so unchanged
            /// columns are not reassigned.
            /// </summary>
            public void UpdateDateSettings()
            {
                string dateFormat = Program.Settings.ShowCompleteDateInNotes ? "g" : "[smart2]";

                foreach (var col in parentControl.DataGrid.Columns)
                {
                    if (col.Name is ColumnNameCreated or ColumnNameLastModified)
                    {
                        if (col.DateTimeFormat != dateFormat)
                        {
                            col.DateTimeFormat = dateFormat;
                        }
                    }
                }
            }

            /// <summary>
            /// When the small-width option is on, it alone decides: the compact layout is used
            /// while the grid is narrower than the scaled width limit, and the always option is not
            /// consulted. Only when it is off does the always option force the compact layout.
            /// </summary>
            public override bool UseCustomLayout
            {
                get
                {
                    var limit = ScaleUtils.Scale(parentControl, Program.Settings.NoteViewCompactLayoutWidth);

                    if (useCompactLayoutForSmallWidth)
                        return parentControl.DataGrid.Width < limit;

                    if (alwaysUseCompactLayout)
                        return true;

                    return false;
                }
            }

            /// <summary>
            /// Places each column in the compact two-line row. topPadding centres the two lines
            /// vertically: with a row height of 40 and a line height of 14, (40 - 28 - 0) / 2 gives
            /// 6, and a row shorter than two lines gives 0. imageVerticalOffset centres 16-pixel
            /// icons in a line, so a line height of 20 gives 2 and 14 gives 0. Body and account
            /// text use the muted scolor; the rest use the control text colour. Columns not listed
            /// keep their previous position.
            /// </summary>
            public override void LayoutFields(ControlDataGrid controlDataGrid, DataGridRefreshMultilineContentPositionsEventArgs e)
            {
                const int separatorHeight = 0;

                // ReSharper disable once SuggestVarOrType_BuiltInTypes
                int topPadding = Math.Max(0,
                    (parentItemList.DataGrid.CurrentRowHeightUnscaled - (2 * e.LineHeight) - separatorHeight) / 2);

                int imageVerticalOffset = Math.Max(0, e.LineHeight - 16) / 2;

                var scolor = ColorMixer.Mix(SystemColors.ControlText, SystemColors.ControlDark, 0.3f);

                foreach (var col in controlDataGrid.Columns)
                {
                    switch (col.Name)
                    {
                        case ColumnNameTitle:
                            col.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, 0,
                                new Padding(3 + e.HorizontalMargin + 24, topPadding, 10, 0), true, SystemColors.ControlText, TextFormatFlags.NoPadding | TextFormatFlags.Bottom);
                            break;
                        case ColumnNameLastModified:
                            col.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, 0,
                                new Padding(22, topPadding + 1, 6, 0), true, SystemColors.ControlText, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
                            break;
                        case ColumnNameBody:
                            col.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 3, 0,
                                new Padding(3 + e.HorizontalMargin + 24, topPadding + separatorHeight, 10, 0), true,
                                scolor, TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter);
                            break;
                        case ColumnNameAttachment:
                            col.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 1, 24,
                                new Padding(6, topPadding + separatorHeight + imageVerticalOffset, 10, 0), true, SystemColors.ControlText, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
                            break;
                        case CATEGORY_COLUMN_NAME:
                            col.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 2, 24,
                                new Padding(3 + e.HorizontalMargin + 24, topPadding + separatorHeight, 7, 0), true, SystemColors.ControlText, TextFormatFlags.VerticalCenter);
                            break;
                        case ColumnNameAccount:
                            col.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 0,
                                new Padding(3, topPadding + separatorHeight + imageVerticalOffset, 8, 0), true, scolor, TextFormatFlags.Right);
                            break;
                    }
                }
            }

            /// <summary>
            /// Re-reads the compact-layout flags and the grouping setting; UseCustomLayout uses the
            /// new flags the next time it is read.
            /// </summary>
            public override void ReloadSettings()
            {
                useCompactLayoutForSmallWidth = Program.Settings.UseCompactLayoutInNoteViewForSmallWidth;
                alwaysUseCompactLayout = Program.Settings.AlwaysUseCompactLayoutInNoteView;
                parentControl.DataGrid.UseGroups = Program.Settings.UseGroupsInNotesView;
            }

            /// <summary>
            /// Row activation opens the whole selection, not just the activated row, because
            /// fromContextMenu is false.
            /// </summary>
            public override void OnOpen(object sender, EventArgs e)
            {
                parentControl.Open(false);
            }

            /// <summary>
            /// A swipe on a group header acts on every note in the group, and a swipe on a row acts
            /// on that note. Forward sends one note as itself and several as attachments; Delete is
            /// non-permanent and asks for confirmation. Other actions are left to the base class.
            /// </summary>
            public override void RowSwipeActionPerformed(object? sender, DataGridRowSwipeActionEventArgs e)
            {
                base.RowSwipeActionPerformed(sender, e);

                IEnumerable<NoteItem>? items = null;

                if (e.BoundObject is DataGridGroup group)
                {
                    items = group.DataSource.Cast<NoteItem>();
                }
                else if (e.BoundObject is NoteItem item)
                {
                    items = new List<NoteItem> { item };
                }

                if (items != null)
                {
                    if (e.ActionTag is RowSwipeAction action)
                    {
                        switch (action)
                        {
                            case RowSwipeAction.Forward:
                                parentControl.Forward(items.ToList());
                                break;
                            case RowSwipeAction.Delete:
                                parentControl.Delete(items.ToList(), false, false);
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// The swipe direction picks the left or right setting; if that setting does not
            /// convert to a RowSwipeAction, no swipe is set up.
            /// </summary>
            public override void RowSwipeStart(object? sender, DataGridRowSwipeEventArgs e)
            {
                if (RowSwipeActionConverter.TryGetRowSwipeAction(
                    e.SwipeDirection == ControlDataGrid.RowSwipeDirection.Left ? Program.Settings.NotesSwipeLeftActionOption : Program.Settings.NotesSwipeRightActionOption, out RowSwipeAction action))
                {
                    SetSwipe(sender, e, action);
                }
            }

            public override void OnMultilineChanged()
            {
                base.OnMultilineChanged();
            }

            /// <summary>
            /// Persists the user's grouping toggle so ReloadSettings and later views use it.
            /// </summary>
            public override void OnUseGroupsChanged(bool useGroups)
            {
                Program.Settings.UseGroupsInNotesView = useGroups;
            }

            /// <summary>
            /// This is the link from grid selection to the editor: each time the current item
            /// changes, the editor is given it, including null when nothing is current.
            /// </summary>
            protected override void UpdateSelectedItem()
            {
                if (parentControl.boundNoteDetail != null)
                {
                    parentControl.boundNoteDetail.Note = parentControl.CurrentItem;
                }
            }

            /// <summary>
            /// Highlighting happens only while a highlight query is set; title cells highlight the
            /// words from TitleQuery terms and body cells those from BodyQuery terms.
            /// </summary>
            protected override void DataGrid_ColumnNeedHighlightWord(object? sender, DataGridColumnNeedHighlightWordEventArgs e)
            {
                if (parentItemList.HighlightQuery == null)
                    return;

                if (e.Column.Name == ColumnNameTitle)
                {
                    e.HighlightWords = GetValueFromSearchQuery<TitleQuery>();
                }
                else if (e.Column.Name == ColumnNameBody)
                {
                    e.HighlightWords = GetValueFromSearchQuery<BodyQuery>();
                }
            }

            /// <summary>
            /// Rebuilds column images so their tints follow the new theme.
            /// </summary>
            public override void OnThemeChanged()
            {
                foreach (var col in parentItemList.DataGrid.Columns)
                {
                    SetColumnImages(col);
                }
            }

            /// <summary>
            /// The body column is never offered as the shown sort column, which matches
            /// GetSortField having no body sort.
            /// </summary>
            public override bool ShouldDisplaySortColumn(string column)
            {
                return column != ColumnNameBody;
            }
        }
    }
}
