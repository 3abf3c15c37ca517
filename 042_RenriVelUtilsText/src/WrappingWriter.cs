/*
 * Wraps text sent to another TextWriter at a fixed line length, keeping a running count of
 * characters on the current output line. When a line is full and more text arrives, it emits
 * NewLine plus one space as a continuation indent. String, char array and span writes all feed the
 * span loop, which splits text into chunks that fit the remaining room. WriteLine and exact
 * NewLine writes reset the count to zero.
 */
using System;
using System.IO;
using System.Text;

namespace RenriVel.Utils.Text;

public class WrappingWriter : TextWriter
{
    private readonly TextWriter baseWriter;
    private readonly bool keepOpen;

    public int LineLength { get; private set; }
    /// <summary>
    /// Counts the continuation space too, so a wrapped line starts at 1.
    /// </summary>
    public int CurrentLineLength { get; private set; }

    public override Encoding Encoding => baseWriter.Encoding;

    public WrappingWriter(StringBuilder sb, int lineLength) : this(new StringWriter(sb), lineLength, true) { }
    public WrappingWriter(TextWriter baseWriter, int lineLength, bool keepOpen = true) : base(baseWriter.FormatProvider)
    {
        this.baseWriter = baseWriter;
        LineLength = lineLength;
        this.keepOpen = keepOpen;
        // Matches the base writer's terminator, so NewLine writes are recognised and passed
        // through unchanged.
        NewLine = baseWriter.NewLine;
    }

    public override void Close() => Dispose(true);
    protected override void Dispose(bool disposing)
    {
        // With keepOpen true, as the StringBuilder constructor sets, the base writer outlives this
        // one.
        if (!keepOpen)
            baseWriter.Dispose();
        base.Dispose(disposing);
    }

    public override void Write(char value)
    {
        // The wrap is deferred until another character arrives, so text ending exactly at
        // LineLength gets no trailing break.
        if (CurrentLineLength == LineLength)
        {
            baseWriter.Write(NewLine);
            baseWriter.Write(' ');
            CurrentLineLength = 1;
        }

        baseWriter.Write(value);
        CurrentLineLength++;
    }
    public void Write(ReadOnlySpan<char> buffer)
    {
        if (buffer.IsEmpty) return;
        else if (buffer.SequenceEqual(NewLine.AsSpan()))
        {
            baseWriter.Write(NewLine);
            CurrentLineLength = 0;
        }
        else while (!buffer.IsEmpty)
        {
            if (CurrentLineLength == LineLength)
            {
                baseWriter.Write(NewLine);
                baseWriter.Write(' ');
                CurrentLineLength = 1;
            }

            // With LineLength 10 and count 7, "abcdef" writes "abc" (count 10), then wraps, and
            // writes "def" (count 4).
            int c = Math.Min(buffer.Length, LineLength - CurrentLineLength);
            baseWriter.Write(buffer[..c]);
            buffer = buffer[c..];
            CurrentLineLength += c;
        }
    }
    public override void Write(char[] buffer, int index, int count) => Write(buffer.AsSpan(index, count));
    public override void Write(string? value)
    {
        if (value is null) return;
        Write(value.AsSpan());
    }
    public override void WriteLine()
    {
        baseWriter.Write(NewLine);
        CurrentLineLength = 0;
    }
    public override void WriteLine(string? value)
    {
        Write(value);
        baseWriter.Write(NewLine);
        CurrentLineLength = 0;
    }
    public override void Write(string format, object? arg0) => this.WriteF(format, arg0);
    public override void Write(string format, object? arg0, object? arg1) => this.WriteF(format, arg0, arg1);
    public override void Write(string format, object? arg0, object? arg1, object? arg2) => this.WriteF(format, arg0, arg1, arg2);
    public override void Write(string format, params object?[] arg) => this.WriteF(format, arg);
    /// <summary>
    /// Formatting goes through WriteF, then WriteLine() ends the line and resets the count.
    /// </summary>
    public override void WriteLine(string format, object? arg0)
    {
        this.WriteF(format, arg0);
        WriteLine();
    }
    public override void WriteLine(string format, object? arg0, object? arg1)
    {
        this.WriteF(format, arg0, arg1);
        WriteLine();
    }
    public override void WriteLine(string format, object? arg0, object? arg1, object? arg2)
    {
        this.WriteF(format, arg0, arg1, arg2);
        WriteLine();
    }
    public override void WriteLine(string format, params object?[] arg)
    {
        this.WriteF(format, arg);
        WriteLine();
    }
}
