using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Send
{
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\drafts\send
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class SendRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new SendRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SendRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/drafts/send{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new SendRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SendRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/drafts/send{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Sends the specified, existing draft to the recipients in the To, Cc, and Bcc headers.
        /// </summary>
        /// <returns>A <see cref="Message"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.ArgumentNullException">When the body parameter is null</exception>
        /// <exception cref="Google.Apis.Kiota.Models.GoogleApiException">When receiving a 400 status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.Message?> PostAsync(global::Google.Apis.Kiota.Gmail.Models.Draft body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Send.SendRequestBuilder.SendRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The null check runs before the request is built so no request work happens for a
            // missing draft.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
#pragma warning disable CS0618
            // Building goes through the public builder method so a request made here matches one
            // made by callers who only build it.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
#pragma warning restore CS0618
            // The "XXX" entry catches every error status and turns the response into
            // GoogleApiException, not just the 400 named in the summary.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {
                    "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue
                },
            };
            // The result is the sent message, not a draft; it may be null when the response has no
            // body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.Message>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.Message.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Sends the specified, existing draft to the recipients in the To, Cc, and Bcc headers.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentNullException">When the body parameter is null</exception>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Gmail.Models.Draft body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Send.SendRequestBuilder.SendRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // The draft argument is required because it is the request body; a null value throws
            // before the request object exists.
            _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
            // The send URL template takes the same userId path parameter as the drafts collection
            // and has no draft id segment, so the draft to send is identified only by the body.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Caller configuration is applied first so the Accept default below does not overwrite
            // a header the caller set.
            requestInfo.Configure(requestConfiguration);
            // TryAdd adds Accept only when the caller has not already supplied one.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The draft is written as JSON with the serializer the request adapter provides for
            // that content type.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Send.SendRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Send.SendRequestBuilder WithUrl(string rawUrl)
        {
            // The returned builder holds only the raw URL and adapter, so any path or query
            // parameters on this builder are dropped.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Send.SendRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Sends the specified, existing draft to the recipients in the To, Cc, and Bcc headers.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class SendRequestBuilderPostQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for the response.</summary>
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS1591
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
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
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>The protocol that is used for uploading files to Google's infrastructure, such as resumable or multipart.</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
#pragma warning disable CS1591
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS1591
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class SendRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Send.SendRequestBuilder.SendRequestBuilderPostQueryParameters>
        {
        }
    }
}
