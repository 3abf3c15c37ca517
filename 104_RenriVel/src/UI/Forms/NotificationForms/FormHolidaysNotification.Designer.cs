namespace RenriVel.UI.Forms.NotificationForms
{
	using System.Windows.Forms;
	using Controls;
	using Resources.UI;

	/// <content>
	/// Initial setup of FormHolidaysNotification.
	/// </content>
	public partial class FormHolidaysNotification
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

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
		private ControlButtonAutoSize button_Yes;
		private ControlButtonAutoSize button_No;
		private ControlButtonAutoSize button_Postpone;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHolidaysNotification));
			this.button_Yes = new ControlButtonAutoSize();
			this.button_No = new ControlButtonAutoSize();
			this.button_Postpone = new ControlButtonAutoSize();
			this.SuspendLayout();
			// 
			// button_Yes
			// 
			resources.ApplyResources(this.button_Yes, "button_Yes");
			this.button_Yes.BackColor = System.Drawing.Color.Transparent;
			this.button_Yes.BackgroundImageCornerPixels = 5;
			this.button_Yes.BitmapSource = RenriVel.Properties.Resources.btnBlue;
			this.button_Yes.DisabledBitmapSource = null;
			this.button_Yes.ForeColor = System.Drawing.Color.White;
			this.button_Yes.Image = null;
			this.button_Yes.Name = "button_Yes";
			this.button_Yes.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
			this.button_Yes.Click += new System.EventHandler(this.buttonYes_Click);
			// 
			// button_No
			// 
			resources.ApplyResources(this.button_No, "button_No");
			this.button_No.BackColor = System.Drawing.Color.Transparent;
			this.button_No.BackgroundImageCornerPixels = 5;
			this.button_No.BitmapSource = RenriVel.Properties.Resources.btnBlue;
			this.button_No.DisabledBitmapSource = null;
			this.button_No.ForeColor = System.Drawing.Color.White;
			this.button_No.Image = null;
			this.button_No.Name = "button_No";
			this.button_No.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
			this.button_No.Click += new System.EventHandler(this.buttonNo_Click);
			// 
			// button_Postpone
			// 
			resources.ApplyResources(this.button_Postpone, "button_Postpone");
			this.button_Postpone.BackColor = System.Drawing.Color.Transparent;
			this.button_Postpone.BackgroundImageCornerPixels = 5;
			this.button_Postpone.BitmapSource = RenriVel.Properties.Resources.btnBlue;
			this.button_Postpone.DisabledBitmapSource = null;
			this.button_Postpone.ForeColor = System.Drawing.Color.White;
			this.button_Postpone.Image = null;
			this.button_Postpone.Name = "button_Postpone";
			this.button_Postpone.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
			this.button_Postpone.Click += new System.EventHandler(this.buttonPostpone_Click);
			// 
			// FormHolidaysNotification
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.button_Yes);
			this.Controls.Add(this.button_No);
			this.Controls.Add(this.button_Postpone);
			this.Name = "FormHolidaysNotification";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
