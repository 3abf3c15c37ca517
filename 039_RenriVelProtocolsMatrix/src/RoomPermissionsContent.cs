/*
 * Maps permission content holding integer levels. Integer properties become 0 when absent. The
 * events and users maps, keyed by string, are required, and deserialization fails without them.
 * The notifications map is optional and stays null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomPermissionsContent : IMatrixContent
{
   [JsonPropertyName("ban")]
   public int Ban
   {
      get;
      set;
   }

   [JsonPropertyName("events")]
   public required Dictionary<string, int> Events
   {
      get;
      set;
   }

   [JsonPropertyName("events_default")]
   public int EventsDefault
   {
      get;
      set;
   }

   [JsonPropertyName("historical")]
   public int Historical
   {
      get;
      set;
   }

   [JsonPropertyName("invite")]
   public int Invite
   {
      get;
      set;
   }

   [JsonPropertyName("kick")]
   public int Kick
   {
      get;
      set;
   }

   /// <summary>
   /// Unlike the events and users maps, this map is nullable, so it stays null when absent rather
   /// than failing.
   /// </summary>
   [JsonPropertyName("notifications")]
   public Dictionary<string, int>? Notifications
   {
      get;
      set;
   }

   [JsonPropertyName("redact")]
   public int Redact
   {
      get;
      set;
   }

   [JsonPropertyName("state_default")]
   public int StateDefault
   {
      get;
      set;
   }

   [JsonPropertyName("users")]
   public required Dictionary<string, int> Users
   {
      get;
      set;
   }

   [JsonPropertyName("users_default")]
   public int UsersDefault
   {
      get;
      set;
   }
}
