#pragma warning disable CS0618
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.Item;
using Google.Apis.Kiota.Gmail.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates
{
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\settings\delegates
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class DelegatesRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Gmail.gmail.v1.users.item.settings.delegates.item collection
        /// </summary>
        /// <param name="position">Unique identifier of the item</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.Item.WithDelegateEmailItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.Item.WithDelegateEmailItemRequestBuilder this[string position]
        {
            // Each call to the indexer returns a new builder, so builders taken for different
            // delegates do not share state.
            get
            {
                // The path parameters are copied so that adding "delegateEmail" does not change
                // this builder's dictionary. Without the copy, a second indexer call would throw
                // on the duplicate key in Add.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Add throws if "delegateEmail" is already in the copy. The value is stored
                // unchanged, and escaping is left to the template expansion at request time.
                urlTplParams.Add("delegateEmail", position);
                return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.Item.WithDelegateEmailItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }

        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public DelegatesRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/delegates{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public DelegatesRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/delegates{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Lists the delegates for the specified account. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.ListDelegatesResponse"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.ListDelegatesResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder.DelegatesRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0612,CS0618
            // The request is built by the shared helper, so the list call and hand-built GET
            // requests stay identical.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The "XXX" key catches every error status, so any 4XX or 5XX response is thrown as a
            // GoogleApiException.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The response is deserialized as a ListDelegatesResponse. The result may be null when
            // the body is empty.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ListDelegatesResponse>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ListDelegatesResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
#pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Adds a delegate with its verification status set directly to accepted, without sending any verification email. The delegate user must be a member of the same Google Workspace organization as the delegator user. Gmail imposes limitations on the number of delegates and delegators each user in a Google Workspace organization can have. These limits depend on your organization, but in general each user can have up to 25 delegates and up to 10 delegators. Note that a delegate user must be referred to by their primary email address, and not an email alias. Also note that when a new delegate is created, there may be up to a one minute delay before the new delegate is available for use. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.DelegateObject"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.DelegateObject?> PostAsync(global::Google.Apis.Kiota.Gmail.Models.DelegateObject body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder.DelegatesRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
#pragma warning disable CS0612,CS0618
            // A null body is rejected here, before any request is built, so the caller gets an
            // ArgumentNullException rather than a failed or empty POST.
            if(body == null) throw new ArgumentNullException(nameof(body));
            // ToPostRequestInformation checks body again because it is public and can be called on
            // its own.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // The catch-all error mapping is the same as for the list call.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The response is read as a DelegateObject using the same model type as the request
            // body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.DelegateObject>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.DelegateObject.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
#pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Lists the delegates for the specified account. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder.DelegatesRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0612,CS0618
            // The template needs only "userId" here. "delegateEmail" belongs to the per-delegate
            // builder returned by the indexer.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // This runs before the header default, so the caller's Accept header takes precedence.
            requestInfo.Configure(requestConfiguration);
            // The default is not forced over a caller-supplied value, because TryAdd leaves an
            // existing Accept in place.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
#pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Adds a delegate with its verification status set directly to accepted, without sending any verification email. The delegate user must be a member of the same Google Workspace organization as the delegator user. Gmail imposes limitations on the number of delegates and delegators each user in a Google Workspace organization can have. These limits depend on your organization, but in general each user can have up to 25 delegates and up to 10 delegators. Note that a delegate user must be referred to by their primary email address, and not an email alias. Also note that when a new delegate is created, there may be up to a one minute delay before the new delegate is available for use. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Gmail.Models.DelegateObject body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder.DelegatesRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
#pragma warning disable CS0612,CS0618
            // The null check is repeated for callers who build the POST without going through
            // PostAsync.
            if(body == null) throw new ArgumentNullException(nameof(body));
            // A POST goes to the collection URL, and the new delegate is described only by the
            // body, not by the path.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configuration is applied before the content is set. Body serialization below
            // therefore is not affected by what the configure delegate does, apart from headers
            // the serializer itself sets.
            requestInfo.Configure(requestConfiguration);
            // This default leaves a caller-set Accept header untouched.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The body is serialized as JSON through the adapter's serialization factory, which
            // also sets the Content-Type header. An adapter without a JSON writer registered for
            // "application/json" cannot build this request.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
#pragma warning restore CS0612,CS0618
        }
        /// <summary>
        /// Returns a <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder"/>
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder WithUrl(string rawUrl)
        {
            // The returned builder ignores the current path parameters and uses rawUrl as given.
            // The indexer on that builder then copies whatever parameters the raw-URL constructor
            // set up.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Request builder for GET https://gmail.googleapis.com/gmail/v1/users/{userId}/settings/delegates
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class DelegatesRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder.DelegatesRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Request builder for POST https://gmail.googleapis.com/gmail/v1/users/{userId}/settings/delegates
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class DelegatesRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Delegates.DelegatesRequestBuilder.DelegatesRequestBuilderPostQueryParameters>
        {
        }

        /// <summary>
        /// Lists the delegates for the specified account. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class DelegatesRequestBuilderGetQueryParameters
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Data format for response.
            /// [Default: json] [Enum: json, media, proto]
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
            /// [Default: json] [Enum: json, media, proto]
            /// </summary>
            [QueryParameter("alt")]
            public GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// [Default: true]
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Upload protocol for media (e.g. "raw", "multipart").
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. "media", "multipart").
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// V1 error format.
            /// [Enum: 1, 2]
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// V1 error format.
            /// [Enum: 1, 2]
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Adds a delegate with its verification status set directly to accepted, without sending any verification email. The delegate user must be a member of the same Google Workspace organization as the delegator user. Gmail imposes limitations on the number of delegates and delegators each user in a Google Workspace organization can have. These limits depend on your organization, but in general each user can have up to 25 delegates and up to 10 delegators. Note that a delegate user must be referred to by their primary email address, and not an email alias. Also note that when a new delegate is created, there may be up to a one minute delay before the new delegate is available for use. This method is only available to service account clients that have been delegated domain-wide authority.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class DelegatesRequestBuilderPostQueryParameters
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Data format for response.
            /// [Default: json] [Enum: json, media, proto]
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Data format for response.
            /// [Default: json] [Enum: json, media, proto]
            /// </summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// [Default: true]
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Upload protocol for media (e.g. "raw", "multipart").
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. "media", "multipart").
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// V1 error format.
            /// [Enum: 1, 2]
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// V1 error format.
            /// [Enum: 1, 2]
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
    }
}
