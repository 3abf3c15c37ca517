/*
 * Modal dialog that lets the user pick one mail account from the account manager and reports its
 * configuration UID. The constructor fills the combo box and preselects the account whose UID
 * matches the given id, or else the first one. The Account property then reads that choice, or the
 * manager's fallback account when nothing is selected.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    public class wizardRuleFormAccountSelector : BorderlessBaseForm
    {
        #region Fields
        private IContainer components;
        private ControlButton buttonOk;
        private ControlButton buttonCancel;
        private ComboBoxWithDataGrid comboAccounts;
        private LabelEx labelSelectAccount;
        private TableLayoutPanelEx tableLayoutPanel1;
        #endregion

        #region Properties

        public string Account
        {
            get
            {
                // The cast holds because the constructor only adds MailAccount items.
                if (comboAccounts.SelectedItem != null)
                    return ((MailAccount)comboAccounts.SelectedItem).Configuration.ConfigurationUID;

                return Program.AccountManager.FallbackMailAccount.Configuration.ConfigurationUID;
            }
        }
        #endregion

        #region Constructor
        private wizardRuleFormAccountSelector()
        {
            InitializeComponent();
        }

        public wizardRuleFormAccountSelector(string accountId) : this()
        {
            foreach (var account in Program.AccountManager.Accounts.OfType<MailAccount>())
            {
                this.comboAccounts.Items.Add(account);

                // When several accounts share the id, the last match stays selected.
                if (account.Configuration.ConfigurationUID == accountId)
                    comboAccounts.SelectedIndex = comboAccounts.Items.Count - 1;
            }

            // For example, an unknown id with three accounts leaves the index at -1, so the first
            // account is chosen; with no accounts the selection stays at -1.
            if (comboAccounts.SelectedIndex == -1 && comboAccounts.Items.Count > 0)
                comboAccounts.SelectedIndex = 0;
        }
        #endregion

        #region Events
        private void button1_Click(object sender, EventArgs e)
        {
            // The OK button already returns OK; an empty selection turns that into Cancel.
            if (comboAccounts.SelectedIndex == -1)
                DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(wizardRuleFormAccountSelector));
            this.buttonOk = new ControlButton();
            this.buttonCancel = new ControlButton();
            this.comboAccounts = new ComboBoxWithDataGrid();
            this.labelSelectAccount = new LabelEx();
            this.tableLayoutPanel1 = new TableLayoutPanelEx();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.IsHighlighted = true;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new EventHandler(this.button1_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // comboAccounts
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboAccounts, 2);
            resources.ApplyResources(this.comboAccounts, "comboAccounts");
            this.comboAccounts.Name = "comboAccounts";
            // 
            // labelSelectAccount
            // 
            resources.ApplyResources(this.labelSelectAccount, "labelSelectAccount");
            this.labelSelectAccount.Name = "labelSelectAccount";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelSelectAccount, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboAccounts, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonOk, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // wizardRuleFormAccountSelector
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "wizardRuleFormAccountSelector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
