/*
 * Mail-specific oid condition that passes one oid or a read-only collection of oids straight to
 * OidQuery.
 */
using System.Collections.Generic;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class MailOidQuery : OidQuery
    {
        public MailOidQuery(IReadOnlyCollection<ulong> oids) : base(oids)
        {
        }
        
        public MailOidQuery(ulong oid) : base(oid)
        {
        }
    }
}
