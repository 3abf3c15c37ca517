using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace RenriVel.Interop.NamedPipe
{
    /// <summary>
    /// Calls a NamedPipeIpcServiceEndpoint: one connection per call. Waiting for the server and for
    /// its reply ends with an OperationCanceledException when the token is cancelled.
    /// </summary>
    public class NamedPipeIpcClient
    {
        private readonly CancellationToken cancellationToken;

        public string PipeName { get; }

        public NamedPipeIpcClient(string pipeName, CancellationToken cancellationToken = default)
        {
            this.PipeName = pipeName;
            this.cancellationToken = cancellationToken;
        }

        /// <summary>
        /// True when a server answers on the pipe within the timeout.
        /// </summary>
        public static bool Exists(string pipeName, int timeoutMs = 100)
        {
            try
            {
                using var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
                pipe.Connect(timeoutMs);
                return true;
            }
            catch (Exception ex) when (ex is TimeoutException or IOException or UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the method with its data and returns the reply payload; an error the server
        /// reported is thrown as NamedPipeIpcException.
        /// </summary>
        protected string? Invoke(string method, string? data = null)
        {
            using var pipe = new NamedPipeClientStream(".", this.PipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            // Disposing the pipe is the only way to end a blocked read on net48.
            using (this.cancellationToken.Register(pipe.Dispose))
            {
                try
                {
                    pipe.ConnectAsync(this.cancellationToken).GetAwaiter().GetResult();
                    var encoding = new UTF8Encoding(false);
                    var writer = new StreamWriter(pipe, encoding, 4096, true) { AutoFlush = true };
                    var reader = new StreamReader(pipe, encoding, false, 4096, true);
                    writer.WriteLine(new NamedPipeMessage { Method = method, Data = data }.ToLine());
                    NamedPipeMessage? reply = NamedPipeMessage.FromLine(reader.ReadLine());
                    if (reply == null)
                    {
                        throw new IOException("Pipe " + this.PipeName + " closed without a reply to " + method);
                    }

                    if (reply.Error != null)
                    {
                        throw new NamedPipeIpcException(reply.Error);
                    }

                    return reply.Result;
                }
                catch (Exception ex) when (ex is IOException or ObjectDisposedException && this.cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException(this.cancellationToken);
                }
            }
        }
    }

    /// <summary>
    /// The server's method failed; the message names the exception it threw.
    /// </summary>
    public class NamedPipeIpcException : Exception
    {
        public NamedPipeIpcException(string message) : base(message)
        {
        }
    }
}
