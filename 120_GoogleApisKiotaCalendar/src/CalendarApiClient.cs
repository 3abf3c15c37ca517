using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Serialization.Json;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Calendar
{
    /// <summary>
    /// The main entry point of the SDK, exposes the configuration and the fluent API.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
    public partial class CalendarApiClient : BaseRequestBuilder
#pragma warning restore CS1591
    {
        /// <summary>The calendars property</summary>
        public global::Google.Apis.Kiota.Calendar.Calendars.CalendarsRequestBuilder Calendars
        {
            // Each access builds a new builder that shares this client's path parameters and
            // adapter, so no state is cached between calls.
            get => new global::Google.Apis.Kiota.Calendar.Calendars.CalendarsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The channels property</summary>
        public global::Google.Apis.Kiota.Calendar.Channels.ChannelsRequestBuilder Channels
        {
            get => new global::Google.Apis.Kiota.Calendar.Channels.ChannelsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The colors property</summary>
        public global::Google.Apis.Kiota.Calendar.Colors.ColorsRequestBuilder Colors
        {
            get => new global::Google.Apis.Kiota.Calendar.Colors.ColorsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The freeBusy property</summary>
        public global::Google.Apis.Kiota.Calendar.FreeBusy.FreeBusyRequestBuilder FreeBusy
        {
            get => new global::Google.Apis.Kiota.Calendar.FreeBusy.FreeBusyRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The users property</summary>
        public global::Google.Apis.Kiota.Calendar.Users.UsersRequestBuilder Users
        {
            get => new global::Google.Apis.Kiota.Calendar.Users.UsersRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new CalendarApiClient and sets the default values.
        /// </summary>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public CalendarApiClient(IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}", new Dictionary<string, object>())
        {
            // The JSON writer and parse node factories are registered before any request is built,
            // so request bodies and responses have a serializer to use.
            ApiClientBuilder.RegisterDefaultSerializer<JsonSerializationWriterFactory>();
            ApiClientBuilder.RegisterDefaultDeserializer<JsonParseNodeFactory>();
            // A base URL already set on the adapter wins; the default is filled in only when it is
            // null or empty.
            if (string.IsNullOrEmpty(RequestAdapter.BaseUrl))
            {
                RequestAdapter.BaseUrl = "https://www.googleapis.com/calendar/v3";
            }
            // TryAdd keeps an existing "baseurl" entry, so the {+baseurl} part of every child URL
            // template expands to the adapter's base URL.
            PathParameters.TryAdd("baseurl", RequestAdapter.BaseUrl);
        }
    }
}
