using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// The answer to GET /sync: the rooms joined, invited to and left since the last batch, the account data,
/// the to-device events, the device list changes and the one-time key counts.
/// </summary>
public class SyncResponse : MatrixResponse
{
   [JsonPropertyName("next_batch")]
   public string NextBatch { get; set; } = "";

   [JsonPropertyName("rooms")]
   public SyncRooms? Rooms { get; set; }

   [JsonPropertyName("account_data")]
   public MatrixEventList? AccountData { get; set; }

   [JsonPropertyName("to_device")]
   public MessageEventList? ToDevice { get; set; }

   [JsonPropertyName("device_lists")]
   public DeviceLists? DeviceLists { get; set; }

   [JsonPropertyName("device_one_time_keys_count")]
   public Dictionary<string, int>? DeviceOneTimeKeysCount { get; set; }

   [JsonPropertyName("device_unused_fallback_key_types")]
   public string[]? DeviceUnusedFallbackKeyTypes { get; set; }
}

public class SyncRooms
{
   [JsonPropertyName("join")]
   public Dictionary<string, RoomInfo> Join { get; set; } = [];

   [JsonPropertyName("invite")]
   public Dictionary<string, RoomInviteInfo> Invite { get; set; } = [];

   [JsonPropertyName("leave")]
   public Dictionary<string, RoomLeaveInfo> Leave { get; set; } = [];
}

/// <summary>
/// A joined room in a sync: its state, timeline, ephemeral events (typing, receipts), room account data and
/// unread counts.
/// </summary>
public class RoomInfo
{
   [JsonPropertyName("state")]
   public MessageEventList State { get; set; } = new();

   [JsonPropertyName("timeline")]
   public Timeline Timeline { get; set; } = new();

   [JsonPropertyName("ephemeral")]
   public MessageEventList Ephemeral { get; set; } = new();

   [JsonPropertyName("account_data")]
   public MessageEventList AccountData { get; set; } = new();

   [JsonPropertyName("unread_notifications")]
   public UnreadNotificationCounts UnreadNotifications { get; set; } = new();
}

public class RoomInviteInfo
{
   [JsonPropertyName("invite_state")]
   public MessageEventList InviteState { get; set; } = new();
}

public class RoomLeaveInfo
{
   [JsonPropertyName("state")]
   public MessageEventList State { get; set; } = new();

   [JsonPropertyName("timeline")]
   public Timeline Timeline { get; set; } = new();
}

public class MessageEventList
{
   [JsonPropertyName("events")]
   public MessageEvent[] Events { get; set; } = [];
}

public class MatrixEventList
{
   [JsonPropertyName("events")]
   public MatrixEvent[] Events { get; set; } = [];
}

public class Timeline : MessageEventList
{
   [JsonPropertyName("limited")]
   public bool Limited { get; set; }

   [JsonPropertyName("prev_batch")]
   public string? PrevBatch { get; set; }
}

public class UnreadNotificationCounts
{
   [JsonPropertyName("notification_count")]
   public int NotificationCount { get; set; }

   [JsonPropertyName("highlight_count")]
   public int HighlightCount { get; set; }
}

/// <summary>
/// The users whose devices changed, and those who no longer share an encrypted room.
/// </summary>
public class DeviceLists
{
   [JsonPropertyName("changed")]
   public string[]? Changed { get; set; }

   [JsonPropertyName("left")]
   public string[]? Left { get; set; }
}
