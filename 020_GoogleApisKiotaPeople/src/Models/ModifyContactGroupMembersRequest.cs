#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// A request to add and/or remove memberships for a contact group.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class ModifyContactGroupMembersRequest : IAdditionalDataHolder, IParsable {
    #pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The resource names of the contacts to add in the form `people/{person_id}`.</summary>
        public List<string> ResourceNamesToAdd { get; set; }
        /// <summary>The resource names of the contacts to remove in the form `people/{person_id}`.</summary>
        public List<string> ResourceNamesToRemove { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersRequest"/> and sets the default values.
        /// </summary>
        public ModifyContactGroupMembersRequest() {
            // The dictionary starts empty rather than null so that deserialization can store
            // unknown JSON properties in it and Serialize can write them back without a null
            // check.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersRequest"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersRequest CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The parse node is not read here because this model has no subtypes; the check only
            // rejects a null argument early.
            if(parseNode == null) throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.ModifyContactGroupMembersRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Keys must match the JSON property names exactly; a property whose name is not listed
            // here ends up in AdditionalData instead of a typed field.
            return new Dictionary<string, Action<IParseNode>> {
                {"resourceNamesToAdd", n => { ResourceNamesToAdd = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"resourceNamesToRemove", n => { ResourceNamesToRemove = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer is rejected before anything is written, so no partial output is
            // produced.
            if(writer == null) throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfPrimitiveValues<string>("resourceNamesToAdd", ResourceNamesToAdd);
            writer.WriteCollectionOfPrimitiveValues<string>("resourceNamesToRemove", ResourceNamesToRemove);
            // Unknown properties are written last, after the typed fields, so that data read from
            // the service but not modelled here survives a round trip.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
