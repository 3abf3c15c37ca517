/*
 * Backs a settings page where the user picks, for each mail account, a signature and a mail
 * template for new mails, replies and forwards, and sets two signature checkboxes. Each account
 * gets a wrapper object stored as an item of an account combo. The wrapper holds the pending
 * choices, so switching accounts only changes which wrapper the three per-kind combos read from
 * and write to. Loading builds the candidate lists before the wrappers, because wrappers are
 * filled by looking up stored ids among those list items. Choices reach the accounts' mail
 * configuration only when the page saves or when an editor dialog reports a change; they are
 * written back as ids, with Guid.Empty meaning nothing selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Controls.SettingsControls
{
	/// <summary>
	/// The signature half and the template half mirror each other member for member: refresh,
	/// lookup, selection handlers, save and editor button. A change to one half usually has to be
	/// repeated in the other.
	/// </summary>
	public class ControlSettingsTeplatesSignatures : ControlSettingsBase
	{
		/// <summary>
		/// Pending signature choices for one account, kept as an item of the signature account
		/// combo until they are written back by saveSignatures.
		/// </summary>
		private class SignaturesForAccount
		{
			/// <summary>
			/// The account whose MailConfiguration receives the ids on save; its ToString supplies
			/// the text shown in the account combo.
			/// </summary>
			public RenriVel.Accounts.Mail.MailAccount account;

			/// <summary>
			/// Null means "not selected", shown as item 0 of the per-kind combo and saved as
			/// Guid.Empty. Otherwise it is the same instance that sits in the combo's item list, so
			/// assigning it to SelectedItem finds it.
			/// </summary>
			public RenriVel.Storage.Application.Snippet.Snippet signatureNew;

			public RenriVel.Storage.Application.Snippet.Snippet signatureReply;

			public RenriVel.Storage.Application.Snippet.Snippet signatureForward;

			/// <summary>
			/// A ComboBox with no DisplayMember shows each item's ToString, so this makes the
			/// wrapper appear under the account's own text.
			/// </summary>
			public override string ToString()
			{
				return this.account.ToString();
			}

			public SignaturesForAccount(RenriVel.Accounts.Mail.MailAccount acc, RenriVel.Storage.Application.Snippet.Snippet newsignature, RenriVel.Storage.Application.Snippet.Snippet replysignature, RenriVel.Storage.Application.Snippet.Snippet forwardsignature)
			{
				this.account = acc;
				this.signatureNew = newsignature;
				this.signatureReply = replysignature;
				this.signatureForward = forwardsignature;
			}
		}

		/// <summary>
		/// Template counterpart of SignaturesForAccount, kept as an item of the template account
		/// combo; null fields mean "not selected".
		/// </summary>
		private class TemplatesForAccount
		{
			public RenriVel.Accounts.Mail.MailAccount account;

			/// <summary>
			/// Holds an instance taken from the template combos' item list, so the account handler
			/// can select it directly; null is saved as Guid.Empty.
			/// </summary>
			public RenriVel.Storage.Application.Template.Template templateNew;

			public RenriVel.Storage.Application.Template.Template templateReply;

			public RenriVel.Storage.Application.Template.Template templateForward;

			public override string ToString()
			{
				return this.account.ToString();
			}

			public TemplatesForAccount(RenriVel.Accounts.Mail.MailAccount acc, RenriVel.Storage.Application.Template.Template newtemplate, RenriVel.Storage.Application.Template.Template replytemplate, RenriVel.Storage.Application.Template.Template forwardtemplate)
			{
				this.account = acc;
				this.templateNew = newtemplate;
				this.templateReply = replytemplate;
				this.templateForward = forwardtemplate;
			}
		}

		private System.ComponentModel.IContainer components;

		private TableLayoutPanelEx tableLayoutPanel27;

		private SeparatorBox group_TemplatesSignatures_Signatures;

		private TableLayoutPanelEx tableLayoutPanel7;

		private Label label_TemplatesSignatures_SignatureNewMail;

		private Label label_TemplatesSignatures_SignatureAccount;

		private Label label_TemplatesSignatures_Forward;

		private Label label_TemplatesSignatures_Replies;

		private ButtonEx button_TemplatesSignatures_Signatures;

		private ComboBoxEx combo_TemplatesSignatures_SignatureForForwards;

		private ComboBoxEx combo_TemplatesSignatures_SignatureForReplies;

		private ComboBoxEx combo_TemplatesSignatures_SignatureForNewMail;

		private ComboBoxEx combo_TemplatesSignatures_SignatureAccount;

		private WrappingCheckBox check_TemplatesSignatures_AttachEmSignature;

		private WrappingCheckBox check_TemplatesSignatures_AttachSignatureToMAPI;

		private SeparatorBox group_TemplatesSignatures_MailTemplates;

		private TableLayoutPanelEx tableLayoutPanel6;

		private Label label_TemplatesSignatures_TemplateAccount;

		private ButtonEx button_TemplatesSignatures_Templates;

		private ComboBoxEx combo_TemplatesSignatures_TemplateForForwards;

		private ComboBoxEx combo_TemplatesSignatures_TemplateAccount;

		private ComboBoxEx combo_TemplatesSignatures_TemplateForReplies;

		private Label label_TemplatesSignatures_TemplateForward;

		private ComboBoxEx combo_TemplatesSignatures_TemplateForNewMail;

		private Label label_TemplatesSignatures_TemplateNewMail;

		private Label label_TemplatesSignatures_TemplateReplies;

		public ControlSettingsTeplatesSignatures()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Refreshes signatures before templates, but the two are independent; each refresh
		/// rebuilds its own lists and wrappers and selects the first account.
		/// </summary>
		public override void LoadSettings()
		{
			// Bitwise test of the branding feature flags. Without the EmSignature feature the
			// checkbox is hidden and its stored value is neither read here nor written by
			// SaveSettingsInternal.
			if ((RenriVel.BrandingUtils.Features & RenriVel.ApplicationFeatures.EmSignature) != RenriVel.ApplicationFeatures.None)
			{
				this.check_TemplatesSignatures_AttachEmSignature.Checked = RenriVel.Program.Settings.GetValue<bool>("AttachEmSignature", false);
			}
			else
			{
				this.check_TemplatesSignatures_AttachEmSignature.Visible = false;
			}
			// Defaults to true when the setting has never been stored, unlike the EmSignature
			// flag, which defaults to false.
			this.check_TemplatesSignatures_AttachSignatureToMAPI.Checked = RenriVel.Program.Settings.GetValue<bool>("AttachSignatureToExternalMails", true);
			this.refreshSignaturesForAccount();
			this.refreshTemplatesForAccount();
		}

		/// <summary>
		/// Writes the checkbox values to application settings, then copies every account wrapper's
		/// choices into that account's MailConfiguration.
		/// </summary>
		public override void SaveSettingsInternal()
		{
			if ((RenriVel.BrandingUtils.Features & RenriVel.ApplicationFeatures.EmSignature) != RenriVel.ApplicationFeatures.None)
			{
				RenriVel.Program.Settings.SetValue<bool>("AttachEmSignature", this.check_TemplatesSignatures_AttachEmSignature.Checked);
			}
			RenriVel.Program.Settings.SetValue<bool>("AttachSignatureToExternalMails", this.check_TemplatesSignatures_AttachSignatureToMAPI.Checked);
			this.saveSignatures();
			this.saveTemplates();
		}

		/// <summary>
		/// Rebuilds both sections from current accounts, snippets and templates without touching
		/// the two checkboxes. Any pending per-account choices not yet saved are discarded with the
		/// old wrappers.
		/// </summary>
		public override void Reload()
		{
			this.refreshSignaturesForAccount();
			this.refreshTemplatesForAccount();
		}

		/// <summary>
		/// Associates each application setting key with the controls that edit it. The per-account
		/// signature and template combos have no entry because their values are stored on the
		/// accounts, not under setting keys.
		/// </summary>
		protected override Dictionary<string, Control[]> GetAllowedControls()
		{
			return new Dictionary<string, Control[]>
			{

				{
					"AttachEmSignature",
					new Control[]
					{
						this.check_TemplatesSignatures_AttachEmSignature
					}
				},

				{
					"AttachSignatureToExternalMails",
					new Control[]
					{
						this.check_TemplatesSignatures_AttachSignatureToMAPI
					}
				}
			};
		}

		/// <summary>
		/// Sizes both group boxes to fit their inner tables after the base layout pass has sized
		/// those tables.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			// The non-client height of the group, such as its border and caption, is the full
			// height minus the display rectangle height. Example: a height of 200 with a display
			// rectangle of 180 gives 20, so a 150-high inner table makes the group 170 high. The
			// templates group's value is reused for the signatures group.
			int num = this.group_TemplatesSignatures_MailTemplates.Height - this.group_TemplatesSignatures_MailTemplates.DisplayRectangle.Height;
			this.group_TemplatesSignatures_MailTemplates.Height = this.tableLayoutPanel6.Height + num;
			this.group_TemplatesSignatures_Signatures.Height = this.tableLayoutPanel7.Height + num;
		}

		/// <summary>
		/// Lists must be rebuilt before wrappers: findLocalSignatureInstance searches the new-mail
		/// combo's items, so calling it first would resolve every id to null.
		/// </summary>
		private void refreshSignaturesForAccount()
		{
			this.refreshSignatures();
			this.combo_TemplatesSignatures_SignatureAccount.Items.Clear();
			// Only accounts that are MailAccount instances get a row; other account kinds in the
			// manager are filtered out.
			using (IEnumerator<RenriVel.Accounts.Mail.MailAccount> enumerator = (from a in RenriVel.Program.AccountManager.Accounts
			where a is RenriVel.Accounts.Mail.MailAccount
			select (RenriVel.Accounts.Mail.MailAccount)a).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					RenriVel.Accounts.Mail.MailAccount current = enumerator.Current;
					// Each stored id is resolved to the matching list instance. An id with no
					// matching signature, for example one that was deleted, becomes null and is
					// saved as Guid.Empty next time.
					ControlSettingsTeplatesSignatures.SignaturesForAccount obj = new ControlSettingsTeplatesSignatures.SignaturesForAccount(current, this.findLocalSignatureInstance(current.MailConfiguration.SignatureForNew), this.findLocalSignatureInstance(current.MailConfiguration.SignatureForReplies), this.findLocalSignatureInstance(current.MailConfiguration.SignatureForForwards));
					this.combo_TemplatesSignatures_SignatureAccount.Items.Add(obj);
				}
			}
			// Selecting the first account raises SelectedIndexChanged, which sets the three
			// per-kind combos from that account's wrapper. With no mail accounts the per-kind
			// combos stay unselected.
			if (this.combo_TemplatesSignatures_SignatureAccount.Items.Count > 0)
			{
				this.combo_TemplatesSignatures_SignatureAccount.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Item 0 of each per-kind combo is always the NotSelected placeholder text, not a Snippet.
		/// The selection handlers and the lookup loop rely on that position.
		/// </summary>
		private void refreshSignatures()
		{
			this.combo_TemplatesSignatures_SignatureForNewMail.Items.Clear();
			this.combo_TemplatesSignatures_SignatureForReplies.Items.Clear();
			this.combo_TemplatesSignatures_SignatureForForwards.Items.Clear();
			this.combo_TemplatesSignatures_SignatureForNewMail.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
			this.combo_TemplatesSignatures_SignatureForReplies.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
			this.combo_TemplatesSignatures_SignatureForForwards.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
			// All three combos get the same Snippet instances in the same order, so one lookup
			// against the new-mail combo yields objects that are valid items in the other two as
			// well.
			foreach (RenriVel.Storage.Application.Snippet.Snippet current in RenriVel.Program.Snippets.SortedSignatures)
			{
				this.combo_TemplatesSignatures_SignatureForNewMail.Items.Add(current);
				this.combo_TemplatesSignatures_SignatureForReplies.Items.Add(current);
				this.combo_TemplatesSignatures_SignatureForForwards.Items.Add(current);
			}
		}

		/// <summary>
		/// Same layout as refreshSignatures: placeholder at index 0, then shared Template instances
		/// in the order given by Templates.Sorted.
		/// </summary>
		private void refreshTemplates()
		{
			this.combo_TemplatesSignatures_TemplateForNewMail.Items.Clear();
			this.combo_TemplatesSignatures_TemplateForReplies.Items.Clear();
			this.combo_TemplatesSignatures_TemplateForForwards.Items.Clear();
			this.combo_TemplatesSignatures_TemplateForNewMail.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
			this.combo_TemplatesSignatures_TemplateForReplies.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
			this.combo_TemplatesSignatures_TemplateForForwards.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
			foreach (RenriVel.Storage.Application.Template.Template current in RenriVel.Program.Templates.Sorted)
			{
				this.combo_TemplatesSignatures_TemplateForNewMail.Items.Add(current);
				this.combo_TemplatesSignatures_TemplateForReplies.Items.Add(current);
				this.combo_TemplatesSignatures_TemplateForForwards.Items.Add(current);
			}
		}

		/// <summary>
		/// Template lists are rebuilt first because findLocalTemplateInstance searches the template
		/// new-mail combo's items.
		/// </summary>
		private void refreshTemplatesForAccount()
		{
			this.refreshTemplates();
			this.combo_TemplatesSignatures_TemplateAccount.Items.Clear();
			using (IEnumerator<RenriVel.Accounts.Mail.MailAccount> enumerator = (from a in RenriVel.Program.AccountManager.Accounts
			where a is RenriVel.Accounts.Mail.MailAccount
			select (RenriVel.Accounts.Mail.MailAccount)a).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					RenriVel.Accounts.Mail.MailAccount current = enumerator.Current;
					ControlSettingsTeplatesSignatures.TemplatesForAccount obj = new ControlSettingsTeplatesSignatures.TemplatesForAccount(current, this.findLocalTemplateInstance(current.MailConfiguration.TemplateForNew), this.findLocalTemplateInstance(current.MailConfiguration.TemplateForReplies), this.findLocalTemplateInstance(current.MailConfiguration.TemplateForForwards));
					this.combo_TemplatesSignatures_TemplateAccount.Items.Add(obj);
				}
			}
			if (this.combo_TemplatesSignatures_TemplateAccount.Items.Count > 0)
			{
				this.combo_TemplatesSignatures_TemplateAccount.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// The dialog edits the snippet store. If it reports a change, the candidate lists and
		/// wrappers are rebuilt from scratch.
		/// </summary>
		private void buttonSignatures_Click(object sender, EventArgs e)
		{
			formSignatures formSignatures = new formSignatures();
			formSignatures.ShowDialog(this);
			if (formSignatures.WasChanged)
			{
				// Remembered so the same account row is selected again after the rebuild, which
				// would otherwise select row 0.
				int selectedIndex = this.combo_TemplatesSignatures_SignatureAccount.SelectedIndex;
				// Must run before the refresh. The rebuild throws away the current wrappers, so
				// pending unsaved choices are written into the accounts first and then read back
				// into the new wrappers. A choice pointing at a signature deleted in the dialog
				// resolves to null.
				this.saveSignatures();
				this.refreshSignaturesForAccount();
				this.combo_TemplatesSignatures_SignatureAccount.SelectedIndex = selectedIndex;
			}
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here
			// explicitly.
			formSignatures.Dispose();
		}

		/// <summary>
		/// Writes the new-mail choice into the wrapper of the currently selected account. Index 0,
		/// the placeholder, is stored as null; any other index is cast to Snippet, which holds
		/// because item 0 is the only non-Snippet item.
		/// </summary>
		private void comboSignatureForNewMail_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.combo_TemplatesSignatures_SignatureAccount.SelectedItem != null)
			{
				if (this.combo_TemplatesSignatures_SignatureForNewMail.SelectedIndex == 0)
				{
					((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureNew = null;
					return;
				}
				((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureNew = (RenriVel.Storage.Application.Snippet.Snippet)this.combo_TemplatesSignatures_SignatureForNewMail.SelectedItem;
			}
		}

		private void comboSignatureForReplies_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.combo_TemplatesSignatures_SignatureAccount.SelectedItem != null)
			{
				if (this.combo_TemplatesSignatures_SignatureForReplies.SelectedIndex == 0)
				{
					((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureReply = null;
					return;
				}
				((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureReply = (RenriVel.Storage.Application.Snippet.Snippet)this.combo_TemplatesSignatures_SignatureForReplies.SelectedItem;
			}
		}

		private void comboSignatureForForwards_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.combo_TemplatesSignatures_SignatureAccount.SelectedItem != null)
			{
				if (this.combo_TemplatesSignatures_SignatureForForwards.SelectedIndex == 0)
				{
					((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureForward = null;
					return;
				}
				((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureForward = (RenriVel.Storage.Application.Snippet.Snippet)this.combo_TemplatesSignatures_SignatureForForwards.SelectedItem;
			}
		}

		/// <summary>
		/// Shows the selected account's stored choices in the three per-kind combos. Each
		/// assignment raises that combo's handler, which writes the same value back into the same
		/// wrapper, so the wrapper is left unchanged.
		/// </summary>
		private void comboSignatureAccount_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.combo_TemplatesSignatures_SignatureAccount.SelectedItem != null)
			{
				if (((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureNew == null)
				{
					this.combo_TemplatesSignatures_SignatureForNewMail.SelectedIndex = 0;
				}
				else
				{
					// Selecting by object works because the wrapper holds the very instance that
					// is in this combo's item list, placed there by findLocalSignatureInstance.
					this.combo_TemplatesSignatures_SignatureForNewMail.SelectedItem = ((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureNew;
				}
				if (((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureReply == null)
				{
					this.combo_TemplatesSignatures_SignatureForReplies.SelectedIndex = 0;
				}
				else
				{
					this.combo_TemplatesSignatures_SignatureForReplies.SelectedItem = ((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureReply;
				}
				if (((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureForward == null)
				{
					this.combo_TemplatesSignatures_SignatureForForwards.SelectedIndex = 0;
					return;
				}
				this.combo_TemplatesSignatures_SignatureForForwards.SelectedItem = ((ControlSettingsTeplatesSignatures.SignaturesForAccount)this.combo_TemplatesSignatures_SignatureAccount.SelectedItem).signatureForward;
			}
		}

		/// <summary>
		/// Template counterpart of comboSignatureAccount_SelectedIndexChanged: null fields select
		/// the placeholder at index 0, and other values select the shared list instance.
		/// </summary>
		private void combo_TemplatesSignatures_TemplateAccount_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.combo_TemplatesSignatures_TemplateAccount.SelectedItem != null)
			{
				if (((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateNew == null)
				{
					this.combo_TemplatesSignatures_TemplateForNewMail.SelectedIndex = 0;
				}
				else
				{
					this.combo_TemplatesSignatures_TemplateForNewMail.SelectedItem = ((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateNew;
				}
				if (((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateReply == null)
				{
					this.combo_TemplatesSignatures_TemplateForReplies.SelectedIndex = 0;
				}
				else
				{
					this.combo_TemplatesSignatures_TemplateForReplies.SelectedItem = ((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateReply;
				}
				if (((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateForward == null)
				{
					this.combo_TemplatesSignatures_TemplateForForwards.SelectedIndex = 0;
					return;
				}
				this.combo_TemplatesSignatures_TemplateForForwards.SelectedItem = ((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateForward;
			}
		}

		/// <summary>
		/// Placeholder index 0 clears the wrapper's new-mail template to null; any other index
		/// stores the selected Template instance.
		/// </summary>
		private void combo_TemplatesSignatures_TemplateForNewMail_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.combo_TemplatesSignatures_TemplateAccount.SelectedItem != null)
			{
				if (this.combo_TemplatesSignatures_TemplateForNewMail.SelectedIndex == 0)
				{
					((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateNew = null;
					return;
				}
				((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateNew = (RenriVel.Storage.Application.Template.Template)this.combo_TemplatesSignatures_TemplateForNewMail.SelectedItem;
			}
		}

		private void combo_TemplatesSignatures_TemplateForReplies_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.combo_TemplatesSignatures_TemplateAccount.SelectedItem != null)
			{
				if (this.combo_TemplatesSignatures_TemplateForReplies.SelectedIndex == 0)
				{
					((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateReply = null;
					return;
				}
				((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateReply = (RenriVel.Storage.Application.Template.Template)this.combo_TemplatesSignatures_TemplateForReplies.SelectedItem;
			}
		}

		private void combo_TemplatesSignatures_TemplateForForwards_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.combo_TemplatesSignatures_TemplateAccount.SelectedItem != null)
			{
				if (this.combo_TemplatesSignatures_TemplateForForwards.SelectedIndex == 0)
				{
					((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateForward = null;
					return;
				}
				((ControlSettingsTeplatesSignatures.TemplatesForAccount)this.combo_TemplatesSignatures_TemplateAccount.SelectedItem).templateForward = (RenriVel.Storage.Application.Template.Template)this.combo_TemplatesSignatures_TemplateForForwards.SelectedItem;
			}
		}

		/// <summary>
		/// Same save, rebuild and reselect sequence as buttonSignatures_Click. Pending template
		/// choices are written to the accounts before the rebuild discards the wrappers.
		/// </summary>
		private void buttonTemplates_Click(object sender, EventArgs e)
		{
			formTemplates formTemplates = new formTemplates();
			formTemplates.ShowDialog(this);
			if (formTemplates.WasChanged)
			{
				int selectedIndex = this.combo_TemplatesSignatures_TemplateAccount.SelectedIndex;
				this.saveTemplates();
				this.refreshTemplatesForAccount();
				this.combo_TemplatesSignatures_TemplateAccount.SelectedIndex = selectedIndex;
			}
			formTemplates.Dispose();
		}

		/// <summary>
		/// Walks every wrapper, not only the selected one, so choices made for several accounts
		/// before saving are all applied. A null choice is written as Guid.Empty.
		/// </summary>
		private void saveSignatures()
		{
			foreach (object current in this.combo_TemplatesSignatures_SignatureAccount.Items)
			{
				ControlSettingsTeplatesSignatures.SignaturesForAccount signaturesForAccount = (ControlSettingsTeplatesSignatures.SignaturesForAccount)current;
				signaturesForAccount.account.MailConfiguration.SignatureForNew = ((signaturesForAccount.signatureNew != null) ? signaturesForAccount.signatureNew.UniqueId : Guid.Empty);
				signaturesForAccount.account.MailConfiguration.SignatureForReplies = ((signaturesForAccount.signatureReply != null) ? signaturesForAccount.signatureReply.UniqueId : Guid.Empty);
				signaturesForAccount.account.MailConfiguration.SignatureForForwards = ((signaturesForAccount.signatureForward != null) ? signaturesForAccount.signatureForward.UniqueId : Guid.Empty);
			}
		}

		/// <summary>
		/// Template counterpart of saveSignatures: each wrapper's three choices become ids on its
		/// account, with null becoming Guid.Empty.
		/// </summary>
		private void saveTemplates()
		{
			foreach (object current in this.combo_TemplatesSignatures_TemplateAccount.Items)
			{
				ControlSettingsTeplatesSignatures.TemplatesForAccount templatesForAccount = (ControlSettingsTeplatesSignatures.TemplatesForAccount)current;
				templatesForAccount.account.MailConfiguration.TemplateForNew = ((templatesForAccount.templateNew == null) ? Guid.Empty : templatesForAccount.templateNew.UniqueId);
				templatesForAccount.account.MailConfiguration.TemplateForReplies = ((templatesForAccount.templateReply == null) ? Guid.Empty : templatesForAccount.templateReply.UniqueId);
				templatesForAccount.account.MailConfiguration.TemplateForForwards = ((templatesForAccount.templateForward == null) ? Guid.Empty : templatesForAccount.templateForward.UniqueId);
			}
		}

		/// <summary>
		/// Maps a stored id to the Snippet instance currently held in the combos, so selection by
		/// object works later. Guid.Empty and ids not present in the list both give null.
		/// </summary>
		private RenriVel.Storage.Application.Snippet.Snippet findLocalSignatureInstance(Guid uniqueId)
		{
			if (uniqueId == Guid.Empty)
			{
				return null;
			}
			// Starts at 1 to skip the placeholder string at index 0, which would fail the cast to
			// Snippet. The new-mail combo stands in for all three because they hold identical
			// items.
			for (int i = 1; i < this.combo_TemplatesSignatures_SignatureForNewMail.Items.Count; i++)
			{
				RenriVel.Storage.Application.Snippet.Snippet snippet = (RenriVel.Storage.Application.Snippet.Snippet)this.combo_TemplatesSignatures_SignatureForNewMail.Items[i];
				if (snippet.UniqueId == uniqueId)
				{
					return snippet;
				}
			}
			return null;
		}

		/// <summary>
		/// Same lookup for templates against the template new-mail combo, skipping the placeholder
		/// at index 0; unknown ids or Guid.Empty give null.
		/// </summary>
		private RenriVel.Storage.Application.Template.Template findLocalTemplateInstance(Guid uniqueId)
		{
			if (uniqueId == Guid.Empty)
			{
				return null;
			}
			for (int i = 1; i < this.combo_TemplatesSignatures_TemplateForNewMail.Items.Count; i++)
			{
				RenriVel.Storage.Application.Template.Template template = (RenriVel.Storage.Application.Template.Template)this.combo_TemplatesSignatures_TemplateForNewMail.Items[i];
				if (template.UniqueId == uniqueId)
				{
					return template;
				}
			}
			return null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout: templates group in row 0 and signatures group in row 1, each with
		/// account, new, reply and forward rows and an editor button in row 4. Every combo uses
		/// DropDownList, so only listed items can be chosen, which the casts in the selection
		/// handlers depend on.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsTeplatesSignatures));
			this.tableLayoutPanel27 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.group_TemplatesSignatures_Signatures = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.tableLayoutPanel7 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_TemplatesSignatures_Forward = new System.Windows.Forms.Label();
			this.check_TemplatesSignatures_AttachSignatureToMAPI = new WrappingCheckBox();
			this.label_TemplatesSignatures_SignatureAccount = new System.Windows.Forms.Label();
			this.label_TemplatesSignatures_Replies = new System.Windows.Forms.Label();
			this.button_TemplatesSignatures_Signatures = new RenriVel.Common.UI.Controls.ButtonEx();
			this.combo_TemplatesSignatures_SignatureForForwards = new RenriVel.UI.Controls.ComboBoxEx();
			this.label_TemplatesSignatures_SignatureNewMail = new System.Windows.Forms.Label();
			this.combo_TemplatesSignatures_SignatureForReplies = new RenriVel.UI.Controls.ComboBoxEx();
			this.combo_TemplatesSignatures_SignatureAccount = new RenriVel.UI.Controls.ComboBoxEx();
			this.combo_TemplatesSignatures_SignatureForNewMail = new RenriVel.UI.Controls.ComboBoxEx();
			this.check_TemplatesSignatures_AttachEmSignature = new WrappingCheckBox();
			this.group_TemplatesSignatures_MailTemplates = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.tableLayoutPanel6 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_TemplatesSignatures_TemplateAccount = new System.Windows.Forms.Label();
			this.button_TemplatesSignatures_Templates = new RenriVel.Common.UI.Controls.ButtonEx();
			this.combo_TemplatesSignatures_TemplateForForwards = new RenriVel.UI.Controls.ComboBoxEx();
			this.combo_TemplatesSignatures_TemplateAccount = new RenriVel.UI.Controls.ComboBoxEx();
			this.combo_TemplatesSignatures_TemplateForReplies = new RenriVel.UI.Controls.ComboBoxEx();
			this.label_TemplatesSignatures_TemplateForward = new System.Windows.Forms.Label();
			this.combo_TemplatesSignatures_TemplateForNewMail = new RenriVel.UI.Controls.ComboBoxEx();
			this.label_TemplatesSignatures_TemplateNewMail = new System.Windows.Forms.Label();
			this.label_TemplatesSignatures_TemplateReplies = new System.Windows.Forms.Label();
			this.tableLayoutPanel27.SuspendLayout();
			this.group_TemplatesSignatures_Signatures.SuspendLayout();
			this.tableLayoutPanel7.SuspendLayout();
			this.group_TemplatesSignatures_MailTemplates.SuspendLayout();
			this.tableLayoutPanel6.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.tableLayoutPanel27, "tableLayoutPanel27");
			this.tableLayoutPanel27.Controls.Add(this.group_TemplatesSignatures_Signatures, 0, 1);
			this.tableLayoutPanel27.Controls.Add(this.group_TemplatesSignatures_MailTemplates, 0, 0);
			this.tableLayoutPanel27.Name = "tableLayoutPanel27";
			this.group_TemplatesSignatures_Signatures.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Gray;
			this.group_TemplatesSignatures_Signatures.Controls.Add(this.tableLayoutPanel7);
			componentResourceManager.ApplyResources(this.group_TemplatesSignatures_Signatures, "group_TemplatesSignatures_Signatures");
			this.group_TemplatesSignatures_Signatures.Name = "group_TemplatesSignatures_Signatures";
			componentResourceManager.ApplyResources(this.tableLayoutPanel7, "tableLayoutPanel7");
			this.tableLayoutPanel7.Controls.Add(this.label_TemplatesSignatures_Forward, 0, 3);
			this.tableLayoutPanel7.Controls.Add(this.check_TemplatesSignatures_AttachSignatureToMAPI, 0, 5);
			this.tableLayoutPanel7.Controls.Add(this.label_TemplatesSignatures_SignatureAccount, 0, 0);
			this.tableLayoutPanel7.Controls.Add(this.label_TemplatesSignatures_Replies, 0, 2);
			this.tableLayoutPanel7.Controls.Add(this.button_TemplatesSignatures_Signatures, 1, 4);
			this.tableLayoutPanel7.Controls.Add(this.combo_TemplatesSignatures_SignatureForForwards, 1, 3);
			this.tableLayoutPanel7.Controls.Add(this.label_TemplatesSignatures_SignatureNewMail, 0, 1);
			this.tableLayoutPanel7.Controls.Add(this.combo_TemplatesSignatures_SignatureForReplies, 1, 2);
			this.tableLayoutPanel7.Controls.Add(this.combo_TemplatesSignatures_SignatureAccount, 1, 0);
			this.tableLayoutPanel7.Controls.Add(this.combo_TemplatesSignatures_SignatureForNewMail, 1, 1);
			this.tableLayoutPanel7.Controls.Add(this.check_TemplatesSignatures_AttachEmSignature, 0, 6);
			this.tableLayoutPanel7.Name = "tableLayoutPanel7";
			componentResourceManager.ApplyResources(this.label_TemplatesSignatures_Forward, "label_TemplatesSignatures_Forward");
			this.label_TemplatesSignatures_Forward.Name = "label_TemplatesSignatures_Forward";
			this.tableLayoutPanel7.SetColumnSpan(this.check_TemplatesSignatures_AttachSignatureToMAPI, 2);
			componentResourceManager.ApplyResources(this.check_TemplatesSignatures_AttachSignatureToMAPI, "check_TemplatesSignatures_AttachSignatureToMAPI");
			this.check_TemplatesSignatures_AttachSignatureToMAPI.Name = "check_TemplatesSignatures_AttachSignatureToMAPI";
			this.check_TemplatesSignatures_AttachSignatureToMAPI.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.label_TemplatesSignatures_SignatureAccount, "label_TemplatesSignatures_SignatureAccount");
			this.label_TemplatesSignatures_SignatureAccount.Name = "label_TemplatesSignatures_SignatureAccount";
			componentResourceManager.ApplyResources(this.label_TemplatesSignatures_Replies, "label_TemplatesSignatures_Replies");
			this.label_TemplatesSignatures_Replies.Name = "label_TemplatesSignatures_Replies";
			componentResourceManager.ApplyResources(this.button_TemplatesSignatures_Signatures, "button_TemplatesSignatures_Signatures");
			this.button_TemplatesSignatures_Signatures.Name = "button_TemplatesSignatures_Signatures";
			this.button_TemplatesSignatures_Signatures.UseVisualStyleBackColor = true;
			this.button_TemplatesSignatures_Signatures.Click += new System.EventHandler(this.buttonSignatures_Click);
			componentResourceManager.ApplyResources(this.combo_TemplatesSignatures_SignatureForForwards, "combo_TemplatesSignatures_SignatureForForwards");
			this.combo_TemplatesSignatures_SignatureForForwards.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combo_TemplatesSignatures_SignatureForForwards.FormattingEnabled = true;
			this.combo_TemplatesSignatures_SignatureForForwards.Name = "combo_TemplatesSignatures_SignatureForForwards";
			this.combo_TemplatesSignatures_SignatureForForwards.SelectedIndexChanged += new System.EventHandler(this.comboSignatureForForwards_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.label_TemplatesSignatures_SignatureNewMail, "label_TemplatesSignatures_SignatureNewMail");
			this.label_TemplatesSignatures_SignatureNewMail.Name = "label_TemplatesSignatures_SignatureNewMail";
			componentResourceManager.ApplyResources(this.combo_TemplatesSignatures_SignatureForReplies, "combo_TemplatesSignatures_SignatureForReplies");
			this.combo_TemplatesSignatures_SignatureForReplies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combo_TemplatesSignatures_SignatureForReplies.FormattingEnabled = true;
			this.combo_TemplatesSignatures_SignatureForReplies.Name = "combo_TemplatesSignatures_SignatureForReplies";
			this.combo_TemplatesSignatures_SignatureForReplies.SelectedIndexChanged += new System.EventHandler(this.comboSignatureForReplies_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.combo_TemplatesSignatures_SignatureAccount, "combo_TemplatesSignatures_SignatureAccount");
			this.combo_TemplatesSignatures_SignatureAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combo_TemplatesSignatures_SignatureAccount.FormattingEnabled = true;
			this.combo_TemplatesSignatures_SignatureAccount.Name = "combo_TemplatesSignatures_SignatureAccount";
			this.combo_TemplatesSignatures_SignatureAccount.SelectedIndexChanged += new System.EventHandler(this.comboSignatureAccount_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.combo_TemplatesSignatures_SignatureForNewMail, "combo_TemplatesSignatures_SignatureForNewMail");
			this.combo_TemplatesSignatures_SignatureForNewMail.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combo_TemplatesSignatures_SignatureForNewMail.FormattingEnabled = true;
			this.combo_TemplatesSignatures_SignatureForNewMail.Name = "combo_TemplatesSignatures_SignatureForNewMail";
			this.combo_TemplatesSignatures_SignatureForNewMail.SelectedIndexChanged += new System.EventHandler(this.comboSignatureForNewMail_SelectedIndexChanged);
			this.tableLayoutPanel7.SetColumnSpan(this.check_TemplatesSignatures_AttachEmSignature, 2);
			componentResourceManager.ApplyResources(this.check_TemplatesSignatures_AttachEmSignature, "check_TemplatesSignatures_AttachEmSignature");
			this.check_TemplatesSignatures_AttachEmSignature.Name = "check_TemplatesSignatures_AttachEmSignature";
			this.check_TemplatesSignatures_AttachEmSignature.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.group_TemplatesSignatures_MailTemplates, "group_TemplatesSignatures_MailTemplates");
			this.group_TemplatesSignatures_MailTemplates.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Gray;
			this.group_TemplatesSignatures_MailTemplates.Controls.Add(this.tableLayoutPanel6);
			this.group_TemplatesSignatures_MailTemplates.Name = "group_TemplatesSignatures_MailTemplates";
			componentResourceManager.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
			this.tableLayoutPanel6.Controls.Add(this.label_TemplatesSignatures_TemplateAccount, 0, 0);
			this.tableLayoutPanel6.Controls.Add(this.button_TemplatesSignatures_Templates, 1, 4);
			this.tableLayoutPanel6.Controls.Add(this.combo_TemplatesSignatures_TemplateForForwards, 1, 3);
			this.tableLayoutPanel6.Controls.Add(this.combo_TemplatesSignatures_TemplateAccount, 1, 0);
			this.tableLayoutPanel6.Controls.Add(this.combo_TemplatesSignatures_TemplateForReplies, 1, 2);
			this.tableLayoutPanel6.Controls.Add(this.label_TemplatesSignatures_TemplateForward, 0, 3);
			this.tableLayoutPanel6.Controls.Add(this.combo_TemplatesSignatures_TemplateForNewMail, 1, 1);
			this.tableLayoutPanel6.Controls.Add(this.label_TemplatesSignatures_TemplateNewMail, 0, 1);
			this.tableLayoutPanel6.Controls.Add(this.label_TemplatesSignatures_TemplateReplies, 0, 2);
			this.tableLayoutPanel6.Name = "tableLayoutPanel6";
			componentResourceManager.ApplyResources(this.label_TemplatesSignatures_TemplateAccount, "label_TemplatesSignatures_TemplateAccount");
			this.label_TemplatesSignatures_TemplateAccount.Name = "label_TemplatesSignatures_TemplateAccount";
			componentResourceManager.ApplyResources(this.button_TemplatesSignatures_Templates, "button_TemplatesSignatures_Templates");
			this.button_TemplatesSignatures_Templates.Name = "button_TemplatesSignatures_Templates";
			this.button_TemplatesSignatures_Templates.UseVisualStyleBackColor = true;
			this.button_TemplatesSignatures_Templates.Click += new System.EventHandler(this.buttonTemplates_Click);
			componentResourceManager.ApplyResources(this.combo_TemplatesSignatures_TemplateForForwards, "combo_TemplatesSignatures_TemplateForForwards");
			this.combo_TemplatesSignatures_TemplateForForwards.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combo_TemplatesSignatures_TemplateForForwards.FormattingEnabled = true;
			this.combo_TemplatesSignatures_TemplateForForwards.Name = "combo_TemplatesSignatures_TemplateForForwards";
			this.combo_TemplatesSignatures_TemplateForForwards.SelectedIndexChanged += new System.EventHandler(this.combo_TemplatesSignatures_TemplateForForwards_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.combo_TemplatesSignatures_TemplateAccount, "combo_TemplatesSignatures_TemplateAccount");
			this.combo_TemplatesSignatures_TemplateAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combo_TemplatesSignatures_TemplateAccount.FormattingEnabled = true;
			this.combo_TemplatesSignatures_TemplateAccount.Name = "combo_TemplatesSignatures_TemplateAccount";
			this.combo_TemplatesSignatures_TemplateAccount.SelectedIndexChanged += new System.EventHandler(this.combo_TemplatesSignatures_TemplateAccount_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.combo_TemplatesSignatures_TemplateForReplies, "combo_TemplatesSignatures_TemplateForReplies");
			this.combo_TemplatesSignatures_TemplateForReplies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combo_TemplatesSignatures_TemplateForReplies.FormattingEnabled = true;
			this.combo_TemplatesSignatures_TemplateForReplies.Name = "combo_TemplatesSignatures_TemplateForReplies";
			this.combo_TemplatesSignatures_TemplateForReplies.SelectedIndexChanged += new System.EventHandler(this.combo_TemplatesSignatures_TemplateForReplies_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.label_TemplatesSignatures_TemplateForward, "label_TemplatesSignatures_TemplateForward");
			this.label_TemplatesSignatures_TemplateForward.Name = "label_TemplatesSignatures_TemplateForward";
			componentResourceManager.ApplyResources(this.combo_TemplatesSignatures_TemplateForNewMail, "combo_TemplatesSignatures_TemplateForNewMail");
			this.combo_TemplatesSignatures_TemplateForNewMail.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combo_TemplatesSignatures_TemplateForNewMail.FormattingEnabled = true;
			this.combo_TemplatesSignatures_TemplateForNewMail.Name = "combo_TemplatesSignatures_TemplateForNewMail";
			this.combo_TemplatesSignatures_TemplateForNewMail.SelectedIndexChanged += new System.EventHandler(this.combo_TemplatesSignatures_TemplateForNewMail_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.label_TemplatesSignatures_TemplateNewMail, "label_TemplatesSignatures_TemplateNewMail");
			this.label_TemplatesSignatures_TemplateNewMail.Name = "label_TemplatesSignatures_TemplateNewMail";
			componentResourceManager.ApplyResources(this.label_TemplatesSignatures_TemplateReplies, "label_TemplatesSignatures_TemplateReplies");
			this.label_TemplatesSignatures_TemplateReplies.Name = "label_TemplatesSignatures_TemplateReplies";
			componentResourceManager.ApplyResources(this, "$this");
			base.Controls.Add(this.tableLayoutPanel27);
			base.Name = "ControlSettingsTeplatesSignatures";
			this.tableLayoutPanel27.ResumeLayout(false);
			this.tableLayoutPanel27.PerformLayout();
			this.group_TemplatesSignatures_Signatures.ResumeLayout(false);
			this.group_TemplatesSignatures_Signatures.PerformLayout();
			this.tableLayoutPanel7.ResumeLayout(false);
			this.tableLayoutPanel7.PerformLayout();
			this.group_TemplatesSignatures_MailTemplates.ResumeLayout(false);
			this.group_TemplatesSignatures_MailTemplates.PerformLayout();
			this.tableLayoutPanel6.ResumeLayout(false);
			this.tableLayoutPanel6.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
