using RenriVel.Licensing.Client.Generated.Api.Referral.GetTellFriendsDialog;
using RenriVel.Licensing.Client.Generated.Api.Referral.SendTellFriendsEmail;
using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.Api.Referral {
    /// <summary>
    /// Builds and executes requests for operations under \api\Referral
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ReferralRequestBuilder : BaseRequestBuilder {
        /// <summary>The getTellFriendsDialog property</summary>
        public GetTellFriendsDialogRequestBuilder GetTellFriendsDialog { get =>
            new GetTellFriendsDialogRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The sendTellFriendsEmail property</summary>
        public SendTellFriendsEmailRequestBuilder SendTellFriendsEmail { get =>
            new SendTellFriendsEmailRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new ReferralRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ReferralRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Referral", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new ReferralRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ReferralRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Referral", rawUrl) {
        }
    }
}
