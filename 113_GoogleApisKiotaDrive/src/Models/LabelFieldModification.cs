namespace Google.Apis.Kiota.Drive.Models
{
    using global::Microsoft.Kiota.Abstractions.Extensions;
    using global::Microsoft.Kiota.Abstractions.Serialization;
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Runtime.Serialization;
    using global::Microsoft.Kiota.Abstractions;

    /// <summary>
    /// A modification to a label's field.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class LabelFieldModification : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The identifier of the field that is a field type.</summary>
        public string FieldId { get; set; }
        /// <summary>Field type of the label field.</summary>
        public string Kind { get; set; }
        /// <summary>Replaces the value of a date field by these dates.</summary>
        public List<global::Microsoft.Kiota.Abstractions.Date?> SetDateValues { get; set; }
        /// <summary>Replaces a integer field with these integers.</summary>
        public List<string> SetIntegerValues { get; set; }
        /// <summary>Replaces a selection field with these selections.</summary>
        public List<string> SetSelectionValues { get; set; }
        /// <summary>Sets the value of a text field.</summary>
        public List<string> SetTextValues { get; set; }
        /// <summary>Replaces a user field with these users.</summary>
        public List<string> SetUserValues { get; set; }
        /// <summary>Unsets the values for this field.</summary>
        public bool? UnsetValues { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.LabelFieldModification"/> and sets the default values.
        /// </summary>
        public LabelFieldModification()
        {
            // The dictionary starts empty rather than null so the serializer can store unknown
            // JSON properties here while parsing and Serialize can write them back without a null
            // check.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        public static global::Google.Apis.Kiota.Drive.Models.LabelFieldModification CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is not inspected: this type has no subtypes, so every payload maps to a
            // plain LabelFieldModification, but a null node is still rejected up front.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.LabelFieldModification();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // A new map is built on each call, and each lambda assigns into this instance; keys
            // must match the JSON property names exactly, and any property without a key here is
            // kept in AdditionalData instead.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "fieldId", n => { FieldId = n.GetStringValue(); } },
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "setDateValues", n => { SetDateValues = n.GetCollectionOfPrimitiveValues<global::Microsoft.Kiota.Abstractions.Date?>()?.AsList(); } },
                { "setIntegerValues", n => { SetIntegerValues = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "setSelectionValues", n => { SetSelectionValues = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "setTextValues", n => { SetTextValues = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "setUserValues", n => { SetUserValues = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "unsetValues", n => { UnsetValues = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // Properties left null are skipped by the writer rather than written as JSON null, so
            // only the values actually set reach the request.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("fieldId", FieldId);
            writer.WriteStringValue("kind", Kind);
            writer.WriteCollectionOfPrimitiveValues<global::Microsoft.Kiota.Abstractions.Date?>("setDateValues", SetDateValues);
            // Integer values travel as strings, so a value such as 9007199254740993 keeps every
            // digit instead of being rounded as a JSON double.
            writer.WriteCollectionOfPrimitiveValues<string>("setIntegerValues", SetIntegerValues);
            writer.WriteCollectionOfPrimitiveValues<string>("setSelectionValues", SetSelectionValues);
            writer.WriteCollectionOfPrimitiveValues<string>("setTextValues", SetTextValues);
            writer.WriteCollectionOfPrimitiveValues<string>("setUserValues", SetUserValues);
            writer.WriteBoolValue("unsetValues", UnsetValues);
            // Unknown properties are written last, after the known ones; a key here that repeats a
            // known name would appear twice in the output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
