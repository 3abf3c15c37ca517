using RenriVel.Licensing.Client.Generated.FentaTix.Api.FentaTix;
using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.FentaTix.Api {
    /// <summary>
    /// Builds and executes requests for operations under \api
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ApiRequestBuilder : BaseRequestBuilder {
        /// <summary>The FentaTix property</summary>
        public global::RenriVel.Licensing.Client.Generated.FentaTix.Api.FentaTix.FentaTixRequestBuilder FentaTix { get =>
            new global::RenriVel.Licensing.Client.Generated.FentaTix.Api.FentaTix.FentaTixRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new Api and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ApiRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new Api and sets the default values.
        /// </summary>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public ApiRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api", rawUrl) {
        }
    }
}
