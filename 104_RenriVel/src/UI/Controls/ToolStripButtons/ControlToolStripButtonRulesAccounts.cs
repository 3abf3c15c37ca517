/*
 * Account picker for message rules, with a leading local-rules entry whose AccountTuple holds
 * null. OnLoad adds that entry at run time before the base load runs. Accounts with
 * SupportsServerRules each get an entry with a two-size avatar image list. A null account stands
 * for local rules everywhere. It shows the local-rules caption and the fallback mail account's
 * avatar, so the local entry and an empty selection look the same on the button.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Rules;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.ImageList;
using RenriVel.Resources.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ToolStripButtons
{
    public class ControlToolStripButtonRulesAccounts : ControlToolStripButtonAccounts<IServerRulesAccount>
    {
        protected override void OnLoad(EventArgs e)
        {
            // In design mode no local entry is created. As a result, Program.AccountManager is not
            // read through getImage there.
            if (!UIUtils.DesignMode)
            {
                var accountMenuItem = new ToolStripMenuItem(Controls_base.LocalRules)
                {
                    Tag = new AccountTuple(null),
                    Image = getImage(null, ScaleUtils.Scale(this, new Size(16, 16))),
                };

                AddAccountMenuItem(accountMenuItem);
            }

            //
            // Base
            //
            base.OnLoad(e);
        }

        protected override IEnumerable<ToolStripItem> createAccountMenuItems(IServerRulesAccount account)
        {
            // Accounts without server-rule support get no entry. Only the local entry then
            // represents them.
            if (account.SupportsServerRules)
            {
                const int Size_16x16 = 16;
                const int Size_32x32 = 32;

                var image16Size = new Size(Size_16x16, Size_16x16);
                var image32Size = new Size(Size_32x32, Size_32x32);

                // The avatar is fetched at the scaled size and registered at the nominal size. At
                // a factor of 1.5, the 16x16 slot receives a 24x24 image.
                var scaledImage16Size = ScaleUtils.Scale(this, image16Size);
                var scaledImage32Size = ScaleUtils.Scale(this, image32Size);

                var menuItems = new List<ToolStripMenuItem>();

                var imageList = new RenriVel.Common.UI.ImageList.ImageList();
                imageList.AddImageCustomSize(
                    getBitmap(account, scaledImage16Size), image16Size);
                imageList.AddImageCustomSize(
                    getBitmap(account, scaledImage32Size), image32Size);

                menuItems.Add(new ToolStripMenuItemEx(getDisplayText(account).EscapeAmpersand())
                {
                    Tag = new AccountTuple(account),
                    ImageList = imageList,
                    CanUseImageAsTemplate = false,
                    AllowImageInvert = false,
                });

                return menuItems;
            }

            return Array.Empty<ToolStripMenuItem>();
        }

        protected override string getDisplayText()
        {
            // The local entry and an empty selection both have a null account, so both show the
            // local-rules caption.
            if (SelectedAccountTuple?.Account == null)
            {
                return Controls_base.LocalRules;
            }

            // The button shows the bare account name, while the menu entry adds the protocol in
            // parentheses.
            return SelectedAccountTuple.Account.Configuration.AccountName;
        }

        private string getDisplayText(IServerRulesAccount account)
        {
            return $"{account.Configuration.AccountName} ({account.Configuration.ProtocolName})";
        }

        protected override Image getDisplayImage()
        {
            return getImage(SelectedAccount, ScaleUtils.Scale(this, ImageSize));
        }

        private Image getImage(IAccount account, Size size)
        {
            // Falling back to the account manager's fallback mail account keeps null from reaching
            // the avatar cache.
            return AccountAvatarCache.GetAccountImage(account ?? Program.AccountManager.FallbackMailAccount, size);
        }

        private Bitmap getBitmap(IAccount account, Size size)
        {
            var image = getImage(account, size);
            // A Bitmap is returned unchanged. Any other Image type is redrawn into a new Bitmap
            // for the image list.
            return (image as System.Drawing.Bitmap) ?? new System.Drawing.Bitmap(image);
        }

        protected override bool ShouldDisplay(IServerRulesAccount account)
        {
            // Every account passes here, so filtering relies on the SupportsServerRules check.
            return true;
        }
    }
}
