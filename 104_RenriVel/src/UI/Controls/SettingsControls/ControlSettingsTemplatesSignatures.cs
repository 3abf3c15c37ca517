/*
 * A settings page for choosing, per sending mail address, which signature goes on new mails,
 * replies and forwards and where it sits, plus which template each of those three cases uses. The
 * refresh methods first fill the choice combos from Program.Snippets and Program.Templates. They
 * then build one in-memory holder per address from the account's stored preset and list these
 * holders in the two account combos. Selecting an address copies its holder into the choice
 * combos, and each choice combo writes the user's pick back into the holder; saving walks every
 * holder and writes a preset keyed by address into the account's MailConfiguration. The shared
 * isUpdating flag lets programmatic selection changes pass without marking the page dirty.
 */
using System.ComponentModel;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using System.Linq;
using System.Windows.Forms;

using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Snippet.Data;
using System;
using RenriVel.UI.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;

using RenriVel.Resources.UI;
using RenriVel.Storage.Application.Template;
using System.Collections.Generic;

namespace RenriVel.UI.Controls.SettingsControls
{
    public class ControlSettingsTemplatesSignatures : ControlSettingsBase
    {
        private IContainer components;
        private TableLayoutPanelEx tableLayoutPanel27;
        private SeparatorBox group_TemplatesSignatures_Signatures;
        private TableLayoutPanelEx tableLayoutPanel7;
        private LabelEx label_TemplatesSignatures_Forward;
        private ControlCheckBox check_TemplatesSignatures_AttachTemplateSignatureToMAPI;
        private LabelEx label_TemplatesSignatures_SignatureAccount;
        private LabelEx label_TemplatesSignatures_Replies;
        private ControlButton button_TemplatesSignatures_Signatures;
        private ComboBoxWithDataGrid combo_TemplatesSignatures_SignatureForForwards;
        private LabelEx label_TemplatesSignatures_SignatureNewMail;
        private ComboBoxWithDataGrid combo_TemplatesSignatures_SignatureForReplies;
        private ComboBoxWithDataGrid combo_TemplatesSignatures_SignatureAccount;
        private ComboBoxWithDataGrid combo_TemplatesSignatures_SignatureForNewMail;
        private ControlCheckBox check_TemplatesSignatures_AttachBelvaRex;
        private SeparatorBox group_TemplatesSignatures_MailTemplates;
        private TableLayoutPanelEx tableLayoutPanel6;
        private LabelEx label_TemplatesSignatures_TemplateAccount;
        private ControlButton button_TemplatesSignatures_Templates;
        private ComboBoxWithDataGrid combo_TemplatesSignatures_TemplateForForwards;
        private ComboBoxWithDataGrid combo_TemplatesSignatures_TemplateAccount;
        private ComboBoxWithDataGrid combo_TemplatesSignatures_TemplateForReplies;
        private LabelEx label_TemplatesSignatures_TemplateForward;
        private ComboBoxWithDataGrid combo_TemplatesSignatures_TemplateForNewMail;
        private LabelEx label_TemplatesSignatures_TemplateNewMail;
        private LabelEx label_TemplatesSignatures_TemplateReplies;
        /// <summary>
        /// True while code, not the user, changes selections or check states; the change handlers
        /// test it so only user edits set IsDirty.
        /// </summary>
        private bool isUpdating;
        private ComboBoxWithDataGrid combo_TemplatesSignatures_SignaturePosition;
        private LabelEx label_TemplatesSignatures_Position;

        /// <summary>
        /// Holds one address's signature choices while the page is open, so switching addresses in
        /// the combo keeps earlier edits until saveSignatures writes them out. ToString returns the
        /// address, which is what the account combo displays.
        /// </summary>
        private class SignaturesForAccount
        {
            public readonly MailAccount account;
            public readonly string address;
            public Snippet signatureNew;
            public Snippet signatureReply;
            public Snippet signatureForward;
            /// <summary>
            /// Converted directly to and from the position combo's index, so the order of items
            /// added in refreshSignatures must match this enum's numeric values.
            /// </summary>
            public SignaturePosition position;

            public SignaturesForAccount(MailAccount acc, string addr, Snippet newsignature, Snippet replysignature, Snippet forwardsignature, SignaturePosition position)
            {
                account = acc;
                address = addr;
                signatureNew = newsignature;
                signatureReply = replysignature;
                signatureForward = forwardsignature;
                this.position = position;
            }

            public override string ToString()
            {
                return address;
            }
        }
        /// <summary>
        /// The template counterpart of SignaturesForAccount, with no position; edits stay here
        /// until saveTemplates writes them into the account's TemplatePresets.
        /// </summary>
        private class TemplatesForAccount
        {
            public readonly MailAccount account;
            public readonly string address;
            public Template templateNew;
            public Template templateReply;
            public Template templateForward;
            public TemplatesForAccount(MailAccount acc, string addr, Template newtemplate, Template replytemplate, Template forwardtemplate)
            {
                account = acc;
                address = addr;
                templateNew = newtemplate;
                templateReply = replytemplate;
                templateForward = forwardtemplate;
            }

            public override string ToString()
            {
                return address;
            }
        }

