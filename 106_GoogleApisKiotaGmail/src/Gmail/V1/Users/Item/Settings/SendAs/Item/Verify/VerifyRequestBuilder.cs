using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify
{
    /// <summary>
    /// Builds and executes requests for operations under \Gmail\v1\users\{userId}\settings\sendAs\{sendAsEmail}\verify
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class VerifyRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the url-template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public VerifyRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/sendAs/{sendAsEmail}/verify{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }

        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public VerifyRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/sendAs/{sendAsEmail}/verify{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }

        /// <summary>
        /// Sends a verification email to the specified send-as alias address. The verification status must be `pending`. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="Task"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.Exception">When receiving a 4XX or 5XX status code</exception>
        public async Task PostAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder.VerifyRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            #pragma warning disable CS0612 // Type or member is obsolete
            var requestInfo = ToPostRequestInformation(requestConfiguration);
            #pragma warning restore CS0612 // Type or member is obsolete
            // The "XXX" key turns every 4XX or 5XX status into a GoogleApiException. This includes
            // the rejection when the alias status is not pending.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // No response body is read, so success is known only because no exception is thrown.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends a verification email to the specified send-as alias address. The verification status must be `pending`. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder.VerifyRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // POST is sent with no body; the alias to verify is named only by sendAsEmail in the
            // path.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // The caller's query parameters and headers are applied before the default Accept
            // header.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps an Accept header that the caller already set.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // No content is attached, so the request goes out with an empty body.
            return requestInfo;
        }

        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder uses rawUrl as given, and this builder's path and query parameters
            // are ignored.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder(rawUrl, RequestAdapter);
        }

        /// <summary>
        /// Sends a verification email to the specified send-as alias address. The verification status must be `pending`. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class VerifyRequestBuilderPostQueryParameters 
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>
            /// Data format for response.
            /// This property is deprecated as of v0.2.0 and might be removed in v1.0.0. Use A
            /// <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder.VerifyRequestBuilderPostQueryParameters.AltAsPostAltQueryParameterType"/> instead
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// Shares the "alt" query name with the string Alt property, so set only one of them.
            /// </summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
#pragma warning restore CS1591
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
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Upload type. Must be "resumable" to create a resumable upload session, "media" or "multipart" for single-request uploads, and "multipart" for single-request uploads including metadata. "media" and "multipart" uploads must have 0 resumable chunks or will default to resumable.</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
#nullable enable
            /// <summary>
            /// V1 error format.
            /// This property is deprecated as of v0.2.0 and might be removed in v1.0.0. Use A
            /// <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder.VerifyRequestBuilderPostQueryParameters.XgafvAsPostXgafvQueryParameterType"/> instead
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable restore
#pragma warning disable CS1591
            /// <summary>
            /// The percent-encoded name matches the URL template. This property shares the
            /// parameter with the string Xgafv, so set only one.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#pragma warning restore CS1591
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class VerifyRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.Verify.VerifyRequestBuilder.VerifyRequestBuilderPostQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
