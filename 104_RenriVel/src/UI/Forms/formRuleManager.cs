using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts.Rules;
using RenriVel.Filters.UserRules;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.Common.UI;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// The window of the mail rules: the rules in the order they run, each switched on or off by its
	/// check box; new rules and changes go through the rule editor. One window is open at a time; a
	/// second request brings it forward. With a server rules account, new rules are written for
	/// that account.
	/// </summary>
	public class formRuleManager : BorderlessBaseForm
	{
		private static formRuleManager openedForm;

		private readonly IServerRulesAccount serverRulesAccount;
		private readonly CheckedListBox listRules;
		private readonly Button buttonNew;
		private readonly Button buttonEdit;
		private readonly Button buttonDelete;
		private readonly Button buttonUp;
		private readonly Button buttonDown;
		private bool filling;

		private formRuleManager(IServerRulesAccount serverRulesAccount)
		{
			this.serverRulesAccount = serverRulesAccount;

			Text = "Rules";
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			ClientSize = new Size(520, 360);

			listRules = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
			buttonNew = new Button { Text = "New…", Width = 100 };
			buttonEdit = new Button { Text = "Edit…", Width = 100 };
			buttonDelete = new Button { Text = "Delete", Width = 100 };
			buttonUp = new Button { Text = "Move up", Width = 100 };
			buttonDown = new Button { Text = "Move down", Width = 100 };
			var buttonClose = new Button { Text = "Close", Width = 100, DialogResult = DialogResult.OK };

			var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, Width = 116, Padding = new Padding(8) };
			buttons.Controls.AddRange(new Control[] { buttonNew, buttonEdit, buttonDelete, buttonUp, buttonDown, buttonClose });

			Controls.Add(listRules);
			Controls.Add(buttons);
			CancelButton = buttonClose;

			buttonNew.Click += (s, e) => EditRule(null);
			buttonEdit.Click += (s, e) => EditRule(SelectedRule);
			buttonDelete.Click += buttonDelete_Click;
			buttonUp.Click += (s, e) => MoveRule(up: true);
			buttonDown.Click += (s, e) => MoveRule(up: false);
			buttonClose.Click += (s, e) => Close();
			listRules.DoubleClick += (s, e) => EditRule(SelectedRule);
			listRules.SelectedIndexChanged += (s, e) => UpdateButtons();
			listRules.ItemCheck += listRules_ItemCheck;

			Program.MailFilterManager.UserRules.RuleAdded += UserRules_Changed;
			Program.MailFilterManager.UserRules.RuleRemoved += UserRules_Changed;
			Program.MailFilterManager.UserRules.RuleChanged += UserRules_Changed;

			FillRules();
		}

		/// <summary>
		/// Shows the rules window, modal to the active window or on its own.
		/// </summary>
		public static void ShowRules(IServerRulesAccount serverRulesAccount, bool modal)
		{
			if (openedForm != null)
			{
				openedForm.Activate();
				return;
			}

			openedForm = new formRuleManager(serverRulesAccount);
			if (modal)
			{
				using (openedForm)
				{
					openedForm.ShowDialog(UIUtils.FindTopLevelForm());
				}
			}
			else
			{
				openedForm.Show(UIUtils.FindTopLevelForm());
			}
		}

		private LocalRule SelectedRule => (listRules.SelectedItem as RuleEntry)?.Rule;

		private void FillRules()
		{
			filling = true;
			try
			{
				LocalRule selected = SelectedRule;
				listRules.BeginUpdate();
				listRules.Items.Clear();
				foreach (LocalRule rule in Program.MailFilterManager.UserRules.GetRules())
				{
					int index = listRules.Items.Add(new RuleEntry(rule), rule.Active);
					if (ReferenceEquals(rule, selected))
						listRules.SelectedIndex = index;
				}
				listRules.EndUpdate();
			}
			finally
			{
				filling = false;
			}

			UpdateButtons();
		}

		private void UpdateButtons()
		{
			bool any = listRules.SelectedIndex >= 0;
			buttonEdit.Enabled = any;
			buttonDelete.Enabled = any;
			buttonUp.Enabled = any && listRules.SelectedIndex > 0;
			buttonDown.Enabled = any && listRules.SelectedIndex < listRules.Items.Count - 1;
		}

		private void EditRule(LocalRule rule)
		{
			using (var form = new FormEditRule(rule, rule == null ? serverRulesAccount : null))
			{
				form.ShowDialog(this);
			}

			FillRules();
		}

		private void buttonDelete_Click(object sender, EventArgs e)
		{
			LocalRule rule = SelectedRule;
			if (rule == null)
				return;

			if (MessageBox.Show(this, $"Delete the rule \"{rule.Name}\"?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				Program.MailFilterManager.UserRules.DeleteRule(rule);
		}

		/// <summary>
		/// Moves the rule one place up (it runs earlier) or down.
		/// </summary>
		private void MoveRule(bool up)
		{
			LocalRule rule = SelectedRule;
			if (rule == null)
				return;

			if (up)
				Program.MailFilterManager.UserRules.DecreaseRuleOrder(rule);
			else
				Program.MailFilterManager.UserRules.IncreaseRuleOrder(rule);

			FillRules();
		}

		private void listRules_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (filling)
				return;

			if (listRules.Items[e.Index] is RuleEntry entry)
				entry.Rule.Active = e.NewValue == CheckState.Checked;
		}

		private void UserRules_Changed(object sender, RuleEventArgs e)
		{
			this.SafeBeginInvoke(() => FillRules());
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			Program.MailFilterManager.UserRules.RuleAdded -= UserRules_Changed;
			Program.MailFilterManager.UserRules.RuleRemoved -= UserRules_Changed;
			Program.MailFilterManager.UserRules.RuleChanged -= UserRules_Changed;
			openedForm = null;
			base.OnFormClosed(e);
		}

		private sealed class RuleEntry
		{
			public RuleEntry(LocalRule rule)
			{
				Rule = rule;
			}

			public LocalRule Rule { get; }

			public override string ToString() => Rule.Name;
		}
	}
}