        public ControlSettingsTemplatesSignatures()
        {
            InitializeComponent();
        }

        #region ControlSettingsBase impl
        public override void LoadSettings()
        {
            // Raised before the check boxes are set so their CheckedChanged handler does not mark
            // the page dirty; the account combo handlers below also set and clear this flag
            // themselves during the refreshes.
            isUpdating = true;

            // The feature bit decides whether the check box is loaded or hidden; when it is
            // hidden, its stored value is left untouched, as in SaveSettingsInternal.
            if ((BrandingUtils.Features & ApplicationFeatures.BelvaRex) != 0)
            {
                check_TemplatesSignatures_AttachBelvaRex.Checked = Program.Settings.AttachBelvaRex;
            }
            else
            {
                check_TemplatesSignatures_AttachBelvaRex.Visible = false;
            }
            check_TemplatesSignatures_AttachTemplateSignatureToMAPI.Checked = Program.Settings.ApplyTemplateSignatureToExternalMails;

            refreshSignaturesForAccount();
            refreshTemplatesForAccount();
            isUpdating = false;
        }
        public override void SaveSettingsInternal()
        {
            // Writes AttachBelvaRex only when the feature is present, matching LoadSettings, so a
            // hidden check box never clears the stored value.
            if ((BrandingUtils.Features & ApplicationFeatures.BelvaRex) != 0)
            {
                Program.Settings.AttachBelvaRex = check_TemplatesSignatures_AttachBelvaRex.Checked;
            }
            Program.Settings.ApplyTemplateSignatureToExternalMails = check_TemplatesSignatures_AttachTemplateSignatureToMAPI.Checked;

            // Copies every address holder, including ones the user never opened, into the account
            // presets.
            saveSignatures();
            saveTemplates();
        }
        /// <summary>
        /// Rebuilds both sections from the presets currently stored, so holder edits not yet saved
        /// are discarded; the two check boxes are not reloaded here.
        /// </summary>
        public override void Reload()
        {
            refreshSignaturesForAccount();
            refreshTemplatesForAccount();
        }

        /// <summary>
        /// Pairs each setting property name, taken with nameof so it follows renames, with the
        /// check box that edits it; the per-address presets have no entry in this map.
        /// </summary>
        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            return new Dictionary<string, Control[]>
            {
                { nameof(Program.Settings.AttachBelvaRex), [check_TemplatesSignatures_AttachBelvaRex] },
                { nameof(Program.Settings.ApplyTemplateSignatureToExternalMails), [check_TemplatesSignatures_AttachTemplateSignatureToMAPI] }
            };
        }

