#nullable disable
namespace RenriVel.UI.Forms
{
    partial class wizardRuleFormClassificationSelector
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizardRuleFormClassificationSelector));
            buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
            buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
            tableLayoutPanel1 = new Common.UI.Controls.TableLayoutPanelEx();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOk.IsHighlighted = true;
            buttonOk.Name = "buttonOk";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(buttonOk, 0, 0);
            tableLayoutPanel1.Controls.Add(buttonCancel, 1, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // wizardRuleFormClassificationSelectorNew
            // 
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            CancelButton = buttonCancel;
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "wizardRuleFormClassificationSelectorNew";
            ShowIcon = false;
            ShowInTaskbar = false;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private RenriVel.Common.UI.Controls.ControlButton buttonOk;
        private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
    }
}
