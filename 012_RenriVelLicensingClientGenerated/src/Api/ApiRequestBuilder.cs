using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.CodeDom.Compiler;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.Api {
    /// <summary>
    /// Builds and executes requests for operations under \Api
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ApiRequestBuilder : BaseRequestBuilder {
        /// <summary>The about property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.About.AboutRequestBuilder About { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.About.AboutRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The calendar property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.Calendar.CalendarRequestBuilder Calendar { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.Calendar.CalendarRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The coupon property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.Coupon.CouponRequestBuilder Coupon { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.Coupon.CouponRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The license property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.License.LicenseRequestBuilder License { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.License.LicenseRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The referral property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.Referral.ReferralRequestBuilder Referral { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.Referral.ReferralRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The release property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.Release.ReleaseRequestBuilder Release { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.Release.ReleaseRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The serverSettings property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.ServerSettings.ServerSettingsRequestBuilder ServerSettings { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.ServerSettings.ServerSettingsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The subscription property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.Subscription.SubscriptionRequestBuilder Subscription { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.Subscription.SubscriptionRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The tracking property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.Tracking.TrackingRequestBuilder Tracking { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.Tracking.TrackingRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The translation property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.Translation.TranslationRequestBuilder Translation { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.Translation.TranslationRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The update property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.Update.UpdateRequestBuilder Update { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.Update.UpdateRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new ApiRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ApiRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new ApiRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ApiRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api", rawUrl) {
        }
    }
}
