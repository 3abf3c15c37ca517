/*
 * Represents an attachment held at a URI. The name and size come from the caller, while the
 * content is downloaded only when ContentStream is read.
 */
using RenriVel.Streams;
using System.Net;

namespace RenriVel.Mail;

public class UriAttachment : Attachment
{
    public string Uri { get; private set; }

    public UriAttachment(string uri, string name, long size)
    {
        Uri = uri;
        RawFileName = name;
        Size = size;
    }

    public override long Size { get; }

    public override string RawFileName { get; }

    /// <summary>
    /// Empty names become attachment.bin, and each character that is invalid in a file name is
    /// replaced by an underscore.
    /// </summary>
    public override string FileName
    {
        get
        {
            string filename = RawFileName;
            char[] invalidChars = Path.GetInvalidFileNameChars();

            if (string.IsNullOrEmpty(filename))
            {
                return "attachment.bin";
            }

            if (filename.IndexOfAny(invalidChars) != -1)
            {
                foreach (var invalidChar in invalidChars)
                {
                    filename = filename.Replace(invalidChar, '_');
                }
            }

            return filename;
        }
    }

    public override string DisplayName => FileName;

    public override Stream ContentStream
    {
        // Each read starts a new download. The caller owns the returned stream and must dispose
        // it, and a null response becomes Stream.Null.
        get
        {
            using (var client = new WebClient())
            {
                return client.OpenRead(Uri) ?? Stream.Null;
            }
        }
    }

    public override void Save(Stream outputStream)
    {
        using Stream stream = ContentStream;
        StreamHelper.CopyStream(stream, outputStream);
    }
}
