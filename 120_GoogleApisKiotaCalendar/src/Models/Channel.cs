#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Calendar.Models
{
    /// <summary>
    /// Watch channel model, used to set up or describe change notifications for a resource.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Channel : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>The address where notifications are delivered for this channel.</summary>
        public string? Address { get; set; }
#nullable restore
#nullable enable
        /// <summary>Date and time of notification channel expiration, expressed as a Unix timestamp, in milliseconds. Optional.</summary>
        public string? Expiration { get; set; }
#nullable restore
#nullable enable
        /// <summary>A UUID or similar unique string that identifies this channel.</summary>
        public string? Id { get; set; }
#nullable restore
#nullable enable
        /// <summary>Identifies this as a notification channel used to watch for changes to a resource, which is "api#channel".</summary>
        public string? Kind { get; set; }
#nullable restore
        /// <summary>Additional parameters controlling delivery channel behavior. Optional.</summary>
        public Channel_params? Params { get; set; }
#nullable enable
        /// <summary>A Boolean value to indicate whether payload is wanted. Optional.</summary>
        public bool? Payload { get; set; }
#nullable restore
#nullable enable
        /// <summary>An opaque ID that identifies the resource being watched on this channel. Stable across different API versions.</summary>
        public string? ResourceId { get; set; }
#nullable restore
#nullable enable
        /// <summary>A version-specific identifier for the watched resource.</summary>
        public string? ResourceUri { get; set; }
#nullable restore
#nullable enable
        /// <summary>An arbitrary string delivered to the target address with each notification delivered over this channel. Optional.</summary>
        public string? Token { get; set; }
#nullable restore
#nullable enable
        /// <summary>The type of delivery mechanism used for this channel.</summary>
        public string? Type { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.Channel"/> and sets the default values.
        /// </summary>
        public Channel()
        {
            // Without this dictionary, unknown channel fields could not be stored during parsing.
            AdditionalData = new Dictionary<string, object>();
            // This default Kind differs from the calendar models because the channel resource is
            // shared across the API.
            Kind = "api#channel";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Channel"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.Channel CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // A null node is rejected. Otherwise the result is always a plain Channel.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.Channel();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "address", n => { Address = n.GetStringValue(); } },
                { "expiration", n => { Expiration = n.GetStringValue(); } },
                { "id", n => { Id = n.GetStringValue(); } },
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "params", n => { Params = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Channel_params>(global::Google.Apis.Kiota.Calendar.Models.Channel_params.CreateFromDiscriminatorValue); } },
                { "payload", n => { Payload = n.GetBoolValue(); } },
                { "resourceId", n => { ResourceId = n.GetStringValue(); } },
                { "resourceUri", n => { ResourceUri = n.GetStringValue(); } },
                { "token", n => { Token = n.GetStringValue(); } },
                { "type", n => { Type = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("address", Address);
            // Expiration is written as a string, the same form it was read in.
            writer.WriteStringValue("expiration", Expiration);
            writer.WriteStringValue("id", Id);
            writer.WriteStringValue("kind", Kind);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Channel_params>("params", Params);
            writer.WriteBoolValue("payload", Payload);
            writer.WriteStringValue("resourceId", ResourceId);
            writer.WriteStringValue("resourceUri", ResourceUri);
            writer.WriteStringValue("token", Token);
            writer.WriteStringValue("type", Type);
            // Unknown channel fields are written after the named ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
