namespace RenriVel.Logging;

using System.IO;
using System.Text;

/// <summary>
/// Appends a message to a stream.
/// </summary>
public class StreamAppender : IAppender
{
    private TextWriter? writer;
    private readonly bool disposeWriter;
    private readonly bool prependHeader;

    /// <summary>
    /// disposeWriter decides whether Terminate disposes the writer.
    /// </summary>
    public StreamAppender(TextWriter writer, bool disposeWriter = true, bool prependHeader = false)
    {
        this.writer = writer;
        this.disposeWriter = disposeWriter;
        this.prependHeader = prependHeader;
    }

    /// <summary>
    /// Terminate always disposes this writer; leaveOpen decides whether the stream stays open. Each
    /// line is flushed.
    /// </summary>
    public StreamAppender(Stream stream, bool leaveOpen = true, bool prependHeader = false) : this(new StreamWriter(stream, Encoding.Default, 4096, leaveOpen) { AutoFlush = true }, true, prependHeader)
    {
    }

    /// <summary>
    /// Appends a message to the log.
    /// </summary>
    /// <param name="message">The message.</param>
    public void Append(in LogMessage message)
    {
        // Without a header only the message text is written, with no time or thread.
        this.writer?.WriteLine(this.prependHeader ? message.ToString() : message.message);
    }

    /// <summary>
    /// Terminate the appender.  No further messages will be appended.
    /// </summary>
    public void Terminate()
    {
        if (this.disposeWriter)
        {
            this.writer?.Dispose();
        }
        this.writer = null;
    }
}
