namespace RenriVel.Streams
{
    /// <summary>
    /// Defines the ability to travel back while still streaming content.
    /// </summary>
    public interface ISeekBackStream
    {
        bool CanSeekBack { get; }
    }
}
