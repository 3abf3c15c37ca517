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
namespace RenriVel.Sync.Client.Generated.Sync
{
    /// <summary>Builds and executes requests for operations under /sync</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class SyncRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The pull property</summary>
        public global::RenriVel.Sync.Client.Generated.Sync.Pull.PullRequestBuilder Pull
        {
            get => new global::RenriVel.Sync.Client.Generated.Sync.Pull.PullRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The push property</summary>
        public global::RenriVel.Sync.Client.Generated.Sync.Push.PushRequestBuilder Push
        {
            get => new global::RenriVel.Sync.Client.Generated.Sync.Push.PushRequestBuilder(PathParameters, RequestAdapter);
        }
        public SyncRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/sync", pathParameters)
        {
        }
        public SyncRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/sync", rawUrl)
        {
        }
    }
}
#pragma warning restore CS0618
