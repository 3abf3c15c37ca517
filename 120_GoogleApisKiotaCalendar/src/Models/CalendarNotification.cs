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
    /// One notification setting: a delivery method and a notification type, both kept as plain
    /// strings.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class CalendarNotification : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>The method used to deliver the notification. Valid values are: - "email" - Reminders are sent via email. - "sms" - Reminders are sent via SMS. This value is deprecated and should no longer be used.</summary>
        public string? Method { get; set; }
#nullable restore
#nullable enable
        /// <summary>The type of notification. Valid values are: - "eventCreation" - Notification sent when a new event is put on the calendar. - "eventChange" - Notification sent when an event is changed. - "eventCancellation" - Notification sent when an event is cancelled. - "eventResponse" - Notification sent when an attendee responds to the event invitation. - "agenda" - An agenda with the events of the day (sent out in the morning).</summary>
        public string? Type { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.CalendarNotification"/> and sets the default values.
        /// </summary>
        public CalendarNotification()
        {
            // There is no Kind default for this model. Only the unknown-field store is
            // initialized.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.CalendarNotification"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.CalendarNotification CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // A null node is rejected. Otherwise a new instance is always returned.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.CalendarNotification();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Method and Type are stored as raw strings, with no check against the documented
            // values. An unexpected value passes through unchanged.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "method", n => { Method = n.GetStringValue(); } },
                { "type", n => { Type = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The values are written exactly as stored, including null.
            writer.WriteStringValue("method", Method);
            writer.WriteStringValue("type", Type);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
