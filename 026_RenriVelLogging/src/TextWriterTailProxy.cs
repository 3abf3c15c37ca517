/*
 * Forwards every write to the wrapped TextWriter, and also copies each non-null line passed to
 * WriteLine(string) into the Tail; no other overload feeds the Tail. Disposal disables the Tail,
 * disposes the wrapped writer and clears both fields. After that, writes do nothing and async
 * writes return a completed task.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Logging;

public class TextWriterTailProxy(TextWriter writer, Tail tail) : TextWriter
{
    private TextWriter? writer = writer;
    private Tail? tail = tail;
    /// <summary>
    /// UTF-8 is reported once the wrapped writer has been released.
    /// </summary>
    public override Encoding Encoding => this.writer?.Encoding ?? Encoding.UTF8;

    public override void Close()
    {
        this.writer?.Close();
        // TextWriter.Close calls Dispose, so closing also disables the Tail.
        base.Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (this.tail != null)
        {
            // Disabling affects the shared Tail object, so any TailAppender writing to it stops
            // adding too.
            this.tail.Enabled = false;
        }
        this.tail = null;
        this.writer?.Dispose();
        this.writer = null;
        base.Dispose(disposing);
    }

    public override void Flush()
    {
        this.writer?.Flush();
    }

    public override void WriteLine(string? value)
    {
        // A null line is dropped entirely, with no newline written.
        if (value != null)
        {
            this.tail?.Enqueue(value);
            this.writer?.WriteLine(value);
        }
    }

    public override void Write(string? value)
    {
        this.writer?.Write(value);
    }

    public override void Write(char value)
    {
        this.writer?.Write(value);
    }

    public override void Write(char[] buffer, int index, int count)
    {
        this.writer?.Write(buffer, index, count);
    }

    public override Task WriteAsync(char value) => this.writer?.WriteAsync(value) ?? Task.CompletedTask;

    public override Task WriteAsync(string? value) => this.writer?.WriteAsync(value) ?? Task.CompletedTask;

    public override Task WriteAsync(char[] buffer, int index, int count) => this.writer?.WriteAsync(buffer, index, count) ?? Task.CompletedTask;

    public override Task WriteLineAsync() => this.writer?.WriteLineAsync() ?? Task.CompletedTask;

    public override Task WriteLineAsync(char value) => this.writer?.WriteLineAsync(value) ?? Task.CompletedTask;

    public override Task WriteLineAsync(string? value) => this.writer?.WriteLineAsync(value) ?? Task.CompletedTask;

    public override Task WriteLineAsync(char[] buffer, int index, int count) => this.writer?.WriteLineAsync(buffer, index, count) ?? Task.CompletedTask;

    public override Task FlushAsync() => this.writer?.FlushAsync() ?? Task.CompletedTask;

    /// <summary>
    /// Declared without override, so these run only when called through a TextWriterTailProxy
    /// reference; through a TextWriter reference, the base implementations run.
    /// </summary>
    public void Write(ReadOnlySpan<char> buffer) => this.writer?.Write(buffer);

    public void WriteLine(ReadOnlySpan<char> value) => this.writer?.WriteLine(value);

    public Task WriteAsync(ReadOnlyMemory<char> buffer, CancellationToken cancellationToken = default) => this.writer?.WriteAsync(buffer, cancellationToken) ?? Task.CompletedTask;

    public Task WriteLineAsync(ReadOnlyMemory<char> buffer, CancellationToken cancellationToken = default) => this.writer?.WriteLineAsync(buffer, cancellationToken) ?? Task.CompletedTask;
}
