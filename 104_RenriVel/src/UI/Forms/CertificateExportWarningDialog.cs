/*
 * Decides whether a settings export may go ahead, given the certificates it includes. With no
 * certificates selected, or none with issues, it proceeds at once. Otherwise it lists each issue
 * and asks the user whether to continue with a fallback plan. The public overload shows a Yes/No
 * exclamation box, and the internal one takes the dialog as a delegate.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Resources.UI;
using RenriVel.Settings;

namespace RenriVel.UI.Forms;

internal static class CertificateExportWarningDialog
{
	public static bool TryPrepareExporter(IWin32Window owner, SettingsExporter exporter, out CertificateExportPlan certificateExportPlan)
	{
		return TryPrepareExporter(exporter, (message, title) => Common.UI.MessageBox.Show(owner, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation), out certificateExportPlan);
	}

	internal static bool TryPrepareExporter(SettingsExporter exporter, Func<string, string, DialogResult> showDialog, out CertificateExportPlan certificateExportPlan)
	{
		certificateExportPlan = null;
		if (exporter.ExportCertificates == ExportSet.None)
		{
			return true;
		}

		// This first plan is built without a fallback argument, only to collect the issues to
		// show.
		certificateExportPlan = exporter.BuildCertificateExportPlan();
		if (!certificateExportPlan.HasIssues)
		{
			return true;
		}

		string details = string.Join(Environment.NewLine, certificateExportPlan.Issues.Select(FormatCertificateExportIssue));
		string message = string.Format(CertificateExport.CertificateExportValidationMessage, details);
		// Any answer other than Yes cancels: the plan is reset to null and false is returned.
		if (showDialog(message, CertificateExport.CertificateExportValidationTitle) != DialogResult.Yes)
		{
			certificateExportPlan = null;
			return false;
		}

		// Once the user consents, the plan is rebuilt with PublicOnlyOrSkip, which matches the
		// outcomes the message listed.
		certificateExportPlan = exporter.BuildCertificateExportPlan(CertificateExportFallback.PublicOnlyOrSkip);
		return true;
	}

	private static string FormatCertificateExportIssue(CertificateExportIssue issue)
	{
		string typeName = issue?.Type switch
		{
			Settings.SettingsImporter.CertificateType.PGP => CertificateExport.CertificateExportValidationTypePgp,
			Settings.SettingsImporter.CertificateType.SMIME => CertificateExport.CertificateExportValidationTypeSmime,
			_ => CertificateExport.CertificateExportValidationTypeCertificate
		};

		// An issue that asked for the private key and can be exported as a public certificate
		// reads as the fallback outcome; any other issue reads as skipped.
		string outcome = issue != null && issue.RequestedPrivateKey && issue.CanExportAsPublicCertificate
			? CertificateExport.CertificateExportValidationIssuePrivateKeyFallback
			: CertificateExport.CertificateExportValidationIssueSkipped;

		return string.Format(CertificateExport.CertificateExportValidationIssueFormat, issue.DisplayName, typeName, outcome);
	}
}
