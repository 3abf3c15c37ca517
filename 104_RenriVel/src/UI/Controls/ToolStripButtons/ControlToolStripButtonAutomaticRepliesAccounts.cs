/*
 * Builds the account drop-down entries for a toolstrip button that picks an account for automatic
 * replies. Every account reaches createAccountMenuItems, because ShouldDisplay accepts all of
 * them. Only accounts whose SupportsAutomaticReplies is true yield an entry. Each entry carries
 * the account in an AccountTuple tag and an image list holding the avatar at two sizes. The button
 * caption shows the selected account's name, and falls back to the base class's text when nothing
 * is selected.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.ImageList;
using RenriVel.Reflection;
using RenriVel.Resources.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ToolStripButtons
{
    public class ControlToolStripButtonAutomaticRepliesAccounts : ControlToolStripButtonAccounts<IAutomaticRepliesAccount>
    {
        public ControlToolStripButtonAutomaticRepliesAccounts()
            : base()
        {
        }

        protected override IEnumerable<ToolStripItem> createAccountMenuItems(IAutomaticRepliesAccount account)
        {
            if (account.SupportsAutomaticReplies)
            {
                const int Size_16x16 = 16;
                const int Size_32x32 = 32;

                var image16Size = new System.Drawing.Size(Size_16x16, Size_16x16);
                var image32Size = new System.Drawing.Size(Size_32x32, Size_32x32);

                // The avatar is fetched at the scaled size but registered under the nominal size.
                // With a scale factor of 1.5, for example, the 16x16 slot holds a 24x24 image and
                // the 32x32 slot holds a 48x48 one.
                var scaledImage16Size = ScaleUtils.Scale(this, image16Size);
                var scaledImage32Size = ScaleUtils.Scale(this, image32Size);

                var menuItems = new List<ToolStripMenuItem>();

                var imageList = new RenriVel.Common.UI.ImageList.ImageList();
                imageList.AddImageCustomSize(
                    AccountAvatarCache.GetAccountImage(account, scaledImage16Size), image16Size);
                imageList.AddImageCustomSize(
                    AccountAvatarCache.GetAccountImage(account, scaledImage32Size), image32Size);

                // The name is escaped so that an ampersand in it is shown as written and is not
                // taken as a mnemonic marker.
                menuItems.Add(new ToolStripMenuItemEx(getDisplayText(account).EscapeAmpersand())
                {
                    Tag = new AccountTuple(account),
                    ImageList = imageList,
                    AllowImageInvert = false,
                    CanUseImageAsTemplate = false,
                });

                return menuItems;
            }

            // An account without automatic-reply support contributes no entry, so it never appears
            // in the menu.
            return Array.Empty<ToolStripMenuItem>();
        }

        protected override string getDisplayText()
        {
            if (SelectedAccount != null)
            {
                // The null-conditional chain turns a tuple, account or configuration that is
                // missing into an empty caption instead of an exception.
                return SelectedAccountTuple?.Account?.Configuration?.AccountName ?? string.Empty;
            }

            return base.getDisplayText();
        }

        private string getDisplayText(IAutomaticRepliesAccount account)
        {
            return $"{account.Configuration.AccountName} ({account.Configuration.ProtocolName})";
        }

        protected override bool ShouldDisplay(IAutomaticRepliesAccount account)
        {
            // Every account is accepted here, so all filtering happens in createAccountMenuItems.
            return true;
        }
    }
}
