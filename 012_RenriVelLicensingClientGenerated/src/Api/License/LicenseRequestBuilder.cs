using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.CodeDom.Compiler;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.Api.License {
    /// <summary>
    /// Builds and executes requests for operations under \Api\License
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class LicenseRequestBuilder : BaseRequestBuilder {
        /// <summary>The activate property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.License.Activate.ActivateRequestBuilder Activate { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.License.Activate.ActivateRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new LicenseRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public LicenseRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/License", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new LicenseRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public LicenseRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/License", rawUrl) {
        }
    }
}
