/*
 * Supplies the mail-forwarder account picker. ShouldDisplay lets every account through, but only
 * accounts that support mail forwarder settings yield a menu item; the others yield an empty
 * sequence. Each item carries the account avatar at 16 and 32 logical pixels in a custom image
 * list, with template use and image inversion turned off. Menu entries read as name plus protocol,
 * while the button face shows only the selected account's name.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.ImageList;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.ToolStripControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI.Controls.ToolStripControls;

public class ControlToolStripButtonMailForwarderAccounts : ControlToolStripButtonAccounts<IMailForwarderAccount>
{
    public ControlToolStripButtonMailForwarderAccounts()
    {
    }

    protected override IEnumerable<ToolStripMenuItem> createAccountMenuItems(IMailForwarderAccount account)
    {
        // This is the only filter for this button, since ShouldDisplay always returns true.
        if (account.SupportsMailForwarderSettings)
        {
            var il = new ImageList();
            // The avatar is fetched at the size scaled for this control but registered under the
            // unscaled logical size, one entry per size.
            il.AddImageCustomSize(AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(16, 16))), new Size(16, 16));
            il.AddImageCustomSize(AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(32, 32))), new Size(32, 32));

            return new List<ToolStripMenuItem>
            {
                new ToolStripMenuItemEx(getDisplayText(account))
                {
                    Tag = new ControlToolStripButtonAccounts<IMailForwarderAccount>.AccountTuple(account),
                    ImageList = il,
                    CanUseImageAsTemplate = false,
                    AllowImageInvert = false
                }
            };
        }

        // Unsupported accounts contribute no menu items.
        return Array.Empty<ToolStripMenuItem>();
    }

    protected override string getDisplayText()
    {
        if (SelectedAccount == null)
        {
            return base.getDisplayText();
        }

        return SelectedAccountTuple.Account.Configuration.AccountName;
    }

    private string getDisplayText(IMailForwarderAccount account)
    {
        // For example, an account named Work using IMAP is listed as "Work (IMAP)".
        return $"{account.Configuration.AccountName} ({account.Configuration.ProtocolName})";
    }

    protected override bool ShouldDisplay(IMailForwarderAccount account)
    {
        return true;
    }
}
