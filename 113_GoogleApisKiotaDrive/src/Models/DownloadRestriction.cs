#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// Holds the two download restriction flags. A null flag means the field was absent, which is
    /// not the same as false.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class DownloadRestriction : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Whether download and copy is restricted for readers.</summary>
        public bool? RestrictedForReaders { get; set; }
        /// <summary>Whether download and copy is restricted for writers.</summary>
        public bool? RestrictedForWriters { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.DownloadRestriction"/> and sets the default values.
        /// </summary>
        public DownloadRestriction() {
            // Starts empty, so AdditionalData is never null on a new instance unless a caller
            // replaces it.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.DownloadRestriction"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.DownloadRestriction CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Always returns a new DownloadRestriction; the parse node is only checked for null.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.DownloadRestriction();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // A JSON key not listed here, such as a differently cased name, is kept in
            // AdditionalData instead.
            return new Dictionary<string, Action<IParseNode>> {
                {"restrictedForReaders", n => { RestrictedForReaders = n.GetBoolValue(); } },
                {"restrictedForWriters", n => { RestrictedForWriters = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Unknown fields are written after the declared ones, so a kept key that matches a
            // declared name would be written twice.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteBoolValue("restrictedForReaders", RestrictedForReaders);
            writer.WriteBoolValue("restrictedForWriters", RestrictedForWriters);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
