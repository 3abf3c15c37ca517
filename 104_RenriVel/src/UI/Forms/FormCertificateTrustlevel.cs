/*
 * Shows two check boxes preloaded from a certificate's trusted and revoked flags and, only when OK
 * is pressed, writes them back to the certificate and hands its data object to its repository, if
 * any, for the "flags" field. Cancel leaves the certificate untouched.
 */
using System.Windows.Forms;
using RenriVel.Security;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Lets the user set whether a certificate is trusted or revoked; OK stores the new flags.
	/// </summary>
	public class FormCertificateTrustlevel : BorderlessBaseForm
	{
		private readonly Certificate certificate;
		private readonly CheckBox checkTrusted;
		private readonly CheckBox checkRevoked;

		public FormCertificateTrustlevel(Certificate certificate)
		{
			this.certificate = certificate;
			Text = certificate.FriendlyIdentification;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(360, 130);

			checkTrusted = new CheckBox { Text = "Trusted", Checked = certificate.IsTrusted, AutoSize = true, Location = new System.Drawing.Point(12, 12) };
			checkRevoked = new CheckBox { Text = "Revoked", Checked = certificate.IsRevoked, AutoSize = true, Location = new System.Drawing.Point(12, 40) };
			// OK has DialogResult.OK, so its click handler runs first and the dialog then closes
			// on its own.
			Button buttonOk = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, Location = new System.Drawing.Point(192, 92) };
			Button buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(274, 92) };
			buttonOk.Click += buttonOk_Click;
			Controls.AddRange(new Control[] { checkTrusted, checkRevoked, buttonOk, buttonCancel });
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			certificate.IsTrusted = checkTrusted.Checked;
			certificate.IsRevoked = checkRevoked.Checked;
			// With no repository only the in-memory certificate changes; otherwise Modify is
			// called with "flags" as the only field named.
			certificate.repository?.Modify(null, new[] { certificate.DataObject }, new[] { "flags" });
		}
	}
}
