using Google.Apis.Kiota.Drive.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve
{
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\accessproposals\{proposalId}:resolve
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithProposalIdResolveRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve.WithProposalIdResolveRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        /// <param name="proposalId">Required. The ID of the access proposal to resolve.</param>
        public WithProposalIdResolveRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter, string? proposalId = "") : base(requestAdapter, "{+baseurl}/files/{fileId}/accessproposals/{proposalId}:resolve{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
            // Whitespace-only or empty ids are skipped rather than rejected, so such a builder
            // sends a request with the proposalId segment unfilled. This adds to the dictionary
            // passed in, so the caller's dictionary gains the entry, and Add throws if it already
            // holds "proposalId".
            if (!string.IsNullOrWhiteSpace(proposalId)) PathParameters.Add("proposalId", proposalId);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve.WithProposalIdResolveRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithProposalIdResolveRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/accessproposals/{proposalId}:resolve{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Resolves an access proposal on a file.
        /// </summary>
        /// <returns>A Task representing the asynchronous operation.</returns>
        /// <exception cref="global::Microsoft.Kiota.Abstractions.ApiException">When receiving a 4XX or 5XX status code</exception>
        /// <param name="body">The request body</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async global::System.Threading.Tasks.Task PostAsync(global::Google.Apis.Kiota.Drive.Models.ResolveAccessProposalRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve.WithProposalIdResolveRequestBuilder.WithProposalIdResolveRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0612,CS1591
            // Checked here as well as in ToPostRequestInformation so that the exception names this
            // call's argument before any request work starts.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // Every error status is mapped to GoogleApiException through the "XXX" catch-all key,
            // the same as the read calls.
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // SendNoContentAsync discards any response body, so success is signalled only by the
            // task completing without an exception.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
#pragma warning restore CS0612,CS1591
        }
        /// <summary>
        /// Resolves an access proposal on a file.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Drive.Models.ResolveAccessProposalRequest body, Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve.WithProposalIdResolveRequestBuilder.WithProposalIdResolveRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0612,CS1591
            // This builder also serves callers who only want the request object, so the null check
            // is repeated here.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // Accept is still requested as JSON so an error response body can be parsed into
            // GoogleApiException.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized last, after configuration, so a Content-Type set by the
            // caller is replaced by the JSON content type this call sets.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
#pragma warning restore CS0612,CS1591
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve.WithProposalIdResolveRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve.WithProposalIdResolveRequestBuilder WithUrl(string rawUrl)
        {
            // Any proposal id held by this builder is lost; the raw URL must already contain the
            // resolved path.
            return new global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve.WithProposalIdResolveRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Resolves an access proposal on a file.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class WithProposalIdResolveRequestBuilderPostQueryParameters 
        {
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#pragma warning disable CS1591
            /// <summary>
            /// Obsolete untyped alternative to AltAsPostAltQueryParameterType; both write the same
            /// "alt" query name.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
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
            /// The encoded "%24%2Exgafv" name must stay identical to the template entry or the
            /// value is never expanded.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class WithProposalIdResolveRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve.WithProposalIdResolveRequestBuilder.WithProposalIdResolveRequestBuilderPostQueryParameters>
        {
        }
#pragma warning restore CS1591
    }
}
