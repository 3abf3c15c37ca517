using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Licensing.Client.Generated.ZallaLio.Models;
namespace RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense {
    /// <summary>
    /// Builds and executes requests for operations under \api\ZallaLio\get-license
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class GetLicenseRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GetLicenseRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/ZallaLio/get-license{?domain*}", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GetLicenseRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/ZallaLio/get-license{?domain*}", rawUrl) {
        }
        /// <summary>
        /// Returns license information based on the specified domain.
        /// The GET method.
        /// </summary>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseDto"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public async Task<global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseDto?> GetAsync(Action<RequestConfiguration<global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder.GetLicenseRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
#nullable restore
#else
        public async Task<global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseDto> GetAsync(Action<RequestConfiguration<global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder.GetLicenseRequestBuilderGetQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
#endif
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"403", global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ProblemDetails.CreateFromDiscriminatorValue},
                {"404", global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ErrorDto.CreateFromDiscriminatorValue},
            };
            return await RequestAdapter.SendAsync<global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseDto>(requestInfo, global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseDto.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Returns license information based on the specified domain.
        /// The GET method.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder.GetLicenseRequestBuilderGetQueryParameters>>? requestConfiguration = default) {
#nullable restore
#else
        public RequestInformation ToGetRequestInformation(Action<RequestConfiguration<global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder.GetLicenseRequestBuilderGetQueryParameters>> requestConfiguration = default) {
#endif
            var requestInfo = new RequestInformation(Method.GET, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json, text/plain;q=0.9");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder WithUrl(string rawUrl) {
            return new global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Returns license information based on the specified domain.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class GetLicenseRequestBuilderGetQueryParameters {
#pragma warning restore CS1591
            /// <summary>The Domain which license information is being requested</summary>
        #pragma warning disable CS1591
#if NETSTANDARD2_1_OR_GREATER || NETCOREAPP3_1_OR_GREATER
#nullable enable
            [QueryParameter("domain")]
            public string? Domain { get; set; }
#nullable restore
#else
            [QueryParameter("domain")]
            public string Domain { get; set; }
#endif
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class GetLicenseRequestBuilderGetRequestConfiguration : RequestConfiguration<global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder.GetLicenseRequestBuilderGetQueryParameters> {
        }
    }
}
