using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation
{
        /// <summary>
        /// The "vacation" property
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class VacationRequestBuilder : Microsoft.Kiota.Abstractions.BaseRequestBuilder
        {
            /// <summary>
            /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.VacationRequestBuilder"/> and sets the default values.
            /// </summary>
            /// <param name="pathParameters">Path parameters for the request</param>
            /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
            public VacationRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/vacation{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
            {
            }
            /// <summary>
            /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.VacationRequestBuilder"/> and sets the default values.
            /// </summary>
            /// <param name="rawUrl">The raw URL to use for the request builder.</param>
            /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
            public VacationRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/vacation{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
            {
            }
            /// <summary>
            /// Gets vacation responder settings.
            /// </summary>
            /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.VacationSettings"/></returns>
            /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
            /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
            public async global::System.Threading.Tasks.Task<global::Google.Apis.Kiota.Gmail.Models.VacationSettings?> GetAsync(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.VacationRequestBuilder.VacationRequestBuilderGetQueryParameters>>? requestConfiguration = default, global::System.Threading.CancellationToken cancellationToken = default)
            {
                var requestInfo = ToGetRequestInformation(requestConfiguration);
                var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
                {
                    {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
                };
                return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.VacationSettings>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.VacationSettings.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
            }
            /// <summary>
            /// Updates vacation responder settings.
            /// </summary>
            /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.VacationSettings"/></returns>
            /// <param name="body">The request body</param>
            /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
            /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
            public async global::System.Threading.Tasks.Task<global::Google.Apis.Kiota.Gmail.Models.VacationSettings?> PutAsync(global::Google.Apis.Kiota.Gmail.Models.VacationSettings body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.VacationRequestBuilder.VacationRequestBuilderPutQueryParameters>>? requestConfiguration = default, global::System.Threading.CancellationToken cancellationToken = default)
            {
                _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
                var requestInfo = ToPutRequestInformation(body, requestConfiguration);
                var errorMapping = new Dictionary<string, global::Microsoft.Kiota.Abstractions.Serialization.ParsableFactory<global::Microsoft.Kiota.Abstractions.Serialization.IParsable>>
                {
                    {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
                };
                return await this.RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.VacationSettings>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.VacationSettings.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
            }
            /// <summary>
            /// Gets vacation responder settings.
            /// </summary>
            /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
            /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
            public global::Microsoft.Kiota.Abstractions.RequestInformation ToGetRequestInformation(global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.VacationRequestBuilder.VacationRequestBuilderGetQueryParameters>>? requestConfiguration = default)
            {
                var requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.GET, UrlTemplate, PathParameters);
                requestInfo.Configure(requestConfiguration);
                requestInfo.Headers.TryAdd("Accept", "application/json");
                return requestInfo;
            }
            /// <summary>
            /// Updates vacation responder settings.
            /// </summary>
            /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
            /// <param name="body">The request body</param>
            /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
            public global::Microsoft.Kiota.Abstractions.RequestInformation ToPutRequestInformation(global::Google.Apis.Kiota.Gmail.Models.VacationSettings body, global::System.Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.VacationRequestBuilder.VacationRequestBuilderPutQueryParameters>>? requestConfiguration = default)
            {
                _ = body ?? throw new global::System.ArgumentNullException(nameof(body));
                var requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.CONNECT, UrlTemplate, PathParameters);
                requestInfo.Configure(requestConfiguration);
                requestInfo.Headers.TryAdd("Accept", "application/json");
                requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
                return requestInfo;
            }
            /// <summary>
            /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
            /// </summary>
            /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.VacationRequestBuilder"/></returns>
            /// <param name="rawUrl">The raw URL to use for the request builder.</param>
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.VacationRequestBuilder WithUrl(string rawUrl)
            {
                return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.VacationRequestBuilder(rawUrl, RequestAdapter);
            }
            /// <summary>
            /// Gets vacation responder settings.
            /// </summary>
            [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
            public class VacationRequestBuilderGetQueryParameters 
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
                public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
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
                public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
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
            /// Gets vacation responder settings.
            /// </summary>
            [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS0618
            [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
            public class VacationRequestBuilderGetRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.VacationRequestBuilder.VacationRequestBuilderGetQueryParameters>
            {
            }
#pragma warning restore CS0618
            /// <summary>
            /// Updates vacation responder settings.
            /// </summary>
            [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
            public class VacationRequestBuilderPutQueryParameters 
            {
                /// <summary>
                /// V1 error format.
                /// </summary>
                [Obsolete("This property is deprecated, use XgafvAsPutXgafvQueryParameterType instead")]
                [Microsoft.Kiota.Abstractions.QueryParameter("%24%2Exgafv")]
                public string? Xgafv { get; set; }
                /// <summary>
                /// V1 error format.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("%24%2Exgafv")]
                public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.PutXgafvQueryParameterType? XgafvAsPutXgafvQueryParameterType { get; set; }
#nullable restore
                /// <summary>
                /// OAuth access token.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("access_token")]
                public string? AccessToken { get; set; }
                /// <summary>
                /// Data format for response.
                /// </summary>
                [Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
                [Microsoft.Kiota.Abstractions.QueryParameter("alt")]
                public string? Alt { get; set; }
                /// <summary>
                /// Data format for response.
                /// </summary>
                [Microsoft.Kiota.Abstractions.QueryParameter("alt")]
                public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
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
            /// Updates vacation responder settings.
            /// </summary>
            [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS0618
            [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
            public class VacationRequestBuilderPutRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Vacation.VacationRequestBuilder.VacationRequestBuilderPutQueryParameters>
            {
            }
#pragma warning restore CS0618
        }
    }
