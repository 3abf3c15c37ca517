/*
 * Maps room key content to and from JSON: four required strings naming algorithm, room, session
 * and session key, plus a shared-history flag.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomKeyContent : IMatrixContent
{
   [JsonPropertyName("algorithm")]
   public required string Algorithm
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

   /// <summary>
   /// Defaults to true, so the flag stays true when the JSON omits it and is written as true unless
   /// changed.
   /// </summary>
   [JsonPropertyName("org.matrix.msc3061.shared_history")]
   public bool SharedHistory
   {
      get;
      set;
   } = true;
}
