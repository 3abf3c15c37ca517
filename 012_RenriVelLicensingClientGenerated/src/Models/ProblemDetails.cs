using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.Models {
    /// <summary>
    /// This models the server's problem-details reply, which is raised as an exception on status
    /// 403. Unknown properties are kept in AdditionalData.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ProblemDetails : ApiException, IParsable, IAdditionalDataHolder {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The detail property</summary>
        public string? Detail { get; set; }
        /// <summary>The instance property</summary>
        public string? Instance { get; set; }
        /// <summary>The general Message of the error. Meant to be shown to the user.</summary>
        public override string? Message { get => base.Message; }
        /// <summary>The status property</summary>
        public int? Status { get; set; }
        /// <summary>The title property</summary>
        public string? Title { get; set; }
        /// <summary>The type property</summary>
        public string? Type { get; set; }
        /// <summary>
        /// Instantiates a new ProblemDetails and sets the default values.
        /// </summary>
        public ProblemDetails() {
            // AdditionalData is created here so it is never null. The parser can then add unknown
            // JSON properties to it without checking first.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ProblemDetails"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::RenriVel.Licensing.Client.Generated.Models.ProblemDetails CreateFromDiscriminatorValue(IParseNode parseNode) {
            // A null node throws. Otherwise a fresh instance is returned for the parser to fill.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.ProblemDetails();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Only these five names map to properties. Any other property in the reply is kept in
            // AdditionalData rather than dropped.
            return new Dictionary<string, Action<IParseNode>>{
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
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            // Each property is written under the same name it was read from, so a read-then-write
            // round trip keeps the same shape.
            writer.WriteStringValue("detail", Detail);
            writer.WriteStringValue("instance", Instance);
            writer.WriteIntValue("status", Status);
            writer.WriteStringValue("title", Title);
            writer.WriteStringValue("type", Type);
            // Extra data is written last, so unknown properties captured during reading go back
            // out alongside the known ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
