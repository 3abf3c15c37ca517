#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Tasks.Tasks.V1.Lists {
    /// <summary>
    /// Builds and executes requests for operations under \tasks\v1\lists
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class ListsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.Tasks.tasks.v1.lists.item collection
        /// </summary>
        /// <param name="position">The tasklist task list identifier.</param>
        public global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.WithTasklistItemRequestBuilder this[string position]
        {
            // Each access creates a new builder, so indexing the same identifier twice gives two
            // independent instances.
            get
            {
                // The path parameters are copied so that adding "tasklist" does not change this
                // collection builder's own dictionary.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Add throws if "tasklist" is already in the copied parameters, for example when
                // this builder was created with one already present.
                urlTplParams.Add("tasklist", position);
                return new global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.WithTasklistItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.ListsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url decoder parameters.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ListsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/tasks/v1/lists", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Tasks.Tasks.V1.Lists.ListsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ListsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/tasks/v1/lists", rawUrl)
        {
        }
    }
}
#pragma warning restore CS0618
