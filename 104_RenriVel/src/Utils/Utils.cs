using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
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
        /// Copies the rest of the source stream into the target stream in blocks, stopping when the
        /// worker is asked to cancel. Returns whether the whole stream was copied.
        /// </summary>
        public static bool CopyStream(Stream source, Stream target, System.ComponentModel.BackgroundWorker worker)
        {
            byte[] buffer = new byte[81920];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                if (worker != null && worker.CancellationPending)
                    return false;
                target.Write(buffer, 0, read);
            }
            return true;
        }

        /// <summary>
        /// The security identifier of the user the program runs as, or null where there is none.
        /// </summary>
        public static string GetCurentUserSID()
        {
            // Mono does not implement WindowsIdentity.User: there is no SID there.
            if (Type.GetType("Mono.Runtime") != null)
                return null;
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

        /// <summary>
        /// The index of the highest set bit (0 for 1, 3 for 8), or -1 when no bit is set.
        /// </summary>
        public static int GetHighestBit(ulong value)
        {
            int index = -1;
            while (value != 0)
            {
                value >>= 1;
                index++;
            }
            return index;
        }

        /// <summary>
        /// Reads a structure laid out as in the file (sequential, as its declaration gives).
        /// </summary>
        public static T ReadStruct<T>(BinaryReader reader) where T : struct
        {
            byte[] bytes = reader.ReadBytes(Marshal.SizeOf(typeof(T)));
            if (bytes.Length < Marshal.SizeOf(typeof(T)))
                throw new EndOfStreamException();
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// The image encoded as JPEG, as contact photos are sent to servers.
        /// </summary>
        public static RenriVel.Streams.ScatteredMemoryStream GetStreamFromImage(Image image)
        {
            var stream = new RenriVel.Streams.ScatteredMemoryStream();
            image.Save(stream, ImageFormat.Jpeg);
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// The user's downloads folder.
        /// </summary>
        public static string GetDownloadsPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        }

        /// <summary>
        /// Shows the file in its folder: Explorer selects it; elsewhere the folder is opened.
        /// </summary>
        public static void OpenFolderWithFileSelect(string fileName)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                Process.Start("explorer.exe", "/select,\"" + fileName + "\"");
            else
                Process.Start(new ProcessStartInfo(Path.GetDirectoryName(fileName)) { UseShellExecute = true });
        }

        public static string ReplaceInvalidPathCharsWithUnderscore(string path)
        {
            foreach (char c in Path.GetInvalidPathChars())
                path = path.Replace(c, '_');
            return path;
        }

        /// <summary>
        /// Whether one of the program's windows has the focus.
        /// </summary>
        public static bool IsApplicationActive => System.Windows.Forms.Form.ActiveForm != null;

        /// <summary>
        /// The MIME type of a file by its extension; application/octet-stream for an unknown one.
        /// </summary>
        public static string MimeTypeFromFilename(this string filename) => MimeKit.MimeTypes.GetMimeType(filename);
    }
}
