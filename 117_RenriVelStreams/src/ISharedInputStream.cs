namespace RenriVel.Streams
{
    /// <summary>
    /// A stream whose content can be handed out again as independent streams over the same data,
    /// each with its own position.
    /// </summary>
    public interface ISharedInputStream
    {
        /// <summary>
        /// Creates a new stream over the whole content, positioned at its start.
        /// </summary>
        Stream CreateNewStream();
    }
}
