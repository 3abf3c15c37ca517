namespace Google.Apis.Kiota.Drive.Models
{
    using global::Microsoft.Kiota.Abstractions.Extensions;
    using global::Microsoft.Kiota.Abstractions.Serialization;
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// Response to a ListLabelsRequest.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class LabelList : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>This is always drive#labelList.</summary>
        public string Kind { get; set; }
        /// <summary>The list of labels.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.Label> Labels { get; set; }
        /// <summary>The page token for the next page of labels. This field will be absent if there are no more labels to return.</summary>
        public string NextPageToken { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.LabelList"/> and sets the default values.
        /// </summary>
        public LabelList()
        {
            // Starts empty so unrecognised properties from a response are kept and can be written
            // back unchanged.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        public static global::Google.Apis.Kiota.Drive.Models.LabelList CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // No discriminator is read; the node is only checked for null before a plain instance
            // is returned.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.LabelList();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // When "labels" is missing, Labels stays null rather than becoming an empty list, so
            // callers must check both null and empty.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "labels", n => { Labels = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Label>(global::Google.Apis.Kiota.Drive.Models.Label.CreateFromDiscriminatorValue)?.AsList(); } },
                { "nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // A null writer is refused before anything is written, so no partial output is
            // produced.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("kind", Kind);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Label>("labels", Labels);
            // A null NextPageToken is omitted from the output, which is how the last page is
            // represented.
            writer.WriteStringValue("nextPageToken", NextPageToken);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
