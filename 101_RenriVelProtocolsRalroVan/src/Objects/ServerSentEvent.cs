/*
 * Payload of one server push notification, deserialized by the events watcher: what changed (event
 * and item type), where (folder, item and move target ids) and for which mailbox (accountMail).
 * InvitationId is nullable; the watcher reads it only for calendar events and drops those that
 * lack it.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Objects
{
    internal class ServerSentEvent
    {
        [JsonPropertyName("eventType")]
        public EventType EventType { get; set; }
        [JsonPropertyName("itemType")]
        public ItemType ItemType { get; set; }
        [JsonPropertyName("folderId")]
        public int FolderId { get; set; }
        [JsonPropertyName("itemId")]
        public int ItemId { get; set; }
        [JsonPropertyName("targetFolderId")]
        public int TargetFolderId { get; set; }
        [JsonPropertyName("invitationId")]
        public int? InvitationId { get; set; }
        [JsonPropertyName("isRecurDeleted")]
        public bool IsRecurrenceDeleted { get; set; }
        [JsonPropertyName("accountMail")]
        public string AccountMail { get; set; } = string.Empty;
    }
}
