/*
 * Shows a telemetry consent prompt with Yes and No buttons and the application icon as its image,
 * and hides after the app is deactivated. Unlike the server settings and update prompts, its
 * handlers remove the current notification before raising a plain EventHandler with no payload.
 * Once loaded is set, layout keeps the text area above the button row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms.NotificationForms
{
	public class FormTelemetryNotification : FormGenericNotification
	{
		private readonly bool loaded = false;

		private IContainer components = null;

		private Controls.ControlButtonAutoSize button_Yes;

		private Controls.ControlButtonAutoSize button_No;

		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;

		protected override string NotificationDisplayName => RenriVel.Resources.UI.Notifications.Telemetry;

		public override bool HideAfterAppDeactivated => true;

		public event EventHandler YesClicked;

		public event EventHandler NoClicked;

		public FormTelemetryNotification()
		{
			this.InitializeComponent();
			this.button_Yes.Click += delegate
			{
				this.Yes();
			};
			this.button_No.Click += delegate
			{
				this.No();
			};
			this.autoHide = false;
			this.loaded = true;
		}

		protected override void OnDisplayedNotificationChanged(EventArgs e)
		{
			if (this.CurrentNotification == null)
			{
				return;
			}
			this.Title = RenriVel.Resources.UI.Notifications.TelemetryTitle;
			this.Content = string.Format(RenriVel.Resources.UI.Notifications.TelemetryMessage, RenriVel.BrandingUtils.BrandName);
			// Renders the application icon into a new 32 by 32 bitmap, scaled to fill it, and uses
			// that bitmap as the notification image.
			Bitmap bitmap = new Bitmap(32, 32);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.DrawIcon(RenriVel.BrandingUtils.ApplicationIcon, new Rectangle(0, 0, 32, 32));
			}
			base.Image = bitmap;
			base.OnDisplayedNotificationChanged(e);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (this.loaded)
			{
				this.contentRect.Height = this.tableLayoutPanel1.Top - this.contentRect.Top;
			}
		}

		protected void Yes()
		{
			// Removal happens only when someone handles YesClicked. With no subscriber, the
			// notification stays displayed.
			if (this.CurrentNotification != null && this.YesClicked != null)
			{
				this.removeCurrentNotification();
				this.YesClicked(this, EventArgs.Empty);
			}
		}

		protected void No()
		{
			// No removes the notification whenever one is displayed, even when NoClicked has no
			// subscriber, and raises the event afterward.
			if (this.CurrentNotification != null)
			{
				this.removeCurrentNotification();
				if (this.NoClicked != null)
				{
					this.NoClicked(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTelemetryNotification));
			this.button_Yes = new RenriVel.UI.Controls.ControlButtonAutoSize();
			this.button_No = new RenriVel.UI.Controls.ControlButtonAutoSize();
			this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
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
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.Controls.Add(this.button_Yes, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.button_No, 2, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// FormTelemetryNotification
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "FormTelemetryNotification";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
