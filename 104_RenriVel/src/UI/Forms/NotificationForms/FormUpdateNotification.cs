/*
 * Shows an update prompt that names the new version, with Yes, No and More info buttons in columns
 * 1 to 3 of one table row. Each button raises its own event, carrying the displayed UpdateInfo
 * wrapped in UpdateInfoEventArgs. None of the handlers removes the notification, so subscribers
 * decide what follows. OnLayout trims the content area to end at the button row once construction
 * has finished.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Forms.NotificationForms
{
	public class FormUpdateNotification : FormGenericNotification
	{
		private readonly bool loaded = false;

		private IContainer components = null;

		private RenriVel.UI.Controls.ControlButtonAutoSize button_Yes;

		private RenriVel.UI.Controls.ControlButtonAutoSize button_No;

		private RenriVel.UI.Controls.ControlButtonAutoSize button_MoreInfo;

		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;

		/// <summary>
		/// Typed view over the base notification. It is null when nothing is displayed or when the
		/// item is not an UpdateInfo, and then every button handler and
		/// OnDisplayedNotificationChanged do nothing.
		/// </summary>
		public RenriVel.Updates.UpdateInfo CurrentNotification => base.CurrentNotification?.Item as RenriVel.Updates.UpdateInfo;

		protected override string NotificationDisplayName => RenriVel.Resources.UI.Notifications.Updates;

		public event EventHandler<RenriVel.UI.Notifications.UpdateInfoEventArgs> YesClicked;

		public event EventHandler<RenriVel.UI.Notifications.UpdateInfoEventArgs> NoClicked;

		public event EventHandler<RenriVel.UI.Notifications.UpdateInfoEventArgs> MoreInfoClicked;

		public FormUpdateNotification()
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
			this.button_MoreInfo.Click += delegate
			{
				this.MoreInfo();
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
			this.Title = RenriVel.Resources.UI.Notifications.UpdateTitle;
			// The version is passed as the first format argument to the localized UpdateMessage.
			this.Content = string.Format(RenriVel.Resources.UI.Notifications.UpdateMessage, this.CurrentNotification.Version);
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
			// Reads the property once so the null check and the event arguments use the same
			// UpdateInfo. Each read of CurrentNotification re-evaluates the base notification.
			RenriVel.Updates.UpdateInfo updateInfo = this.CurrentNotification;
			if (updateInfo != null && this.YesClicked != null)
			{
				RenriVel.UI.Notifications.UpdateInfoEventArgs e = new RenriVel.UI.Notifications.UpdateInfoEventArgs(updateInfo);
				this.YesClicked(this, e);
			}
		}

		protected void No()
		{
			RenriVel.Updates.UpdateInfo updateInfo = this.CurrentNotification;
			if (updateInfo != null && this.NoClicked != null)
			{
				RenriVel.UI.Notifications.UpdateInfoEventArgs e = new RenriVel.UI.Notifications.UpdateInfoEventArgs(updateInfo);
				this.NoClicked(this, e);
			}
		}

		protected void MoreInfo()
		{
			// Like Yes and No, More info fires only when an UpdateInfo is displayed and
			// MoreInfoClicked has a subscriber.
			RenriVel.Updates.UpdateInfo updateInfo = this.CurrentNotification;
			if (updateInfo != null && this.MoreInfoClicked != null)
			{
				RenriVel.UI.Notifications.UpdateInfoEventArgs e = new RenriVel.UI.Notifications.UpdateInfoEventArgs(updateInfo);
				this.MoreInfoClicked(this, e);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUpdateNotification));
			this.button_Yes = new RenriVel.UI.Controls.ControlButtonAutoSize();
			this.button_No = new RenriVel.UI.Controls.ControlButtonAutoSize();
			this.button_MoreInfo = new RenriVel.UI.Controls.ControlButtonAutoSize();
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
			// button_MoreInfo
			// 
			resources.ApplyResources(this.button_MoreInfo, "button_MoreInfo");
			this.button_MoreInfo.BackColor = System.Drawing.Color.Transparent;
			this.button_MoreInfo.BackgroundImageCornerPixels = 5;
			this.button_MoreInfo.BitmapSource = RenriVel.Properties.Resources.btnBlue;
			this.button_MoreInfo.DisabledBitmapSource = null;
			this.button_MoreInfo.ForeColor = System.Drawing.Color.White;
			this.button_MoreInfo.Image = null;
			this.button_MoreInfo.Name = "button_MoreInfo";
			this.button_MoreInfo.Type = RenriVel.UI.Controls.controlButton.ButtonType.PushAndHighlight;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.Controls.Add(this.button_Yes, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.button_No, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.button_MoreInfo, 3, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// FormUpdateNotification
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "FormUpdateNotification";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
