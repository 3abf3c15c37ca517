using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

// Answers of the Matrix client-server API that no other file holds, under the API's field names.

/// <summary>
/// POST /login.
/// </summary>
public class LoginResponse : MatrixResponse
{
   [JsonPropertyName("user_id")]
   public string UserId { get; set; } = "";

   [JsonPropertyName("access_token")]
   public string AccessToken { get; set; } = "";

   [JsonPropertyName("device_id")]
   public string DeviceId { get; set; } = "";
}

/// <summary>
/// POST /media/v3/upload.
/// </summary>
public class UploadFileResponse : MatrixResponse
{
   [JsonPropertyName("content_uri")]
   public string? ContentUri { get; set; }
}

/// <summary>
/// GET /media/v3/config; no limit when the server gives none.
/// </summary>
public class MediaConfigResponse : MatrixResponse
{
   [JsonPropertyName("m.upload.size")]
   public long? UploadSizeLimit { get; set; }
}

/// <summary>
/// POST /createRoom.
/// </summary>
public class CreateRoomResponse : MatrixResponse
{
   [JsonPropertyName("room_id")]
   public string RoomId { get; set; } = "";
}

/// <summary>
/// A user's display name and avatar (profile, joined members, user directory); the user id is filled in by
/// the caller where the API gives it as the key.
/// </summary>
public class UserProfile
{
   [JsonPropertyName("user_id")]
   public string UserId { get; set; } = "";

   [JsonPropertyName("display_name")]
   public string? DisplayName { get; set; }

   [JsonPropertyName("avatar_url")]
   public string? AvatarUrl { get; set; }
}

/// <summary>
/// GET /rooms/{roomId}/joined_members: the members by user id.
/// </summary>
public class RoomMembersResponse : MatrixResponse
{
   [JsonPropertyName("joined")]
   public Dictionary<string, UserProfile> Joined { get; set; } = [];
}

/// <summary>
/// POST /user_directory/search.
/// </summary>
public class UserSearchResponse : MatrixResponse
{
   [JsonPropertyName("results")]
   public UserProfile[] Results { get; set; } = [];

   [JsonPropertyName("limited")]
   public bool Limited { get; set; }
}

/// <summary>
/// GET /relations/{eventId}: the events of a thread, a page at a time.
/// </summary>
public class ThreadRepliesResponse : MatrixResponse
{
   [JsonPropertyName("chunk")]
   public MessageEvent[] Chunk { get; set; } = [];

   [JsonPropertyName("next_batch")]
   public string? NextBatch { get; set; }

   [JsonPropertyName("prev_batch")]
   public string? PrevBatch { get; set; }
}

/// <summary>
/// GET or POST /publicRooms: a page of the public room directory.
/// </summary>
public class PublicRoomsResponse : MatrixResponse
{
   [JsonPropertyName("chunk")]
   public PublicRoom[] Rooms { get; set; } = [];

   [JsonPropertyName("next_batch")]
   public string? NextBatch { get; set; }

   [JsonPropertyName("total_room_count_estimate")]
   public int? TotalRoomCountEstimate { get; set; }
}

public class PublicRoom
{
   [JsonPropertyName("room_id")]
   public string RoomId { get; set; } = "";

   [JsonPropertyName("name")]
   public string? Name { get; set; }

   [JsonPropertyName("topic")]
   public string? Topic { get; set; }

   [JsonPropertyName("avatar_url")]
   public string? AvatarUrl { get; set; }

   [JsonPropertyName("num_joined_members")]
   public int NumJoinedMembers { get; set; }

   [JsonPropertyName("canonical_alias")]
   public string? CanonicalAlias { get; set; }

   [JsonPropertyName("room_type")]
   public string? RoomType { get; set; }
}

/// <summary>
/// GET /rooms/{roomId}/state/{eventType}: the content of that state event, as given.
/// </summary>
public class RoomStateEventResponse : MatrixResponse
{
   [JsonExtensionData]
   public Dictionary<string, JsonElement> Content { get; set; } = [];
}

/// <summary>
/// The content of m.room.redaction: the event removed and why.
/// </summary>
public class RedactionMessageContent : IMatrixContent
{
   [JsonPropertyName("redacts")]
   public string? Redacts { get; set; }

   [JsonPropertyName("reason")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? Reason { get; set; }
}

/// <summary>
/// POST /publicRooms: a page of the directory, optionally filtered.
/// </summary>
public class PublicRoomsRequest
{
   [JsonPropertyName("limit")]
   public int Limit { get; set; }

   [JsonPropertyName("since")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? Since { get; set; }

   [JsonPropertyName("filter")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public Filter? RequestFilter { get; set; }

   public class Filter
   {
      [JsonPropertyName("generic_search_term")]
      public string? GenericSearchTerm { get; set; }
   }
}

/// <summary>
/// POST /keys/query: the users whose devices are wanted (an empty list means all their devices).
/// </summary>
public class KeysQueryRequest
{
   [JsonPropertyName("device_keys")]
   public Dictionary<string, string[]> DeviceKeys { get; set; } = [];
}

/// <summary>
/// An error answer: errcode (M_FORBIDDEN, ...) and its text.
/// </summary>
public class MatrixErrorResponse
{
   [JsonPropertyName("errcode")]
   public string? ErrorCode { get; set; }

   [JsonPropertyName("error")]
   public string? Error { get; set; }

   [JsonPropertyName("retry_after_ms")]
   public long? RetryAfterMs { get; set; }
}

/// <summary>
/// GET /relations/{eventId}/m.annotation: the reactions to a message, a page at a time.
/// </summary>
public class MessageAnnotationsResponse : MatrixResponse
{
   [JsonPropertyName("chunk")]
   public MessageEvent[] Chunk { get; set; } = [];

   [JsonPropertyName("next_batch")]
   public string? NextBatch { get; set; }
}

/// <summary>
/// The aggregated relations in an event's unsigned data (m.relations): the thread summary and the latest edit.
/// </summary>
public class Relations
{
   [JsonPropertyName("m.thread")]
   public ThreadInfo? ThreadInfo { get; set; }

   [JsonPropertyName("m.replace")]
   public MessageEvent? MessageReplace { get; set; }
}

/// <summary>
/// A thread's summary: its latest event, the number of replies, and whether the user took part.
/// </summary>
public class ThreadInfo
{
   [JsonPropertyName("latest_event")]
   public MessageEvent? LatestEvent { get; set; }

   [JsonPropertyName("count")]
   public int Count { get; set; }

   [JsonPropertyName("current_user_participated")]
   public bool CurrentUserParticipated { get; set; }
}

/// <summary>
/// POST /login with a password and a user identifier.
/// </summary>
public class LoginRequest
{
   [JsonPropertyName("type")]
   public string Type { get; set; } = "";

   [JsonPropertyName("identifier")]
   public LoginIdentifier? Identifier { get; set; }

   [JsonPropertyName("password")]
   public string? Password { get; set; }

   [JsonPropertyName("initial_device_display_name")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? InitialDeviceDisplayName { get; set; }
}

public class LoginIdentifier
{
   [JsonPropertyName("type")]
   public string Type { get; set; } = "";

   [JsonPropertyName("user")]
   public string? User { get; set; }
}
