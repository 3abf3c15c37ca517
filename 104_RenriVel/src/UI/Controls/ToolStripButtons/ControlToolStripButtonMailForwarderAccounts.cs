/*
 * Account picker for mail-forwarder settings. ShouldDisplay lets every account through, and
 * createAccountMenuItems gives an entry only to accounts whose SupportsMailForwarderSettings is
 * true. Each entry carries the account in an AccountTuple tag and an image list holding its avatar
 * at nominal 16 and 32 pixel sizes. The button caption is the selected account's name, and falls
 * back to the base class's text when nothing is selected.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.ImageList;
using RenriVel.Resources.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ToolStripButtons
{
    public class ControlToolStripButtonMailForwarderAccounts : ControlToolStripButtonAccounts<IMailForwarderAccount>
    {
        public ControlToolStripButtonMailForwarderAccounts()
            : base()
        {
        }

        protected override IEnumerable<ToolStripItem> createAccountMenuItems(IMailForwarderAccount account)
        {
            if (account.SupportsMailForwarderSettings)
            {
                const int Size_16x16 = 16;
                const int Size_32x32 = 32;

                var image16Size = new System.Drawing.Size(Size_16x16, Size_16x16);
                var image32Size = new System.Drawing.Size(Size_32x32, Size_32x32);

                var scaledImage16Size = ScaleUtils.Scale(this, image16Size);
                // Avatars are requested at the scaled size but registered under the unscaled size.
                // With a factor of 1.25, for example, the 32x32 slot holds a 40x40 image.
                var scaledImage32Size = ScaleUtils.Scale(this, image32Size);

                var imageList = new RenriVel.Common.UI.ImageList.ImageList();
                imageList.AddImageCustomSize(
                    AccountAvatarCache.GetAccountImage(account, scaledImage16Size), image16Size);
                imageList.AddImageCustomSize(
                    AccountAvatarCache.GetAccountImage(account, scaledImage32Size), image32Size);

                var menuItems = new List<ToolStripMenuItem>();

                // The ampersand is escaped so that an account name containing "&" is displayed
                // literally and not as a mnemonic.
                menuItems.Add(new ToolStripMenuItemEx(getDisplayText(account).EscapeAmpersand())
                {
                    Tag = new AccountTuple(account),
                    ImageList = imageList,
                    CanUseImageAsTemplate = false,
                    AllowImageInvert = false,
                });

                return menuItems;
            }

            // Accounts without forwarder support produce an empty sequence, so they do not appear.
            return Array.Empty<ToolStripMenuItem>();
        }

        protected override string getDisplayText()
        {
            if (SelectedAccount != null)
            {
                // Any null along the tuple, account or configuration chain gives an empty caption.
                return SelectedAccountTuple?.Account?.Configuration?.AccountName ?? string.Empty;
            }

            return base.getDisplayText();
        }

        private string getDisplayText(IMailForwarderAccount account)
        {
            return $"{account.Configuration.AccountName} ({account.Configuration.ProtocolName})";
        }

        protected override bool ShouldDisplay(IMailForwarderAccount account)
        {
            // Every account is accepted, so the support check in createAccountMenuItems does the
            // filtering.
            return true;
        }
    }
}
