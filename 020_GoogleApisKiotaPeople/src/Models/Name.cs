#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// A person&apos;s name. If the name is a mononym, the family name is empty.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class Name : IAdditionalDataHolder, IParsable {
    #pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The display name formatted according to the locale specified by the inbound request&apos;s preferred language or requesting application. If none is set, it is auto-computed from the name components.</summary>
        public string DisplayName { get; private set; }
        /// <summary>The display name with the last name first formatted according to the locale specified by the inbound request&apos;s preferred language or requesting application. If none is set, it is auto-computed from the name components.</summary>
        public string DisplayNameLastFirst { get; private set; }
        /// <summary>The family name.</summary>
        public string FamilyName { get; set; }
        /// <summary>The given name.</summary>
        public string GivenName { get; set; }
        /// <summary>The honorific prefixes, such as `Mr` or `Dr`.</summary>
        public string HonorificPrefix { get; set; }
        /// <summary>The honorific suffixes, such as `Jr`.</summary>
        public string HonorificSuffix { get; set; }
        /// <summary>
        /// Metadata about a field.
        /// </summary>
        public Google.Apis.Kiota.People.Models.FieldMetadata Metadata { get; set; }
        /// <summary>The middle name(s).</summary>
        public string MiddleName { get; set; }
        /// <summary>The family name spelled as it sounds.</summary>
        public string PhoneticFamilyName { get; set; }
        /// <summary>The full name spelled as it sounds.</summary>
        public string PhoneticFullName { get; set; }
        /// <summary>The given name spelled as it sounds.</summary>
        public string PhoneticGivenName { get; set; }
        /// <summary>The honorific prefixes spelled as they sound.</summary>
        public string PhoneticHonorificPrefix { get; set; }
        /// <summary>The honorific suffixes spelled as they sound.</summary>
        public string PhoneticHonorificSuffix { get; set; }
        /// <summary>The middle name(s) spelled as they sound.</summary>
        public string PhoneticMiddleName { get; set; }
        /// <summary>The free form name value.</summary>
        public string UnstructuredName { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.Name"/> and sets the default values.
        /// </summary>
        public Name() {
            // AdditionalData is created here so that name fields the model does not declare are
            // kept through a read and write cycle.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Name"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.Name CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Only a null node is rejected; Name has no subtypes, so the node's content is not
            // inspected.
            if(parseNode == null) throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.Name();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // DisplayName and DisplayNameLastFirst are filled only from here, since their setters
            // are private; calling code cannot set them.
            return new Dictionary<string, Action<IParseNode>> {
                {"displayName", n => { DisplayName = n.GetStringValue(); } },
                {"displayNameLastFirst", n => { DisplayNameLastFirst = n.GetStringValue(); } },
                {"familyName", n => { FamilyName = n.GetStringValue(); } },
                {"givenName", n => { GivenName = n.GetStringValue(); } },
                {"honorificPrefix", n => { HonorificPrefix = n.GetStringValue(); } },
                {"honorificSuffix", n => { HonorificSuffix = n.GetStringValue(); } },
                {"metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>(global::Google.Apis.Kiota.People.Models.FieldMetadata.CreateFromDiscriminatorValue); } },
                {"middleName", n => { MiddleName = n.GetStringValue(); } },
                {"phoneticFamilyName", n => { PhoneticFamilyName = n.GetStringValue(); } },
                {"phoneticFullName", n => { PhoneticFullName = n.GetStringValue(); } },
                {"phoneticGivenName", n => { PhoneticGivenName = n.GetStringValue(); } },
                {"phoneticHonorificPrefix", n => { PhoneticHonorificPrefix = n.GetStringValue(); } },
                {"phoneticHonorificSuffix", n => { PhoneticHonorificSuffix = n.GetStringValue(); } },
                {"phoneticMiddleName", n => { PhoneticMiddleName = n.GetStringValue(); } },
                {"unstructuredName", n => { UnstructuredName = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // DisplayName and DisplayNameLastFirst are deliberately not written below: they are
            // read-only values that come from the service, so a Name read and then sent back omits
            // them.
            if(writer == null) throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteStringValue("familyName", FamilyName);
            writer.WriteStringValue("givenName", GivenName);
            writer.WriteStringValue("honorificPrefix", HonorificPrefix);
            writer.WriteStringValue("honorificSuffix", HonorificSuffix);
            // A null Metadata is passed through to the writer, which handles the absent nested
            // object.
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("middleName", MiddleName);
            writer.WriteStringValue("phoneticFamilyName", PhoneticFamilyName);
            writer.WriteStringValue("phoneticFullName", PhoneticFullName);
            writer.WriteStringValue("phoneticGivenName", PhoneticGivenName);
            writer.WriteStringValue("phoneticHonorificPrefix", PhoneticHonorificPrefix);
            writer.WriteStringValue("phoneticHonorificSuffix", PhoneticHonorificSuffix);
            writer.WriteStringValue("phoneticMiddleName", PhoneticMiddleName);
            writer.WriteStringValue("unstructuredName", UnstructuredName);
            // Fields not modelled here are written after the typed ones so they are not lost when
            // a Name is sent back.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
