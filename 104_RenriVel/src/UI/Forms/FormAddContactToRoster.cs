/*
 * Shows a dialog for adding a Jabber contact to the roster of one of the local IM accounts. The
 * constructor and the Load handler both fill the account list, and each change of account rebuilds
 * the group list from that account's stored contacts. Pressing OK checks the Jabber ID, builds a
 * ContactIM and hands it to the account's AddContact. If any check or the add fails, DialogResult
 * is reset to None so the form stays open. The display-name button asks the connected account for
 * the contact's profile and copies its nickname or FileAs into the display field.
 */
#nullable enable

using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Protocols.Jabber;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;


namespace RenriVel.UI.Forms
{
    public class FormAddContactToRoster : BorderlessBaseForm
    {
        /// <summary>
        /// Contact built on the last OK attempt; set back to null when the account refuses it, so a
        /// non-null value means the add went through.
        /// </summary>
        private ContactIM? contactIM;

        private System.ComponentModel.IContainer? components;

        /// <summary>
        /// Only builds the controls; the public constructor chains here and then fills and selects
        /// the account list.
        /// </summary>
        private FormAddContactToRoster()
        {
            InitializeComponent();
        }

        public FormAddContactToRoster(IIMAccount? account, string? group)
            : this()
        {
            // Must run before the account is selected, because it replaces the designer's
            // placeholder items with the real accounts the selection has to match.
            FillSuitableAccountList();

            Text = Resources.UI.Forms.AddIMContact;

            comboAccount.SelectedItem = account as JabberAccount;

            if (!string.IsNullOrEmpty(group))
            {
                combo_Jabber_Group.SelectedItem = group;
            }
        }

