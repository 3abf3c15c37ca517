/*
 * Adds a drop-down menu item whose sub-items create mail rules from the message held in Mail, for
 * the account in Account. The constructor builds the drop-down: five sub-items each carry a
 * MailRule template in their Tag, and a sixth opens the rule manager. When a template item is
 * clicked, the template flags and the message's sender, subject and recipients are copied into a
 * UIRule, which is edited in a modal FormEditRule owned by ParentForm. Each time the drop-down
 * opens, the labels are rebuilt so the From and Subject items show the current message's values.
 * Mail, Account and ParentForm must be set by the host before the menu is used.
 */
using System;
using System.ComponentModel;
using System.Linq;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Filters.UserRules;
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.Resources.UI;
using RenriVel.UI.Forms;
using RenriVel.UI.Security;
using RenriVel.UI.Controls;
using System.Windows.Forms;
using RenriVel.Accounts.Rules;

namespace RenriVel.UI.Rules
{
	public class RuleFromMessageToolStripItem : ToolStripMenuItemEx
	{
		private readonly ToolStripMenuItemEx createRuleFromFromToolStripItem;
		private readonly ToolStripMenuItemEx createRuleFromSubjectToolStripItem;
		private readonly ToolStripMenuItemEx createRuleBasedOnFromToolStripItem;
		private readonly ToolStripMenuItemEx createRuleBasedOnSubjectToolStripItem;
		private readonly ToolStripMenuItemEx createRuleFromMessageToolStripItem;
		private readonly ToolStripMenuItemEx createRuleManageRules;

		/// <summary>
		/// Current Mail
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IMail Mail { get; set; }

		/// <summary>
		/// Current Account
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenriVel.Accounts.IAccount Account { get; set; }


		[DefaultValue(null)]
		public IWin32Window ParentForm { get; set; }

		public RuleFromMessageToolStripItem()
		{
			// The handler is attached only outside design mode, and Dispose detaches it under the
			// same check.
			if (!UIUtils.DesignMode)
				this.DropDownOpening += OnDropDownOpening;


			// On click, only UseFrom, UseSubject, UseSentTo, UseAccount and AskForFolder are read
			// from these templates; AskForFolder becomes the UIRule's move-to-folder option.
			createRuleFromFromToolStripItem = AddSubItem(Controls_base.CreateRuleFromFrom, new MailRule(true) { UseFrom = true, AskForFolder = true });

			createRuleFromSubjectToolStripItem = AddSubItem(Controls_base.CreateRuleFromSubject, new MailRule(true) { UseSubject = true, AskForFolder = true });

			DropDown.Items.Add(new ToolStripSeparator());

			// SkipConditions and SkipExceptions are not read anywhere in this class.
			createRuleBasedOnFromToolStripItem = AddSubItem(Controls_base.CreateRuleBasedOnFrom, new MailRule(false) { UseFrom = true, SkipConditions = true, SkipExceptions = true });

			createRuleBasedOnSubjectToolStripItem = AddSubItem(Controls_base.CreateRuleBasedOnSubject, new MailRule(false) {UseSubject = true, SkipConditions = true, SkipExceptions = true});

			DropDown.Items.Add(new ToolStripSeparator());

			createRuleFromMessageToolStripItem = AddSubItem(Controls_base.CreateRuleBasedOnMessage, new MailRule(false) { UseFrom = true, UseSubject = true, AskForFolder = true });

			createRuleManageRules = AddSubItem(Controls_base.CreateRuleManageRules, OnManageRulesClicked);
		}

		/// <summary>
		/// Overload for items with their own handler; only the manage-rules item uses it.
		/// </summary>
		private ToolStripMenuItemEx AddSubItem(string text, EventHandler onClick)
		{
			var tsitem = new ToolStripMenuItemEx(text);
			tsitem.Click += onClick;

			DropDown.Items.Add(tsitem);

			return tsitem;
		}

		/// <summary>
		/// The template is stored in Tag so that OnCreateRuleClicked can read it back from the
		/// clicked sender.
		/// </summary>
		private ToolStripMenuItemEx AddSubItem(string text, MailRule rule)
		{
			var tsitem = new ToolStripMenuItemEx(text) { Tag = rule };
			tsitem.Click += OnCreateRuleClicked;

			DropDown.Items.Add(tsitem);

			return tsitem;
		}

