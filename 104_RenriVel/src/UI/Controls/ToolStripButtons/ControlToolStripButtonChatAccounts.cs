/*
 * Account picker for chat. Filtering is done entirely by ShouldDisplay, so createAccountMenuItems
 * builds exactly one entry for each account it receives. Each entry carries the account in an
 * AccountTuple tag and a two-size avatar image list. Captions use the bare account name both in
 * the menu and on the button. With no selection, the button falls back to the base class's text.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Common.UI.ImageList;
using RenriVel.Reflection;

namespace RenriVel.UI.Controls.ToolStripButtons;

public class ControlToolStripButtonChatAccounts : ControlToolStripButtonAccounts<IIMAccount>
{
    protected override IEnumerable<ToolStripItem> createAccountMenuItems(IIMAccount account)
    {
        const int Size_16x16 = 16;
        const int Size_32x32 = 32;

        var image16Size = new System.Drawing.Size(Size_16x16, Size_16x16);
        var image32Size = new System.Drawing.Size(Size_32x32, Size_32x32);

        // The avatar is fetched at the scaled size but filed under the nominal 16 or 32 pixel
        // size. With a factor of 2, for example, the 16x16 slot holds a 32x32 image.
        var scaledImage16Size = ScaleUtils.Scale(this, image16Size);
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
            // A tuple, account or configuration that is missing yields an empty caption rather
            // than an exception.
            return SelectedAccountTuple?.Account?.Configuration?.AccountName ?? string.Empty;
        }

        return base.getDisplayText();
    }

    /// <summary>
    /// The menu text is the name alone, without the protocol suffix that the other account pickers
    /// append.
    /// </summary>
    private string getDisplayText(IIMAccount account)
    {
        return account.Configuration.AccountName;
    }

    /// <summary>
    /// An account with the Chat flag but neither DirectMessages nor Groups support is hidden, as is
    /// any account without the Chat flag.
    /// </summary>
    protected override bool ShouldDisplay(IIMAccount account)
    {
        // Needs the Chat flag and at least one of the chat or group folder types.
        return account.AccountType.HasFlag(AccountType.Chat)
               && (account.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.DirectMessages) ||
                   account.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.Groups));
    }
}
