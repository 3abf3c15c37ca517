#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item {
    /// <summary>
    /// Builds and executes requests for operations under \tasks\v1\lists\{tasklist}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class WithTasklistItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The clear property</summary>
        public global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Clear.ClearRequestBuilder Clear
        {
            // The child builder receives this builder's path parameters, including "tasklist", so
            // the clear request targets this same list.
            get => new global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Clear.ClearRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The tasks property</summary>
        public global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.TasksRequestBuilder Tasks
        {
            // The tasks builder shares the current path parameters, so every task request stays
            // scoped to the list chosen by the indexer.
            get => new global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks.TasksRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.WithTasklistItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url decoder parameters.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithTasklistItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/tasks/v1/lists/{tasklist}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.WithTasklistItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithTasklistItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/tasks/v1/lists/{tasklist}", rawUrl)
        {
        }
    }
}
#pragma warning restore CS0618
