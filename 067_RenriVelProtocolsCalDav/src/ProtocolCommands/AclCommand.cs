/*
 * Builds a WebDAV ACL request: the constructor serializes the given access control list into the
 * inherited XML request writer, Prepare adds a Depth of 0 so only the target resource is affected,
 * and the reply is wrapped as an AclResponse.
 */
using System;
using System.Net.Http;
using System.Threading;
using RenriVel.Accounts.AccessControl;
using RenriVel.Protocols.CalDav.AccessControl;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {

    internal sealed class AclCommand : XmlRequestCommand {
        public AclCommand(Uri path, AccessControlList acl) : base(path) {
            WebDavAcl.Write(requestWriter, acl);
        }

        protected override string Method {
            get { return "ACL"; }
        }

        public override void Prepare(HttpRequestMessage httpRequest) {
            base.Prepare(httpRequest);
            httpRequest.Headers.Add("Depth", "0");
        }

        public override IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken) {
            return new AclResponse(response);
        }
    }
}
