namespace RenriVel.Authentication {
    using System.Net;

    /// <summary>
    ///   Represents the OAuth 2.0 credentials that a client can use to authenticate with
    ///   a server using the SASL <i>OAUTHBEARER</i> mechanism.
    /// </summary>
    public class OAuth2NetworkCredential : NetworkCredential {
        /// <summary>
        ///   Instantiates a new instance of the <see cref="OAuth2NetworkCredential"/> class.
        /// </summary>
        /// <param name="userName">The user-name that will be used in the <i>n,a=userName,^Ahost=</i> OAUTHBEARER identity field.</param>
        /// <param name="accessToken">The access token will be used in the <i>\x01auth=Bearer accessToken\x01\x01</i> OAUTHBEARER identity field.</param>
        public OAuth2NetworkCredential (string userName, string accessToken) : base (userName, accessToken)
        {
        }
    }
}
