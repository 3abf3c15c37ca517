#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// The drive.aboutTypes.driveThemes type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class About_driveThemes : IAdditionalDataHolder, IParsable
    {
        /// <summary>The additionalData property</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>A link to this theme's background image.</summary>
        public string? BackgroundImageLink { get; set; }
#nullable restore
#nullable enable
        /// <summary>The color of this theme as an RGB hex string.</summary>
        public string? ColorRgb { get; set; }
#nullable restore
#nullable enable
        /// <summary>The ID of the theme.</summary>
        public string? Id { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.About_driveThemes"/> and sets the default values.
        /// </summary>
        public About_driveThemes()
        {
            // Always non-null after construction, so unknown properties from the server can be
            // stored without a null check.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.About_driveThemes"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.About_driveThemes CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The null check is the only use of parseNode; the theme type has no subtypes to
            // choose between.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.About_driveThemes();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Only these three keys bind to properties; all other keys in a theme object are kept
            // in AdditionalData.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"backgroundImageLink", n => { BackgroundImageLink = n.GetStringValue(); } },
                {"colorRgb", n => { ColorRgb = n.GetStringValue(); } },
                {"id", n => { Id = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // Writing fails fast with an ArgumentNullException rather than a later null reference
            // inside the writes.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("backgroundImageLink", BackgroundImageLink);
            writer.WriteStringValue("colorRgb", ColorRgb);
            writer.WriteStringValue("id", Id);
            // Unknown properties read earlier are written back after the known ones, preserving
            // them across a round trip.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
