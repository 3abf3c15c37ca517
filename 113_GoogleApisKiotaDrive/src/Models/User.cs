#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Drive.Models {
    // Model of a user as returned by the service. Kind defaults to a fixed type string, so a new
    // User serializes with kind set even when nothing else is.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class User : IAdditionalDataHolder, IParsable {
        /// <summary>Gets or sets additional data</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// A plain text displayable name for this user.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// The email address of the user. This may not be present in certain contexts if the user has not made their email address visible to the requester.
        /// </summary>
        public string EmailAddress { get; set; }
        /// <summary>
        /// Identifies what kind of resource this is. Value: the fixed string &quot;drive#user&quot;.
        /// </summary>
        public string Kind { get; set; }
        /// <summary>
        /// Whether this user is the requesting user.
        /// </summary>
        public bool? Me { get; set; }
        /// <summary>
        /// The user's ID as visible in the permissions collection.
        /// </summary>
        public string PermissionId { get; set; }
        /// <summary>
        /// The user's profile picture.
        /// </summary>
        public string PhotoLink { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.User"/> and sets the default values.
        /// </summary>
        public User() {
            // Empty rather than null so unknown JSON properties can be collected and written back.
            AdditionalData = new Dictionary<string, object>();
            // Default set before parsing; if the JSON carries a kind value it overwrites this one,
            // and an explicit null in the payload can clear it.
            Kind = "drive#user";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.User"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.User CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Null guard only; every payload produces a plain User because no subtype is chosen
            // from the node.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.User();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // EmailAddress may legitimately stay null after parsing when the payload omits it, so
            // callers should not assume every user has one.
            return new Dictionary<string, Action<IParseNode>> {
                {"displayName", n => { DisplayName = n.GetStringValue(); } },
                {"emailAddress", n => { EmailAddress = n.GetStringValue(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"me", n => { Me = n.GetBoolValue(); } },
                {"permissionId", n => { PermissionId = n.GetStringValue(); } },
                {"photoLink", n => { PhotoLink = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Writes each property under the same key its deserializer reads, so parse then
            // serialize keeps the field names unchanged.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            {
                writer.WriteStringValue("displayName", DisplayName);
            }
            {
                writer.WriteStringValue("emailAddress", EmailAddress);
            }
            {
                writer.WriteStringValue("kind", Kind);
            }
            {
                writer.WriteBoolValue("me", Me);
            }
            {
                writer.WriteStringValue("permissionId", PermissionId);
            }
            {
                writer.WriteStringValue("photoLink", PhotoLink);
            }
            // Additional data is appended last so extra properties from the payload survive a
            // round trip.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
