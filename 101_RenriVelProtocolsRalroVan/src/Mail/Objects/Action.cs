/*
 * Kinds of mail change, serialized to JSON as their lowercase member names.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Mail.Objects;

[JsonConverter(typeof(JsonStringEnumConverter<Action>))]
public enum Action
{
    move,
    create,
    delete,
    rename,
    update,
    read,
    unread,
    flag,
    unflag,
    none
}
