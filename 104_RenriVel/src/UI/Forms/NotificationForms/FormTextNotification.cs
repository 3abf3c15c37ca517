/*
 * A plain notification form with no buttons, fixed at 310 by 90 pixels, whose display name comes
 * from a settable property that is empty by default.
 */
using System.ComponentModel;

namespace RenriVel.UI.Forms.NotificationForms
{
	public class FormTextNotification : FormGenericNotification
	{
		protected override string NotificationDisplayName => FormNotificationDisplayName;

		[DefaultValue("")]
		public string FormNotificationDisplayName { get; set; } = string.Empty;

		public FormTextNotification()
		{
			this.InitializeComponent();
		}

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// FormTextNotification
			// 
			this.AutoHeight = false;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.ClientSize = new System.Drawing.Size(310, 90);
			this.Name = "FormTextNotification";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
