using RenriVel.Licensing.Client.Generated.FentaTix.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Licensing.Client.Generated.FentaTix.Api.FentaTix.CreateLicense {
    /// <summary>
    /// Builds and executes requests for operations under \api\FentaTix\create-license
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class CreateLicenseRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new CreateLicenseRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CreateLicenseRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/FentaTix/create-license", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new CreateLicenseRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public CreateLicenseRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/FentaTix/create-license", rawUrl) {
        }
        /// <summary>
        /// Create a new FentaTix license.
        /// </summary>
        /// <returns>A <see cref="ActivationKeyDto"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public async Task<global::RenriVel.Licensing.Client.Generated.FentaTix.Models.ActivationKeyDto> PostAsync(global::RenriVel.Licensing.Client.Generated.FentaTix.Models.CreateFentaTixLicenseDto body, Action<RequestConfiguration<DefaultQueryParameters>> requestConfiguration = default, CancellationToken cancellationToken = default) {
            // The body must not be null, because it becomes the JSON request content.
            if(body == null) throw new ArgumentNullException(nameof(body));
            // The request is built separately so that callers can inspect it, or send it
            // themselves, through the same method.
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // Keys are HTTP status codes. A 400 reply is raised as ErrorDto and a 403 reply as
            // ProblemDetails. Other failing statuses are not in this map and are left to the
            // adapter's default error handling.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                { "400", global::RenriVel.Licensing.Client.Generated.FentaTix.Models.ErrorDto.CreateFromDiscriminatorValue },
                { "403", global::RenriVel.Licensing.Client.Generated.FentaTix.Models.ProblemDetails.CreateFromDiscriminatorValue },
            };
            // On success the body is parsed into ActivationKeyDto. ConfigureAwait(false) avoids
            // resuming on the caller's synchronization context.
            return await RequestAdapter.SendAsync<global::RenriVel.Licensing.Client.Generated.FentaTix.Models.ActivationKeyDto>(requestInfo, global::RenriVel.Licensing.Client.Generated.FentaTix.Models.ActivationKeyDto.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Create a new FentaTix license.
        /// </summary>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        public RequestInformation ToPostRequestInformation(global::RenriVel.Licensing.Client.Generated.FentaTix.Models.CreateFentaTixLicenseDto body, Action<RequestConfiguration<DefaultQueryParameters>> requestConfiguration = default) {
            // This duplicates the null check so that callers who only build the request get the
            // same error.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // The caller's configuration is applied before the headers below. TryAdd then leaves
            // any Accept header the caller set in place.
            requestInfo.Configure(requestConfiguration);
            // TryAdd does not overwrite an existing Accept header. The q=0.9 weight ranks plain
            // text below JSON.
            requestInfo.Headers.TryAdd("Accept", "application/json, text/plain;q=0.9");
            // The body is serialized as JSON through the adapter's registered writer factory.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <returns>A <see cref="CreateLicenseRequestBuilder"/></returns>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        public CreateLicenseRequestBuilder WithUrl(string rawUrl) {
            // This builder ignores the path parameters and targets rawUrl as given.
            return new global::RenriVel.Licensing.Client.Generated.FentaTix.Api.FentaTix.CreateLicense.CreateLicenseRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// This type is kept only for callers who still use it. It adds nothing to the generic
        /// configuration class.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
#pragma warning disable CS1591
        public class CreateLicenseRequestBuilderPostRequestConfiguration : RequestConfiguration<DefaultQueryParameters> {
#pragma warning restore CS1591
        }
    }
}
