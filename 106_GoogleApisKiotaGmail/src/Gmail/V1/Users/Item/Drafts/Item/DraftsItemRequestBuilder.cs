using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item;
using Google.Apis.Kiota.Gmail.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item
{
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\drafts\{id}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public class DraftsItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder"/> and sets the default values.</summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public DraftsItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/drafts/{id}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,format*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder"/> and sets the default values.</summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public DraftsItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/drafts/{id}{?%24%2Exgafv*,access_token*,alt*,callback*,fields*,format*,key*,oauth_token*,prettyPrint*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Immediately and permanently deletes the specified draft. Does not simply trash it.
        /// </summary>
        /// <returns>A Task representing the asynchronous operation.</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to cancel the request</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task DeleteAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder.DraftsItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Builds the request first, so any configuration callback runs before anything is sent
            // over the network.
            var requestInfo = ToDeleteRequestInformation(requestConfiguration);
            // Every 4XX or 5XX status maps to one error type through the "XXX" wildcard key. A new
            // status-specific entry would take precedence over it for that code.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // Uses the no-content send, so any response body on success is ignored and the caller
            // gets only completion or an exception.
            await RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets the specified draft.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.Draft"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to cancel the request</param>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.Draft?> GetAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder.DraftsItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Query options set through the callback, such as format or fields, end up in the URL
            // template expansion here.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // A single wildcard entry turns every error status into a GoogleApiException built
            // from the response body.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // The result is nullable because the adapter may return null when the response carries
            // no body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.Draft>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.Draft.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Replaces a draft's content.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.Draft"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to cancel the request</param>
        /// <exception cref="global::System.ArgumentNullException">When <paramref name="body"/> is null</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::Google.Apis.Kiota.Gmail.Models.Draft?> PutAsync(global::Google.Apis.Kiota.Gmail.Models.Draft body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder.DraftsItemRequestBuilderPutQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // Checked before the request is built, so a null body fails fast without touching the
            // adapter or the network.
            if(body == null)
                throw new ArgumentNullException(nameof(body));
            // The body is serialized during this call, so changes to the Draft after this line are
            // not sent.
            var requestInfo = ToPutRequestInformation(body, requestConfiguration);
            // Shares the same wildcard error mapping as get and delete, so callers handle one
            // exception type for all three.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue },
            };
            // Returns the Draft as the service sends it back after replacement, which may differ
            // from the one sent.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Gmail.Models.Draft>(requestInfo, global::Google.Apis.Kiota.Gmail.Models.Draft.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Immediately and permanently deletes the specified draft. Does not simply trash it.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToDeleteRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder.DraftsItemRequestBuilderDeleteQueryParameters>>? requestConfiguration = default)
        {
            // The URL template and path parameters come from the constructor. The {userId} and
            // {id} entries must already be present, or the path cannot be expanded.
            var requestInfo = new RequestInformation(Method.DELETE, UrlTemplate, PathParameters);
            // Configuration runs before the Accept header is added. A caller-supplied Accept
            // header therefore wins, because TryAdd does not overwrite it.
            requestInfo.Configure(requestConfiguration);
            // Requests JSON even though a successful delete carries no content, so error bodies
            // can still be parsed into GoogleApiException.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Gets the specified draft.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder.DraftsItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // GET shares the one URL template. Only query parameters that are set are expanded,
            // because each is marked optional with '*'.
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            // Applied before the default header, so caller headers and options take priority.
            requestInfo.Configure(requestConfiguration);
            // TryAdd leaves an Accept header the caller already set in place.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Replaces a draft's content.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <exception cref="global::System.ArgumentNullException">When <paramref name="body"/> is null</exception>
        public RequestInformation ToPutRequestInformation(global::Google.Apis.Kiota.Gmail.Models.Draft body, Action<RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder.DraftsItemRequestBuilderPutQueryParameters>>? requestConfiguration = default)
        {
            // Repeats the null check so that callers building the request directly, without
            // PutAsync, get the same guarantee.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.PUT, UrlTemplate, PathParameters);
            // Configure runs before the content is set, so the body's Content-Type is fixed by the
            // next lines whatever headers the configuration added.
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // Serializes the draft as JSON through the adapter's serializer factory, so the
            // adapter must have a JSON writer registered for this content type.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder WithUrl(string rawUrl)
        {
            // The new builder uses rawUrl as-is, and the template and path parameters of this
            // instance are not carried over. Only the adapter is shared.
            return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Immediately and permanently deletes the specified draft. Does not simply trash it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
        public class DraftsItemRequestBuilderDeleteQueryParameters
        {
            /// <summary>
            /// Each property maps to the query name in the attribute. A null value is left out of
            /// the URL.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Both this string and the typed property below write to "alt". Setting both gives two
            /// values for one key, so set only one.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsDeleteAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>
            /// Typed form of "alt", limited to json, media or proto. It is written using the
            /// EnumMember values.
            /// </summary>
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DeleteAltQueryParameterType? AltAsDeleteAltQueryParameterType { get; set; }
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            [QueryParameter("key")]
            public string? Key { get; set; }
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>
            /// Nullable so that leaving it unset omits the parameter and the service default
            /// applies.
            /// </summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>
            /// Maps to the percent-encoded name "$.xgafv", matching the template entry. It shares
            /// that key with the typed property below.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsDeleteXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            /// <summary>
            /// Typed form of "$.xgafv", restricted to the values "1" and "2".
            /// </summary>
            [QueryParameter("%24%2Exgafv")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DeleteXgafvQueryParameterType? XgafvAsDeleteXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
        public class DraftsItemRequestBuilderDeleteRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder.DraftsItemRequestBuilderDeleteQueryParameters>
        {
        }
        /// <summary>
        /// Gets the specified draft.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
        public class DraftsItemRequestBuilderGetQueryParameters
        {
            /// <summary>
            /// Same parameter set as delete, plus "format" for choosing how much of the draft is
            /// returned.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Both this string and the typed property below write to "alt", so set only one of
            /// them.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsGetAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.GetAltQueryParameterType? AltAsGetAltQueryParameterType { get; set; }
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>
            /// Free-form string that the client does not check. Invalid values are rejected only by
            /// the service.
            /// </summary>
            [QueryParameter("format")]
            public string? Format { get; set; }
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
            /// <summary>
            /// Maps to "$.xgafv", percent-encoded to match the URL template. It shares that key
            /// with the typed property below.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsGetXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            [QueryParameter("%24%2Exgafv")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.GetXgafvQueryParameterType? XgafvAsGetXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
        public class DraftsItemRequestBuilderGetRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder.DraftsItemRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Replaces a draft's content.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
        public class DraftsItemRequestBuilderPutQueryParameters
        {
            /// <summary>
            /// Same parameter set as delete. The body is sent separately and is not part of these
            /// parameters.
            /// </summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>
            /// Both this string and the typed property below write to "alt", so set only one of
            /// them.
            /// </summary>
            [Obsolete("This property is deprecated, use AltAsPutAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            [QueryParameter("alt")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.PutAltQueryParameterType? AltAsPutAltQueryParameterType { get; set; }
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
            /// <summary>
            /// Maps to "$.xgafv", percent-encoded to match the URL template. It shares that key
            /// with the typed property below.
            /// </summary>
            [Obsolete("This property is deprecated, use XgafvAsPutXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
            [QueryParameter("%24%2Exgafv")]
            public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.PutXgafvQueryParameterType? XgafvAsPutXgafvQueryParameterType { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
        public class DraftsItemRequestBuilderPutRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Item.DraftsItemRequestBuilder.DraftsItemRequestBuilderPutQueryParameters>
        {
        }
    }
    /// <summary>
    /// Immediately and permanently deletes the specified draft. Does not simply trash it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum DeleteAltQueryParameterType
    {
        /// <summary>
        /// The EnumMember value is the literal text placed in the query string. Renaming the member
        /// does not change the wire value, but editing Value does.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// Immediately and permanently deletes the specified draft. Does not simply trash it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum DeleteXgafvQueryParameterType
    {
        /// <summary>
        /// The member names One and Two stand for the wire strings "1" and "2", not for the numeric
        /// enum values, which are 0 and 1.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
    /// <summary>
    /// Gets the specified draft.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType
    {
        /// <summary>
        /// The wire value sent for "alt" comes from the attribute, not from the member name.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// Gets the specified draft.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum GetXgafvQueryParameterType
    {
        /// <summary>
        /// The EnumMember strings "1" and "2" are what is sent, independent of the enum's ordinal
        /// values.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
    /// <summary>
    /// Replaces a draft's content.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PutAltQueryParameterType
    {
        /// <summary>
        /// This is a separate type from the delete and get enums, even though the values are the
        /// same, so none of them can be swapped for another without conversion.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// Replaces a draft's content.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PutXgafvQueryParameterType
    {
        /// <summary>
        /// The wire strings are "1" and "2". The ordinals 0 and 1 are never sent.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
