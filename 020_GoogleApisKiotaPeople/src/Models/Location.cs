using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// A person's physical location.
    /// </summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public class Location : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// The building identifier.
        /// </summary>
        public string BuildingId { get; set; }
        /// <summary>
        /// Whether the location is the current location. Corresponds to JSON field "current"
        /// </summary>
        public bool? Current { get; set; }
        /// <summary>
        /// The individual desk location.
        /// </summary>
        public string DeskCode { get; set; }
        /// <summary>
        /// The floor name or number.
        /// </summary>
        public string Floor { get; set; }
        /// <summary>
        /// The floor section in `floor_name`.
        /// </summary>
        public string FloorSection { get; set; }
        /// <summary>
        /// Metadata about a Google Location field.
        /// </summary>
        public FieldMetadata Metadata { get; set; }
        /// <summary>
        /// The type of the location.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// The free-form value of the location.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Google.Apis.Kiota.People.Models.Location"/> and sets the default values.
        /// </summary>
        public Location() 
        {
            this.AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="Google.Apis.Kiota.People.Models.Location"/></returns>
        public static Location CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new Location();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>> {
                {"buildingId", n => { BuildingId = n.GetStringValue(); } },
                {"current", n => { Current = n.GetBoolValue(); } },
                {"deskCode", n => { DeskCode = n.GetStringValue(); } },
                {"floor", n => { Floor = n.GetStringValue(); } },
                {"floorSection", n => { FloorSection = n.GetStringValue(); } },
                {"metadata", n => { Metadata = n.GetObjectValue<FieldMetadata>(FieldMetadata.CreateFromDiscriminatorValue); } },
                {"type", n => { Type = n.GetStringValue(); } },
                {"value", n => { Value = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("buildingId", BuildingId);
            writer.WriteBoolValue("current", Current);
            writer.WriteStringValue("deskCode", DeskCode);
            writer.WriteStringValue("floor", Floor);
            writer.WriteStringValue("floorSection", FloorSection);
            writer.WriteObjectValue<FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("type", Type);
            writer.WriteStringValue("value", Value);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
