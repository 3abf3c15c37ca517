using System.IO;

namespace RenriVel.Streams
{
    /// <summary>
    /// Read-only stream over a file that others may go on reading, writing or deleting; it hands
    /// out independent streams over the same file.
    /// </summary>
    public class SharedFileInputStream : FileStream, ISharedInputStream
    {
        public SharedFileInputStream(string path)
            : base(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)
        {
        }

        public Stream CreateNewStream()
        {
            return new SharedFileInputStream(Name);
        }
    }
}
