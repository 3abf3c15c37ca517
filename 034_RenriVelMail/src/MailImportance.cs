/*
 * Ranks mail importance from Low at 0 to High at 2, and JSON writes it by name.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Mail;

[JsonConverter(typeof(JsonStringEnumConverter<MailImportance>))]
public enum MailImportance
{
    Low = 0,
    Normal,
    High,
}
