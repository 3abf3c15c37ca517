/*
 * Represents a chat account as a folder tree node. The label is the account's localized name, with
 * a suffix for two chat protocol configurations. The avatar is a 128×128 image taken from the
 * account avatar cache; the constructor loads it and ResetAppearance reloads it. A warning shows
 * only when the account is offline because of an authentication error. The sort priority comes
 * from the account configuration, and ChatViewItemComparer compares it between account nodes.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.UI.Folders;
using System.Collections.Generic;
using System.Drawing;

namespace RenriVel.UI.Controls.Folders
{
    public class ChatAccountTreeNode : FolderTreeNode, IIMAccountNode, IEmptyChatNode
    {
        public IIMAccount IMAccount { get; }

        public HashSet<int> OperationsInProgress { get; } = new HashSet<int>();

        public ChatAccountTreeNode(ControlFoldersBase control, Folder folder, IIMAccount account) : base(control, folder, GetDisplayName(account))
        {
            this.IMAccount = account;

            OfflineReason reason;
            // GetOnlineState returning true leaves ShowWarning false; any offline reason other
            // than AuthenticationError also leaves it false.
            ShowWarning = !account.GetOnlineState(out reason) && reason == OfflineReason.AuthenticationError;

            RefreshAvatar();
        }

        public override string DisplayName => GetDisplayName(this.IMAccount);


        public override void ResetAppearance()
        {
            // Does nothing while the inherited Account is null, so neither the base reset nor the
            // avatar reload runs on a node without an account.
            if (this.Account != null)
            {
                base.ResetAppearance();

                RefreshAvatar();
            }
        }

        public override int Priority
        {
            get
            {
                // int.MaxValue sorts this configuration after every other account, because the
                // chat comparer orders account nodes by ascending Priority.
                if (this.Account.Configuration.ConfigurationUID == "Local Folders")
                    return int.MaxValue;

                return this.Account.Configuration.Priority;
            }
        }

        public void RefreshAvatar()
        {
            AvatarImage = AccountAvatarCache.GetAccountImage(this.Account, new Size(128, 128));
        }

        public Image AvatarImage { get; set; }

        /// <summary>
        /// Only an IceWarp chat configuration or a Jabber configuration gets a suffix, as "Name
        /// (suffix)". Every other configuration, bindable or not, falls through to the plain
        /// localized name.
        /// </summary>
        private static string GetDisplayName(IIMAccount account)
        {
            if (account.Configuration is IBindableAccountConfiguration)
            {
                var bindable = (IBindableAccountConfiguration)account.Configuration;

                string suffix =
                    bindable is RenriVel.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration ? RenriVel.Protocols.IceWarp.Chat.IceWarpChatResources.TeamChat :
                    bindable is RenriVel.Protocols.Jabber.JabberAccountConfiguration ? RenriVel.Resources.UI.Forms.Chat : null;
                if (!suffix.IsNullOrEmpty())
                {
                    return $"{AccountUtils.GetLocalizedAccountName(bindable)} ({suffix})";
                }
            }
            return AccountUtils.GetLocalizedAccountName(account.Configuration);
        }
    }
}
