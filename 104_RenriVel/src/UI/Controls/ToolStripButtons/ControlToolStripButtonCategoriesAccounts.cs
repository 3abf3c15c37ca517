/*
 * Account picker for category (tag) management, with a leading local-tags entry that represents
 * Program.AccountManager rather than a single account. OnLoad adds that entry at run time and
 * always sets accountToSelect to the manager before the base load runs. Accounts reporting any
 * supported category types get an entry with a two-size avatar image list. Throughout, both null
 * and the AccountManager are treated as "local". In that case the caption is the local-tags text
 * and images come from the fallback mail account.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.ImageList;
using RenriVel.Resources.UI;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System;
using System.Drawing;

namespace RenriVel.UI.Controls.ToolStripButtons
{
    public class ControlToolStripButtonCategoriesAccounts : ControlToolStripButtonAccounts<IAccountWithCategoriesManagement>
    {
        protected override void OnLoad(EventArgs e)
        {
            if (!UIUtils.DesignMode)
            {
                // Unlike the other pickers, the local entry's tag holds the account manager
                // itself, not null. Every local-versus-account check below therefore tests for
                // AccountManager.
                var accountMenuItem = new ToolStripMenuItem(Controls_base.LocalTags)
                {
                    Tag = new AccountTuple(Program.AccountManager),
                    Image = getImage(null, ScaleUtils.Scale(this, new Size(16, 16))),
                };

                AddAccountMenuItem(accountMenuItem);
            }

            // This assignment runs outside the design-mode check and before base.OnLoad. It names
            // the same object as the local entry's tag.
            accountToSelect = Program.AccountManager;

            //
            // Base
            //
            base.OnLoad(e);
        }

        protected override IEnumerable<ToolStripItem> createAccountMenuItems(IAccountWithCategoriesManagement account)
        {
            // A SupportedCategoryTypes of 0 yields no entry. This matches ShouldDisplay, which
            // hides such accounts anyway.
            if (account.SupportedCategoryTypes == 0)
                return Enumerable.Empty<ToolStripMenuItem>();

            const int Size_16x16 = 16;
            const int Size_32x32 = 32;

            var image16Size = new System.Drawing.Size(Size_16x16, Size_16x16);
            var image32Size = new System.Drawing.Size(Size_32x32, Size_32x32);

            var scaledImage16Size = ScaleUtils.Scale(this, image16Size);
            var scaledImage32Size = ScaleUtils.Scale(this, image32Size);

            var menuItems = new List<ToolStripMenuItem>();

            var imageList = new RenriVel.Common.UI.ImageList.ImageList();
            // getBitmap converts any non-Bitmap avatar before it goes into the image list.
            imageList.AddImageCustomSize(
                getBitmap(account, scaledImage16Size), image16Size);
            imageList.AddImageCustomSize(
                getBitmap(account, scaledImage32Size), image32Size);

            menuItems.Add(
                new ToolStripMenuItemEx(getDisplayText(account)
                                            // Account contains ampersand in its name, we should escape it so it is not treated as a toolstrip action (in this case
                                            // it would also cause exception on toolstrip site because this text control is read only)
                                            .EscapeAmpersand())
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
            // The manager check is needed because the local entry's tag is the manager and not
            // null. Without it, the manager's own configuration name would be shown.
            if (SelectedAccountTuple?.Account == null || SelectedAccountTuple.Account is AccountManager)
            {
                return Controls_base.LocalTags;
            }

            return SelectedAccountTuple.Account.Configuration.AccountName;
        }

        private string getDisplayText(IAccount account)
        {
            return $"{account.Configuration.AccountName} ({account.Configuration.ProtocolName})";
        }

        protected override Image getDisplayImage()
        {
            return getImage(SelectedAccount, ScaleUtils.Scale(this, ImageSize));
        }

        protected override RenriVel.Common.UI.ImageList.ImageList getDisplayImageList(
            IAccount account)
        {
            // Both null and the manager are swapped for the fallback mail account before
            // delegating. This way the base class always builds the image list from an actual
            // account.
            if(account == null || account is AccountManager)
                account = Program.AccountManager.FallbackMailAccount;

            return base.getDisplayImageList(account);
        }

        private Image getImage(IAccount account, System.Drawing.Size size)
        {
            // The same substitution as in getDisplayImageList. It gives the local entry and an
            // empty selection the fallback account's avatar.
            if(account == null || account is AccountManager)
                account = Program.AccountManager.FallbackMailAccount;
                
            return AccountAvatarCache.GetAccountImage(account, size);
        }

        private System.Drawing.Bitmap getBitmap(IAccount account, System.Drawing.Size size)
        {
            var image = getImage(account, size);
            // An existing Bitmap is reused. Any other Image type is copied into a new Bitmap.
            return (image as System.Drawing.Bitmap) ?? new System.Drawing.Bitmap(image);
        }

        protected override bool ShouldDisplay(IAccountWithCategoriesManagement account)
        {
            // An account reporting no category types at all is hidden.
            return account.SupportedCategoryTypes != 0;
        }
    }
}
