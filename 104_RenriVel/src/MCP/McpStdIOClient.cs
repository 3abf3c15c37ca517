/*
 * Runs the process as a stdio bridge to an MCP transport served over a local named pipe, whose
 * name is derived from the database location. It connects to the pipe, sends a fixed-length hash
 * of the secret taken from the command line or the environment, then copies bytes both ways
 * between the console streams and the pipe until one direction ends. Failures are reported to the
 * MCP client as single-line JSON-RPC error objects on stdout, with a plain copy on stderr. The
 * method returns false only when the pipe connection itself fails.
 */
using RenriVel.Utils.Threading;
using RenriVel.Settings;
using System.IO.Pipes;
using System.Security.Principal;

namespace RenriVel.MCP
{
    internal class McpStdIOClient
    {
        private const int SecretLength = 20;
        private const int RelayBufferSize = 64 * 1024;

        public static bool TryRunAsMpcClient(string dbLocation, string[] args)
        {
            string rawSecret = GetSecret(args);
            dbLocation = McpUtils.NormalizeDbLocation(dbLocation);

            PipeOptions pipeOptions = PipeOptions.Asynchronous;
            using var uiProxy = new NamedPipeClientStream(
                serverName: ".",
                pipeName: McpUtils.GetTransportAddress(dbLocation),
                direction: PipeDirection.InOut,
                options: pipeOptions);

            try
            {
                // This waits at most 2000 ms. Only the failures that IsConnectFailure lists become
                // a JSON-RPC error and a false result, and any other exception propagates.
                uiProxy.Connect(timeout: 2000);
            }
            catch (Exception exception) when (IsConnectFailure(exception))
            {
                WriteMcpConnectionError(exception);
                return false;
            }

            // The secret block is written before any relayed byte and is always SecretLength bytes
            // long.
            uiProxy.Write(GetSecretBytes(rawSecret));
            uiProxy.Flush();

            Stream stdin = Console.OpenStandardInput();
            Stream stdout = Console.OpenStandardOutput();
            // Console reader and writer are replaced with UTF-8 without a byte order mark and with
            // LF line ends. The raw streams are left open because the relays use them directly.
            Console.SetIn(new StreamReader(stdin, new System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: false), detectEncodingFromByteOrderMarks: true, bufferSize: 4096, leaveOpen: true));
            Console.SetOut(new StreamWriter(stdout, new System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: false), 4096, leaveOpen: true)
            {
                AutoFlush = true,
                NewLine = "\n"
            });

            using var cts = new CancellationTokenSource();
            ConsoleCancelEventHandler cancelHandler = (sender, e) =>
            {
                // Cancelling the event keeps the process alive on Ctrl+C. The token then stops
                // both relays and marks the end as requested, so no error is reported.
                e.Cancel = true;
                cts.CancelSafely();
            };

            Console.CancelKeyPress += cancelHandler;

            Task uiProxyToStdoutTask = RelayBytesAsync(uiProxy, stdout, cts.Token);
            Task stdinToUiProxyTask = RelayBytesAsync(stdin, uiProxy, cts.Token);

            // This blocks until either direction ends, while the other relay keeps running until
            // the final CancelSafely.
            Task completedTask = Task.WhenAny(uiProxyToStdoutTask, stdinToUiProxyTask).GetAwaiter().GetResult();
            if (completedTask == uiProxyToStdoutTask)
            {
                try
                {
                    uiProxyToStdoutTask.GetAwaiter().GetResult();
                }
                catch (Exception exception)
                {
                    if (!cts.IsCancellationRequested)
                    {
                        WriteMcpSessionError(exception);
                    }
                }

                // The pipe closing cleanly from the server side is still an unexpected end for the
                // client, so it is reported as a closed transport.
                if (!cts.IsCancellationRequested && uiProxyToStdoutTask.Status == TaskStatus.RanToCompletion)
                {
                    WriteMcpSessionError(new IOException("The RenriVel MCP transport closed unexpectedly."));
                }
            }
            else
            {
                Exception? stdinException = null;
                try
                {
                    stdinToUiProxyTask.GetAwaiter().GetResult();
                }
                catch (Exception exception)
                {
                    stdinException = exception;
                }

                // A normal end of stdin reports nothing. A failed stdin read waits for the pipe
                // side first: that side's own error is reported if it faults, and the stdin error
                // only if it completed.
                if (stdinException is not null && !cts.IsCancellationRequested)
                {
                    try
                    {
                        uiProxyToStdoutTask.GetAwaiter().GetResult();
                    }
                    catch (Exception exception)
                    {
                        WriteMcpSessionError(exception);
                    }

                    if (uiProxyToStdoutTask.Status == TaskStatus.RanToCompletion)
                    {
                        WriteMcpSessionError(stdinException);
                    }
                }
            }

