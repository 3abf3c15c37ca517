/*
 * Account picker for editing black and white lists, with a leading "local" entry that stands for
 * no account at all. At run time, OnLoad adds that entry, whose AccountTuple holds null, before
 * the base load runs. Accounts that can synchronise either list each get an entry with a two-size
 * avatar image list. Anywhere the account is null, the caption becomes the local list text and the
 * image comes from the account manager's fallback mail account.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.ImageList;
using RenriVel.Resources.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ToolStripButtons;

public class ControlToolStripButtonBlackWhiteListAccounts : ControlToolStripButtonAccounts<IServerBlackListAccount>
{
    protected override void OnLoad(EventArgs e)
    {
        // The local entry is built only at run time. This keeps the designer from reading
        // Program.AccountManager through getImage.
        if (!UIUtils.DesignMode)
        {
            var accountMenuItem = new ToolStripMenuItem(Controls_base.BlackWhiteListLocal)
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

    protected override IEnumerable<ToolStripItem> createAccountMenuItems(IServerBlackListAccount account)
    {
        // Either capability is enough. An account that can synchronise only its white list still
        // gets an entry.
        if (account.CanSynchronizeBlackList || account.CanSynchronizeWhiteList)
        {
            const int Size_16x16 = 16;
            const int Size_32x32 = 32;

            var image16Size = new Size(Size_16x16, Size_16x16);
            var image32Size = new Size(Size_32x32, Size_32x32);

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
        // A null account covers both the local entry and an empty selection, so both show the
        // local caption.
        if (SelectedAccountTuple?.Account == null)
        {
            return Controls_base.BlackWhiteListLocal;
        }

        // The caption for a real account omits the protocol suffix that its menu entry carries.
        return SelectedAccountTuple.Account.Configuration.AccountName;
    }

    private string getDisplayText(IServerBlackListAccount account)
    {
        return $"{account.Configuration.AccountName} ({account.Configuration.ProtocolName})";
    }

    protected override Image getDisplayImage()
    {
        return getImage(SelectedAccount, ScaleUtils.Scale(this, ImageSize));
    }

    private Image getImage(IAccount account, System.Drawing.Size size)
    {
        // Substituting the fallback mail account gives the null local entry an avatar as well.
        return AccountAvatarCache.GetAccountImage(account ?? Program.AccountManager.FallbackMailAccount, size);
    }

    private System.Drawing.Bitmap getBitmap(IAccount account, System.Drawing.Size size)
    {
        var image = getImage(account, size);
        // An image that is already a Bitmap is returned unchanged. Any other Image type is drawn
        // into a new Bitmap so the image list receives one.
        return (image as System.Drawing.Bitmap) ?? new System.Drawing.Bitmap(image);
    }

    protected override bool ShouldDisplay(IServerBlackListAccount account)
    {
        // Every account passes, so filtering happens in createAccountMenuItems.
        return true;
    }
}
