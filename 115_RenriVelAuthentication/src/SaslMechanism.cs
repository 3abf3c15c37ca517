namespace RenriVel.Authentication {
    using System;
    using System.Net;
    using Sasl;

    /// <summary>
    ///   An abstract class for implementing custom SASL mechanisms.
    /// </summary>
    public abstract class SaslMechanism
    {
        /// <summary>
        ///   Gets the capabilities of the mechanism.
        /// </summary>
        /// <value>The capabilities of the mechanism.</value>
        public abstract SaslMechanismCapability Capabilities {
            // SaslFactory requires every requested capability bit to be set here. The
            // ChannelBinding bit makes selection depend on transport binding data.
            get;
        }

        /// <summary>
        ///   Gets the name of the mechanism.
        /// </summary>
        /// <value>The name of the mechanism.</value>
        public abstract string Name {
            // Compared exactly against the names the server advertises, so spelling and case must
            // match.
            get;
        }

        /// <summary>
        ///   Creates a SASL client.
        /// </summary>
        /// <remarks>
        ///   Creates a SASL client.
        /// </remarks>
        /// <returns>The SASL client.</returns>
        /// <param name="credential">The client credential.</param>
        /// <param name="serviceType">The service type (usually the service host name such as imap, pop, smtp, etc).</param>
        /// <param name="serverName">The server host name.</param>
        /// <param name="context">The transport context to use for channel binding, if specified.</param>
        public abstract SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context);

        /// <summary>
        ///   Creates a SASL server.
        /// </summary>
        /// <remarks>
        ///   Creates a SASL server.
        /// </remarks>
        /// <returns>The SASL server.</returns>
        /// <param name="authorizer">The server authorizer.</param>
        public virtual SaslServer CreateServer (IServerAuthorizer authorizer)
        {
            // Mechanisms that only act as clients keep this default. Callers get
            // NotSupportedException unless the mechanism overrides it.
            throw new NotSupportedException ();
        }
    }
}
