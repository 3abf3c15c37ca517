using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.History {
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\history
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class HistoryRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Builds and executes requests for operations under \gmail\v1\users\{userId}\history
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public HistoryRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/history{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,historyTypes*,key*,labelId*,maxResults*,oauth_token*,pageToken*,prettyPrint*,quotaUser*,startHistoryId*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>
        /// Builds and executes requests for operations under \gmail\v1\users\{userId}\history
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public HistoryRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/history{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,historyTypes*,key*,labelId*,maxResults*,oauth_token*,pageToken*,prettyPrint*,quotaUser*,startHistoryId*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Lists the history of all changes to the given mailbox. History results are returned in chronological order (increasing historyId).
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.ListHistoryResponse"/></returns>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.ListHistoryResponse?> GetAsync(Action<RequestConfiguration<HistoryRequestBuilder.HistoryRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The history listing takes no body, so the only inputs are the query parameters,
            // among them startHistoryId, which the service requires.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // "XXX" maps every error status to GoogleApiException; an out-of-date startHistoryId
            // commonly comes back as a 404 and is thrown here, which is the cue for a full sync.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // One call returns one page; to get more, callers send the response's next page token
            // back as PageToken on the next call.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ListHistoryResponse>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ListHistoryResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists the history of all changes to the given mailbox. History results are returned in chronological order (increasing historyId).
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<HistoryRequestBuilder.HistoryRequestBuilderGetQueryParameters>> requestConfiguration = default) {
            // Query names such as startHistoryId, labelId and maxResults must appear in the
            // template to be expanded; a property whose name is missing from it is not sent.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
#pragma warning disable CS0618
            // Configure fills in the query values, and properties left null are simply left out of
            // the URL.
            requestInfo.Configure(requestConfiguration);
#pragma warning restore CS0618
            // TryAdd means a caller-supplied Accept header wins over this default.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.History.HistoryRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.History.HistoryRequestBuilder WithUrl(string rawUrl) {
            // The raw URL is used as given, so any pageToken or startHistoryId already in the
            // builder's configuration is not carried into it.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.History.HistoryRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists the history of all changes to the given mailbox. History results are returned in chronological order (increasing historyId).
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class HistoryRequestBuilderGetQueryParameters {
            ///<summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            ///<summary>
            ///Data format for the response.
            ///This property is deprecated, use <see cref="AltAsGetAltQueryParameterType"/> instead
            ///</summary>
            [QueryParameter("alt")]
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            public string? Alt { get; set; }
            ///<summary>
            ///Data format for the response.
            ///</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
#nullable restore
#pragma warning restore CS1591
            ///<summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            ///<summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            ///<summary>History types to be returned by the function</summary>
            [QueryParameter("historyTypes")]
            public string? HistoryTypes { get; set; }
            ///<summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            ///<summary>Only return messages with a label matching the ID.</summary>
            [QueryParameter("labelId")]
            public string? LabelId { get; set; }
            ///<summary>The maximum number of history records to return.</summary>
            [QueryParameter("maxResults")]
            public int? MaxResults { get; set; }
            ///<summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            ///<summary>Page token to retrieve a specific page of results in the list.</summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            ///<summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            ///<summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            ///<summary>Required. Returns history records after the specified startHistoryId. The supplied startHistoryId should be obtained from the historyId of a message, thread, or previous list response. History IDs increase chronologically but are not contiguous with random gaps in between valid IDs. Supplying an invalid or out of date startHistoryId typically returns an HTTP 404 error code. A historyId is typically valid for at least a week, but in some rare circumstances may be valid for only a few hours. If you receive an HTTP 404 error response, your application should perform a full sync. If you receive no nextPageToken in the response, there are no updates to retrieve and you can store the returned historyId for a future request.</summary>
            [QueryParameter("startHistoryId")]
            public string? StartHistoryId { get; set; }
            ///<summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            ///<summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            ///<summary>
            ///V1 error format.
            ///This property is deprecated, use <see cref="XgafvAsGetXgafvQueryParameterType"/> instead
            ///</summary>
            [QueryParameter("%24%2Exgafv")]
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            public string? Xgafv { get; set; }
            ///<summary>
            ///V1 error format.
            ///</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Lists the history of all changes to the given mailbox. History results are returned in chronological order (increasing historyId).
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class HistoryRequestBuilderGetRequestConfiguration : RequestConfiguration<HistoryRequestBuilder.HistoryRequestBuilderGetQueryParameters> {
        }
    }
}
