namespace RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix;

/// <summary>
/// Builds and executes requests for operations under \api\GarviLix
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
public partial class GarviLixRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
{
    /// <summary>
    /// The Activate property
    /// </summary>
    public global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.Activate.ActivateRequestBuilder Activate
    {
        // Each property makes a new builder on every access; keeping one around is fine because
        // the builders hold no per-request state.
        get => new global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.Activate.ActivateRequestBuilder(PathParameters, RequestAdapter);
    }
    /// <summary>
    /// The CreateLicense property
    /// </summary>
    public global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.CreateLicense.CreateLicenseRequestBuilder CreateLicense
    {
        get => new global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.CreateLicense.CreateLicenseRequestBuilder(PathParameters, RequestAdapter);
    }
    /// <summary>
    /// The Deactivate property
    /// </summary>
    public global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.Deactivate.DeactivateRequestBuilder Deactivate
    {
        get => new global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.Deactivate.DeactivateRequestBuilder(PathParameters, RequestAdapter);
    }
    /// <summary>
    /// The DeleteActivation property
    /// </summary>
    public global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.DeleteActivation.DeleteActivationRequestBuilder DeleteActivation
    {
        get => new global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.DeleteActivation.DeleteActivationRequestBuilder(PathParameters, RequestAdapter);
    }
    /// <summary>
    /// The GetActivationKey property
    /// </summary>
    public global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GetActivationKey.GetActivationKeyRequestBuilder GetActivationKey
    {
        get => new global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GetActivationKey.GetActivationKeyRequestBuilder(PathParameters, RequestAdapter);
    }
    /// <summary>
    /// The GetActivations property
    /// </summary>
    public global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GetActivations.GetActivationsRequestBuilder GetActivations
    {
        get => new global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GetActivations.GetActivationsRequestBuilder(PathParameters, RequestAdapter);
    }
    /// <summary>
    /// The GetLicense property
    /// </summary>
    public global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GetLicense.GetLicenseRequestBuilder GetLicense
    {
        get => new global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GetLicense.GetLicenseRequestBuilder(PathParameters, RequestAdapter);
    }
    /// <summary>
    /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GarviLixRequestBuilder"/> and sets the default values.
    /// </summary>
    /// <param name="pathParameters">Path parameters for the request</param>
    /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
    public GarviLixRequestBuilder(global::System.Collections.Generic.Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/GarviLix", pathParameters)
    {
    }
    /// <summary>
    /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Api.GarviLix.GarviLixRequestBuilder"/> and sets the default values.
    /// </summary>
    /// <param name="rawUrl">The raw URL to use for the request builder.</param>
    /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
    public GarviLixRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/GarviLix", rawUrl)
    {
    }
}