            cts.CancelSafely();
            return true;
        }

        private static bool IsConnectFailure(Exception ex) => ex is IOException or TimeoutException or UnauthorizedAccessException or System.Security.SecurityException;

        /// <summary>
        /// A read of zero bytes marks the end of the stream and ends the relay normally. Each chunk
        /// is flushed at once so a message is not held in a buffer while the other side waits for
        /// it.
        /// </summary>
        private static async Task RelayBytesAsync(Stream input, Stream output, CancellationToken cancellationToken)
        {
            byte[] buffer = new byte[RelayBufferSize];
            while (true)
            {
                int bytesRead = await input.ReadAsync(buffer, cancellationToken).ConfigureAwait(false);
                if (bytesRead == 0)
                {
                    return;
                }

                await output.WriteAsync(buffer.AsMemory(0, bytesRead), cancellationToken).ConfigureAwait(false);
                await output.FlushAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        private static void WriteMcpConnectionError(Exception exception)
        {
            // Reads at most one pending request line so the error can answer that request by its
            // id.
            var requestId = TryReadRequestId();

            switch (exception)
            {
                // Timeouts and other connect failures share -32000, while access and security
                // failures get -32002 and -32003. All of these codes lie in the JSON-RPC range for
                // implementation-defined server errors.
                case TimeoutException:
                    WriteJsonRpcError(
                        code: -32000,
                        message: "Timed out while connecting to the RenriVel MCP transport.",
                        requestId: requestId);
                    break;
                case UnauthorizedAccessException:
                    WriteJsonRpcError(
                        code: -32002,
                        message: "Access was denied while connecting to the RenriVel MCP transport.",
                        requestId: requestId);
                    break;
                case System.Security.SecurityException:
                    WriteJsonRpcError(
                        code: -32003,
                        message: "Security policy blocked the connection to the RenriVel MCP transport.",
                        requestId: requestId);
                    break;
                default:
                    WriteJsonRpcError(
                        code: -32000,
                        message: "Failed to connect to the RenriVel MCP transport.",
                        requestId: requestId);
                    break;
            }
        }

        private static object? TryReadRequestId()
        {
            try
            {
                // The 250 ms token bounds the wait when the client has not sent anything yet.
                using var timeoutCts = new CancellationTokenSource(TimeSpan.FromMilliseconds(250));
                using var stdinReader = new StreamReader(Console.OpenStandardInput(), new System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: false), detectEncodingFromByteOrderMarks: true, bufferSize: 4096, leaveOpen: true);
                string? line = stdinReader.ReadLineAsync(timeoutCts.Token).WaitAsync(timeoutCts.Token).GetAwaiter().GetResult();
                if (line is null)
                {
                    return null;
                }

                using var document = System.Text.Json.JsonDocument.Parse(line);
                // Only a JSON-RPC 2.0 request with a string method and an id qualifies, so
                // notifications without an id return null. Example:
                // {"jsonrpc":"2.0","id":7,"method":"initialize"} yields the long 7.
                if (document.RootElement.ValueKind != System.Text.Json.JsonValueKind.Object ||
                    !document.RootElement.TryGetProperty("jsonrpc", out var jsonrpc) ||
                    jsonrpc.ValueKind != System.Text.Json.JsonValueKind.String ||
                    jsonrpc.GetString() != "2.0" ||
                    !document.RootElement.TryGetProperty("method", out var method) ||
                    method.ValueKind != System.Text.Json.JsonValueKind.String ||
                    !document.RootElement.TryGetProperty("id", out var id))
                {
                    return null;
                }

                return id.ValueKind switch
                {
                    System.Text.Json.JsonValueKind.String => id.GetString(),
                    System.Text.Json.JsonValueKind.Number when id.TryGetInt64(out var numericId) => numericId,
                    _ => null
                };
            }
            catch (Exception)
            {
                // Parse errors, the timeout and closed input all end here, so the reply falls back
                // to a null id.
                return null;
            }
        }

        private static void WriteMcpSessionError(Exception exception)
        {
            // I/O failures get a fixed message, and other exceptions have their own message
            // appended.
            string message = exception is IOException
                ? "The RenriVel MCP transport closed unexpectedly."
                : "The RenriVel MCP session failed: " + exception.Message;

            WriteJsonRpcError(
                code: -32000,
                message: message);
        }

        private static void WriteJsonRpcError(int code, string message, object? requestId = null)
        {
            // The same text also goes to stderr, outside the protocol stream on stdout.
            Console.Error.WriteLine(message);

            using Stream stdout = Console.OpenStandardOutput();
            using var writer = new System.Text.Json.Utf8JsonWriter(stdout);

            writer.WriteStartObject();
            writer.WriteString("jsonrpc", "2.0");
            // Only string and long ids are written as such, matching what TryReadRequestId can
            // return; anything else gives "id":null.
            if (requestId is string stringRequestId)
            {
                writer.WriteString("id", stringRequestId);
            }
            else if (requestId is long longRequestId)
            {
                writer.WriteNumber("id", longRequestId);
            }
            else
            {
                writer.WriteNull("id");
            }
            writer.WriteStartObject("error");
            writer.WriteNumber("code", code);
            writer.WriteString("message", message);
            writer.WriteEndObject();
            writer.WriteEndObject();
            writer.Flush();

            // The trailing newline makes the object one complete line on stdout. Example output:
            // {"jsonrpc":"2.0","id":null,"error":{"code":-32000,"message":"..."}}.
            stdout.WriteByte((byte)'\n');
            stdout.Flush();
        }

        private static string GetSecret(string[] args)
        {
            // The first --mcp-secret match wins, in either the separate-value form or the = form,
            // compared case-insensitively. A trailing flag with no value gives an empty secret
            // instead of falling back to the environment.
            for (int i = 0; i < args.Length; i++)
            {
                if (string.Equals(args[i], "--mcp-secret", StringComparison.OrdinalIgnoreCase))
                {
                    return i + 1 < args.Length ? args[i + 1] : string.Empty;
                }

                if (args[i].StartsWith("--mcp-secret=", StringComparison.OrdinalIgnoreCase))
                {
                    return args[i].Substring("--mcp-secret=".Length);
                }
            }

            // Without the flag, the secret comes from the prefixed _SECRET environment variable,
            // or is empty if that variable is unset.
            return Environment.GetEnvironmentVariable($"{BrandingUtils.MpcEnvironmentVariablesPrefix}_SECRET") ?? string.Empty;
        }

        private static byte[] GetSecretBytes(string secret)
        {
            // A missing secret still sends SecretLength bytes, all zero, so the server always
            // reads a block of the same size.
            if (string.IsNullOrEmpty(secret))
            {
                return new byte[SecretLength];
            }

            string hashedSecret = MasterPasswordProvider.GetPasswordHash(secret);
            // The hash is Base64 text. Decoding it must give exactly SecretLength bytes, or the
            // call throws after the pipe is already connected.
            byte[] secretBytes = Convert.FromBase64String(hashedSecret);
            if (secretBytes.Length != SecretLength)
            {
                throw new InvalidOperationException($"Expected {SecretLength} secret bytes but got {secretBytes.Length}.");
            }

            return secretBytes;
        }
    }
}
