#pragma warning disable CS0618
using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.Tasks.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
namespace Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move
{
    /// <summary>
    /// Builds and executes requests for operations under \tasks\{tasklist}\tasks\{task}\move
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class MoveRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move.MoveRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public MoveRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/tasks/v1/lists/{tasklist}/tasks/{task}/move{?%24%2Exgafv*,access_token*,alt*,callback*,destinationTasklist*,fields*,key*,oauth_token*,parent*,prettyPrint*,previous*,quotaUser*,uploadType*,upload_protocol*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move.MoveRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public MoveRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/tasks/v1/lists/{tasklist}/tasks/{task}/move{?%24%2Exgafv*,access_token*,alt*,callback*,destinationTasklist*,fields*,key*,oauth_token*,parent*,prettyPrint*,previous*,quotaUser*,uploadType*,upload_protocol*}", rawUrl)
        {
        }
        /// <summary>
        /// Moves the specified task to another position in the task list. This can include putting it as a child task under a new parent and/or move it to a different position among its sibling tasks. 
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Tasks.Models.TaskObject"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<global::Google.Apis.Kiota.Tasks.Models.TaskObject?> PostAsync(Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move.MoveRequestBuilder.MoveRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // POST is used with no body. Where the task goes is set only by the
            // destinationTasklist, parent and previous query options in the configuration.
            var requestInfo = ToPostRequestInformation(requestConfiguration);
            // The "XXX" key maps every error status to GoogleApiException, as on the task builder.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                {"XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue},
            };
            // The moved task is returned as the service reports it. It is nullable when the
            // response has no body.
            return await RequestAdapter.SendAsync<global::Google.Apis.Kiota.Tasks.Models.TaskObject>(requestInfo, global::Google.Apis.Kiota.Tasks.Models.TaskObject.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Moves the specified task to another position in the task list. This can include putting it as a child task under a new parent and/or move it to a different position among its sibling tasks. 
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(Action<RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move.MoveRequestBuilder.MoveRequestBuilderPostQueryParameters>>? requestConfiguration = default)
        {
            // The move template adds destinationTasklist, parent and previous to the shared query
            // options. When they are left null, the move happens within the current list at its
            // top level, in first position among the siblings.
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // The caller's query values must be applied here. Without them, no target position is
            // sent.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps any Accept header that a caller set during configuration.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move.MoveRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move.MoveRequestBuilder WithUrl(string rawUrl)
        {
            // Only the adapter is passed on, so the tasklist, task and move query values must all
            // already be in rawUrl.
            return new global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move.MoveRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Moves the specified task to another position in the task list. This can include putting it as a child task under a new parent and/or move it to a different position among its sibling tasks. 
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class MoveRequestBuilderPostQueryParameters
        {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
#nullable enable
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
#nullable restore
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Task list Identifier of the destination task list. If set, the task is moved to that list. Optional.</summary>
            [QueryParameter("destinationTasklist")]
            public string? DestinationTasklist { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>Parent task identifier. If the task is created at the top level, this parameter is omitted. Optional.</summary>
            [QueryParameter("parent")]
            public string? Parent { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Previous sibling task identifier. If the task is moved to the first position among its siblings, this parameter is omitted. Optional.</summary>
            [QueryParameter("previous")]
            public string? Previous { get; set; }
            /// <summary>An opaque string that represents a user for quota purposes. Must not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Upload protocol for media (e.g. "raw", "multipart").</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. "media", "multipart").</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
#nullable enable
            /// <summary>V1 error format.</summary>
            [QueryParameter("%24%2Exgafv")]
            public PostXgafvQueryParameterType? XgafvAsPostXgafvQueryParameterType { get; set; }
#nullable restore
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class MoveRequestBuilderPostRequestConfiguration : RequestConfiguration<global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.Item.Move.MoveRequestBuilder.MoveRequestBuilderPostQueryParameters>
        {
        }
    }
}
#pragma warning restore CS0618
