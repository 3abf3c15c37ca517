using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Calendar.Models {
    // One way to join a conference; which code fields are set depends on the provider's terms.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class EntryPoint : global::Microsoft.Kiota.Abstractions.Serialization.IAdditionalDataHolder, global::Microsoft.Kiota.Abstractions.Serialization.IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>
        /// The access code to access the conference. The maximum length is 128 characters.
        /// When creating new conference data, populate only the subset of `{meetingCode, accessCode, passcode, password, pin}` fields that match the terminology that the conference provider uses. Only the populated fields should be displayed.
        /// Optional.
        /// </summary>
        public string? AccessCode { get; set; }
        /// <summary>
        /// Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.
        /// </summary>
        public IDictionary<string, object?> AdditionalData { get; set; }
        /// <summary>
        /// Features of the entry point, such as being toll or toll-free. One entry point can have multiple features.
        /// However, toll and toll-free cannot be both set on the same entry point.
        /// </summary>
        public List<string>? EntryPointFeatures { get; set; }
        /// <summary>
        /// The type of the conference entry point.
        /// Possible values are:
        /// - `"video"` for http: or https: schemes
        /// - `"phone"` for tel: schemes
        /// - `"sip"` for sip: schemes
        /// - `"more"` for further conference joining instructions, for example additional phone numbers
        /// 
        /// If the conference has multiple entry points with the same type, the `entryPointType` should be set to single value.
        /// </summary>
        public string? EntryPointType { get; set; }
        /// <summary>
        /// The label for the URI. Visible to end users. Not localized. The maximum length is 512 characters.
        /// Examples:
        /// - for `video`: meet.google.com/aaa-bbbb-ccc
        /// - for `phone`: 1800 123 1234
        /// - for `sip`: 12345678@altostrat.com
        /// - for `more`: should not be filled
        /// 
        /// Optional.
        /// </summary>
        public string? Label { get; set; }
        /// <summary>
        /// The meeting code to access the conference. The maximum length is 128 characters.
        /// When creating new conference data, populate only the subset of `{meetingCode, accessCode, passcode, password, pin}` fields that match the terminology that the conference provider uses. Only the populated fields should be displayed.
        /// Optional.
        /// </summary>
        public string? MeetingCode { get; set; }
        /// <summary>
        /// The passcode to access the conference. The maximum length is 128 characters.
        /// When creating new conference data, populate only the subset of `{meetingCode, accessCode, passcode, password, pin}` fields that match the terminology that the conference provider uses. Only the populated fields should be displayed.
        /// </summary>
        public string? Passcode { get; set; }
        /// <summary>
        /// The password to access the conference. The maximum length is 128 characters.
        /// When creating new conference data, populate only the subset of `{meetingCode, accessCode, passcode, password, pin}` fields that match the terminology that the conference provider uses. Only the populated fields should be displayed.
        /// </summary>
        public string? Password { get; set; }
        /// <summary>
        /// The PIN to access the conference. The maximum length is 128 characters.
        /// When creating new conference data, populate only the subset of `{meetingCode, accessCode, passcode, password, pin}` fields that match the terminology that the conference provider uses. Only the populated fields should be displayed.
        /// Optional.
        /// </summary>
        public string? Pin { get; set; }
        /// <summary>
        /// The CLDR/ISO 3166 region code for the country associated with this phone access. Example: "SE" for Sweden.
        /// Calendar backend will populate this field only for `EntryPointType.PHONE`.
        /// </summary>
        public string? RegionCode { get; set; }
        /// <summary>
        /// The URI of the entry point. The maximum length is 1300 characters.
        /// Format:
        /// - for `video`, `http:` or `https:` schema is required.
        /// - for `phone`, `tel:` schema is required. The URI should include the entire dial sequence (e.g., tel:+12345678900,,,123456789;1234).
        /// - for `sip`, `sip:` schema is required, e.g., sip:12345678@myprovider.com.
        /// - for `more`, `http:` or `https:` schema is required.
        /// </summary>
        public string? Uri { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.EntryPoint"/> and sets the default values.
        /// </summary>
        public EntryPoint()
        {
            // Non-null from construction so unmapped entry point properties round-trip.
            AdditionalData = new Dictionary<string, object?>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.EntryPoint"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.EntryPoint CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
        {
            // Returns this type without reading the node beyond the null check.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.EntryPoint();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
        {
            // All fields except entryPointFeatures are plain strings; features are a string list
            // that is null when absent.
            return new Dictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
            {
                {"accessCode", n => { AccessCode = n.GetStringValue(); } },
                {"entryPointFeatures", n => { EntryPointFeatures = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"entryPointType", n => { EntryPointType = n.GetStringValue(); } },
                {"label", n => { Label = n.GetStringValue(); } },
                {"meetingCode", n => { MeetingCode = n.GetStringValue(); } },
                {"passcode", n => { Passcode = n.GetStringValue(); } },
                {"password", n => { Password = n.GetStringValue(); } },
                {"pin", n => { Pin = n.GetStringValue(); } },
                {"regionCode", n => { RegionCode = n.GetStringValue(); } },
                {"uri", n => { Uri = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // Null writer throws before any field is written.
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            // Each code field is written only when set, so just the subset the provider uses
            // appears in the output.
            writer.WriteStringValue("accessCode", AccessCode);
            // Features are written without checking that toll and toll-free are not both present.
            writer.WriteCollectionOfPrimitiveValues<string>("entryPointFeatures", EntryPointFeatures);
            writer.WriteStringValue("entryPointType", EntryPointType);
            writer.WriteStringValue("label", Label);
            writer.WriteStringValue("meetingCode", MeetingCode);
            writer.WriteStringValue("passcode", Passcode);
            writer.WriteStringValue("password", Password);
            writer.WriteStringValue("pin", Pin);
            writer.WriteStringValue("regionCode", RegionCode);
            writer.WriteStringValue("uri", Uri);
            // Unknown properties are appended after all typed fields.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