		private void OnCreateRuleClicked(object sender, EventArgs e)
		{
			// Without a message nothing happens, so a click on a menu with no selection is
			// ignored.
			if (Mail == null)
				return;
			if (sender is ToolStripMenuItemEx item)
			{
				if (item.Tag is RenriVel.Filters.UserRules.MailRule mailRule)
				{
					// If no server-rules account is obtained, no editor is shown.
					if (Common.TryGetServerRulesAccount(ParentForm, Account, out IServerRulesAccount serverRulesAccount))
					{
						var uiRule = new UIRule
						{
							fromPeople = mailRule.UseFrom,
							moveToFolder = mailRule.AskForFolder,
							wordsInSubject = mailRule.UseSubject,
							recipients = mailRule.UseSentTo,
							usingAccount = mailRule.UseAccount,
							usingAccountData = serverRulesAccount?.Configuration.ConfigurationUID
						};
						var mail = Mail;
						if (mail != null)
						{
							// The sender is added only when it parses and is not
							// MailAddress.Invalid; otherwise fromPeopleData stays unset.
							if (MailAddress.TryCreate(mail.Envelope.From.Address, out MailAddress fromAddress) && fromAddress != MailAddress.Invalid)
							{
								uiRule.fromPeopleData = [fromAddress.Address];
							}
							uiRule.wordsInSubjectData = [mail.Envelope.Subject];
							uiRule.recipientsData = mail.Envelope.To.Select(to => MailAddress.TryCreate(to.Address, out MailAddress c) ? c : null).Where(ma => ma != null && ma != MailAddress.Invalid).Select(ma => ma.Address).ToArray();
						}
						// The dialog is modal to ParentForm and is disposed once it closes.
						using (var formEditRule = new FormEditRule(uiRule, serverRulesAccount))
						{
							formEditRule.ShowDialog(ParentForm);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only a MailAccount is searched, taking its first IServerRulesAccount; any other account
		/// type passes null to ShowRules.
		/// </summary>
		public void OnManageRulesClicked(object sender, EventArgs e)
		{
			IServerRulesAccount serverRulesAccount = null;
			if (this.Account is RenriVel.Accounts.Mail.MailAccount mailAccount)
			{
				serverRulesAccount = mailAccount.Accounts.OfType<IServerRulesAccount>().FirstOrDefault();
			}
			formRuleManager.ShowRules(serverRulesAccount, true);
		}

		protected override void OnDropDownShow(EventArgs e)
		{
			base.OnDropDownShow(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (!UIUtils.DesignMode && disposing)
				this.DropDownOpening -= OnDropDownOpening;

			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs before every opening, so the From and Subject labels follow whichever message is
		/// current; the other labels are reset to their plain resource strings.
		/// </summary>
		protected virtual void OnDropDownOpening(object sender, EventArgs e)
		{
			if (!UIUtils.DesignMode && Mail != null)
			{
				string from = TrimText(Mail.Envelope.From.Address, 50);
				string subject = TrimText(Mail.Envelope.Subject, 50);

				// EscapeAmpersand keeps an ampersand in an address or subject from being read as a
				// menu mnemonic prefix.
				createRuleFromFromToolStripItem.Text = string.Format(Controls_base.CreateRuleFromFrom, from.EscapeAmpersand());
				createRuleFromSubjectToolStripItem.Text = string.Format(Controls_base.CreateRuleFromSubject, subject.EscapeAmpersand());

				createRuleBasedOnFromToolStripItem.Text = Controls_base.CreateRuleBasedOnFrom;
				createRuleBasedOnSubjectToolStripItem.Text = Controls_base.CreateRuleBasedOnSubject;
				createRuleFromMessageToolStripItem.Text = Controls_base.CreateRuleBasedOnMessage;

				createRuleManageRules.Text = Controls_base.CreateRuleManageRules;
			}
		}

		/// <summary>
		/// Text longer than the limit is cut and an ellipsis appended: a 60-character subject with
		/// a limit of 50 becomes its first 50 characters plus "…".
		/// </summary>
		private string TrimText(string text, int maxCharacters)
		{
			if (text.Length <= maxCharacters)
				return text;

			return text[..maxCharacters] + "…";
		}
	}
}
