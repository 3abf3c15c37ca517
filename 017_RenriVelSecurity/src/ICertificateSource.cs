/*
 * Supplies the certificates found for an e-mail address as an enumerable sequence.
 */
using System.Collections.Generic;

namespace RenriVel.Security
{
    public interface ICertificateSource
    {
        IEnumerable<Certificate> FindCertificatesByEmail(string email);
    }
}
