using System;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;

namespace RenriVel.Protocols.Exchange
{
    /// <summary>
    /// The Exchange page of the account options: the delegation group opens the delegation dialog,
    /// once to show the mailboxes this account may open and once to change who may open this
    /// mailbox. The server settings are edited on the mail account's own page, so there is nothing
    /// to apply here.
    /// </summary>
    internal class ExchangeOptionsControl : OptionsControl
    {
        private readonly ExchangeAccount account;

        public ExchangeOptionsControl(ExchangeAccount account)
        {
            using (new LayoutSuspender(this))
            {
                this.account = account;

                var table = new TableLayoutPanelEx { ColumnCount = 2, Dock = DockStyle.Top, AutoSize = true };
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
                table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                AddRow(table, 0, "Accounts you can access:", "Show", (s, e) => ShowDelegation(false));
                AddRow(table, 1, "Change who can access your account:", "Edit", (s, e) => ShowDelegation(true));

                var groupDelegation = new SeparatorBox { BoxStyle = SeparatorBox.Style.DarkHeader, Text = "Delegation", Dock = DockStyle.Top, AutoSize = true };
                groupDelegation.Controls.Add(table);
                Controls.Add(groupDelegation);
            }
        }

        public override bool Modified => false;

        public override void Apply()
        {
        }

        public override void Close(DialogResult result)
        {
        }

        private static void AddRow(TableLayoutPanelEx table, int row, string labelText, string buttonText, EventHandler click)
        {
            var button = new ControlButton { Text = buttonText, AutoSize = true };
            button.Click += click;
            table.Controls.Add(new RightAlignedLabel { Text = labelText, AutoSize = true, Dock = DockStyle.Fill }, 0, row);
            table.Controls.Add(button, 1, row);
        }

        private void ShowDelegation(bool mine)
        {
            using (FormDelegation formDelegation = new FormDelegation(account, mine))
                formDelegation.ShowDialog(this);
        }
    }
}
