using System;
using System.Linq;
using System.Windows.Forms;
using CalDav_base = RenriVel.Resources.Protocols.CalDav_base;

namespace RenriVel.Protocols.RalroVan
{
    /// <summary>
    /// Lists the delegate accounts bound next to a RalroVan account: the other users' mailboxes and calendars it
    /// opens (<see cref="RalroVanAccountConfiguration.DelegateEmailAccount"/>,
    /// <see cref="RalroVanAccountConfiguration.DelegateCalendarAccount"/>). The RalroVan client has no request that
    /// lists or grants delegates, so the list only shows them.
    /// </summary>
    internal sealed class FormDelegation : Form
    {
        public FormDelegation(RalroVanAccount account)
        {
            Text = account.Configuration.AccountName;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 320);

            var listPrincipals = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            var buttonOk = new Button { Text = RenriVel.Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, AutoSize = true };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(buttonOk);
            Controls.Add(listPrincipals);
            Controls.Add(buttons);
            AcceptButton = buttonOk;
            CancelButton = buttonOk;

            var delegates = account.Accounts.OfType<RalroVanAccount>()
                .Select(a => a.RalroVanAccountConfiguration.DelegateEmailAccount ?? a.RalroVanAccountConfiguration.DelegateCalendarAccount)
                .Where(address => address != null)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(address => address, StringComparer.CurrentCulture)
                .ToArray();
            if (delegates.Length > 0)
            {
                listPrincipals.Items.AddRange(delegates);
            }
            else
            {
                listPrincipals.Items.Add(CalDav_base.DelegationNoUsers);
            }
        }
    }
}
