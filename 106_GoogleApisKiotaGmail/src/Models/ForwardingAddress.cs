using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions;
namespace Google.Apis.Kiota.Gmail.Models {
    /// <summary>
    /// Forwarding target together with its verification state; both are nullable, so a payload
    /// holding only the address leaves the state null.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ForwardingAddress : IAdditionalDataHolder, IParsable 
    {
#nullable enable
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable restore
        /// <summary>
        /// Gets or sets ForwardingEmail
        /// </summary>
        public string? ForwardingEmail { get; set; }
        /// <summary>
        /// Gets or sets VerificationStatus
        /// </summary>
        public ForwardingAddress_verificationStatus? VerificationStatus { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Models.ForwardingAddress"/> and sets the default values.
        /// </summary>
        public ForwardingAddress()
        {
            // Not null from the start, so unknown members can be gathered and written back
            // unchanged.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.ForwardingAddress"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Gmail.Models.ForwardingAddress CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Only guards against null; this model has no subtypes, so the node is not read.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Gmail.Models.ForwardingAddress();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                {"forwardingEmail", n => { ForwardingEmail = n.GetStringValue(); } },
                {"verificationStatus", n => { VerificationStatus = n.GetEnumValue<global::Google.Apis.Kiota.Gmail.Models.ForwardingAddress_verificationStatus>(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // Additional data follows the two declared members, so unknown fields are written back
            // after them.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("forwardingEmail", ForwardingEmail);
            writer.WriteEnumValue<global::Google.Apis.Kiota.Gmail.Models.ForwardingAddress_verificationStatus>("verificationStatus", VerificationStatus);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
