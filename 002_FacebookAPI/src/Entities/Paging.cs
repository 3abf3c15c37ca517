/*
 * Previous and next page links for DataContainer; either one stays null when its JSON key is
 * absent.
 */
using System;
using Newtonsoft.Json;

namespace FacebookAPI.Entities
{
    [JsonObject(MemberSerialization.OptOut)]
    public class Paging
	{
        [JsonProperty("previous")]
        public Uri Previous { get; set; }

        [JsonProperty("next")]
        public Uri Next { get; set; }
    }
}
