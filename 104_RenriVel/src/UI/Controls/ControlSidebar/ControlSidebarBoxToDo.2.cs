/*
 * Handles user actions on the to-do sidebar grid: context-menu commands, keyboard shortcuts,
 * starting a drag, and opening items for editing. The grid holds mixed ITodoItem objects (mail,
 * tasks, events, contacts). Most handlers take ActiveItems or SelectedItems, sort them by runtime
 * type, and pass each group to the matching CommonOperations helper for mail, schedule or
 * contacts. Deleting goes through UIUtils.DeleteItemsWithUndo. Moving and copying go through
 * MoveOrCopyToFolder. The grouping option is written to Program.Settings so it persists.
 */
using System;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Views;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Interop;
using RenriVel.Mail;
using RenriVel.Schedule;
using RenriVel.Settings;
using RenriVel.UI.Categories;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Mail;
using RenriVel.UI.Forms;
using RenriVel.UI.Schedule;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RenriVel.UI.Contacts;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Mail.Data;
using RenriVel.UI.Controls.RightSpine;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public partial class ControlSidebarBoxToDo : ControlSidebarBox, IUIDispatcher, ICategoryGroupEditable, ISidebarDatagridContainer
    {
        #region Helper

        /// <summary>
        /// Opens the editor that matches the item's runtime type. Tasks and events both go to
        /// ShowEditScheduleObjectDialog, each through its own cast. An item that is none of the
        /// four checked types is silently ignored.
        /// </summary>
        private void showFormForItem(ITodoItem item)
        {
            if (item is MailItem)
            {
                UI.Mail.CommonOperations.Open(ParentForm, (MailItem)item);
            }
            else if (item is TaskItem)
            {
                Schedule.CommonOperations.ShowEditScheduleObjectDialog((TaskItem)item);
            }
            else if (item is ContactItem)
            {
                UI.Forms.formContact.ShowContactForm((ContactItem)item, null);
            }
            else if (item is EventItem)
            {
                Schedule.CommonOperations.ShowEditScheduleObjectDialog((EventItem)item);
            }
        }

        #endregion

        #region context menu

        /// <summary>
        /// Sorts the active items into three buckets and saves each non-empty bucket separately, so
        /// a mixed selection can trigger up to three save operations. MailItem is tested before
        /// IScheduleObject, so an item matching both goes only to the mail bucket. Tasks and events
        /// both end up in the schedulable bucket. Items matching no test are skipped.
        /// </summary>
        private void menuItem_Context_SaveAs_Click(object sender, EventArgs e)
        {
            List<MailItem> mailsToSave = new List<MailItem>();
            List<IScheduleObject> schedulableToSave = new List<IScheduleObject>();
            List<ContactItem> contactsToSave = new List<ContactItem>();

            foreach (ITodoItem item in ActiveItems)
            {
                if (item is MailItem)
                {
                    mailsToSave.Add((MailItem)item);
                }
                else if (item is IScheduleObject)
                {
                    schedulableToSave.Add((IScheduleObject)item);
                }
                else if (item is ContactItem)
                {
                    contactsToSave.Add((ContactItem)item);
                }
            }

            if (mailsToSave.Count > 0)
            {
                if (mailsToSave.Count == 1)
                {
                    UI.Mail.CommonOperations.SaveAs(FindForm(), mailsToSave[0]);
                }
                else
                {
                    global::RenriVel.UI.Mail.CommonOperations.SaveAs(FindForm(), mailsToSave);
                }
            }

            if (schedulableToSave.Count > 0)
            {
                if (schedulableToSave.Count == 1)
                {
                    // Both branches call SaveAs with a sequence; the single-item case passes a
                    // one-element sequence.
                    UI.Schedule.CommonOperations.SaveAs(schedulableToSave.Take(1));
                }
                else
                {
                    UI.Schedule.CommonOperations.SaveAs(schedulableToSave);
                }
            }

            if (contactsToSave.Count > 0)
            {
                if (contactsToSave.Count == 1)
                {
                    UI.Contacts.CommonOperations.SaveAs(FindForm(), contactsToSave[0]);
                }
                else
                {
                    // Contacts have no multi-item save here, so each contact gets its own SaveAs
                    // call on the owning form.
                    contactsToSave.ForEach(c => UI.Contacts.CommonOperations.SaveAs(FindForm(), c));
                }
            }
        }

        private void menuItem_Context_Delete_Click(object sender, EventArgs e)
        {
            // The context-menu delete is never permanent. Confirmation is skipped only when
            // UIUtils.IsFusePressed is true at click time.
            Delete(ActiveItems, false, UIUtils.IsFusePressed);
        }

        private void menuItem_Context_MarkAsCompleted_Click(object sender, EventArgs e)
        {
            // Iterates over a copy of ActiveItems, so the loop is not disturbed if setting
            // IsCompleted changes the underlying collection.
            foreach (ITodoItem item in new List<ITodoItem>(ActiveItems))
            {
                item.IsCompleted = true;
            }
        }

        private void menuItem_ContextNoSelectedItem_NewTask_Click(object sender, EventArgs e)
        {
            // A null folder means there is nowhere to create the task, and nothing is shown.
            // Otherwise the new task form opens with the current time.
            Folder folder = UIUtils.GetDefaultFolderTaskCreate();
            if (folder != null)
            {
                formTask.ShowTaskForm(folder, DateTime.Now);
            }
        }

        private void menuItem_Options_ShowGroups_Click(object sender, EventArgs e)
        {
            controlDataGrid.UseGroups = ((ToolStripMenuItem)sender).Checked;
            Program.Settings.SetValue("ToDoUseGroups", controlDataGrid.UseGroups);
        }

        #endregion

        #region DataGrid

        /// <summary>
        /// Builds the same buckets as SaveAs, but only one kind of item is dragged. Mail wins over
        /// schedule objects, and schedule objects win over contacts; the method returns after the
        /// first non-empty bucket. For example, two mails plus one task drag only the two mails.
        /// </summary>
        private void controlDataGrid_ItemDrag(object sender, DataGridItemDragEventArgs e)
        {
            List<MailItem> mailsToSave = new List<MailItem>();
            List<IScheduleObject> schedulableToSave = new List<IScheduleObject>();
            List<ContactItem> contactsToSave = new List<ContactItem>();

            foreach (ITodoItem item in ActiveItems)
            {
                if (item is MailItem)
                {
                    mailsToSave.Add((MailItem)item);
                }
                else if (item is IScheduleObject)
                {
                    schedulableToSave.Add((IScheduleObject)item);
                }
                else if (item is ContactItem)
                {
                    contactsToSave.Add((ContactItem)item);
                }
            }

            if (mailsToSave.Count > 0)
            {
                MailDataObject data = MailDataObject.Create(mailsToSave);
                DoDragDrop(data, DragDropEffects.All | DragDropEffects.Link);
                return;
            }
            if (schedulableToSave.Count > 0)
            {
                ScheduleDataObject data = ScheduleDataObject.Create(schedulableToSave);
                DoDragDrop(data, DragDropEffects.All | DragDropEffects.Link);
                return;
            }
            if (contactsToSave.Count > 0)
            {
                // The second argument to ContactDataObject.Create is passed as null.
                ContactDataObject data = ContactDataObject.Create(contactsToSave, null);
                DoDragDrop(data, DragDropEffects.All | DragDropEffects.Link);
            }
        }

        /// <summary>
        /// Acts only on keys nothing else has handled. Each branch that consumes a key sets
        /// Handled. Most shortcuts compare Modifiers for equality, so extra modifiers cancel them:
        /// Ctrl+Shift+A does not select all.
        /// </summary>
        private void controlDataGrid_ProcessCommandKeys(object sender, KeyEventArgs e)
        {
            if (!e.Handled)
            {
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        // Delete works on SelectedItems. Shift held together with any other
                        // modifiers makes the deletion permanent. The fuse modifier read from the
                        // same key event skips confirmation.
                        Delete(SelectedItems, (e.Modifiers & Keys.Shift) != 0, UIUtils.IsFuseModifierPressed(e));
                        e.Handled = true;
                        break;
                    case Keys.A:
                        if (e.Modifiers == Keys.Control)
                        {
                            controlDataGrid.SelectAll();
                            e.Handled = true;
                        }
                        break;
                    // Insert falls through to the C case, so Ctrl+Insert copies just like Ctrl+C.
                    case Keys.Insert:
                    case Keys.C:
                        if (e.Modifiers == Keys.Control)
                        {
                            CopyToClipboard(false);
                            e.Handled = true;
                        }
                        break;
                    case Keys.X:
                        if (e.Modifiers == Keys.Control)
                        {
                            CopyToClipboard(true);
                            e.Handled = true;
                        }
                        break;
                    case Keys.F:
                        // F has three meanings by exact modifier set: Ctrl forwards, Ctrl+Shift
                        // opens search, and Ctrl+Alt forwards as an attachment.
                        switch (e.Modifiers)
                        {
                            case Keys.Control:
                                PerformMailAction(false, global::RenriVel.UI.Mail.CommonOperations.MailActionType.Forward);
                                e.Handled = true;
                                break;
                            case (Keys.Control | Keys.Shift):
                                showSearch();
                                e.Handled = true;
                                break;
                            case (Keys.Control | Keys.Alt):
                                PerformMailAction(false, global::RenriVel.UI.Mail.CommonOperations.MailActionType.ForwardAsAttachment);
                                e.Handled = true;
                                break;
                        }
                        break;
                    case Keys.R:
                        // Ctrl+R replies to all, while Ctrl+Shift+R replies only to the sender.
                        switch (e.Modifiers)
                        {
                            case Keys.Control:
                                PerformMailAction(false, global::RenriVel.UI.Mail.CommonOperations.MailActionType.ReplyAll);
                                e.Handled = true;
                                break;
                            case (Keys.Control | Keys.Shift):
                                PerformMailAction(false, global::RenriVel.UI.Mail.CommonOperations.MailActionType.Reply);
                                e.Handled = true;
                                break;
                        }
                        break;
                    case Keys.Q:
                        if (e.Modifiers == Keys.Control)
                        {
                            List<MailItem> mailsToMark = new List<MailItem>();

                            foreach (ITodoItem item in SelectedItems)
                            {
                                if (item is MailItem)
                                    mailsToMark.Add((MailItem)item);
                            }

                            // Groups mails by folder so each folder's MailItems receives one
                            // MarkAsRead call with only its own mails. For example, three mails in
                            // one folder and one in another give two calls, with three items and
                            // one item. With no mails selected, no call is made.
                            mailsToMark.GroupBy(c => c.Folder).ToList().ForEach(g => g.Key.MailItems.MarkAsRead(g.ToList()));

                            e.Handled = true;
                        }

                        break;
                    case Keys.U:
                        if (e.Modifiers == Keys.Control)
                        {
                            List<MailItem> mailsToMark = new List<MailItem>();

                            foreach (ITodoItem item in SelectedItems)
                            {
                                if (item is MailItem)
                                    mailsToMark.Add((MailItem)item);
                            }

                            // Same per-folder grouping as the Ctrl+Q branch, but the mails are
                            // marked unread.
                            mailsToMark.GroupBy(c => c.Folder).ToList().ForEach(g => g.Key.MailItems.MarkAsUnread(g.ToList()));

                            e.Handled = true;
                        }

                        break;
                }

                // Category shortcuts are a fallback, tried only if the switch left the key
                // unhandled and Control alone is held. The key code, cast to int, is the lookup
                // value for GetCategory.
                if ((!e.Handled) && e.Modifiers == Keys.Control && RenriVel.UI.Categories.CommonOperations.IsAShortcut(e.KeyCode))
                {
                    var category = Program.CategoryManager.GetCategory((int)e.KeyCode);

                    // When no category matches the key, Handled stays false and the key passes on.
                    if (category != null)
                    {
                        GroupToggleCategory(SelectedCategoriesItems, category);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike drag and SaveAs, tasks and events get separate buckets here. Only one kind
        /// reaches the clipboard, in priority order mail, task, event, then contact; a selection of
        /// mails and contacts copies only the mails. Passing true for move gives cut semantics.
        /// </summary>
        private void CopyToClipboard(bool move)
        {
            List<MailItem> selectedMailItems = new List<MailItem>();
            List<TaskItem> selectedTaskItems = new List<TaskItem>();
            List<EventItem> selectedEventItems = new List<EventItem>();
            List<ContactItem> selectedContactItems = new List<ContactItem>();

            foreach (ITodoItem item in SelectedItems)
            {
                if (item is MailItem)
                {
                    selectedMailItems.Add((MailItem)item);
                }
                else if (item is TaskItem)
                {
                    selectedTaskItems.Add((TaskItem)item);
                }
                else if (item is ContactItem)
                {
                    selectedContactItems.Add((ContactItem)item);
                }
                else if (item is EventItem)
                {
                    selectedEventItems.Add((EventItem)item);
                }
            }

            if (selectedMailItems.Count > 0)
            {
                UI.Mail.CommonOperations.CopyToClipboard(selectedMailItems, move);
            }
            else if (selectedTaskItems.Count > 0)
            {
                Schedule.CommonOperations.CopyToClipboard(selectedTaskItems, move);
            }
            else if (selectedEventItems.Count > 0)
            {
                Schedule.CommonOperations.CopyToClipboard(selectedEventItems, move);
            }
            else if (selectedContactItems.Count > 0)
            {
                UI.Contacts.CommonOperations.CopyToClipboard(selectedContactItems, move);
            }
        }

        private void controlDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter opens a separate editor for every active item, one after another, so selecting
            // several items opens several forms.
            if (e.KeyCode == Keys.Enter)
            {
                foreach (ITodoItem item in ActiveItems)
                {
                    showFormForItem(item);
                }
            }
        }

        #endregion

        /// <summary>
        /// Public entry point for deletion that forwards everything unchanged to
        /// UIUtils.DeleteItemsWithUndo.
        /// </summary>
        public void Delete(IEnumerable<ITodoItem> items, bool permanently, bool noConfirmation)
        {
            UIUtils.DeleteItemsWithUndo(items, permanently, noConfirmation);
        }

        public void MoveToFolder()
        {
            // Passes null as the first argument and true to request a move.
            MoveOrCopyToFolder(null, true);
        }

        public void CopyToFolder()
        {
            // Same call as MoveToFolder, but false requests a copy and leaves the originals in
            // place.
            MoveOrCopyToFolder(null, false);
        }
    }
}
