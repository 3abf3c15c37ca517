using Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item;
using Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve;
using Google.Apis.Kiota.Drive.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Drive.Files.Item.Accessproposals
{
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\accessproposals
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AccessproposalsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Drive.files.item.accessproposals.item collection
        /// </summary>
        /// <param name="position">Unique identifier of the item</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item.WithProposalItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item.WithProposalItemRequestBuilder this[string position] 
        {
            // Each index access builds a fresh builder, so nothing here is cached or shared
            // between proposal ids.
            get 
            {
                // The parent's path parameters are copied into a new dictionary so that adding the
                // proposal id never alters this builder's own PathParameters, which later list
                // calls still use.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Dictionary.Add throws if "proposalId" is already present, so this indexer
                // expects a parent whose path parameters hold only the file-level values.
                urlTplParams.Add("proposalId", position);
                return new global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.Item.WithProposalItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.AccessproposalsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AccessproposalsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/accessproposals{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.AccessproposalsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AccessproposalsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/accessproposals{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,pageSize*,pageToken*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Lists access proposals on a file. Note: Only approvers are able to list access proposals on a file. If the user isn't an approver, a `403` error is returned.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.ListAccessProposalsResponse"/></returns>
        /// <exception cref="global::Microsoft.Kiota.Abstractions.ApiException">When receiving a 4XX or 5XX status code</exception>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async global::System.Threading.Tasks.Task<global::Google.Apis.Kiota.Drive.Models.ListAccessProposalsResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.AccessproposalsRequestBuilder.AccessproposalsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0612,CS1591
            // The request is built by the same method callers can use on their own, so a request
            // sent here matches what ToGetRequestInformation returns for the same configuration.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // "XXX" is a catch-all key: any 4XX or 5XX status is deserialized as
            // GoogleApiException rather than a generic ApiException, so callers can catch one
            // type.
            var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, so a caller that blocks on this task does not deadlock. A successful but
            // empty body can yield null, hence the nullable result.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Drive.Models.ListAccessProposalsResponse>(requestInfo, global::Google.Apis.Kiota.Drive.Models.ListAccessProposalsResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
#pragma warning restore CS0612,CS1591
        }
        /// <summary>
        /// Lists access proposals on a file. Note: Only approvers are able to list access proposals on a file. If the user isn't an approver, a `403` error is returned.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.AccessproposalsRequestBuilder.AccessproposalsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0612,CS1591
            // The template's optional query section means unset query properties are simply left
            // out of the URL; only values set through the configuration appear.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added, and TryAdd never overwrites, so an
            // Accept header set by the caller in the configuration wins over the default.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
#pragma warning restore CS0612,CS1591
        }
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Drive.files.item.accessproposals.item.resolve collection
        /// </summary>
        /// <param name="proposalId">Required. The ID of the access proposal to resolve.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve.WithProposalIdResolveRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve.WithProposalIdResolveRequestBuilder WithProposalIdResolve(string proposalId)
        {
            // Null and empty ids are both rejected here, though the resolve builder's constructor
            // would otherwise silently skip an empty id and leave {proposalId} unfilled.
            if(string.IsNullOrEmpty(proposalId)) throw new ArgumentNullException(nameof(proposalId));
            // Unlike the indexer, PathParameters is passed as is; the resolve builder's
            // constructor adds the id to the dictionary it is handed.
            return new global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.WithProposalIdResolve.WithProposalIdResolveRequestBuilder(PathParameters, RequestAdapter, proposalId);
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.AccessproposalsRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.AccessproposalsRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder keeps only the adapter; path parameters and any query options on
            // this builder are dropped because the raw URL is used as given.
            return new global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.AccessproposalsRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists access proposals on a file. Note: Only approvers are able to list access proposals on a file. If the user isn't an approver, a `403` error is returned.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
        public class AccessproposalsRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// Each property maps to one name in the URL template; a property whose name is absent
            /// from the template is not expanded into the URL.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#pragma warning disable CS1591
            /// <summary>
            /// Obsolete string form kept beside the typed form; both bind to "alt", so setting both
            /// leaves which value is sent up to the library.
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
            /// <summary>
            /// Passed through unchecked; any range limit is enforced by the service, which reports
            /// a violation as an error response.
            /// </summary>
            [QueryParameter("pageSize")]
            public int? PageSize { get; set; }
            /// <summary>
            /// A page token taken from a previous response fetches the next page; leaving it null
            /// starts from the first page.
            /// </summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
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
            /// The name is percent-encoded in the attribute to match the "%24%2Exgafv" entry in the
            /// URL template exactly; a decoded name would not be matched.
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
        public class AccessproposalsRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Drive.Files.Item.Accessproposals.AccessproposalsRequestBuilder.AccessproposalsRequestBuilderGetQueryParameters>
        {
        }
#pragma warning restore CS1591
    }
}
