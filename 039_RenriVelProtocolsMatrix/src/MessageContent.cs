using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// The content of an m.room.message event (text, image, file), of an edit (m.new_content) and of a reaction
/// (m.relates_to with m.annotation). Absent fields stay out of the JSON.
/// </summary>
public class MessageContent : IMatrixContent
{
   [JsonPropertyName("msgtype")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? MessageType { get; set; }

   [JsonPropertyName("body")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? Body { get; set; }

   [JsonPropertyName("format")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? Format { get; set; }

   [JsonPropertyName("formatted_body")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? FormattedBody { get; set; }

   /// <summary>
   /// The mxc:// address of an unencrypted image or file.
   /// </summary>
   [JsonPropertyName("url")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? Url { get; set; }

   /// <summary>
   /// An encrypted image or file, in place of Url.
   /// </summary>
   [JsonPropertyName("file")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public EncryptedFile? File { get; set; }

   [JsonPropertyName("info")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public AttachmentInfo? AttachmentInfo { get; set; }

   [JsonPropertyName("m.new_content")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public MessageContent? NewContent { get; set; }

   [JsonPropertyName("m.relates_to")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public RelatesTo? RelatesTo { get; set; }

   [JsonPropertyName("m.mentions")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public Mentions? Mentions { get; set; }
}

/// <summary>
/// m.relates_to: a thread, an edit (m.replace), a reaction (m.annotation with its key) or a reply.
/// </summary>
public class RelatesTo
{
   [JsonPropertyName("rel_type")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? RelType { get; set; }

   [JsonPropertyName("event_id")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? EventId { get; set; }

   [JsonPropertyName("key")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? Key { get; set; }

   [JsonPropertyName("m.in_reply_to")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public ReplyTo? ReplyTo { get; set; }
}

public class ReplyTo
{
   [JsonPropertyName("event_id")]
   public string? EventId { get; set; }
}

/// <summary>
/// m.mentions: the users (and whether the room) a message mentions.
/// </summary>
public class Mentions
{
   [JsonPropertyName("user_ids")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string[]? UserIds { get; set; }

   [JsonPropertyName("room")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
   public bool Room { get; set; }
}

/// <summary>
/// The "info" of an image or file message.
/// </summary>
public class AttachmentInfo
{
   [JsonPropertyName("mimetype")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? MimeType { get; set; }

   [JsonPropertyName("size")]
   public long Size { get; set; }

   [JsonPropertyName("w")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public int? Width { get; set; }

   [JsonPropertyName("h")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public int? Height { get; set; }

   [JsonPropertyName("thumbnail_url")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? ThumbnailUrl { get; set; }

   [JsonPropertyName("thumbnail_file")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public EncryptedFile? ThumbnailFile { get; set; }

   [JsonPropertyName("thumbnail_info")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public ThumbnailInfo? ThumbnailInfo { get; set; }
}

public class ThumbnailInfo
{
   [JsonPropertyName("mimetype")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public string? MimeType { get; set; }

   [JsonPropertyName("size")]
   [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
   public long? Size { get; set; }

   [JsonPropertyName("w")]
   public int Width { get; set; }

   [JsonPropertyName("h")]
   public int Height { get; set; }
}

/// <summary>
/// An encrypted attachment (AES-CTR key as a JSON web key, its IV and the hashes of the ciphertext).
/// </summary>
public class EncryptedFile
{
   [JsonPropertyName("url")]
   public string? Url { get; set; }

   /// <summary>
   /// The file name; not part of the Matrix object.
   /// </summary>
   [JsonIgnore]
   public string? Name { get; set; }

   [JsonPropertyName("key")]
   public JsonWebKey? Key { get; set; }

   [JsonPropertyName("iv")]
   public string? Iv { get; set; }

   [JsonPropertyName("hashes")]
   public Dictionary<string, string>? Hashes { get; set; }

   [JsonPropertyName("v")]
   public string? Version { get; set; }
}

public class JsonWebKey
{
   [JsonPropertyName("alg")]
   public string? Algorithm { get; set; }

   [JsonPropertyName("ext")]
   public bool Extractable { get; set; }

   [JsonPropertyName("k")]
   public string? Key { get; set; }

   [JsonPropertyName("key_ops")]
   public string[]? KeyOperations { get; set; }

   [JsonPropertyName("kty")]
   public string? KeyType { get; set; }
}
