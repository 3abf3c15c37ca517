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
    }
}
