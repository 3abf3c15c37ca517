using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.CreateLicense {
    /// <summary>
    /// Builds and executes requests for operations under \api\ZallaLio\create-license
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class CreateLicenseRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.CreateLicense.CreateLicenseRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CreateLicenseRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/ZallaLio/create-license", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.CreateLicense.CreateLicenseRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CreateLicenseRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/ZallaLio/create-license", rawUrl) {
        }
    }
}
