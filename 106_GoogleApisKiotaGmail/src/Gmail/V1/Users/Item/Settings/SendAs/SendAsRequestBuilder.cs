using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs
{
        /// <summary>
        /// The "sendAs" property
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class SendAsRequestBuilder : Microsoft.Kiota.Abstractions.BaseRequestBuilder
        {
            /// <summary>
            /// Gets a request builder for the send-as alias with the given email address.
            /// </summary>
            /// <param name="position">The send-as email address.</param>
            /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder"/></returns>
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder this[string position]
            {
                get
                {
                    var urlTplParams = new Dictionary<string, object>(PathParameters);
                    urlTplParams.Add("sendAsEmail", position);
                    return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.Item.WithSendAsEmailItemRequestBuilder(urlTplParams, RequestAdapter);
                }
            }
            /// <summary>
            /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.SendAsRequestBuilder"/> and sets the default values.
            /// </summary>
            /// <param name="pathParameters">Path parameters for the request</param>
            /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
            public SendAsRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/sendAs{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
            {
            }
            /// <summary>
            /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.SendAsRequestBuilder"/> and sets the default values.
            /// </summary>
            /// <param name="rawUrl">The raw URL to use for the request builder.</param>
            /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
            public SendAsRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/sendAs{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
            {
            }
            /// <summary>
            /// Lists the send-as aliases for the specified account.
            /// </summary>
            /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.ListSendAsResponse"/></returns>
            /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
            /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
            public async global::System.Threading.Tasks.Task<global::Google.Apis.Kiota.Gmail.Models.ListSendAsResponse?> GetAsync(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.SendAsRequestBuilder.SendAsRequestBuilderGetQueryParameters>>? requestConfiguration = default, global::System.Threading.CancellationToken cancellationToken = default)
            {
                var requestInfo = ToGetRequestInformation(requestConfiguration);
                var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
                {
                    {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
                };
                return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ListSendAsResponse>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ListSendAsResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
            }
            /// <summary>
            /// Creates a custom "from" send-as alias.
            /// </summary>
            /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.SendAs"/></returns>
            /// <param name="body">The request body</param>
            /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
            /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
            public async global::System.Threading.Tasks.Task<global::Google.Apis.Kiota.Gmail.Models.SendAs?> PostAsync(global::Google.Apis.Kiota.Gmail.Models.SendAs body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.SendAsRequestBuilder.SendAsRequestBuilderPostQueryParameters>>? requestConfiguration = default, global::System.Threading.CancellationToken cancellationToken = default)
            {
                _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
                var requestInfo = ToPostRequestInformation(body, requestConfiguration);
                var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
                {
                    {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
                };
                return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.SendAs>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.SendAs.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
            }
            /// <summary>
            /// Lists the send-as aliases for the specified account.
            /// </summary>
            /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
            /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
            public global::Microsoft.Kiota.Abstractions.RequestInformation ToGetRequestInformation(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.SendAsRequestBuilder.SendAsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
            {
                var requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.GET, UrlTemplate, PathParameters);
                requestInfo.Configure(requestConfiguration);
                requestInfo.Headers.TryAdd("Accept", "application/json");
                return requestInfo;
            }
            /// <summary>
            /// Creates a custom "from" send-as alias.
            /// </summary>
            /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
            /// <param name="body">The request body</param>
            /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
            public global::Microsoft.Kiota.Abstractions.RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Gmail.Models.SendAs body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.SendAsRequestBuilder.SendAsRequestBuilderPostQueryParameters>>? requestConfiguration = default)
            {
                _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
                var requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.POST, UrlTemplate, PathParameters);
                requestInfo.Configure(requestConfiguration);
                requestInfo.Headers.TryAdd("Accept", "application/json");
                requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
                return requestInfo;
            }
            /// <summary>
            /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
            /// </summary>
            /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.SendAsRequestBuilder"/></returns>
            /// <param name="rawUrl">The raw URL to use for the request builder.</param>
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.SendAsRequestBuilder WithUrl(string rawUrl)
            {
                return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.SendAsRequestBuilder(rawUrl, RequestAdapter);
            }
            /// <summary>
            /// Lists the send-as aliases for the specified account.
            /// </summary>
            [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
            public class SendAsRequestBuilderGetQueryParameters 
            {
                /// <summary>
                /// V1 error format.
                /// </summary>
                [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
                [Microsoft.Kiota.Abstractions.QueryParameter("%24%2Exgafv")]
                public string? Xgafv { get; set; }
                /// <summary>
                /// V1 error format.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("%24%2Exgafv")]
                public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
#nullable restore
                /// <summary>
                /// OAuth access token.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("access_token")]
                public string? AccessToken { get; set; }
                /// <summary>
                /// Data format for response.
                /// </summary>
                [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
                [Microsoft.Kiota.Abstractions.QueryParameter("alt")]
                public string? Alt { get; set; }
                /// <summary>
                /// Data format for response.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("alt")]
                public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
                /// <summary>
                /// JSONP
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("callback")]
                public string? Callback { get; set; }
#nullable restore
                /// <summary>
                /// Selector specifying which fields to include in a partial response.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("fields")]
                public string? Fields { get; set; }
#nullable restore
                /// <summary>
                /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("key")]
                public string? Key { get; set; }
#nullable restore
                /// <summary>
                /// OAuth 2.0 token for the current user.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("oauth_token")]
                public string? OauthToken { get; set; }
#nullable restore
                /// <summary>
                /// Returns response with indentations and line breaks.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("prettyPrint")]
                public bool? PrettyPrint { get; set; }
#nullable restore
                /// <summary>
                /// An opaque string that represents a user for quota purposes. Must not exceed 40 characters.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("quotaUser")]
                public string? QuotaUser { get; set; }
#nullable restore
                /// <summary>
                /// Legacy upload protocol for media (e.g. "media", "multipart").
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("uploadType")]
                public string? UploadType { get; set; }
#nullable restore
                /// <summary>
                /// Upload protocol for media (e.g. "raw", "multipart").
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("upload_protocol")]
                public string? UploadProtocol { get; set; }
#nullable restore
            }
            /// <summary>
            /// Lists the send-as aliases for the specified account.
            /// </summary>
            [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS0618
            [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
            public class SendAsRequestBuilderGetRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.SendAsRequestBuilder.SendAsRequestBuilderGetQueryParameters>
            {
            }
#pragma warning restore CS0618
            /// <summary>
            /// Creates a custom "from" send-as alias.
            /// </summary>
            [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
            public class SendAsRequestBuilderPostQueryParameters 
            {
                /// <summary>
                /// V1 error format.
                /// </summary>
                [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
                [Microsoft.Kiota.Abstractions.QueryParameter("%24%2Exgafv")]
                public string? Xgafv { get; set; }
                /// <summary>
                /// V1 error format.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("%24%2Exgafv")]
                public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable restore
                /// <summary>
                /// OAuth access token.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("access_token")]
                public string? AccessToken { get; set; }
                /// <summary>
                /// Data format for response.
                /// </summary>
                [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
                [Microsoft.Kiota.Abstractions.QueryParameter("alt")]
                public string? Alt { get; set; }
                /// <summary>
                /// Data format for response.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("alt")]
                public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
                /// <summary>
                /// JSONP
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("callback")]
                public string? Callback { get; set; }
#nullable restore
                /// <summary>
                /// Selector specifying which fields to include in a partial response.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("fields")]
                public string? Fields { get; set; }
#nullable restore
                /// <summary>
                /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("key")]
                public string? Key { get; set; }
#nullable restore
                /// <summary>
                /// OAuth 2.0 token for the current user.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("oauth_token")]
                public string? OauthToken { get; set; }
#nullable restore
                /// <summary>
                /// Returns response with indentations and line breaks.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("prettyPrint")]
                public bool? PrettyPrint { get; set; }
#nullable restore
                /// <summary>
                /// An opaque string that represents a user for quota purposes. Must not exceed 40 characters.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("quotaUser")]
                public string? QuotaUser { get; set; }
#nullable restore
                /// <summary>
                /// Legacy upload protocol for media (e.g. "media", "multipart").
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("uploadType")]
                public string? UploadType { get; set; }
#nullable restore
                /// <summary>
                /// Upload protocol for media (e.g. "raw", "multipart").
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("upload_protocol")]
                public string? UploadProtocol { get; set; }
#nullable restore
            }
            /// <summary>
            /// Creates a custom "from" send-as alias.
            /// </summary>
            [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS0618
            [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
            public class SendAsRequestBuilderPostRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SendAs.SendAsRequestBuilder.SendAsRequestBuilderPostQueryParameters>
            {
            }
#pragma warning restore CS0618
        }
    }
