/*
 * Prepares the item context menu for the current selection and carries out its commands: attendee
 * replies, printing, expand, collapse and select all. It also lets the user choose which folders
 * feed the list and supplies the grid's per-cell text, colours, drawing and click behaviour. The
 * folder chooser and the folder-property handler both end in setDataSourceAsync(true). The
 * choosingFolders field stops the handler from queuing one reload per folder while the chooser
 * rewrites flags. The grid handlers act only on cells whose bound object is an ITodoItem, or an
 * ICategorizable item for colours, and leave other rows to the grid's defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Schedule.Attendee;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;

namespace RenriVel.UI.Controls.ControlSidebar
{
    // Context menu and grid handlers that ControlSidebarBoxToDo.Designer.cs wires up.
    public partial class ControlSidebarBoxToDo
    {
        private void menuStripContext_Opening(object sender, CancelEventArgs e)
        {
            // The selection is read once, so every visibility test below sees the same set of
            // items.
            var items = ActiveItems.ToList();
            bool hasMails = items.OfType<MailItem>().Any();

            // Only the selected event items decide how the attendee reply items and their
            // separator are shown.
            RenriVel.UI.Schedule.CommonOperations.ContextMenuAttendeeUpdateState(items.OfType<EventItem>(), menuItem_Context_Accepted, menuItem_Context_Declined,
                menuItem_Context_Tentative, menuItem_Context_Completed, menuItem_Context_InProgress, menuItem_Context_Separator3);

            // Reply, reply all and forward show as soon as any selected item is a mail, even when
            // tasks or events are selected with it.
            menuItem_Context_Reply.Visible = menuItem_Context_ReplyAll.Visible = menuItem_Context_Forward.Visible = menuItem_Context_Separator4.Visible = hasMails;
            // Header and source need exactly one selected item, and that item must be a mail,
            // which matches handlers that act on the first mail only.
            menuItem_Context_ShowMailHeader.Visible = menuItem_Context_ShowMailSource.Visible = menuItem_Context_Separator8.Visible = hasMails && items.Count == 1;
            // Print is enabled for the three kinds the print handler knows; a selection of only
            // other items, such as contacts, leaves it disabled.
            menuItem_Context_Print.Enabled = items.Any(i => i is TaskItem || i is EventItem || i is MailItem);

            // With nothing selected the menu does not open at all, so no command runs on an empty
            // selection.
            e.Cancel = items.Count == 0;
        }

        private void chooseFoldersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog offers mail and task folders.
            using (var form = new RenriVel.UI.Forms.formSelectFolder(null, FolderType.Mail | FolderType.Task, true, true))
            {
                // The dialog is preselected with the folders whose items count toward the to-do list.
                var previous = new List<Folder>();
                foreach (Folder folder in form.Folders)
                {
                    if (!folder.ExcludeFromToDo)
                        previous.Add(folder);
                }
                form.SelectedFolders = previous;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Suppresses the folder-property handler while flags are rewritten below.
                    choosingFolders = true;

                    // The dialog's result is copied into a list, so the Contains checks below test
                    // against a fixed set.
                    var selected = new List<Folder>(form.SelectedFolders);
                    // Every chosen folder is included, including folders that were excluded before
                    // the dialog opened.
                    foreach (Folder folder in selected)
                        folder.ExcludeFromToDo = false;

                    // Only folders that were pre-checked and are now unchecked get excluded.
                    foreach (Folder folder in previous)
                    {
                        // Example: previously included {A, B}, now selected {B, C}. B and C get
                        // ExcludeFromToDo = false and A gets true. Folders that were neither
                        // included before nor selected keep their flag unchanged.
                        if (!selected.Contains(folder))
                            folder.ExcludeFromToDo = true;
                    }

                    // The guard is lifted before the reload, so later flag changes made elsewhere
                    // reload the list again.
                    choosingFolders = false;
                    // The reload is forced because the FilterRepresentation has not changed, and
                    // an unforced reload would be skipped.
                    setDataSourceAsync(true);
                }
            }
        }

        /// <summary>
        /// Only changes to Flags count, and only while updateViews is set. The reload is queued to
        /// the control's thread through SafeBeginInvoke rather than run inside the handler.
        /// </summary>
        private void Folder_AnyFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The chooser sets the flag on many folders and reloads once itself.
            if (!choosingFolders && updateViews && e.PropertyName == nameof(Folder.Flags))
                RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, new MethodInvoker(() => setDataSourceAsync(true)));
        }

        private void menuItem_Context_ExpandAll_Click(object sender, EventArgs e)
        {
            controlDataGrid.ExpandAll();
        }

        private void menuItem_Context_CollapseAll_Click(object sender, EventArgs e)
        {
            controlDataGrid.CollapseAll();
        }

        private void menuItem_Context_SelectAll_Click(object sender, EventArgs e)
        {
            controlDataGrid.SelectAll();
        }

        // Clicking the reply that is already checked does nothing, so the same state is not set again.
        private void setAttendeeState(ToolStripMenuItem menuItem, StandardAttendeePartStatus status)
        {
            if (menuItem.CheckState != CheckState.Checked)
                RenriVel.UI.Schedule.CommonOperations.AttendeeSetState(ActiveItems.OfType<EventItem>(), status);
        }

        private void menuItem_Context_Accepted_Click(object sender, EventArgs e)
        {
            setAttendeeState(menuItem_Context_Accepted, StandardAttendeePartStatus.Accepted);
        }

        private void menuItem_Context_Declined_Click(object sender, EventArgs e)
        {
            setAttendeeState(menuItem_Context_Declined, StandardAttendeePartStatus.Declined);
        }

        private void menuItem_Context_Tentative_Click(object sender, EventArgs e)
        {
            setAttendeeState(menuItem_Context_Tentative, StandardAttendeePartStatus.Tentative);
        }

        private void menuItem_Context_Completed_Click(object sender, EventArgs e)
        {
            setAttendeeState(menuItem_Context_Completed, StandardAttendeePartStatus.Completed);
        }

        private void menuItem_Context_InProgress_Click(object sender, EventArgs e)
        {
            // The in-progress menu item maps to the InProcess status.
            setAttendeeState(menuItem_Context_InProgress, StandardAttendeePartStatus.InProcess);
        }

        private void menuItem_Context_Print_Click(object sender, EventArgs e)
        {
            // A mixed selection is printed kind by kind, each with its own printer: tasks, then
            // events, then mails. A kind with no selected items is skipped.
            var items = ActiveItems.ToList();

            var tasks = items.OfType<TaskItem>().ToList();
            if (tasks.Count > 0)
                RenriVel.Printing.Task.TaskPrinter.PrintMultiple(this, tasks, new RenriVel.Printing.Task.TaskDetailView(), true);

            var events = items.OfType<EventItem>().ToList();
            if (events.Count > 0)
                RenriVel.Printing.Event.EventPrinter.PrintMultiple(this, null, events, new RenriVel.Printing.Event.EventTableView(), true);

            // Mails are cast to IMail, the type the mail printer takes.
            var mails = items.OfType<MailItem>().Cast<RenriVel.Mail.IMail>().ToList();
            if (mails.Count > 0)
                RenriVel.UI.Mail.MailPrinter.PrintMultiple(this, mails, true);
        }

        private void controlDataGrid_DrawCell(object sender, DrawDataGridCellEventArgs e)
        {
            // Completed items are drawn struck through in the gray of disabled labels.
            if (e.Column == summaryColumn && e.BoundObject is ITodoItem item && item.IsCompleted)
            {
                // The grid's font with Strikeout added is created per draw and disposed right
                // after the text is drawn.
                using (var font = new System.Drawing.Font(e.Font, e.Font.Style | System.Drawing.FontStyle.Strikeout))
                    TextRenderer.DrawText(e.Graphics, item.Summary, font, e.Bounds, RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.LabelDisabled,
                        TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                // Marking the cell handled stops the grid's own drawing of it, so the text is not
                // drawn twice. Every other cell is drawn normally.
                e.Handled = true;
            }
        }

        private void controlDataGrid_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
        {
            // Without a details manager, a focus change updates nothing.
            toDoDetailsManager?.Update();
        }

        /// <summary>
        /// Only a left click in the completed column toggles the item; other buttons and columns
        /// leave it as it is.
        /// </summary>
        private void controlDataGrid_CellClicked(object sender, DataGridCellClickedEventArgs e)
        {
            // The completed column toggles the task done or the mail flag cleared.
            if (e.Column == completedColumn && e.MouseButtons == MouseButtons.Left && e.BoundObject is ITodoItem item)
                item.IsCompleted = !item.IsCompleted;
        }

        private void controlDataGrid_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
        {
            if (e.Column == dueColumn && e.BoundObject is ITodoItem item)
            {
                // DateTime.MinValue and MaxValue are shown as an empty cell. Date-only items show
                // the short date, and the others use the general "g" format, which gives the short
                // date plus the short time.
                if (item.Due == DateTime.MinValue || item.Due == DateTime.MaxValue)
                    e.Value = "";
                else
                    e.Value = item.DateOnly ? item.Due.ToShortDateString() : item.Due.ToString("g");
            }
        }

        private void controlDataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
        {
            // Items that can carry categories get their text colour from PaintUtils, which is
            // given the grid's back colour and the current colour. Other items keep the grid's
            // colour.
            if (e.BoundObject is RenriVel.Storage.Application.ICategorizableItem item)
                e.Color = PaintUtils.GetCategorizableItemColorForDataGrid(item, null, controlDataGrid.BackColor, e.Color);
        }

        private void controlDataGrid_HoveredRowChanged(object sender, DataGridHoveredRowChangedEventArgs e)
        {
            // The completed column shows its gray check or flag only on the hovered row.
            controlDataGrid.InvalidateWithCheck(e.OldHoveredRow);
            // Both the row left and the row entered are repainted, so the mark disappears from one
            // and appears on the other.
            controlDataGrid.InvalidateWithCheck(e.HoveredRow);
        }

        private void controlTextQuickAdd_KeyDown(object sender, KeyEventArgs e)
        {
            // The quick-add box creates the task itself on Enter and clears on Escape; the keys
            // go no further, so the box neither beeps nor closes a dialog.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                e.SuppressKeyPress = true;
        }
    }
}
