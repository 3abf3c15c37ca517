/*
 * Models the JSON reply when sharing links are read: an ocs envelope with status metadata and a
 * list of share records. CreateSharingLinkResponse reuses the Meta and ShareDetails types.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.OwnCloud.Objects
{
    internal class GetSharingLinkResponse
    {
        public Ocs Ocs { get; set; }
    }

    internal class Ocs
    {
        public Meta Meta { get; set; }

        /// <summary>
        /// The "data" value is read as an array, so one reply can hold zero or more shares.
        /// </summary>
        [JsonPropertyName("data")]
        public ShareDetails[] ShareDetails { get; set; }
    }

    internal class Meta
    {
        public int StatusCode { get; set; }

        public string Message { get; set; }
    }

    internal class ShareDetails
    {
        /// <summary>
        /// Snake_case JSON names are mapped to these properties explicitly.
        /// </summary>
        [JsonPropertyName("share_type")]
        public int ShareType { get; set; }

        [JsonPropertyName("share_with")]
        public string ShareWith { get; set; }

        public string Url { get; set; }

        public string Path { get; set; }

        public string Id { get; set; }

        public string Password { get; set; }

        public string Expiration { get; set; }

        public int Permissions { get; set; }
    }
}
