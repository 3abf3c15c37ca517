/*
 * Lists three connection security choices: none, STARTTLS, or SSL/TLS.
 */
namespace RenriVel.Importers.Thunderbird
{
    public enum ThunderbirdSSLType
    {
        /// <summary>
        /// Value zero, so an unset field defaults to None.
        /// </summary>
        None,
        STARTTLS,
        SSLTLS
    }
}
