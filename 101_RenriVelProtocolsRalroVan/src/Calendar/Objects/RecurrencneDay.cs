/*
 * Seven day values, written to and read from JSON as their member names.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

[JsonConverter(typeof(JsonStringEnumConverter))]
enum RecurrencneDay
{
    /// <summary>
    /// With no explicit values, SU is 0 and SA is 6.
    /// </summary>
    SU,
    MO,
    TU,
    WE,
    TH,
    FR,
    SA
}
