namespace RenriVel.Protocols.Jabber.Registration
{
    /// <summary>
    /// A representation of a field's media content.
    /// </summary>
    public class FieldMedia
    {
        /// <summary>
        /// Initializes an instance of the FieldMedia class.
        /// </summary>
        /// <param name="mediaType">
        /// The mime type of the media.
        /// </param>
        /// <param name="data">
        /// The data of the media.
        /// </param>
        public FieldMedia(string mediaType, byte[] data)
        {
            // Stores the array reference as given, so changes the caller makes to the array
            // afterwards show through Data.
            MediaType = mediaType;
            Data = data;
        }

        /// <summary>
        /// The media's mime type.
        /// </summary>
        public string MediaType { get; private set; }

        /// <summary>
        /// The media's data.
        /// </summary>
        public byte[] Data { get; private set; }
    }
}
