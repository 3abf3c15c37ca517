using System.CodeDom.Compiler;
using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions;
namespace Google.Apis.Kiota.Drive.Models {
    [GeneratedCode("Kiota", "1.0.0")]
    
    public class File_shortcutDetails : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The ID of the file that this shortcut points to. Can be set when creating a shortcut.</summary>
        public string? TargetId { get; set; }
        /// <summary>The MIME type of the file that this shortcut points to. The value of this field is a snapshot of the target&apos;s MIME type, captured when the shortcut is created.</summary>
        public string? TargetMimeType { get; set; }
        /// <summary>The ResourceKey for the target file.</summary>
        public string? TargetResourceKey { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="File_shortcutDetails"/> and sets the default values.
        /// </summary>
        public File_shortcutDetails()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="File_shortcutDetails"/></returns>
        public static File_shortcutDetails CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            if (parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new File_shortcutDetails();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                {"targetId", n => { TargetId = n.GetStringValue(); } },
                {"targetMimeType", n => { TargetMimeType = n.GetStringValue(); } },
                {"targetResourceKey", n => { TargetResourceKey = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            if (writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("targetId", TargetId);
            writer.WriteStringValue("targetMimeType", TargetMimeType);
            writer.WriteStringValue("targetResourceKey", TargetResourceKey);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
