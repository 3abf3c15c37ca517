namespace RenriVel.Authentication {
    /// <summary>
    ///   Represents the OAuth 2.0 credentials that a client can use to authenticate with
    ///   a server using the SASL <i>OAUTHBEARER</i> mechanism.
    /// </summary>
    public class OAuth2ClientCredential : ClientCredential {
        /// <summary>
        ///   Instantiates a new instance of the <see cref="OAuth2ClientCredential"/> class.
        /// </summary>
        /// <param name="authenticationId">The authentication identity (email address).</param>
        /// <param name="accessToken">The access token.</param>
        public OAuth2ClientCredential (string authenticationId, string accessToken) : base (authenticationId, accessToken)
        {
        }
    }
}
