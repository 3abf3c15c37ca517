/*
 * Maps encrypted to-device content to and from JSON. Algorithm, sender key and the ciphertext map
 * are required. The map is keyed by string, one entry per key, and each value is a body with an
 * integer type. The message id is optional and stays null when absent.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class ToDeviceEncryptedMessageContent : IMatrixContent
{
   [JsonPropertyName("algorithm")]
   public required string Algorithm
   {
      get;
      set;
   }

   [JsonPropertyName("ciphertext")]
   public required Dictionary<string, CipherTextValue> CipherText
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

   [JsonPropertyName("org.matrix.msgid")]
   public string? MessageId
   {
      get;
      set;
   }

   /// <summary>
   /// The body is required, while an absent type leaves 0.
   /// </summary>
   public class CipherTextValue
   {
      [JsonPropertyName("body")]
      public required string Body
      {
         get;
         set;
      }

      [JsonPropertyName("type")]
      public int Type
      {
         get;
         set;
      }
   }
}
