namespace RenriVel.Licensing.Client.Generated.GarviLix.Api;

/// <summary>
/// Builds and executes requests for operations under \api
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
public partial class ApiRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
{
    /// <summary>
    /// The GarviLix property
    /// </summary>
    public global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GarviLixRequestBuilder GarviLix
    {
        // Builds a new child each time it is read, sharing this builder's path parameters and
        // request adapter.
        get => new global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GarviLixRequestBuilder(PathParameters, RequestAdapter);
    }

    /// <summary>
    /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Api.ApiRequestBuilder"/> and sets the default values.
    /// </summary>
    /// <param name="pathParameters">Path parameters for the request</param>
    /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
    public ApiRequestBuilder(global::System.Collections.Generic.Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api", pathParameters)
    {
    }
    /// <summary>
    /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Api.ApiRequestBuilder"/> and sets the default values.
    /// </summary>
    /// <param name="rawUrl">The raw URL to use for the request builder.</param>
    /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
    public ApiRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api", rawUrl)
    {
    }
}
