namespace Google.Apis.Kiota.Drive.Models
{
    using global::Microsoft.Kiota.Abstractions.Extensions;
    using global::Microsoft.Kiota.Abstractions.Serialization;
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// This resource represents a long-running operation that is the result of a network API call.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Operation : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>If the value is `false`, it means the operation is still in progress. If `true`, the operation is completed, and either `error` or `response` is available.</summary>
        public bool? Done { get; set; }
        /// <summary>The `Status` type defines a logical error model that is suitable for different programming environments, including REST APIs and RPC APIs. It is used by [gRPC](https://github.com/grpc). Each `Status` message contains three pieces of data: error code, error message, and error details. You can find out more about this error model and how to work with it in the [API Design Guide](https://cloud.google.com/apis/design/errors).</summary>
        public global::Google.Apis.Kiota.Drive.Models.Status Error { get; set; }
        /// <summary>Service-specific metadata associated with the operation. It typically contains progress information and common metadata such as create time. Some services might not provide such metadata. Any method that returns a long-running operation should document the metadata type, if any.</summary>
        public global::Google.Apis.Kiota.Drive.Models.Operation_metadata Metadata { get; set; }
        /// <summary>The server-assigned name, which is only unique within the same service that originally returns it. If you use the default HTTP mapping, the `name` should be a resource name ending with `operations/{unique_id}`.</summary>
        public string Name { get; set; }
        /// <summary>The normal response of the operation in case of success. If the original method returns no data on success, such as `Delete`, the response is `google.protobuf.Empty`. If the original method is standard `Get`/`Create`/`Update`, the response should be the resource. For other methods, the response should have the type `XxxResponse`, where `Xxx` is the original method name. For example, if the original method name is `TakeSnapshot()`, the inferred response type is `TakeSnapshotResponse`.</summary>
        public global::Google.Apis.Kiota.Drive.Models.Operation_response Response { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Operation"/> and sets the default values.
        /// </summary>
        public Operation()
        {
            // Starts empty so fields not modelled here, such as additional status details, survive
            // parsing.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        public static global::Google.Apis.Kiota.Drive.Models.Operation CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is only checked for null; every payload becomes a plain Operation.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Operation();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Done is nullable: an absent "done" leaves it null, which callers should treat like
            // false, still in progress, not as completed.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "done", n => { Done = n.GetBoolValue(); } },
                { "error", n => { Error = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.Status>(global::Google.Apis.Kiota.Drive.Models.Status.CreateFromDiscriminatorValue); } },
                { "metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.Operation_metadata>(global::Google.Apis.Kiota.Drive.Models.Operation_metadata.CreateFromDiscriminatorValue); } },
                { "name", n => { Name = n.GetStringValue(); } },
                { "response", n => { Response = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.Operation_response>(global::Google.Apis.Kiota.Drive.Models.Operation_response.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // A null writer is refused before the first field is written.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // A null Done, Error, Metadata or Response is left out of the output instead of being
            // written as JSON null.
            writer.WriteBoolValue("done", Done);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.Status>("error", Error);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.Operation_metadata>("metadata", Metadata);
            writer.WriteStringValue("name", Name);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.Operation_response>("response", Response);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
