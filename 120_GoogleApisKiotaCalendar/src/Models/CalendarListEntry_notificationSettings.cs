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
    /// Wrapper object holding the list of notifications for a calendar list entry. It has no Kind
    /// default.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class CalendarListEntry_notificationSettings : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>The list of notifications set for this calendar.</summary>
        public List<global::Google.Apis.Kiota.Calendar.Models.CalendarNotification>? Notifications { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry_notificationSettings"/> and sets the default values.
        /// </summary>
        public CalendarListEntry_notificationSettings()
        {
            // This is the only default set; every other property starts null.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry_notificationSettings"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry_notificationSettings CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // A null node is rejected. Otherwise a plain instance is always returned.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry_notificationSettings();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Only "notifications" maps to a property. Any other key inside this object goes to
            // AdditionalData.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "notifications", n => { Notifications = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.CalendarNotification>(global::Google.Apis.Kiota.Calendar.Models.CalendarNotification.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Each notification is written with its own Serialize call, so its additional data
            // goes with it.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.CalendarNotification>("notifications", Notifications);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
