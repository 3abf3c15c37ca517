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
    /// Response for ListAccessProposals.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ListAccessProposalsResponse : IAdditionalDataHolder, IParsable 
    {
        /// <summary>List of proposals.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.AccessProposal> AccessProposals { get; set; }
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Token to retrieve the next page of results, or empty if there are no more results available for listing.</summary>
        public string NextPageToken { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.ListAccessProposalsResponse"/> and sets the default values.
        /// </summary>
        public ListAccessProposalsResponse()
        {
            // Starts empty so unknown response fields are preserved rather than dropped.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        public static global::Google.Apis.Kiota.Drive.Models.ListAccessProposalsResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // No subtype selection happens; the node must only be non-null.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.ListAccessProposalsResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Each proposal is created through AccessProposal.CreateFromDiscriminatorValue; a
            // missing "accessProposals" leaves the list null.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "accessProposals", n => { AccessProposals = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.AccessProposal>(global::Google.Apis.Kiota.Drive.Models.AccessProposal.CreateFromDiscriminatorValue)?.AsList(); } },
                { "nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // A null writer fails here before any field is emitted.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.AccessProposal>("accessProposals", AccessProposals);
            // Both a null and an empty token may signal the last page, so callers paging through
            // results should test for either.
            writer.WriteStringValue("nextPageToken", NextPageToken);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
