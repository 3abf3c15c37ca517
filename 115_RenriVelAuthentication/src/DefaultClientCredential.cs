namespace RenriVel.Authentication {
    using System;

    /// <summary>
    ///   Represents the default credentials that a client can use to authenticate with a server.
    /// </summary>
    public class DefaultClientCredential : ClientCredential {
        /// <summary>
        /// Environment user name and domain are read once, on first use. Every call to Get then
        /// returns that same instance.
        /// </summary>
        static readonly Lazy<DefaultClientCredential> instance = new Lazy<DefaultClientCredential> (() => new DefaultClientCredential ());

        /// <summary>
        ///   Gets the default client credential instance.
        /// </summary>
        /// <returns>A default client credential instance.</returns>
        public static ClientCredential Get ()
        {
            return instance.Value;
        }

        /// <summary>
        /// The password is null. GetMechanism exempts this type from its empty-password anonymous
        /// fallback.
        /// </summary>
        DefaultClientCredential () : base (Environment.UserName, Environment.UserDomainName, null)
        {
        }
    }
}
