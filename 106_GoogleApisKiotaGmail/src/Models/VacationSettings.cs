#pragma warning disable CS0618
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Gmail.Models {
    /// <summary>
    /// Model for the vacation auto-reply settings. Every flag is a nullable bool, so a field the
    /// caller never set stays null and can be told apart from an explicit false.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class VacationSettings : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Flag that controls whether Gmail automatically replies to messages.</summary>
        public bool? EnableAutoReply { get; set; }
        /// <summary>An optional end time for sending auto-replies. When this is specified, Gmail automatically reply only to messages that it receives before the end time. If both startTime and endTime are specified, startTime must precede endTime.</summary>
        public string EndTime { get; set; }
        /// <summary>Response body in HTML format. Gmail will sanitize the HTML before storing it.</summary>
        public string ResponseBodyHtml { get; set; }
        /// <summary>Response body in plain text format.</summary>
        public string ResponseBodyPlainText { get; set; }
        /// <summary>Optional text to prepend to the subject line in vacation responses. In order to enable auto-replies, either the response subject or the response body must be nonempty.</summary>
        public string ResponseSubject { get; set; }
        /// <summary>Flag that determines whether responses are sent to recipients who are not in the user's list of contacts.</summary>
        public bool? RestrictToContacts { get; set; }
        /// <summary>Flag that determines whether responses are sent to recipients who are outside of the user's domain. This feature is only available for Google Workspace users.</summary>
        public bool? RestrictToDomain { get; set; }
        /// <summary>An optional start time for sending auto-replies. When this is specified, Gmail will automatically reply only to messages that it receives after the start time. If both startTime and endTime are specified, startTime must precede endTime.</summary>
        public string StartTime { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Models.VacationSettings"/> and sets the default values.
        /// </summary>
        public VacationSettings()
        {
            // Starts non-null so JSON properties with no typed field have somewhere to go, and so
            // Serialize can pass it to WriteAdditionalData without a null check.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.VacationSettings"/></returns>
        public static global::Google.Apis.Kiota.Gmail.Models.VacationSettings CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The parse node is only null-checked and never read. This model has no subtypes, so
            // the result is always a plain VacationSettings whatever the payload holds.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Gmail.Models.VacationSettings();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Keys must match the JSON property names exactly, including case. A property whose
            // name is not listed here is not set on a typed field; it is left for AdditionalData.
            // A fresh dictionary is built on every call, and each lambda writes to this instance.
            return new Dictionary<string, Action<IParseNode>> {
                {"enableAutoReply", (n) => { EnableAutoReply = n.GetBoolValue(); } },
                {"endTime", (n) => { EndTime = n.GetStringValue(); } },
                {"responseBodyHtml", (n) => { ResponseBodyHtml = n.GetStringValue(); } },
                {"responseBodyPlainText", (n) => { ResponseBodyPlainText = n.GetStringValue(); } },
                {"responseSubject", (n) => { ResponseSubject = n.GetStringValue(); } },
                {"restrictToContacts", (n) => { RestrictToContacts = n.GetBoolValue(); } },
                {"restrictToDomain", (n) => { RestrictToDomain = n.GetBoolValue(); } },
                {"startTime", (n) => { StartTime = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // A null writer is rejected before anything is written, so no partial object is
            // emitted. StartTime and EndTime are passed through as strings; their order is neither
            // parsed nor checked here.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteBoolValue("enableAutoReply", EnableAutoReply);
            writer.WriteStringValue("endTime", EndTime);
            writer.WriteStringValue("responseBodyHtml", ResponseBodyHtml);
            writer.WriteStringValue("responseBodyPlainText", ResponseBodyPlainText);
            writer.WriteStringValue("responseSubject", ResponseSubject);
            writer.WriteBoolValue("restrictToContacts", RestrictToContacts);
            writer.WriteBoolValue("restrictToDomain", RestrictToDomain);
            writer.WriteStringValue("startTime", StartTime);
            // Extra data goes last, after the typed fields. If a key in AdditionalData matches a
            // typed field's name, both end up in the output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
