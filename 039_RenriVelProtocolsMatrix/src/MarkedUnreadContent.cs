/*
 * Maps unread-marker content; an absent unread property leaves false.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class MarkedUnreadContent : IMatrixContent
{
   [JsonPropertyName("unread")]
   public bool Unread
   {
      get;
      set;
   }
}
