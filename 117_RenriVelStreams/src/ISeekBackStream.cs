namespace RenriVel.Streams
{
    /// <summary>
    /// Defines the ability to travel back while still streaming content.
    /// </summary>
    public interface ISeekBackStream
    {
        /// <summary>
        /// Default implementation, seen only via ISeekBackStream references unless a class
        /// overrides it.
        /// </summary>
        bool CanSeekBack
        {
            get
            {
                return true;
            }
        }
    }
}
