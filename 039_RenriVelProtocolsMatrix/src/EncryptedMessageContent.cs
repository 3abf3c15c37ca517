/*
 * Maps encrypted event content to and from JSON. The five required strings (algorithm, ciphertext,
 * device, sender key, session) must all be present, or System.Text.Json throws on deserialization.
 * The attachment info, mentions, relation, replacement content and file are optional and stay null
 * when absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class EncryptedMessageContent : IMatrixContent
{
   [JsonPropertyName("algorithm")]
   public required string Algorithm
   {
      get;
      set;
   }

   [JsonPropertyName("ciphertext")]
   public required string CipherText
   {
      get;
      set;
   }

   [JsonPropertyName("device_id")]
   public required string DeviceId
   {
      get;
      set;
   }

   [JsonPropertyName("sender_key")]
   public required string SenderKey
   {
      get;
      set;
   }

   [JsonPropertyName("session_id")]
   public required string SessionId
   {
      get;
      set;
   }

   [JsonPropertyName("info")]
   public AttachmentInfo? AttachmentInfo
   {
      get;
      set;
   }

   [JsonPropertyName("m.mentions")]
   public Mentions? Mentions
   {
      get;
      set;
   }

   [JsonPropertyName("m.relates_to")]
   public RelatesTo? RelatesTo
   {
      get;
      set;
   }

   /// <summary>
   /// Replacement content is held as a plain MessageContent, not as another encrypted payload.
   /// </summary>
   [JsonPropertyName("m.new_content")]
   public MessageContent? NewContent
   {
      get;
      set;
   }

   [JsonPropertyName("file")]
   public EncryptedFile? File
   {
      get;
      set;
   }
}
