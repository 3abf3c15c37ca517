using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models
{
    /// <summary>
    /// Model for a single-person lookup result. Every property has a public setter, and all of them
    /// are written back.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class PersonResponse : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Properties not listed in GetFieldDeserializers end up here and are written back at the
        /// end of Serialize.
        /// </summary>
        public IDictionary<string, object> AdditionalData
        {
            get;set;
        }
        /// <summary>
        /// **DEPRECATED** (Please use status instead) The HTTP status code for the person.
        /// </summary>
        [Obsolete("")]
        public int? HttpStatusCode
        {
            // Obsolete, but it is still read and written, so a round trip keeps it.
            get;set;
        }
#nullable enable
        /// <summary>
        /// The person.
        /// </summary>
        public global::Google.Apis.Kiota.People.Models.Person? Person
        {
            get;set;
        }
#nullable restore
        /// <summary>
        /// The requested resource name.
        /// </summary>
        public string? RequestedResourceName
        {
            get;set;
        }
#nullable enable
        /// <summary>
        /// The status of the person. Present only if the individual person request could not be completed.
        /// </summary>
        public global::Google.Apis.Kiota.People.Models.Status? Status
        {
            // Per the summary, this is set only when this person's part of the request failed. A
            // null value means there is no error to report here.
            get;set;
        }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.PersonResponse"/> and sets the default values.
        /// </summary>
        public PersonResponse()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.PersonResponse"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.PersonResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is not inspected; a new PersonResponse is always returned. The check only
            // rejects a null node.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.PersonResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Nested Person and Status objects are built through their own factories. A JSON null
            // for either of them leaves the property null.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"httpStatusCode", n => { HttpStatusCode = n.GetIntValue(); } },
                {"person", n => { Person = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.Person>(global::Google.Apis.Kiota.People.Models.Person.CreateFromDiscriminatorValue); } },
                {"requestedResourceName", n => { RequestedResourceName = n.GetStringValue(); } },
                {"status", n => { Status = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.Status>(global::Google.Apis.Kiota.People.Models.Status.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Null properties are passed straight to the writer; what it does with a null value is
            // up to the writer.
            writer.WriteIntValue("httpStatusCode", HttpStatusCode);
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.Person>("person", Person);
            writer.WriteStringValue("requestedResourceName", RequestedResourceName);
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.Status>("status", Status);
            // Additional data goes last, so unknown properties follow the typed ones in the
            // output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
