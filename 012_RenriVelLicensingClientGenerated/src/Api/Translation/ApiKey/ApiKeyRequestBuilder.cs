using RenriVel.Licensing.Client.Generated.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System;
namespace RenriVel.Licensing.Client.Generated.Api.Translation.ApiKey {
    /// <summary>
    /// Builds and executes requests for operations under \Api\Translation\api-key
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ApiKeyRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new ApiKeyRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ApiKeyRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Translation/api-key{?ApplicationName*,Guid*,HwGuid*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new ApiKeyRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ApiKeyRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Translation/api-key{?ApplicationName*,Guid*,HwGuid*}", rawUrl) {
        }
        /// <summary>
        /// Represents public endpoint methods for updates.
        /// </summary>
        /// <returns>A TranslationApiKeyDto</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        public async Task<TranslationApiKeyDto?> GetAsync(Action<RequestConfiguration<ApiKeyRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // ApplicationName, Guid and HwGuid are sent only when set, as optional query entries
            // on api-key.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // Only 400, 404 and 500 are mapped to ErrorDto; any other failing status falls back to
            // the adapter's default exception.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"400", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
                {"404", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
                {"500", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
            };
            // Unlike the update endpoints, the body is parsed as JSON into a TranslationApiKeyDto
            // instead of being returned as raw text.
            return await RequestAdapter.SendAsync<TranslationApiKeyDto>(requestInfo, global::RenriVel.Licensing.Client.Generated.Models.TranslationApiKeyDto.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Represents public endpoint methods for updates.
        /// </summary>
        /// <returns>A RequestInformation</returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<ApiKeyRequestBuilderGetQueryParameters>>? requestConfiguration = default) {
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            // JSON is preferred over plain text, matching the parsed result, and TryAdd keeps any
            // Accept value the caller already set.
            requestInfo.Headers.TryAdd("Accept", "application/json, text/plain;q=0.9");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="ApiKeyRequestBuilder" /></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public ApiKeyRequestBuilder WithUrl(string rawUrl) {
            // The raw URL replaces the template, so any query values set later through
            // requestConfiguration are not expanded into it.
            return new ApiKeyRequestBuilder(rawUrl, RequestAdapter);
        }
#nullable disable
#pragma warning disable CS1591
        /// <summary>
        /// Represents public endpoint methods for updates.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class ApiKeyRequestBuilderGetQueryParameters {
#nullable restore
#pragma warning restore CS1591
            /// <summary>
            /// These names must match the template's query keys, ApplicationName, Guid and HwGuid,
            /// exactly; a null value is left out of the URL.
            /// </summary>
            public string? ApplicationName { get; set; }
            public string? Guid { get; set; }
            public string? HwGuid { get; set; }
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class ApiKeyRequestBuilderGetRequestConfiguration : RequestConfiguration<ApiKeyRequestBuilderGetQueryParameters> {
        }
    }
}
