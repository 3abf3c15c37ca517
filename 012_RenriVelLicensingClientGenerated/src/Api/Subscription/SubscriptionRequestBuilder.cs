using RenriVel.Licensing.Client.Generated.Api.Subscription.ActivateFreeTrial;
using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.Api.Subscription {
    /// <summary>
    /// Builds and executes requests for operations under \api\Subscription
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class SubscriptionRequestBuilder : BaseRequestBuilder {
        /// <summary>The activateFreeTrial property</summary>
        public ActivateFreeTrialRequestBuilder ActivateFreeTrial { get =>
            new ActivateFreeTrialRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new SubscriptionRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SubscriptionRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Subscription", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new SubscriptionRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SubscriptionRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Subscription", rawUrl) {
        }
    }
}
