/*
 * TLS modes with implicit values zero to four, NoTls being zero.
 */
namespace RenriVel.Import.Version6.Accounts
{
    public enum TlsType
    {
        NoTls,
        UseTlsLegacy,
        UseTlsIfAvailable,
        UseTlsAlways,
        UseTlsOnSpecialPort,
    }
}
