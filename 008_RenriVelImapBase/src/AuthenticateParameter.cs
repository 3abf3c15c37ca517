/*
 * Sends the mechanism part of an IMAP AUTHENTICATE command and then drives the SASL exchange over
 * the pipe. The constructor builds a SASL client from the mechanism and credential. OutputAsync
 * writes the mechanism name, sometimes with a base64 initial response, and flushes. It then
 * repeatedly waits on the literal completion for a server continuation, decodes it, feeds it to
 * the client and writes the base64 answer. The ignoreInitialResponse flag links the opening write
 * to the first loop pass, and a SaslException from the client cancels the exchange with "*".
 */
using System;
using System.Buffers;
using System.IO.Pipelines;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Authentication;

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// Represents an SASL authentication parameter.
    /// </summary>
    public sealed class AuthenticateParameter : SpecialParameter, IDisposable
    {
        private readonly SaslMechanism scheme;
        private readonly SaslClient client;
        private readonly bool useInitialResponse;
        /// <summary>
        /// Set when the client has an initial response that was not sent inline, so the first
        /// server continuation is replaced by an empty challenge; cleared after the first answer.
        /// </summary>
        private bool ignoreInitialResponse;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticateParameter"/> class.
        /// </summary>
        public AuthenticateParameter(SaslMechanism scheme, ClientCredential credential, bool useInitialResponse, 
            string serverName, TransportContext transportContext)
        {
            this.scheme = scheme;
            // This parameter owns the client and releases it in Dispose.
            client = scheme.CreateClient(credential, "IMAP", serverName, transportContext);
            this.useInitialResponse = useInitialResponse;
        }

        /// <summary>
        /// Gets the SASL authentication scheme.
        /// </summary>
        public SaslMechanism Scheme
        {
            get { return scheme; }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return scheme.Name;
        }

        /// <summary>
        /// Writes the mechanism name (with the initial response when allowed) and answers each
        /// challenge of the server until the command completes, which ends the wait for the next
        /// challenge.
        /// </summary>
        internal override async Task OutputAsync(PipeWriter writer, ILiteralCompletion? literalCompletion = null, CancellationToken cancellationToken = default)
        {
            // The exchange cannot go on without a continuation source, so this optional argument
            // is required here.
            if (literalCompletion == null) throw new ArgumentNullException(nameof(literalCompletion));

            try
            {
                if (useInitialResponse && client.HasInitialResponse)
                {
                    // An empty challenge asks the client for its initial response, which goes on
                    // the same line after the mechanism name and a space.
                    string line = Convert.ToBase64String(client.EvaluateChallenge(new byte[0]));
                    WriteLine(writer, ToString() + " " + line);
                }
                else
                {
                    if (client.HasInitialResponse)
                        ignoreInitialResponse = true;

                    WriteLine(writer, ToString());
                }
                await writer.FlushAsync(cancellationToken).ConfigureAwait(false);

                // There is no exit condition: the loop ends only when an awaited call or the
                // client throws.
                for (;;)
                {
                    await literalCompletion.AwaitAndResetAsync(cancellationToken).ConfigureAwait(false);

                    var text = literalCompletion.ContinuationText.Trim();
                    byte[] challenge;
                    // A continuation of "=" or an empty one stands for an empty challenge.
                    if (text == "=" || text.Length == 0 || ignoreInitialResponse)
                    {
                        challenge = new byte[0];
                    }
                    else
                    {
                        try
                        {
                            challenge = Convert.FromBase64String(text);
                        }
                        catch (FormatException)
                        {
                            // Base64 that cannot be decoded is passed on as an empty challenge
                            // rather than ending the exchange.
                            challenge = new byte[0];
                        }
                    }

                    WriteLine(writer, Convert.ToBase64String(client.EvaluateChallenge(challenge)));
                    await writer.FlushAsync(cancellationToken).ConfigureAwait(false);

                    // Only the first challenge is ignored.
                    ignoreInitialResponse = false;
                }
            }
            catch (SaslException)
            {
                // A line of "*" asks the server to cancel the exchange; the method then waits once
                // more on the completion before returning.
                WriteLine(writer, "*");
                await writer.FlushAsync(cancellationToken).ConfigureAwait(false);
                await literalCompletion.AwaitAndResetAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        private static void WriteLine(PipeWriter writer, string line)
        {
            writer.Write(Encoding.ASCII.GetBytes(line));
            writer.WriteNewLine();
        }

        public void Dispose() => client.Dispose();
    }
}
