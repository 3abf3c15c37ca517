namespace RenriVel.Authentication {
    using System;
    using System.Net;

    /// <summary>
    ///   Represents the credentials that a client can use to authenticate with a server.
    /// </summary>
    public class ClientCredential {
        /// <summary>
        ///   Instantiates a new instance of the <see cref="ClientCredential"/> class.
        /// </summary>
        /// <param name="authenticationId">The authentication identity.</param>
        /// <param name="password">The password.</param>
        public ClientCredential (string authenticationId, string password) : this (authenticationId, null, null, password)
        {
            // Splits a combined account name after the chained constructor has stored it unsplit.
            // The authentication id must not be null, since IndexOf is called on it.
            int n;

            // The backslash form is checked first, so a name holding both separators is split at
            // the backslash. For example, "corp\jdoe" gives Domain "corp" and AuthenticationId
            // "jdoe".
            if ((n = authenticationId.IndexOf ('\\')) != -1) {
                Domain = authenticationId.Substring (0, n);
                AuthenticationId = authenticationId.Substring (n + 1);
                return;
            }

            if ((n = authenticationId.IndexOf ('@')) != -1) {
                Domain = authenticationId.Substring (n + 1);
                AuthenticationId = authenticationId.Substring (0, n);
                AtDomainUsed = true;
            }
        }

        /// <summary>
        ///   Instantiates a new instance of the <see cref="ClientCredential"/> class.
        /// </summary>
        /// <param name="authenticationId">The authentication identity.</param>
        /// <param name="domain">The domain that the server belongs to.</param>
        /// <param name="password">The password.</param>
        public ClientCredential (string authenticationId, string domain, string password) : this (authenticationId, null, domain, password)
        {
        }

        /// <summary>
        ///   Instantiates a new instance of the <see cref="ClientCredential"/> class.
        /// </summary>
        /// <param name="authenticationId">The authentication identity.</param>
        /// <param name="authorizationId">The authorization identity.</param>
        /// <param name="domain">The domain that the server belongs to.</param>
        /// <param name="password">The password.</param>
        public ClientCredential (string authenticationId, string authorizationId, string domain, string password)
        {
            // This overload stores every value as given; no backslash or '@' splitting happens
            // here.
            AuthenticationId = authenticationId;
            AuthorizationId = authorizationId;
            Domain = domain;
            Password = password;
        }

        /// <summary>
        ///   Gets the authentication identity.
        /// </summary>
        /// <value>The authentication identity.</value>
        public string AuthenticationId {
            get; protected set;
        }

        /// <summary>
        ///   Gets the authorization identity also known as authzid.
        /// </summary>
        /// <value>The authorization identity.</value>
        public string AuthorizationId {
            get; protected set;
        }

        /// <summary>
        ///   Gets the domain the client is within.
        /// </summary>
        /// <value>The domain.</value>
        public string Domain {
            get; protected set;
        }

        /// <summary>
        ///   Gets the password for the client credential.
        /// </summary>
        /// <value>The password.</value>
        public string Password {
            get; protected set;
        }

        /// <summary>
        ///   Gets whether or not the domain was specified using an "@" symbol in the username/account/authcid.
        /// </summary>
        /// <value><c>true</c> if at domain was used; otherwise, <c>false</c>.</value>
        public bool AtDomainUsed {
            get; protected set;
        }

        /// <summary>
        ///   Gets the full authorization identity with domain.
        /// </summary>
        /// <value>The authorization identity with domain.</value>
        public string AuthorizationIdWithDomain {
            get {
                // The domain is only added when an authorization id exists, so a null or empty
                // authorization id is returned unchanged.
                if (!string.IsNullOrEmpty (AuthorizationId) && !string.IsNullOrEmpty (Domain)) {
                    if (AtDomainUsed)
                        return AuthorizationId + "@" + Domain;

                    return Domain + "\\" + AuthorizationId;
                }

                return AuthorizationId;
            }
        }

        /// <summary>
        ///   Gets the full authentication identity with domain.
        /// </summary>
        /// <value>The authentication identity with domain.</value>
        public string AuthenticationIdWithDomain {
            get {
                // With Domain "corp" and AtDomainUsed false this yields "corp\jdoe". With an empty
                // domain the bare authentication id is returned.
                if (!string.IsNullOrEmpty (Domain)) {
                    if (AtDomainUsed)
                        return AuthenticationId + "@" + Domain;

                    return Domain + "\\" + AuthenticationId;
                }

                return AuthenticationId;
            }
        }

        /// <summary>
        /// Order matters. Default credentials are matched by reference first, and the OAuth type is
        /// tested before the domain path so the password stays an access token. The argument must
        /// not be null.
        /// </summary>
        public static implicit operator ClientCredential (NetworkCredential networkCredential)
        {
            if (networkCredential == CredentialCache.DefaultNetworkCredentials)
                return DefaultClientCredential.Get ();

            if (networkCredential is OAuth2NetworkCredential)
                return new OAuth2ClientCredential (networkCredential.UserName, networkCredential.Password);

            if (!string.IsNullOrEmpty (networkCredential.Domain))
                return new ClientCredential (networkCredential.UserName, networkCredential.Domain, networkCredential.Password);

            return new ClientCredential (networkCredential.UserName, networkCredential.Password);
        }

        public static implicit operator NetworkCredential (ClientCredential clientCredential)
        {
            // NetworkCredential has no field for a separate authorization id, so any id that
            // differs from the authentication id throws ArgumentException.
            if (clientCredential.AuthorizationId != null && clientCredential.AuthorizationId != clientCredential.AuthenticationId)
                throw new ArgumentException ("Cannot convert credentials with authorization id.");

            if (clientCredential is DefaultClientCredential)
                return CredentialCache.DefaultNetworkCredentials;

            if (clientCredential is OAuth2ClientCredential)
                return new OAuth2NetworkCredential (clientCredential.AuthenticationId, clientCredential.Password);

            // Names parsed from "user@domain" go back as one combined user name with no domain,
            // keeping their original form.
            if (clientCredential.AtDomainUsed)
                return new NetworkCredential (clientCredential.AuthenticationIdWithDomain, clientCredential.Password);

            return new NetworkCredential (clientCredential.AuthenticationId, clientCredential.Password, clientCredential.Domain);
        }
    }
}
