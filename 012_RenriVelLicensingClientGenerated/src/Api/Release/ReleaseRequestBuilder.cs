using RenriVel.Licensing.Client.Generated.Api.Release.GetHeadVersionUrl;
using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.Api.Release {
    /// <summary>
    /// Builds and executes requests for operations under \api\Release
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ReleaseRequestBuilder : BaseRequestBuilder {
        /// <summary>The getHeadVersionUrl property</summary>
        public GetHeadVersionUrlRequestBuilder GetHeadVersionUrl { get =>
            new GetHeadVersionUrlRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new ReleaseRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ReleaseRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Release", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new ReleaseRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ReleaseRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Release", rawUrl) {
        }
    }
}
