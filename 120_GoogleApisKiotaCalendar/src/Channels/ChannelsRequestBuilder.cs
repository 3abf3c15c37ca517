using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions;
using Google.Apis.Kiota.Calendar.Channels.Stop;

namespace Google.Apis.Kiota.Calendar.Channels
{
    /// <summary>
    /// Builds and executes requests for operations under /channels
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ChannelsRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The stop property</summary>
        public Google.Apis.Kiota.Calendar.Channels.Stop.StopRequestBuilder Stop
        {
            // A new builder on every read, given the same path parameters and adapter, so nothing
            // set on one Stop instance carries over to the next.
            get => new Google.Apis.Kiota.Calendar.Channels.Stop.StopRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Channels.ChannelsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ChannelsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/channels", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Channels.ChannelsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ChannelsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/channels", rawUrl)
        {
        }
    }
}
