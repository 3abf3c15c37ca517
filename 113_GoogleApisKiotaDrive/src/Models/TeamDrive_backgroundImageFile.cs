using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System;
using System.Linq;
namespace Google.Apis.Kiota.Drive.Models {
    // Crop area for a background image, given as fractions of the whole image, with the height
    // derived from an 80:9 aspect ratio. For example, a 3200 px wide image with Width 0.5 gives a
    // crop 1600 px wide and 1600 × 9 / 80 = 180 px high, which meets the stated minimum of 1280 ×
    // 144.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class TeamDrive_backgroundImageFile : IAdditionalDataHolder, IParsable {
#pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The ID of an image file in Google Drive to use for the background image.</summary>
        public string? Id { get; set; }
        /// <summary>The width of the cropped image in the closed range of 0 to 1. This value represents the width of the cropped image divided by the width of the entire image. The height is computed by applying a width to height aspect ratio of 80 to 9. The resulting image must be at least 1280 pixels wide and 144 pixels high.</summary>
        public float? Width { get; set; }
        /// <summary>The X coordinate of the upper left corner of the cropping area in the background image. This is a value in the closed range of 0 to 1. This value represents the horizontal distance from the left side of the entire image to the left side of the cropping area divided by the width of the entire image.</summary>
        public float? XCoordinate { get; set; }
        /// <summary>The Y coordinate of the upper left corner of the cropping area in the background image. This is a value in the closed range of 0 to 1. This value represents the vertical distance from the top side of the entire image to the top side of the cropping area divided by the height of the entire image.</summary>
        public float? YCoordinate { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.TeamDrive_backgroundImageFile"/> and sets the default values.
        /// </summary>
        public TeamDrive_backgroundImageFile() {
            // Only AdditionalData is initialised. All crop values stay null until they are set.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.TeamDrive_backgroundImageFile"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.TeamDrive_backgroundImageFile CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.TeamDrive_backgroundImageFile();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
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
            if (writer == null) {
                throw new ArgumentNullException(nameof(writer));
            }
            writer.WriteStringValue("id", Id);
            // Written as float, so the precision is limited to single precision.
            writer.WriteFloatValue("width", Width);
            writer.WriteFloatValue("xCoordinate", XCoordinate);
            writer.WriteFloatValue("yCoordinate", YCoordinate);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
