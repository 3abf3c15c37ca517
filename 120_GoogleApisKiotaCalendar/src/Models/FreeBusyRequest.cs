#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using Google.Apis.Kiota.Calendar.Models;
namespace Google.Apis.Kiota.Calendar.Models {
    [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public partial class FreeBusyRequest : IAdditionalDataHolder, IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>Additional data that is not already defined.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Maximal number of calendars for which FreeBusy information is to be provided.Optional.Maximum value is
        /// 50.</summary>
        public int? CalendarExpansionMax { get; set; }
        /// <summary>Maximal number of calendar identifiers to be provided for a single group.Optional.An error is returned
        /// for a group with more members than this value.Maximum value is 100.</summary>
        public int? GroupExpansionMax { get; set; }
        /// <summary>List of calendars and/or groups to query.</summary>
        public List<FreeBusyRequestItem>? Items { get; set; }
        /// <summary>The end of the interval for the query formatted as per RFC3339.</summary>
        public DateTimeOffset? TimeMax { get; set; }
        /// <summary>The start of the interval for the query formatted as per RFC3339.</summary>
        public DateTimeOffset? TimeMin { get; set; }
        /// <summary>Time zone used in the response. Optional. The default is UTC.</summary>
        public string? TimeZone {
            get { return TimeZoneBackingField; }
            set{ TimeZoneBackingField = value;}
        }
        /// <summary>Time zone used in the response. Optional. The default is UTC.</summary>
        private string? TimeZoneBackingField;
        /// <summary>
        /// Instantiates a new <see cref="FreeBusyRequest"/> and sets the default values.
        /// </summary>
        public FreeBusyRequest() {
            AdditionalData = new Dictionary<string, object>();
            TimeZone = "UTC";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="FreeBusyRequest"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static new FreeBusyRequest CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new FreeBusyRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"calendarExpansionMax", n => { CalendarExpansionMax = n.GetIntValue(); } },
                {"groupExpansionMax", n => { GroupExpansionMax = n.GetIntValue(); } },
                {"items", n => { Items = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.FreeBusyRequestItem>(global::Google.Apis.Kiota.Calendar.Models.FreeBusyRequestItem.CreateFromDiscriminatorValue)?.AsList(); } },
                {"timeMax", n => { TimeMax = n.GetDateTimeOffsetValue(); } },
                {"timeMin", n => { TimeMin = n.GetDateTimeOffsetValue(); } },
                {"timeZone", n => { TimeZone = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteIntValue("calendarExpansionMax", CalendarExpansionMax);
            writer.WriteIntValue("groupExpansionMax", GroupExpansionMax);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.FreeBusyRequestItem>("items", Items);
            writer.WriteDateTimeOffsetValue("timeMax", TimeMax);
            writer.WriteDateTimeOffsetValue("timeMin", TimeMin);
            writer.WriteStringValue("timeZone", TimeZone);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
