namespace RenriVel.Security;

/// <summary>
/// Certificate checks options.
/// </summary>
public enum CertificateValidationOptions
{
    /// <summary>
    /// Do full certificate chain validation.
    /// </summary>
    FullValidation,

    /// <summary>
    /// Do quick validation performing only checks whether certificate has 
    /// correct expiration and usage flags.
    /// </summary>
    FastValidation,

    /// <summary>
    /// Performs no validation. Use with caution.
    /// </summary>
    NoValidation
}
