using Microsoft.Kiota.Abstractions.Serialization;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System;
namespace RenriVel.Licensing.Client.Generated.Models {
    /// <summary>
    /// Contains information about the version which was installed before, hardware and operating system details.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class UpdateRequestData : IParsable {
        /// <summary>Gets or sets an application's name.</summary>
        public string? ApplicationName { get; set; }
        /// <summary>Gets or sets operating system's architecture.</summary>
        public string? Architecture { get; set; }
        /// <summary>Gets or sets a checksum.</summary>
        public string? Checksum { get; set; }
        /// <summary>Gets or sets a client's unique identifier provided in an update request.</summary>
        public string? ClientTag { get; set; }
        /// <summary>Gets or sets a contact's email.</summary>
        public string? Email { get; set; }
        /// <summary>Gets or sets the number of application's executions.</summary>
        public int? ExecutionCount { get; set; }
        /// <summary>Gets or sets a format version of a tracking data.</summary>
        public int? FormatVersion { get; set; }
        /// <summary>Gets or sets an old software's unique identifier.</summary>
        public string? Guid { get; set; }
        /// <summary>Gets or sets a hardware's unique identifier.</summary>
        public string? HwGuid { get; set; }
        /// <summary>Gets or sets a client's ip address.</summary>
        public string? Ip { get; set; }
        /// <summary>Gets a value indicating whether this is the first application's run.</summary>
        public bool? IsFirstExecution { get; private set; }
        /// <summary>Gets or sets a software's language.</summary>
        public string? Language { get; set; }
        /// <summary>Gets or sets operating system's name.</summary>
        public string? OperatingSystem { get; set; }
        /// <summary>Gets or sets a value indicating whether application reports that user decided to update but report the info about it only</summary>
        public bool? ReportUsageOnly { get; set; }
        /// <summary>Gets or sets a subscription number which is required for updates after a free period.</summary>
        public string? Subscription { get; set; }
        /// <summary>Gets or sets a client's unique identifier which are generated during every application's execution.</summary>
        public string? TrackingId { get; set; }
        /// <summary>Gets or sets a client's action time (utc).</summary>
        public long? TrackingTime { get; set; }
        /// <summary>Gets or sets version installed before update.</summary>
        public string? Version { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static UpdateRequestData CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The parse node is checked only to fail early on null; no discriminator is read, so
            // every payload becomes a plain UpdateRequestData whatever its shape.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new UpdateRequestData();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Keys must match the JSON property names the server sends exactly, since a key that
            // differs is simply never matched and its property stays null.
            return new Dictionary<string, Action<IParseNode>> {
                {"applicationName", n => { ApplicationName = n.GetStringValue(); } },
                {"architecture", n => { Architecture = n.GetStringValue(); } },
                {"checksum", n => { Checksum = n.GetStringValue(); } },
                {"clientTag", n => { ClientTag = n.GetStringValue(); } },
                {"email", n => { Email = n.GetStringValue(); } },
                {"executionCount", n => { ExecutionCount = n.GetIntValue(); } },
                {"formatVersion", n => { FormatVersion = n.GetIntValue(); } },
                {"guid", n => { Guid = n.GetStringValue(); } },
                {"hwGuid", n => { HwGuid = n.GetStringValue(); } },
                {"ip", n => { Ip = n.GetStringValue(); } },
                {"isFirstExecution", n => { IsFirstExecution = n.GetBoolValue(); } },
                {"language", n => { Language = n.GetStringValue(); } },
                {"operatingSystem", n => { OperatingSystem = n.GetStringValue(); } },
                {"reportUsageOnly", n => { ReportUsageOnly = n.GetBoolValue(); } },
                {"subscription", n => { Subscription = n.GetStringValue(); } },
                {"trackingId", n => { TrackingId = n.GetStringValue(); } },
                {"trackingTime", n => { TrackingTime = n.GetLongValue(); } },
                {"version", n => { Version = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Every property except IsFirstExecution is written, so a value read into
            // IsFirstExecution is dropped on the next round trip and can only come from
            // deserialization, as its setter is private.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("applicationName", ApplicationName);
            writer.WriteStringValue("architecture", Architecture);
            writer.WriteStringValue("clientTag", ClientTag);
            writer.WriteStringValue("email", Email);
            writer.WriteIntValue("executionCount", ExecutionCount);
            writer.WriteIntValue("formatVersion", FormatVersion);
            writer.WriteStringValue("guid", Guid);
            writer.WriteStringValue("hwGuid", HwGuid);
            // Checksum is written between hwGuid and ip rather than in alphabetical order; the
            // JSON property order follows these calls, so moving it changes the body's byte order.
            writer.WriteStringValue("checksum", Checksum);
            writer.WriteStringValue("ip", Ip);
            writer.WriteStringValue("language", Language);
            writer.WriteStringValue("operatingSystem", OperatingSystem);
            writer.WriteBoolValue("reportUsageOnly", ReportUsageOnly);
            writer.WriteStringValue("subscription", Subscription);
            writer.WriteStringValue("trackingId", TrackingId);
            // TrackingTime goes out as a JSON number of type long; a null value is left for the
            // writer to handle like the other nullable fields.
            writer.WriteLongValue("trackingTime", TrackingTime);
            writer.WriteStringValue("version", Version);
        }
    }
}
