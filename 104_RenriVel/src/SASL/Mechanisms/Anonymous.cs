using System;
using System.Text;

namespace Sasl.Mechanisms
{
    /// <summary>
    /// Represents the SASL ANONYMOUS mechanism.
    /// </summary>
    public sealed class Anonymous : SaslMechanism
    {
        #region Instance Methods

        /// <summary>
        /// Creates a client.
        /// </summary>
        /// <param name="credential">The credential used to authenticate.</param>
        /// <param name="serviceType">The type of the service.</param>
        /// <returns>A client for the ANONYMOUS mechanism.</returns>
        public override SaslClient CreateClient(IClientCredential credential, string serviceType)
        {
            // The service type is not used by this mechanism.
            return new Client(credential);
        }

        /// <summary>
        /// Creates a server. Not supported by this mechanism.
        /// </summary>
        /// <param name="authorizer">The authorizer of the server.</param>
        /// <returns>Never returns.</returns>
        public override SaslServer CreateServer(IServerAuthorizer authorizer)
        {
            // Only the client side is provided.
            throw new NotSupportedException();
        }

        #endregion

        #region Classes
        private class Client : SaslClient
        {
            public Client(IClientCredential credential)
                : base(credential)
            {
            }

            /// <summary>
            /// The client sends its trace token immediately, before any server challenge.
            /// </summary>
            public override bool HasInitialResponse
            {
                get { return true; }
            }

            public override byte[] EvaluateChallenge(byte[] buffer)
            {
                // The exchange is one step, so a second challenge after completion is rejected.
                if (isComplete)
                    throw new SaslException(RenriVel.Resources.SASL.Mechanisms.NoChallengeWasExpected);

                // Only an empty challenge is accepted, since the server sends no data for this
                // mechanism.
                if (buffer.Length != 0)
                    throw new SaslException(RenriVel.Resources.SASL.Mechanisms.GotAnUnexpectedServer);

                // The client is marked complete before the token is built, so any later call
                // fails.
                isComplete = true;

                return Encoding.ASCII.GetBytes(this.Credential.AuthenticationId + "@" + this.Credential.Domain);
            }

            public override bool IsComplete
            {
                get { return isComplete; }
            }

            bool isComplete;
        }
        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets the name of the mechanism.
        /// </summary>
        public override string Name
        {
            get { return "ANONYMOUS"; }
        }

        #endregion
    }
}
