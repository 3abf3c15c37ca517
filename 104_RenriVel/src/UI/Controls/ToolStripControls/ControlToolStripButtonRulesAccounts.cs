/*
 * Supplies the rules-account picker, which targets either local rules or one server account's
 * rules. On load, outside design mode, a local-rules entry tagged with an all-null account tuple
 * is added. Server accounts yield an entry only if they support server rules. A null account
 * stands for local rules throughout: the text falls back to the local-rules label, and the image
 * falls back to the fallback mail account's avatar.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Rules;
using RenriVel.Common.UI;
using RenriVel.Common.UI.ImageList;
using RenriVel.Common.UI.Controls;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls.ToolStripControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI.Controls.ToolStripControls;

public class ControlToolStripButtonRulesAccounts : ControlToolStripButtonAccounts<IServerRulesAccount>
{
    public ControlToolStripButtonRulesAccounts()
    {
    }

    protected override void OnLoad(EventArgs e)
    {
        // The local entry is added before base.OnLoad runs, and it is skipped in the designer.
        if (!UIUtils.DesignMode)
        {
            // The null account in this tuple marks local rules, which getDisplayText and getImage
            // both treat specially.
            var tsmLocalRules = new ToolStripMenuItem(Controls_base.LocalRules)
            {
                Tag = new ControlToolStripButtonAccounts<IServerRulesAccount>.AccountTuple(null, null),
                Image = getImage(null, ScaleUtils.Scale(this, new Size(16, 16)))
            };

            AddAccountMenuItem(tsmLocalRules);
        }

        base.OnLoad(e);
    }

    protected override IEnumerable<ToolStripMenuItem> createAccountMenuItems(IServerRulesAccount account)
    {
        if (account.SupportsServerRules)
        {
            var childItems = new List<ToolStripMenuItem>();
            var il = new ImageList();

            // getBitmap is used rather than getImage so the image list always receives a Bitmap,
            // fetched at the scaled size and registered under the logical size.
            il.AddImageCustomSize(getBitmap(account, ScaleUtils.Scale(this, new Size(16, 16))), new Size(16, 16));
            il.AddImageCustomSize(getBitmap(account, ScaleUtils.Scale(this, new Size(32, 32))), new Size(32, 32));

            childItems.Add(new ToolStripMenuItemEx(getDisplayText(account))
            {
                Tag = new ControlToolStripButtonAccounts<IServerRulesAccount>.AccountTuple(account),
                ImageList = il,
                CanUseImageAsTemplate = false,
                AllowImageInvert = false
            });

            return childItems;
        }

        return Array.Empty<ToolStripMenuItem>();
    }

    protected override string getDisplayText()
    {
        // A null account in the selected tuple means local rules, so the label is shown instead of
        // an account name.
        if (SelectedAccountTuple.Account == null)
        {
            return Controls_base.LocalRules;
        }

        return SelectedAccountTuple.Account.Configuration.AccountName;
    }

    private string getDisplayText(IServerRulesAccount account)
    {
        return $"{account.Configuration.AccountName} ({account.Configuration.ProtocolName})";
    }

    protected override Image getDisplayImage()
    {
        // SelectedAccount can be null for local rules; getImage then substitutes the fallback mail
        // account.
        return getImage(SelectedAccount, ScaleUtils.Scale(this, ImageSize));
    }

    private Image getImage(IAccount account, Size size)
    {
        // Null maps to the program-wide fallback mail account, so local rules get that account's
        // avatar.
        return AccountAvatarCache.GetAccountImage(account ?? Program.AccountManager.FallbackMailAccount, size);
    }

    private Bitmap getBitmap(IAccount account, Size size)
    {
        var img = getImage(account, size);

        // An image that is already a Bitmap is returned as is; any other image is copied into a
        // new Bitmap.
        return img as System.Drawing.Bitmap ?? new Bitmap(img);
    }

    /// <summary>
    /// Filtering is done in createAccountMenuItems through SupportsServerRules, so every account
    /// passes here.
    /// </summary>
    protected override bool ShouldDisplay(IServerRulesAccount account)
    {
        return true;
    }
}
