/*
 * Header and context-menu handlers for the list. They toggle grouping and select mode, and build
 * the sort menu from the grid columns: a primary level holding a nested secondary level. Sort
 * column and direction changes are written to the active config, mirrored into the other mode's
 * config when it has that column, and saved to FolderColumns, after which the view is rebuilt. The
 * same part copies the column layout to other folders, decides and performs drag-and-drop effects,
 * and exports the grid to a CSV or HTML file.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage.Query;
using RenriVel.UI.Forms;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.UI.DataObjects;
using RenriVel.UI;
using System.IO;
using RenriVel.Storage.Application;
using RenriVel.Objects;
using RenriVel.Common.UI;
using Microsoft.Win32;
using ControlDataGrid = RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.UI.Controls
{
    partial class controlItemListGeneric<TBaseItem, TBaseItemCollection>
    {
        protected override void contextMenu_ShowInGroups_Click(object sender, EventArgs e)
        {
            // The check mark is flipped first; the grid and the handler then both follow the new
            // state.
            this.menuItem_Context_ShowInGroups.Checked = !this.menuItem_Context_ShowInGroups.Checked;
            this.DataGrid.UseGroups = menuItem_Context_ShowInGroups.Checked;
            this.behaviourHandler.OnUseGroupsChanged(menuItem_Context_ShowInGroups.Checked);
        }

        protected override void menuColumns_Opening(object sender, CancelEventArgs e)
        {
            // Menu state is synced on every opening. Copying to other folders is offered only with
            // a column folder. The select item's text names the action that a click would take.
            this.menuItem_Context_ShowInGroups.Checked = this.DataGrid.UseGroups;

            menuItem_Context_ApplyColumnConfigurationOtherFolders.Visible = this.FolderColumns != null;

            if (this.controlDataGrid.CurrentOperation != ControlDataGrid.ControlDataGrid.DataGridOperation.SelectionMode)
            {
                this.menuItem_Context_Select.Text = Resources.UI.Controls_base.EnterSelectModeInDataGridHeaderContextMenu;
            }
            else
            {
                this.menuItem_Context_Select.Text = Resources.UI.Controls_base.ExitSelectModeInDataGridHeaderContextMenu;
            }

            fillContextMenuWithColumns(this.menuItem_Context_Sort.DropDownItems, true);
        }

        protected override void controlDataGrid_MultilineContextMenuOpening(object sender, DataGridMultilineContextMenuOpeningEventArgs e)
        {
            // The multiline header menu offers only the sort entries.
            e.ContextMenu.Items.Clear();

            fillContextMenuWithColumns(e.ContextMenu.Items, true);
        }

        private void fillContextMenuWithColumns(ToolStripItemCollection items, bool isPrimary)
        {
            // Items are collected in a list and added with one AddRange.
            items.Clear();
            /** This prevents context menu from flickering in newer windows **/
            List<ToolStripItem> itemsToAdd = new List<ToolStripItem>();

            var currentConfig = this.CurrentColumnConfig;

            /** Sets sort order **/
            var columnSortOrder = isPrimary ? currentConfig.PrimarySortOrder : currentConfig.SecondarySortOrder;
            if (columnSortOrder == SortOrder.None)
            {
                columnSortOrder = this.GetDefaultSortOrder(isPrimary ? currentConfig.PrimarySortColumn : currentConfig.SecondarySortColumn);
            }

            /** Sort items **/
            ToolStripMenuItemEx item = new ToolStripMenuItemEx(Resources.UI.Controls_base.Ascending);
            // The "Primary" suffix in the tag tells sortOrderItem_Click which level the direction
            // item belongs to.
            item.Tag = "sortAscending" + (isPrimary ? "Primary" : string.Empty);
            item.Checked = columnSortOrder == SortOrder.Ascending;
            item.Click += sortOrderItem_Click;
            itemsToAdd.Add(item);

            item = new ToolStripMenuItemEx(Resources.UI.Controls_base.Descending);
            item.Tag = "sortDescending" + (isPrimary ? "Primary" : string.Empty);
            item.Checked = columnSortOrder == SortOrder.Descending;
            item.Click += sortOrderItem_Click;
            itemsToAdd.Add(item);

            itemsToAdd.Add(new ToolStripSeparator { });

            foreach (var column in DataGrid.Columns)
            {
                item = new ToolStripMenuItemEx(column.Text);
                // Column entries carry their DataGridColumn. changeSort reads its Name, and the
                // entry matching the level's sort column is checked.
                item.Tag = column;

                if(isPrimary)
                {
                    item.Click += contextMenu_Sort_Click;
                }
                else
                {
                    item.Click += contextMenu_SecondarySort_Click;
                }

                if (column.Name == (isPrimary ? currentConfig.PrimarySortColumn : currentConfig.SecondarySortColumn))
                {
                    item.Checked = true;
                }
                itemsToAdd.Add(item);
            }
            if (isPrimary)
            {
                itemsToAdd.Add(new ToolStripSeparator { });

                item = new ToolStripMenuItemEx(Resources.UI.Controls_base.SecondarySort);
                itemsToAdd.Add(item);

                // The primary level adds a secondary submenu filled by one recursive call with
                // isPrimary false. That call adds no further submenu, so recursion stops at depth
                // one.
                fillContextMenuWithColumns(item.DropDownItems, false);
            }

            items.AddRange(itemsToAdd.ToArray());
        }

        private void sortOrderItem_Click(object sender, EventArgs e)
        {
            // Clicking the direction already checked does nothing; the other direction reverses
            // the sort. For example, tag "sortDescending" without the suffix reverses the
            // secondary sort.
            if (!((ToolStripMenuItem)sender).Checked)
            {
                bool isPrimary = ((ToolStripMenuItem)sender).Tag as string == "sortAscendingPrimary"
                    || ((ToolStripMenuItem)sender).Tag as string == "sortDescendingPrimary";
                reverseSort(isPrimary);
            }
        }

        private void SecondarySortReverseItem_Click(object sender, EventArgs e)
        {
            // Focus and horizontal scroll are saved before the secondary direction is reversed.
            // The active config is saved to the column folder before the view rebuild.
            saveFocusedItem();
            DataGrid.ResetHorizontalScrollbarOnDataSourceChange = false;

            reverseSort(false);
            if (this.FolderColumns != null)
            {
                CurrentColumnConfig.SaveToFolder(this.FolderColumns);
            }

            refreshColumnConfigWithCheck();
        }

        private void contextMenu_Sort_Click(object sender, EventArgs e)
        {
            changeSort(sender as ToolStripMenuItem, true);
        }

        private void contextMenu_SecondarySort_Click(object sender, EventArgs e)
        {
            changeSort(sender as ToolStripMenuItem, false);
        }

        private void changeSort(ToolStripMenuItem item, bool primary)
        {
            // Focus and scroll are saved and the horizontal reset is turned off before the sort
            // changes.
            saveFocusedItem();
            DataGrid.ResetHorizontalScrollbarOnDataSourceChange = false;

            var column = ((ControlDataGrid.DataGridColumn)item.Tag).Name;
            bool changed = false;
            var currentConfig = this.CurrentColumnConfig;
            // Only a column different from the current one for that level changes anything.
            // setSortOrder(string) also resets the direction to the column default, and only then
            // is the view rebuilt.
            if (primary)
            {
                if (column != currentConfig.PrimarySortColumn)
                {
                    this.setSortOrder(column, true);
                    changed = true;
                }
            }
            else
            {
                if (column != currentConfig.SecondarySortColumn)
                {
                    this.setSortOrder(column, false);
                    changed = true;
                }
            }

            if (changed)
            {
                refreshColumnConfigWithCheck();
            }
        }

        private void reverseSort(bool primary)
        {
            saveFocusedItem();
            DataGrid.ResetHorizontalScrollbarOnDataSourceChange = false;

            var columnConfig = this.CurrentColumnConfig;
            // The effective direction (None replaced by the column default) is flipped. If it is
            // still None, nothing is stored, but the view is rebuilt either way.
            var order = primary ? columnConfig.PrimarySortOrder : columnConfig.SecondarySortOrder;
            if (order == SortOrder.None)
            {
                order = this.GetDefaultSortOrder(primary ? columnConfig.PrimarySortColumn : columnConfig.SecondarySortColumn);
            }
            switch (order)
            {
                case SortOrder.Ascending:
                    order = SortOrder.Descending;
                    break;
                case SortOrder.Descending:
                    order = SortOrder.Ascending;
                    break;
            }

            if (order != SortOrder.None)
            {
                setSortOrder(order, primary);
            }

            refreshColumnConfigWithCheck();
        }

        private void setSortOrder(SortOrder order, bool primary, bool save = true)
        {
            bool multiline = DataGrid.MultiLine;
            var columnConfig = this.CurrentColumnConfig;
            // The inactive mode's config is loaded too, so a sort change made in one layout
            // carries over to the other.
            var columnConfigOtherMode = multiline ? this.ColumnConfig : this.ColumnConfigMultiline;
            if (primary)
            {
                columnConfig.PrimarySortOrder = order;
            }
            else
            {
                columnConfig.SecondarySortOrder = order;
            }
            // save is false when the controller applies a sort during RefreshColumns; nothing is
            // written to the folder then.
            if (save && this.FolderColumns != null)
            {
                columnConfig.SaveToFolder(this.FolderColumns);
            }
            // The other mode's config is changed only if it contains the sort column of that
            // level. For example, sorting single-line by a column absent from the multiline layout
            // leaves the multiline config as it was.
            if (columnConfigOtherMode.Columns.Select(c => c.Name).Contains(primary ? columnConfig.PrimarySortColumn : columnConfig.SecondarySortColumn))
            {
                if (primary)
                {
                    columnConfigOtherMode.PrimarySortOrder = order;
                }
                else
                {
                    columnConfigOtherMode.SecondarySortOrder = order;
                }
                if (save && this.FolderColumns != null)
                {
                    columnConfigOtherMode.SaveToFolder(this.FolderColumns);
                }
            }
        }

        private void setSortOrder(string column, bool primary, bool save = true)
        {
            bool multiline = DataGrid.MultiLine;
            var columnConfig = this.CurrentColumnConfig;
            var columnConfigOtherMode = multiline ? this.ColumnConfig : this.ColumnConfigMultiline;
            if (primary)
            {
                columnConfig.PrimarySortColumn = column;
                // Picking a new column always restarts at that column's default direction, in both
                // configs.
                columnConfig.PrimarySortOrder = this.GetDefaultSortOrder(column);
            }
            else
            {
                columnConfig.SecondarySortColumn = column;
                columnConfig.SecondarySortOrder = this.GetDefaultSortOrder(column);
            }
            if (save && this.FolderColumns != null)
            {
                columnConfig.SaveToFolder(this.FolderColumns);
            }

            // Mirrored only when the other mode's config lists the column, as for direction
            // changes.
            if (columnConfigOtherMode.Columns.Select(c => c.Name).Contains(column))
            {
                if (primary)
                {
                    columnConfigOtherMode.PrimarySortColumn = column;
                    columnConfigOtherMode.PrimarySortOrder = this.GetDefaultSortOrder(column);
                }
                else
                {
                    columnConfigOtherMode.SecondarySortColumn = column;
                    columnConfigOtherMode.SecondarySortOrder = this.GetDefaultSortOrder(column);
                }
                if (save && this.FolderColumns != null)
                {
                    columnConfigOtherMode.SaveToFolder(this.FolderColumns);
                }
            }
        }

        protected override void customizeCurrentViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UISettingsManager.ShowSettings("ListsAppearance");
        }
        protected override void contextMenu_ApplyColumnConfigurationOtherFolders_Click(object sender, EventArgs e)
        {
            // The folder picker is limited to the item type of this list's Usual layout; an
            // unmapped layout kind throws here.
            ItemType itemType = GetItemTypeFromColumnConfig();

            formSelectFolder.FormSelectFolderOptions options = new formSelectFolder.FormSelectFolderOptions { FolderType = itemType, Checkboxes = true, CheckSubfolders = true, DefaultTypeOnly = true, ShowArchive = true};

            using (formSelectFolder form = new formSelectFolder(options))
            {
                if (form.ShowDialog(this.ParentForm) == DialogResult.OK)
                {
                    // The source folder's layout kind is computed once and compared with each
                    // target's. For example, a mail folder copied onto a search folder differs
                    // (Usual against Searching) and triggers the prompt.
                    ColumnConfigKind defaultConfig = GetFolderColumnDefaultConfig(this.FolderColumns);
                    bool applyDifferentType = false;
                    bool dontAsk = false;
                    int count = 0;
                    List<Folder> checkedFolders = new List<Folder>(form.SelectedFolders);
                    FormLongOperation.InitOperation(Resources.UI.Controls_base.UpdatingColumnConfiguration, () =>
                    {
                        foreach (Folder checkedFolder in checkedFolders)
                        {
                            // Checked folders of other item types are skipped without asking.
                            if ((checkedFolder.Type & itemType) != 0)
                            {
                                bool apply = GetFolderColumnDefaultConfig(checkedFolder) == defaultConfig || applyDifferentType;
                                if (!apply && !dontAsk)
                                {
                                    // The prompt runs through Marshalling.SafeInvoke on the
                                    // control's thread. Ticking the verification box stores the
                                    // answer in applyDifferentType and stops further prompts.
                                    Marshalling.SafeInvoke(this, new MethodInvoker(() =>
                                    {
                                        RenriVel.Common.UI.TaskDialog.TaskDialog dialog = new Common.UI.TaskDialog.TaskDialog {
                                            WindowTitle = Resources.UI.Controls_base.DifferentFolderTypeFoundTitle,
                                            MainIcon = MessageBoxIcon.Warning,
                                            MainInstruction = string.Format(Resources.UI.Controls_base.DifferentFolderTypeFoundInstruction, checkedFolder.DisplayName),
                                            Content = string.Format(Resources.UI.Controls_base.DifferentFolderTypeFoundContent, checkedFolder.DisplayName, FolderColumns.DisplayName),
                                            CommonButtons = Common.UI.TaskDialog.TaskDialogCommonButtons.Yes | Common.UI.TaskDialog.TaskDialogCommonButtons.No,
                                            VerificationFlagChecked = false,
                                            VerificationText = Resources.UI.Controls_base.DifferentFolderTypeFoundVerification,
                                            DefaultButton = (int)DialogResult.Yes
                                        };
                                        if (dialog.Show() == (int)DialogResult.Yes)
                                        {
                                            apply = true;
                                        }
                                        if (dialog.VerificationFlagChecked)
                                        {
                                            dontAsk = true;
                                            applyDifferentType = apply;
                                        }
                                    }));
                                }
                                if (apply)
                                {
                                    // ColumnConfig.Copy receives both layout kinds so it can
                                    // convert between them. Each copied folder is counted for the
                                    // final message.
                                    ColumnConfig.Copy(this.FolderColumns, checkedFolder, defaultConfig, GetFolderColumnDefaultConfig(checkedFolder));
                                    count++;
                                }
                            }
                        }
                    });
                    // The completion message appears only when at least one folder was updated.
                    if (count > 0)
                    {
                        RenriVel.Common.UI.MessageBox.Show(this.ParentForm, string.Format(Resources.UI.Controls_base.UpdatingColumnConfigurationCompleteText, count),
                                        Resources.UI.Controls_base.UpdatingColumnConfigurationCompleteCaption,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                    }
                }
            }
        }

        private ItemType GetItemTypeFromColumnConfig()
        {
            // Maps the Usual layout kind to an item type. Any kind not listed throws
            // NotImplementedException.
            switch (this.ColumnDefaultConfigPair.Usual)
            {
                case ColumnConfigKind.ContactsAddressBook:
                case ColumnConfigKind.ContactsPhoneList:
                case ColumnConfigKind.ContactsByCompany:
                case ColumnConfigKind.ContactsByLocation:
                case ColumnConfigKind.ContactsCustom:
                case ColumnConfigKind.ContactsAddressBookWithFolder:
                case ColumnConfigKind.ContactsPhoneListWithFolder:
                case ColumnConfigKind.ContactsByCompanyWithFolder:
                case ColumnConfigKind.ContactsByLocationWithFolder:
                case ColumnConfigKind.ContactsCustomWithFolder:
                case ColumnConfigKind.ContactsPeople:
                case ColumnConfigKind.ContactsPeopleWithFolder:
                    return ItemType.Contact;
                case ColumnConfigKind.Events:
                case ColumnConfigKind.EventsWithFolder:
                    return ItemType.Event;
                case ColumnConfigKind.Mail:
                case ColumnConfigKind.MailOutgoing:
                case ColumnConfigKind.MailWithFolder:
                case ColumnConfigKind.MailOutgoingWithFolder:
                case ColumnConfigKind.Conversations:
                case ColumnConfigKind.ConversationsOutgoing:
                case ColumnConfigKind.ConversationsWithAccount:
                case ColumnConfigKind.ConversationsOutgoingWithAccount:
                    return ItemType.Mail;
                case ColumnConfigKind.Tasks:
                case ColumnConfigKind.TasksWithFolder:
                    return ItemType.Task;
                case ColumnConfigKind.IndexedAttachmentsSender:
                case ColumnConfigKind.IndexedAttachmentsReceiver:
                case ColumnConfigKind.IndexedAttachmentsMixed:
                    return ItemType.MailAttachment;
                case ColumnConfigKind.Notes:
                case ColumnConfigKind.NotesWithFolder:
                    return ItemType.Note;
                default:
                    throw new NotImplementedException();
            }
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            if (e.Data is BaseDataObject baseDataObject)
            {
                // The chosen effect is recorded on this program's data objects before the base
                // handler runs. The paste runs only when an effect was allowed.
                baseDataObject.PreferredDropEffect = e.Effect;
            }

            base.OnDragDrop(e);
            if (e.Effect != DragDropEffects.None)
            {
                PasteFromDataObject(e.Data);
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            // The effect is recomputed on enter and on every move, because the held keys can
            // change during a drag.
            UpdateDragDropEffect(e);
            base.OnDragEnter(e);
        }
        protected override void OnDragOver(DragEventArgs e)
        {
            UpdateDragDropEffect(e);
            base.OnDragOver(e);
        }

        /// <summary>
        /// Decides what kind of drop effect can be used.
        /// </summary>
        /// <param name="e">The event args</param>
        protected virtual void UpdateDragDropEffect(DragEventArgs e)
        {
            if (FolderNew != null)
            {
                // Bit 8 of KeyState is the Ctrl key. A drop back onto the same list without Ctrl
                // is refused; with Ctrl it falls through to the checks below.
                if (Equals(e.Data.GetData("DragAndDropKey"), dragAndDropKey)
                    && (e.KeyState & 8) == 0)
                {
                    e.Effect = DragDropEffects.None;
                }
                else if (e.Data.GetDataPresent(DataFormats.FileDrop)
                    || MailAttachmentDataObject.IsMailAttachmentDataObject(e.Data))
                {
                    /** Always copy on external drop **/
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    // The Folder flag is removed so only the item kinds the folder holds are
                    // compared with the types the data can become.
                    ItemType folderType = FolderNew.Type & ~ItemType.Folder;
                    ItemType dataType =
                        MailDataObject.GetCompatibleItemTypes(e.Data)
                        | ScheduleDataObject.GetCompatibleItemTypes(e.Data)
                        | ContactDataObject.GetCompatibleItemTypes(e.Data);

                    // A shared type moves by default and copies with Ctrl. Mail dropped on an
                    // event or task folder always copies. For example, dragging mail onto a task
                    // folder gives Copy whether or not Ctrl is held.
                    if ((folderType & dataType) != 0)
                    {
                        /** Same type **/
                        e.Effect = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
                    }
                    else if (((folderType & (ItemType.Event | ItemType.Task)) != 0)
                            && ((dataType & ItemType.Mail) != 0))
                    {
                        /** Ctrl not allowed **/
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
            } else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Exports datagrid with GUI - Save file dialog
        /// </summary>
        public void ExportWithGUI(ControlDataGrid.ControlDataGrid.ExportFormat format, bool exportHeaders)
        {
            using (FileFolderBrowserDialogEx.SaveFileDialogEx saveFileDialog = new FileFolderBrowserDialogEx.SaveFileDialogEx())
            {
                var extension = string.Empty;
                var filter = string.Empty;
                var defaultExtension = string.Empty;
                // Only Text and Html formats set a filter and a default extension; any other
                // format leaves both empty. The suggested file name is "export".
                switch (format)
                {
                    case ControlDataGrid.ControlDataGrid.ExportFormat.Text:
                        extension = "export";
                        defaultExtension = "csv";
                        filter = "csv files (*.csv)|*.csv";
                        break;
                    case ControlDataGrid.ControlDataGrid.ExportFormat.Html:
                        extension = "export";
                        defaultExtension = "htm";
                        filter = "HTML Files (*.htm)|*.htm";
                        break;
                }

                saveFileDialog.FileName = extension;
                saveFileDialog.Filter = filter;
                saveFileDialog.DefaultExt = defaultExtension;
                saveFileDialog.RestoreDirectory = true;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        // The export is written in UTF-8. Any SystemException during writing
                        // resets the cursor and shows the error text.
                        File.WriteAllText(saveFileDialog.FileName, controlDataGrid.Export(format, exportHeaders), Encoding.UTF8);
                        Cursor.Current = Cursors.Default;
                    }
                    catch (SystemException e)
                    {
                        Cursor.Current = Cursors.Default;
                        RenriVel.Common.UI.MessageBox.Show(String.Format(Resources.UI.Controls_base.ErrorOccurredWhenExportingTableData, e.Message),
                            Resources.UI.Controls_base.ExportError,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            }
        }
        
        protected override void menuItem_Context_Select_Click(object sender, EventArgs e)
        {
            // Toggles the grid's select mode; the menu text set in menuColumns_Opening matches
            // this choice.
            if (this.controlDataGrid.CurrentOperation != ControlDataGrid.ControlDataGrid.DataGridOperation.SelectionMode)
            {
                this.controlDataGrid.EnterSelectMode();
            }
            else
            {
                this.controlDataGrid.CancelSelectMode();
            }
        }
    }
}
