/*
 * Enumerates certificate export fallbacks: None, or PublicOnlyOrSkip.
 */
namespace RenriVel.Settings;

public enum CertificateExportFallback
{
	None,
	PublicOnlyOrSkip
}
