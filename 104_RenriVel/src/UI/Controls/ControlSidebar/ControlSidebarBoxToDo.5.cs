/*
 * Handles the to-do box's item context menu and its options menu: opening items, moving or copying
 * them, mail replies and forwards, viewing a mail's source or header, and switching what the list
 * shows. Each option click copies the menu's new check state or day choice into the box's property
 * (ShowTasks, ShowMails, BirthdayWindowLength, EventWindowLength) and stores the value in
 * Program.Settings under a SidebarToDo key. RefreshToolStripTimeValues fills the birthday and
 * event menus with day choices tagged with their length. SetToolStripTimeValue puts the check
 * marks on the choice that matches a length. Both the window setters and the options menu's
 * Opening handler call it, so the marks follow the stored lengths.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Views;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public partial class ControlSidebarBoxToDo : ControlSidebarBox, IUIDispatcher
    {
        private void menuItem_Context_Open_Click(object sender, EventArgs e)
        {
            // ActiveItems is copied with ToList first, so the loop runs over the items that were
            // active at the click even if opening a form changes the selection.
            foreach (ITodoItem item in ActiveItems.ToList())
            {
                showFormForItem(item);
            }
        }

        private void menuItem_Context_MoveToFolder_Click(object sender, EventArgs e)
        {
            MoveToFolder();
        }

        private void menuItem_Context_CopyToFolder_Click(object sender, EventArgs e)
        {
            CopyToFolder();
        }

        private void menuItem_Context_Reply_Click(object sender, EventArgs e)
        {
            // Every mail command in this menu passes true as the first argument; only the action
            // type differs between the handlers.
            PerformMailAction(true, UI.Mail.CommonOperations.MailActionType.Reply);
        }

        private void menuItem_Context_ReplyAll_Click(object sender, EventArgs e)
        {
            PerformMailAction(true, UI.Mail.CommonOperations.MailActionType.ReplyAll);
        }

        /// <summary>
        /// The forward button itself forwards as the forwarding setting says; its drop-down items
        /// pick the kind.
        /// </summary>
        private void menuItem_Context_Forward_Click(object sender, EventArgs e)
        {
            PerformMailAction(true, UI.Mail.CommonOperations.MailActionType.ForwardWithCustomSetting);
        }

        private void menuItem_Context_ForwardAppended_Click(object sender, EventArgs e)
        {
            PerformMailAction(true, UI.Mail.CommonOperations.MailActionType.Forward);
        }

        private void menuItem_Context_ForwardAsAttachment_Click(object sender, EventArgs e)
        {
            PerformMailAction(true, UI.Mail.CommonOperations.MailActionType.ForwardAsAttachment);
        }

        private void menuItem_Context_ForwardAsOriginal_Click(object sender, EventArgs e)
        {
            PerformMailAction(true, UI.Mail.CommonOperations.MailActionType.ForwardAsOriginal);
        }
        private void showTasksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The check state has already been toggled by the click and is kept for next time.
            ShowTasks = menuItem_Options_ShowTasks.Checked;
            Program.Settings.SetValue("SidebarToDoShowTasks", ShowTasks);
        }

        private void showFlaggedMailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // As with tasks, the click has already toggled the check, so the property takes the
            // new state and the value is stored under its own key.
            ShowMails = menuItem_Options_ShowFlaggedMails.Checked;
            Program.Settings.SetValue("SidebarToDoShowMails", ShowMails);
        }

        private void controlDataGrid_CellDoubleClicked(object sender, Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
        {
            // Rows bound to anything other than an ITodoItem are ignored.
            if (e.BoundObject is ITodoItem item)
            {
                showFormForItem(item);
            }
        }
        /// <summary>
        /// Days shown ahead when upcoming birthdays or events are switched on without a choice.
        /// </summary>
        private const int defaultwindowLength = 7;

        /// <summary>
        /// The choices of the upcoming birthdays and events menus, in days.
        /// </summary>
        private static readonly int[] windowLengths = { 1, 3, 7, 14, 30 };

        /// <summary>
        /// Fills the menu's drop-down with the day choices, labelled for the current culture; each
        /// choice keeps its number of days in its tag.
        /// </summary>
        private void RefreshToolStripTimeValues(ToolStripMenuItem item)
        {
            // Clearing first lets the menu be refilled without duplicating its choices.
            item.DropDownItems.Clear();
            foreach (int days in windowLengths)
            {
                // A length of 1 uses the OneDay text; any other, for example 14, goes through the
                // NumberDays format with 14 as its argument. The length is stored as a boxed int
                // so the click handlers can read it back with an is-int test.
                item.DropDownItems.Add(new ToolStripMenuItem(days == 1 ? Resources.UI.Controls_base.OneDay : string.Format(Resources.UI.Controls_base.NumberDays, days)) { Tag = days });
            }
        }

        /// <summary>
        /// Checks the menu when the window is on (more than 0 days) and the choice with that length.
        /// </summary>
        private void SetToolStripTimeValue(ToolStripMenuItem item, int days)
        {
            // A length of 0 unchecks the menu, and because no choice carries tag 0, it also leaves
            // every choice unchecked. A length outside windowLengths, such as 5, checks the menu
            // but none of its choices.
            item.Checked = days > 0;
            foreach (ToolStripMenuItem choice in item.DropDownItems.OfType<ToolStripMenuItem>())
            {
                // Items without an int tag are always left unchecked.
                choice.Checked = choice.Tag is int value && value == days;
            }
        }

        private void showUpcomingBirthdaysToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The click has already toggled Checked. Turning the option on starts with
            // defaultwindowLength (7 days); turning it off passes 0, and a window counts as on
            // only when it is above 0.
            setBirthdayWindow(menuItem_Options_ShowUpcomingBirthdays.Checked ? defaultwindowLength : 0);
        }

        private void showUpcomingBirthdaysToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Only the day choices carry an int tag; any other clicked item changes nothing.
            if (e.ClickedItem.Tag is int days)
            {
                setBirthdayWindow(days);
            }
        }

        private void showUpcomingEventsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setEventWindow(menuItem_Options_ShowUpcomingEvents.Checked ? defaultwindowLength : 0);
        }

        private void showUpcomingEventsToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag is int days)
            {
                setEventWindow(days);
            }
        }

        private void setBirthdayWindow(int days)
        {
            // The property is set, then the value is stored, then the check marks are updated, so
            // the menu shows the length that was just applied.
            BirthdayWindowLength = days;
            Program.Settings.SetValue("SidebarToDoBirthdayWindow", days);
            SetToolStripTimeValue(menuItem_Options_ShowUpcomingBirthdays, days);
        }

        private void setEventWindow(int days)
        {
            // Same order as for birthdays, using the event window's property, setting key and
            // menu.
            EventWindowLength = days;
            Program.Settings.SetValue("SidebarToDoEventWindow", days);
            SetToolStripTimeValue(menuItem_Options_ShowUpcomingEvents, days);
        }
        private void menuItem_Context_ShowMailSource_Click(object sender, EventArgs e)
        {
            // Only the first mail among the active items is used. The item menu shows this command
            // only when exactly one mail is selected, and with no mail nothing happens.
            MailItem mail = ActiveItems.OfType<MailItem>().FirstOrDefault();
            if (mail != null)
            {
                UI.Mail.CommonOperations.ShowSource(mail);
            }
        }

        private void menuItem_Context_ShowMailHeader_Click(object sender, EventArgs e)
        {
            MailItem mail = ActiveItems.OfType<MailItem>().FirstOrDefault();
            if (mail != null)
            {
                UI.Mail.CommonOperations.ShowHeader(mail);
            }
        }
        /// <summary>
        /// The options show the current state of the box.
        /// </summary>
        private void contextMenuOptions_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The check marks are rebuilt each time the menu opens, from the grid's grouping and
            // the box's backing fields, so they reflect changes made anywhere else.
            menuItem_Options_ShowGroups.Checked = controlDataGrid.UseGroups;
            menuItem_Options_ShowFlaggedMails.Checked = showMails;
            menuItem_Options_ShowTasks.Checked = showTasks;
            SetToolStripTimeValue(menuItem_Options_ShowUpcomingBirthdays, birthdayWindowLength);
            SetToolStripTimeValue(menuItem_Options_ShowUpcomingEvents, eventWindowLength);
        }
    }
}
