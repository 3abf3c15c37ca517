using System.CodeDom.Compiler;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions;
namespace Google.Apis.Kiota.Drive.Models {
    [GeneratedCode("Kiota", "1.0.0")]
    
    public class File_imageMediaMetadata : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The aperture used to create the photo (f-number).</summary>
        public float? Aperture { get; set; }
        /// <summary>The make of the camera used to create the photo.</summary>
        public string? CameraMake { get; set; }
        /// <summary>The model of the camera used to create the photo.</summary>
        public string? CameraModel { get; set; }
        /// <summary>The color space of the photo.</summary>
        public string? ColorSpace { get; set; }
        /// <summary>The exposure bias of the photo (APEX value).</summary>
        public float? ExposureBias { get; set; }
        /// <summary>The exposure mode used to create the photo.</summary>
        public string? ExposureMode { get; set; }
        /// <summary>The length of the exposure, in seconds.</summary>
        public float? ExposureTime { get; set; }
        /// <summary>Whether a flash was used to create the photo.</summary>
        public bool? FlashUsed { get; set; }
        /// <summary>The focal length used to create the photo, in millimeters.</summary>
        public float? FocalLength { get; set; }
        /// <summary>The height of the image in pixels.</summary>
        public int? Height { get; set; }
        /// <summary>The ISO speed used to create the photo.</summary>
        public int? IsoSpeed { get; set; }
        /// <summary>The lens used to create the photo.</summary>
        public string? Lens { get; set; }
        /// <summary>Geographic location information stored in the image.</summary>
        public File_imageMediaMetadata_location? Location { get; set; }
        /// <summary>The smallest f-number of the lens at the focal length used to create the photo (APEX value).</summary>
        public float? MaxApertureValue { get; set; }
        /// <summary>The metering mode used to create the photo.</summary>
        public string? MeteringMode { get; set; }
        /// <summary>The rotation in clockwise degrees from the image's original orientation.</summary>
        public int? Rotation { get; set; }
        /// <summary>The type of sensor used to create the photo.</summary>
        public string? Sensor { get; set; }
        /// <summary>The distance to the subject of the photo, in meters.</summary>
        public int? SubjectDistance { get; set; }
        /// <summary>The date and time the photo was taken (EXIF format timestamp).</summary>
        public string? Time { get; set; }
        /// <summary>The white balance mode used to create the photo.</summary>
        public string? WhiteBalance { get; set; }
        /// <summary>The width of the image in pixels.</summary>
        public int? Width { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="File_imageMediaMetadata"/> and sets the default values.
        /// </summary>
        public File_imageMediaMetadata()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="File_imageMediaMetadata"/></returns>
        public static File_imageMediaMetadata CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            if (parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new File_imageMediaMetadata();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                {"aperture", n => { Aperture = n.GetFloatValue(); } },
                {"cameraMake", n => { CameraMake = n.GetStringValue(); } },
                {"cameraModel", n => { CameraModel = n.GetStringValue(); } },
                {"colorSpace", n => { ColorSpace = n.GetStringValue(); } },
                {"exposureBias", n => { ExposureBias = n.GetFloatValue(); } },
                {"exposureMode", n => { ExposureMode = n.GetStringValue(); } },
                {"exposureTime", n => { ExposureTime = n.GetFloatValue(); } },
                {"flashUsed", n => { FlashUsed = n.GetBoolValue(); } },
                {"focalLength", n => { FocalLength = n.GetFloatValue(); } },
                {"height", n => { Height = n.GetIntValue(); } },
                {"isoSpeed", n => { IsoSpeed = n.GetIntValue(); } },
                {"lens", n => { Lens = n.GetStringValue(); } },
                {"location", n => { Location = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.File_imageMediaMetadata_location>(global::Google.Apis.Kiota.Drive.Models.File_imageMediaMetadata_location.CreateFromDiscriminatorValue); } },
                {"maxApertureValue", n => { MaxApertureValue = n.GetFloatValue(); } },
                {"meteringMode", n => { MeteringMode = n.GetStringValue(); } },
                {"rotation", n => { Rotation = n.GetIntValue(); } },
                {"sensor", n => { Sensor = n.GetStringValue(); } },
                {"subjectDistance", n => { SubjectDistance = n.GetIntValue(); } },
                {"time", n => { Time = n.GetStringValue(); } },
                {"whiteBalance", n => { WhiteBalance = n.GetStringValue(); } },
                {"width", n => { Width = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            if (writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteFloatValue("aperture", Aperture);
            writer.WriteStringValue("cameraMake", CameraMake);
            writer.WriteStringValue("cameraModel", CameraModel);
            writer.WriteStringValue("colorSpace", ColorSpace);
            writer.WriteFloatValue("exposureBias", ExposureBias);
            writer.WriteStringValue("exposureMode", ExposureMode);
            writer.WriteFloatValue("exposureTime", ExposureTime);
            writer.WriteBoolValue("flashUsed", FlashUsed);
            writer.WriteFloatValue("focalLength", FocalLength);
            writer.WriteIntValue("height", Height);
            writer.WriteIntValue("isoSpeed", IsoSpeed);
            writer.WriteStringValue("lens", Lens);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.File_imageMediaMetadata_location>("location", Location);
            writer.WriteFloatValue("maxApertureValue", MaxApertureValue);
            writer.WriteStringValue("meteringMode", MeteringMode);
            writer.WriteIntValue("rotation", Rotation);
            writer.WriteStringValue("sensor", Sensor);
            writer.WriteIntValue("subjectDistance", SubjectDistance);
            writer.WriteStringValue("time", Time);
            writer.WriteStringValue("whiteBalance", WhiteBalance);
            writer.WriteIntValue("width", Width);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
