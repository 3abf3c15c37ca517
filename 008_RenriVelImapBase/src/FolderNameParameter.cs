/*
 * Holds an IMAP folder name, sends it as a quoted string in the `WTF7` encoding, and reads one
 * back from server input. `ParseInputAsync` picks its form by the first character: a quoted
 * string, a `{n}` literal, or a bare atom.
 */
using System;
using System.Buffers;
using System.Buffers.Text;
using System.IO.Pipelines;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Imap.Base;

public sealed class FolderNameParameter : SpecialParameter
{
    private static readonly Encoding WTF7 = WTF7Encoding.Instance;

    private const int MAX_LEN = 500;

    private readonly string value;

    private readonly int escapes;

    public FolderNameParameter(string value)
    {
        this.value = value;

        // Quotes and backslashes are counted only for names shorter than 500 chars; longer names
        // keep zero.
        if (value.Length < MAX_LEN)
        {
            foreach (char c in value)
            {
                if (c is '"' or '\\')
                    escapes++;
            }
        }
    }

    public override string ToString() => value;

    internal override Task OutputAsync(PipeWriter writer, ILiteralCompletion? literalCompletion = null, CancellationToken cancellationToken = default)
    {
        return writer.WriteImapQuotedStringAsync(WTF7, value, escapes, cancellationToken, MAX_LEN);
    }

    internal static async ValueTask<ParseResult<string>> ParseInputAsync(PipeReader reader, LineSequence input, CancellationToken cancellationToken)
    {
        if (input.FirstAsciiChar == '"')
        {
            return await QuotedParameter.ParseInputAsync(reader, input, cancellationToken, WTF7);
        }

        if (input.FirstAsciiChar == '{')
        {
            using IImapLiteral? data = await LiteralParameter.ParseDataAsync(reader, input, cancellationToken).ConfigureAwait(false);

            // The literal's bytes end the current line, so the next line read becomes the
            // remaining input returned with the name.
            input = await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false);

            // Trailing NUL characters are cut from the decoded literal.
            string name = data!.AsString(WTF7).TrimEnd('\0');

            return (name, input);
        }

        // A bare atom runs to the first space or to the end of the line. The returned remainder
        // starts at that space.
        SequencePosition indexOfSpace = input.Sequence.PositionOf((byte) ' ') ?? input.Sequence.End;

        ReadOnlySequence<byte> sequence = input.Sequence.Slice(0, indexOfSpace);

        return (sequence.GetString(WTF7), input.Slice(indexOfSpace));
    }
}
