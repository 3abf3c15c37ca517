/*
 * Runs a named-pipe server that answers one request per connection. ListenAsync repeatedly creates
 * a server stream and waits for a client. It hands each connected stream to ServeAsync on its own
 * task, and that task then owns and disposes it. ServeAsync reads one JSON line, passes its method
 * and data to the subclass's ProcessMethod, and writes back one line that echoes the method with
 * Result or Error set.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Interop.NamedPipe
{
    /// <summary>
    /// Serves TConcrete over a named pipe: each connection carries one request line (method name and
    /// data) and gets one reply line with what ProcessMethod returned, or the error it threw.
    /// </summary>
    public abstract class NamedPipeIpcServiceEndpoint<TConcrete> where TConcrete : class
    {
        /// <summary>
        /// Called on every read of Instance; the single-instance constructor wraps one object in a
        /// lambda, so that overload keeps yielding the same object.
        /// </summary>
        private readonly Func<TConcrete> instanceFactory;
        private readonly Action<string>? logger;

        public string PipeName { get; }

        protected TConcrete Instance => this.instanceFactory();

        protected NamedPipeIpcServiceEndpoint(string pipeName, TConcrete instance, Action<string>? logger = null)
            : this(pipeName, () => instance, logger)
        {
        }

        protected NamedPipeIpcServiceEndpoint(string pipeName, Func<TConcrete> instanceFactory, Action<string>? logger = null)
        {
            this.PipeName = pipeName;
            this.instanceFactory = instanceFactory;
            this.logger = logger;
        }

        /// <summary>
        /// Returns the reply payload of the named method, or null for commands without one.
        /// </summary>
        protected abstract Task<string> ProcessMethod(string method, string? data);

        /// <summary>
        /// Accepts connections until the token is cancelled; each one is served on its own task.
        /// </summary>
        public async Task ListenAsync(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                // A new stream on each pass, allowing the maximum number of server instances, so a
                // client can connect while earlier connections are still being served.
                var pipe = new NamedPipeServerStream(this.PipeName, PipeDirection.InOut,
                    NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                try
                {
                    await pipe.WaitForConnectionAsync(cancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation while waiting ends listening; this stream is disposed here
                    // because no ServeAsync will take it over.
                    pipe.Dispose();
                    break;
                }
                catch (Exception ex)
                {
                    // Any other accept failure is logged, and the loop tries again with a new
                    // stream.
                    pipe.Dispose();
                    this.logger?.Invoke("Pipe " + this.PipeName + " failed to accept a connection: " + ex.Message);
                    continue;
                }

                // Not awaited, so listening resumes at once while ServeAsync owns and later
                // disposes the stream.
                _ = Task.Run(() => this.ServeAsync(pipe));
            }
        }

        private async Task ServeAsync(NamedPipeServerStream pipe)
        {
            using (pipe)
            {
                try
                {
                    // UTF-8 without a byte-order mark, so the reply line carries no preamble bytes
                    // ahead of its JSON.
                    var encoding = new UTF8Encoding(false);
                    // Reader and writer leave the stream open; the enclosing using disposes it.
                    var reader = new StreamReader(pipe, encoding, false, 4096, true);
                    var writer = new StreamWriter(pipe, encoding, 4096, true) { AutoFlush = true };
                    NamedPipeMessage? request = NamedPipeMessage.FromLine(await reader.ReadLineAsync().ConfigureAwait(false));
                    // A stream closed before any line arrives (null line) or a message without a
                    // method gets no reply.
                    if (request?.Method == null)
                    {
                        return;
                    }

                    var reply = new NamedPipeMessage { Method = request.Method };
                    try
                    {
                        reply.Result = await this.ProcessMethod(request.Method, request.Data).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        this.logger?.Invoke("Method " + request.Method + " failed: " + ex.Message);
                        // The failure goes back as Error, e.g. "System.IO.FileNotFoundException:
                        // ..." with Result left null.
                        reply.Error = ex.GetType().FullName + ": " + ex.Message;
                    }

                    // AutoFlush makes this line reach the client before the stream is disposed.
                    await writer.WriteLineAsync(reply.ToLine()).ConfigureAwait(false);
                }
                catch (IOException ex)
                {
                    this.logger?.Invoke("Pipe " + this.PipeName + " connection broke: " + ex.Message);
                }
            }
        }
    }
}
