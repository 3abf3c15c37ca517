using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.CodeDom.Compiler;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.Api.Tracking {
    /// <summary>
    /// Builds and executes requests for operations under \Api\Tracking
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class TrackingRequestBuilder : BaseRequestBuilder {
        /// <summary>The firstExecution property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.Tracking.FirstExecution.FirstExecutionRequestBuilder FirstExecution { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.Tracking.FirstExecution.FirstExecutionRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new TrackingRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public TrackingRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Tracking", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new TrackingRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public TrackingRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Tracking", rawUrl) {
        }
    }
}