        #endregion

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // The group's non-client overhead (border and header), taken as its full height minus
            // its client area. For example, a height of 120 with a display rectangle 100 high
            // gives 20, and a 150-high inner table then makes the group 170 high.
            var diff = group_TemplatesSignatures_MailTemplates.Height - group_TemplatesSignatures_MailTemplates.DisplayRectangle.Height;
            group_TemplatesSignatures_MailTemplates.Height = tableLayoutPanel6.Height + diff;
            // Reuses the templates group's overhead for the signatures group; both are set to
            // BorderOnly style in InitializeComponent.
            group_TemplatesSignatures_Signatures.Height = tableLayoutPanel7.Height + diff;
        }

        /// <summary>
        /// Left empty, so this page attaches no extra change tracking to its child controls through
        /// the base class.
        /// </summary>
        protected override void HandleSettingsChanged(Control.ControlCollection controls)
        {

        }
        protected override void ReleaseSettingsChanged(Control.ControlCollection controls)
        {

        }

        private void refreshSignaturesForAccount()
        {
            // Must run first: findLocalSignatureInstance looks up Snippet objects in the freshly
            // filled choice combos, and the account handler can only select a holder's snippet if
            // it is one of those same instances.
            refreshSignatures();

            combo_TemplatesSignatures_SignatureAccount.Items.Clear();
            // Only mail accounts that can send are listed; each of their addresses becomes its own
            // entry, so an account with three addresses adds three items.
            foreach (var account in Program.AccountManager.Accounts.OfType<MailAccount>().Where(ma => ma.CanSend))
            {
                foreach (var address in account.MailAddresses.Select(x => x.Address))
                {
                    var preset = account.MailConfiguration.GetSignaturePresetForEmailAddress(address);
                    // The preset stores identifiers; these are turned back into the combo's
                    // Snippet objects, and an identifier that is empty or no longer found becomes
                    // null, shown as not selected.
                    var ac = new SignaturesForAccount(account, address, findLocalSignatureInstance(preset.New),
                        findLocalSignatureInstance(preset.Reply), findLocalSignatureInstance(preset.Forward), preset.Position);
                    combo_TemplatesSignatures_SignatureAccount.Items.Add(ac);
                }
            }
            if (combo_TemplatesSignatures_SignatureAccount.Items.Count > 0)
            {
                // Selecting the first address raises the account handler, which shows that
                // address's choices; with no sending address the list stays empty and nothing is
                // selected.
                combo_TemplatesSignatures_SignatureAccount.SelectedIndex = 0;
            }
        }
        private void refreshSignatures()
        {
            combo_TemplatesSignatures_SignatureForNewMail.Items.Clear();
            combo_TemplatesSignatures_SignatureForReplies.Items.Clear();
            combo_TemplatesSignatures_SignatureForForwards.Items.Clear();

            // Index 0 of each choice combo is always this placeholder; the choice handlers and
            // findLocalSignatureInstance rely on that position.
            combo_TemplatesSignatures_SignatureForNewMail.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
            combo_TemplatesSignatures_SignatureForReplies.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
            combo_TemplatesSignatures_SignatureForForwards.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
            foreach (var sn in Program.Snippets.SortedSignatures)
            {
                combo_TemplatesSignatures_SignatureForNewMail.Items.Add(sn);
                combo_TemplatesSignatures_SignatureForReplies.Items.Add(sn);
                combo_TemplatesSignatures_SignatureForForwards.Items.Add(sn);
            }

            combo_TemplatesSignatures_SignaturePosition.Items.Clear();
            // Item order is the SignaturePosition value: index 0 is cast to the enum's 0 value and
            // index 1 to its 1 value.
            combo_TemplatesSignatures_SignaturePosition.Items.Add(RenriVel.Resources.UI.Forms.BeforeQuotedText);
            combo_TemplatesSignatures_SignaturePosition.Items.Add(RenriVel.Resources.UI.Forms.AfterQuotedText);
        }
        private void refreshTemplates()
        {
            combo_TemplatesSignatures_TemplateForNewMail.Items.Clear();
            combo_TemplatesSignatures_TemplateForReplies.Items.Clear();
            combo_TemplatesSignatures_TemplateForForwards.Items.Clear();

            // Same layout as the signature combos: placeholder at index 0, then the sorted
            // templates, with the same objects in all three lists.
            combo_TemplatesSignatures_TemplateForNewMail.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
            combo_TemplatesSignatures_TemplateForReplies.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
            combo_TemplatesSignatures_TemplateForForwards.Items.Add(RenriVel.Resources.UI.Forms.NotSelected);
            foreach (var tem in Program.Templates.Sorted)
            {
                combo_TemplatesSignatures_TemplateForNewMail.Items.Add(tem);
                combo_TemplatesSignatures_TemplateForReplies.Items.Add(tem);
                combo_TemplatesSignatures_TemplateForForwards.Items.Add(tem);
            }
        }
        private void refreshTemplatesForAccount()
        {
            // Fills the template combos before the holders are built so findLocalTemplateInstance
            // can resolve stored identifiers to the listed objects.
            refreshTemplates();

            combo_TemplatesSignatures_TemplateAccount.Items.Clear();
            foreach (var account in Program.AccountManager.Accounts.OfType<MailAccount>().Where(ma => ma.CanSend))
            {
                foreach (var address in account.MailAddresses.Select(x => x.Address))
                {
                    var preset = account.MailConfiguration.GetTemplatePresetForEmailAddress(address);
                    var ac = new TemplatesForAccount(account, address, findLocalTemplateInstance(preset.New),
                        findLocalTemplateInstance(preset.Reply), findLocalTemplateInstance(preset.Forward));
                    combo_TemplatesSignatures_TemplateAccount.Items.Add(ac);
                }
            }
            if (combo_TemplatesSignatures_TemplateAccount.Items.Count > 0)
            {
                combo_TemplatesSignatures_TemplateAccount.SelectedIndex = 0;
            }
        }


        private void buttonSignatures_Click(object sender, EventArgs e)
        {
            // The dialog can add, change or delete signatures, so the lists are rebuilt only when
            // it reports a change.
            using var dlg = new FormSnippets(SnippetType.Signature);
            dlg.ShowDialog(this);
            if (dlg.WasChanged)
            {
                int s = combo_TemplatesSignatures_SignatureAccount.SelectedIndex;
                // Writes the pending holder edits into the presets first, because the refresh
                // below rebuilds every holder from the presets and would otherwise drop them; a
                // signature deleted in the dialog then resolves to null and shows as not selected.
                saveSignatures();
                refreshSignaturesForAccount();
                // Restores the earlier selection by position, which raises the account handler and
                // shows that address's choices again.
                combo_TemplatesSignatures_SignatureAccount.SelectedIndex = s;
            }
        }
        private void comboSignatureForNewMail_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Does nothing when no address is selected, so a change with an empty account list is
            // ignored.
            if (combo_TemplatesSignatures_SignatureAccount.SelectedItem is SignaturesForAccount ac)
            {
                if (!isUpdating)
                {
                    IsDirty = true;
                }
                // Index 0 is the placeholder, so choosing it stores null, which saveSignatures
                // writes as Guid.Empty.
                if (combo_TemplatesSignatures_SignatureForNewMail.SelectedIndex == 0)
                {
                    ac.signatureNew = null;
                    return;
                }
                ac.signatureNew = combo_TemplatesSignatures_SignatureForNewMail.SelectedItem as Snippet;
            }
        }
        /// <summary>
        /// Same flow as the new-mail handler, for the reply signature.
        /// </summary>
        private void comboSignatureForReplies_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combo_TemplatesSignatures_SignatureAccount.SelectedItem is SignaturesForAccount ac)
            {
                if (!isUpdating)
                {
                    IsDirty = true;
                }
                if (combo_TemplatesSignatures_SignatureForReplies.SelectedIndex == 0)
                {
                    ac.signatureReply = null;
                    return;
                }
                ac.signatureReply = combo_TemplatesSignatures_SignatureForReplies.SelectedItem as Snippet;
            }
        }
        /// <summary>
        /// Same flow as the new-mail handler, for the forward signature.
        /// </summary>
        private void comboSignatureForForwards_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combo_TemplatesSignatures_SignatureAccount.SelectedItem is SignaturesForAccount ac)
            {
                if (!isUpdating)
                {
                    IsDirty = true;
                }
                if (combo_TemplatesSignatures_SignatureForForwards.SelectedIndex == 0)
                {
                    ac.signatureForward = null;
                    return;
                }
                ac.signatureForward = combo_TemplatesSignatures_SignatureForForwards.SelectedItem as Snippet;
            }
        }
        private void combo_TemplatesSignatures_SignaturePosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combo_TemplatesSignatures_SignatureAccount.SelectedItem is SignaturesForAccount ac)
            {
                if (!isUpdating)
                {
                    IsDirty = true;
                }
                // The combo index is cast straight to the enum, so 0 stores the first position
                // value and 1 the second.
                ac.position = (SignaturePosition)combo_TemplatesSignatures_SignaturePosition.SelectedIndex;
            }
        }

        /// <summary>
        /// Pushes the selected holder's choices into the choice combos. Those combos raise their
        /// own handlers, which write the same values back into the holder, and isUpdating keeps
        /// this from marking the page dirty.
        /// </summary>
        private void comboSignatureAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combo_TemplatesSignatures_SignatureAccount.SelectedItem is SignaturesForAccount ac)
            {
                isUpdating = true;
                if (ac.signatureNew == null)
                {
                    combo_TemplatesSignatures_SignatureForNewMail.SelectedIndex = 0;
                }
                else
                {
                    // SelectedItem finds the entry by the object in the list, which works because
                    // the holder was given the combo's own instance by findLocalSignatureInstance.
                    combo_TemplatesSignatures_SignatureForNewMail.SelectedItem = ac.signatureNew;
                }
                if (ac.signatureReply == null)
                {
                    combo_TemplatesSignatures_SignatureForReplies.SelectedIndex = 0;
                }
                else
                {
                    combo_TemplatesSignatures_SignatureForReplies.SelectedItem = ac.signatureReply;
                }
                if (ac.signatureForward == null)
                {
                    combo_TemplatesSignatures_SignatureForForwards.SelectedIndex = 0;
                }
                else
                {
                    combo_TemplatesSignatures_SignatureForForwards.SelectedItem = ac.signatureForward;
                }

                combo_TemplatesSignatures_SignaturePosition.SelectedIndex = (int)ac.position;
                isUpdating = false;
            }
        }
        /// <summary>
        /// Shows the selected address's templates in the three template combos under isUpdating, in
        /// the same way the signature account handler does.
        /// </summary>
        private void combo_TemplatesSignatures_TemplateAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combo_TemplatesSignatures_TemplateAccount.SelectedItem is TemplatesForAccount ac)
            {
                isUpdating = true;
                if (ac.templateNew == null)
                {
                    combo_TemplatesSignatures_TemplateForNewMail.SelectedIndex = 0;
                }
                else
                {
                    combo_TemplatesSignatures_TemplateForNewMail.SelectedItem = ac.templateNew;
                }
                if (ac.templateReply == null)
                {
                    combo_TemplatesSignatures_TemplateForReplies.SelectedIndex = 0;
                }
                else
                {
                    combo_TemplatesSignatures_TemplateForReplies.SelectedItem = ac.templateReply;
                }
                if (ac.templateForward == null)
                {
                    combo_TemplatesSignatures_TemplateForForwards.SelectedIndex = 0;
                }
                else
                {
                    combo_TemplatesSignatures_TemplateForForwards.SelectedItem = ac.templateForward;
                }
                // The new-mail template can only be edited for an account's first address,
                // compared case-insensitively. For an account with two addresses, the entry for
                // the second one gets a disabled combo that still shows its stored template.
                combo_TemplatesSignatures_TemplateForNewMail.Enabled = string.Equals(ac.account.MailAddresses[0].Address, ac.address, StringComparison.OrdinalIgnoreCase);
                isUpdating = false;
            }
        }
        /// <summary>
        /// Stores the user's new-mail template choice in the selected holder, with index 0 storing
        /// null.
        /// </summary>
        private void combo_TemplatesSignatures_TemplateForNewMail_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combo_TemplatesSignatures_TemplateAccount.SelectedItem is TemplatesForAccount ac)
            {
                if (!isUpdating)
                {
                    IsDirty = true;
                }
                if (combo_TemplatesSignatures_TemplateForNewMail.SelectedIndex == 0)
                {
                    ac.templateNew = null;
                    return;
                }
                ac.templateNew = combo_TemplatesSignatures_TemplateForNewMail.SelectedItem as Template;
            }
        }
        /// <summary>
        /// Same flow as the new-mail template handler, for replies.
        /// </summary>
        private void combo_TemplatesSignatures_TemplateForReplies_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combo_TemplatesSignatures_TemplateAccount.SelectedItem is TemplatesForAccount ac)
            {
                if (!isUpdating)
                {
                    IsDirty = true;
                }
                if (combo_TemplatesSignatures_TemplateForReplies.SelectedIndex == 0)
                {
                    ac.templateReply = null;
                    return;
                }
                ac.templateReply = combo_TemplatesSignatures_TemplateForReplies.SelectedItem as Template;
            }
        }   
        /// <summary>
        /// Same flow as the new-mail template handler, for forwards.
        /// </summary>
        private void combo_TemplatesSignatures_TemplateForForwards_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combo_TemplatesSignatures_TemplateAccount.SelectedItem is TemplatesForAccount ac)
            {
                if (!isUpdating)
                {
                    IsDirty = true;
                }
                if (combo_TemplatesSignatures_TemplateForForwards.SelectedIndex == 0)
                {
                    ac.templateForward = null;
                    return;
                }
                ac.templateForward = combo_TemplatesSignatures_TemplateForForwards.SelectedItem as Template;
            }
        }

        /// <summary>
        /// Shared by both check boxes; their values are read only when saving, so this handler only
        /// marks the page dirty.
        /// </summary>
        private void OnCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!isUpdating)
            {
                IsDirty = true;
            }
        }

        #region private dlg eventhandler

        private void buttonTemplates_Click(object sender, EventArgs e)
        {
            // Works like buttonSignatures_Click: when the templates dialog reports a change,
            // holder edits are saved first, the lists rebuilt, and the address selection restored
            // by index; the dialog is disposed at the end.
            var dlg = new formTemplates();
            dlg.ShowDialog(this);
            if (dlg.WasChanged)
            {
                var s = combo_TemplatesSignatures_TemplateAccount.SelectedIndex;
                saveTemplates();
                refreshTemplatesForAccount();
                combo_TemplatesSignatures_TemplateAccount.SelectedIndex = s;
            }
            dlg.Dispose();
        }
        #endregion
        private void saveSignatures()
        {
            // Overwrites, through the indexer, the preset for each listed address, so a new
            // address gets an entry and an existing one is replaced.
            foreach (SignaturesForAccount account in combo_TemplatesSignatures_SignatureAccount.Items)
            {
                // A null choice is written as Guid.Empty, which findLocalSignatureInstance maps
                // back to null on the next load, so not selected round-trips.
                account.account.MailConfiguration.SignaturePresets[account.address] = new SignaturePreset(account.signatureNew == null ? Guid.Empty : account.signatureNew.UniqueId,
                    account.signatureReply == null ? Guid.Empty : account.signatureReply.UniqueId,
                    account.signatureForward == null ? Guid.Empty : account.signatureForward.UniqueId,
                    account.position);
            }
        }
        private void saveTemplates()
        {
            // The template counterpart of saveSignatures, with empty identifiers for null choices
            // and no position.
            foreach (TemplatesForAccount account in combo_TemplatesSignatures_TemplateAccount.Items)
            {
                account.account.MailConfiguration.TemplatePresets[account.address] = new TemplatePreset(account.templateNew == null ? Guid.Empty : account.templateNew.UniqueId,
                    account.templateReply == null ? Guid.Empty : account.templateReply.UniqueId,
                    account.templateForward == null ? Guid.Empty : account.templateForward.UniqueId);
            }
        }
        private Snippet findLocalSignatureInstance(Guid uniqueId)
        {
            // Guid.Empty marks not selected and returns null without a search.
            if (uniqueId == Guid.Empty) return null;

            // Starts at 1 to skip the placeholder string; searching only the new-mail combo is
            // enough because all three signature combos hold the same objects. An identifier not
            // found, such as a deleted signature, returns null.
            for (int i = 1; i < combo_TemplatesSignatures_SignatureForNewMail.Items.Count; i++)
            {
                var sn = (Snippet)combo_TemplatesSignatures_SignatureForNewMail.Items[i];
                if (sn.UniqueId == uniqueId) return sn;
            }

            return null;
        }
        private Template findLocalTemplateInstance(Guid uniqueId)
        {
            if (uniqueId == Guid.Empty) return null;

            // Starts at 1 to skip the placeholder; the three template combos share the same
            // objects, so the new-mail list alone is searched, and a missing identifier returns
            // null.
            for (int i = 1; i < combo_TemplatesSignatures_TemplateForNewMail.Items.Count; i++)
            {
                var sn = (Template)combo_TemplatesSignatures_TemplateForNewMail.Items[i];
                if (sn.UniqueId == uniqueId) return sn;
            }

            return null;
        }
        #region Component Designer generated code

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsTemplatesSignatures));
            this.tableLayoutPanel27 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.group_TemplatesSignatures_MailTemplates = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel6 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_TemplatesSignatures_TemplateAccount = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_TemplatesSignatures_TemplateAccount = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_TemplatesSignatures_TemplateNewMail = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_TemplatesSignatures_TemplateForNewMail = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_TemplatesSignatures_TemplateReplies = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_TemplatesSignatures_TemplateForReplies = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_TemplatesSignatures_TemplateForward = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_TemplatesSignatures_TemplateForForwards = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.button_TemplatesSignatures_Templates = new RenriVel.Common.UI.Controls.ControlButton();
            this.group_TemplatesSignatures_Signatures = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel7 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_TemplatesSignatures_SignatureAccount = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_TemplatesSignatures_SignatureAccount = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_TemplatesSignatures_SignatureNewMail = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_TemplatesSignatures_SignatureForNewMail = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_TemplatesSignatures_Replies = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_TemplatesSignatures_SignatureForReplies = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_TemplatesSignatures_Forward = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_TemplatesSignatures_SignatureForForwards = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.combo_TemplatesSignatures_SignaturePosition = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_TemplatesSignatures_Position = new RenriVel.Common.UI.Controls.LabelEx();
            this.button_TemplatesSignatures_Signatures = new RenriVel.Common.UI.Controls.ControlButton();
            this.check_TemplatesSignatures_AttachTemplateSignatureToMAPI = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.check_TemplatesSignatures_AttachBelvaRex = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.tableLayoutPanel27.SuspendLayout();
            this.group_TemplatesSignatures_MailTemplates.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.group_TemplatesSignatures_Signatures.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel27
            // 
            resources.ApplyResources(this.tableLayoutPanel27, "tableLayoutPanel27");
            this.tableLayoutPanel27.Controls.Add(this.group_TemplatesSignatures_MailTemplates, 0, 0);
            this.tableLayoutPanel27.Controls.Add(this.group_TemplatesSignatures_Signatures, 0, 1);
            this.tableLayoutPanel27.Name = "tableLayoutPanel27";
            // 
            // group_TemplatesSignatures_MailTemplates
            // 
            resources.ApplyResources(this.group_TemplatesSignatures_MailTemplates, "group_TemplatesSignatures_MailTemplates");
            this.group_TemplatesSignatures_MailTemplates.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.BorderOnly;
            this.group_TemplatesSignatures_MailTemplates.Controls.Add(this.tableLayoutPanel6);
            this.group_TemplatesSignatures_MailTemplates.Name = "group_TemplatesSignatures_MailTemplates";
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.Controls.Add(this.label_TemplatesSignatures_TemplateAccount, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.combo_TemplatesSignatures_TemplateAccount, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.label_TemplatesSignatures_TemplateNewMail, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.combo_TemplatesSignatures_TemplateForNewMail, 1, 1);
            this.tableLayoutPanel6.Controls.Add(this.label_TemplatesSignatures_TemplateReplies, 0, 2);
            this.tableLayoutPanel6.Controls.Add(this.combo_TemplatesSignatures_TemplateForReplies, 1, 2);
            this.tableLayoutPanel6.Controls.Add(this.label_TemplatesSignatures_TemplateForward, 0, 3);
            this.tableLayoutPanel6.Controls.Add(this.combo_TemplatesSignatures_TemplateForForwards, 1, 3);
            this.tableLayoutPanel6.Controls.Add(this.button_TemplatesSignatures_Templates, 1, 4);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // label_TemplatesSignatures_TemplateAccount
            // 
            resources.ApplyResources(this.label_TemplatesSignatures_TemplateAccount, "label_TemplatesSignatures_TemplateAccount");
            this.label_TemplatesSignatures_TemplateAccount.Name = "label_TemplatesSignatures_TemplateAccount";
            // 
            // combo_TemplatesSignatures_TemplateAccount
            // 
            resources.ApplyResources(this.combo_TemplatesSignatures_TemplateAccount, "combo_TemplatesSignatures_TemplateAccount");
            this.combo_TemplatesSignatures_TemplateAccount.Name = "combo_TemplatesSignatures_TemplateAccount";
            this.combo_TemplatesSignatures_TemplateAccount.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.combo_TemplatesSignatures_TemplateAccount_SelectedIndexChanged);
            // 
            // label_TemplatesSignatures_TemplateNewMail
            // 
            resources.ApplyResources(this.label_TemplatesSignatures_TemplateNewMail, "label_TemplatesSignatures_TemplateNewMail");
            this.label_TemplatesSignatures_TemplateNewMail.Name = "label_TemplatesSignatures_TemplateNewMail";
            // 
            // combo_TemplatesSignatures_TemplateForNewMail
            // 
            resources.ApplyResources(this.combo_TemplatesSignatures_TemplateForNewMail, "combo_TemplatesSignatures_TemplateForNewMail");
            this.combo_TemplatesSignatures_TemplateForNewMail.Name = "combo_TemplatesSignatures_TemplateForNewMail";
            this.combo_TemplatesSignatures_TemplateForNewMail.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.combo_TemplatesSignatures_TemplateForNewMail_SelectedIndexChanged);
            // 
            // label_TemplatesSignatures_TemplateReplies
            // 
            resources.ApplyResources(this.label_TemplatesSignatures_TemplateReplies, "label_TemplatesSignatures_TemplateReplies");
            this.label_TemplatesSignatures_TemplateReplies.Name = "label_TemplatesSignatures_TemplateReplies";
            // 
            // combo_TemplatesSignatures_TemplateForReplies
            // 
            resources.ApplyResources(this.combo_TemplatesSignatures_TemplateForReplies, "combo_TemplatesSignatures_TemplateForReplies");
            this.combo_TemplatesSignatures_TemplateForReplies.Name = "combo_TemplatesSignatures_TemplateForReplies";
            this.combo_TemplatesSignatures_TemplateForReplies.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.combo_TemplatesSignatures_TemplateForReplies_SelectedIndexChanged);
            // 
            // label_TemplatesSignatures_TemplateForward
            // 
            resources.ApplyResources(this.label_TemplatesSignatures_TemplateForward, "label_TemplatesSignatures_TemplateForward");
            this.label_TemplatesSignatures_TemplateForward.Name = "label_TemplatesSignatures_TemplateForward";
            // 
            // combo_TemplatesSignatures_TemplateForForwards
            // 
            resources.ApplyResources(this.combo_TemplatesSignatures_TemplateForForwards, "combo_TemplatesSignatures_TemplateForForwards");
            this.combo_TemplatesSignatures_TemplateForForwards.Name = "combo_TemplatesSignatures_TemplateForForwards";
            this.combo_TemplatesSignatures_TemplateForForwards.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.combo_TemplatesSignatures_TemplateForForwards_SelectedIndexChanged);
            // 
            // button_TemplatesSignatures_Templates
            // 
            resources.ApplyResources(this.button_TemplatesSignatures_Templates, "button_TemplatesSignatures_Templates");
            this.button_TemplatesSignatures_Templates.Name = "button_TemplatesSignatures_Templates";
            this.button_TemplatesSignatures_Templates.Click += new System.EventHandler(this.buttonTemplates_Click);
            // 
            // group_TemplatesSignatures_Signatures
            // 
            this.group_TemplatesSignatures_Signatures.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.BorderOnly;
            this.group_TemplatesSignatures_Signatures.Controls.Add(this.tableLayoutPanel7);
            resources.ApplyResources(this.group_TemplatesSignatures_Signatures, "group_TemplatesSignatures_Signatures");
            this.group_TemplatesSignatures_Signatures.Name = "group_TemplatesSignatures_Signatures";
            // 
            // tableLayoutPanel7
            // 
            resources.ApplyResources(this.tableLayoutPanel7, "tableLayoutPanel7");
            this.tableLayoutPanel7.Controls.Add(this.label_TemplatesSignatures_SignatureAccount, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.combo_TemplatesSignatures_SignatureAccount, 1, 0);
            this.tableLayoutPanel7.Controls.Add(this.label_TemplatesSignatures_SignatureNewMail, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.combo_TemplatesSignatures_SignatureForNewMail, 1, 1);
            this.tableLayoutPanel7.Controls.Add(this.label_TemplatesSignatures_Replies, 0, 2);
            this.tableLayoutPanel7.Controls.Add(this.combo_TemplatesSignatures_SignatureForReplies, 1, 2);
            this.tableLayoutPanel7.Controls.Add(this.label_TemplatesSignatures_Forward, 0, 3);
            this.tableLayoutPanel7.Controls.Add(this.combo_TemplatesSignatures_SignatureForForwards, 1, 3);
            this.tableLayoutPanel7.Controls.Add(this.label_TemplatesSignatures_Position, 0, 4);
            this.tableLayoutPanel7.Controls.Add(this.combo_TemplatesSignatures_SignaturePosition, 1, 4);
            this.tableLayoutPanel7.Controls.Add(this.button_TemplatesSignatures_Signatures, 1, 5);
            this.tableLayoutPanel7.Controls.Add(this.check_TemplatesSignatures_AttachTemplateSignatureToMAPI, 0, 6);
            this.tableLayoutPanel7.Controls.Add(this.check_TemplatesSignatures_AttachBelvaRex, 0, 7);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            // 
            // label_TemplatesSignatures_SignatureAccount
            // 
            resources.ApplyResources(this.label_TemplatesSignatures_SignatureAccount, "label_TemplatesSignatures_SignatureAccount");
            this.label_TemplatesSignatures_SignatureAccount.Name = "label_TemplatesSignatures_SignatureAccount";
            // 
            // combo_TemplatesSignatures_SignatureAccount
            // 
            resources.ApplyResources(this.combo_TemplatesSignatures_SignatureAccount, "combo_TemplatesSignatures_SignatureAccount");
            this.combo_TemplatesSignatures_SignatureAccount.Name = "combo_TemplatesSignatures_SignatureAccount";
            this.combo_TemplatesSignatures_SignatureAccount.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.comboSignatureAccount_SelectedIndexChanged);
            // 
            // label_TemplatesSignatures_SignatureNewMail
            // 
            resources.ApplyResources(this.label_TemplatesSignatures_SignatureNewMail, "label_TemplatesSignatures_SignatureNewMail");
            this.label_TemplatesSignatures_SignatureNewMail.Name = "label_TemplatesSignatures_SignatureNewMail";
            // 
            // combo_TemplatesSignatures_SignatureForNewMail
            // 
            resources.ApplyResources(this.combo_TemplatesSignatures_SignatureForNewMail, "combo_TemplatesSignatures_SignatureForNewMail");
            this.combo_TemplatesSignatures_SignatureForNewMail.Name = "combo_TemplatesSignatures_SignatureForNewMail";
            this.combo_TemplatesSignatures_SignatureForNewMail.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.comboSignatureForNewMail_SelectedIndexChanged);
            // 
            // label_TemplatesSignatures_Replies
            // 
            resources.ApplyResources(this.label_TemplatesSignatures_Replies, "label_TemplatesSignatures_Replies");
            this.label_TemplatesSignatures_Replies.Name = "label_TemplatesSignatures_Replies";
            // 
            // combo_TemplatesSignatures_SignatureForReplies
            // 
            resources.ApplyResources(this.combo_TemplatesSignatures_SignatureForReplies, "combo_TemplatesSignatures_SignatureForReplies");
            this.combo_TemplatesSignatures_SignatureForReplies.Name = "combo_TemplatesSignatures_SignatureForReplies";
            this.combo_TemplatesSignatures_SignatureForReplies.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.comboSignatureForReplies_SelectedIndexChanged);
            // 
            // label_TemplatesSignatures_Forward
            // 
            resources.ApplyResources(this.label_TemplatesSignatures_Forward, "label_TemplatesSignatures_Forward");
            this.label_TemplatesSignatures_Forward.Name = "label_TemplatesSignatures_Forward";
            // 
            // combo_TemplatesSignatures_SignatureForForwards
            // 
            resources.ApplyResources(this.combo_TemplatesSignatures_SignatureForForwards, "combo_TemplatesSignatures_SignatureForForwards");
            this.combo_TemplatesSignatures_SignatureForForwards.Name = "combo_TemplatesSignatures_SignatureForForwards";
            this.combo_TemplatesSignatures_SignatureForForwards.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.comboSignatureForForwards_SelectedIndexChanged);
            // 
            // combo_TemplatesSignatures_SignaturePosition
            // 
            resources.ApplyResources(this.combo_TemplatesSignatures_SignaturePosition, "combo_TemplatesSignatures_SignaturePosition");
            this.combo_TemplatesSignatures_SignaturePosition.Name = "combo_TemplatesSignatures_SignaturePosition";
            this.combo_TemplatesSignatures_SignaturePosition.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.combo_TemplatesSignatures_SignaturePosition_SelectedIndexChanged);
            // 
            // label_TemplatesSignatures_Position
            // 
            resources.ApplyResources(this.label_TemplatesSignatures_Position, "label_TemplatesSignatures_Position");
            this.label_TemplatesSignatures_Position.Name = "label_TemplatesSignatures_Position";
            // 
            // button_TemplatesSignatures_Signatures
            // 
            resources.ApplyResources(this.button_TemplatesSignatures_Signatures, "button_TemplatesSignatures_Signatures");
            this.button_TemplatesSignatures_Signatures.Name = "button_TemplatesSignatures_Signatures";
            this.button_TemplatesSignatures_Signatures.Click += new System.EventHandler(this.buttonSignatures_Click);
            // 
            // check_TemplatesSignatures_AttachTemplateSignatureToMAPI
            // 
            this.tableLayoutPanel7.SetColumnSpan(this.check_TemplatesSignatures_AttachTemplateSignatureToMAPI, 2);
            resources.ApplyResources(this.check_TemplatesSignatures_AttachTemplateSignatureToMAPI, "check_TemplatesSignatures_AttachTemplateSignatureToMAPI");
            this.check_TemplatesSignatures_AttachTemplateSignatureToMAPI.Name = "check_TemplatesSignatures_AttachTemplateSignatureToMAPI";
            this.check_TemplatesSignatures_AttachTemplateSignatureToMAPI.CheckedChanged += new System.EventHandler(this.OnCheckBox_CheckedChanged);
            // 
            // check_TemplatesSignatures_AttachBelvaRex
            // 
            this.tableLayoutPanel7.SetColumnSpan(this.check_TemplatesSignatures_AttachBelvaRex, 2);
            resources.ApplyResources(this.check_TemplatesSignatures_AttachBelvaRex, "check_TemplatesSignatures_AttachBelvaRex");
            this.check_TemplatesSignatures_AttachBelvaRex.Name = "check_TemplatesSignatures_AttachBelvaRex";
            this.check_TemplatesSignatures_AttachBelvaRex.CheckedChanged += new System.EventHandler(this.OnCheckBox_CheckedChanged);
            // 
            // ControlSettingsTemplatesSignatures
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel27);
            this.Name = "ControlSettingsTemplatesSignatures";
            this.tableLayoutPanel27.ResumeLayout(false);
            this.tableLayoutPanel27.PerformLayout();
            this.group_TemplatesSignatures_MailTemplates.ResumeLayout(false);
            this.group_TemplatesSignatures_MailTemplates.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.group_TemplatesSignatures_Signatures.ResumeLayout(false);
            this.group_TemplatesSignatures_Signatures.PerformLayout();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
