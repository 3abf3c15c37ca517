namespace RenriVel.UI.Controls.SettingsControls
{
    partial class ControlSettingsAIPersonalization
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsAIPersonalization));
            table_Account = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            label_ApplyTo = new RenriVel.Common.UI.Controls.LabelEx();
            combo_Account = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            group_AboutMe = new RenriVel.Common.UI.Controls.SeparatorBox();
            table_AboutMe = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            label_AboutMe = new RenriVel.Common.UI.Controls.LabelEx();
            text_AboutMe = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            button_GenerateSummary = new RenriVel.Common.UI.Controls.ControlButton();
            group_WritingStyle = new RenriVel.Common.UI.Controls.SeparatorBox();
            table_WritingStyle = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            label_WritingStyle = new RenriVel.Common.UI.Controls.LabelEx();
            text_WritingStyle = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            button_AnalyzeSentEmails = new RenriVel.Common.UI.Controls.ControlButton();
            table_Account.SuspendLayout();
            group_AboutMe.SuspendLayout();
            table_AboutMe.SuspendLayout();
            group_WritingStyle.SuspendLayout();
            table_WritingStyle.SuspendLayout();
            SuspendLayout();
            // 
            // table_Account
            // 
            resources.ApplyResources(table_Account, "table_Account");
            table_Account.Controls.Add(label_ApplyTo, 0, 0);
            table_Account.Controls.Add(combo_Account, 0, 1);
            table_Account.Name = "table_Account";
            // 
            // label_ApplyTo
            // 
            resources.ApplyResources(label_ApplyTo, "label_ApplyTo");
            label_ApplyTo.Name = "label_ApplyTo";
            // 
            // combo_Account
            // 
            resources.ApplyResources(combo_Account, "combo_Account");
            combo_Account.Name = "combo_Account";
            combo_Account.SelectedIndexChanged += combo_Account_SelectedIndexChanged;
            // 
            // group_AboutMe
            // 
            resources.ApplyResources(group_AboutMe, "group_AboutMe");
            group_AboutMe.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.ControlBeginning;
            group_AboutMe.Controls.Add(table_AboutMe);
            group_AboutMe.Name = "group_AboutMe";
            // 
            // table_AboutMe
            // 
            resources.ApplyResources(table_AboutMe, "table_AboutMe");
            table_AboutMe.Controls.Add(label_AboutMe, 0, 0);
            table_AboutMe.Controls.Add(text_AboutMe, 0, 1);
            table_AboutMe.Controls.Add(button_GenerateSummary, 0, 2);
            table_AboutMe.Name = "table_AboutMe";
            // 
            // label_AboutMe
            // 
            resources.ApplyResources(label_AboutMe, "label_AboutMe");
            label_AboutMe.Name = "label_AboutMe";
            // 
            // text_AboutMe
            // 
            text_AboutMe.AllowEnterKey = true;
            resources.ApplyResources(text_AboutMe, "text_AboutMe");
            text_AboutMe.Multiline = true;
            text_AboutMe.Name = "text_AboutMe";
            // 
            // button_GenerateSummary
            // 
            resources.ApplyResources(button_GenerateSummary, "button_GenerateSummary");
            button_GenerateSummary.Name = "button_GenerateSummary";
            button_GenerateSummary.Click += button_GenerateSummary_Click;
            // 
            // group_WritingStyle
            // 
            resources.ApplyResources(group_WritingStyle, "group_WritingStyle");
            group_WritingStyle.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.ControlBeginning;
            group_WritingStyle.Controls.Add(table_WritingStyle);
            group_WritingStyle.Name = "group_WritingStyle";
            // 
            // table_WritingStyle
            // 
            resources.ApplyResources(table_WritingStyle, "table_WritingStyle");
            table_WritingStyle.Controls.Add(label_WritingStyle, 0, 0);
            table_WritingStyle.Controls.Add(text_WritingStyle, 0, 1);
            table_WritingStyle.Controls.Add(button_AnalyzeSentEmails, 0, 2);
            table_WritingStyle.Name = "table_WritingStyle";
            // 
            // label_WritingStyle
            // 
            resources.ApplyResources(label_WritingStyle, "label_WritingStyle");
            label_WritingStyle.Name = "label_WritingStyle";
            // 
            // text_WritingStyle
            // 
            text_WritingStyle.AllowEnterKey = true;
            resources.ApplyResources(text_WritingStyle, "text_WritingStyle");
            text_WritingStyle.Multiline = true;
            text_WritingStyle.Name = "text_WritingStyle";
            // 
            // button_AnalyzeSentEmails
            // 
            resources.ApplyResources(button_AnalyzeSentEmails, "button_AnalyzeSentEmails");
            button_AnalyzeSentEmails.Name = "button_AnalyzeSentEmails";
            button_AnalyzeSentEmails.Click += button_AnalyzeSentEmails_Click;
            // 
            // ControlSettingsAIPersonalization
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(group_WritingStyle);
            Controls.Add(group_AboutMe);
            Controls.Add(table_Account);
            Name = "ControlSettingsAIPersonalization";
            table_Account.ResumeLayout(false);
            table_Account.PerformLayout();
            group_AboutMe.ResumeLayout(false);
            group_AboutMe.PerformLayout();
            table_AboutMe.ResumeLayout(false);
            table_AboutMe.PerformLayout();
            group_WritingStyle.ResumeLayout(false);
            group_WritingStyle.PerformLayout();
            table_WritingStyle.ResumeLayout(false);
            table_WritingStyle.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Common.UI.Controls.ControlButton button_AnalyzeSentEmails;
        private Common.UI.Controls.ControlButton button_GenerateSummary;
        private Common.UI.Controls.ComboBoxWithDataGrid combo_Account;
        private Common.UI.Controls.SeparatorBox group_AboutMe;
        private Common.UI.Controls.SeparatorBox group_WritingStyle;
        private Common.UI.Controls.LabelEx label_AboutMe;
        private Common.UI.Controls.LabelEx label_ApplyTo;
        private Common.UI.Controls.LabelEx label_WritingStyle;
        private Common.UI.Controls.TableLayoutPanelEx table_AboutMe;
        private Common.UI.Controls.TableLayoutPanelEx table_Account;
        private Common.UI.Controls.TableLayoutPanelEx table_WritingStyle;
        private Common.UI.Controls.ControlTextBox.ControlTextBox text_AboutMe;
        private Common.UI.Controls.ControlTextBox.ControlTextBox text_WritingStyle;
    }
}
