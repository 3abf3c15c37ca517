using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Attachments;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Modify;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Trash;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Untrash;
using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item
{
    /// <summary>
    /// Builds and executes requests for operations under /gmail/v1/users/{userId}/messages/{id}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// The attachments property
        /// </summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Attachments.AttachmentsRequestBuilder Attachments
        {
            // Each access builds a fresh child builder over the same path parameters and adapter,
            // so the userId and id already bound here carry into the attachments path. Nothing is
            // cached, and a later change to this builder's parameters is seen by builders made
            // afterwards.
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Attachments.AttachmentsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// The modify property
        /// </summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Modify.ModifyRequestBuilder Modify
        {
            // The modify builder gets this builder's path parameters, so it addresses the same
            // user and message. Its own URL template adds the trailing segment, and this builder's
            // template is not reused.
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Modify.ModifyRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// The trash property
        /// </summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Trash.TrashRequestBuilder Trash
        {
            // Trashing goes through a separate builder and a POST, not through this one. It keeps
            // the message recoverable, unlike DeleteAsync, which removes it permanently.
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Trash.TrashRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// The untrash property
        /// </summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Untrash.UntrashRequestBuilder Untrash
        {
            // The untrash builder reuses the same path parameters, so it restores exactly the
            // message this builder points at. A builder made from WithUrl passes its raw URL
            // parameters on instead.
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Untrash.UntrashRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/messages/{%2Did}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,format*,key*,metadataHeaders*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/messages/{%2Did}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,format*,key*,metadataHeaders*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Immediately and permanently deletes the specified message. This operation cannot be undone. Prefer `messages.trash` instead.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 400 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 401 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 403 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 404 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 429 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 500 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 5XX status code</exception>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder.ItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built first and then sent, so a caller can use
            // ToDeleteRequestInformation on its own to inspect or batch the same request without
            // sending it.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // SendNoContentAsync discards any response body, so a successful delete returns
            // nothing to check. The "XXX" key maps every 4XX and 5XX status to GoogleApiException,
            // which is why the documentation lists one exception type for every error code.
            // Cancellation passes straight to the adapter, and ConfigureAwait(false) avoids
            // resuming on the caller's synchronisation context.
            await RequestAdapter.SendNoContentAsync(requestInfo, new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            }, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets the specified message.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.Message"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 400 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 401 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 403 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 404 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 429 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 500 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.Message?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder.ItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The configuration delegate is applied while the request is built, so query options
            // such as format and metadataHeaders end up in the URL template expansion before
            // sending.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The result is nullable because the adapter can return null when the response has no
            // body. Callers must check it even on success. Error statuses raise GoogleApiException
            // through the catch-all "XXX" mapping instead of returning null.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.Message>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.Message.CreateFromDiscriminatorValue, new Dictionary<string, ParsableFactory<IParsable>> {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            }, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Immediately and permanently deletes the specified message. This operation cannot be undone. Prefer `messages.trash` instead.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#nullable enable
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder.ItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
#nullable restore
        {
            // The DELETE request uses the same URL template as GET, so path and query expansion
            // behave the same for both verbs. Only the method and the query parameter class
            // differ.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Configure runs before the Accept header is added. Because the next line uses TryAdd,
            // an Accept header set by the caller in the delegate is kept and not overwritten.
            requestInfo.Configure(requestConfiguration);
            // The JSON Accept header is requested even for a delete, because error responses still
            // carry a JSON body that must be parsed into GoogleApiException.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Gets the specified message.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#nullable enable
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder.ItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
#nullable restore
        {
            // GET shares the class-wide template, which includes format and metadataHeaders. Those
            // two appear only in the Get query parameters class, so Delete never fills them.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Applying caller configuration first lets its headers and options take precedence
            // over the default Accept header added next.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an Accept header the caller already supplied unchanged and adds the
            // JSON default only when it is missing.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder receives only the raw URL and the adapter. The current path
            // parameters are not carried over, so the raw URL must already contain the user and
            // message ids.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Immediately and permanently deletes the specified message. This operation cannot be undone. Prefer `messages.trash` instead.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class ItemRequestBuilderDeleteQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable restore
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
#nullable enable
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
#nullable restore
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
#nullable enable
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable restore
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Gets the specified message.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class ItemRequestBuilderGetQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>Data format for response.</summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable restore
            /// <summary>Data format for response.</summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
#nullable enable
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>The format to return the message in.</summary>
            [QueryParameter("format")]
            public string? Format { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>When given and format is METADATA, only include headers specified.</summary>
            [QueryParameter("metadataHeaders")]
            public string? MetadataHeaders { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
#nullable restore
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
#nullable enable
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable restore
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class ItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder.ItemRequestBuilderDeleteQueryParameters>
        {
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class ItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder.ItemRequestBuilderGetQueryParameters>
        {
        }
    }
}
