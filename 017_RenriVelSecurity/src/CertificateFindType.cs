/*
 * Lists certificate kinds to search for; Both is its own value, not a flag combination.
 */
namespace RenriVel.Security;

public enum CertificateFindType
{
    SMime = 0,
    PGP = 1, 
    Both = 2
}
