namespace RenriVel.Push.Api.Client;

/// <summary>
/// Certificate configuration element.
/// </summary>
public class CertificateConfig
{
    /// <summary>
    /// Name of the file containing the certificate.
    /// </summary>
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Password for the certificate.
    /// </summary>
    public string Password { get; set; } = string.Empty;
}
