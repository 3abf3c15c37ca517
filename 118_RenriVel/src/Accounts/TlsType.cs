/*
 * TLS choices for a connection; JSON writes the member names rather than numbers.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

[JsonConverter(typeof(JsonStringEnumConverter<TlsType>))]
public enum TlsType
{
    NoTls,
    UseTlsLegacy,
    UseTlsIfAvailable,
    UseTlsAlways,
    UseTlsOnSpecialPort
}
