#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// Plain model for a file's content restriction, read from and written to JSON by Kiota. Every
    /// property is nullable, so a field missing from the payload stays null rather than taking a
    /// default.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ContentRestriction : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Whether the content of the file is subject to copy restrictions. When true, copyRequiresWriterPermission in the restrictions field must also be included with the inverse value. For example, to restrict the file to owners only, the request should include both "ownerRestricted": true and "restrictions": &lbrace;"copyRequiresWriterPermission": false&rbrace; due to legacy support for "Prevent Editors from Copying".</summary>
        public bool? OwnerRestricted { get; set; }
#nullable enable
        /// <summary>Whether the content of the file is read-only. If a file is read-only, a new revision of the file may not be added, comments may not be added or modified, and the title of the file may not be modified.</summary>
        public bool? ReadOnly { get; set; }
#nullable restore
#nullable enable
        /// <summary>Reason for why the content of the file is restricted. This is only mutable on requests that also set readOnly=true.</summary>
        public string? Reason { get; set; }
#nullable restore
#nullable enable
        /// <summary>User that set the content restriction. Only populated if readOnly is true.</summary>
        public User? RestrictingUser { get; set; }
#nullable restore
#nullable enable
        /// <summary>The time at which the content restriction was set (formatted RFC 3339 timestamp). Only populated if readOnly is true.</summary>
        public DateTimeOffset? RestrictionTime { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the content of the file is restricted by Google systems.</summary>
        public bool? SystemRestricted { get; set; }
#nullable restore
#nullable enable
        /// <summary>The type of the content restriction. Only populated if readOnly is true.</summary>
        public string? Type { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.ContentRestriction"/> and sets the default values.
        /// </summary>
        public ContentRestriction() {
            // Unknown JSON fields land here during parsing and are written back out by Serialize,
            // so a round trip keeps fields this model does not declare.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.ContentRestriction"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.ContentRestriction CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is checked only for null; no discriminator is read, so this always builds a
            // plain ContentRestriction.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.ContentRestriction();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Keys must match the JSON field names exactly, including case; a field whose name is
            // not listed here goes into AdditionalData instead of a property.
            return new Dictionary<string, Action<IParseNode>> {
                {"ownerRestricted", n => { OwnerRestricted = n.GetBoolValue(); } },
                {"readOnly", n => { ReadOnly = n.GetBoolValue(); } },
                {"reason", n => { Reason = n.GetStringValue(); } },
                {"restrictingUser", n => { RestrictingUser = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.User>(global::Google.Apis.Kiota.Drive.Models.User.CreateFromDiscriminatorValue); } },
                {"restrictionTime", n => { RestrictionTime = n.GetDateTimeOffsetValue(); } },
                {"systemRestricted", n => { SystemRestricted = n.GetBoolValue(); } },
                {"type", n => { Type = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Field order here only sets the order in the output JSON. Unknown fields are written
            // last, so a key that is both a property and an AdditionalData entry would appear
            // twice.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteBoolValue("ownerRestricted", OwnerRestricted);
            writer.WriteBoolValue("readOnly", ReadOnly);
            writer.WriteStringValue("reason", Reason);
            // The nested user is written through its own Serialize, so any unknown fields it kept
            // are written out too.
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.User>("restrictingUser", RestrictingUser);
            writer.WriteDateTimeOffsetValue("restrictionTime", RestrictionTime);
            writer.WriteBoolValue("systemRestricted", SystemRestricted);
            writer.WriteStringValue("type", Type);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
