/*
 * Abstract SASL server: subclasses answer each client response with a challenge, report completion
 * through isComplete, and can use the stored authorizer.
 */
using System.IO;

namespace Sasl
{
    public abstract class SaslServer
    {
        private IServerAuthorizer authorizer;
        protected SaslServer(IServerAuthorizer authorizer){this.authorizer=authorizer;}
        protected IServerAuthorizer Authorizer{get{return authorizer;}}
        public abstract byte[] EvaluateResponse(byte[] response, out bool isComplete);
        public virtual Stream WrapStream(Stream stream)
        {
            // By default no security layer is applied.
            return stream;
        }
        public abstract string AuthorizationIdentity { get; }
    }
}
