#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// The response of updating a contact group.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class ModifyContactGroupMembersResponse : IAdditionalDataHolder, IParsable {
    #pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The contact people resource names that cannot be removed from their last contact group.</summary>
        public List<string> CanNotRemoveLastContactGroupResourceNames { get; set; }
        /// <summary>The contact people resource names that were not found.</summary>
        public List<string> NotFoundResourceNames { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersResponse"/> and sets the default values.
        /// </summary>
        public ModifyContactGroupMembersResponse() {
            // Starting with an empty dictionary lets unknown response fields be kept instead of
            // dropped, and lets Serialize write them without a null check.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersResponse"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersResponse CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is only null-checked; with no subtypes there is no discriminator to read,
            // so a plain instance is always returned.
            if(parseNode == null) throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each entry assigns one list from the JSON array of the same name; a field missing
            // from the response leaves its list null, not empty.
            return new Dictionary<string, Action<IParseNode>> {
                {"canNotRemoveLastContactGroupResourceNames", n => { CanNotRemoveLastContactGroupResourceNames = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"notFoundResourceNames", n => { NotFoundResourceNames = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            if(writer == null) throw new global::System.ArgumentNullException(nameof(writer));
            // Both lists are written even when null, and the writer decides how a null collection
            // appears, so an unset list is not forced into an empty array here.
            writer.WriteCollectionOfPrimitiveValues<string>("canNotRemoveLastContactGroupResourceNames", CanNotRemoveLastContactGroupResourceNames);
            writer.WriteCollectionOfPrimitiveValues<string>("notFoundResourceNames", NotFoundResourceNames);
            // Writing AdditionalData last keeps fields received from the service but not modelled
            // in this class in the output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
