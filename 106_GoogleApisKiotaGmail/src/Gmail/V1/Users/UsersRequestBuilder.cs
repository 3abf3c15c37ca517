#pragma warning disable CS0618
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Store;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users {
    /// <summary>
    /// The userId indexer
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class UsersRequestBuilder : BaseRequestBuilder
    {
        /// <summary>Gets an item from the Google.Apis.Kiota.Gmail.gmail.v1.users.item collection</summary>
        /// <param name="position">The raw url or path item mapped to this position in the Google.Apis.Kiota.Gmail.gmail.v1.users.item collection</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.WithUserItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.WithUserItemRequestBuilder this[string position]
        {
            // Each access copies the path parameters. The new builder gets its own userId, and
            // this builder's dictionary is never changed.
            get
            {
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Dictionary.Add throws ArgumentException if "userId" is already present. Indexing
                // again on a builder that already carries a userId fails instead of overwriting
                // it. The value is put into the {userId} slot of the template when the URL is
                // built.
                urlTplParams.Add("userId", position);
                return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.WithUserItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.UsersRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UsersRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.UsersRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public UsersRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users", rawUrl)
        {
        }
    }
}
#pragma warning restore CS0618
