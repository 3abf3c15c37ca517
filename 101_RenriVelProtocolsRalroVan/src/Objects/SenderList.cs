/*
 * Wraps the JSON "emails" array; the list starts empty when the field is absent.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Objects
{
    internal class SenderList
    {
        [JsonPropertyName("emails")]
        public List<string> Emails { get; set; } = new List<string>();
    }
}
