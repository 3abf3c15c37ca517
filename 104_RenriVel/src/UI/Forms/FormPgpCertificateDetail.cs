/*
 * Shows a PGP key ring as read-only text in a dialog sized 520 by 400. The text is built once in
 * the constructor by describe, which adds one block per public key after a line telling whether
 * the ring holds a private key. A single OK button closes the dialog.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Org.BouncyCastle.Bcpg.OpenPgp;
using RenriVel.Resources;
using RenriVel.Security;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Shows a PGP key ring: its user IDs, whether it holds the private key, and for each key its
	/// key ID, fingerprint, algorithm, length, creation and expiration dates and uses.
	/// </summary>
	public class FormPgpCertificateDetail : BorderlessBaseForm
	{
		public FormPgpCertificateDetail(Certificate certificate, bool topMost)
		{
			Text = Security_base.PgpKeychainInformation;
			TopMost = topMost;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(520, 400);

			// The text is fixed at construction and does not follow later changes to the
			// certificate.
			TextBox details = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = describe(certificate) };
			Button buttonOk = new Button { Text = RenriVel.Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(details);
			Controls.Add(buttonOk);
			// The same button serves as both accept and cancel, so Enter and Escape both close the
			// dialog with OK.
			AcceptButton = CancelButton = buttonOk;
		}

		private static string describe(Certificate certificate)
		{
			StringBuilder text = new StringBuilder();
			text.AppendLine($"{Security_base.HasPrivateKey}: {(certificate.HasPrivateKey ? Security_base.Yes : Security_base.No)}");
			// A null key list is treated as empty, so only the private key line is written.
			foreach (PgpPublicKey key in certificate.PgpPublicKeyList ?? new List<PgpPublicKey>())
			{
				text.AppendLine();
				// The user IDs are enumerated as objects, and only string entries are listed.
				foreach (string userId in key.GetUserIds().OfType<string>())
				{
					text.AppendLine($"{Security_base.UserID}: {userId}");
				}
				// A value of 0 or less prints Never. A positive value is added to the creation
				// time; for example, 86400 gives an expiry one day after creation.
				long validSeconds = key.GetValidSeconds();
				// X16 pads the ID to 16 hex digits, so 0x1A prints as 000000000000001A.
				text.AppendLine($"{Security_base.KeyID}: {key.KeyId:X16}");
				// BitConverter yields pairs such as "AB-CD-EF"; removing the dashes gives
				// "ABCDEF".
				text.AppendLine($"{Security_base.Fingerprint}: {BitConverter.ToString(key.GetFingerprint()).Replace("-", string.Empty)}");
				text.AppendLine($"{Security_base.Algorithm}: {key.Algorithm}");
				text.AppendLine($"{Security_base.Length}: {key.BitStrength}");
				text.AppendLine($"{Security_base.CreationDate}: {key.CreationTime.ToLocalTime()}");
				text.AppendLine($"{Security_base.ExpirationDate}: {(validSeconds > 0 ? key.CreationTime.AddSeconds(validSeconds).ToLocalTime().ToString() : Security_base.Never)}");
				text.AppendLine($"{Security_base.IsMasterKey}: {(key.IsMasterKey ? Security_base.Yes : Security_base.No)}");
				text.AppendLine($"{Security_base.IsEncryptionKey}: {(key.IsEncryptionKey ? Security_base.Yes : Security_base.No)}");
			}
			return text.ToString();
		}
	}
}
