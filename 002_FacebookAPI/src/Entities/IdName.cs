/*
 * Id/name pair; with opt-in serialization, only the lowercase id and name JSON keys are bound.
 */
using Newtonsoft.Json;

namespace FacebookAPI.Entities
{
    [JsonObject(MemberSerialization.OptIn)]
    public class IdName
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
