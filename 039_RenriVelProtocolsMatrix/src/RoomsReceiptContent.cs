/*
 * Maps receipt content where the object itself is a dictionary, so each top-level JSON key becomes
 * an entry holding a ReadInfo. Each ReadInfo has optional public and private receipt maps, keyed
 * by string, and each Receipt holds an optional thread id and a timestamp.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class RoomsReceiptContent :
   Dictionary<string, RoomsReceiptContent.ReadInfo>,
   IMatrixContent
{
   public class ReadInfo
   {
      [JsonPropertyName("m.read")]
      public Dictionary<string, Receipt>? Read
      {
         get;
         set;
      }

      [JsonPropertyName("m.read.private")]
      public Dictionary<string, Receipt>? ReadPrivate
      {
         get;
         set;
      }
   }

   public class Receipt
   {
      [JsonPropertyName("thread_id")]
      public string? ThreadId
      {
         get;
         set;
      }

      /// <summary>
      /// A long keeps timestamps beyond the int range; an absent ts leaves 0.
      /// </summary>
      [JsonPropertyName("ts")]
      public long Timestamp
      {
         get;
         set;
      }
   }
}
