namespace Google.Apis.Kiota.Drive.Models {
    using System;
    using System.Collections.Generic;
    using Microsoft.Kiota.Abstractions.Extensions;
    using Microsoft.Kiota.Abstractions.Serialization;
    
    #pragma warning disable CS0618
    /// <summary>
    /// The AccessProposal type
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AccessProposal : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The createTime property</summary>
        public string CreateTime { get; set; }
        /// <summary>The fileId property</summary>
        public string FileId { get; set; }
        /// <summary>The proposalId property</summary>
        public string ProposalId { get; set; }
        /// <summary>The recipientEmailAddress property</summary>
        public string RecipientEmailAddress { get; set; }
        /// <summary>The requesterEmailAddress property</summary>
        public string RequesterEmailAddress { get; set; }
        /// <summary>The requestMessage property</summary>
        public string RequestMessage { get; set; }
        /// <summary>The rolesAndViews property</summary>
        public List<AccessProposalRoleAndView> RolesAndViews { get; set; }
        /// <summary>
        /// Instantiates a new accessProposal and sets the default values.
        /// </summary>
        public AccessProposal() {
            // Created empty so unrecognised members are kept across a parse and write;
            // RolesAndViews stays null until the JSON supplies it.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="AccessProposal"/></returns>
        public static AccessProposal CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Throws on a null node; the node is not otherwise read.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AccessProposal();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A <see cref="IDictionary{string, Action{IParseNode}}"/></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // CreateTime is kept as the raw string, not parsed into a date. Keys must match the
            // JSON names exactly, or the value falls into AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
                { "createTime", n => { CreateTime = n.GetStringValue(); } },
                { "fileId", n => { FileId = n.GetStringValue(); } },
                { "proposalId", n => { ProposalId = n.GetStringValue(); } },
                { "recipientEmailAddress", n => { RecipientEmailAddress = n.GetStringValue(); } },
                { "requestMessage", n => { RequestMessage = n.GetStringValue(); } },
                { "requesterEmailAddress", n => { RequesterEmailAddress = n.GetStringValue(); } },
                { "rolesAndViews", n => { RolesAndViews = n.GetCollectionOfObjectValues<AccessProposalRoleAndView>(AccessProposalRoleAndView.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The write order here differs from the reader map above; the reader matches by name,
            // so order does not affect a round trip.
            writer.WriteStringValue("createTime", CreateTime);
            writer.WriteStringValue("fileId", FileId);
            writer.WriteStringValue("proposalId", ProposalId);
            writer.WriteStringValue("recipientEmailAddress", RecipientEmailAddress);
            writer.WriteStringValue("requesterEmailAddress", RequesterEmailAddress);
            writer.WriteStringValue("requestMessage", RequestMessage);
            // Each element writes itself through its own Serialize, so unknown members inside the
            // roles survive as well.
            writer.WriteCollectionOfObjectValues<AccessProposalRoleAndView>("rolesAndViews", RolesAndViews);
            // Written last; a key that repeats a named member appears twice in the output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
