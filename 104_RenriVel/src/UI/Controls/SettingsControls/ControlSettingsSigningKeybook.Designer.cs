namespace RenriVel.UI.Controls.SettingsControls
{
    partial class ControlSettingsSigningKeybook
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsSigningKeybook));
            this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.group_keybook = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutKeybook = new System.Windows.Forms.TableLayoutPanel();
            this.check_KeybookEnabled = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.group_Search = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.flowLayoutPanelAutoSave = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.combo_SearchEmail = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.button_Search_Search = new RenriVel.Common.UI.Controls.ControlButton();
            this.tableLayoutMain.SuspendLayout();
            this.group_keybook.SuspendLayout();
            this.tableLayoutKeybook.SuspendLayout();
            this.group_Search.SuspendLayout();
            this.flowLayoutPanelAutoSave.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutMain
            // 
            resources.ApplyResources(this.tableLayoutMain, "tableLayoutMain");
            this.tableLayoutMain.Controls.Add(this.group_keybook, 0, 0);
            this.tableLayoutMain.Controls.Add(this.group_Search, 0, 1);
            this.tableLayoutMain.Name = "tableLayoutMain";
            // 
            // group_keybook
            // 
            resources.ApplyResources(this.group_keybook, "group_keybook");
            this.group_keybook.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Security;
            this.group_keybook.Controls.Add(this.tableLayoutKeybook);
            this.group_keybook.Name = "group_keybook";
            // 
            // tableLayoutKeybook
            // 
            resources.ApplyResources(this.tableLayoutKeybook, "tableLayoutKeybook");
            this.tableLayoutKeybook.Controls.Add(this.check_KeybookEnabled, 0, 0);
            this.tableLayoutKeybook.Name = "tableLayoutKeybook";
            // 
            // check_KeybookEnabled
            // 
            resources.ApplyResources(this.check_KeybookEnabled, "check_KeybookEnabled");
            this.check_KeybookEnabled.Name = "check_KeybookEnabled";
            this.check_KeybookEnabled.CheckedChanged += new System.EventHandler(this.check_KeybookEnabled_CheckedChanged);
            // 
            // group_Search
            // 
            resources.ApplyResources(this.group_Search, "group_Search");
            this.group_Search.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Security;
            this.group_Search.Controls.Add(this.flowLayoutPanelAutoSave);
            this.group_Search.Name = "group_Search";
            // 
            // flowLayoutPanelAutoSave
            // 
            resources.ApplyResources(this.flowLayoutPanelAutoSave, "flowLayoutPanelAutoSave");
            this.flowLayoutPanelAutoSave.Controls.Add(this.combo_SearchEmail);
            this.flowLayoutPanelAutoSave.Controls.Add(this.button_Search_Search);
            this.flowLayoutPanelAutoSave.Name = "flowLayoutPanelAutoSave";
            // 
            // combo_SearchEmail
            // 
            resources.ApplyResources(this.combo_SearchEmail, "combo_SearchEmail");
            this.combo_SearchEmail.Editable = true;
            this.combo_SearchEmail.Name = "combo_SearchEmail";
            // 
            // button_Search_Search
            // 
            resources.ApplyResources(this.button_Search_Search, "button_Search_Search");
            this.button_Search_Search.Name = "button_Search_Search";
            this.button_Search_Search.Click += new System.EventHandler(this.button_Search_Search_Click);
            // 
            // ControlSettingsSigningKeybook
            // 
            this.Controls.Add(this.tableLayoutMain);
            this.Name = "ControlSettingsSigningKeybook";
            resources.ApplyResources(this, "$this");
            this.tableLayoutMain.ResumeLayout(false);
            this.tableLayoutMain.PerformLayout();
            this.group_keybook.ResumeLayout(false);
            this.group_keybook.PerformLayout();
            this.tableLayoutKeybook.ResumeLayout(false);
            this.tableLayoutKeybook.PerformLayout();
            this.group_Search.ResumeLayout(false);
            this.group_Search.PerformLayout();
            this.flowLayoutPanelAutoSave.ResumeLayout(false);
            this.flowLayoutPanelAutoSave.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
        private Common.UI.Controls.SeparatorBox group_keybook;
        private System.Windows.Forms.TableLayoutPanel tableLayoutKeybook;
        private Common.UI.Controls.SeparatorBox group_Search;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanelAutoSave;
        private Common.UI.Controls.ControlButtons.ControlCheckBox check_KeybookEnabled;
        private Common.UI.Controls.ComboBoxWithDataGrid combo_SearchEmail;
        private Common.UI.Controls.ControlButton button_Search_Search;
    }
}