        private void SaveDataToContact()
        {
            string jid = text_Jabber_JID.Text;

            if (string.IsNullOrEmpty(jid))
            {
                MessageBox.Show(this, string.Format(Resources.UI.Forms.
                    PleaseEnter0ofTheContact, "Jabber ID"), string.Format(Resources.UI.Forms.
                    Enter0, "Jabber ID"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // Clearing the result undoes the OK that the OK button assigns, so the dialog
                // stays open for the user to correct the ID.
                DialogResult = DialogResult.None;

                return;
            }

            if (!Sharp.Xmpp.Jid.IsValid(jid))
            {
                MessageBox.Show(this, Resources.UI.Forms.PleaseEnterValidJabberID,
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                DialogResult = DialogResult.None;

                return;
            }

            // With no account selected nothing is created and DialogResult is left as the OK
            // button set it.
            if (comboAccount.SelectedItem is not null)
            {
                IIMAccount? account = (IIMAccount?)comboAccount.SelectedItem;

                // An empty display field falls back to the JID, so "a@b" with no display name is
                // shown as "a@b". The group comes from the combo's Text, so a group typed into the
                // editable combo is used as well.
                contactIM = new ContactIM(string.IsNullOrEmpty(text_Jabber_DisplayAs.Text) ? text_Jabber_JID.Text : text_Jabber_DisplayAs.Text, IMType.Jabber,
                    jid, string.Empty, jid, string.Empty, string.Empty, combo_Jabber_Group.Text);

                bool succ = AddContactToRoster(account!, contactIM);

                if (!succ)
                {
                    contactIM = null;

                    MessageBox.Show(this, Resources.UI.Forms.UnableToAddIMContactToRoster,
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // Keeps the dialog open after the failed add; contactIM has already been
                    // cleared above.
                    DialogResult = DialogResult.None;
                }
            }
        }

        /// <summary>
        /// Returns false when the account is offline or when AddContact throws AbortedException;
        /// any other exception reaches the caller.
        /// </summary>
        private static bool AddContactToRoster(IIMAccount account, ContactIM contactim)
        {
            bool succ;

            if (account.IsConnected())
            {
                try
                {
                    account.AddContact(contactim);

                    succ = true;
                }
                catch (AbortedException)
                {
                    succ = false;
                }
            }
            else
            {
                return false;
            }

            return succ;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            SaveDataToContact();
        }

        /// <summary>
        /// Remembers the current selection, rebuilds the list from local accounts that are
        /// JabberAccount and support ContactListUpdate, then restores that selection or falls back
        /// to the first entry. With no matching account nothing is selected.
        /// </summary>
        private void FillSuitableAccountList()
        {
            IIMAccount? selectedAccount = comboAccount.SelectedItem as IIMAccount;

            comboAccount.Items.Clear();

            foreach (IIMAccount account in Program.AccountManager.LocalIMAccounts.Where(a =>
                a.Capabilities.HasFlag(IMAccountCapabilities.ContactListUpdate) && a is JabberAccount))
            {
                comboAccount.Items.Add(account);
            }

            if (comboAccount.Items.Count > 0)
            {
                if (selectedAccount is not null)
                {
                    comboAccount.SelectedItem = selectedAccount;
                }
                else
                {
                    comboAccount.SelectedIndex = 0;
                }
            }
        }

        private void FormAddContactToRoster_Load(object sender, EventArgs e)
        {
            // Runs the fill a second time; the selection made in the constructor is carried over
            // by the remember-and-restore step.
            FillSuitableAccountList();

            ActiveControl = text_Jabber_JID;
        }

        private void comboAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshGroups();
        }

        /// <summary>
        /// Collects each distinct, non-empty group name from the primary IM entry of every contact
        /// in the account's contact folders, then sorts them. For example, Work, Family, Work
        /// becomes Family, Work.
        /// </summary>
        private void RefreshGroups()
        {
            combo_Jabber_Group.Items.Clear();

            JabberAccount? account = null;

            if (comboAccount.Items.Count > 0 && comboAccount.SelectedItem is not null)
            {
                account = (JabberAccount?)comboAccount.SelectedItem;
            }

            if (account is not null)
            {
                List<string> groups = new();

                foreach (RenriVel.Storage.Application.Folder folder in account.GetHomeSet(RenriVel.Storage.Application.FolderType.Contact))
                {
                    foreach (RenriVel.Storage.Application.Contact.ContactItem item in folder.ContactItems)
                    {
                        if (item.PrimaryIM is not null && !string.IsNullOrEmpty(item.PrimaryIM.Group) && !groups.Contains(item.PrimaryIM.Group))
                        {
                            groups.Add(item.PrimaryIM.Group);
                        }
                    }
                }

                groups.Sort();

                foreach (string group in groups)
                {
                    combo_Jabber_Group.Items.Add(group);
                }

                // The profile button turns on only for a connected account with ProfileInfo. When
                // no account is selected the button keeps its previous state and only the group
                // combo is disabled.
                combo_Jabber_Group.Enabled = true;

                buttonGetDisplayAs.Enabled = account.IsConnected() && account.Capabilities.HasFlag(IMAccountCapabilities.ProfileInfo);
            }
            else
            {
                combo_Jabber_Group.Enabled = false;
            }
        }

        /// <summary>
        /// Fetches the profile through the long-operation service, which passes a cancellation
        /// token to GetProfile. A null result leaves the display field unchanged. A non-blank
        /// nickname wins over FileAs, and if both are blank the field is not touched.
        /// </summary>
        private void buttonGetDisplayAs_Click(object sender, EventArgs e)
        {
            if (comboAccount.SelectedItem is not null)
            {
                // The cast holds because the account list admits only JabberAccount instances.
                JabberAccount account = (JabberAccount)comboAccount.SelectedItem;

                if (account.IsConnected())
                {
                    if (Sharp.Xmpp.Jid.IsValid(text_Jabber_JID.Text))
                    {
                        IContact? contact = Program.LongOperationService.AwaitTaskAsLongOperation(Resources.UI.Forms.FormIMProfileLoadingProfile, ct => account.GetProfile(text_Jabber_JID.Text, ct));

                        if (contact is null)
                        {
                            return;
                        }

                        if (!string.IsNullOrWhiteSpace(contact.Name.NickName))
                        {
                            text_Jabber_DisplayAs.Text = contact.Name.NickName;
                        }
                        else if (!string.IsNullOrWhiteSpace(contact.FileAs))
                        {
                            text_Jabber_DisplayAs.Text = contact.FileAs;
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, Resources.UI.Forms.PleaseEnterValidJabberID,
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show(this, Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount,
                        Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components is not null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the nested layout panels. The OK button carries DialogResult.OK and is the
        /// AcceptButton, so Enter also runs buttonOk_Click, while Cancel closes with
        /// DialogResult.Cancel. The eight resource items added to comboAccount are cleared by
        /// FillSuitableAccountList.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddContactToRoster));
            this.tableLayoutPanel = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelAccount = new RenriVel.Common.UI.Controls.LabelEx();
            this.comboAccount = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.table_Jabber = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_Jabber_JID = new RenriVel.Common.UI.Controls.LabelEx();
            this.text_Jabber_JID = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.label_Jabber_DisplayAs = new RenriVel.Common.UI.Controls.LabelEx();
            this.tableLayoutPanelDisplayAs = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.text_Jabber_DisplayAs = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.buttonGetDisplayAs = new RenriVel.Common.UI.Controls.ControlButton();
            this.label_Jabber_Group = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_Jabber_Group = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.stripButton_Ok = new RenriVel.Common.UI.Controls.ControlButton();
            this.stripButton_Cancel = new RenriVel.Common.UI.Controls.ControlButton();
            this.separatorBox1 = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel.SuspendLayout();
            this.table_Jabber.SuspendLayout();
            this.tableLayoutPanelDisplayAs.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.separatorBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel, 2);
            this.tableLayoutPanel.Controls.Add(this.labelAccount, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.comboAccount, 1, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // labelAccount
            // 
            resources.ApplyResources(this.labelAccount, "labelAccount");
            this.labelAccount.Name = "labelAccount";
            // 
            // comboAccount
            // 
            resources.ApplyResources(this.comboAccount, "comboAccount");
            this.comboAccount.Items.Add(resources.GetString("comboAccount.Items"));
            this.comboAccount.Items.Add(resources.GetString("comboAccount.Items1"));
            this.comboAccount.Items.Add(resources.GetString("comboAccount.Items2"));
            this.comboAccount.Items.Add(resources.GetString("comboAccount.Items3"));
            this.comboAccount.Items.Add(resources.GetString("comboAccount.Items4"));
            this.comboAccount.Items.Add(resources.GetString("comboAccount.Items5"));
            this.comboAccount.Items.Add(resources.GetString("comboAccount.Items6"));
            this.comboAccount.Items.Add(resources.GetString("comboAccount.Items7"));
            this.comboAccount.Name = "comboAccount";
            this.comboAccount.TextEllipsis = false;
            this.comboAccount.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.comboAccount_SelectedIndexChanged);
            // 
            // table_Jabber
            // 
            resources.ApplyResources(this.table_Jabber, "table_Jabber");
            this.table_Jabber.Controls.Add(this.label_Jabber_JID, 0, 0);
            this.table_Jabber.Controls.Add(this.text_Jabber_JID, 1, 0);
            this.table_Jabber.Controls.Add(this.label_Jabber_DisplayAs, 0, 1);
            this.table_Jabber.Controls.Add(this.tableLayoutPanelDisplayAs, 1, 1);
            this.table_Jabber.Controls.Add(this.label_Jabber_Group, 0, 2);
            this.table_Jabber.Controls.Add(this.combo_Jabber_Group, 1, 2);
            this.table_Jabber.Name = "table_Jabber";
            // 
            // label_Jabber_JID
            // 
            resources.ApplyResources(this.label_Jabber_JID, "label_Jabber_JID");
            this.label_Jabber_JID.Name = "label_Jabber_JID";
            // 
            // text_Jabber_JID
            // 
            resources.ApplyResources(this.text_Jabber_JID, "text_Jabber_JID");
            this.text_Jabber_JID.Name = "text_Jabber_JID";
            // 
            // label_Jabber_DisplayAs
            // 
            resources.ApplyResources(this.label_Jabber_DisplayAs, "label_Jabber_DisplayAs");
            this.label_Jabber_DisplayAs.Name = "label_Jabber_DisplayAs";
            // 
            // tableLayoutPanelDisplayAs
            // 
            resources.ApplyResources(this.tableLayoutPanelDisplayAs, "tableLayoutPanelDisplayAs");
            this.tableLayoutPanelDisplayAs.Controls.Add(this.text_Jabber_DisplayAs, 0, 0);
            this.tableLayoutPanelDisplayAs.Controls.Add(this.buttonGetDisplayAs, 1, 0);
            this.tableLayoutPanelDisplayAs.Name = "tableLayoutPanelDisplayAs";
            // 
            // text_Jabber_DisplayAs
            // 
            resources.ApplyResources(this.text_Jabber_DisplayAs, "text_Jabber_DisplayAs");
            this.text_Jabber_DisplayAs.Name = "text_Jabber_DisplayAs";
            // 
            // buttonGetDisplayAs
            // 
            resources.ApplyResources(this.buttonGetDisplayAs, "buttonGetDisplayAs");
            this.buttonGetDisplayAs.Name = "buttonGetDisplayAs";
            this.buttonGetDisplayAs.Click += new System.EventHandler(this.buttonGetDisplayAs_Click);
            // 
            // label_Jabber_Group
            // 
            resources.ApplyResources(this.label_Jabber_Group, "label_Jabber_Group");
            this.label_Jabber_Group.Name = "label_Jabber_Group";
            // 
            // combo_Jabber_Group
            // 
            resources.ApplyResources(this.combo_Jabber_Group, "combo_Jabber_Group");
            this.combo_Jabber_Group.Editable = true;
            this.combo_Jabber_Group.Name = "combo_Jabber_Group";
            this.combo_Jabber_Group.TextEllipsis = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.stripButton_Ok, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.stripButton_Cancel, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.separatorBox1, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // stripButton_Ok
            // 
            resources.ApplyResources(this.stripButton_Ok, "stripButton_Ok");
            this.stripButton_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.stripButton_Ok.Name = "stripButton_Ok";
            this.stripButton_Ok.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // stripButton_Cancel
            // 
            this.stripButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.stripButton_Cancel, "stripButton_Cancel");
            this.stripButton_Cancel.Name = "stripButton_Cancel";
            // 
            // separatorBox1
            // 
            resources.ApplyResources(this.separatorBox1, "separatorBox1");
            this.separatorBox1.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.HorizontalLine;
            this.tableLayoutPanel1.SetColumnSpan(this.separatorBox1, 2);
            this.separatorBox1.Controls.Add(this.table_Jabber);
            this.separatorBox1.Name = "separatorBox1";
            // 
            // FormAddContactToRoster
            // 
            this.AcceptButton = this.stripButton_Ok;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.stripButton_Cancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddContactToRoster";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormAddContactToRoster_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.table_Jabber.ResumeLayout(false);
            this.table_Jabber.PerformLayout();
            this.tableLayoutPanelDisplayAs.ResumeLayout(false);
            this.tableLayoutPanelDisplayAs.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.separatorBox1.ResumeLayout(false);
            this.separatorBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx table_Jabber;
        private RenriVel.Common.UI.Controls.LabelEx label_Jabber_JID;
        private Common.UI.Controls.ControlTextBox.ControlTextBox text_Jabber_JID;
        private Common.UI.Controls.ControlTextBox.ControlTextBox text_Jabber_DisplayAs;
        /// <summary>
        /// Editable, so Text can hold a new group name that is not among the listed items.
        /// </summary>
        private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid combo_Jabber_Group;
        private RenriVel.Common.UI.Controls.LabelEx label_Jabber_Group;
        private RenriVel.Common.UI.Controls.LabelEx label_Jabber_DisplayAs;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelDisplayAs;
        private Common.UI.Controls.ControlButton buttonGetDisplayAs;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
        private Common.UI.Controls.LabelEx labelAccount;
        /// <summary>
        /// After filling, it holds account objects rather than strings; RefreshGroups and the
        /// profile button cast the selected item to JabberAccount.
        /// </summary>
        private Common.UI.Controls.ComboBoxWithDataGrid comboAccount;
        private Common.UI.Controls.ControlButton stripButton_Cancel;
        private Common.UI.Controls.ControlButton stripButton_Ok;
        private Common.UI.Controls.SeparatorBox separatorBox1;
    }
}
