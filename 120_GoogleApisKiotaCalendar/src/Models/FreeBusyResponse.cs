#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using Google.Apis.Kiota.Calendar.Models;
namespace Google.Apis.Kiota.Calendar.Models {
    [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public partial class FreeBusyResponse : IAdditionalDataHolder, IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>Additional data that is not already defined.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>List of free/busy information for calendars.</summary>
        public FreeBusyResponse_calendars? Calendars { get; set; }
        /// <summary>Expansion of groups.</summary>
        public FreeBusyResponse_groups? Groups { get; set; }
        /// <summary>Type of the resource (&quot;calendar#freeBusy&quot;).</summary>
        public string? Kind {
            get { return KindBackingField; }
            set{ KindBackingField = value;}
        }
        /// <summary>Type of the resource (&quot;calendar#freeBusy&quot;).</summary>
        private string? KindBackingField;
        /// <summary>The end of the interval.</summary>
        public DateTimeOffset? TimeMax { get; set; }
        /// <summary>The start of the interval.</summary>
        public DateTimeOffset? TimeMin { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="FreeBusyResponse"/> and sets the default values.
        /// </summary>
        public FreeBusyResponse() {
            AdditionalData = new Dictionary<string, object>();
            KindBackingField = "calendar#freeBusy";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="FreeBusyResponse"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static new FreeBusyResponse CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new FreeBusyResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"calendars", n => { Calendars = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.FreeBusyResponse_calendars>(global::Google.Apis.Kiota.Calendar.Models.FreeBusyResponse_calendars.CreateFromDiscriminatorValue); } },
                {"groups", n => { Groups = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.FreeBusyResponse_groups>(global::Google.Apis.Kiota.Calendar.Models.FreeBusyResponse_groups.CreateFromDiscriminatorValue); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"timeMax", n => { TimeMax = n.GetDateTimeOffsetValue(); } },
                {"timeMin", n => { TimeMin = n.GetDateTimeOffsetValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.FreeBusyResponse_calendars>("calendars", Calendars);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.FreeBusyResponse_groups>("groups", Groups);
            writer.WriteStringValue("kind", Kind);
            writer.WriteDateTimeOffsetValue("timeMax", TimeMax);
            writer.WriteDateTimeOffsetValue("timeMin", TimeMin);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
