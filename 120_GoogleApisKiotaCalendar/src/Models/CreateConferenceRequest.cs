using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Calendar.Models {
    // Sent to ask the server to create a conference; Status is filled in by the server later.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class CreateConferenceRequest : global::Microsoft.Kiota.Abstractions.Serialization.IAdditionalDataHolder, global::Microsoft.Kiota.Abstractions.Serialization.IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>
        /// Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.
        /// </summary>
        public IDictionary<string, object?> AdditionalData { get; set; }
#nullable enable
        /// <summary>
        /// The conference solution, such as Hangouts or Google Meet.
        /// </summary>
        public ConferenceSolutionKey? ConferenceSolutionKey { get; set; }
#nullable restore
        /// <summary>
        /// The client-generated unique ID for this request.
        /// Clients should regenerate this ID for every new request. If an ID provided is the same as for the previous request, the request is ignored.
        /// </summary>
        public string? RequestId { get; set; }
#nullable enable
        /// <summary>
        /// The status of the conference create request.
        /// </summary>
        public ConferenceRequestStatus? Status { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.CreateConferenceRequest"/> and sets the default values.
        /// </summary>
        public CreateConferenceRequest()
        {
            // Initialised so unknown request properties are not lost.
            AdditionalData = new Dictionary<string, object?>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.CreateConferenceRequest"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.CreateConferenceRequest CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
        {
            // The node is only null-checked; no subtypes exist.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.CreateConferenceRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
        {
            // Two nested objects and one string are mapped; key names must match those used in
            // Serialize.
            return new Dictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
            {
                {"conferenceSolutionKey", n => { ConferenceSolutionKey = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceSolutionKey>(global::Google.Apis.Kiota.Calendar.Models.ConferenceSolutionKey.CreateFromDiscriminatorValue); } },
                {"requestId", n => { RequestId = n.GetStringValue(); } },
                {"status", n => { Status = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceRequestStatus>(global::Google.Apis.Kiota.Calendar.Models.ConferenceRequestStatus.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // Fails fast on a null writer.
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceSolutionKey>("conferenceSolutionKey", ConferenceSolutionKey);
            // Reusing the previous RequestId makes the server ignore the request, so set a new one
            // for each creation.
            writer.WriteStringValue("requestId", RequestId);
            // Status is written back too if set, although the server owns its value.
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceRequestStatus>("status", Status);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
