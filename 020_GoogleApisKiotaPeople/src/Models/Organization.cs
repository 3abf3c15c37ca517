#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// A person&apos;s past or current organization. Overlapping date ranges are permitted.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class Organization : IAdditionalDataHolder, IParsable {
    #pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The person&apos;s cost center at the organization.</summary>
        public string CostCenter { get; set; }
        /// <summary>True if the organization is the person&apos;s current organization; false if the organization is a past organization.</summary>
        public bool? Current { get; set; }
        /// <summary>The person&apos;s department at the organization.</summary>
        public string Department { get; set; }
        /// <summary>The domain name associated with the organization; for example, `google.com`.</summary>
        public string Domain { get; set; }
        /// <summary>
        /// Represents a whole or partial calendar date, such as a birthday. The time of day and time zone are either specified elsewhere or are not significant. The date is relative to the Proleptic Gregorian Calendar. This can represent: * A full date, with non-zero year, month, and day values * A month and day, with a zero year (for example, an anniversary) * A year on its own, with zero month and day values * A year and month, with a zero day (for example, a credit card expiration date) Related types are google.type.TimeOfDay and `google.protobuf.Timestamp`.
        /// </summary>
        public Google.Apis.Kiota.People.Models.DateObject EndDate { get; set; }
        /// <summary>The type of the organization in a review-ready format.</summary>
        public string FormattedType { get; private set; }
        /// <summary>The person&apos;s full-time-equivalent percentage in millipercent (100000 = 100%).</summary>
        public int? FullTimeEquivalentMillipercent { get; set; }
        /// <summary>The person&apos;s job description at the organization.</summary>
        public string JobDescription { get; set; }
        /// <summary>The location of the organization office the person works at.</summary>
        public string Location { get; set; }
        /// <summary>
        /// Metadata about a field.
        /// </summary>
        public Google.Apis.Kiota.People.Models.FieldMetadata Metadata { get; set; }
        /// <summary>The name of the organization.</summary>
        public string Name { get; set; }
        /// <summary>The phonetic name of the organization.</summary>
        public string PhoneticName { get; set; }
        /// <summary>
        /// Represents a whole or partial calendar date, such as a birthday. The time of day and time zone are either specified elsewhere or are not significant. The date is relative to the Proleptic Gregorian Calendar. This can represent: * A full date, with non-zero year, month, and day values * A month and day, with a zero year (for example, an anniversary) * A year on its own, with zero month and day values * A year and month, with a zero day (for example, a credit card expiration date) Related types are google.type.TimeOfDay and `google.protobuf.Timestamp`.
        /// </summary>
        public Google.Apis.Kiota.People.Models.DateObject StartDate { get; set; }
        /// <summary>The symbol associated with the organization; for example, a stock ticker symbol, abbreviation, or acronym.</summary>
        public string Symbol { get; set; }
        /// <summary>The person&apos;s job title at the organization.</summary>
        public string Title { get; set; }
        /// <summary>The type of the organization.</summary>
        public string Type { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.Organization"/> and sets the default values.
        /// </summary>
        public Organization() {
            // AdditionalData starts empty so organization fields not modelled here are kept rather
            // than dropped.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Organization"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.Organization CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Organization has no subtypes; the node is only null-checked and not read.
            if(parseNode == null) throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.Organization();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // FormattedType can be set only through this map because its setter is private.
            return new Dictionary<string, Action<IParseNode>> {
                {"costCenter", n => { CostCenter = n.GetStringValue(); } },
                {"current", n => { Current = n.GetBoolValue(); } },
                {"department", n => { Department = n.GetStringValue(); } },
                {"domain", n => { Domain = n.GetStringValue(); } },
                {"endDate", n => { EndDate = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.DateObject>(global::Google.Apis.Kiota.People.Models.DateObject.CreateFromDiscriminatorValue); } },
                {"formattedType", n => { FormattedType = n.GetStringValue(); } },
                {"fullTimeEquivalentMillipercent", n => { FullTimeEquivalentMillipercent = n.GetIntValue(); } },
                {"jobDescription", n => { JobDescription = n.GetStringValue(); } },
                {"location", n => { Location = n.GetStringValue(); } },
                {"metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>(global::Google.Apis.Kiota.People.Models.FieldMetadata.CreateFromDiscriminatorValue); } },
                {"name", n => { Name = n.GetStringValue(); } },
                {"phoneticName", n => { PhoneticName = n.GetStringValue(); } },
                {"startDate", n => { StartDate = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.DateObject>(global::Google.Apis.Kiota.People.Models.DateObject.CreateFromDiscriminatorValue); } },
                {"symbol", n => { Symbol = n.GetStringValue(); } },
                {"title", n => { Title = n.GetStringValue(); } },
                {"type", n => { Type = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // FormattedType is deliberately not written below; it is a read-only value from the
            // service and is dropped when the object is sent back.
            if(writer == null) throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteStringValue("costCenter", CostCenter);
            // A null Current is passed to the writer unchanged, so "unknown" is not turned into
            // false.
            writer.WriteBoolValue("current", Current);
            writer.WriteStringValue("department", Department);
            writer.WriteStringValue("domain", Domain);
            // EndDate and StartDate are nested date objects written through their own Serialize; a
            // null date is left to the writer.
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.DateObject>("endDate", EndDate);
            // The value is written as the raw millipercent integer, so a caller meaning 80% must
            // store 80000, not 80.
            writer.WriteIntValue("fullTimeEquivalentMillipercent", FullTimeEquivalentMillipercent);
            writer.WriteStringValue("jobDescription", JobDescription);
            writer.WriteStringValue("location", Location);
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("name", Name);
            writer.WriteStringValue("phoneticName", PhoneticName);
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.DateObject>("startDate", StartDate);
            writer.WriteStringValue("symbol", Symbol);
            writer.WriteStringValue("title", Title);
            writer.WriteStringValue("type", Type);
            // Unknown fields are written last so that what was read from the service but not
            // modelled here is preserved.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
