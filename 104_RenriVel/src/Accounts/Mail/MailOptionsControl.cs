using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using CommonOptionsControl = RenriVel.Common.UI.OptionsControl;

namespace RenriVel.Accounts.Mail;

/// <summary>
/// The options page of a mail account: a tab switcher (the first child control) with one tab per
/// bound sub-account, each holding that sub-account's own options page without its credential
/// fields. Apply, validation, the modified state and closing go to every page.
/// </summary>
public class MailOptionsControl : CommonOptionsControl
{
    private readonly ControlPanelTabSwitcher tabSwitcher;
    private readonly Dictionary<IAccountConfiguration, SwitchPanel> panels = new Dictionary<IAccountConfiguration, SwitchPanel>();
    private readonly List<CommonOptionsControl> pages = new List<CommonOptionsControl>();

    public MailOptionsControl(MailAccount account)
    {
        Account = account;
        tabSwitcher = new ControlPanelTabSwitcher { Dock = DockStyle.Fill };
        Controls.Add(tabSwitcher);

        foreach (IAccount subAccount in account.Accounts)
        {
            var page = Protocols.OptionsControlFactory.GetOptionsControl(subAccount, true);
            if (page == null)
            {
                continue;
            }

            page.Dock = DockStyle.Fill;
            page.ValueChanged += Page_ValueChanged;
            var panel = new SwitchPanel { Text = subAccount.Configuration.ProtocolName };
            panel.Controls.Add(page);
            tabSwitcher.AddPanel(panel);
            panels[subAccount.Configuration] = panel;
            pages.Add(page);
        }
    }

    public MailAccount Account { get; }

    /// <summary>Raised when a sub-account page reports a new avatar.</summary>
    public event EventHandler AvatarChanged;

    /// <summary>Shows the tab of the given sub-account; does nothing for an account without a tab.</summary>
    public void ActivateOptionControl(IAccountConfiguration configuration)
    {
        if (configuration != null && panels.TryGetValue(configuration, out var panel))
        {
            tabSwitcher.ActivatePanel(panel);
        }
    }

    /// <summary>Only an account that handles mail may be the default account.</summary>
    public bool CanBeSetDefault()
    {
        return Account.AccountType.HasFlag(AccountType.Mail);
    }

    public override void Apply()
    {
        foreach (var page in pages)
        {
            page.Apply();
        }
    }

    public override bool ValidateInput()
    {
        return pages.All(page => page.ValidateInput());
    }

    public override bool Modified => pages.Any(page => page.Modified);

    public override bool AvatarIsChanged => pages.Any(page => page.AvatarIsChanged);

    public override System.Drawing.Image GetAccountAvatar()
    {
        return pages.FirstOrDefault(page => page.AvatarIsChanged)?.GetAccountAvatar();
    }

    public override void Close(DialogResult result)
    {
        foreach (var page in pages)
        {
            page.Close(result);
        }
    }

    private void Page_ValueChanged(object sender, EventArgs e)
    {
        OnValueChanged(sender, e);
        if (sender is CommonOptionsControl page && page.AvatarIsChanged)
        {
            AvatarChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
