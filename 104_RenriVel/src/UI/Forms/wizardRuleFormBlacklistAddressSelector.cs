/*
 * Shows a single window for editing the blacklist's sender addresses and, once the user confirms,
 * writes them into a user rule that moves mail from those senders to spam. Show either brings back
 * the open window or builds a new one from the rule's stored XML. The action button sets OK, so
 * the closing handler calls Save, which creates a rule or updates the existing one. While open,
 * the window closes or reloads when its rule is removed or changed elsewhere.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using RenriVel.Accounts.Rules;
using RenriVel.Common.UI;
using RenriVel.Filters.UI;
using RenriVel.Filters.UserRules;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Storage.Rule;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms;

public partial class wizardRuleFormBlacklistAddressSelector : wizardRuleFormAddressSelector {

	/// <summary>
	/// Holds the one open instance; Show restores it instead of opening a second one, and
	/// OnFormClosed clears it.
	/// </summary>
	private static wizardRuleFormBlacklistAddressSelector openedForm;

	private readonly LocalRule localRule;
	private UIRule composedRule;
	/// <summary>
	/// True only while Save runs, so rule events raised by this form's own writes neither close nor
	/// reload it.
	/// </summary>
	private bool saving;

	private wizardRuleFormBlacklistAddressSelector(LocalRule localRule, UIRule composedRule)
		: base(composedRule?.fromPeopleData ?? Array.Empty<string>(), new RuleFromAddressUIConfiguration()) {
		this.localRule = localRule;
		this.composedRule = composedRule;

		Text = Resources.UI_base.Blacklist;
		ShowInTaskbar = true;
		stripButton_ActionButton.Click += StripButton_ActionButton_Click;

		// The list follows changes made to the rule elsewhere while the window is open.
		if (localRule is not null) {
			Program.MailFilterManager.UserRules.RuleRemoved += UserRules_RuleRemoved;
			Program.MailFilterManager.UserRules.RuleChanged += UserRules_RuleChanged;
		}
	}

	void UserRules_RuleRemoved(object sender, RuleEventArgs e) {
		if (saving)
			return;

		if (e.Rules.Any(r => r.Equals(localRule)))
			Close();
	}

	void UserRules_RuleChanged(object sender, RuleEventArgs e) {
		if (saving)
			return;

		if (localRule is not null && e.Rules.Any(r => r.Equals(localRule)))
			this.SafeBeginInvoke(() => {

				composedRule = UIRule.Deserialize(localRule.ComposeRuleXml ?? string.Empty);

				dataSource.Clear();

				if(composedRule.fromPeopleData is not null)
					foreach (var fromAddress in composedRule.fromPeopleData)
						dataSource.Add(new(fromAddress));
			});
	}

	private void StripButton_ActionButton_Click(object sender, EventArgs e) {
		DialogResult = DialogResult.OK;
		Close();
	}

	private bool Save() {
		saving = true;
		// Resets the flag on every return path out of Save, including early returns.
		using var __ = ActionDisposable.Create(() => saving = false);

		if(composedRule is null) {
			// With no existing rule and an empty list, nothing is created and the form simply
			// closes.
			if(Addresses.Length == 0)
				return true;

			composedRule = new() { name = Resources.UI_base.Blacklist, moveToFolder = true, moveToFolderData = "special://Spam", skipNotification = true, terminateProcessing = true, fromPeople = true };
		}

		composedRule.fromPeopleData = Addresses;

		if(localRule is null) {
			// Named local rule
			Program.MailFilterManager.UserRules.CreateRule(Resources.UI_base.Blacklist, true, RuleInvocation.OnReceive, composedRule.ToSieve(), RuleScope.AllAccounts, mailAccountId: null, composeRuleXml: composedRule.Serialize(), ruleType: RuleType.Blacklist, sieveCodeVersion: UIRule.SieveCodeVersion);
		} else {
			// For an edited rule that is disabled, Yes enables it, No saves it still disabled, and
			// Cancel returns false so the form stays open.
			if (!localRule.Active && Modified) {
				var result = MessageBox.Show(this, Resources.UI.Forms.BlacklistDisabledMessage, Resources.UI.Forms.BlacklistDisabledTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Cancel)
					return false;
				else if (result == DialogResult.Yes)
					localRule.Active = true;
			}

			localRule.SetSieveCode(composedRule.ToSieve(), UIRule.SieveCodeVersion);
			localRule.ComposeRuleXml = composedRule.Serialize();
		}

		return true;
	}

	public static void Show(IWin32Window parent, LocalRule blacklistRule) {
		if (openedForm is not null) {
			openedForm.Restore();
			return;
		}

		var composedRule = blacklistRule is null ? null : UIRule.Deserialize(blacklistRule.ComposeRuleXml ?? string.Empty);

		openedForm = new(blacklistRule, composedRule);
		openedForm.Show(parent);
	}

	protected override void OnFormClosingInternal(FormClosingEventArgs e) {
		// Saves only on a user close after the action button set OK; a false result from Save
		// cancels the close.
		if (!e.Cancel && e.CloseReason == CloseReason.UserClosing && DialogResult == DialogResult.OK)
			e.Cancel = !Save();
	}

	protected override void OnFormClosed(FormClosedEventArgs e) {
		if (localRule is not null) {
			Program.MailFilterManager.UserRules.RuleRemoved -= UserRules_RuleRemoved;
			Program.MailFilterManager.UserRules.RuleChanged -= UserRules_RuleChanged;
		}

		// Lets the next Show call open a fresh window.
		openedForm = null;
		base.OnFormClosed(e);
	}
}
