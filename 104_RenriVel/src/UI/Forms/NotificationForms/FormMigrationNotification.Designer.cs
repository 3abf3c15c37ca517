using RenriVel.UI.Controls;
using MCC = RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms.NotificationForms
{
    partial class FormMigrationNotification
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMigrationNotification));
            this.button_Yes = new ControlButtonAutoSize();
            this.button_No = new ControlButtonAutoSize();
            this.button_Later = new ControlButtonAutoSize();
            this.tableLayoutPanel1 = new MCC.TableLayoutPanelEx();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // button_Yes
            // 
            resources.ApplyResources(this.button_Yes, "button_Yes");
            this.button_Yes.BackColor = System.Drawing.Color.Transparent;
            this.button_Yes.BackgroundImageCornerPixels = 5;
            this.button_Yes.BitmapSource = global::RenriVel.Properties.Resources.btnBlue;
            this.button_Yes.DisabledBitmapSource = null;
            this.button_Yes.ForeColor = System.Drawing.Color.White;
            this.button_Yes.Image = null;
            this.button_Yes.Name = "button_Yes";
            this.button_Yes.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            // 
            // button_No
            // 
            resources.ApplyResources(this.button_No, "button_No");
            this.button_No.BackColor = System.Drawing.Color.Transparent;
            this.button_No.BackgroundImageCornerPixels = 5;
            this.button_No.BitmapSource = global::RenriVel.Properties.Resources.btnBlue;
            this.button_No.DisabledBitmapSource = null;
            this.button_No.ForeColor = System.Drawing.Color.White;
            this.button_No.Image = null;
            this.button_No.Name = "button_No";
            this.button_No.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            // 
            // button_Later
            // 
            resources.ApplyResources(this.button_Later, "button_Later");
            this.button_Later.BackColor = System.Drawing.Color.Transparent;
            this.button_Later.BackgroundImageCornerPixels = 5;
            this.button_Later.BitmapSource = global::RenriVel.Properties.Resources.btnBlue;
            this.button_Later.DisabledBitmapSource = null;
            this.button_Later.ForeColor = System.Drawing.Color.White;
            this.button_Later.Image = null;
            this.button_Later.Name = "button_Later";
            this.button_Later.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.Controls.Add(this.button_Yes, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.button_No, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.button_Later, 3, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // FormMigrationNotification
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FormMigrationNotification";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private RenriVel.UI.Controls.ControlButtonAutoSize button_Yes;
        private RenriVel.UI.Controls.ControlButtonAutoSize button_No;
        private RenriVel.UI.Controls.ControlButtonAutoSize button_Later;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
    }
}
