/*
 * Maps a forwarded room key to and from JSON, with every property required, so deserialization
 * fails if any one is missing. It carries the key chain, room, sender keys, session id and session
 * key.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class ForwardedRoomKeyContent : IMatrixContent
{
   [JsonPropertyName("algorithm")]
   public required string Algorithm
   {
      get;
      set;
   }

   [JsonPropertyName("forwarding_curve25519_key_chain")]
   public required string[] ForwardingCurve25519KeyChain
   {
      get;
      set;
   }

   [JsonPropertyName("room_id")]
   public required string RoomId
   {
      get;
      set;
   }

   /// <summary>
   /// These two C# names match their JSON names exactly, unlike the other properties here.
   /// </summary>
   [JsonPropertyName("sender_claimed_ed25519_key")]
   public required string sender_claimed_ed25519_key
   {
      get;
      set;
   }

   [JsonPropertyName("sender_key")]
   public required string sender_key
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

   [JsonPropertyName("session_key")]
   public required string SessionKey
   {
      get;
      set;
   }
}
