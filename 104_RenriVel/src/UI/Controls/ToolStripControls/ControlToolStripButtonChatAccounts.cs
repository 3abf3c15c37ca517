/*
 * Supplies the chat-account picker for the account tool strip button. Each account passing the
 * Chat flag test gets one plain menu item tagged with its account tuple, and the button face shows
 * the selected account's name.
 */
using RenriVel.Accounts;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ToolStripControls;

public class ControlToolStripButtonChatAccounts : ControlToolStripButtonAccounts<IIMAccount>
{
    public ControlToolStripButtonChatAccounts()
    {
    }

    protected override IEnumerable<ToolStripMenuItem> createAccountMenuItems(IIMAccount account)
    {
        return new List<ToolStripMenuItem>
        {
            new ToolStripMenuItem(getDisplayText(account))
            {
                Tag = new ControlToolStripButtonAccounts<IIMAccount>.AccountTuple(account),
            }
        };
    }

    protected override string getDisplayText()
    {
        // With no account selected, the base class text is used; otherwise the name is read
        // through SelectedAccountTuple.
        if (SelectedAccount == null)
        {
            return base.getDisplayText();
        }

        return SelectedAccountTuple.Account.Configuration.AccountName;
    }

    /// <summary>
    /// Menu entries show only the account name, with no protocol suffix.
    /// </summary>
    private string getDisplayText(IIMAccount account)
    {
        return account.Configuration.AccountName;
    }

    protected override bool ShouldDisplay(IIMAccount account)
    {
        // Account type is a flag set, so any account with the Chat bit set is shown, even alongside
        // other types.
        return (account.AccountType & AccountType.Chat) != 0;
    }
}
