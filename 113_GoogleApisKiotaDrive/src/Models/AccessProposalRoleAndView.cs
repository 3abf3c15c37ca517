namespace Google.Apis.Kiota.Drive.Models {
    using System;
    using System.Collections.Generic;
    using Microsoft.Kiota.Abstractions.Serialization;
    
    #pragma warning disable CS0618
    /// <summary>
    /// The AccessProposalRoleAndView type
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AccessProposalRoleAndView : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The role property</summary>
        public string Role { get; set; }
        /// <summary>The view property</summary>
        public string View { get; set; }
        /// <summary>
        /// Instantiates a new accessProposalRoleAndView and sets the default values.
        /// </summary>
        public AccessProposalRoleAndView() {
            // Created empty so members not named in the deserializer map are kept for a later
            // write.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="AccessProposalRoleAndView"/></returns>
        public static AccessProposalRoleAndView CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Throws on a null node; the node is not read, so every element of a collection
            // becomes this same type.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AccessProposalRoleAndView();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A <see cref="IDictionary{string, Action{IParseNode}}"/></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Role and View are free strings; nothing here limits them to a fixed set, so
            // unexpected values pass through unchecked.
            return new Dictionary<string, Action<IParseNode>> {
                { "role", n => { Role = n.GetStringValue(); } },
                { "view", n => { View = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Named members first, then any extras; an extra with one of these names would be
            // written twice.
            writer.WriteStringValue("role", Role);
            writer.WriteStringValue("view", View);
            // Writes back members that the map above did not recognise.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
