#pragma warning disable CS0618
using RenriVel.Licensing.Client.Generated.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Licensing.Client.Generated.Api.Referral.SendTellFriendsEmail {
    /// <summary>
    /// Builds and executes requests for operations under \api\Referral\send-tell-friends-email
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class SendTellFriendsEmailRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Instantiates a new SendTellFriendsEmailRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SendTellFriendsEmailRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Referral/send-tell-friends-email", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new SendTellFriendsEmailRequestBuilder and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public SendTellFriendsEmailRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/Referral/send-tell-friends-email", rawUrl) {
        }
        /// <summary>
        /// Send referral email to the referenced email address. User must be logged-in with valid email
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A Task representing the asynchronous operation.</returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        /// <exception cref="global::RenriVel.Licensing.Client.Generated.Models.ErrorDto">When receiving a 400 status code</exception>
        public async Task PostAsync(ReferralEmailDto body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default) {
            // A null body throws ArgumentNullException before any request is sent.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            // Only 400 maps to ErrorDto; other error statuses are outside this mapping.
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>> {
                {"400", global::RenriVel.Licensing.Client.Generated.Models.ErrorDto.CreateFromDiscriminatorValue},
            };
            // No response body is read; completing without an exception is the only success
            // signal.
            await base.RequestAdapter.SendNoContentAsync(requestInfo, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Send referral email to the referenced email address. User must be logged-in with valid email
        /// </summary>
        /// <param name="body">The request body</param>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="RequestInformation"/></returns>
        /// <exception cref="global::System.ArgumentNullException">When body is null.</exception>
        public RequestInformation ToPostRequestInformation(ReferralEmailDto body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default) {
            // Public method, so the null check is repeated here.
            if(body == null) throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            // Caller configuration first; TryAdd below leaves an existing Accept header untouched.
            requestInfo.Configure(requestConfiguration);
            // Requests JSON, falling back to plain text at q=0.9, even though success returns no
            // content; this lets an error body be parsed.
            requestInfo.Headers.TryAdd("Accept", "application/json, text/plain;q=0.9");
            // The referral DTO is serialized as JSON through the adapter's registered serializer.
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns><see cref="SendTellFriendsEmailRequestBuilder"/></returns>
        public SendTellFriendsEmailRequestBuilder WithUrl(string rawUrl) {
            // Only the raw URL and the adapter go into the new builder.
            return new SendTellFriendsEmailRequestBuilder(rawUrl, RequestAdapter);
        }
        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
        public class SendTellFriendsEmailRequestBuilderPostRequestConfiguration : RequestConfiguration<DefaultQueryParameters> {
        }
    }
}
#pragma warning restore CS0618
