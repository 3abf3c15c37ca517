namespace RenriVel.UI.Forms
{
    partial class formEditIM
    {
        private System.ComponentModel.IContainer? components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formEditIM));
            buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
            tableLayoutPanel = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            labelIMType = new RenriVel.Common.UI.Controls.LabelEx();
            comboIMType = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            labelAccount = new RenriVel.Common.UI.Controls.LabelEx();
            comboAccount = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            groupBox = new RenriVel.Common.UI.Controls.GroupBoxEx();
            table_Jabber = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            label_Jabber_JID = new RenriVel.Common.UI.Controls.LabelEx();
            text_Jabber_JID = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            button_Jabber_Select = new RenriVel.Common.UI.Controls.ControlButton();
            table_General = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            label_General_ContactID = new RenriVel.Common.UI.Controls.LabelEx();
            text_General_ContactID = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
            cbAddContactToJabberRoster = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            tableLayoutPanel1 = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
            tableLayoutPanel.SuspendLayout();
            groupBox.SuspendLayout();
            table_Jabber.SuspendLayout();
            table_General.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOk.Name = "buttonOk";
            buttonOk.Click += new System.EventHandler(buttonOk_Click);
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel, 2);
            tableLayoutPanel.Controls.Add(labelIMType, 0, 0);
            tableLayoutPanel.Controls.Add(comboIMType, 1, 0);
            tableLayoutPanel.Controls.Add(labelAccount, 0, 2);
            tableLayoutPanel.Controls.Add(comboAccount, 1, 2);
            tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // labelIMType
            // 
            resources.ApplyResources(labelIMType, "labelIMType");
            labelIMType.Name = "labelIMType";
            // 
            // comboIMType
            // 
            resources.ApplyResources(comboIMType, "comboIMType");
            comboIMType.Items.Add(resources.GetString("comboIMType.Items"));
            comboIMType.Items.Add(resources.GetString("comboIMType.Items1"));
            comboIMType.Items.Add(resources.GetString("comboIMType.Items2"));
            comboIMType.Name = "comboIMType";
            comboIMType.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(comboIMType_SelectedIndexChanged);
            // 
            // labelAccount
            // 
            resources.ApplyResources(labelAccount, "labelAccount");
            labelAccount.Name = "labelAccount";
            // 
            // comboAccount
            // 
            resources.ApplyResources(comboAccount, "comboAccount");
            comboAccount.Items.Add(resources.GetString("comboAccount.Items"));
            comboAccount.Items.Add(resources.GetString("comboAccount.Items1"));
            comboAccount.Items.Add(resources.GetString("comboAccount.Items2"));
            comboAccount.Items.Add(resources.GetString("comboAccount.Items3"));
            comboAccount.Items.Add(resources.GetString("comboAccount.Items4"));
            comboAccount.Items.Add(resources.GetString("comboAccount.Items5"));
            comboAccount.Items.Add(resources.GetString("comboAccount.Items6"));
            comboAccount.Items.Add(resources.GetString("comboAccount.Items7"));
            comboAccount.Name = "comboAccount";
            comboAccount.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(comboAccount_SelectedIndexChanged);
            // 
            // groupBox
            // 
            resources.ApplyResources(groupBox, "groupBox");
            tableLayoutPanel1.SetColumnSpan(groupBox, 2);
            groupBox.Controls.Add(table_Jabber);
            groupBox.Controls.Add(table_General);
            groupBox.Name = "groupBox";
            groupBox.TabStop = false;
            // 
            // table_Jabber
            // 
            resources.ApplyResources(table_Jabber, "table_Jabber");
            table_Jabber.Controls.Add(label_Jabber_JID, 0, 0);
            table_Jabber.Controls.Add(text_Jabber_JID, 1, 0);
            table_Jabber.Controls.Add(button_Jabber_Select, 2, 0);
            table_Jabber.Name = "table_Jabber";
            // 
            // label_Jabber_JID
            // 
            resources.ApplyResources(label_Jabber_JID, "label_Jabber_JID");
            label_Jabber_JID.Name = "label_Jabber_JID";
            // 
            // text_Jabber_JID
            // 
            resources.ApplyResources(text_Jabber_JID, "text_Jabber_JID");
            text_Jabber_JID.Name = "text_Jabber_JID";
            // 
            // button_Jabber_Select
            // 
            resources.ApplyResources(button_Jabber_Select, "button_Jabber_Select");
            button_Jabber_Select.Name = "button_Jabber_Select";
            button_Jabber_Select.Click += new System.EventHandler(button_Jabber_Select_Click);
            // 
            // table_General
            // 
            resources.ApplyResources(table_General, "table_General");
            table_General.Controls.Add(label_General_ContactID, 0, 0);
            table_General.Controls.Add(text_General_ContactID, 1, 0);
            table_General.Name = "table_General";
            // 
            // label_General_ContactID
            // 
            resources.ApplyResources(label_General_ContactID, "label_General_ContactID");
            label_General_ContactID.Name = "label_General_ContactID";
            // 
            // text_General_ContactID
            // 
            resources.ApplyResources(text_General_ContactID, "text_General_ContactID");
            text_General_ContactID.Name = "text_General_ContactID";
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            // 
            // cbAddContactToJabberRoster
            // 
            tableLayoutPanel1.SetColumnSpan(cbAddContactToJabberRoster, 2);
            resources.ApplyResources(cbAddContactToJabberRoster, "cbAddContactToJabberRoster");
            cbAddContactToJabberRoster.Name = "cbAddContactToJabberRoster";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(tableLayoutPanel, 0, 0);
            tableLayoutPanel1.Controls.Add(cbAddContactToJabberRoster, 0, 1);
            tableLayoutPanel1.Controls.Add(groupBox, 0, 2);
            tableLayoutPanel1.Controls.Add(buttonOk, 0, 3);
            tableLayoutPanel1.Controls.Add(buttonCancel, 1, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // formEditIM
            // 
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            CancelButton = buttonCancel;
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "formEditIM";
            ShowIcon = false;
            ShowInTaskbar = false;
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            groupBox.ResumeLayout(false);
            table_Jabber.ResumeLayout(false);
            table_Jabber.PerformLayout();
            table_General.ResumeLayout(false);
            table_General.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private RenriVel.Common.UI.Controls.ControlButton buttonOk;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel;
        private RenriVel.Common.UI.Controls.LabelEx labelIMType;
        private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid comboIMType;
        private RenriVel.Common.UI.Controls.GroupBoxEx groupBox;
        private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx table_Jabber;
        private RenriVel.Common.UI.Controls.LabelEx label_Jabber_JID;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_Jabber_JID;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx table_General;
        private RenriVel.Common.UI.Controls.LabelEx label_General_ContactID;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_General_ContactID;
        private RenriVel.Common.UI.Controls.LabelEx labelAccount;
        private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid comboAccount;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox cbAddContactToJabberRoster;
        private RenriVel.Common.UI.Controls.ControlButton button_Jabber_Select;
        private RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayoutPanel1;
    }
}
