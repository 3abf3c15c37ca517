// Entry point of the sync service's client (RenriVel.Sync.Client.Generated), whose generated code is not in the
// first commit: written as the Kiota generator writes it, for the endpoints the sync code calls.
#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Serialization.Json;
using System.CodeDom.Compiler;
using System.Collections.Generic;
namespace RenriVel.Sync.Client.Generated
{
    /// <summary>The main entry point of the SDK, exposes the configuration and the fluent API.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class GeneratedClient : BaseRequestBuilder
    {
        /// <summary>The authentication property</summary>
        public global::RenriVel.Sync.Client.Generated.Authentication.AuthenticationRequestBuilder Authentication
        {
            get => new global::RenriVel.Sync.Client.Generated.Authentication.AuthenticationRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The sync property</summary>
        public global::RenriVel.Sync.Client.Generated.Sync.SyncRequestBuilder Sync
        {
            get => new global::RenriVel.Sync.Client.Generated.Sync.SyncRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The user property</summary>
        public global::RenriVel.Sync.Client.Generated.User.UserRequestBuilder User
        {
            get => new global::RenriVel.Sync.Client.Generated.User.UserRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Sync.Client.Generated.GeneratedClient"/>; the base URL is the
        /// request adapter's (the HttpClient's BaseAddress when the adapter has none).
        /// </summary>
        public GeneratedClient(IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}", new Dictionary<string, object>())
        {
            ApiClientBuilder.RegisterDefaultSerializer<JsonSerializationWriterFactory>();
            ApiClientBuilder.RegisterDefaultDeserializer<JsonParseNodeFactory>();
            PathParameters.TryAdd("baseurl", RequestAdapter.BaseUrl);
        }
    }
}
#pragma warning restore CS0618
