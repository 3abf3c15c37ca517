using RenriVel.Licensing.Client.Generated.Api.ServerSettings.Validate;
using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.Api.ServerSettings {
    /// <summary>
    /// Builds and executes requests for operations under \api\ServerSettings
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ServerSettingsRequestBuilder : BaseRequestBuilder {
        /// <summary>The validate property</summary>
        public ValidateRequestBuilder Validate { get =>
            new ValidateRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new ServerSettingsRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ServerSettingsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/ServerSettings", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new ServerSettingsRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ServerSettingsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/ServerSettings", rawUrl) {
        }
    }
}
