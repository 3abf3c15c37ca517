/*
 * Lists the accounts that support automatic replies. Each account gets one item labelled with its
 * name and protocol, carrying 16 and 32 pixel avatars and a null tuple tag, and the button shows
 * only the selected account's name.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.ImageList;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class ControlToolStripButtonAutomaticRepliesAccounts : ControlToolStripButtonAccounts<IAutomaticRepliesAccount>
    {
        public ControlToolStripButtonAutomaticRepliesAccounts()
            : base()
        { }

        /// <summary>
        /// Returns an empty array for an account without automatic-reply support. Such an account
        /// is then neither listed nor chosen automatically by AddAccounts.
        /// </summary>
        protected override IEnumerable<ToolStripMenuItem> createAccountMenuItems(IAutomaticRepliesAccount account)
        {
            if (account.SupportsAutomaticReplies)
            {
                List<ToolStripMenuItem> items = new List<ToolStripMenuItem>();
                RenriVel.Common.UI.ImageList.ImageList imageList = new RenriVel.Common.UI.ImageList.ImageList();
                imageList.AddImageCustomSize(RenriVel.UI.AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new System.Drawing.Size(16, 16))), new System.Drawing.Size(16, 16));
                imageList.AddImageCustomSize(RenriVel.UI.AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new System.Drawing.Size(32, 32))), new System.Drawing.Size(32, 32));

                items.Add(new ToolStripMenuItemEx(getDisplayText(account))
                {
                    Tag = new AccountTuple(account, null),
                    ImageList = imageList,
                    AllowImageInvert = false,
                    CanUseImageAsTemplate = false
                });

                return items;
            }

            return System.Array.Empty<ToolStripMenuItem>();
        }

        protected override string getDisplayText()
        {
            // With the all-accounts entry selected, SelectedAccount is null, so the base text
            // (AllAccountsText) is shown instead.
            if (SelectedAccount == null)
                return base.getDisplayText();

            return SelectedAccountTuple.Account.Configuration.AccountName;
        }

        /// <summary>
        /// For example, an account named Work whose protocol name is IMAP is shown as "Work
        /// (IMAP)".
        /// </summary>
        private string getDisplayText(IAutomaticRepliesAccount account)
        {
            return string.Format("{0} ({1})", account.Configuration.AccountName, account.Configuration.ProtocolName);
        }

        protected override bool ShouldDisplay(IAutomaticRepliesAccount account)
        {
            // Accepts every account, which overrides the base filter that only lets mail accounts
            // through.
            return true;
        }
    }
}
