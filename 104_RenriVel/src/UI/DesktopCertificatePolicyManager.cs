/*
 * Asks the user whether to connect to a host whose certificate could not be verified, and hands
 * the answer back to the base certificate policy manager as an accept flag and a permanent flag. A
 * warning task dialog offers Connect, Do not connect and Show certificate, plus a "don't ask
 * again" check box. The dialog is shown through Marshalling.SafeInvoke, owned by an open
 * wizardInitial form if there is one, else by the top-level form. Choosing Show certificate opens
 * the certificate viewer and then shows the dialog again.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Security;
using RenriVel.UI.Forms;
using RenriVel.UI.Security;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = RenriVel.Common.UI.TaskDialog.TaskDialogButton;

namespace RenriVel.UI;

/// <summary>
/// Certificate policy manager for desktop applications.
/// </summary>
internal class DesktopCertificatePolicyManager(global::RenriVel.Settings.Settings settings, bool ignoreUnknownRevocationStatus) : CertificatePolicyManager(settings, ignoreUnknownRevocationStatus)
{
	protected override (bool accept, bool permanent) AcceptCertificate(
		X509Certificate? certificate,
		X509Certificate2? certificate2,
		X509Chain chain,
		string host,
		string certificateError,
		CancellationToken cancellationToken)
	{
		int result;
		bool accepted;
		bool rememberChoice;
		do
		{
			// A fresh dialog is built on every pass, so the check box starts unchecked each time
			// the question is repeated.
			var dialog = new TaskDialog
			{
				Buttons =
				[
					new TaskDialogButton(1, Resources.CertificatePolicyManager.Connect),
					new TaskDialogButton(2, Resources.CertificatePolicyManager.DoNotConnect),
					new TaskDialogButton(100, Resources.CertificatePolicyManager.ShowCertificate)
				],
				MainIcon = MessageBoxIcon.Warning,
				WindowTitle = Resources.CertificatePolicyManager.VerifyCertificate,
				MainInstruction = string.Format(Resources.CertificatePolicyManager.CantVerifyIdentity, Application.ProductName, host),
				Content = string.Format(Resources.CertificatePolicyManager.VerifyCertificateContent,
					certificateError,
					host,
					certificate?.Subject ?? "",
					certificate?.Issuer ?? "",
					certificate?.GetExpirationDateString() ?? ""),
				VerificationFlagChecked = false,
				VerificationText = Resources.UI.Controls_base.DontAskMeAgain
			};
			// If the delegate does not set result, 2 remains and is read as Do not connect, which
			// also ends the loop.
			result = 2;
			Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
			{
				var smtp = Application.OpenForms
					.OfType<wizardInitial>()
					.FirstOrDefault();

				result = dialog.Show(smtp ?? UIUtils.FindTopLevelForm());
			}, cancellationToken);
			accepted = result == 1;
			// The check box only counts when the user accepted, so refusing is never remembered.
			rememberChoice = accepted && dialog.VerificationFlagChecked;
			// With no certificate2, button 100 shows nothing and the loop simply asks again.
			if (result == 100 && certificate2 != null)
			{
				Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
				{
					CertificateUI.DisplayCertificate(certificate2, UIUtils.FindTopLevelForm()?.Handle ?? IntPtr.Zero);
				}, cancellationToken);
			}
		}
		while (result == 100);

		return (accepted, rememberChoice);
	}
}
