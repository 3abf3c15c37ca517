/*
 * Parses the server's answer to the IMAP ID command, taking the name and vendor fields from its
 * parameter list or noting that the server sent NIL. ParseFromInput wraps a string in a one-buffer
 * PipeReader and runs the async parser to completion synchronously. ParseFromInputAsync does the
 * parsing and advances the reader past the consumed line.
 */
using System.Buffers;
using System.IO.Pipelines;
using System.Runtime.CompilerServices;

using RenriVel.Utils.Text;

namespace RenriVel.Imap.Base;

public sealed class IdNotification : Notification
{
    private IdNotification(string? name, string? vendor, bool wasNil)
        : base("ID")
    {
        Name = name;
        Vendor = vendor;
        WasNil = wasNil;
    }

    #region Properties

    public string? Name { get; }
    public string? Vendor { get; }
    public bool WasNil { get; }

    #endregion

    #region Synchronous/transitory methods

    public static IdNotification ParseFromInput(string line)
    {
        var sequence = new ReadOnlySequence<byte>(System.Text.Encoding.UTF8.GetBytes(line));
        var reader = PipeReader.Create(sequence);
        // PipeReader.AdvanceTo needs an earlier read, so this read loads the sequence that the
        // LineSequence positions refer to.
        reader.TryRead(out _);

        return ParseFromInputAsync(new(sequence, sequence.End), reader, CancellationToken.None).GetAwaiter().GetResult();
    }

    #endregion

    internal static async ValueTask<IdNotification> ParseFromInputAsync(LineSequence line, PipeReader reader, CancellationToken cancellationToken)
    {
        string? name = null;
        string? vendor = null;

        // Only the first three bytes are checked, case-sensitively, so both "NIL" and "NILX" count
        // as NIL.
        bool wasNIL = IsNIL(line.Sequence);

        if (!wasNIL)
        {
            var (list, remainder) = await ListParameter.ParseInputAsync(reader, line, cancellationToken, catchUid: false).ConfigureAwait(false);
            line = remainder;

            if (list is not null)
            {
                // ([<name>] [SP <value>])*
                for (int i = 0; i < list.Count - 1; ++i)
                {
                    // Fields are scanned as pairs: on a match i also skips the value, otherwise it
                    // moves by one, so an unknown key's value is then tested as a key. If "name"
                    // or "vendor" appears more than once, the last one wins.
                    if (list[i] is string keyword &&
                        keyword.Equals("name", StringComparison.OrdinalIgnoreCase) &&
                        list[i + 1] is string value)
                    {
                        name = value;
                        ++i;
                    }
                    else if (list[i] is string keyword2 &&
                        keyword2.Equals("vendor", StringComparison.OrdinalIgnoreCase) &&
                        list[i + 1] is string value2)
                    {
                        vendor = value2;
                        ++i;
                    }
                }
            }
        }

        reader.AdvanceTo(line); // well, aye, i knew it's at the end,,, i just.. _like_ it
        return new IdNotification(name, vendor, wasNIL);
    }

    internal static bool IsNIL(in ReadOnlySequence<byte> input)
    {
        var reader = new SequenceReader<byte>(input);

        if (reader.TryRead(out byte b0) && b0 == (byte)'N' &&
            reader.TryRead(out byte b1) && b1 == (byte)'I' &&
            reader.TryRead(out byte b2) && b2 == (byte)'L')
        {
            return true;
        }

        return false;
    }
}
