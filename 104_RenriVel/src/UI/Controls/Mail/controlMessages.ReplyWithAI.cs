using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Licensing.Restrictions;
using RenriVel.UI.Forms;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;

namespace RenriVel.UI.Controls.Mail
{
    /// <summary>
    /// The "Reply with AI" and "Reply with prompt" context menu entries of the message and
    /// conversation lists: the clicked item's Tag carries the AI reply variant.
    /// </summary>
    internal static class ReplyWithAIMenu
    {
        /// <summary>
        /// The parameters a reply-with-AI action takes (the variant and, for "resolve with someone
        /// else", the chosen contact), or null when the action must not run (AI restricted by the
        /// licence, or a sender that carries no variant).
        /// </summary>
        public static object?[]? GetParameters(Control owner, object sender)
        {
            if (Program.LicensingManager.IsFeatureRestricted(owner, FeatureRestriction.RestrictedFeature.AI, false))
            {
                Licensing.zaltaVikLicenseSource.ShowAIFeatureRestrictedDialog(owner);
                return null;
            }

            if (!(sender is ToolStripMenuItemEx menuItem))
            {
                return null;
            }

            return GetParameters(menuItem.Tag);
        }

        /// <summary>
        /// The parameters of a reply with AI of the kind <paramref name="tag"/>: the kind and, for
        /// "resolve with someone else", the contact the user picks.
        /// </summary>
        public static object?[] GetParameters(object? tag)
        {
            string? selectedFriendText = null;
            if (tag is Protocols.AI.ReplyWithAI tagReplyWithAI && tagReplyWithAI == Protocols.AI.ReplyWithAI.ResolveWithSomeoneElse)
            {
                using (var dialog = new formSelectContact(formSelectContact.SelectContactType.ChooseContact, false))
                {
                    if (dialog.ShowDialog() == DialogResult.OK && dialog.SelectedContact != null)
                    {
                        var contact = dialog.SelectedContact;
                        selectedFriendText = contact.Name.DisplayName ?? "";
                        if (contact.PrimaryEmail != null)
                        {
                            selectedFriendText += $" ({contact.PrimaryEmail.Email})";
                        }
                    }
                }
            }

            return new object?[] { tag, selectedFriendText };
        }
    }

    public partial class controlMessages
    {
        private async void menuItem_Context_Reply_ReplyWithAI_Click(object sender, EventArgs e) => await replyWithAI(CommonOperations.MailActionType.ReplyWithAI, sender);

        private async void menuItem_Context_ReplyAll_ReplyWithAI_Click(object sender, EventArgs e) => await replyWithAI(CommonOperations.MailActionType.ReplyAllWithAI, sender);

        private async void menuItem_Context_Reply_ReplyWithPrompt_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ReplyWithPrompt);

        private async void menuItem_Context_ReplyAll_ReplyWithPrompt_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ReplyAllWithPrompt);

        private async Task replyWithAI(CommonOperations.MailActionType action, object sender)
        {
            object?[]? parameters = ReplyWithAIMenu.GetParameters(this, sender);
            if (parameters != null)
            {
                await PerformMailAction(true, action, null, null, true, parameters);
            }
        }
    }

    public partial class controlConversations
    {
        private async void menuItem_Context_Reply_ReplyWithAI_Click(object sender, EventArgs e) => await replyWithAI(CommonOperations.MailActionType.ReplyWithAI, sender);

        private async void menuItem_Context_ReplyAll_ReplyWithAI_Click(object sender, EventArgs e) => await replyWithAI(CommonOperations.MailActionType.ReplyAllWithAI, sender);

        private async void menuItem_Context_Reply_ReplyWithPrompt_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ReplyWithPrompt);

        private async void menuItem_Context_ReplyAll_ReplyWithPrompt_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ReplyAllWithPrompt);

        private async Task replyWithAI(CommonOperations.MailActionType action, object sender)
        {
            object?[]? parameters = ReplyWithAIMenu.GetParameters(this, sender);
            if (parameters != null)
            {
                await PerformMailAction(true, action, null, null, true, parameters);
            }
        }
    }
}
