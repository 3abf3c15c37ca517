// Request builder of the sync service's client (RenriVel.Sync.Client.Generated), whose generated code is not in
// the first commit: written as the Kiota generator writes it, for the endpoints the sync code calls.
#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Sync.Client.Generated.Authentication
{
    /// <summary>Builds and executes requests for operations under /authentication</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class AuthenticationRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The authenticate property</summary>
        public global::RenriVel.Sync.Client.Generated.Authentication.Authenticate.AuthenticateRequestBuilder Authenticate
        {
            get => new global::RenriVel.Sync.Client.Generated.Authentication.Authenticate.AuthenticateRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The register property</summary>
        public global::RenriVel.Sync.Client.Generated.Authentication.Register.RegisterRequestBuilder Register
        {
            get => new global::RenriVel.Sync.Client.Generated.Authentication.Register.RegisterRequestBuilder(PathParameters, RequestAdapter);
        }
        public AuthenticationRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/authentication", pathParameters)
        {
        }
        public AuthenticationRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/authentication", rawUrl)
        {
        }
    }
}
#pragma warning restore CS0618
