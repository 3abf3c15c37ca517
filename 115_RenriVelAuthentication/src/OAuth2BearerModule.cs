/*
 * Adds a Bearer scheme module for WebRequest: both entry points fetch the credential stored for
 * the request URI under "Bearer" and send its password as the token.
 */
namespace RenriVel.Authentication {
    using System.Net;

    class OAuth2BearerModule : IAuthenticationModule {
        public string AuthenticationType => "Bearer";

        public bool CanPreAuthenticate => true;

        public Authorization Authenticate (string challenge, WebRequest request, ICredentials credentials)
        {
            return PreAuthenticate (request, credentials);
        }

        public Authorization PreAuthenticate (WebRequest request, ICredentials credentials)
        {
            var credential = credentials.GetCredential (request.RequestUri, AuthenticationType);

            if (credential != null)
                return new Authorization ("Bearer " + credential.Password);

            // No stored credential means no header from this module.
            return null;
        }
    }
}
