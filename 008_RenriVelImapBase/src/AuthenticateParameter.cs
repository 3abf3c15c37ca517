using System;
using System.IO;
using System.Net;
using System.Threading;
using RenriVel.Authentication;

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// Represents an SASL authentication parameter.
    /// </summary>
    public sealed class AuthenticateParameter : SpecialParameter
    {
        private readonly SaslMechanism scheme;
        private readonly SaslClient client;
        private byte[] challenge;
        private readonly bool useInitialResponse;
        private bool ignoreInitialResponse;
        private bool commandCompleted;
        private readonly object eventLiteral = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticateParameter"/> class.
        /// </summary>
        public AuthenticateParameter(SaslMechanism scheme, ClientCredential credential, bool useInitialResponse, 
            string serverName, TransportContext transportContext)
        {
            this.scheme = scheme;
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

        private void CommandCompleted(Command command, BasicResponse response)
        {
            lock (eventLiteral)
            {
                commandCompleted = true;
                Monitor.PulseAll(eventLiteral);
            }
        }

        /// <inheritdoc />
        public override bool Output(TextWriter wrStream, Command command)
        {
            try
            {
                // Subscribe before writing anything, so a completion that arrives right after the
                // first line still wakes the loop below.
                command.Completed += CommandCompleted;
                if (useInitialResponse && client.HasInitialResponse)
                {
                    string line = Convert.ToBase64String(client.EvaluateChallenge(new byte[0]));
                    wrStream.Write(ToString() + " " + line + "\r\n");
                    wrStream.Flush();
                }
                else
                {
                    // The initial response was not sent inline, so the server's first challenge is
                    // answered as if it were empty.
                    if (client.HasInitialResponse)
                        ignoreInitialResponse = true;

                    wrStream.Write(ToString());
                    wrStream.Write("\r\n");
                    wrStream.Flush();
                }

                for (;;)
                {
                    lock (eventLiteral)
                    {
                        // Loop on the condition because a pulse alone does not prove a challenge
                        // arrived or the command finished.
                        while (!commandCompleted && challenge == null)
                        {
                            Monitor.Wait(eventLiteral);
                        }
                    }

                    // Completion wins over any challenge that arrived at the same time.
                    if (commandCompleted)
                        return false;

                    if (challenge == null)
                    {
                        wrStream.Write("*\r\n");
                        wrStream.Flush();
                        return false;
                    }
                    string line = Convert.ToBase64String(client.EvaluateChallenge(challenge));
                    wrStream.Write(line);
                    wrStream.Write("\r\n");
                    wrStream.Flush();

                    // Only the first challenge is ignored. Clearing the challenge makes the next
                    // pass wait for a new one.
                    ignoreInitialResponse = false;
                    challenge = null;
                }
            }
            catch (SaslException)
            {
                // In IMAP a line holding only "*" cancels the exchange, so the server can end the
                // command.
                wrStream.Write("*\r\n");
                wrStream.Flush();
            }
            finally
            {
                // Detach so the command no longer calls back into this finished parameter.
                command.Completed -= CommandCompleted;
            }

            return false;
        }

        /// <inheritdoc />
        public override void Literal(TextWriter wrStream, string line)
        {
            lock (eventLiteral)
            {
                // "=" stands for an empty challenge.
                if (line == "=" || ignoreInitialResponse)
                {
                    challenge = new byte[0];
                }
                else
                {
                    try
                    {
                        challenge = Convert.FromBase64String(line);
                    }
                    catch (FormatException)
                    {
                        // Undecodable input is answered as an empty challenge instead of failing
                        // here.
                        challenge = new byte[0];
                    }
                }
                Monitor.PulseAll(eventLiteral);
            }
        }
    }
}
