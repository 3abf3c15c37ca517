using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace RenriVel.Utils
{
    /// <summary>
    /// General helpers of the program (streams, the current user).
    /// </summary>
    public static partial class Utils
    {
        /// <summary>
        /// Copies the rest of the source stream into the target stream, from their current positions.
        /// </summary>
        public static void CopyStream(Stream source, Stream target)
        {
            source.CopyTo(target);
        }

        /// <summary>
        /// The security identifier of the user the program runs as, or null where there is none.
        /// </summary>
        public static string GetCurentUserSID()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                return identity.User?.Value;
        }

        /// <summary>
        /// The MD5 hash of the text as 32 lowercase hex characters; with <paramref name="ignoreCase"/>
        /// the text is lower-cased first, so paths that differ only in case hash alike.
        /// </summary>
        public static string HashMD5(string text, bool ignoreCase)
        {
            using MD5 md5 = MD5.Create();
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(ignoreCase ? text.ToLowerInvariant() : text));
            return string.Concat(hash.Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Whether the stream holds a PNG image, with its size from the IHDR chunk. The stream's
        /// position is left where it was.
        /// </summary>
        public static bool IsPng(Stream stream, out int width, out int height)
        {
            width = height = 0;
            long position = stream.Position;
            try
            {
                byte[] header = new byte[24];
                int read = 0, count;
                while (read < header.Length && (count = stream.Read(header, read, header.Length - read)) > 0)
                    read += count;
                byte[] signature = [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A];
                if (read < header.Length || !header.Take(8).SequenceEqual(signature) || Encoding.ASCII.GetString(header, 12, 4) != "IHDR")
                    return false;
                width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
                height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
                return true;
            }
            finally
            {
                stream.Position = position;
            }
        }
    }
}
