namespace RenriVel.UI.Controls
{
    partial class ControlPredefinedFormFields
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPredefinedFormFields));
            this.tableLayoutPanel = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelUsername = new RenriVel.Common.UI.Controls.LabelEx();
            this.textUsername = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelPassword = new RenriVel.Common.UI.Controls.LabelEx();
            this.textPassword = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelNick = new RenriVel.Common.UI.Controls.LabelEx();
            this.textNick = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelName = new RenriVel.Common.UI.Controls.LabelEx();
            this.textName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelFirstName = new RenriVel.Common.UI.Controls.LabelEx();
            this.textFirstName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelLastName = new RenriVel.Common.UI.Controls.LabelEx();
            this.textLastName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelEmail = new RenriVel.Common.UI.Controls.LabelEx();
            this.textEmail = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelAddress = new RenriVel.Common.UI.Controls.LabelEx();
            this.textAddress = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelCity = new RenriVel.Common.UI.Controls.LabelEx();
            this.textCity = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelState = new RenriVel.Common.UI.Controls.LabelEx();
            this.textState = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelZip = new RenriVel.Common.UI.Controls.LabelEx();
            this.textZip = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelPhone = new RenriVel.Common.UI.Controls.LabelEx();
            this.textPhone = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelURL = new RenriVel.Common.UI.Controls.LabelEx();
            this.textURL = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelDate = new RenriVel.Common.UI.Controls.LabelEx();
            this.textDate = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelMisc = new RenriVel.Common.UI.Controls.LabelEx();
            this.textMisc = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelText = new RenriVel.Common.UI.Controls.LabelEx();
            this.textText = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelKey = new RenriVel.Common.UI.Controls.LabelEx();
            this.textKey = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.labelUsername, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.textUsername, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.labelPassword, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.textPassword, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.labelNick, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.textNick, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.labelName, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.textName, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.labelFirstName, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.textFirstName, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.labelLastName, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.textLastName, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.labelEmail, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.textEmail, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.labelAddress, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.textAddress, 1, 7);
            this.tableLayoutPanel.Controls.Add(this.labelCity, 0, 8);
            this.tableLayoutPanel.Controls.Add(this.textCity, 1, 8);
            this.tableLayoutPanel.Controls.Add(this.labelState, 0, 9);
            this.tableLayoutPanel.Controls.Add(this.textState, 1, 9);
            this.tableLayoutPanel.Controls.Add(this.labelZip, 0, 10);
            this.tableLayoutPanel.Controls.Add(this.textZip, 1, 10);
            this.tableLayoutPanel.Controls.Add(this.labelPhone, 0, 11);
            this.tableLayoutPanel.Controls.Add(this.textPhone, 1, 11);
            this.tableLayoutPanel.Controls.Add(this.labelURL, 0, 12);
            this.tableLayoutPanel.Controls.Add(this.textURL, 1, 12);
            this.tableLayoutPanel.Controls.Add(this.labelDate, 0, 13);
            this.tableLayoutPanel.Controls.Add(this.textDate, 1, 13);
            this.tableLayoutPanel.Controls.Add(this.labelMisc, 0, 14);
            this.tableLayoutPanel.Controls.Add(this.textMisc, 1, 14);
            this.tableLayoutPanel.Controls.Add(this.labelText, 0, 15);
            this.tableLayoutPanel.Controls.Add(this.textText, 1, 15);
            this.tableLayoutPanel.Controls.Add(this.labelKey, 0, 16);
            this.tableLayoutPanel.Controls.Add(this.textKey, 1, 16);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // labelUsername
            // 
            resources.ApplyResources(this.labelUsername, "labelUsername");
            this.labelUsername.Name = "labelUsername";
            // 
            // textUsername
            // 
            resources.ApplyResources(this.textUsername, "textUsername");
            this.textUsername.Name = "textUsername";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // textPassword
            // 
            resources.ApplyResources(this.textPassword, "textPassword");
            this.textPassword.Name = "textPassword";
            this.textPassword.UseSystemPasswordChar = true;
            // 
            // labelNick
            // 
            resources.ApplyResources(this.labelNick, "labelNick");
            this.labelNick.Name = "labelNick";
            // 
            // textNick
            // 
            resources.ApplyResources(this.textNick, "textNick");
            this.textNick.Name = "textNick";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textName
            // 
            resources.ApplyResources(this.textName, "textName");
            this.textName.Name = "textName";
            // 
            // labelFirstName
            // 
            resources.ApplyResources(this.labelFirstName, "labelFirstName");
            this.labelFirstName.Name = "labelFirstName";
            // 
            // textFirstName
            // 
            resources.ApplyResources(this.textFirstName, "textFirstName");
            this.textFirstName.Name = "textFirstName";
            // 
            // labelLastName
            // 
            resources.ApplyResources(this.labelLastName, "labelLastName");
            this.labelLastName.Name = "labelLastName";
            // 
            // textLastName
            // 
            resources.ApplyResources(this.textLastName, "textLastName");
            this.textLastName.Name = "textLastName";
            // 
            // labelEmail
            // 
            resources.ApplyResources(this.labelEmail, "labelEmail");
            this.labelEmail.Name = "labelEmail";
            // 
            // textEmail
            // 
            resources.ApplyResources(this.textEmail, "textEmail");
            this.textEmail.Name = "textEmail";
            // 
            // labelAddress
            // 
            resources.ApplyResources(this.labelAddress, "labelAddress");
            this.labelAddress.Name = "labelAddress";
            // 
            // textAddress
            // 
            resources.ApplyResources(this.textAddress, "textAddress");
            this.textAddress.Name = "textAddress";
            // 
            // labelCity
            // 
            resources.ApplyResources(this.labelCity, "labelCity");
            this.labelCity.Name = "labelCity";
            // 
            // textCity
            // 
            resources.ApplyResources(this.textCity, "textCity");
            this.textCity.Name = "textCity";
            // 
            // labelState
            // 
            resources.ApplyResources(this.labelState, "labelState");
            this.labelState.Name = "labelState";
            // 
            // textState
            // 
            resources.ApplyResources(this.textState, "textState");
            this.textState.Name = "textState";
            // 
            // labelZip
            // 
            resources.ApplyResources(this.labelZip, "labelZip");
            this.labelZip.Name = "labelZip";
            // 
            // textZip
            // 
            resources.ApplyResources(this.textZip, "textZip");
            this.textZip.Name = "textZip";
            // 
            // labelPhone
            // 
            resources.ApplyResources(this.labelPhone, "labelPhone");
            this.labelPhone.Name = "labelPhone";
            // 
            // textPhone
            // 
            resources.ApplyResources(this.textPhone, "textPhone");
            this.textPhone.Name = "textPhone";
            // 
            // labelURL
            // 
            resources.ApplyResources(this.labelURL, "labelURL");
            this.labelURL.Name = "labelURL";
            // 
            // textURL
            // 
            resources.ApplyResources(this.textURL, "textURL");
            this.textURL.Name = "textURL";
            // 
            // labelDate
            // 
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.Name = "labelDate";
            // 
            // textDate
            // 
            resources.ApplyResources(this.textDate, "textDate");
            this.textDate.Name = "textDate";
            // 
            // labelMisc
            // 
            resources.ApplyResources(this.labelMisc, "labelMisc");
            this.labelMisc.Name = "labelMisc";
            // 
            // textMisc
            // 
            resources.ApplyResources(this.textMisc, "textMisc");
            this.textMisc.Name = "textMisc";
            // 
            // labelText
            // 
            resources.ApplyResources(this.labelText, "labelText");
            this.labelText.Name = "labelText";
            // 
            // textText
            // 
            resources.ApplyResources(this.textText, "textText");
            this.textText.Name = "textText";
            // 
            // labelKey
            // 
            resources.ApplyResources(this.labelKey, "labelKey");
            this.labelKey.Name = "labelKey";
            // 
            // textKey
            // 
            resources.ApplyResources(this.textKey, "textKey");
            this.textKey.Name = "textKey";
            // 
            // ControlPredefinedFormFields
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ControlPredefinedFormFields";
            this.Load += new System.EventHandler(this.ControlPredefinedFormFields_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel;
        private Common.UI.Controls.LabelEx labelUsername;
        private Common.UI.Controls.LabelEx labelPassword;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textUsername;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textPassword;
        private Common.UI.Controls.LabelEx labelNick;
        private Common.UI.Controls.LabelEx labelName;
        private Common.UI.Controls.LabelEx labelFirstName;
        private Common.UI.Controls.LabelEx labelEmail;
        private Common.UI.Controls.LabelEx labelAddress;
        private Common.UI.Controls.LabelEx labelCity;
        private Common.UI.Controls.LabelEx labelState;
        private Common.UI.Controls.LabelEx labelKey;
        private Common.UI.Controls.LabelEx labelZip;
        private Common.UI.Controls.LabelEx labelPhone;
        private Common.UI.Controls.LabelEx labelURL;
        private Common.UI.Controls.LabelEx labelDate;
        private Common.UI.Controls.LabelEx labelMisc;
        private Common.UI.Controls.LabelEx labelText;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textKey;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textText;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textMisc;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textDate;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textURL;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textPhone;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textZip;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textState;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textCity;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textAddress;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textEmail;
        private Common.UI.Controls.LabelEx labelLastName;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textLastName;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textName;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textNick;
        private Common.UI.Controls.ControlTextBox.ControlTextBox textFirstName;
    }
}
