using RenriVel.Licensing.Client.Generated.FentaTix.Api;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Serialization.Json;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.FentaTix {
    /// <summary>
    /// The main entry point of the SDK, exposes the configuration and the fluent API.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class GeneratedClient : BaseRequestBuilder {
        /// <summary>The api property</summary>
        public global::RenriVel.Licensing.Client.Generated.FentaTix.Api.ApiRequestBuilder Api { get =>
            new global::RenriVel.Licensing.Client.Generated.FentaTix.Api.ApiRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new GeneratedClient and sets the default values.
        /// </summary>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GeneratedClient(IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}", new Dictionary<string, object>()) {
        // This writes to the same process-wide registry as the other clients, so it does no harm
        // to build more than one of them. Without it, request bodies could not be written as JSON.
        ApiClientBuilder.RegisterDefaultSerializer<JsonSerializationWriterFactory>();
        // Responses, including error bodies mapped to exceptions, are read through this JSON
        // factory.
        ApiClientBuilder.RegisterDefaultDeserializer<JsonParseNodeFactory>();
        }
    }
}
