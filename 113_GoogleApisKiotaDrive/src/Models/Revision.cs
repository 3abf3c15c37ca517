using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System;
namespace Google.Apis.Kiota.Drive.Models {
    // Model of one revision of a file. Each JSON field maps to a nullable property, and a field
    // absent from the payload leaves its property null, or at its constructor default for Kind.
    // Fields the model does not name are kept in AdditionalData so a read-then-write round trip
    // does not drop them.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class Revision : IAdditionalDataHolder, IParsable {
#pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Links for exporting Google Docs to specific formats.</summary>
        public Revision_exportLinks? ExportLinks { get; set; }
        /// <summary>The ID of the revision.</summary>
        public string? Id { get; set; }
        /// <summary>Whether to keep this revision forever, even if it is no longer the head revision. If not set, the revision will be automatically purged 30 days after newer content is uploaded. This can be set on a maximum of 200 revisions for a file.&lt;br/&gt;This field is only applicable to files with binary content in Google Drive.</summary>
        public bool? KeepForever { get; set; }
        /// <summary>The kind of resource this is. Value: the fixed string "drive#revision".</summary>
        public string? Kind { get; set; }
        /// <summary>The last user to modify this revision.</summary>
        public User? LastModifyingUser { get; set; }
        /// <summary>The MD5 checksum of the revision's content. This is only applicable to files with binary content in Google Drive.</summary>
        public string? Md5Checksum { get; set; }
        /// <summary>The MIME type of the revision.</summary>
        public string? MimeType { get; set; }
        /// <summary>The last time the revision was modified (RFC 3339 date-time).</summary>
        public DateTimeOffset? ModifiedTime { get; set; }
        /// <summary>The original filename used to create this revision. This is only applicable to files with binary content in Google Drive.</summary>
        public string? OriginalFilename { get; set; }
        /// <summary>Whether subsequent revisions will be automatically republished. This is only applicable to Google Docs.</summary>
        public bool? PublishAuto { get; set; }
        /// <summary>Whether this revision is published. This is only applicable to Google Docs.</summary>
        public bool? Published { get; set; }
        /// <summary>A link to the published revision. This is only applicable to Google Docs.</summary>
        public string? PublishedLink { get; set; }
        /// <summary>Whether this revision is published outside the domain. This is only applicable to Google Docs.</summary>
        public bool? PublishedOutsideDomain { get; set; }
        /// <summary>The size of the revision's content in bytes. This is only applicable to files with binary content in Google Drive.</summary>
        public string? Size { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Revision"/> and sets the default values.
        /// </summary>
        public Revision() {
            // Starts empty rather than null so the serializer can always pass this dictionary to
            // WriteAdditionalData without a null check.
            AdditionalData = new Dictionary<string, object>();
            // Preset so a newly built revision serializes with its resource kind. A payload that
            // carries "kind" overwrites this value, and one that omits it keeps the default.
            Kind = "drive#revision";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Revision"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.Revision CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is only checked, never read, because this model has no subtypes to choose
            // between. Every call yields a plain Revision.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Revision();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Keys must match the JSON field names exactly, including case. A key missing here
            // sends that field into AdditionalData instead of its property.
            return new Dictionary<string, Action<IParseNode>> {
                {"exportLinks", n => { ExportLinks = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.Revision_exportLinks>(global::Google.Apis.Kiota.Drive.Models.Revision_exportLinks.CreateFromDiscriminatorValue); } },
                {"id", n => { Id = n.GetStringValue(); } },
                {"keepForever", n => { KeepForever = n.GetBoolValue(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"lastModifyingUser", n => { LastModifyingUser = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.User>(global::Google.Apis.Kiota.Drive.Models.User.CreateFromDiscriminatorValue); } },
                {"md5Checksum", n => { Md5Checksum = n.GetStringValue(); } },
                {"mimeType", n => { MimeType = n.GetStringValue(); } },
                {"modifiedTime", n => { ModifiedTime = n.GetDateTimeOffsetValue(); } },
                {"originalFilename", n => { OriginalFilename = n.GetStringValue(); } },
                {"publishAuto", n => { PublishAuto = n.GetBoolValue(); } },
                {"published", n => { Published = n.GetBoolValue(); } },
                {"publishedLink", n => { PublishedLink = n.GetStringValue(); } },
                {"publishedOutsideDomain", n => { PublishedOutsideDomain = n.GetBoolValue(); } },
                {"size", n => { Size = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            if (writer == null) {
                throw new ArgumentNullException(nameof(writer));
            }
            // A null property is passed straight to the writer. Whether it emits nothing or an
            // explicit null is up to the writer implementation.
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.Revision_exportLinks>("exportLinks", ExportLinks);
            writer.WriteStringValue("id", Id);
            writer.WriteBoolValue("keepForever", KeepForever);
            writer.WriteStringValue("kind", Kind);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.User>("lastModifyingUser", LastModifyingUser);
            writer.WriteStringValue("md5Checksum", Md5Checksum);
            writer.WriteStringValue("mimeType", MimeType);
            writer.WriteDateTimeOffsetValue("modifiedTime", ModifiedTime);
            writer.WriteStringValue("originalFilename", OriginalFilename);
            writer.WriteBoolValue("publishAuto", PublishAuto);
            writer.WriteBoolValue("published", Published);
            writer.WriteStringValue("publishedLink", PublishedLink);
            writer.WriteBoolValue("publishedOutsideDomain", PublishedOutsideDomain);
            // Size is carried as a string, not a number, so a byte count beyond the range of a
            // JSON number round-trips without loss.
            writer.WriteStringValue("size", Size);
            // Written last, after the named fields. A key in AdditionalData that duplicates a
            // named field would be written twice.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
