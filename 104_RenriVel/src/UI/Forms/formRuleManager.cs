/*
 * Shows one window listing the local mail rules and then the server rules of an optional account,
 * where check boxes switch a rule's Active flag and buttons create, edit, delete and reorder
 * rules. FillRules rebuilds the list from the local rule store plus the cached serverRules list,
 * and LoadServerRules refreshes that cache asynchronously and then calls FillRules again. Change
 * events from both sources are posted to the window's thread before the list is rebuilt.
 * OnFormClosed unsubscribes those handlers and clears the static instance, so the next ShowRules
 * call creates a new window.
 */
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
	/// that account, and its server rules follow the local ones (read from the server, and changed,
	/// moved and deleted there).
	/// </summary>
	public class formRuleManager : BorderlessBaseForm
	{
		/// <summary>
		/// Set by ShowRules and cleared in OnFormClosed; while it is non-null, ShowRules only
		/// activates the existing window.
		/// </summary>
		private static formRuleManager openedForm;

		private readonly IServerRulesAccount serverRulesAccount;
		private readonly CheckedListBox listRules;
		private readonly Button buttonNew;
		private readonly Button buttonEdit;
		private readonly Button buttonDelete;
		private readonly Button buttonUp;
		private readonly Button buttonDown;
		/// <summary>
		/// While this is set, listRules_ItemCheck returns at once, so check changes made during a
		/// refill are not written to the rules.
		/// </summary>
		private bool filling;
		/// <summary>
		/// Holds the last rule list read from the server; it is empty until the first read
		/// completes, and again after a read that does not run to completion.
		/// </summary>
		private System.Collections.Generic.List<IRule> serverRules = new System.Collections.Generic.List<IRule>();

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

			if (serverRulesAccount != null)
			{
				serverRulesAccount.RuleAdded += ServerRules_Changed;
				serverRulesAccount.RuleRemoved += ServerRules_Changed;
				serverRulesAccount.RuleChanged += ServerRules_Changed;
			}

			// The local rules show at once; the server rules are added when their asynchronous
			// read calls back and refills the list.
			FillRules();
			LoadServerRules();
		}

		/// <summary>
		/// Shows the rules window, modal to the active window or on its own.
		/// </summary>
		public static void ShowRules(IServerRulesAccount serverRulesAccount, bool modal)
		{
			// A second request only brings the open window forward; the modal flag of that request
			// is ignored.
			if (openedForm != null)
			{
				openedForm.Activate();
				return;
			}

			openedForm = new formRuleManager(serverRulesAccount);
			if (modal)
			{
				// The dialog is disposed when it closes; by then OnFormClosed has already cleared
				// openedForm.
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

		private IRule SelectedRule => (listRules.SelectedItem as RuleEntry)?.Rule;

		/// <summary>Reads the account's server rules and shows them after the local ones.</summary>
		private void LoadServerRules()
		{
			if (serverRulesAccount == null || !serverRulesAccount.SupportsServerRules)
				return;

			// The callback may come on another thread, so the cache update and refill are posted
			// to the window's thread.
			serverRulesAccount.GetRulesAsync((args, rules) => this.SafeBeginInvoke(() =>
			{
				serverRules = args.CompletionStatus == RenriVel.Commands.CompletionStatus.RanToCompletion ? rules.ToList() : new System.Collections.Generic.List<IRule>();
				FillRules();
			}), System.Threading.CancellationToken.None);
		}

		private void FillRules()
		{
			filling = true;
			try
			{
				// The selection is restored by Equals after the rebuild, so it follows the rule to
				// its new index after a move.
				IRule selected = SelectedRule;
				listRules.BeginUpdate();
				listRules.Items.Clear();
				foreach (IRule rule in Program.MailFilterManager.UserRules.GetRules().Cast<IRule>().Concat(serverRules))
				{
					int index = listRules.Items.Add(new RuleEntry(rule), rule.Active);
					if (rule.Equals(selected))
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
			// With three items, index 0 disables Move up and index 2 disables Move down; the index
			// spans local and server rules together.
			buttonUp.Enabled = any && listRules.SelectedIndex > 0;
			buttonDown.Enabled = any && listRules.SelectedIndex < listRules.Items.Count - 1;
		}

		private void EditRule(IRule rule)
		{
			// The editor refuses a rule it cannot show (a server rule it has no conversion for) with a message for the user.
			try
			{
				// Only local rules get a null account; server rules and new rules (rule is null)
				// are edited for the server account.
				using (var form = new FormEditRule(rule, rule is LocalRule ? null : serverRulesAccount))
				{
					form.ShowDialog(this);
				}
			}
			catch (InvalidOperationException ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			// The list is refilled after the editor closes, also when the editor refused the rule.
			FillRules();
		}

		private void buttonDelete_Click(object sender, EventArgs e)
		{
			IRule rule = SelectedRule;
			if (rule == null)
				return;

			if (MessageBox.Show(this, $"Delete the rule \"{rule.Name}\"?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			// This method does not refill the list itself; it changes only when a subscribed
			// change handler runs. The server delete's callback does nothing.
			if (rule is LocalRule localRule)
				Program.MailFilterManager.UserRules.DeleteRule(localRule);
			else
				serverRulesAccount.DeleteRuleAsync(rule, (args, deleted) => { }, System.Threading.CancellationToken.None);
		}

		/// <summary>
		/// Moves the rule one place up (it runs earlier) or down.
		/// </summary>
		private void MoveRule(bool up)
		{
			IRule rule = SelectedRule;
			if (rule == null)
				return;

			// For server rules the direction is passed inverted (!up), and the server list is
			// re-read when the move calls back. For local rules, moving up lowers the rule's order
			// so that it runs earlier.
			if (!(rule is LocalRule))
				serverRulesAccount.MovePriorityAsync(rule, !up, (args, result) => this.SafeBeginInvoke(() => LoadServerRules()), System.Threading.CancellationToken.None);
			else if (up)
				Program.MailFilterManager.UserRules.DecreaseRuleOrder((LocalRule)rule);
			else
				Program.MailFilterManager.UserRules.IncreaseRuleOrder((LocalRule)rule);

			// For a server rule this shows the old order until the re-read completes.
			FillRules();
		}

		private void listRules_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (filling)
				return;

			if (!(listRules.Items[e.Index] is RuleEntry entry))
				return;
			// The flag is set on the rule object itself; a server rule is then written back on a
			// thread-pool task that is not waited for.
			entry.Rule.Active = e.NewValue == CheckState.Checked;
			if (!(entry.Rule is LocalRule))
				System.Threading.Tasks.Task.Run(() => serverRulesAccount.SetRule(entry.Rule, System.Threading.CancellationToken.None));
		}

		private void UserRules_Changed(object sender, RuleEventArgs e)
		{
			this.SafeBeginInvoke(() => FillRules());
		}

		private void ServerRules_Changed(object sender, RuleEventArgs e)
		{
			this.SafeBeginInvoke(() => LoadServerRules());
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			Program.MailFilterManager.UserRules.RuleAdded -= UserRules_Changed;
			Program.MailFilterManager.UserRules.RuleRemoved -= UserRules_Changed;
			Program.MailFilterManager.UserRules.RuleChanged -= UserRules_Changed;
			if (serverRulesAccount != null)
			{
				serverRulesAccount.RuleAdded -= ServerRules_Changed;
				serverRulesAccount.RuleRemoved -= ServerRules_Changed;
				serverRulesAccount.RuleChanged -= ServerRules_Changed;
			}
			// Clearing the instance lets the next ShowRules call create a fresh window.
			openedForm = null;
			base.OnFormClosed(e);
		}

		private sealed class RuleEntry
		{
			public RuleEntry(IRule rule)
			{
				Rule = rule;
			}

			public IRule Rule { get; }

			/// <summary>
			/// Server rules are marked in the list, so a rule named "Spam" shows as "Spam
			/// (server)".
			/// </summary>
			public override string ToString() => Rule is LocalRule ? Rule.Name : Rule.Name + " (server)";
		}
	}
}
