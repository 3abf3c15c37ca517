using Google.Apis.Kiota.Drive.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item
{
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\accessproposals\{proposalId}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithProposalItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item.WithProposalItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithProposalItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/accessproposals/{proposalId}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item.WithProposalItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithProposalItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/accessproposals/{proposalId}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Gets an access proposal by ID.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.AccessProposal"/></returns>
        /// <exception cref="global::Microsoft.Kiota.Abstractions.ApiException">When receiving a 4XX or 5XX status code</exception>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async global::System.Threading.Tasks.Task<global::Google.Apis.Kiota.Drive.Models.AccessProposal?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item.WithProposalItemRequestBuilder.WithProposalItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0612,CS1591
            // Request building is shared with ToGetRequestInformation so both routes produce the
            // same URL and headers.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Any 4XX or 5XX response is turned into GoogleApiException through the "XXX" wildcard
            // key.
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // A response with no body yields null rather than an exception, so callers must check
            // the result.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.AccessProposal>(requestInfo, global::Google.Apis.Kiota.Drive.Models.AccessProposal.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
#pragma warning restore CS0612,CS1591
        }
        /// <summary>
        /// Gets an access proposal by ID.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item.WithProposalItemRequestBuilder.WithProposalItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0612,CS1591
            // Both fileId and proposalId must already be in PathParameters; the indexer on the
            // list builder is what supplies proposalId.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Caller headers and options applied first; the following TryAdd leaves an existing
            // Accept header untouched.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
#pragma warning restore CS0612,CS1591
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item.WithProposalItemRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item.WithProposalItemRequestBuilder WithUrl(string rawUrl)
        {
            // Path parameters including fileId and proposalId are discarded in favour of the raw
            // URL.
            return new global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item.WithProposalItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Gets an access proposal by ID.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class WithProposalItemRequestBuilderGetQueryParameters 
        {
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#pragma warning disable CS1591
            /// <summary>
            /// Deprecated string twin of AltAsGetAltQueryParameterType, bound to the same "alt"
            /// name.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            [QueryParameter("key")]
            public string? Key { get; set; }
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#pragma warning disable CS1591
            /// <summary>
            /// The attribute keeps the percent-encoded form so it matches the template's query
            /// name.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithProposalItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item.WithProposalItemRequestBuilder.WithProposalItemRequestBuilderGetQueryParameters>
        {
        }
#pragma warning restore CS1591
    }
}
