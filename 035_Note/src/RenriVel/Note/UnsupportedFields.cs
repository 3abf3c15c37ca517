namespace RenriVel.Note
{
    using System;
    using System.Text.Json.Serialization;

    /// <summary>
    /// What fields that may be ignored to write during note serialization.
    /// </summary>
    [Flags]
    [JsonConverter(typeof(JsonStringEnumConverter<UnsupportedFields>))]
    public enum UnsupportedFields : ulong
    {
        /// <summary>
        /// Ignores the attachments property to write in payload for unsupported devices.
        /// </summary>
        Attachments = 1,

        /// <summary>
        /// Ignores the PRIVACY-CLASS property to write in payload for unsupported devices.
        /// </summary>
        PrivacyClass = 2,
    }
}
