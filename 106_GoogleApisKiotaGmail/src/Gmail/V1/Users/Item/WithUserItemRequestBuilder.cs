#pragma warning disable CS0618
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.History;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Labels;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Profile;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Stop;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Store;
using System.CodeDom.Compiler;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item {
    /// <summary>
    /// Builds and executes requests for operations under \gmail\v1\users\{userId}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WithUserItemRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The drafts property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.DraftsRequestBuilder Drafts { get =>
            new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.DraftsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The history property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.History.HistoryRequestBuilder History { get =>
            new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.History.HistoryRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The labels property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Labels.LabelsRequestBuilder Labels { get =>
            new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Labels.LabelsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The messages property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder Messages { get =>
            new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.MessagesRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The profile property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Profile.ProfileRequestBuilder Profile { get =>
            new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Profile.ProfileRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The settings property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SettingsRequestBuilder Settings { get =>
            new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Settings.SettingsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The stop property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Stop.StopRequestBuilder Stop { get =>
            new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Stop.StopRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The threads property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.ThreadsRequestBuilder Threads { get =>
            new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Threads.ThreadsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The watch property</summary>
        public global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch.WatchRequestBuilder Watch { get =>
            new global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Watch.WatchRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.WithUserItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithUserItemRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.WithUserItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithUserItemRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/gmail/v1/users/{userId}", rawUrl)
        {
        }
    }
}
#pragma warning restore CS0618
