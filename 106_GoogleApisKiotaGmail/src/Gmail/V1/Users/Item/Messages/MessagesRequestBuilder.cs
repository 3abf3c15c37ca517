#pragma warning disable CS0618
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchModify;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Import;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Send;
using Google.Apis.Kiota.Gmail.Models;
using Google.Apis.Kiota.Models;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages {
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\messages
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public class MessagesRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Builds and executes requests for operations under \gmail\v1\users\{userId}\messages\batchDelete
        /// </summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder BatchDelete
        {
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete.BatchDeleteRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Builds and executes requests for operations under \gmail\v1\users\{userId}\messages\batchModify
        /// </summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchModify.BatchModifyRequestBuilder BatchModify
        {
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchModify.BatchModifyRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Builds and executes requests for operations under \gmail\v1\users\{userId}\messages\import
        /// </summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Import.ImportRequestBuilder Import
        {
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Import.ImportRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Builds and executes requests for operations under \gmail\v1\users\{userId}\messages\send
        /// </summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Send.SendRequestBuilder Send
        {
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Send.SendRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Gmail.gmail.v1.users.item.messages.item collection
        /// </summary>
        /// <param name="position">The id of the message to retrieve.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder this[string position]
        {
            get
            {
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                urlTplParams.Add("%2Did", position);
                return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.ItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public MessagesRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/messages{?%24%2Exgafv*,access_token*,alt*,callback*,deleted*,fields*,includeSpamTrash*,internalDateSource*,key*,labelIds*,maxResults*,oauth_token*,pageToken*,prettyPrint*,q*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public MessagesRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/messages{?%24%2Exgafv*,access_token*,alt*,callback*,deleted*,fields*,includeSpamTrash*,internalDateSource*,key*,labelIds*,maxResults*,oauth_token*,pageToken*,prettyPrint*,q*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Lists the messages in the user's mailbox. For example usage, see [List Gmail messages](/gmail/api/guides/list-messages).
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.ListMessagesResponse"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 400 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 401 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 403 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 404 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 500 status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.ListMessagesResponse?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder.MessagesRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.ListMessagesResponse>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.ListMessagesResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Directly inserts a message into only this user's mailbox similar to `IMAP APPEND`, bypassing most scanning and classification. Does not send a message.
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.Message"/></returns>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 400 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 401 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 403 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 404 status code</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 500 status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.Message?> PostAsync(global::Google.Apis.Kiota.Gmail.Models.Message body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder.MessagesRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.Message>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.Message.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Lists the messages in the user's mailbox. For example usage, see [List Gmail messages](/gmail/api/guides/list-messages).
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder.MessagesRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Directly inserts a message into only this user's mailbox similar to `IMAP APPEND`, bypassing most scanning and classification. Does not send a message.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToPostRequestInformation(global::Google.Apis.Kiota.Gmail.Models.Message body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder.MessagesRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder WithUrl(string rawUrl)
        {
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Lists the messages in the user's mailbox. For example usage, see [List Gmail messages](/gmail/api/guides/list-messages).
        /// </summary>
        [GeneratedCode("Kiota", "1.0.0")]
        public class MessagesRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>
            /// Data format for response.
            /// This property is deprecated, use <see cref="AltAsGetAltQueryParameterType"/> instead
            /// </summary>
#pragma warning disable CS0618
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead", false)]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS0618
#nullable restore
            /// <summary>
            /// Data format for response.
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
            /// Include messages from `SPAM` and `TRASH` in the results.
            /// </summary>
            [QueryParameter("includeSpamTrash")]
            public bool? IncludeSpamTrash { get; set; }
            /// <summary>
            /// API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.
            /// </summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>
            /// Only return messages with labels that match all of the specified label IDs.
            /// </summary>
            [QueryParameter("labelIds")]
            public string? LabelIds { get; set; }
            /// <summary>
            /// Maximum number of messages to return. This field defaults to 100. The maximum allowed value for this field is 500.
            /// </summary>
            [QueryParameter("maxResults")]
            public int? MaxResults { get; set; }
            /// <summary>
            /// OAuth 2.0 token for the current user.
            /// </summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Page token to retrieve a specific page of results in the list.
            /// </summary>
            [QueryParameter("pageToken")]
            public string? PageToken { get; set; }
            /// <summary>
            /// Returns response with indentations and line breaks.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// Only return messages matching the specified query. Supports the same query format as the Gmail search box. For example, `&quot;from:someuser@example.com rfc822msgid: is:unread&quot;`. Parameter cannot be used when accessing the api using the gmail.metadata scope.
            /// </summary>
            [QueryParameter("q")]
            public string? Q { get; set; }
            /// <summary>
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Upload protocol for media (e.g. &quot;raw&quot;, &quot;multipart&quot;).
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// V1 error format.
            /// This property is deprecated, use <see cref="XgafvAsGetXgafvQueryParameterType"/> instead
            /// </summary>
#pragma warning disable CS0618
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead", false)]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS0618
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [GeneratedCode("Kiota", "1.0.0")]
        public class MessagesRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder.MessagesRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Directly inserts a message into only this user's mailbox similar to `IMAP APPEND`, bypassing most scanning and classification. Does not send a message.
        /// </summary>
        [GeneratedCode("Kiota", "1.0.0")]
        public class MessagesRequestBuilderPostQueryParameters 
        {
            /// <summary>
            /// OAuth access token.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>
            /// Data format for response.
            /// This property is deprecated, use <see cref="AltAsPostAltQueryParameterType"/> instead
            /// </summary>
#pragma warning disable CS0618
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead", false)]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#pragma warning restore CS0618
#nullable restore
            /// <summary>
            /// Data format for response.
            /// </summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>
            /// JSONP
            /// </summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>
            /// Marks the message as previously deleted by Gmail Vault.
            /// </summary>
            [QueryParameter("deleted")]
            public bool? Deleted { get; set; }
            /// <summary>
            /// Selector specifying which fields to include in a partial response.
            /// </summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// Source for Gmail's internal date of the message.
            /// </summary>
            [QueryParameter("internalDateSource")]
            public string? InternalDateSource { get; set; }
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
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>
            /// Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.
            /// </summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>
            /// Upload protocol for media (e.g. &quot;raw&quot;, &quot;multipart&quot;).
            /// </summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>
            /// Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).
            /// </summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// V1 error format.
            /// This property is deprecated, use <see cref="XgafvAsPostXgafvQueryParameterType"/> instead
            /// </summary>
#pragma warning disable CS0618
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead", false)]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#pragma warning restore CS0618
            /// <summary>
            /// V1 error format.
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [GeneratedCode("Kiota", "1.0.0")]
        public class MessagesRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder.MessagesRequestBuilderPostQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
