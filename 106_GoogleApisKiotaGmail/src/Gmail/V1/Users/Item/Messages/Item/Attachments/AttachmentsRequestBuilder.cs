using Microsoft.Kiota.Abstractions;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Attachments {
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}\messages\{id}\attachments
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AttachmentsRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Gets an item from the Google.Apis.Kiota.gmail.gmail.v1.users.item.messages.item.attachments.item collection
        /// </summary>
        /// <param name="position">The attachment ID.</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Attachments.Item.AttachmentsItemRequestBuilder"/></returns>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Attachments.Item.AttachmentsItemRequestBuilder this[string position] { get {
                // Copy the path parameters so that adding the attachment ID leaves this builder's
                // own dictionary unchanged and it can index other attachments.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // The attachment ID fills the plain {id} slot of the child template, which is
                // separate from the {%2Did} slot that names the message. Dictionary.Add throws if
                // "id" is already present.
                urlTplParams.Add("id", position);
                // The child builder gets the copied parameters and the same request adapter, so
                // each indexed attachment has its own independent parameter set.
                return new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Attachments.Item.AttachmentsItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Attachments.AttachmentsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AttachmentsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/messages/{%2Did}/attachments", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item.Attachments.AttachmentsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AttachmentsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}/messages/{%2Did}/attachments", rawUrl) {
        }
    }
}
