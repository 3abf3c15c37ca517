/*
 * Shows a prompt asking whether to import server settings. Its Yes and No buttons raise YesClicked
 * or NoClicked, each carrying the displayed ServerSettingsInfo. The base form chooses which
 * notification is displayed. OnDisplayedNotificationChanged then fills in the title and text, and
 * OnLayout shrinks the content area so it stops at the button row. Both handlers do nothing when
 * no ServerSettingsInfo is shown or when nobody has subscribed, and neither one removes the
 * notification.
 */
using RenriVel.UI.Notifications;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms.NotificationForms
{
	public class FormServerSettingsNotification : FormGenericNotification
	{
		/// <summary>
		/// Stays false until the constructor has run InitializeComponent. Any layout pass before
		/// then skips the contentRect adjustment, which reads tableLayoutPanel1.
		/// </summary>
		private readonly bool loaded = false;

		private IContainer components = null;

		private Controls.ControlButtonAutoSize button_Yes;

		private Controls.ControlButtonAutoSize button_No;

		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;

		/// <summary>
		/// Hides the base property with a typed view. It is null when nothing is displayed or when
		/// the displayed item is not a ServerSettingsInfo.
		/// </summary>
		public ServerSettingsInfo CurrentNotification => base.CurrentNotification?.Item as ServerSettingsInfo;

		protected override string NotificationDisplayName => RenriVel.Resources.UI.Notifications.ServerSettings;

		public event EventHandler<ServerSettingsInfoEventArgs> YesClicked;

		public event EventHandler<ServerSettingsInfoEventArgs> NoClicked;

		public FormServerSettingsNotification()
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
			this.Title = RenriVel.Resources.ServerSettings.ServerSettingsDoYouWantToImportTitle;
			this.Content = RenriVel.Resources.ServerSettings.ServerSettingsDoYouWantToImport;
			base.OnDisplayedNotificationChanged(e);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (this.loaded)
			{
				// Ends the content area at the top of the button row. For example, with
				// contentRect.Top at 30 and the panel's Top at 70, the height becomes 40.
				this.contentRect.Height = this.tableLayoutPanel1.Top - this.contentRect.Top;
			}
		}

		protected void Yes()
		{
			if (this.CurrentNotification != null && this.YesClicked != null)
			{
				ServerSettingsInfoEventArgs e = new ServerSettingsInfoEventArgs(this.CurrentNotification);
				this.YesClicked(this, e);
			}
		}

		protected void No()
		{
			if (this.CurrentNotification != null && this.NoClicked != null)
			{
				ServerSettingsInfoEventArgs e = new ServerSettingsInfoEventArgs(this.CurrentNotification);
				this.NoClicked(this, e);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServerSettingsNotification));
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
			// FormServerSettingsNotification
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "FormServerSettingsNotification";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
