// Request builder of the sync service's client (RenriVel.Sync.Client.Generated), whose generated code is not in
// the first commit: written as the Kiota generator writes it, for the endpoints the sync code calls.
#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace RenriVel.Sync.Client.Generated.Sync.Pull
{
    /// <summary>Builds and executes requests for operations under /sync/pull</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class PullRequestBuilder : BaseRequestBuilder
    {
        public PullRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/sync/pull", pathParameters)
        {
        }
        public PullRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/sync/pull", rawUrl)
        {
        }
        /// <returns>A <see cref="global::RenriVel.Sync.Client.Generated.Models.SyncResponse"/></returns>
        /// <exception cref="global::RenriVel.Sync.Client.Generated.Models.ProblemDetails">When receiving a 4XX or 5XX status code</exception>
        public async Task<global::RenriVel.Sync.Client.Generated.Models.SyncResponse?> PostAsync(global::RenriVel.Sync.Client.Generated.Models.SyncRequest body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = ToPostRequestInformation(body, requestConfiguration);
            var errorMapping = new Dictionary<string, ParsableFactory<IParsable>>
            {
                { "4XX", global::RenriVel.Sync.Client.Generated.Models.ProblemDetails.CreateFromDiscriminatorValue },
                { "5XX", global::RenriVel.Sync.Client.Generated.Models.ProblemDetails.CreateFromDiscriminatorValue },
            };
            return await RequestAdapter.SendAsync<global::RenriVel.Sync.Client.Generated.Models.SyncResponse>(requestInfo, global::RenriVel.Sync.Client.Generated.Models.SyncResponse.CreateFromDiscriminatorValue, errorMapping, cancellationToken).ConfigureAwait(false);
        }
        public RequestInformation ToPostRequestInformation(global::RenriVel.Sync.Client.Generated.Models.SyncRequest body, Action<RequestConfiguration<DefaultQueryParameters>>? requestConfiguration = default)
        {
            _ = body ?? throw new ArgumentNullException(nameof(body));
            var requestInfo = new RequestInformation(Method.POST, UrlTemplate, PathParameters);
            requestInfo.Configure(requestConfiguration);
            requestInfo.Headers.TryAdd("Accept", "application/json");
            requestInfo.SetContentFromParsable(RequestAdapter, "application/json", body);
            return requestInfo;
        }
        public global::RenriVel.Sync.Client.Generated.Sync.Pull.PullRequestBuilder WithUrl(string rawUrl)
        {
            return new global::RenriVel.Sync.Client.Generated.Sync.Pull.PullRequestBuilder(rawUrl, RequestAdapter);
        }
    }
}
#pragma warning restore CS0618
