namespace RenriVel.UI.Forms.NotificationForms
{
	using System;
	using System.Windows.Forms;
	using RenriVel.UI.Notifications;
	using Controls;

	/// <summary>
	/// Popup form offering the user holiday information for a given holiday.
	/// </summary>
	public partial class FormHolidaysNotification : FormGenericNotification
	{
		/// <summary>
		/// Gets current notification with holiday data.
		/// </summary>
		public HolidayInfo CurrentNotification
		{
			get { return base.CurrentNotification?.Item as HolidayInfo; }
		}

		/// <summary>
		/// Occurs whenever user clicks the yes button.
		/// </summary>
		public event EventHandler YesClicked;

		/// <summary>
		/// Occurs whenever user clicks the no button.
		/// </summary>
		public event EventHandler NoClicked;

		/// <summary>
		/// Occurs whenever user clicks the postpone button.
		/// </summary>
		public event EventHandler PostponeClicked;

		/// <summary>
		/// Indicates whether the form has been initialized.
		/// </summary>
		private bool loaded;

		/// <summary>
		/// Gets notification display name.
		/// </summary>
		protected override string NotificationDisplayName
		{
			get { return Resources.UI.Notifications.Holidays; }
		}

		/// <inheritdoc />
		public override bool HideAfterAppDeactivated
		{
			get { return true; /* Holidays notification should hide after focus change */ }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FormHolidaysNotification"/> class.
		/// </summary>
		public FormHolidaysNotification()
		{
			InitializeComponent();
			autoHide = false;
			loaded = true;
		}

		/// <inheritdoc />
		protected override void OnDisplayedNotificationChanged(EventArgs e)
		{
			if (CurrentNotification == null)
			{
				return;
			}

			Title = Resources.UI.Notifications.HolidaysTitle;
			Content = string.Format(Resources.UI.Notifications.HolidaysMessage, BrandingUtils.BrandName, CurrentNotification.LocalizedName);
			var bitmap = new System.Drawing.Bitmap(32, 32);
			using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
			{
				graphics.DrawIcon(BrandingUtils.ApplicationIcon, new System.Drawing.Rectangle(0, 0, 32, 32));
			}

			Image = bitmap;
			base.OnDisplayedNotificationChanged(e);
		}

		/// <summary>
		/// Handles the Click event of the buttonYes control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void buttonYes_Click(object sender, EventArgs e)
		{
			if (CurrentNotification != null && YesClicked != null)
			{
				removeCurrentNotification();
				YesClicked(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Handles the Click event of the buttonNo control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void buttonNo_Click(object sender, EventArgs e)
		{
			if (CurrentNotification != null)
			{
				removeCurrentNotification();
				if (NoClicked != null)
				{
					NoClicked(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the buttonPostpone control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		private void buttonPostpone_Click(object sender, EventArgs e)
		{
			if (CurrentNotification != null)
			{
				removeCurrentNotification();
				if (PostponeClicked != null)
				{
					PostponeClicked(this, EventArgs.Empty);
				}
			}
		}

		/// <inheritdoc />
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			if (loaded)
			{
				contentRect.Height = button_Yes.Top - contentRect.Top;

				button_Postpone.Left = Width - Padding.Right - button_Postpone.Width - 1;
				button_No.Left = button_Postpone.Left - 5 - button_No.Width;
				button_Yes.Left = button_No.Left - 5 - button_Yes.Width;
			}
		}
	}
}
