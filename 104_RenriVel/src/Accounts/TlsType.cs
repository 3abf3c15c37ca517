/*
 * Lists the TLS modes an account connection can be configured with.
 */
namespace RenriVel.Accounts
{
    public enum TlsType
    {
        NoTls,
        UseTlsLegacy,
        UseTlsIfAvailable,
        UseTlsAlways,
        UseTlsOnSpecialPort
    }
}
