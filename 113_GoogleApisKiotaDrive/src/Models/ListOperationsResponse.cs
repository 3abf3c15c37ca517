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
    /// The response message for Operations.ListOperations.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ListOperationsResponse : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The standard List next-page token.</summary>
        public string NextPageToken { get; set; }
        /// <summary>A list of operations that matches the specified filter in the request.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.Operation> Operations { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.ListOperationsResponse"/> and sets the default values.
        /// </summary>
        public ListOperationsResponse()
        {
            // Starts empty so properties outside this model are kept for round trips.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        public static global::Google.Apis.Kiota.Drive.Models.ListOperationsResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is checked for null but otherwise ignored.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.ListOperationsResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // A missing "operations" property leaves Operations null, not empty.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
                { "operations", n => { Operations = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Operation>(global::Google.Apis.Kiota.Drive.Models.Operation.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // Rejects a null writer before writing anything.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("nextPageToken", NextPageToken);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Operation>("operations", Operations);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
