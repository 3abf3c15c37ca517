using RenriVel.Licensing.Client.Generated.SmarterMail.Api;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Serialization.Json;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.SmarterMail {
    /// <summary>
    /// The main entry point of the SDK, exposes the configuration and the fluent API.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class GeneratedClient : BaseRequestBuilder {
        /// <summary>The api property</summary>
        public global::RenriVel.Licensing.Client.Generated.SmarterMail.Api.ApiRequestBuilder Api { get =>
            new global::RenriVel.Licensing.Client.Generated.SmarterMail.Api.ApiRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new GeneratedClient and sets the default values.
        /// </summary>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GeneratedClient(IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}", new Dictionary<string, object>()) {
        // This shares the process-wide default registry with the other clients. It is needed so
        // that JSON request bodies can be written.
        ApiClientBuilder.RegisterDefaultSerializer<JsonSerializationWriterFactory>();
        // Without this registration, JSON responses and mapped error bodies cannot be parsed.
        ApiClientBuilder.RegisterDefaultDeserializer<JsonParseNodeFactory>();
        }
    }
}
