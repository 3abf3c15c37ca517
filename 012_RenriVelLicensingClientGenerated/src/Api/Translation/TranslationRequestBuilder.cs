using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.CodeDom.Compiler;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.Api.Translation {
    /// <summary>
    /// Builds and executes requests for operations under \Api\Translation
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class TranslationRequestBuilder : BaseRequestBuilder {
        /// <summary>The apiKey property</summary>
        public global::RenriVel.Licensing.Client.Generated.Api.Translation.ApiKey.ApiKeyRequestBuilder ApiKey { get =>
            new global::RenriVel.Licensing.Client.Generated.Api.Translation.ApiKey.ApiKeyRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new TranslationRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public TranslationRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Translation", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new TranslationRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public TranslationRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Translation", rawUrl) {
        }
    }
}
