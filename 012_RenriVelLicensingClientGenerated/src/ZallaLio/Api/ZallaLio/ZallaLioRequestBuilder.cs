using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System.IO;
using RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.Activate;
using RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.CreateLicense;
using RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.Deactivate;
using RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.DeleteActivation;
using RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetActivationKey;
using RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetActivations;
using RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense;
namespace RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio {
    /// <summary>
    /// Builds and executes requests for operations under \api\ZallaLio
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ZallaLioRequestBuilder : BaseRequestBuilder {
        /// <summary>The activate property</summary>
        #pragma warning disable CS1591
        public global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.Activate.ActivateRequestBuilder Activate { get =>
            new global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.Activate.ActivateRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The createLicense property</summary>
        #pragma warning disable CS1591
        public global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.CreateLicense.CreateLicenseRequestBuilder CreateLicense { get =>
            new global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.CreateLicense.CreateLicenseRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The deactivate property</summary>
        #pragma warning disable CS1591
        public global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.Deactivate.DeactivateRequestBuilder Deactivate { get =>
            new global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.Deactivate.DeactivateRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The deleteActivation property</summary>
        #pragma warning disable CS1591
        public global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.DeleteActivation.DeleteActivationRequestBuilder DeleteActivation { get =>
            new global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.DeleteActivation.DeleteActivationRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The getActivationKey property</summary>
        #pragma warning disable CS1591
        public global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetActivationKey.GetActivationKeyRequestBuilder GetActivationKey { get =>
            new global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetActivationKey.GetActivationKeyRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The getActivations property</summary>
        #pragma warning disable CS1591
        public global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetActivations.GetActivationsRequestBuilder GetActivations { get =>
            new global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetActivations.GetActivationsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The getLicense property</summary>
        #pragma warning disable CS1591
        public global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder GetLicense { get =>
            new global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.GetLicense.GetLicenseRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.ZallaLioRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ZallaLioRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/ZallaLio", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Api.ZallaLio.ZallaLioRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ZallaLioRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/ZallaLio", rawUrl) {
        }
    }
}
