/*
 * Data returned on activation: license text and restrictions, both strings.
 */
namespace RenriVel.Remote
{
    public struct LicenseResultData
    {
        public string RsaLicense;
        public string Restrictions;
    }
}
