/*
 * Item categories a search can target, serialized to JSON as names like IndexedAttachment.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

[JsonConverter(typeof(JsonStringEnumConverter<RenriVel.Protocols.AI.zaltaVikService.SearchItemType>))]
public enum SearchItemType
{
    Mail,
    Event,
    Task,
    Contact,
    Note,
    IndexedAttachment
}
