/*
 * Account picker for scheduling. ShouldDisplay decides which accounts appear, and
 * createAccountMenuItems builds one entry for each account it receives. Each entry carries the
 * account in an AccountTuple tag and a two-size avatar image list. Menu text is the account name
 * followed by the protocol name in parentheses. The button caption is the name alone, or the base
 * class's text when nothing is selected.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.ImageList;
using RenriVel.Resources.UI;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Accounts.Mail;

namespace RenriVel.UI.Controls.ToolStripButtons
{
    public class ControlToolStripButtonSchedulingAccounts : ControlToolStripButtonAccounts<ISchedulingAccount>
    {
        protected override IEnumerable<ToolStripItem> createAccountMenuItems(ISchedulingAccount account)
        {
            const int Size_16x16 = 16;
            const int Size_32x32 = 32;

            var image16Size = new System.Drawing.Size(Size_16x16, Size_16x16);
            var image32Size = new System.Drawing.Size(Size_32x32, Size_32x32);

            var scaledImage16Size = ScaleUtils.Scale(this, image16Size);
            // With a scale factor of 2, for example, the avatars are fetched at 32x32 and 64x64
            // and filed under 16x16 and 32x32.
            var scaledImage32Size = ScaleUtils.Scale(this, image32Size);

            var menuItems = new List<ToolStripMenuItem>();

            var imageList = new RenriVel.Common.UI.ImageList.ImageList();
            imageList.AddImageCustomSize(
                AccountAvatarCache.GetAccountImage(account, scaledImage16Size), image16Size);
            imageList.AddImageCustomSize(
                AccountAvatarCache.GetAccountImage(account, scaledImage32Size), image32Size);

            menuItems.Add(new ToolStripMenuItemEx(getDisplayText(account).EscapeAmpersand())
            {
                Tag = new AccountTuple(account),
                ImageList = imageList,
                CanUseImageAsTemplate = false,
                AllowImageInvert = false,
            });

            return menuItems;
        }

        protected override string getDisplayText()
        {
            if (SelectedAccount != null)
            {
                // A tuple, account or configuration that is missing yields an empty caption.
                return SelectedAccountTuple?.Account?.Configuration?.AccountName ?? string.Empty;
            }

            return base.getDisplayText();
        }

        private string getDisplayText(ISchedulingAccount account)
        {
            return $"{account.Configuration.AccountName} ({account.Configuration.ProtocolName})";
        }

        protected override bool ShouldDisplay(ISchedulingAccount account)
        {
            // An account with a folder cache whose account folder is read-only is hidden. If that
            // folder is null, the check evaluates to false and the account goes on to the type
            // test.
            if (account is IAccountWithFolder accountWithFolder && (accountWithFolder.FolderCache.AccountFolder?.IsReadOnly ?? false))
            {
                return false;
            }

            // Any MailAccount is excluded even if it has the Calendar flag. Other accounts need
            // the Calendar flag to appear.
            return account is not MailAccount && account.AccountType.HasFlag(AccountType.Calendar);
        }
    }
}
