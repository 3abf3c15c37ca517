using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Licensing.Drameza;

namespace RenriVel.UI.Forms.Drameza
{
	/// <summary>
	/// Shows the state of the licence and lets the user enter an activation key or release the
	/// licence of this computer. The form only passes the key on: the licence source checks it with
	/// the licence server and refreshes the form with the result.
	/// </summary>
	public class FormDramezaLicense : BorderlessBaseForm
	{
		public class ActivationKeyEventArgs : EventArgs
		{
			public ActivationKeyEventArgs(string activationKey)
			{
				ActivationKey = activationKey;
			}

			public string ActivationKey { get; }
		}

		private readonly Label labelState;
		private readonly Label labelExpiration;
		private readonly TextBox textActivationKey;
		private readonly Button buttonActivate;
		private readonly Button buttonDeactivate;
		private readonly Button buttonClose;

		public event EventHandler<ActivationKeyEventArgs> ActivateLicense;

		public event EventHandler DeactivateLicense;

		public FormDramezaLicense(DramezaLicense license)
		{
			Text = "License";
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(420, 190);

			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 5, Padding = new Padding(12) };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));

			labelState = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
			labelExpiration = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
			textActivationKey = new TextBox { Dock = DockStyle.Fill };
			buttonActivate = new Button { Text = "Activate", AutoSize = true };
			buttonDeactivate = new Button { Text = "Deactivate", AutoSize = true };
			buttonClose = new Button { Text = "Close", AutoSize = true, DialogResult = DialogResult.OK };

			layout.Controls.Add(new Label { Text = "State:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
			layout.Controls.Add(labelState, 1, 0);
			layout.Controls.Add(new Label { Text = "Expires:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
			layout.Controls.Add(labelExpiration, 1, 1);
			layout.Controls.Add(new Label { Text = "Activation key:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
			layout.Controls.Add(textActivationKey, 1, 2);

			var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
			buttons.Controls.Add(buttonClose);
			buttons.Controls.Add(buttonDeactivate);
			buttons.Controls.Add(buttonActivate);
			layout.Controls.Add(buttons, 0, 4);
			layout.SetColumnSpan(buttons, 2);

			Controls.Add(layout);
			AcceptButton = buttonActivate;
			CancelButton = buttonClose;

			buttonActivate.Click += ButtonActivate_Click;
			buttonDeactivate.Click += (s, e) => DeactivateLicense?.Invoke(this, EventArgs.Empty);
			textActivationKey.TextChanged += (s, e) => buttonActivate.Enabled = !string.IsNullOrWhiteSpace(textActivationKey.Text);

			RefreshLicense(license);
		}

		/// <summary>
		/// Shows the licence as it is now; null when there is none.
		/// </summary>
		public void RefreshLicense(DramezaLicense license)
		{
			if (license == null)
			{
				labelState.Text = "Not licensed";
				labelExpiration.Text = string.Empty;
			}
			else
			{
				labelState.Text = license.LicenseStatus > 0 ? (license.IsTrial ? "Trial" : "Licensed") : "Not licensed";
				labelExpiration.Text = string.Format("{0:d}", license.ExpiresOn);
			}

			buttonDeactivate.Enabled = license != null && license.LicenseStatus > 0 && !license.IsTrial;
			buttonActivate.Enabled = !string.IsNullOrWhiteSpace(textActivationKey.Text);
		}

		private void ButtonActivate_Click(object sender, EventArgs e)
		{
			string key = textActivationKey.Text.Trim();
			if (key.Length == 0)
				return;

			ActivateLicense?.Invoke(this, new ActivationKeyEventArgs(key));
		}
	}
}
