using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.UI.Controls;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms.NotificationForms
{
    partial class FormActivationNotification
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
        private ControlButtonAutoSize button_Yes;
        private ControlButtonAutoSize button_No;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormActivationNotification));
            tableLayoutPanel1 = new TableLayoutPanelEx();
            button_Yes = new ControlButtonAutoSize();
            button_No = new ControlButtonAutoSize();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            tableLayoutPanel1.Controls.Add(button_Yes, 1, 0);
            tableLayoutPanel1.Controls.Add(button_No, 2, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // button_Yes
            // 
            resources.ApplyResources(button_Yes, "button_Yes");
            button_Yes.BackColor = System.Drawing.Color.Transparent;
            button_Yes.BackgroundImageCornerPixels = 5;
            button_Yes.BitmapSource = RenriVel.Properties.Resources.btnBlue;
            button_Yes.DisabledBitmapSource = null;
            button_Yes.ForeColor = System.Drawing.Color.White;
            button_Yes.Image = null;
            button_Yes.Name = "button_Yes";
            button_Yes.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            // 
            // button_No
            // 
            resources.ApplyResources(button_No, "button_No");
            button_No.BackColor = System.Drawing.Color.Transparent;
            button_No.BackgroundImageCornerPixels = 5;
            button_No.BitmapSource = RenriVel.Properties.Resources.btnBlue;
            button_No.DisabledBitmapSource = null;
            button_No.ForeColor = System.Drawing.Color.White;
            button_No.Image = null;
            button_No.Name = "button_No";
            button_No.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
            // 
            // FormActivationNotification
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanel1);
            Name = "FormActivationNotification";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

		#endregion
	}
}
