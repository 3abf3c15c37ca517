/*
 * Models the JSON reply to creating a sharing link: status metadata plus one share record.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.OwnCloud.Objects
{
    internal class CreateSharingLinkResponse
    {
        public CreateSharingLinkResponseOcs Ocs { get; set; }
    }

    internal class CreateSharingLinkResponseOcs
    {
        public Meta Meta { get; set; }

        /// <summary>
        /// The "data" value is bound to a single object here.
        /// </summary>
        [JsonPropertyName("data")]
        public ShareDetails ShareDetails { get; set; }
    }
}
