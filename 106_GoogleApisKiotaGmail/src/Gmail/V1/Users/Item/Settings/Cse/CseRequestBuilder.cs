using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs;
using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse
{
    /// <summary>
    /// Builds and executes requests for operations under /gmail/v1/users/{userId}/settings/cse
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class CseRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The identities property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder Identities
        {
            // A new builder is returned on every read; it shares this builder's path parameters,
            // so the userId set here carries into the identities path.
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Identities.IdentitiesRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The keypairs property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder Keypairs
        {
            // Each read builds a fresh keypairs builder over the same path parameters and adapter;
            // nothing is cached, so holding the result is cheap and changing it cannot affect this
            // builder.
            get => new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.Keypairs.KeypairsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.CseRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CseRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/cse", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.Cse.CseRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CseRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/settings/cse", rawUrl)
        {
        }
    }
}
