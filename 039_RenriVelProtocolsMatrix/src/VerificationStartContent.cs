/*
 * Verification start content. The sending device and the chosen method are required, and
 * deserialization fails without them. The hash, key agreement, MAC and short string lists are
 * optional and stay null when absent.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;
public class VerificationStartContent : VerificationContent
{
   [JsonPropertyName("from_device")]
   public required string FromDevice
   {
      get;
      set;
   }

   [JsonPropertyName("hashes")]
   public string[]? Hashes
   {
      get;
      set;
   }

   [JsonPropertyName("key_agreement_protocols")]
   public string[]? KeyAgreementProtocols
   {
      get;
      set;
   }

   [JsonPropertyName("message_authentication_codes")]
   public string[]? MessageAuthenticationCodes
   {
      get;
      set;
   }

   [JsonPropertyName("method")]
   public required string Method
   {
      get;
      set;
   }

   [JsonPropertyName("short_authentication_string")]
   public string[]? ShortAuthenticationString
   {
      get;
      set;
   }
}
