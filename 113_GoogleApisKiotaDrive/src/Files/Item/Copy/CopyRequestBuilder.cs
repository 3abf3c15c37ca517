using Google.Apis.Kiota.Drive.Models;
using Google.Apis.Kiota.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using HttpMethod = Microsoft.Kiota.Abstractions.Method;
namespace Google.Apis.Kiota.Drive.Files.Item.Copy {
    /// <summary>
    /// Builds and executes requests for operations under \files\{fileId}\copy
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class CopyRequestBuilder : BaseRequestBuilder {
        /// <summary>Instantiates a new <see cref="CopyRequestBuilder"/> and sets the default values.</summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CopyRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/copy{?%24%2Exgafv*,access_token*,alt*,callback*,enforceSingleParent*,fields*,ignoreDefaultVisibility*,includeLabels*,includePermissionsForView*,keepRevisionForever*,key*,oauth_token*,ocrLanguage*,prettyPrint*,quotaUser*,supportsAllDrives*,supportsTeamDrives*,uploadType*,upload_protocol*}", pathParameters) {
        }
        /// <summary>Instantiates a new <see cref="CopyRequestBuilder"/> and sets the default values.</summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CopyRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/files/{fileId}/copy{?%24%2Exgafv*,access_token*,alt*,callback*,enforceSingleParent*,fields*,ignoreDefaultVisibility*,includeLabels*,includePermissionsForView*,keepRevisionForever*,key*,oauth_token*,ocrLanguage*,prettyPrint*,quotaUser*,supportsAllDrives*,supportsTeamDrives*,uploadType*,upload_protocol*}", rawUrl) {
        }
        /// <summary>
        /// Creates a copy of a file and applies any requested updates with patch semantics. Folders cannot be copied.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <exception cref="global::System.Threading.Tasks.TaskCanceledException">Thrown when the request times out or is cancelled.</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 401</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 4XX</exception>
        /// <exception cref="global::Google.Apis.Kiota.Models.GoogleApiException">When receiving a 5XX</exception>
        public async Task<FileObject?> PostAsync(FileObject body, Action<RequestConfiguration<CopyRequestBuilder.CopyRequestBuilderPostQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // A null body is rejected before the request is built, so no request object is created
            // and nothing is sent for a missing body.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // Building the request repeats the null check, so ToPostRequestInformation is also
            // safe to call directly without going through this method.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // Any error status, including 4XX and 5XX, is turned into GoogleApiException by the
            // "XXX" catch-all key.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "XXX", global::Google.Apis.Kiota.Models.GoogleApiException.CreateFromDiscriminatorValue }
            };
            // On success the service returns the new copy's metadata, deserialized as a
            // FileObject; the result is nullable for an empty response body.
            return await RequestAdapter.SendAsync<FileObject>(requestInfo, global::Google.Apis.Kiota.Drive.Models.FileObject.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Creates a copy of a file and applies any requested updates with patch semantics. Folders cannot be copied.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        public RequestInformation ToPostRequestInformation(FileObject body, Action<RequestConfiguration<CopyRequestBuilder.CopyRequestBuilderPostQueryParameters>>? requestConfiguration = default) {
            // The check is repeated here because this method is public and can be called without
            // PostAsync.
            _ = body ?? throw new ArgumentNullException(nameof(body));
            // The file id comes from the path parameters, so the source is named in the URL; the
            // body only describes changes to apply to the copy.
            var requestInfo = new RequestInformation(HttpMethod.POST, UrlTemplate, PathParameters);
            // Configure must run before SetContentFromParsable so that caller options are applied
            // first; the body set below replaces any content the callback put on the request.
            requestInfo.Configure(requestConfiguration);
            // TryAdd keeps a caller-set Accept header rather than overwriting it.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            // The FileObject body is serialized to JSON through the adapter's serializer; only the
            // fields set on it are sent, which gives the copy its patch semantics.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="CopyRequestBuilder"/></returns>
        public CopyRequestBuilder WithUrl(string rawUrl) {
            // The raw URL replaces the template, so query options such as supportsAllDrives set on
            // this builder do not carry over.
            return new CopyRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Creates a copy of a file and applies any requested updates with patch semantics. Folders cannot be copied.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public class CopyRequestBuilderPostQueryParameters {
            /// <summary>OAuth access token.</summary>
            [QueryParameter("access_token")]
            public string? AccessToken { get; set; }
#nullable enable
            /// <summary>Data format for the response.</summary>
            [Obsolete("This property is deprecated, use AltAsPostAltQueryParameterType instead")]
            [QueryParameter("alt")]
            public string? Alt { get; set; }
            /// <summary>Data format for the response.</summary>
            [QueryParameter("alt")]
            public PostAltQueryParameterType? AltAsPostAltQueryParameterType { get; set; }
            /// <summary>JSONP</summary>
            [QueryParameter("callback")]
            public string? Callback { get; set; }
            /// <summary>Deprecated: Copying files into multiple folders is no longer supported. Use shortcuts instead.</summary>
            [QueryParameter("enforceSingleParent")]
            public bool? EnforceSingleParent { get; set; }
            /// <summary>Selector specifying which fields to include in a partial response.</summary>
            [QueryParameter("fields")]
            public string? Fields { get; set; }
            /// <summary>Whether to ignore the domain&apos;s default visibility settings for the created file. Domain administrators can choose to make all uploaded files visible to the domain by default; this parameter bypasses that behavior for the request. Permissions are still inherited from parent folders.</summary>
            [QueryParameter("ignoreDefaultVisibility")]
            public bool? IgnoreDefaultVisibility { get; set; }
            /// <summary>A comma-separated list of IDs of labels to include in the &lt;code&gt;labelInfo&lt;/code&gt; part of the response.</summary>
            [QueryParameter("includeLabels")]
            public string? IncludeLabels { get; set; }
            /// <summary>Specifies which additional view&apos;s permissions to include in the response.</summary>
            [QueryParameter("includePermissionsForView")]
            public string? IncludePermissionsForView { get; set; }
            /// <summary>Whether to set the &apos;keepForever&apos; field in the new head revision. This is only applicable to files with binary content in Google Drive. Only 200 revisions for the file can be kept forever. If the limit is reached, try deleting pinned revisions.</summary>
            [QueryParameter("keepRevisionForever")]
            public bool? KeepRevisionForever { get; set; }
            /// <summary>API key. Your API key identifies your project and provides you with API access, quota, and reports. Required unless you provide an OAuth 2.0 token.</summary>
            [QueryParameter("key")]
            public string? Key { get; set; }
            /// <summary>OAuth 2.0 token for the current user.</summary>
            [QueryParameter("oauth_token")]
            public string? OauthToken { get; set; }
            /// <summary>A language hint for OCR processing during image import (ISO 639-1 code).</summary>
            [QueryParameter("ocrLanguage")]
            public string? OcrLanguage { get; set; }
            /// <summary>Returns response with indentations and line breaks.</summary>
            [QueryParameter("prettyPrint")]
            public bool? PrettyPrint { get; set; }
            /// <summary>Available to use for quota purposes for server-side applications. Can be any arbitrary string assigned to a user, but should not exceed 40 characters.</summary>
            [QueryParameter("quotaUser")]
            public string? QuotaUser { get; set; }
            /// <summary>Whether the requesting application supports both My Drives and shared drives.</summary>
            [QueryParameter("supportsAllDrives")]
            public bool? SupportsAllDrives { get; set; }
            /// <summary>Deprecated: Use &lt;code&gt;supportsAllDrives&lt;/code&gt; instead.</summary>
            [QueryParameter("supportsTeamDrives")]
            public bool? SupportsTeamDrives { get; set; }
            /// <summary>Upload protocol for media.</summary>
            [QueryParameter("upload_protocol")]
            public string? UploadProtocol { get; set; }
            /// <summary>Legacy upload protocol for media (e.g. &quot;media&quot;, &quot;multipart&quot;).</summary>
            [QueryParameter("uploadType")]
            public string? UploadType { get; set; }
            /// <summary>V1 error format.</summary>
            [Obsolete("This property is deprecated, use XgafvAsPostXgafvQueryParameterType instead")]
            [QueryParameter("%24%2Exgafv")]
            public string? Xgafv { get; set; }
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
        public class CopyRequestBuilderPostRequestConfiguration : RequestConfiguration<CopyRequestBuilder.CopyRequestBuilderPostQueryParameters> {
        }
    }
}
