/*
 * Records that describe a certificate export. Each entry says what to export, and each issue says
 * a certificate could not be exported as requested.
 */
using System.Security.Cryptography.X509Certificates;

namespace RenriVel.Settings;

public sealed record CertificateExportEntry(SettingsImporter.CertificateType Type, bool ExportPrivateKey, RenriVel.Security.Certificate? Certificate = null, X509Certificate2? X509Certificate = null);
public sealed record CertificateExportIssue(
	string DisplayName,
	SettingsImporter.CertificateType Type,
	bool RequestedPrivateKey,
	bool CanExportAsPublicCertificate);
public sealed record CertificateExportPlan(
	IReadOnlyList<CertificateExportEntry> Entries,
	IReadOnlyList<CertificateExportIssue> Issues)
{
	/// <summary>
	/// Builds a plan that has only issues and no entries, so HasEntries is false.
	/// </summary>
	internal CertificateExportPlan(IReadOnlyList<CertificateExportIssue> issues)
		: this(Array.Empty<CertificateExportEntry>(), issues)
	{
	}

	public bool HasEntries => Entries.Count > 0;
	public bool HasIssues => Issues.Count > 0;
}
