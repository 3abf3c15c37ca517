#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// Image id and crop rectangle for a drive background. The ranges in the comments, such as 0
    /// &lt; width &lt;= 1 and width + xCoordinate &lt;= 1, are not checked here. For example, width
    /// 0.5 with xCoordinate 0.6 sums to 1.1 and is still sent as it stands.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Drive_backgroundImageFile : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>The ID of an image file in Google Drive to use for the background image.</summary>
        public string? Id { get; set; }
#nullable restore
#nullable enable
        /// <summary>The width of the cropped image as a proportion of the full-sized image. This value must be greater than 0 and less than or equal to 1.</summary>
        public float? Width { get; set; }
#nullable restore
#nullable enable
        /// <summary>The X coordinate of the upper left corner of the cropping area in the background image. This is a value between 0 and 1 representing the fraction of the total image width at which the cropping starts. Width and xCoordinate must sum to a value less than or equal to 1.</summary>
        public float? XCoordinate { get; set; }
#nullable restore
#nullable enable
        /// <summary>The Y coordinate of the upper left corner of the cropping area in the background image. This is a value between 0 and 1 representing the fraction of the total image height at which the cropping starts. Height and yCoordinate must sum to a value less than or equal to 1.</summary>
        public float? YCoordinate { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Drive_backgroundImageFile"/> and sets the default values.
        /// </summary>
        public Drive_backgroundImageFile() {
            // Starts with an empty map of unknown fields, so Serialize has something to write even
            // after the object is built by hand.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Drive_backgroundImageFile"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.Drive_backgroundImageFile CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is only checked for null before a new instance is created.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Drive_backgroundImageFile();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Crop values are read as float, so decimals from the JSON are stored at single
            // precision.
            return new Dictionary<string, Action<IParseNode>> {
                {"id", n => { Id = n.GetStringValue(); } },
                {"width", n => { Width = n.GetFloatValue(); } },
                {"xCoordinate", n => { XCoordinate = n.GetFloatValue(); } },
                {"yCoordinate", n => { YCoordinate = n.GetFloatValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Null coordinates are passed to the writer as null rather than as 0.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("id", Id);
            writer.WriteFloatValue("width", Width);
            writer.WriteFloatValue("xCoordinate", XCoordinate);
            writer.WriteFloatValue("yCoordinate", YCoordinate);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
