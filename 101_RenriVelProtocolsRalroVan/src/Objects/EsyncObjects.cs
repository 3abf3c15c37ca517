/*
 * Event and item kinds carried in change notifications, read and written as their uppercase member
 * names; HEARTBEAT and CONNECTION sit beside the item changes.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Objects;

[JsonConverter(typeof(JsonStringEnumConverter<EventType>))]
internal enum EventType
{
    HEARTBEAT,
    MOVE,
    ADD,
    MODIFY,
    DELETE,
    RENAME,
    READ,
    UNREAD,
    FLAG,
    UNFLAG,
    IMAP_COPY,
    CONNECTION
}

[JsonConverter(typeof(JsonStringEnumConverter<ItemType>))]
internal enum ItemType
{
    MESSAGE,
    FOLDER,
    CALENDAR,
    CONTACT,
    CONVERSATION,
}
