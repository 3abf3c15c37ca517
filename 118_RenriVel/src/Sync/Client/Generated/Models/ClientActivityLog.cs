// Model of the sync service's client (RenriVel.Sync.Client.Generated), whose generated code is not in the
// first commit: written as the Kiota generator writes it, with the fields the sync code uses.
#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
namespace RenriVel.Sync.Client.Generated.Models
{
    /// <summary>The device description a client sends with its changes.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class ClientActivityLog : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public string? AppVersion { get; set; }
        public DateTimeOffset? ClientTimestamp { get; set; }
        public string? DeviceGuid { get; set; }
        public string? DeviceHwGuid { get; set; }
        public string? DeviceName { get; set; }
        public string? DeviceOs { get; set; }
        public string? Platform { get; set; }
        public string? UserAgent { get; set; }
        public ClientActivityLog()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.ClientActivityLog CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.ClientActivityLog();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "appVersion", n => { AppVersion = n.GetStringValue(); } },
                { "clientTimestamp", n => { ClientTimestamp = n.GetDateTimeOffsetValue(); } },
                { "deviceGuid", n => { DeviceGuid = n.GetStringValue(); } },
                { "deviceHwGuid", n => { DeviceHwGuid = n.GetStringValue(); } },
                { "deviceName", n => { DeviceName = n.GetStringValue(); } },
                { "deviceOs", n => { DeviceOs = n.GetStringValue(); } },
                { "platform", n => { Platform = n.GetStringValue(); } },
                { "userAgent", n => { UserAgent = n.GetStringValue(); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("appVersion", AppVersion);
            writer.WriteDateTimeOffsetValue("clientTimestamp", ClientTimestamp);
            writer.WriteStringValue("deviceGuid", DeviceGuid);
            writer.WriteStringValue("deviceHwGuid", DeviceHwGuid);
            writer.WriteStringValue("deviceName", DeviceName);
            writer.WriteStringValue("deviceOs", DeviceOs);
            writer.WriteStringValue("platform", Platform);
            writer.WriteStringValue("userAgent", UserAgent);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
