using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.Calendar.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Store;
using System.Collections.Generic;
using System.IO;
namespace Google.Apis.Kiota.Calendar.Users.Me
{
    /// <summary>
    /// Builds and executes requests for operations under \users\me
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class MeRequestBuilder : BaseRequestBuilder
    {
        /// <summary>The calendarList property</summary>
        public global::Google.Apis.Kiota.Calendar.Users.Me.CalendarList.CalendarListRequestBuilder CalendarList
        {
            // The builder gets this builder's path parameters, so the base URL chosen by the
            // client carries down into the child path.
            get => new global::Google.Apis.Kiota.Calendar.Users.Me.CalendarList.CalendarListRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The settings property</summary>
        public global::Google.Apis.Kiota.Calendar.Users.Me.Settings.SettingsRequestBuilder Settings
        {
            // This is the entry point for reading all settings, reading one setting by key, and
            // watching settings for changes.
            get => new global::Google.Apis.Kiota.Calendar.Users.Me.Settings.SettingsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.MeRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public MeRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/users/me", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Users.Me.MeRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public MeRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/users/me", rawUrl)
        {
        }
    }
}
