using RenriVel.Licensing.Client.Generated.FentaTix.Api.FentaTix.CreateLicense;
using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.FentaTix.Api.FentaTix {
    /// <summary>
    /// Builds and executes requests for operations under \api\FentaTix
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class FentaTixRequestBuilder : BaseRequestBuilder {
        /// <summary>The createLicense property</summary>
        public global::RenriVel.Licensing.Client.Generated.FentaTix.Api.FentaTix.CreateLicense.CreateLicenseRequestBuilder CreateLicense { get =>
            new global::RenriVel.Licensing.Client.Generated.FentaTix.Api.FentaTix.CreateLicense.CreateLicenseRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new FentaTix and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public FentaTixRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/FentaTix", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new FentaTix and sets the default values.
        /// </summary>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public FentaTixRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/FentaTix", rawUrl) {
        }
    }
}
