using System.Text;

namespace RenriVel.AI.Chat;

/// <summary>
/// Splits an SSE text stream into bounded logical events.
/// </summary>
internal sealed class AIChatLogSseBuffer
{
    /// <summary>
    /// Upper bound on characters kept for one event; a longer event is replaced by a placeholder
    /// line.
    /// </summary>
    private const int DefaultMaxFrameLength = 16777216;
    /// <summary>
    /// Gets the maximum length of one logical SSE event.
    /// </summary>
    private readonly int maxFrameLength;
    /// <summary>
    /// Gets the incomplete logical event.
    /// </summary>
    private readonly StringBuilder frame = new StringBuilder();
    /// <summary>
    /// Characters seen on the current line, counted even while discarding; a zero value at a line
    /// break marks the blank line that ends an event.
    /// </summary>
    private int lineLength;
    /// <summary>
    /// Set after a carriage return so a following line feed is treated as part of the same CRLF
    /// break rather than a second break.
    /// </summary>
    private bool skipLineFeed;
    /// <summary>
    /// True while the current event has outgrown the limit; its remaining text is skipped until the
    /// blank line.
    /// </summary>
    private bool discarded;
    public AIChatLogSseBuffer(int maxFrameLength = DefaultMaxFrameLength)
    {
        this.maxFrameLength = maxFrameLength;
    }

    /// <summary>
    /// Gets a value indicating whether the SSE end marker was received.
    /// </summary>
    /// <value>
    /// <c>true</c> if a "data: [DONE]" event was received; otherwise, <c>false</c>.
    /// </value>
    public bool Completed { get; private set; }

    /// <summary>
    /// Appends text and emits every complete SSE event. A partial final event is intentionally omitted.
    /// </summary>
    /// <param name="chunk">SSE chunk to append to the buffer.</param>
    /// <param name="writeFrame">Action used to write complete SSE events.</param>
    public void Append(string chunk, Action<string> writeFrame)
    {
        foreach (char character in chunk)
        {
            // The skipped line feed is one that directly follows a carriage return, so CR, LF and
            // CRLF each end exactly one line.
            if (skipLineFeed && character == '\n')
            {
                skipLineFeed = false;
                continue;
            }

            skipLineFeed = character == '\r';

            if (character is '\n' or '\r')
            {
                // A blank line ends the event; several blank lines in a row emit nothing because
                // the frame is empty.
                if (lineLength == 0)
                {
                    if (discarded)
                        writeFrame($"<SSE log event omitted: exceeds {maxFrameLength} characters>");
                    else if (frame.Length > 0)
                    {
                        string value = frame.ToString();
                        // Trim tolerates surrounding whitespace, but the marker must be the
                        // event's only line.
                        Completed |= value.Trim() == "data: [DONE]";
                        writeFrame(value);
                    }

                    frame.Clear();
                    discarded = false;
                }
                else if (!discarded)
                    frame.Append('\n');

                lineLength = 0;
            }
            else
            {
                lineLength++;

                if (!discarded)
                {
                    // The check happens before appending, so an event is kept only while it holds
                    // at most maxFrameLength characters, counting inserted line feeds.
                    if (frame.Length >= maxFrameLength)
                    {
                        frame.Clear();
                        discarded = true;
                    }
                    else
                        frame.Append(character);
                }
            }
        }
    }
}
