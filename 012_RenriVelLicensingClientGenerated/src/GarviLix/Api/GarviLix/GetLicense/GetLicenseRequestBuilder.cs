using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GetLicense {
    /// <summary>
    /// Builds and executes requests for operations under \api\GarviLix\get-license
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class GetLicenseRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GetLicense.GetLicenseRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GetLicenseRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/GarviLix/get-license", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GetLicense.GetLicenseRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GetLicenseRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/GarviLix/get-license", rawUrl) {
        }
    }
}
