/*
 * Builds a FlagsQuery from certificate flags by casting them to an unsigned 64-bit value.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Certificate.Query;

public class CertificateFlagsQuery : FlagsQuery
{
    public CertificateFlagsQuery(CertificateObjectFlags flags)
        : base((ulong)flags)
    {
    }
}
