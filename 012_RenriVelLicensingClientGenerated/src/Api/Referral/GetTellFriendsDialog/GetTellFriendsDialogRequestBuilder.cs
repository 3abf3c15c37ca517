#pragma warning disable CS0618
using RenriVel.Licensing.Client.Generated.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Licensing.Client.Generated.Api.Referral.GetTellFriendsDialog {
    /// <summary>
    /// Builds and executes requests for operations under \api\Referral\get-tell-friends-dialog
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class GetTellFriendsDialogRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new GetTellFriendsDialogRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GetTellFriendsDialogRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Referral/get-tell-friends-dialog", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new GetTellFriendsDialogRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public GetTellFriendsDialogRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Referral/get-tell-friends-dialog", rawUrl) {
        }
        /// <summary>
        /// Gets tell friends dialog information such as referral link, web-form URLs and submit button label.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A Task&lt;$TellFriendsDialogDto&gt;</returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ErrorDto">When receiving a 400 status code</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ErrorDto">When receiving a 404 status code</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ErrorDto">When receiving a 500 status code</exception>
        public async Task<global::RenriVel.Licensing.Client.Generated.Models.TellFriendsDialogDto?> PostAsync(GetTellFriendsDialogRequestDto body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // A null body throws ArgumentNullException before anything is built or sent.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // 400, 404 and 500 each produce a thrown ErrorDto; other error statuses are not mapped
            // here.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"400", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
                {"404", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
                {"500", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
            };
            // The response is parsed as a TellFriendsDialogDto; the nullable result means callers
            // must handle null with no exception thrown.
            return await base.RequestAdapter.SendAsync<global::RenriVel.Licensing.Client.Generated.Models.TellFriendsDialogDto>(requestInfo, global::RenriVel.Licensing.Client.Generated.Models.TellFriendsDialogDto.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets tell friends dialog information such as referral link, web-form URLs and submit button label.
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        public RequestInformation ToPostRequestInformation(GetTellFriendsDialogRequestDto body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default) {
            // Repeated because this public method can be used without PostAsync.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Configuration is applied first, so a caller's own Accept header is not overwritten
            // by TryAdd.
            requestInfo.Configure(requestConfiguration);
            // JSON preferred, plain text accepted at lower weight q=0.9.
            requestInfo.Headers.TryAdd("Accept", "application/json, text/plain;q=0.9");
            // The request DTO is serialized as JSON through the adapter.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns><see cref="GetTellFriendsDialogRequestBuilder"/></returns>
        public GetTellFriendsDialogRequestBuilder WithUrl(string rawUrl) {
            // Path parameters of this builder are discarded; the raw URL must be absolute and
            // complete.
            return new GetTellFriendsDialogRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class GetTellFriendsDialogRequestBuilderPostRequestConfiguration : RequestConfiguration<DefaultQueryParameters> {
        }
    }
}
#pragma warning restore CS0618
