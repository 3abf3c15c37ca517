namespace RenriVel.Resources.UI
{
    // The texts of the certificate export check (settings export with certificates), in their plain
    // English form: the first commit has no resources for them.
    internal static class CertificateExport
    {
        internal static string CertificateExportValidationTitle => "Certificate export";
        internal static string CertificateExportValidationMessage => "Some certificates cannot be exported as they are:\n{0}\n\nDo you want to continue?";
        internal static string CertificateExportValidationTypePgp => "PGP key";
        internal static string CertificateExportValidationTypeSmime => "S/MIME certificate";
        internal static string CertificateExportValidationTypeCertificate => "Certificate";
        internal static string CertificateExportValidationIssuePrivateKeyFallback => "exported without its private key";
        internal static string CertificateExportValidationIssueSkipped => "skipped";
        internal static string CertificateExportValidationIssueFormat => "{0} ({1}): {2}";
    }
}
