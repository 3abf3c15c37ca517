/*
 * Root client for the Drive API: the constructor registers JSON as the default body format, gives
 * the request adapter a base URL if it has none, and stores that URL as the "baseurl" path
 * parameter. Each property then returns a request builder for one top-level resource, handing over
 * this client's path parameters and adapter so the "{+baseurl}" prefix in every builder's URL
 * template can be expanded.
 */
#pragma warning disable CS0618
using Google.Apis.Kiota.Drive.About;
using Google.Apis.Kiota.Drive.Apps;
using Google.Apis.Kiota.Drive.Changes;
using Google.Apis.Kiota.Drive.Channels;
using Google.Apis.Kiota.Drive.Drives;
using Google.Apis.Kiota.Drive.Files;
using Google.Apis.Kiota.Drive.Operations;
using Google.Apis.Kiota.Drive.Teamdrives;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Serialization.Json;
using System.Collections.Generic;
using System.CodeDom.Compiler;

namespace Google.Apis.Kiota.Drive
{
    /// <summary>
    /// The main entry point of the SDK, exposes the configuration and the fluent API.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class DriveApiClient : BaseRequestBuilder
    {
        /// <summary>The about property</summary>
        public global::Google.Apis.Kiota.Drive.About.AboutRequestBuilder About
        {
            // A new builder is created on every read, so nothing is cached between accesses; the
            // other resource properties below follow the same pattern.
            get => new global::Google.Apis.Kiota.Drive.About.AboutRequestBuilder(PathParameters, RequestAdapter);
        }
        
        /// <summary>The apps property</summary>
        public global::Google.Apis.Kiota.Drive.Apps.AppsRequestBuilder Apps
        {
            get => new global::Google.Apis.Kiota.Drive.Apps.AppsRequestBuilder(PathParameters, RequestAdapter);
        }
        
        /// <summary>The changes property</summary>
        public global::Google.Apis.Kiota.Drive.Changes.ChangesRequestBuilder Changes
        {
            get => new global::Google.Apis.Kiota.Drive.Changes.ChangesRequestBuilder(PathParameters, RequestAdapter);
        }
        
        /// <summary>The channels property</summary>
        public global::Google.Apis.Kiota.Drive.Channels.ChannelsRequestBuilder Channels
        {
            get => new global::Google.Apis.Kiota.Drive.Channels.ChannelsRequestBuilder(PathParameters, RequestAdapter);
        }
        
        /// <summary>The drives property</summary>
        public global::Google.Apis.Kiota.Drive.Drives.DrivesRequestBuilder Drives
        {
            get => new global::Google.Apis.Kiota.Drive.Drives.DrivesRequestBuilder(PathParameters, RequestAdapter);
        }
        
        /// <summary>The files property</summary>
        public global::Google.Apis.Kiota.Drive.Files.FilesRequestBuilder Files
        {
            get => new global::Google.Apis.Kiota.Drive.Files.FilesRequestBuilder(PathParameters, RequestAdapter);
        }
        
        /// <summary>The operations property</summary>
        public global::Google.Apis.Kiota.Drive.Operations.OperationsRequestBuilder Operations
        {
            get => new global::Google.Apis.Kiota.Drive.Operations.OperationsRequestBuilder(PathParameters, RequestAdapter);
        }
        
        /// <summary>The teamdrives property</summary>
        public global::Google.Apis.Kiota.Drive.Teamdrives.TeamdrivesRequestBuilder Teamdrives
        {
            get => new global::Google.Apis.Kiota.Drive.Teamdrives.TeamdrivesRequestBuilder(PathParameters, RequestAdapter);
        }
        
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.DriveApiClient"/> and sets the default values.
        /// </summary>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public DriveApiClient(IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}", new Dictionary<string, object>())
        {
            // Registers the JSON writer and parser factories as defaults, so request bodies sent
            // as "application/json" and JSON responses can be handled without the caller
            // registering them.
            ApiClientBuilder.RegisterDefaultSerializer<JsonSerializationWriterFactory>();
            ApiClientBuilder.RegisterDefaultDeserializer<JsonParseNodeFactory>();
            // Only a null or empty base URL is replaced, so a URL the caller already set on the
            // adapter is kept.
            if (string.IsNullOrEmpty(requestAdapter.BaseUrl))
            {
                // Writes the default onto the shared adapter itself, so it also applies to later
                // requests that adapter sends.
                requestAdapter.BaseUrl = "https://www.googleapis.com/drive/v3";
            }
            // Reads the adapter's URL after any default has been set, so "baseurl" always holds
            // the URL in use; TryAdd keeps an existing "baseurl" entry instead of throwing.
            PathParameters.TryAdd("baseurl", RequestAdapter.BaseUrl);
        }
    }
}
#pragma warning restore CS0618
