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
