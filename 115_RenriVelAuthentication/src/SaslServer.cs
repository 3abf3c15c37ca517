namespace RenriVel.Authentication {
    using System.IO;
    using Sasl;

    /// <summary>
    ///   An abstract class for implementing a SASL server.
    /// </summary>
    public abstract class SaslServer {
        /// <summary>
        /// Set once by the constructor and never replaced for the life of the server instance.
        /// </summary>
        private IServerAuthorizer authorizer;

        /// <summary>
        /// Stores the authorizer as given, without validation. Subclasses read it through the
        /// Authorizer property while evaluating responses.
        /// </summary>
        protected SaslServer (IServerAuthorizer authorizer)
        {
            this.authorizer = authorizer;
        }

        /// <summary>
        ///   Gets the server authorizer.
        /// </summary>
        /// <value>The server authorizer.</value>
        protected IServerAuthorizer Authorizer {
            // Protected so that only server implementations reach the authorizer, not the code
            // driving the exchange.
            get { return authorizer; }
        }

        /// <summary>
        ///   Evaluates the response provided by the client.
        /// </summary>
        /// <remarks>
        ///   Evaluates the response provided by the client and returns a response to the client
        ///   and will set <paramref name="isComplete"/> to <c>true</c> if the authentication has
        ///   succeeded or <c>false</c> if authentication has failed.
        /// </remarks>
        /// <returns>The challenge or response.</returns>
        /// <param name="response">The response to the original server challenge provided by a client.</param>
        /// <param name="isComplete">If set to <c>true</c>, then the authentication completed successfully, otherwise the response should be sent back to the client.</param>
        public abstract byte[] EvaluateResponse (byte[] response, out bool isComplete);

        /// <summary>
        ///   Gets the authorization identity (if applicable).
        /// </summary>
        /// <remarks>
        ///   This property should be checked after <see cref="EvaluateResponse(byte[],out bool)"/> returns
        ///   <c>true</c> for the <paramref name="isComplete"/> argument. If the implementation of the SASL
        ///   server supports authorization IDs, then this property should return the authorization
        ///   identity that matches the SASL client's <see cref="ClientCredential.AuthorizationId"/> property.
        ///   As such, if the SASL client supplies an authorization ID, this property should return
        ///   that authorization ID; otherwise, it should return the authentication ID matching the
        ///   SASL client's <see cref="ClientCredential.AuthenticationId"/> property.
        /// </remarks>
        /// <value>The authorization identity.</value>
        public abstract string AuthorizationIdentity { get; }

        /// <summary>
        ///   Encrypt the stream.
        /// </summary>
        /// <returns>The encrypted stream.</returns>
        /// <param name="stream">The stream.</param>
        public virtual Stream WrapStream (Stream stream)
        {
            // The default adds no layer and returns the same stream instance, so data passes
            // through unchanged. Mechanisms that negotiate a protection layer must override this
            // to apply it after authentication completes.
            return stream;
        }
    }
}
