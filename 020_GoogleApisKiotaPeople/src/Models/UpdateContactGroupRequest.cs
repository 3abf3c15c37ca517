using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// Request body for updating a contact group: the group plus the read and update field masks.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class UpdateContactGroupRequest : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The contactGroup property</summary>
        public global::Google.Apis.Kiota.People.Models.ContactGroup? ContactGroup { get; set; }
        /// <summary>The `contact_groups.get` field mask to use when the contact groups resource is returned as part of a Contact Group mutate method response. Valid values are: * clientData * groupType * memberCount * metadata * name</summary>
        public string? ReadGroupFields { get; set; }
        /// <summary>The `contact_groups.update` update mask to use when updating the contact groups resource. This field is required for the Contact Group update method. Valid values are: * clientData * groupType * memberCount * metadata * name</summary>
        public string? UpdateGroupFields { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.UpdateContactGroupRequest"/> and sets the default values.
        /// </summary>
        public UpdateContactGroupRequest() {
            // Starts empty so unknown JSON members can be kept and written back.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.UpdateContactGroupRequest"/></returns>
        public static global::Google.Apis.Kiota.People.Models.UpdateContactGroupRequest CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Rejects a null node; this model has no subtypes to pick between.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.UpdateContactGroupRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Both masks are plain strings, so their listed field names are not checked here.
            return new Dictionary<string, Action<IParseNode>> {
                {"contactGroup", n => { ContactGroup = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.ContactGroup>(global::Google.Apis.Kiota.People.Models.ContactGroup.CreateFromDiscriminatorValue); } },
                {"readGroupFields", n => { ReadGroupFields = n.GetStringValue(); } },
                {"updateGroupFields", n => { UpdateGroupFields = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer throws before any field is written.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.ContactGroup>("contactGroup", ContactGroup);
            writer.WriteStringValue("readGroupFields", ReadGroupFields);
            // A null updateGroupFields is passed to the writer like any other null field; nothing
            // here enforces that it is required.
            writer.WriteStringValue("updateGroupFields", UpdateGroupFields);
            // Extra members are written after the named fields so they survive a round trip.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
