namespace RenriVel.UI.Forms.BalloonForms
{
	partial class FormBalloonWeatherDetail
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBalloonWeatherDetail));
            this.panel_Logo = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel_Logo
            // 
            resources.ApplyResources(this.panel_Logo, "panel_Logo");
            this.panel_Logo.BackColor = System.Drawing.Color.Transparent;
            this.panel_Logo.Cursor = RenriVel.Common.UI.CommonUIUtils.HandCursor;
            this.panel_Logo.Name = "panel_Logo";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel_Logo);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.Name = "FormBalloonWeatherDetail";
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FormBalloonWeatherDetail_MouseClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormBalloonWeatherDetail_MouseMove);
            this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.Panel panel_Logo;
	}
}
