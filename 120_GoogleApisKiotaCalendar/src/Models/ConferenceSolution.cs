using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Calendar.Models {
    // Names a conference provider; Key identifies it, while IconUri and Name are display-only.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class ConferenceSolution : global::Microsoft.Kiota.Abstractions.Serialization.IAdditionalDataHolder, global::Microsoft.Kiota.Abstractions.Serialization.IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>
        /// Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.
        /// </summary>
        public IDictionary<string, object?> AdditionalData { get; set; }
        /// <summary>
        /// The user-visible icon for this solution.
        /// </summary>
        public string? IconUri { get; set; }
#nullable enable
        /// <summary>
        /// The key which can uniquely identify the conference solution for this event.
        /// </summary>
        public ConferenceSolutionKey? Key { get; set; }
#nullable restore
        /// <summary>
        /// The user-visible name of this solution. Not localized.
        /// </summary>
        public string? Name { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceSolution"/> and sets the default values.
        /// </summary>
        public ConferenceSolution()
        {
            // Non-null so unknown solution properties are preserved.
            AdditionalData = new Dictionary<string, object?>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceSolution"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.ConferenceSolution CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
        {
            // The node is not read; this type is always created.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.ConferenceSolution();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
        {
            // "key" is parsed as a nested object; the two other fields are plain strings.
            return new Dictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
            {
                {"iconUri", n => { IconUri = n.GetStringValue(); } },
                {"key", n => { Key = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceSolutionKey>(global::Google.Apis.Kiota.Calendar.Models.ConferenceSolutionKey.CreateFromDiscriminatorValue); } },
                {"name", n => { Name = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // Rejects a null writer.
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteStringValue("iconUri", IconUri);
            // A null Key omits the property rather than writing an empty object.
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceSolutionKey>("key", Key);
            writer.WriteStringValue("name", Name);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
