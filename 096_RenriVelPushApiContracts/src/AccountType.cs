/*
 * Account kinds, read and written in JSON as member names rather than numbers.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

[JsonConverter(typeof(JsonStringEnumConverter<AccountType>))]
public enum AccountType {
    Unknown, Ews, Imap, RichImap, Graph
}
