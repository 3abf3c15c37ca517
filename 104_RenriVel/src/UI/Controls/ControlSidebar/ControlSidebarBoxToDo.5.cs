using System;
using System.Linq;
using RenriVel.Storage.Application;
using RenriVel.Storage.Views;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public partial class ControlSidebarBoxToDo : ControlSidebarBox, IUIDispatcher
    {
        private void menuItem_Context_Open_Click(object sender, EventArgs e)
        {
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
            ShowMails = menuItem_Options_ShowFlaggedMails.Checked;
            Program.Settings.SetValue("SidebarToDoShowMails", ShowMails);
        }

        private void controlDataGrid_CellDoubleClicked(object sender, Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
        {
            if (e.BoundObject is ITodoItem item)
            {
                showFormForItem(item);
            }
        }
    }
}
