using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace RenriVel.Streams;

/// <summary>
/// HTTP content sent from a stream, telling the reporter how many bytes are sent as the upload
/// proceeds. The stream is read from its current position.
/// </summary>
public class ProgressableStreamContent : HttpContent
{
    private readonly Stream stream;
    private readonly StreamHelper.ProgressReporter reporter;

    public ProgressableStreamContent(Stream stream, StreamHelper.ProgressReporter reporter)
    {
        this.stream = stream;
        this.reporter = reporter;
    }

    protected override Task SerializeToStreamAsync(Stream stream, TransportContext? context)
        => Task.Run(() => StreamHelper.CopyStream(this.stream, stream, default, reporter));

    protected override bool TryComputeLength(out long length)
    {
        if (stream.CanSeek)
        {
            length = stream.Length - stream.Position;
            return true;
        }

        length = -1;
        return false;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            stream.Dispose();
        base.Dispose(disposing);
    }
}
