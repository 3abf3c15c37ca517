using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using E = Microsoft.Kiota.Abstractions.ApiException;
namespace RenriVel.Licensing.Client.Generated.ZallaLio.Models {
    /// <summary>A machine-readable format for specifying errors in HTTP API responses based on https://tools.ietf.org/html/rfc7807.</summary>
    #pragma warning restore CS1591
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ProblemDetails : E, IAdditionalDataHolder, IParsable {
        /// <summary>Gets or sets additional properties received during deserialization of a problem details object that don't map to any other properties from the specification.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }/// <summary>Gets or sets a human-readable explanation specific to this occurrence of the problem.</summary>
        /// <summary>
        /// Detail is separate from the exception's Message, which this class does not map from the
        /// payload.
        /// </summary>
        public string? Detail { get; set; }
        /// <summary>A URI reference that identifies the specific occurrence of the problem</summary>
#pragma warning disable CS1591
        public string? Instance { get; set; }
        /// <summary>A human-readable explanation specific to this occurrence of the problem.</summary>
        public override string? Message {
#pragma warning disable CS1591
            // Message only forwards to the base exception; it is never set from the response body,
            // so read Detail or Title for the server's text.
            get { return base.Message; }
        }
        /// <summary>Gets or sets the status code for this occurrence of the problem.</summary>
        public int? Status { get; set; }
        /// <summary>Gets or sets a short, human-readable summary of the problem type. It SHOULD NOT change from occurrence to occurrence of the problem, except for purposes of localization.</summary>
        public string? Title { get; set; }
        /// <summary>Gets or sets a URI reference that identifies the problem type. When dereferenced, it SHOULD provide human-readable documentation for the problem type.</summary>
        public string? Type { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ProblemDetails"/> and sets the default values.
        /// </summary>
        public ProblemDetails() {
            // Created empty here so unmapped response fields always have somewhere to go and the
            // final write in Serialize never receives null from this constructor.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ProblemDetails"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ProblemDetails CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Only a null check; no discriminator is read and this single type is always returned.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ProblemDetails();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Only these five members are mapped; any other field in the error body goes into
            // AdditionalData instead.
            return new Dictionary<string, Action<IParseNode>> {
                {"detail", n => { Detail = n.GetStringValue(); } },
                {"instance", n => { Instance = n.GetStringValue(); } },
                {"status", n => { Status = n.GetIntValue(); } },
                {"title", n => { Title = n.GetStringValue(); } },
                {"type", n => { Type = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("detail", Detail);
            writer.WriteStringValue("instance", Instance);
            writer.WriteIntValue("status", Status);
            writer.WriteStringValue("title", Title);
            writer.WriteStringValue("type", Type);
            // Written last so extra fields kept from deserialization are sent back after the
            // mapped ones; a key repeating a mapped name would be written twice.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
