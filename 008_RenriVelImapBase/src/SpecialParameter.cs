/*
 * Serializes the arguments of IMAP commands, such as a QRESYNC tuple and quoted strings, to a
 * PipeWriter, and reads IMAP quoted strings back from a line-based PipeReader. Each
 * SpecialParameter subclass writes itself through OutputAsync. QuotedParameter parsing first tries
 * to finish inside the current line and goes asynchronous only when the string runs on to later
 * lines. Across those lines it carries one flag for a backslash left pending at a line end.
 * Parsers return the parsed value together with the unread remainder of the line as a ParseResult.
 */
using System;
using System.Buffers;
using System.IO.Pipelines;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// Base class for special parameters that can be sent in IMAP commands.
    /// </summary>
    public abstract class SpecialParameter
    {
        /// <summary>
        /// Writes the parameter's wire form to the writer; the literal-completion argument is
        /// passed by callers but unused by the subclasses shown here.
        /// </summary>
        internal abstract Task OutputAsync(PipeWriter writer, ILiteralCompletion? literalCompletion = null, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Pairs a parsed value with the part of the line left after it, so the caller can go on
    /// parsing from that remainder.
    /// </summary>
    internal readonly struct ParseResult<T>
    {
        public readonly T result;
        public readonly LineSequence rest;

        public ParseResult(T result, LineSequence rest)
        {
            this.result = result;
            this.rest = rest;
        }

        public void Deconstruct(out T result, out LineSequence rest)
        {
            result = this.result;
            rest = this.rest;
        }

        /// <summary>
        /// Lets parsers return a plain (value, rest) tuple, as ParseInputAsync and
        /// ParseNextLinesAsync do.
        /// </summary>
        public static implicit operator ParseResult<T>((T, LineSequence) value) => new(value.Item1, value.Item2);
    }

    #region QRESYNC Parameters

    /// <summary>
    /// Represents QRESYNC parameters for SELECT/EXAMINE commands (RFC 7162).
    /// Format: (uidvalidity modseq [known-uids])
    /// </summary>
    public sealed class QResyncSelectParameter : SpecialParameter
    {
        /// <summary>
        /// UIDVALIDITY value from previous synchronization.
        /// </summary>
        public uint UidValidity { get; }

        /// <summary>
        /// HIGHESTMODSEQ value from previous synchronization.
        /// </summary>
        public ulong ModSeq { get; }

        /// <summary>
        /// Optional sequence set of UIDs for partial synchronization.
        /// </summary>
        public SequenceSet? Range { get; set; }

        /// <summary>
        /// Creates QRESYNC parameter with minimal parameters.
        /// </summary>
        /// <param name="uidValidity">UIDVALIDITY from previous sync</param>
        /// <param name="modseq">HIGHESTMODSEQ from previous sync</param>
        public QResyncSelectParameter(uint uidValidity, ulong modseq)
        {
            UidValidity = uidValidity;
            ModSeq = modseq;
        }

        public override string ToString()
            => $"({UidValidity} {ModSeq}{(Range is not null && !Range.IsEmpty ? " " + Range.ToString() : "")})";

        /// <summary>
        /// Writes "(uidvalidity modseq)" or "(uidvalidity modseq range)"; for example UidValidity
        /// 67890 and ModSeq 12345 with no range give "(67890 12345)". The output is flushed once at
        /// the end.
        /// </summary>
        internal override async Task OutputAsync(PipeWriter writer, ILiteralCompletion? literalCompletion = null, CancellationToken cancellationToken = default)
        {
            writer.WriteAsciiChar('(');
            await writer.WriteObjectAsync(UidValidity, cancellationToken).ConfigureAwait(false);
            writer.WriteAsciiChar(' ');
            await writer.WriteObjectAsync(ModSeq, cancellationToken).ConfigureAwait(false);
            // A null or empty range is left out entirely, matching ToString.
            if (Range is not null && !Range.IsEmpty)
            {
                writer.WriteAsciiChar(' ');
                await writer.WriteObjectAsync(Range, cancellationToken).ConfigureAwait(false);
            }
            writer.WriteAsciiChar(')');

            await writer.FlushAsync(cancellationToken).ConfigureAwait(false);
        }
    }

    #endregion

    #region IMAP extensions

    /// <summary>
    /// Represents an IMAP quoted string parameter.
    /// </summary>
    public sealed class QuotedParameter : SpecialParameter
    {
        private const int MAX_LEN = 500;
        private readonly string value;
        private readonly int escapes;

        /// <summary>
        /// Initializes a new quoted parameter with the specified string value.
        /// </summary>
        /// <param name="value">The string value to be quoted</param>
        public QuotedParameter(string value)
        {
            this.value = value;
            // Escapes are counted only for values shorter than MAX_LEN; for a value of 500 or more
            // characters, escapes stays 0.
            if (value.Length < MAX_LEN)
            {
                foreach (var ch in value)
                    if (ch == '"' || ch == '\\')
                        escapes++;
            }
        }

        /// <inheritdoc/>
        public override string ToString()
            => value;

        internal override Task OutputAsync(PipeWriter writer, ILiteralCompletion? literalCompletion = null, CancellationToken cancellationToken = default)
            => writer.WriteImapQuotedStringAsync(Encoding.UTF8, value, escapes, cancellationToken, MAX_LEN);

        private static readonly ReadOnlyMemory<byte> specialChars = new[] { (byte)'"', (byte)'\\' };

        internal static ValueTask<ParseResult<string>> ParseInputAsync(PipeReader reader, LineSequence input, CancellationToken cancellationToken, Encoding? encoding = null)
        {
            // The input must start at the opening double quote; anything else is a format error.
            if (input.IsEmpty || input.FirstAsciiChar != '"') throw new ImapFormatException("Invalid quoted parameter format", input);
            encoding ??= Encoding.UTF8;

            input = input.Slice(1);
            var builder = Utils.Text.StringBuilderCache.Acquire();
            var special = false;
            // If the closing quote is found on this line, the result is returned synchronously and
            // no async state machine is started.
            if (ParseLine(ref input, builder, ref special, encoding))
                return new ValueTask<ParseResult<string>>((Utils.Text.StringBuilderCache.GetStringAndRelease(builder), input));

            return ParseNextLinesAsync(reader, input, builder, special, encoding, cancellationToken);
        }

        private static async ValueTask<ParseResult<string>> ParseNextLinesAsync(PipeReader reader, LineSequence input, StringBuilder output, bool special, Encoding encoding, CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                // An empty remainder means the current line is used up; AdvanceTo releases it
                // before the next line is read.
                while (input.IsEmpty)
                {
                    reader.AdvanceTo(input);
                    input = await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false);
                }

                // The special flag carries a backslash that ended the previous line into this one.
                if (ParseLine(ref input, output, ref special, encoding))
                    break;
            }

            return (Utils.Text.StringBuilderCache.GetStringAndRelease(output), input);
        }

        private static bool ParseLine(ref LineSequence input, StringBuilder output, ref bool special, Encoding encoding)
        {
            var rest = new System.Buffers.SequenceReader<byte>(input);
            // The first byte of this line completes an escape begun by a trailing backslash on the
            // previous line.
            if (special)
            {
                if (!rest.TryRead(out var b))
                    return false;

                special = false;
                // An escaped byte is appended as a single char, not decoded with the encoding.
                output.Append((char)b);
            }

            // Stops just before each '"' or '\\' without consuming it, so the delimiter is read
            // and examined below.
            while (rest.TryReadToAny(out ReadOnlySequence<byte> data, specialChars.Span, false))
            {
                output.Append(data.GetString(encoding));
                rest.TryRead(out var b);
                if (b == (byte)'"')
                {
                    // A closing quote must be followed by the end of the line, a space or ')'. For
                    // input ab\"c" x, the result is ab"c and the remainder is " x".
                    if (rest.TryPeek(out b) && b != (byte)' ' && b != (byte)')')
                        throw new ImapFormatException("Imvalid quoted parameter", input);

                    input = input.Slice(rest.Position);
                    return true;
                }

                // A backslash at the very end of the line sets special and returns false, so the
                // escaped byte is taken from the next line.
                if (!rest.TryRead(out b))
                {
                    input = input.Slice(rest.Position);
                    special = true;
                    return false;
                }

                output.Append((char)b);
            }

            input = input.Slice(rest.Position);
            output.Append(input.Sequence.GetString(encoding));
            // Slicing to the end makes input empty, which tells ParseNextLinesAsync to read
            // another line.
            input = input.Slice(input.Sequence.End);
            return false;
        }
    }

    #endregion
}
