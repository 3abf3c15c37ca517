using RenriVel.Licensing.Client.Generated.Api;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Serialization.Json;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated {
    /// <summary>
    /// The main entry point of the SDK, exposes the configuration and the fluent API.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class GeneratedClient : BaseRequestBuilder {
        /// <summary>The api property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.ApiRequestBuilder Api { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.ApiRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new GeneratedClient and sets the default values.
        /// </summary>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GeneratedClient(IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}", new Dictionary<string, object>()) {
        // Registering the JSON writer factory lets request bodies be serialized as JSON. It writes
        // to a process-wide default registry, so every client built in the process shares it.
        ApiClientBuilder.RegisterDefaultSerializer<JsonSerializationWriterFactory>();
        // The JSON parse node factory must also be registered, or responses that come back as JSON
        // cannot be turned into models.
        ApiClientBuilder.RegisterDefaultDeserializer<JsonParseNodeFactory>();
        }
    }
}
