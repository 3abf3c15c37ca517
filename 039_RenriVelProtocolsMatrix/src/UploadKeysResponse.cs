/*
 * Response with a required map from string key to integer count; deserialization fails if the map
 * is missing.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class UploadKeysResponse : MatrixResponse
{
   /// <summary>
   /// The new key counts.
   /// </summary>
   [JsonPropertyName("one_time_key_counts")]
   public required Dictionary<string, int> OneTimeKeyCounts
   {
      get;
      set;
   }
}
