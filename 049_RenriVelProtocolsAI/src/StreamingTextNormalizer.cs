using System.Text;

namespace RenriVel.Protocols.AI
{
    // Converts \r\n, \r and \n in streamed text chunks to Environment.NewLine.
    // A \r at the very end of a chunk may be the first half of a \r\n pair, so it's
    // held back in pendingCarriageReturn until the next chunk shows whether a \n
    // follows; the caller keeps the flag for the lifetime of one stream.
    internal static class StreamingTextNormalizer
    {
        /// <summary>
        /// A trailing \r writes nothing in this call; the newline is emitted at the start of the
        /// next call, whether or not that chunk starts with \n.
        /// </summary>
        public static string NormalizeLineEndings(string value, ref bool pendingCarriageReturn)
        {
            // Sized for the input plus one pending newline; longer Environment.NewLine expansions
            // grow the builder.
            StringBuilder content = new(value.Length + Environment.NewLine.Length);

            int index = 0;

            // If the stream ends with the flag still set, the final \r is never emitted unless the
            // caller calls again, for example with an empty string.
            if (pendingCarriageReturn)
            {
                pendingCarriageReturn = false;

                if (value.StartsWith("\n", StringComparison.Ordinal))
                {
                    index = 1;
                }

                content.Append(Environment.NewLine);
            }

            while (index < value.Length)
            {
                char current = value[index];

                if (current == '\r')
                {
                    if (index == value.Length - 1)
                    {
                        pendingCarriageReturn = true;

                        break;
                    }

                    // A \r\n pair inside one chunk becomes one newline, not two.
                    if (value[index + 1] == '\n')
                    {
                        index++;
                    }

                    content.Append(Environment.NewLine);
                }
                else if (current == '\n')
                {
                    content.Append(Environment.NewLine);
                }
                else
                {
                    content.Append(current);
                }

                index++;
            }

            return content.ToString();
        }
    }
}
