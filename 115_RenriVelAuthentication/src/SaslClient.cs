namespace RenriVel.Authentication {
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;

    /// <summary>
    ///   An abstract class for implementing custom SASL clients.
    /// </summary>
    /// <remarks>
    ///   This repository contains some SASL client implementations, including:
    ///     <list type="bullet">
    ///       <item><description><c>CRAM-MD5</c></description></item>
    ///       <item><description><c>DIGEST-MD5</c></description></item>
    ///       <item><description><c>GSSAPI</c></description></item>
    ///       <item><description><c>OTP</c></description></item>
    ///       <item><description><c>PLAIN</c></description></item>
    ///       <item><description><c>LOGIN</c></description></item>
    ///       <item><description><c>ANONYMOUS</c></description></item>
    ///       <item><description><c>NTLM</c></description></item>
    ///       <item><description><c>OAUTHBEARER</c></description></item>
    ///       <item><description><c>XOAUTH2</c></description></item>
    ///     </list>
    /// </remarks>
    public abstract class SaslClient : IDisposable
    {
        /// <summary>
        /// Set once by the constructor and never replaced, so every challenge evaluated by one
        /// client uses the same credential.
        /// </summary>
        private ClientCredential credential;

        /// <summary>
        ///   Gets whether or not the SASL mechanism has an initial response.
        /// </summary>
        /// <value><c>true</c> if the SASL mechanism has an initial response; otherwise, <c>false</c></value>
        public abstract bool HasInitialResponse { get; }

        /// <summary>
        ///   Evaluates the challenge provided by the server.
        /// </summary>
        /// <remarks>
        ///   Evaluates the challenge provided by the server and, if the <see cref="IsComplete"/> property is
        ///   <c>false</c>, an appropriate response should be returned.
        /// </remarks>
        /// <returns>The response or <c>null</c> if <see cref="IsComplete"/> is <c>true</c>.</returns>
        /// <param name="challenge">The challenge sent by the server.</param>
        public abstract byte[] EvaluateChallenge (byte[] challenge);

        /// <summary>
        ///   Gets a value indicating whether the authentication process is complete.
        /// </summary>
        /// <remarks>
        ///   When implementing a custom SASL client, the <see cref="IsComplete"/> property needs to be
        ///   set to <c>true</c> whenever <see cref="EvaluateChallenge(byte[])"/> determines that the
        ///   authentication process is completed successfully.
        /// </remarks>
        /// <value><c>true</c> if the authentication process is complete; otherwise, <c>false</c>.</value>
        public abstract bool IsComplete { get; }

        /// <summary>
        /// Stores the credential as given without copying or validating it. Subclasses read it
        /// through the Credential property.
        /// </summary>
        protected SaslClient (ClientCredential credential)
        {
            this.credential = credential;
        }

        /// <summary>
        ///   Gets the client credential.
        /// </summary>
        /// <value>The client credential.</value>
        protected ClientCredential Credential {
            // Protected so that only mechanism implementations, not callers, can read the password
            // or access token.
            get { return credential; }
        }

        /// <summary>
        ///   Encrypt the stream.
        /// </summary>
        /// <returns>The encrypted stream.</returns>
        /// <param name="stream">The stream.</param>
        public virtual Stream WrapStream (Stream stream)
        {
            // The default adds no layer and returns the same stream instance, so data passes
            // through unchanged. Mechanisms that negotiate a protection layer must override this.
            return stream;
        }

        /// <summary>
        ///   Frees all resources used by the <see cref="SaslClient"/>.
        /// </summary>
        /// <remarks>
        ///   Calling <see cref="Dispose"/> allows the <see cref="SaslClient"/> to free
        ///   any resources that it may be using.
        /// </remarks>
        public virtual void Dispose ()
        {
        }
    }
}
