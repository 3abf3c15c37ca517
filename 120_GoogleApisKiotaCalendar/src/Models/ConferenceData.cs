using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Google.Apis.Kiota.Calendar.Models {
    // Holds either a finished conference (solution plus entry points) or a pending create request;
    // the class does not enforce which, the server does.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class ConferenceData : global::Microsoft.Kiota.Abstractions.Serialization.IAdditionalDataHolder, global::Microsoft.Kiota.Abstractions.Serialization.IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>
        /// Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.
        /// </summary>
        public IDictionary<string, object?> AdditionalData { get; set; }
        /// <summary>
        /// The ID of the conference.
        /// Can be used by developers to keep track of conferences, should not be displayed to users.
        /// The ID value is formed differently for each conference solution type:
        /// - `eventHangout`: ID is not set. (This conference type is deprecated.)
        /// - `eventNamedHangout`: ID is the name of the Hangout. (This conference type is deprecated.)
        /// - `hangoutsMeet`: ID is the 10-letter meeting code, for example `aaa-bbbb-ccc`.
        /// - `addOn`: ID is defined by the third-party provider.
        /// Optional.
        /// </summary>
        public string? ConferenceId { get; set; }
#nullable enable
        /// <summary>
        /// The conference solution, such as Hangouts or Google Meet.
        /// Unset for a conference with a failed create request.
        /// Either `conferenceSolution` and at least one `entryPoint`, or `createRequest` is required.
        /// </summary>
        public ConferenceSolution? ConferenceSolution { get; set; }
#nullable restore
#nullable enable
        /// <summary>
        /// A request to generate a new conference and attach it to the event. The data is generated asynchronously. To see whether the data is present, check the `status` field.
        /// Either `conferenceSolution` and at least one `entryPoint`, or `createRequest` is required.
        /// </summary>
        public CreateConferenceRequest? CreateRequest { get; set; }
#nullable restore
        /// <summary>
        /// Information about individual conference entry points, such as URLs or phone numbers.
        /// All of them must belong to the same conference.
        /// Either `conferenceSolution` and at least one `entryPoint`, or `createRequest` is required.
        /// </summary>
        public List<EntryPoint>? EntryPoints { get; set; }
        /// <summary>
        /// Additional notes (such as instructions from the domain administrator, legal notices) to display to the user. Can contain HTML. The maximum length is 2048 characters. Optional.
        /// </summary>
        public string? Notes { get; set; }
#nullable enable
        /// <summary>
        /// Additional properties related to a conference. An example would be a solution-specific setting for enabling video streaming.
        /// </summary>
        public ConferenceParameters? Parameters { get; set; }
#nullable restore
        /// <summary>
        /// The signature of the conference data.
        /// Generated on server side.
        /// Unset for a conference with a failed create request.
        /// Optional for a conference with a pending create request.
        /// </summary>
        public string? Signature { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceData"/> and sets the default values.
        /// </summary>
        public ConferenceData()
        {
            // Unknown properties from the server are kept here so an event read and written back
            // does not drop them.
            AdditionalData = new Dictionary<string, object?>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceData"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.ConferenceData CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
        {
            // Always returns the base type; the node is not read, only checked for null.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.ConferenceData();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
        {
            // Keys are the JSON property names and must match the names in Serialize exactly, or a
            // field read in is written under a different name or lost into AdditionalData.
            return new Dictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
            {
                {"conferenceId", n => { ConferenceId = n.GetStringValue(); } },
                {"conferenceSolution", n => { ConferenceSolution = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceSolution>(global::Google.Apis.Kiota.Calendar.Models.ConferenceSolution.CreateFromDiscriminatorValue); } },
                {"createRequest", n => { CreateRequest = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.CreateConferenceRequest>(global::Google.Apis.Kiota.Calendar.Models.CreateConferenceRequest.CreateFromDiscriminatorValue); } },
                {"entryPoints", n => { EntryPoints = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.EntryPoint>(global::Google.Apis.Kiota.Calendar.Models.EntryPoint.CreateFromDiscriminatorValue)?.AsList(); } },
                {"notes", n => { Notes = n.GetStringValue(); } },
                {"parameters", n => { Parameters = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceParameters>(global::Google.Apis.Kiota.Calendar.Models.ConferenceParameters.CreateFromDiscriminatorValue); } },
                {"signature", n => { Signature = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // A null writer fails fast here instead of on the first write call.
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteStringValue("conferenceId", ConferenceId);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceSolution>("conferenceSolution", ConferenceSolution);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.CreateConferenceRequest>("createRequest", CreateRequest);
            // Entry points are written in list order; null skips the property rather than writing
            // an empty array.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.EntryPoint>("entryPoints", EntryPoints);
            writer.WriteStringValue("notes", Notes);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceParameters>("parameters", Parameters);
            writer.WriteStringValue("signature", Signature);
            // Written last, after the typed fields, so unknown properties follow the known ones in
            // the output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
